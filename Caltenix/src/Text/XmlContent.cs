/*
 * Escapes text for an XML element and reads it back from the element's inner XML.
 */
using System.Xml;

namespace Caltenix.Text
{
    public class XmlContent
    {
        /// <summary>
        /// The text with &amp;, &lt;, &gt;, " and ' written as entities.
        /// </summary>
        public static string Encode(string Value)
        {
            return Value == null ? string.Empty : System.Security.SecurityElement.Escape(Value);
        }

        /// <summary>
        /// The text of an element's inner XML, with every entity and character reference resolved.
        /// </summary>
        public static string Decode(string InnerXml)
        {
            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml("<x>" + InnerXml + "</x>");
            return Doc.DocumentElement.InnerText;
        }
    }
}
