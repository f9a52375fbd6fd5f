// A stand-in for the DevExpress WinForms suite (DevExpress.XtraBars items, links and popup menus), written for this project.
// Bar items are shown as WinForms tool strip items; each item keeps the strip items made for its links up to date.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown
    }

    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }

    public enum BarItemLinkAlignment
    {
        Default,
        Left,
        Right
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// Arguments of a click on a bar item
    /// </summary>
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public BarItemLink Link { get; }
    }

    /// <summary>
    /// Small and large image of a bar item
    /// </summary>
    public class BarItemImageOptions
    {
        private readonly BarItem m_owner;
        private Image m_image;
        private Image m_largeImage;

        internal BarItemImageOptions(BarItem owner)
        {
            m_owner = owner;
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; m_owner.UpdateViews(); }
        }

        public Image LargeImage
        {
            get { return m_largeImage; }
            set { m_largeImage = value; m_owner.UpdateViews(); }
        }
    }

    /// <summary>
    /// A command of bars, ribbons and menus
    /// </summary>
    public abstract class BarItem : Component
    {
        private readonly List<ToolStripItem> m_views = new List<ToolStripItem>();
        private string m_caption;
        private BarItemVisibility m_visibility;
        private SuperToolTip m_superTip;

        protected BarItem()
        {
            ImageOptions = new BarItemImageOptions(this);
        }

        public string Name { get; set; }

        public int Id { get; set; }

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; UpdateViews(); }
        }

        /// <summary>
        /// The small image
        /// </summary>
        public Image Glyph
        {
            get { return ImageOptions.Image; }
            set { ImageOptions.Image = value; }
        }

        public BarItemImageOptions ImageOptions { get; }

        public BarItemVisibility Visibility
        {
            get { return m_visibility; }
            set { m_visibility = value; UpdateViews(); }
        }

        public SuperToolTip SuperTip
        {
            get { return m_superTip; }
            set { m_superTip = value; UpdateViews(); }
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Creates the strip item shown for a link: a large button on ribbon pages, else a menu or status item
        /// </summary>
        internal ToolStripItem CreateView(BarItemLink link, bool large)
        {
            var view = CreateStripItem(link, large);
            view.Tag = large;
            view.Disposed += (sender, e) => m_views.Remove(view);
            m_views.Add(view);
            UpdateView(view);
            return view;
        }

        protected abstract ToolStripItem CreateStripItem(BarItemLink link, bool large);

        internal void UpdateViews()
        {
            foreach (var view in m_views)
            {
                UpdateView(view);
            }
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            bool large = true.Equals(view.Tag);
            view.Text = m_caption;
            view.Image = large ? ImageOptions.LargeImage ?? ImageOptions.Image : ImageOptions.Image ?? ImageOptions.LargeImage;
            view.ImageScaling = ToolStripItemImageScaling.None;
            view.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            view.ToolTipText = m_superTip?.ToString();
            view.Visible = m_visibility != BarItemVisibility.Never && m_visibility != BarItemVisibility.OnlyInCustomizing;
            // a ribbon group sized while the item was hidden grows to show it
            if (view.Available && view.Owner?.Parent is GroupBox box && box.Width < view.Owner.PreferredSize.Width + 12)
            {
                box.Width = view.Owner.PreferredSize.Width + 12;
            }
        }

        /// <summary>
        /// Runs the command: raises <see cref="ItemClick"/>
        /// </summary>
        internal virtual void PerformClick(BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }
    }

    /// <summary>
    /// A button; the Check style toggles <see cref="Down"/>, the DropDown style shows its popup menu from an arrow
    /// </summary>
    public class BarButtonItem : BarItem
    {
        private bool m_down;

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>
        /// Whether a Check style button is pressed
        /// </summary>
        public bool Down
        {
            get { return m_down; }
            set { m_down = value; UpdateViews(); }
        }

        public PopupMenu DropDownControl { get; set; }

        protected override ToolStripItem CreateStripItem(BarItemLink link, bool large)
        {
            if (ButtonStyle == BarButtonStyle.DropDown && DropDownControl != null)
            {
                ToolStripDropDownItem dropDown;
                if (large)
                {
                    var split = new ToolStripSplitButton();
                    split.ButtonClick += (sender, e) => PerformClick(link);
                    dropDown = split;
                }
                else
                {
                    dropDown = new ToolStripMenuItem();
                }
                dropDown.DropDownOpening += (sender, e) => DropDownControl.Fill(dropDown.DropDownItems);
                dropDown.DropDownItems.Add(new ToolStripSeparator());
                return dropDown;
            }
            ToolStripItem button = large ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
            button.Click += (sender, e) => PerformClick(link);
            return button;
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            bool down = m_down && ButtonStyle == BarButtonStyle.Check;
            if (view is ToolStripButton button)
            {
                button.Checked = down;
            }
            else if (view is ToolStripMenuItem item)
            {
                item.Checked = down;
            }
        }

        internal override void PerformClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check)
            {
                Down = !Down;
            }
            base.PerformClick(link);
        }
    }

    /// <summary>
    /// A text, e.g. of a status bar
    /// </summary>
    public class BarStaticItem : BarItem
    {
        public BarItemLinkAlignment Alignment { get; set; }

        protected override ToolStripItem CreateStripItem(BarItemLink link, bool large)
        {
            var label = new ToolStripStatusLabel();
            label.Click += (sender, e) => PerformClick(link);
            return label;
        }
    }

    /// <summary>
    /// An item placed on a page group, a status bar or a menu
    /// </summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public string Caption => Item.Caption;

        /// <summary>
        /// Whether a separator comes before the link
        /// </summary>
        public bool BeginGroup { get; }
    }

    /// <summary>
    /// The links of a page group, status bar or menu
    /// </summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal event EventHandler Changed;

        public BarItemLink Add(BarItem item)
        {
            return Add(item, false);
        }

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item, beginGroup);
            Add(link);
            return link;
        }

        /// <summary>
        /// Adds strip items for the links to a strip item list
        /// </summary>
        internal void Fill(ToolStripItemCollection target, bool large)
        {
            foreach (var link in this)
            {
                if (link.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                target.Add(link.Item.CreateView(link, large));
            }
        }

        protected override void InsertItem(int index, BarItemLink item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A menu of bar items, shown as the drop-down of a button
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        public string Name { get; set; }

        public RibbonControl Ribbon { get; set; }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        public void ClearLinks()
        {
            ItemLinks.Clear();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal void Fill(ToolStripItemCollection target)
        {
            foreach (var item in target.Cast<ToolStripItem>().ToList())
            {
                item.Dispose();
            }
            target.Clear();
            ItemLinks.Fill(target, false);
        }
    }

    /// <summary>
    /// Bar options of a controller; kept only
    /// </summary>
    public class BarPropertiesBar
    {
        public bool ScaleIcons { get; set; } = true;
    }

    /// <summary>
    /// Shared look settings of bars and dock panels; kept only
    /// </summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController()
        {
        }

        public BarAndDockingController(IContainer container)
        {
            container?.Add(this);
        }

        public BarPropertiesBar PropertiesBar { get; } = new BarPropertiesBar();

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Menu manager of a form; editors use it for their context menus (WinForms ones here)
    /// </summary>
    public class BarManager : Component
    {
        public BarAndDockingController Controller { get; set; }

        public Control Form { get; set; }
    }
}
