// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
// Lengths of this stand-in are in points (1/72 inch).
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Sections of a document
    /// </summary>
    public class SectionCollection
    {
        private readonly List<Section> m_sections = new List<Section> { new Section() };

        /// <summary>
        /// Number of sections
        /// </summary>
        public int Count
        {
            get { return m_sections.Count; }
        }

        /// <summary>
        /// Section at an index
        /// </summary>
        public Section this[int index]
        {
            get { return m_sections[index]; }
        }
    }

    /// <summary>
    /// Page settings, header and footer of a document
    /// </summary>
    public class Section
    {
        private readonly SectionPage m_page = new SectionPage();
        private readonly SectionMargins m_margins = new SectionMargins();

        /// <summary>
        /// Paper size and orientation
        /// </summary>
        public SectionPage Page
        {
            get { return m_page; }
        }

        /// <summary>
        /// Page margins in points
        /// </summary>
        public SectionMargins Margins
        {
            get { return m_margins; }
        }

        internal SubDocument Header { get; private set; }

        internal SubDocument Footer { get; private set; }

        /// <summary>
        /// Starts editing the page header (created when absent)
        /// </summary>
        public SubDocument BeginUpdateHeader()
        {
            return Header ?? (Header = new SubDocument());
        }

        /// <summary>
        /// Ends editing the page header
        /// </summary>
        public void EndUpdateHeader(SubDocument header)
        {
        }

        /// <summary>
        /// Starts editing the page footer (created when absent)
        /// </summary>
        public SubDocument BeginUpdateFooter()
        {
            return Footer ?? (Footer = new SubDocument());
        }

        /// <summary>
        /// Ends editing the page footer
        /// </summary>
        public void EndUpdateFooter(SubDocument footer)
        {
        }
    }

    /// <summary>
    /// Paper of a section
    /// </summary>
    public class SectionPage
    {
        /// <summary>
        /// Paper size (Letter by default; kinds without a known size are laid out as Letter)
        /// </summary>
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;

        /// <summary>
        /// Landscape orientation
        /// </summary>
        public bool Landscape { get; set; }

        /// <summary>
        /// Page width in points, orientation applied
        /// </summary>
        internal float Width
        {
            get { return Landscape ? PortraitSize.Height : PortraitSize.Width; }
        }

        /// <summary>
        /// Page height in points, orientation applied
        /// </summary>
        internal float Height
        {
            get { return Landscape ? PortraitSize.Width : PortraitSize.Height; }
        }

        private SizeF PortraitSize
        {
            get
            {
                switch (PaperKind)
                {
                    case PaperKind.A3:
                        return new SizeF(841.9f, 1190.55f);
                    case PaperKind.A4:
                        return new SizeF(595.3f, 841.9f);
                    case PaperKind.A5:
                        return new SizeF(419.55f, 595.3f);
                    case PaperKind.Executive:
                        return new SizeF(522f, 756f);
                    case PaperKind.Legal:
                        return new SizeF(612f, 1008f);
                    case PaperKind.Tabloid:
                        return new SizeF(792f, 1224f);
                    default:
                        return new SizeF(612f, 792f);
                }
            }
        }

        /// <summary>
        /// Paper kind of a portrait size in points, Custom when none matches
        /// </summary>
        internal static PaperKind FindPaperKind(float width, float height)
        {
            var page = new SectionPage();
            foreach (var kind in new[] { PaperKind.Letter, PaperKind.A4, PaperKind.A3, PaperKind.A5, PaperKind.Executive, PaperKind.Legal, PaperKind.Tabloid })
            {
                page.PaperKind = kind;
                if (System.Math.Abs(page.Width - width) < 3 && System.Math.Abs(page.Height - height) < 3)
                {
                    return kind;
                }
            }

            return PaperKind.Custom;
        }
    }

    /// <summary>
    /// Page margins of a section in points (one inch each by default)
    /// </summary>
    public class SectionMargins
    {
        /// <summary>
        /// Left margin
        /// </summary>
        public float Left { get; set; } = 72f;

        /// <summary>
        /// Right margin
        /// </summary>
        public float Right { get; set; } = 72f;

        /// <summary>
        /// Top margin
        /// </summary>
        public float Top { get; set; } = 72f;

        /// <summary>
        /// Bottom margin
        /// </summary>
        public float Bottom { get; set; } = 72f;
    }
}
