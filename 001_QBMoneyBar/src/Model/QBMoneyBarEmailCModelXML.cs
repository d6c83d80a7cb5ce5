using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using QBMoneyBar.Items;

namespace QBMoneyBar.Model
{
    /// <summary>
    /// The e-mail details the core gives for the customers of a batch e-mail, one EmailCInfo per
    /// customer, read from its XML:
    /// &lt;EmailCInfoList&gt;&lt;EmailCInfo&gt;&lt;Name/&gt;&lt;ToAddress/&gt;&lt;FromAddress/&gt;&lt;CCAddresses/&gt;
    /// &lt;BccAddresses/&gt;&lt;Salutation/&gt;&lt;AttachmentList/&gt;&lt;/EmailCInfo&gt;...&lt;/EmailCInfoList&gt;.
    /// </summary>
    public class QBMoneyBarEmailCModelXML : IXMLParser
    {
        private static QBMoneyBarEmailCModelXML _instance;

        public static QBMoneyBarEmailCModelXML Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBMoneyBarEmailCModelXML();
                }
                return _instance;
            }
        }

        private QBMoneyBarEmailCModelXML()
        {
            EmailItems = new List<EmailCInfo>();
            ProxyToQb.QBMoneyBarEmailCInfoReceived += ReadEmailItems;
        }

        public List<EmailCInfo> EmailItems { get; private set; }

        /// <summary>
        /// Replaces the items with those of the XML; XML that does not parse leaves none.
        /// </summary>
        public void ReadEmailItems(string emailInfoXml)
        {
            EmailItems.Clear();
            try
            {
                foreach (XElement item in XDocument.Parse(emailInfoXml).Descendants("EmailCInfo"))
                {
                    EmailItems.Add(new EmailCInfo((string)item.Element("ToAddress"), (string)item.Element("FromAddress"),
                        (string)item.Element("CCAddresses"), (string)item.Element("BccAddresses"),
                        (string)item.Element("Salutation"), (string)item.Element("AttachmentList"))
                    {
                        Name = (string)item.Element("Name")
                    });
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("QBMoneyBar could not read the e-mail details: " + ex.Message);
            }
        }
    }
}
