using System.IO;
using System.Security;
using System.Xml;

namespace SelsaRen.Common.Misc
{
    /// <summary>String helpers.</summary>
    public static class StrUtils
    {
        /// <summary>Escapes the XML special characters (&amp; &lt; &gt; " ') of a text; <c>null</c> gives an empty string.</summary>
        public static string XmlEncode(string text)
        {
            return text == null ? string.Empty : SecurityElement.Escape(text);
        }

        /// <summary>Gets the text of an XML document, indented one element a line.</summary>
        public static string GetFormattedXml(XmlDocument document)
        {
            var settings = new XmlWriterSettings { Indent = true, IndentChars = "  " };
            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    document.Save(xmlWriter);
                }

                return stringWriter.ToString();
            }
        }
    }
}
