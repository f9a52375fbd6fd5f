// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Independentsoft.Office.Odf
{
    /// <summary>A paragraph (text:p) holding <see cref="Text"/> runs</summary>
    public class Paragraph
    {
        /// <summary>Creates an empty paragraph</summary>
        public Paragraph()
        {
            Content = new List<object>();
        }

        /// <summary>Paragraph content (<see cref="Text"/> items)</summary>
        public IList<object> Content { get; }

        /// <summary>Appends text</summary>
        /// <param name="text">Text</param>
        public void Add(string text)
        {
            Content.Add(new Text(text));
        }

        internal static Paragraph Read(XElement element)
        {
            var paragraph = new Paragraph();
            paragraph.Add(OdfPackage.ReadText(element));
            return paragraph;
        }

        internal string GetText()
        {
            return string.Concat(Content.OfType<Text>().Select(text => text.Value));
        }

        internal void Write(XmlWriter writer, string styleName)
        {
            writer.Start("text:p");
            writer.Attr("text:style-name", styleName);
            writer.WriteText(GetText());
            writer.WriteEndElement();
        }
    }

    /// <summary>A run of text inside a <see cref="Paragraph"/></summary>
    public class Text
    {
        /// <summary>Creates an empty text run</summary>
        public Text()
        {
        }

        /// <summary>Creates a text run</summary>
        /// <param name="value">Text</param>
        public Text(string value)
        {
            Value = value;
        }

        /// <summary>Text</summary>
        public string Value { get; set; }
    }
}
