using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Turns objects into XML packets and back with XmlSerializer.
    /// </summary>
    public static class XmlParser
    {
        public static T GetXmlDeserializedObject<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// The packet is UTF-8 text that starts with the declaration
        /// &lt;?xml version="1.0" encoding="utf-8"?&gt;, with no byte order mark.
        /// </summary>
        public static string GetXmlPacket(object data)
        {
            XmlSerializer serializer = new XmlSerializer(data.GetType());
            UTF8Encoding encoding = new UTF8Encoding(false);
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = encoding }))
                {
                    serializer.Serialize(writer, data);
                }
                return encoding.GetString(stream.ToArray());
            }
        }
    }
}
