// A stand-in for the DevExpress WinForms suite (DevExpress.XtraBars.Docking and .Navigation), written for this project.
// A dock panel is a captioned side panel; the accordion is a clickable list of elements; the frame shows one page.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    public enum DockVisibility
    {
        Visible,
        Hidden,
        AutoHide
    }

    /// <summary>
    /// Manages the dock panels of a form; the panels dock themselves
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager()
        {
        }

        public DockManager(IContainer container)
        {
            container?.Add(this);
        }

        public BarAndDockingController Controller { get; set; }

        public ContainerControl Form { get; set; }

        public List<DockPanel> RootPanels { get; } = new List<DockPanel>();

        /// <summary>
        /// Type names of controls kept above the panels; kept only
        /// </summary>
        public List<string> TopZIndexControls { get; } = new List<string>();

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// A panel docked to a side of the form, with its text as caption
    /// </summary>
    public class DockPanel : Panel
    {
        private const int CaptionHeight = 20;
        private DockingStyle m_dock;
        private DockVisibility m_visibility;

        public DockPanel()
        {
            Padding = new System.Windows.Forms.Padding(2, CaptionHeight + 2, 2, 2);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Float gives DockStyle.None, so the panel stays undocked inside its parent, unlike
        /// DevExpress, which shows a floating panel in its own window.
        /// </summary>
        public new DockingStyle Dock
        {
            get { return m_dock; }
            set
            {
                m_dock = value;
                base.Dock = value == DockingStyle.Top ? DockStyle.Top
                    : value == DockingStyle.Bottom ? DockStyle.Bottom
                    : value == DockingStyle.Left ? DockStyle.Left
                    : value == DockingStyle.Right ? DockStyle.Right
                    : value == DockingStyle.Fill ? DockStyle.Fill
                    : DockStyle.None;
            }
        }

        public Guid ID { get; set; }

        public Size OriginalSize { get; set; }

        /// <summary>
        /// AutoHide leaves the panel fully shown in this stub, unlike DevExpress, which collapses
        /// an auto-hidden panel to a tab on the edge of the form.
        /// </summary>
        public DockVisibility Visibility
        {
            get { return m_visibility; }
            set
            {
                m_visibility = value;
                Visible = value != DockVisibility.Hidden;
            }
        }

        public new void Show()
        {
            Visibility = DockVisibility.Visible;
        }

        public new void Hide()
        {
            Visibility = DockVisibility.Hidden;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var caption = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, caption);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(6, 0, Width - 6, CaptionHeight), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>
    /// The client area of a dock panel
    /// </summary>
    public class ControlContainer : Panel
    {
        public ControlContainer()
        {
            Dock = DockStyle.Fill;
        }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public enum ScrollBarMode
    {
        Default,
        Auto,
        Hidden,
        Touch
    }

    public enum ElementStyle
    {
        Default,
        Group,
        Item
    }

    public delegate void SelectedElementChangedEventHandler(object sender, SelectedElementChangedEventArgs e);

    /// <summary>
    /// Arguments of a change of the selected accordion element
    /// </summary>
    public class SelectedElementChangedEventArgs : EventArgs
    {
        public SelectedElementChangedEventArgs(AccordionControlElement element)
        {
            Element = element;
        }

        public AccordionControlElement Element { get; }
    }

    /// <summary>
    /// Elements of an accordion or of an element
    /// </summary>
    public class AccordionControlElementCollection : Collection<AccordionControlElement>
    {
        public void AddRange(AccordionControlElement[] elements)
        {
            foreach (var element in elements)
            {
                Add(element);
            }
        }
    }

    /// <summary>
    /// A group (with child elements) or an item of an accordion
    /// </summary>
    public class AccordionControlElement : Component
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }

        public ElementStyle Style { get; set; }

        public bool Expanded { get; set; }

        public bool HeaderVisible { get; set; } = true;

        public AccordionControlElementCollection Elements { get; } = new AccordionControlElementCollection();

        public event EventHandler Click;

        internal bool IsGroup => Style == ElementStyle.Group || Style == ElementStyle.Default && Elements.Count > 0;

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A vertical list of element rows; a click on a group header expands or collapses it,
    /// a click on an item raises its Click and selects it
    /// </summary>
    public class AccordionControl : Control, ISupportInitialize
    {
        private const int RowHeight = 28;
        private AccordionControlElement m_selectedElement;

        public AccordionControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SystemColors.Window;
        }

        public bool AllowItemSelection { get; set; }

        public AccordionControlElementCollection Elements { get; } = new AccordionControlElementCollection();

        /// <summary>
        /// ScrollBarMode is only stored and this stub never scrolls, so rows below its height can't
        /// be seen or clicked, unlike the DevExpress accordion, which scrolls when its rows
        /// overflow.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }

        public object StyleController { get; set; }

        public AccordionControlElement SelectedElement
        {
            get { return m_selectedElement; }
            set
            {
                if (m_selectedElement == value)
                {
                    return;
                }
                m_selectedElement = value;
                Invalidate();
                SelectedElementChanged?.Invoke(this, new SelectedElementChangedEventArgs(value));
            }
        }

        public event SelectedElementChangedEventHandler SelectedElementChanged;

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var rows = GetRows();
            for (int i = 0; i < rows.Count; i++)
            {
                var element = rows[i].Item1;
                var r = new Rectangle(0, i * RowHeight, Width, RowHeight);
                bool selected = element == m_selectedElement;
                if (selected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
                }
                using (var font = new Font(Font, element.IsGroup ? FontStyle.Bold : FontStyle.Regular))
                {
                    TextRenderer.DrawText(e.Graphics, element.Text, font, new Rectangle(8 + rows[i].Item2 * 12, r.Y, Width - 8, RowHeight),
                        selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var rows = GetRows();
            int index = e.Y / RowHeight;
            if (e.Button != MouseButtons.Left || index >= rows.Count)
            {
                return;
            }
            var element = rows[index].Item1;
            if (element.IsGroup)
            {
                element.Expanded = !element.Expanded;
                Invalidate();
                return;
            }
            element.RaiseClick();
            if (AllowItemSelection)
            {
                SelectedElement = element;
            }
        }

        /// <summary>
        /// The shown elements with their indent levels
        /// </summary>
        private List<Tuple<AccordionControlElement, int>> GetRows()
        {
            var rows = new List<Tuple<AccordionControlElement, int>>();
            AddRows(rows, Elements, 0);
            return rows;
        }

        private static void AddRows(List<Tuple<AccordionControlElement, int>> rows, IEnumerable<AccordionControlElement> elements, int level)
        {
            foreach (var element in elements)
            {
                bool header = !element.IsGroup || element.HeaderVisible;
                if (header)
                {
                    rows.Add(Tuple.Create(element, level));
                }
                if (element.IsGroup && (element.Expanded || !element.HeaderVisible))
                {
                    AddRows(rows, element.Elements, header ? level + 1 : level);
                }
            }
        }
    }

    /// <summary>
    /// Base of the pages of a navigation frame
    /// </summary>
    public class NavigationPageBase : Panel
    {
        public string Caption { get; set; }
    }

    /// <summary>
    /// A page of a navigation frame
    /// </summary>
    public class NavigationPage : NavigationPageBase
    {
    }

    /// <summary>
    /// Pages of a navigation frame
    /// </summary>
    public class NavigationPageCollection : Collection<NavigationPageBase>
    {
        public void AddRange(NavigationPageBase[] pages)
        {
            foreach (var page in pages)
            {
                Add(page);
            }
        }
    }

    /// <summary>
    /// Shows one of its pages, filling the frame
    /// </summary>
    public class NavigationFrame : Panel, ISupportInitialize
    {
        private NavigationPageBase m_selectedPage;

        /// <summary>
        /// Only stored: in this stub pages switch at once with no transition, where DevExpress can
        /// animate the change of page.
        /// </summary>
        public DefaultBoolean AllowTransitionAnimation { get; set; }

        public NavigationPageCollection Pages { get; } = new NavigationPageCollection();

        public NavigationPageBase SelectedPage
        {
            get { return m_selectedPage ?? Pages.FirstOrDefault(); }
            set
            {
                m_selectedPage = value;
                ShowSelectedPage();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            ShowSelectedPage();
        }

        private void ShowSelectedPage()
        {
            var selected = SelectedPage;
            foreach (var page in Pages)
            {
                page.Dock = DockStyle.Fill;
                page.Visible = page == selected;
            }
        }
    }
}
