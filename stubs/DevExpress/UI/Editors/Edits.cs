// A stand-in for the DevExpress WinForms suite (DevExpress.XtraEditors value editors), written for this project.
// Each editor is the matching WinForms control with EditValue, EditValueChanged and its options in Properties;
// EditValueChanged is also raised through Properties, with the editor as sender.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A single-line text editor; EditValue keeps the assigned object until the text is edited
    /// </summary>
    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit m_properties = new RepositoryItemTextEdit();
        private object m_editValue;
        private bool m_settingText;

        public TextEdit()
        {
            // Only the appearance and border of Properties reach this editor, so NullText and Mask
            // have no effect here; DevExpress TextEdit shows NullText for a null value and
            // enforces the mask.
            m_properties.PropertiesChanged = () => m_properties.ApplyLook(this);
        }

        public RepositoryItemTextEdit Properties => m_properties;

        public object StyleController { get; set; }

        public object MenuManager { get; set; }

        public object EditValue
        {
            get { return m_editValue; }
            set
            {
                // a binding shows a null text as DBNull; Mono's binding reads it back at once, so it must read null,
                // and it would write that null back as DBNull on the change event, which .NET's binding ignores while it sets the value
                bool shownByBinding = value is DBNull;
                value = shownByBinding ? null : value;
                if (Equals(m_editValue, value))
                {
                    return;
                }
                m_editValue = value;
                SetText(Convert.ToString(value));
                if (!shownByBinding)
                {
                    OnEditValueChanged();
                }
            }
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// Raised before an edited text becomes the value; cancelling restores the text
        /// </summary>
        public event ChangingEventHandler EditValueChanging;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (m_settingText)
            {
                return;
            }
            var args = new ChangingEventArgs(Text);
            EditValueChanging?.Invoke(this, args);
            if (args.Cancel)
            {
                SetText(Convert.ToString(m_editValue));
                SelectionStart = TextLength;
                return;
            }
            m_editValue = Text;
            OnEditValueChanged();
        }

        private void SetText(string text)
        {
            m_settingText = true;
            Text = text;
            m_settingText = false;
        }

        private void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            m_properties.RaiseEditValueChanged(this);
        }
    }

    /// <summary>
    /// A check box; EditValue is true, false or (when AllowGrayed) null
    /// </summary>
    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit m_properties = new RepositoryItemCheckEdit();

        public CheckEdit()
        {
            m_properties.PropertiesChanged = ApplyProperties;
        }

        public RepositoryItemCheckEdit Properties => m_properties;

        public object StyleController { get; set; }

        public object MenuManager { get; set; }

        public object EditValue
        {
            get { return CheckState == CheckState.Indeterminate ? null : (object)Checked; }
            set
            {
                CheckState = value == null && ThreeState ? CheckState.Indeterminate
                    : Convert.ToBoolean(value) ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        public event EventHandler EditValueChanged;

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            m_properties.RaiseEditValueChanged(this);
        }

        private void ApplyProperties()
        {
            if (m_properties.Caption != null)
            {
                Text = m_properties.Caption;
            }
            AutoSize = m_properties.AutoWidth;
            ThreeState = m_properties.AllowGrayed;
            m_properties.Appearance.ApplyTo(this);
        }
    }

    /// <summary>
    /// A drop-down list of the rows of Properties.DataSource, read again when the list drops down or a value is set
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private readonly RepositoryItemLookUpEdit m_properties = new RepositoryItemLookUpEdit();
        private object m_editValue;
        private bool m_filling;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            m_properties.PropertiesChanged = FillItems;
        }

        public RepositoryItemLookUpEdit Properties => m_properties;

        public object StyleController { get; set; }

        public object MenuManager { get; set; }

        /// <summary>
        /// The value of the selected row (see ValueMember)
        /// </summary>
        public object EditValue
        {
            get { return m_editValue; }
            set
            {
                bool changed = !Equals(m_editValue, value);
                m_editValue = value;
                FillItems();
                if (changed)
                {
                    OnEditValueChanged();
                }
            }
        }

        /// <summary>
        /// Index of the selected row
        /// </summary>
        public int ItemIndex
        {
            get { return SelectedIndex; }
            set
            {
                FillItems();
                SelectedIndex = value < Items.Count ? value : -1;
            }
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// Reads the rows again, as the data source may have changed
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            FillItems();
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (m_filling)
            {
                return;
            }
            object value = SelectedIndex < 0 ? null : m_properties.GetValue(Items[SelectedIndex]);
            if (!Equals(value, m_editValue))
            {
                m_editValue = value;
                OnEditValueChanged();
            }
        }

        private void FillItems()
        {
            m_filling = true;
            BeginUpdate();
            Items.Clear();
            // The list shows just the DisplayMember text of each row, so Columns, ShowHeader,
            // ShowFooter and PopupSizeable are ignored here; DevExpress LookUpEdit drops down a
            // multi-column popup with these options.
            DisplayMember = m_properties.DisplayMember ?? string.Empty;
            foreach (var item in m_properties.GetItems())
            {
                if (item != null)
                {
                    Items.Add(item);
                }
            }
            EndUpdate();
            int index = -1;
            for (int i = 0; i < Items.Count && index < 0; i++)
            {
                if (Equals(m_properties.GetValue(Items[i]), m_editValue))
                {
                    index = i;
                }
            }
            SelectedIndex = index;
            m_filling = false;
        }

        private void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            m_properties.RaiseEditValueChanged(this);
        }
    }

    /// <summary>
    /// A numeric up-down editor; EditValue is a decimal
    /// </summary>
    public class SpinEdit : NumericUpDown
    {
        private readonly RepositoryItemSpinEdit m_properties = new RepositoryItemSpinEdit();

        public SpinEdit()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
            m_properties.PropertiesChanged = ApplyProperties;
        }

        public RepositoryItemSpinEdit Properties => m_properties;

        public object StyleController { get; set; }

        public object MenuManager { get; set; }

        public object EditValue
        {
            get { return Value; }
            set { Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value ?? 0m))); }
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            m_properties.RaiseEditValueChanged(this);
        }

        private void ApplyProperties()
        {
            if (m_properties.MinValue != 0 || m_properties.MaxValue != 0)
            {
                Minimum = m_properties.MinValue;
                Maximum = Math.Max(m_properties.MinValue, m_properties.MaxValue);
            }
            m_properties.Appearance.ApplyTo(this);
        }
    }

    /// <summary>
    /// A color box; a click opens a color dialog
    /// </summary>
    public class ColorEdit : Control
    {
        private readonly RepositoryItemColorEdit m_properties = new RepositoryItemColorEdit();
        private object m_editValue = System.Drawing.Color.Empty;

        public ColorEdit()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Size = new Size(100, 20);
        }

        public RepositoryItemColorEdit Properties => m_properties;

        public object StyleController { get; set; }

        public object MenuManager { get; set; }

        public Color Color
        {
            get { return m_editValue is Color color ? color : Color.Empty; }
            set { EditValue = value; }
        }

        public object EditValue
        {
            get { return m_editValue; }
            set
            {
                if (Equals(m_editValue, value))
                {
                    return;
                }
                m_editValue = value;
                Invalidate();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                m_properties.RaiseEditValueChanged(this);
            }
        }

        public event EventHandler EditValueChanged;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A click opens the system color dialog in this stub; DevExpress ColorEdit drops down
            // its own color palette popup instead.
            using (var dialog = new ColorDialog { Color = Color })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Color = dialog.Color;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.FillRectangle(SystemBrushes.Window, r);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            var swatch = new Rectangle(3, 3, Math.Max(0, Height - 7), Math.Max(0, Height - 7));
            if (!Color.IsEmpty)
            {
                using (var brush = new SolidBrush(Color))
                {
                    e.Graphics.FillRectangle(brush, swatch);
                }
                TextRenderer.DrawText(e.Graphics, ColorTranslator.ToHtml(Color), Font,
                    new Rectangle(swatch.Right + 4, 0, Width - swatch.Right - 4, Height), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);
        }
    }

    /// <summary>
    /// Radio buttons for Properties.Items; EditValue is the value of the selected item
    /// </summary>
    public class RadioGroup : Panel
    {
        private readonly RepositoryItemRadioGroup m_properties = new RepositoryItemRadioGroup();
        private object m_editValue;
        private int m_selectedIndex = -1;
        private bool m_building;

        public RadioGroup()
        {
            m_properties.PropertiesChanged = ApplyProperties;
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public RepositoryItemRadioGroup Properties => m_properties;

        public object StyleController { get; set; }

        public object MenuManager { get; set; }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set { Select(value < m_properties.Items.Count ? value : -1); }
        }

        public object EditValue
        {
            get { return m_selectedIndex >= 0 ? m_properties.Items[m_selectedIndex].Value : m_editValue; }
            set
            {
                object old = EditValue;
                m_editValue = value;
                if (m_selectedIndex < 0 || !Equals(m_properties.Items[m_selectedIndex].Value, value))
                {
                    Select(IndexOf(value));
                }
                if (!Equals(old, EditValue))
                {
                    OnEditValueChanged();
                }
            }
        }

        public event EventHandler SelectedIndexChanged;

        public event EventHandler EditValueChanged;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int count = Controls.Count;
            if (count == 0)
            {
                return;
            }
            var area = DisplayRectangle;
            bool horizontal = area.Height < count * 20;
            for (int i = 0; i < count; i++)
            {
                Controls[i].Bounds = horizontal
                    ? new Rectangle(area.X + area.Width * i / count + 2, area.Y, area.Width / count - 2, area.Height)
                    : new Rectangle(area.X + 4, area.Y + area.Height * i / count, area.Width - 4, area.Height / count);
            }
        }

        private void ApplyProperties()
        {
            m_properties.ApplyLook(this);
            m_building = true;
            SuspendLayout();
            while (Controls.Count > 0)
            {
                Controls[0].Dispose();
            }
            for (int i = 0; i < m_properties.Items.Count; i++)
            {
                var radio = new RadioButton { Text = m_properties.Items[i].Description, Tag = i, AutoSize = false };
                radio.CheckedChanged += RadioCheckedChanged;
                Controls.Add(radio);
            }
            ResumeLayout(true);
            m_building = false;
            m_selectedIndex = -1;
            Select(IndexOf(m_editValue));
        }

        private int IndexOf(object value)
        {
            for (int i = 0; i < m_properties.Items.Count; i++)
            {
                if (Equals(m_properties.Items[i].Value, value))
                {
                    return i;
                }
            }
            return -1;
        }

        private void Select(int index)
        {
            if (index == m_selectedIndex)
            {
                return;
            }
            object old = EditValue;
            m_selectedIndex = index;
            if (index >= 0)
            {
                m_editValue = m_properties.Items[index].Value;
            }
            m_building = true;
            for (int i = 0; i < Controls.Count; i++)
            {
                ((RadioButton)Controls[i]).Checked = i == index;
            }
            m_building = false;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            if (!Equals(old, EditValue))
            {
                OnEditValueChanged();
            }
        }

        private void RadioCheckedChanged(object sender, EventArgs e)
        {
            var radio = (RadioButton)sender;
            if (!m_building && radio.Checked)
            {
                Select((int)radio.Tag);
            }
        }

        private void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            m_properties.RaiseEditValueChanged(this);
        }
    }

    /// <summary>
    /// An image box; EditValue is the image
    /// </summary>
    public class PictureEdit : PictureBox
    {
        private readonly RepositoryItemPictureEdit m_properties = new RepositoryItemPictureEdit();

        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.CenterImage;
            m_properties.PropertiesChanged = () => m_properties.ApplyLook(this);
        }

        public RepositoryItemPictureEdit Properties => m_properties;

        public object EditValue
        {
            get { return Image; }
            // Any value that is not an Image clears the picture in this stub, whereas DevExpress
            // PictureEdit also accepts image bytes as EditValue.
            set { Image = value as Image; }
        }
    }
}
