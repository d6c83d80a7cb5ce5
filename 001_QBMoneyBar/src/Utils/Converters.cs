using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using QBMoneyBar.Items;

namespace QBMoneyBar.Utils
{
    /// <summary>
    /// Whole numbers to and from text in the user's locale; text that does not parse gives null.
    /// </summary>
    public static class IntConverter
    {
        public static int? TryParse(string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : (int?)null;
        }

        public static string Convert(int value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Dates to and from the user's short date text; text that does not parse gives null.
    /// </summary>
    public static class DateTimeConverterUtil
    {
        public static DateTime? TryParse(string value)
        {
            DateTime result;
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out result) ? result : (DateTime?)null;
        }

        public static string Convert(DateTime value)
        {
            return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Amounts to and from money text in the user's locale (two decimals, group separators);
    /// text that does not parse gives null.
    /// </summary>
    public static class DecimalConverterUtil
    {
        public static decimal? TryParse(string value)
        {
            decimal result;
            return decimal.TryParse(value, NumberStyles.Currency, CultureInfo.CurrentCulture, out result) ? result : (decimal?)null;
        }

        public static string Convert(decimal value)
        {
            return value.ToString("N2", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// One e-mail group as a line for the host's sender: name, to, from, cc, bcc, salutation,
    /// subject and body, then the ids of the transactions to send, each followed by "%"; the
    /// fields are separated by "|".
    /// </summary>
    public static class DelimitedStringGenerator
    {
        public static string GenerateDelimitedStringForEmailGroup(EmailCGroupInfo group)
        {
            string ids = string.Concat(group.EmailCTransactionCollection
                .Where(item => item.TransactionItemSelected == true)
                .Select(item => item.IdAsString + "%"));
            return string.Join("|", group.Name, group.ToAddress, group.FromAddress, group.CCAddresses,
                group.BccAddresses, group.Salutation, group.Subject, group.Body, ids);
        }
    }

    /// <summary>
    /// Builds one XML document node by node.
    /// </summary>
    public class XMLCreator
    {
        private readonly XmlDocument _document = new XmlDocument();

        public XmlElement CreateNode(string name)
        {
            return _document.CreateElement(name);
        }

        public void AddNodeToDocument(XmlElement node)
        {
            _document.AppendChild(node);
        }

        public void SetNodeValue(XmlElement node, string value)
        {
            node.InnerText = value ?? string.Empty;
        }

        public void AddNodeToNode(XmlElement parent, XmlElement child)
        {
            parent.AppendChild(child);
        }

        public override string ToString()
        {
            return _document.OuterXml;
        }
    }
}
