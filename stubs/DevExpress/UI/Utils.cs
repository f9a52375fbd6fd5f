// A stand-in for the DevExpress WinForms suite (DevExpress.Utils, .Data, .LookAndFeel, .Skins), written for this project.
// Look-only members keep their value; appearances are applied to plain WinForms colors and fonts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Three-state boolean of DevExpress options
    /// </summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    /// <summary>
    /// When an in-place editor of a grid opens
    /// </summary>
    public enum EditorShowMode
    {
        Default,
        MouseDown,
        MouseUp,
        Click
    }

    /// <summary>
    /// Kind of a display format
    /// </summary>
    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>
    /// Side of an element, e.g. of the caption of a layout item
    /// </summary>
    public enum Locations
    {
        Default,
        Top,
        Left,
        Bottom,
        Right
    }

    /// <summary>
    /// Which values of an <see cref="AppearanceObject"/> are used
    /// </summary>
    public class AppearanceOptions
    {
        private bool m_useFont;
        private bool m_useBackColor;
        private bool m_useBorderColor;

        internal event EventHandler Changed;

        public bool UseFont
        {
            get { return m_useFont; }
            set { m_useFont = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool UseBackColor
        {
            get { return m_useBackColor; }
            set { m_useBackColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool UseBorderColor
        {
            get { return m_useBorderColor; }
            set { m_useBorderColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }

    /// <summary>
    /// Colors and font of a control or of a grid element; setting a value also switches its Use option on
    /// </summary>
    public class AppearanceObject
    {
        private readonly AppearanceOptions m_options = new AppearanceOptions();
        private Font m_font;
        private Color m_backColor;
        private FontStyle m_fontStyleDelta;

        public AppearanceObject()
        {
            m_options.Changed += (sender, e) => Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when a value or an option changes
        /// </summary>
        internal event EventHandler Changed;

        public AppearanceOptions Options => m_options;

        public Font Font
        {
            get { return m_font; }
            set { m_font = value; m_options.UseFont = value != null; }
        }

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; m_options.UseBackColor = !value.IsEmpty; }
        }

        public Color BackColor2 { get; set; }

        public Color BorderColor { get; set; }

        /// <summary>
        /// Style added to the font of the element
        /// </summary>
        public FontStyle FontStyleDelta
        {
            get { return m_fontStyleDelta; }
            set { m_fontStyleDelta = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Brush of the background color (the cache disposes it)
        /// </summary>
        public Brush GetBackBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(m_backColor.IsEmpty ? SystemColors.Control : m_backColor);
        }

        /// <summary>
        /// Applies the used values to a control
        /// </summary>
        internal void ApplyTo(Control control)
        {
            if (m_options.UseFont && m_font != null)
            {
                control.Font = m_font;
            }
            if (m_options.UseBackColor)
            {
                try
                {
                    control.BackColor = m_backColor;
                }
                catch (ArgumentException)
                {
                    // the control does not support a transparent background
                }
            }
        }

        /// <summary>
        /// Font of the element drawn from a base font
        /// </summary>
        internal Font GetFont(Font baseFont, FontStyle defaultStyle)
        {
            if (m_options.UseFont)
            {
                return m_font ?? new Font(baseFont, baseFont.Style | m_fontStyleDelta);
            }
            return new Font(baseFont, defaultStyle);
        }
    }

    /// <summary>
    /// Display format of a column
    /// </summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }

    /// <summary>
    /// Images addressed by index or by key
    /// </summary>
    public class ImageCollection : Component
    {
        private readonly ImageCollectionImages m_images = new ImageCollectionImages();

        public Size ImageSize { get; set; } = new Size(16, 16);

        public ImageCollectionImages Images => m_images;

        public void AddImage(Image image, string key)
        {
            m_images.Add(image, key);
        }

        public void Clear()
        {
            m_images.Clear();
        }

        /// <summary>
        /// A WinForms image list with the same images
        /// </summary>
        internal ImageList ToImageList()
        {
            var list = new ImageList { ImageSize = ImageSize, ColorDepth = ColorDepth.Depth32Bit };
            for (int i = 0; i < m_images.Count; i++)
            {
                list.Images.Add(m_images[i]);
            }
            return list;
        }
    }

    /// <summary>
    /// The images of an <see cref="ImageCollection"/>
    /// </summary>
    public class ImageCollectionImages
    {
        private readonly List<Image> m_images = new List<Image>();
        private readonly List<string> m_keys = new List<string>();

        public int Count => m_images.Count;

        public Image this[int index] => m_images[index];

        /// <summary>
        /// The image added with the key, or null
        /// </summary>
        public Image this[string key]
        {
            get
            {
                int index = key == null ? -1 : m_keys.IndexOf(key);
                return index < 0 ? null : m_images[index];
            }
        }

        public int Add(Image image)
        {
            return Add(image, null);
        }

        internal int Add(Image image, string key)
        {
            m_images.Add(image);
            m_keys.Add(key);
            return m_images.Count - 1;
        }

        internal void Clear()
        {
            m_images.Clear();
            m_keys.Clear();
        }
    }

    /// <summary>
    /// Base of the lines of a <see cref="SuperToolTip"/>
    /// </summary>
    public abstract class BaseToolTipItem
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Text line of a tooltip
    /// </summary>
    public class ToolTipItem : BaseToolTipItem
    {
    }

    /// <summary>
    /// Title line of a tooltip
    /// </summary>
    public class ToolTipTitleItem : BaseToolTipItem
    {
    }

    /// <summary>
    /// Tooltip made of a title and text lines; shown as plain multi-line tooltip text
    /// </summary>
    public class SuperToolTip
    {
        private readonly List<BaseToolTipItem> m_items = new List<BaseToolTipItem>();

        public List<BaseToolTipItem> Items => m_items;

        public override string ToString()
        {
            return string.Join(Environment.NewLine, m_items.Select(x => x.Text).Where(x => !string.IsNullOrEmpty(x)));
        }
    }

    /// <summary>
    /// Shows super tooltips for controls through a WinForms <see cref="ToolTip"/>
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            m_toolTip.SetToolTip(control, superTip?.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Mouse arguments whose handler can stop the control's own processing
    /// </summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }

        public bool Handled { get; set; }

        /// <summary>
        /// The arguments themselves when they are <see cref="DXMouseEventArgs"/>, else a copy
        /// </summary>
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>
    /// A graphics surface with the brushes made for it
    /// </summary>
    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, Brush> m_brushes = new Dictionary<Color, Brush>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        internal Brush GetSolidBrush(Color color)
        {
            Brush brush;
            if (!m_brushes.TryGetValue(color, out brush))
            {
                brush = new SolidBrush(color);
                m_brushes.Add(color, brush);
            }
            return brush;
        }

        public void Dispose()
        {
            foreach (var brush in m_brushes.Values)
            {
                brush.Dispose();
            }
            m_brushes.Clear();
        }
    }

    /// <summary>
    /// A measuring surface lent to code that has no control at hand
    /// </summary>
    public class GraphicsInfo
    {
        private Bitmap m_bitmap;

        public static GraphicsInfo Default { get; } = new GraphicsInfo();

        public Graphics Graphics { get; private set; }

        /// <summary>
        /// Uses the graphics, or a screen-compatible one when it is null
        /// </summary>
        public Graphics AddGraphics(Graphics graphics, Control owner)
        {
            if (graphics == null)
            {
                m_bitmap = new Bitmap(1, 1);
                graphics = Graphics.FromImage(m_bitmap);
            }
            Graphics = graphics;
            return graphics;
        }

        public void ReleaseGraphics()
        {
            if (m_bitmap != null)
            {
                Graphics.Dispose();
                m_bitmap.Dispose();
                m_bitmap = null;
            }
            Graphics = null;
        }
    }

    /// <summary>
    /// What a painter draws: bounds and the surface
    /// </summary>
    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }

        public GraphicsCache Cache { get; set; }

        public Graphics Graphics => Cache?.Graphics;

        /// <summary>
        /// Draws the element the default way
        /// </summary>
        internal virtual void DrawDefault()
        {
        }
    }

    /// <summary>
    /// Draws elements the default way
    /// </summary>
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            e.DrawDefault();
        }
    }
}

namespace DevExpress.Utils.Paint
{
    /// <summary>
    /// Drawing helper of grid elements
    /// </summary>
    public class XPaint
    {
        public void FillRectangle(Graphics g, Brush brush, Rectangle r)
        {
            g.FillRectangle(brush, r);
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// Item of a context menu, shown as a <see cref="ToolStripMenuItem"/>
    /// </summary>
    public class DXMenuItem
    {
        public DXMenuItem(string caption)
        {
            Caption = caption;
        }

        public DXMenuItem(string caption, EventHandler click, Image image)
            : this(caption)
        {
            Click += click;
            Image = image;
        }

        public string Caption { get; set; }

        public Image Image { get; set; }

        /// <summary>
        /// Whether a separator comes before the item
        /// </summary>
        public bool BeginGroup { get; set; }

        public event EventHandler Click;

        internal virtual ToolStripMenuItem CreateMenuItem()
        {
            var item = new ToolStripMenuItem(Caption, Image);
            item.Click += (sender, e) => Click?.Invoke(this, EventArgs.Empty);
            return item;
        }
    }

    /// <summary>
    /// Menu item with sub items
    /// </summary>
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption)
            : base(caption)
        {
        }

        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();

        internal override ToolStripMenuItem CreateMenuItem()
        {
            var item = base.CreateMenuItem();
            AddItems(item.DropDownItems, Items);
            return item;
        }

        internal static void AddItems(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (var item in items)
            {
                if (item.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                target.Add(item.CreateMenuItem());
            }
        }
    }

    /// <summary>
    /// A context menu, shown as a <see cref="ContextMenuStrip"/>
    /// </summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu()
            : base(string.Empty)
        {
        }

        internal void Show(Control control, Point point)
        {
            var strip = new ContextMenuStrip();
            AddItems(strip.Items, Items);
            strip.Closed += (sender, e) => control.BeginInvoke(new Action(strip.Dispose));
            strip.Show(control, point);
        }
    }
}

namespace DevExpress.Utils.Extensions
{
    /// <summary>
    /// Collection helpers
    /// </summary>
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source.ToList())
            {
                action(item);
            }
        }

        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                target.Add(item);
            }
        }

        /// <summary>
        /// Removes every item that matches
        /// </summary>
        public static void Remove<T>(this IList<T> target, Func<T, bool> match)
        {
            for (int i = target.Count - 1; i >= 0; i--)
            {
                if (match(target[i]))
                {
                    target.RemoveAt(i);
                }
            }
        }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>
    /// Value type of a column that is not bound to a field
    /// </summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// Arguments of the selection change of a grid
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}

namespace DevExpress.Data.Extensions
{
    /// <summary>
    /// Search helpers
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Index of the first item that matches, or -1
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            int index = 0;
            foreach (var item in source)
            {
                if (match(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        WindowsXP,
        Skin
    }

    /// <summary>
    /// Look-and-feel settings; they only keep their values
    /// </summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;

        public bool UseDefaultLookAndFeel { get; set; } = true;

        public string SkinName { get; private set; }

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
        }
    }
}

namespace DevExpress.Skins.XtraForm
{
    /// <summary>
    /// Painter of the border of a form; this stand-in leaves the border to the window system
    /// </summary>
    public class FormPainter
    {
        public FormPainter(Control owner, UserLookAndFeel provider)
        {
            Owner = owner;
            Provider = provider;
        }

        protected Control Owner { get; }

        protected UserLookAndFeel Provider { get; }
    }
}
