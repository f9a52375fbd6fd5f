// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Independentsoft.Office.Odf.Styles
{
    /// <summary>Page orientation</summary>
    public enum PrintOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>Styles of styles.xml: automatic styles (page layouts) and master styles (master pages)</summary>
    public class CommonStyles
    {
        /// <summary>Automatic styles of styles.xml</summary>
        public AutomaticStyles AutomaticStyles { get; set; } = new AutomaticStyles();

        /// <summary>Master pages</summary>
        public MasterStyles MasterStyles { get; set; } = new MasterStyles();
    }

    /// <summary>Automatic styles (office:automatic-styles)</summary>
    public class AutomaticStyles
    {
        /// <summary>Page layouts (used in styles.xml)</summary>
        public IList<PageLayout> PageLayouts { get; } = new List<PageLayout>();

        /// <summary>Cell, row, table and data styles</summary>
        public IList<Style> Styles { get; } = new List<Style>();
    }

    /// <summary>Master styles (office:master-styles)</summary>
    public class MasterStyles
    {
        /// <summary>Master pages</summary>
        public IList<MasterPage> MasterPages { get; } = new List<MasterPage>();
    }

    /// <summary>A master page (page style) with optional header and footer</summary>
    public class MasterPage
    {
        /// <summary>Name ("Standard" is the default page style of text documents, "Default" that of spreadsheets)</summary>
        public string Name { get; set; }

        /// <summary>Name of the page layout</summary>
        public string PageLayout { get; set; }

        /// <summary>Page header</summary>
        public Header Header { get; set; }

        /// <summary>Page footer</summary>
        public Footer Footer { get; set; }

        internal void Write(XmlWriter writer)
        {
            writer.Start("style:master-page");
            writer.Attr("style:name", Name);
            writer.Attr("style:page-layout-name", PageLayout);
            WriteParagraphs(writer, "style:header", Header?.Content);
            WriteParagraphs(writer, "style:footer", Footer?.Content);
            writer.WriteEndElement();
        }

        private static void WriteParagraphs(XmlWriter writer, string elementName, IList<object> content)
        {
            if (content != null)
            {
                writer.Start(elementName);
                foreach (var paragraph in content.OfType<Paragraph>())
                {
                    paragraph.Write(writer, null);
                }
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>Page header content</summary>
    public class Header
    {
        /// <summary>Content (<see cref="Paragraph"/> items)</summary>
        public IList<object> Content { get; } = new List<object>();
    }

    /// <summary>Page footer content</summary>
    public class Footer
    {
        /// <summary>Content (<see cref="Paragraph"/> items)</summary>
        public IList<object> Content { get; } = new List<object>();
    }

    /// <summary>A page layout: page size, orientation and margins</summary>
    public class PageLayout
    {
        /// <summary>Name</summary>
        public string Name { get; set; }

        /// <summary>Page properties</summary>
        public PageLayoutProperties PageLayoutProperties { get; } = new PageLayoutProperties();

        internal void Write(XmlWriter writer)
        {
            var properties = PageLayoutProperties;
            var width = properties.PageWidth;
            var height = properties.PageHeight;
            if (properties.PrintOrientation == PrintOrientation.Landscape && width != null && height != null &&
                width.Value / UnitsPerInch(width.Unit) < height.Value / UnitsPerInch(height.Unit))
            {
                // ODF page sizes are the sizes as printed: a landscape page is wider than high
                width = properties.PageHeight;
                height = properties.PageWidth;
            }

            writer.Start("style:page-layout");
            writer.Attr("style:name", Name);
            writer.Start("style:page-layout-properties");
            writer.Attr("fo:page-width", width);
            writer.Attr("fo:page-height", height);
            writer.Attr("style:print-orientation", properties.PrintOrientation?.ToString().ToLowerInvariant());
            writer.Attr("fo:margin-left", properties.LeftMargin);
            writer.Attr("fo:margin-right", properties.RightMargin);
            writer.Attr("fo:margin-top", properties.TopMargin);
            writer.Attr("fo:margin-bottom", properties.BottomMargin);
            writer.WriteEndElement();
            foreach (var part in new[] { "header", "footer" })
            {
                writer.Start($"style:{part}-style");
                writer.Start("style:header-footer-properties");
                writer.Attr("fo:min-height", "0in");
                writer.Attr(part == "header" ? "fo:margin-bottom" : "fo:margin-top", "0.1in");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static double UnitsPerInch(Unit unit)
        {
            return unit == Unit.Millimeter ? 25.4 : unit == Unit.Point ? 72 : 1;
        }
    }

    /// <summary>Page size, orientation and margins (style:page-layout-properties)</summary>
    public class PageLayoutProperties
    {
        /// <summary>Orientation</summary>
        public PrintOrientation? PrintOrientation { get; set; }

        /// <summary>Page height (in portrait terms; swapped when written for landscape)</summary>
        public Size PageHeight { get; set; }

        /// <summary>Page width (in portrait terms; swapped when written for landscape)</summary>
        public Size PageWidth { get; set; }

        /// <summary>Left margin</summary>
        public Size LeftMargin { get; set; }

        /// <summary>Right margin</summary>
        public Size RightMargin { get; set; }

        /// <summary>Top margin</summary>
        public Size TopMargin { get; set; }

        /// <summary>Bottom margin</summary>
        public Size BottomMargin { get; set; }
    }
}
