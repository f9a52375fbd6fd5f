// A stand-in for the DevExpress WinForms suite (DevExpress.XtraEditors forms, buttons, labels and panels), written for this project.
// Each control is the plain WinForms control with the DevExpress members the app sets.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// How a label sizes itself to its text
    /// </summary>
    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Icon options of an <see cref="XtraForm"/>
    /// </summary>
    public class FormIconOptions
    {
        private readonly Form m_form;

        internal FormIconOptions(Form form)
        {
            m_form = form;
        }

        public bool ShowIcon
        {
            get { return m_form.ShowIcon; }
            set { m_form.ShowIcon = value; }
        }
    }

    /// <summary>
    /// A form
    /// </summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    /// <summary>
    /// A user control whose appearance applies to its background and font
    /// </summary>
    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    /// <summary>
    /// A push button; as a WinForms button it can be the accept or cancel button of a form
    /// </summary>
    public class SimpleButton : Button
    {
        private BorderStyles m_buttonStyle;

        public SimpleButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>
        /// Border style; the flat styles draw a flat button
        /// </summary>
        public BorderStyles ButtonStyle
        {
            get { return m_buttonStyle; }
            set
            {
                m_buttonStyle = value;
                FlatStyle = value == BorderStyles.UltraFlat || value == BorderStyles.Flat || value == BorderStyles.NoBorder
                    ? FlatStyle.Flat
                    : FlatStyle.Standard;
            }
        }

        public object StyleController { get; set; }
    }

    /// <summary>
    /// A label that sizes itself to its text unless <see cref="AutoSizeMode"/> is None
    /// </summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode m_autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return m_autoSizeMode; }
            set
            {
                m_autoSizeMode = value;
                AutoSize = value != LabelAutoSizeMode.None;
            }
        }

        public object StyleController { get; set; }
    }

    /// <summary>
    /// A label drawn as a hyperlink
    /// </summary>
    public class HyperlinkLabelControl : LabelControl
    {
        public HyperlinkLabelControl()
        {
            ForeColor = Color.RoyalBlue;
            Cursor = Cursors.Hand;
        }
    }

    /// <summary>
    /// A panel with an optional border
    /// </summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles m_borderStyle;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public new BorderStyles BorderStyle
        {
            get { return m_borderStyle; }
            set
            {
                m_borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder
                    ? System.Windows.Forms.BorderStyle.None
                    : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// A panel that scrolls its content
    /// </summary>
    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }
    }

    /// <summary>
    /// One side of a <see cref="SplitContainerControl"/>
    /// </summary>
    public class SplitGroupPanel : Panel
    {
        private readonly SplitContainerControl m_owner;
        private int m_minSize;

        internal SplitGroupPanel(SplitContainerControl owner)
        {
            m_owner = owner;
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Smallest size of the side along the split
        /// </summary>
        public int MinSize
        {
            get { return m_minSize; }
            set
            {
                m_minSize = value;
                m_owner.ApplyMinSizes();
            }
        }
    }

    /// <summary>
    /// Two panels with a movable splitter between them
    /// </summary>
    public class SplitContainerControl : SplitContainer
    {
        private readonly SplitGroupPanel m_panel1;
        private readonly SplitGroupPanel m_panel2;
        private int m_splitterPosition;
        private bool m_applying;

        public SplitContainerControl()
        {
            m_panel1 = new SplitGroupPanel(this);
            m_panel2 = new SplitGroupPanel(this);
            base.Panel1.Controls.Add(m_panel1);
            base.Panel2.Controls.Add(m_panel2);
            Horizontal = true;
            SplitterMoved += (sender, e) =>
            {
                if (!m_applying)
                {
                    m_splitterPosition = SplitterDistance;
                }
            };
        }

        public new SplitGroupPanel Panel1 => m_panel1;

        public new SplitGroupPanel Panel2 => m_panel2;

        /// <summary>
        /// True when the panels are side by side, false when stacked
        /// </summary>
        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }

        /// <summary>
        /// Size of the first panel
        /// </summary>
        public int SplitterPosition
        {
            get { return m_splitterPosition; }
            set
            {
                m_splitterPosition = value;
                ApplySplitterPosition();
            }
        }

        internal void ApplyMinSizes()
        {
            try
            {
                Panel1MinSize = m_panel1.MinSize;
                Panel2MinSize = m_panel2.MinSize;
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
            {
                // too small for now; applied again on resize
            }
        }

        private void ApplySplitterPosition()
        {
            int length = Horizontal ? Width : Height;
            int position = Math.Min(m_splitterPosition, length - SplitterWidth - Panel2MinSize);
            if (position >= Panel1MinSize && position != SplitterDistance)
            {
                m_applying = true;
                try
                {
                    SplitterDistance = position;
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
                {
                    // applied again on resize
                }
                finally
                {
                    m_applying = false;
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplyMinSizes();
            ApplySplitterPosition();
        }
    }

    /// <summary>
    /// Folder selection dialog over the WinForms <see cref="FolderBrowserDialog"/>
    /// </summary>
    public class XtraFolderBrowserDialog : Component
    {
        public XtraFolderBrowserDialog()
        {
        }

        public XtraFolderBrowserDialog(IContainer container)
        {
            container?.Add(this);
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool ShowNewFolderButton { get; set; } = true;

        public string SelectedPath { get; set; }

        public DialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = string.IsNullOrEmpty(Description) ? Title : Description;
                dialog.ShowNewFolderButton = ShowNewFolderButton;
                dialog.SelectedPath = SelectedPath ?? string.Empty;
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    SelectedPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
