/*
 * Internal contract giving read-only access to a list of EmailCInfo.
 */
using QBMoneyBar.Items;
using System.Collections.Generic;

namespace QBMoneyBar.Model
{
    internal interface IXMLParser
    {
        List<EmailCInfo> EmailItems { get; }
    }
}
