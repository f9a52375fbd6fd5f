// A stand-in for the DevExpress WinForms suite (DevExpress.XtraLayout), written for this project.
// The layout control places each item where the designer put it and stretches the layout to the control's size:
// extra space goes to the rows and columns covered by items that can grow (tall items, items without a maximum size).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>
    /// Inner or outer spacing of a layout item, in the order left, right, top, bottom
    /// </summary>
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }

        internal Rectangle Deflate(Rectangle r)
        {
            return new Rectangle(r.X + Left, r.Y + Top, Math.Max(0, r.Width - Left - Right), Math.Max(0, r.Height - Top - Bottom));
        }
    }
}

namespace DevExpress.XtraLayout
{
    using Padding = DevExpress.XtraLayout.Utils.Padding;

    public enum SizeConstraintsType
    {
        Default,
        SupportHorzAlignment,
        Custom
    }

    public enum TextAlignModeItem
    {
        UseParentOptions,
        AutoSize,
        CustomSize
    }

    /// <summary>
    /// An item of a layout: a cell given by its designer location and size
    /// </summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public bool TextVisible { get; set; } = true;

        public Size TextSize { get; set; }

        public string CustomizationFormText { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Size MinSize { get; set; }

        /// <summary>
        /// Largest size; 0 in a dimension means no limit
        /// </summary>
        public Size MaxSize { get; set; }

        public SizeConstraintsType SizeConstraintsType { get; set; }

        public Padding Padding { get; set; } = new Padding(2, 2, 2, 2);

        public Padding Spacing { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        /// <summary>
        /// Whether the item takes extra width or height
        /// </summary>
        internal virtual bool CanGrow(bool horizontal)
        {
            return horizontal ? MaxSize.Width == 0 : MaxSize.Height == 0 && Size.Height >= 40;
        }

        /// <summary>
        /// Places the item's content in its bounds
        /// </summary>
        internal virtual void Arrange(Rectangle bounds, LayoutControl owner)
        {
            CaptionBounds = TextVisible && !string.IsNullOrEmpty(Text) ? Padding.Deflate(bounds) : Rectangle.Empty;
        }

        /// <summary>
        /// Where the caption is drawn, empty when there is none
        /// </summary>
        internal Rectangle CaptionBounds { get; set; }
    }

    /// <summary>
    /// Free space
    /// </summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
        public bool AllowHotTrack { get; set; }

        internal override void Arrange(Rectangle bounds, LayoutControl owner)
        {
            CaptionBounds = Rectangle.Empty;
        }
    }

    /// <summary>
    /// A text
    /// </summary>
    public class SimpleLabelItem : BaseLayoutItem
    {
        public bool AllowHotTrack { get; set; }
    }

    /// <summary>
    /// A control with an optional caption to its left (or right)
    /// </summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        public TextAlignModeItem TextAlignMode { get; set; }

        public Locations TextLocation { get; set; }

        public int TextToControlDistance { get; set; } = 5;

        internal override bool CanGrow(bool horizontal)
        {
            return base.CanGrow(horizontal) && !(horizontal && Control is Button);
        }

