// A stand-in for the DevExpress WinForms suite (DevExpress.XtraBars.Ribbon), written for this project.
// The ribbon is a strip of page tabs above a row of captioned groups of large buttons; the status bar is a StatusStrip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonPageGroupItemsLayout
    {
        Default,
        OneRow,
        TwoRows,
        ThreeRows
    }

    /// <summary>
    /// A form with a ribbon and a ribbon status bar
    /// </summary>
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }

        public RibbonStatusBar StatusBar { get; set; }

        /// <summary>
        /// The painter of the form border (asked for once the window exists)
        /// </summary>
        protected FormPainter FormPainter { get; private set; }

        protected virtual FormPainter CreateFormBorderPainter()
        {
            return new FormPainter(this, LookAndFeel);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (FormPainter == null)
            {
                FormPainter = CreateFormBorderPainter();
            }
        }
    }

    /// <summary>
    /// Quick access toolbar options; kept only
    /// </summary>
    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
    }

    /// <summary>
    /// Bar items of a ribbon
    /// </summary>
    public class RibbonBarItems : Collection<BarItem>
    {
        public void AddRange(BarItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Pages of a ribbon
    /// </summary>
    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl m_ribbon;

        internal RibbonPageCollection(RibbonControl ribbon)
        {
            m_ribbon = ribbon;
        }

        public void AddRange(RibbonPage[] pages)
        {
            foreach (var page in pages)
            {
                Add(page);
            }
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            base.InsertItem(index, item);
            item.Ribbon = m_ribbon;
            m_ribbon.Rebuild();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Ribbon = null;
            base.RemoveItem(index);
            m_ribbon.Rebuild();
        }
    }

    /// <summary>
    /// Groups of a ribbon page
    /// </summary>
    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage m_page;

        internal RibbonPageGroupCollection(RibbonPage page)
        {
            m_page = page;
        }

        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (var group in groups)
            {
                Add(group);
            }
        }

        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            base.InsertItem(index, item);
            item.Page = m_page;
            m_page.Ribbon?.Rebuild();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Page = null;
            base.RemoveItem(index);
            m_page.Ribbon?.Rebuild();
        }
    }

    /// <summary>
    /// A tab of the ribbon
    /// </summary>
    public class RibbonPage
    {
        private bool m_visible = true;
        private string m_text;

        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(this);
        }

        public string Name { get; set; }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; Ribbon?.Rebuild(); }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; Ribbon?.Rebuild(); }
        }

        public RibbonPageGroupCollection Groups { get; }

        internal RibbonControl Ribbon { get; set; }
    }

    /// <summary>
    /// A captioned group of item links on a ribbon page
    /// </summary>
    public class RibbonPageGroup
    {
        private bool m_visible = true;
        private string m_text;

        public RibbonPageGroup()
        {
            ItemLinks.Changed += (sender, e) => Page?.Ribbon?.Rebuild();
        }

        public string Name { get; set; }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; Page?.Ribbon?.Rebuild(); }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; Page?.Ribbon?.Rebuild(); }
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        /// <summary>
        /// ItemsLayout and ShowCaptionButton are only stored: every group here is one row of large
        /// buttons with no caption button, unlike DevExpress, which arranges a group's items by
        /// this layout.
        /// </summary>
        public RibbonPageGroupItemsLayout ItemsLayout { get; set; }

        public bool ShowCaptionButton { get; set; } = true;

        internal RibbonPage Page { get; set; }
    }

    /// <summary>
    /// The ribbon: page tabs and the groups of the selected page, docked at the top of the form
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly ToolStrip m_tabs;
        private readonly FlowLayoutPanel m_groups;
        private RibbonPage m_selectedPage;
        private int m_initCount;

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            m_groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Padding = new System.Windows.Forms.Padding(2) };
            m_tabs = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            Controls.Add(m_groups);
            Controls.Add(m_tabs);
            // The ribbon here is an ordinary control docked at the top of the form, unlike
            // DevExpress, which draws a RibbonForm's ribbon into the title bar.
            Dock = DockStyle.Top;
            Height = 130;
            ExpandCollapseItem = new BarButtonItem { Visibility = BarItemVisibility.Never };
            SearchEditItem = new BarButtonItem { Visibility = BarItemVisibility.Never };
        }

        public RibbonPageCollection Pages { get; }

        public RibbonBarItems Items { get; } = new RibbonBarItems();

        public BarItem ExpandCollapseItem { get; }

        public BarItem SearchEditItem { get; }

        public BarAndDockingController Controller { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>
        /// ShowApplicationButton is only stored; this stub draws no application button, which
        /// DevExpress shows by default.
        /// </summary>
        public DefaultBoolean ShowApplicationButton { get; set; }

        public DefaultBoolean ShowExpandCollapseButton { get; set; }

        public bool ShowToolbarCustomizeItem { get; set; } = true;

        public RibbonStatusBar StatusBar { get; set; }

        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();

        /// <summary>
        /// The page whose groups are shown
        /// </summary>
        internal RibbonPage SelectedPage
        {
            get { return m_selectedPage; }
            set
            {
                m_selectedPage = value;
                Rebuild();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            m_initCount++;
        }

        void ISupportInitialize.EndInit()
        {
            m_initCount = Math.Max(0, m_initCount - 1);
            Rebuild();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
        }

        /// <summary>
        /// Shows the tabs and the groups of the selected page again
        /// </summary>
        internal void Rebuild()
        {
            if (m_initCount > 0 || !IsHandleCreated)
            {
                return;
            }
            var pages = Pages.Where(x => x.Visible).ToList();
            if (m_selectedPage == null || !pages.Contains(m_selectedPage))
            {
                m_selectedPage = pages.FirstOrDefault();
            }
            SuspendLayout();
            Clear(m_tabs.Items);
            foreach (var page in pages)
            {
                var tab = new ToolStripButton(page.Text) { Checked = page == m_selectedPage };
                tab.Click += (sender, e) => SelectedPage = page;
                m_tabs.Items.Add(tab);
            }
            while (m_groups.Controls.Count > 0)
            {
                m_groups.Controls[0].Dispose();
            }
            foreach (var group in m_selectedPage?.Groups.Where(x => x.Visible) ?? Enumerable.Empty<RibbonPageGroup>())
            {
                var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill, CanOverflow = false };
                group.ItemLinks.Fill(strip.Items, true);
                var box = new GroupBox { Text = group.Text, Margin = new System.Windows.Forms.Padding(2, 0, 2, 0) };
                box.Controls.Add(strip);
                box.Size = new Size(Math.Max(strip.PreferredSize.Width, TextRenderer.MeasureText(group.Text ?? string.Empty, Font).Width) + 12,
                    Math.Max(40, Height - m_tabs.Height - 8));
                m_groups.Controls.Add(box);
            }
            ResumeLayout(true);
        }

        internal static void Clear(ToolStripItemCollection items)
        {
            foreach (var item in items.Cast<ToolStripItem>().ToList())
            {
                item.Dispose();
            }
            items.Clear();
        }
    }

    /// <summary>
    /// A status bar showing item links; right-aligned static items go to the right end
    /// </summary>
    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar()
        {
            ItemLinks.Changed += (sender, e) => Rebuild();
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public RibbonControl Ribbon { get; set; }

        private void Rebuild()
        {
            RibbonControl.Clear(Items);
            foreach (var link in ItemLinks)
            {
                if (link.Item is BarStaticItem item && item.Alignment == BarItemLinkAlignment.Right
                    && !Items.OfType<ToolStripStatusLabel>().Any(x => x.Spring))
                {
                    Items.Add(new ToolStripStatusLabel { Spring = true });
                }
                Items.Add(link.Item.CreateView(link, false));
            }
        }
    }
}
