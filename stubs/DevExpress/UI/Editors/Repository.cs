// A stand-in for the DevExpress WinForms suite (DevExpress.XtraEditors.Repository, .Controls, .ViewInfo, .Drawing), written for this project.
// Repository items hold the options of an editor; the editor applies them when they change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
        HotFlat,
        UltraFlat,
        Style3D
    }

    public enum CameraMenuItemVisibility
    {
        Auto,
        Always,
        Never
    }

    public enum ButtonPredefines
    {
        Ellipsis,
        Combo,
        Glyph
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    /// <summary>
    /// A choice of a radio group: its value and its text
    /// </summary>
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// The choices of a radio group
    /// </summary>
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (var item in items)
            {
                Items.Add(item);
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void InsertItem(int index, RadioGroupItem item)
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
    /// A column of the drop-down list of a lookup editor
    /// </summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; set; }
    }

    /// <summary>
    /// A button of a button editor
    /// </summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    /// <summary>
    /// The buttons of a button editor
    /// </summary>
    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
            {
                Add(button);
            }
        }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    /// <summary>
    /// Arguments of a value change that the handler can cancel
    /// </summary>
    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// Input mask of a text editor; kept only
    /// </summary>
    public class MaskProperties
    {
        public string EditMask { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Options of an editor, shared by in-place editors of grid columns
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private BorderStyles m_borderStyle;
        private int m_initCount;

        public RepositoryItem()
        {
            Appearance.Changed += (sender, e) => OnPropertiesChanged();
        }

        public string Name { get; set; }

        public bool AutoHeight { get; set; } = true;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles BorderStyle
        {
            get { return m_borderStyle; }
            set { m_borderStyle = value; OnPropertiesChanged(); }
        }

        /// <summary>
        /// Raised with the editor as sender when the value of an editor with these options changes
        /// </summary>
        public event EventHandler EditValueChanged
        {
            add { EditValueChangedHandler += value; }
            remove { EditValueChangedHandler -= value; }
        }

        internal EventHandler EditValueChangedHandler { get; set; }

        /// <summary>
        /// Called by the owning editor when an option changes
        /// </summary>
        internal Action PropertiesChanged { get; set; }

        public void BeginInit()
        {
            m_initCount++;
        }

        public void EndInit()
        {
            if (m_initCount > 0 && --m_initCount == 0)
            {
                OnPropertiesChanged();
            }
        }

        protected void OnPropertiesChanged()
        {
            if (m_initCount == 0)
            {
                PropertiesChanged?.Invoke();
            }
        }

        internal void RaiseEditValueChanged(object editor)
        {
            EditValueChangedHandler?.Invoke(editor, EventArgs.Empty);
        }

        /// <summary>
        /// Text shown for a value
        /// </summary>
        internal virtual string GetDisplayText(object value)
        {
            return Convert.ToString(value);
        }

        /// <summary>
        /// Applies the appearance and the border to an editor
        /// </summary>
        internal void ApplyLook(Control control)
        {
            Appearance.ApplyTo(control);
            var border = m_borderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (control is TextBoxBase textBox)
            {
                textBox.BorderStyle = border == System.Windows.Forms.BorderStyle.None ? border : System.Windows.Forms.BorderStyle.Fixed3D;
            }
            else if (control is PictureBox pictureBox)
            {
                pictureBox.BorderStyle = border;
            }
            else if (control is Panel panel)
            {
                panel.BorderStyle = border;
            }
        }
    }

    /// <summary>
    /// The repository items of a grid
    /// </summary>
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Creates and adds the options of the editor with the given name, e.g. "CheckEdit"
        /// </summary>
        public RepositoryItem Add(string editorName)
        {
            RepositoryItem item;
            switch (editorName)
            {
                case "CheckEdit":
                    item = new RepositoryItemCheckEdit();
                    break;
                case "LookUpEdit":
                    item = new RepositoryItemLookUpEdit();
                    break;
                case "TextEdit":
                    item = new RepositoryItemTextEdit();
                    break;
                default:
                    throw new ArgumentException("Unknown editor: " + editorName, nameof(editorName));
            }
            Add(item);
            return item;
        }
    }

    /// <summary>
    /// Options of a <see cref="TextEdit"/>
    /// </summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public string NullText { get; set; }

        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
    }

    /// <summary>
    /// Options of an editor with buttons
    /// </summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle { get; set; }
    }

    /// <summary>
    /// Options of a <see cref="CheckEdit"/>
    /// </summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string m_caption;
        private bool m_autoWidth;
        private bool m_allowGrayed;

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; OnPropertiesChanged(); }
        }

        public bool AutoWidth
        {
            get { return m_autoWidth; }
            set { m_autoWidth = value; OnPropertiesChanged(); }
        }

        /// <summary>
        /// Whether the editor has a third, indeterminate state
        /// </summary>
        public bool AllowGrayed
        {
            get { return m_allowGrayed; }
            set { m_allowGrayed = value; OnPropertiesChanged(); }
        }

        public CheckEditViewInfo CreateViewInfo()
        {
            return new CheckEditViewInfo();
        }

        public CheckEditPainter CreatePainter()
        {
            return new CheckEditPainter();
        }
    }

    /// <summary>
    /// Options of a <see cref="LookUpEdit"/>: the items are the rows of the data source,
    /// shown by <see cref="DisplayMember"/> and valued by <see cref="ValueMember"/> (the row itself when empty)
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object m_dataSource;
        private string m_displayMember;
        private string m_valueMember;

        public object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; OnPropertiesChanged(); }
        }

        public string DisplayMember
        {
            get { return m_displayMember; }
            set { m_displayMember = value; OnPropertiesChanged(); }
        }

        public string ValueMember
        {
            get { return m_valueMember; }
            set { m_valueMember = value; OnPropertiesChanged(); }
        }

        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();

        public bool ShowFooter { get; set; } = true;

        public bool ShowHeader { get; set; } = true;

        public bool ShowLines { get; set; } = true;

        public bool PopupSizeable { get; set; } = true;

        /// <summary>
        /// Applies the options to the editor now
        /// </summary>
        public void ForceInitialize()
        {
            OnPropertiesChanged();
        }

        internal IEnumerable GetItems()
        {
            return m_dataSource == null ? new object[0] : ListBindingHelper.GetList(m_dataSource) as IEnumerable ?? new object[0];
        }

        internal object GetValue(object item)
        {
            return GetMember(item, m_valueMember);
        }

        internal string GetText(object item)
        {
            return Convert.ToString(GetMember(item, m_displayMember));
        }

        internal override string GetDisplayText(object value)
        {
            foreach (var item in GetItems())
            {
                if (Equals(GetValue(item), value))
                {
                    return GetText(item);
                }
            }
            return string.IsNullOrEmpty(m_valueMember) && value != null ? GetText(value) : Convert.ToString(value);
        }

        /// <summary>
        /// Copies the list options, for an in-place editor
        /// </summary>
        internal void Assign(RepositoryItemLookUpEdit source)
        {
            m_dataSource = source.m_dataSource;
            m_displayMember = source.m_displayMember;
            m_valueMember = source.m_valueMember;
            OnPropertiesChanged();
        }

        private static object GetMember(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
            {
                return item;
            }
            return TypeDescriptor.GetProperties(item)[member]?.GetValue(item);
        }
    }

    /// <summary>
    /// Options of a <see cref="SpinEdit"/>; both limits 0 means no limits
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal m_minValue;
        private decimal m_maxValue;

        public decimal MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; OnPropertiesChanged(); }
        }

        public decimal MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// Options of a <see cref="ColorEdit"/>
    /// </summary>
    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
    }

    /// <summary>
    /// Options of a <see cref="RadioGroup"/>
    /// </summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.Changed += (sender, e) => OnPropertiesChanged();
        }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }

    /// <summary>
    /// Options of a <see cref="PictureEdit"/>
    /// </summary>
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public bool AllowFocused { get; set; } = true;

        public string NullText { get; set; }

        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }

        public bool ShowMenu { get; set; } = true;

        public DefaultBoolean ShowZoomSubMenu { get; set; } = DefaultBoolean.Default;
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>
    /// What an editor draws in a grid cell or elsewhere
    /// </summary>
    public class BaseEditViewInfo
    {
        public object EditValue { get; set; }

        public Rectangle Bounds { get; set; }
    }

    /// <summary>
    /// Text cell drawing info; <see cref="ContextImage"/> is drawn before the text
    /// </summary>
    public class TextEditViewInfo : BaseEditViewInfo
    {
        public Image ContextImage { get; set; }

        public void CalcViewInfo()
        {
        }
    }

    /// <summary>
    /// Check box drawing info
    /// </summary>
    public class CheckEditViewInfo : BaseEditViewInfo
    {
        private const int GlyphSize = 13;

        /// <summary>
        /// Bounds of the check box glyph, centered in <see cref="BaseEditViewInfo.Bounds"/>
        /// </summary>
        internal Rectangle CheckBounds { get; private set; }

        public void CalcViewInfo(Graphics g)
        {
            var r = Bounds;
            CheckBounds = new Rectangle(r.X + (r.Width - GlyphSize) / 2, r.Y + (r.Height - GlyphSize) / 2, GlyphSize, GlyphSize);
        }

        public Size CalcBestFit(Graphics g)
        {
            return new Size(GlyphSize + 2, GlyphSize + 2);
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// What a painter draws: the editor info, the surface and the bounds
    /// </summary>
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Cache = cache;
            Bounds = bounds;
        }

        public BaseEditViewInfo ViewInfo { get; }

        public GraphicsCache Cache { get; }

        public Rectangle Bounds { get; }
    }

    /// <summary>
    /// Draws a check box: checked for true, unchecked for false, mixed for null
    /// </summary>
    public class CheckEditPainter
    {
        public void Draw(ControlGraphicsInfoArgs info)
        {
            var viewInfo = (CheckEditViewInfo)info.ViewInfo;
            if (viewInfo.CheckBounds.IsEmpty)
            {
                viewInfo.CalcViewInfo(info.Cache.Graphics);
            }
            var r = viewInfo.CheckBounds;
            if (viewInfo.EditValue == null)
            {
                ControlPaint.DrawMixedCheckBox(info.Cache.Graphics, r, ButtonState.Checked);
            }
            else
            {
                ControlPaint.DrawCheckBox(info.Cache.Graphics, r, true.Equals(viewInfo.EditValue) ? ButtonState.Checked : ButtonState.Normal);
            }
        }
    }
}