        internal override void Arrange(Rectangle bounds, LayoutControl owner)
        {
            var inner = Padding.Deflate(bounds);
            CaptionBounds = Rectangle.Empty;
            if (TextVisible && !string.IsNullOrEmpty(Text))
            {
                int width = TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text, owner.Font).Width;
                int taken = Math.Min(inner.Width, width + TextToControlDistance);
                bool right = TextLocation == Locations.Right;
                CaptionBounds = new Rectangle(right ? inner.Right - width : inner.X, inner.Y, width, inner.Height);
                inner = new Rectangle(right ? inner.X : inner.X + taken, inner.Y, inner.Width - taken, inner.Height);
            }
            if (Control != null && Control.Parent == owner)
            {
                Control.Bounds = inner;
            }
        }
    }

    /// <summary>
    /// A group of items; the root group of a layout control
    /// </summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Padding = new Padding(10, 10, 10, 10);
        }

        public LayoutItemCollection Items { get; } = new LayoutItemCollection();

        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

        public bool GroupBordersVisible { get; set; } = true;
    }

    /// <summary>
    /// The items of a group
    /// </summary>
    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Options of the customization form; kept only
    /// </summary>
    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    /// <summary>
    /// View options; kept only
    /// </summary>
    public class LayoutOptionsView
    {
        public bool UseParentAutoScaleFactor { get; set; }
    }

    /// <summary>
    /// Places its controls by the items of <see cref="Root"/> and draws the item captions
    /// </summary>
    public class LayoutControl : Control, ISupportInitialize
    {
        private LayoutControlGroup m_root;

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public LayoutControlGroup Root
        {
            get { return m_root; }
            set
            {
                m_root = value;
                PerformLayout();
            }
        }

        public bool AllowCustomization { get; set; } = true;

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public LayoutOptionsView OptionsView { get; } = new LayoutOptionsView();

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (m_root == null || m_root.Items.Count == 0)
            {
                return;
            }
            var items = m_root.Items;
            var area = m_root.Padding.Deflate(ClientRectangle);
            int designWidth = Math.Max(m_root.Size.Width - m_root.Padding.Left - m_root.Padding.Right, items.Max(x => x.Location.X + x.Size.Width));
            int designHeight = Math.Max(m_root.Size.Height - m_root.Padding.Top - m_root.Padding.Bottom, items.Max(x => x.Location.Y + x.Size.Height));
            var xs = MapAxis(items.Select(x => Tuple.Create(x.Location.X, x.Location.X + x.Size.Width, x.CanGrow(true))), designWidth, area.Width);
            var ys = MapAxis(items.Select(x => Tuple.Create(x.Location.Y, x.Location.Y + x.Size.Height, x.CanGrow(false))), designHeight, area.Height);
            foreach (var item in items)
            {
                int left = xs[item.Location.X];
                int top = ys[item.Location.Y];
                var bounds = new Rectangle(area.X + left, area.Y + top,
                    xs[item.Location.X + item.Size.Width] - left, ys[item.Location.Y + item.Size.Height] - top);
                item.Arrange(item.Spacing.Deflate(bounds), this);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_root == null)
            {
                return;
            }
            foreach (var item in m_root.Items.Where(x => !x.CaptionBounds.IsEmpty))
            {
                TextRenderer.DrawText(e.Graphics, item.Text, Font, item.CaptionBounds, ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>
        /// Maps the designer coordinates of item edges on one axis to the available length:
        /// the stretches between edges that a growing item covers share the extra length;
        /// when there are none, or the length is smaller than designed, all stretches scale
        /// </summary>
        private static Dictionary<int, int> MapAxis(IEnumerable<Tuple<int, int, bool>> spans, int designLength, int length)
        {
            var list = spans.ToList();
            var edges = list.SelectMany(x => new[] { x.Item1, x.Item2 }).Concat(new[] { 0, designLength }).Distinct().OrderBy(x => x).ToList();
            var grows = new bool[edges.Count - 1];
            int growLength = 0;
            for (int i = 0; i < grows.Length; i++)
            {
                grows[i] = list.Any(x => x.Item3 && x.Item1 <= edges[i] && x.Item2 >= edges[i + 1]);
                growLength += grows[i] ? edges[i + 1] - edges[i] : 0;
            }
            int extra = length - designLength;
            bool scaleAll = extra < 0 || growLength == 0;
            var map = new Dictionary<int, int> { { edges[0], edges[0] } };
            double position = edges[0];
            for (int i = 0; i < grows.Length; i++)
            {
                double size = edges[i + 1] - edges[i];
                if (scaleAll)
                {
                    position += designLength > 0 ? size * length / designLength : 0;
                }
                else
                {
                    position += size + (grows[i] ? extra * size / growLength : 0);
                }
                map[edges[i + 1]] = (int)Math.Round(position);
            }
            return map;
        }
    }
}
