/*
 * Describes a font by name, style flags and size, and writes or reads it as child elements of a
 * node supplied by the owning configuration. SaveXml and ReadXml use the same five element names,
 * so a change to one must be made in both.
 */
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class FontInfo
    {
        /// <summary>
        /// HtmlExportConfiguration overrides this size with 12 for each font it creates.
        /// </summary>
        public FontInfo()
        {
            Size = 16;
        }
        public string Name { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderlined { get; set; }
        public uint Size { get; set; }

        internal void SaveXml(XmlNode rootNode)
        {
            CreateXmlElement(rootNode, "Name", Name);
            CreateXmlElement(rootNode, "IsBold", IsBold.ToString());
            CreateXmlElement(rootNode, "IsItalic", IsItalic.ToString());
            CreateXmlElement(rootNode, "IsUnderlined", IsUnderlined.ToString());
            CreateXmlElement(rootNode, "Size", Size.ToString());
        }

        /// <summary>
        /// Creates the element in root's owner document, sets its text and appends it to root, so
        /// each call adds one child.
        /// </summary>
        private void CreateXmlElement(XmlNode root, string eleName, string value)
        {
            XmlElement ele = root?.OwnerDocument?.CreateElement(eleName);
            ele.InnerText = value;
            root.AppendChild(ele);
        }

        /// <summary>
        /// Overwrites every property; the IsBold, IsItalic, IsUnderlined and Size elements must
        /// exist, while a missing Name gives null, unparsable flags give false and an unparsable
        /// size gives 0.
        /// </summary>
        internal void ReadXml(XmlNode rootNode)
        {
            Name = rootNode.SelectSingleNode("Name")?.InnerText;
            string isBold = rootNode.SelectSingleNode("IsBold").InnerText;
            string isItalic = rootNode.SelectSingleNode("IsItalic").InnerText;
            string isUnderlined = rootNode.SelectSingleNode("IsUnderlined").InnerText;
            string size = rootNode.SelectSingleNode("Size").InnerText;
            IsBold = bool.TryParse(isBold, out bool bold) && bold;
            IsItalic = bool.TryParse(isItalic, out bool itlic) && itlic;
            IsUnderlined = bool.TryParse(isUnderlined, out bool underlined) && underlined;
            Size = uint.TryParse(size, out uint result) ? result : 0;
        }
    }
}
