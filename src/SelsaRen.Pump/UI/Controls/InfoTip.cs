/*
 * Shows an info icon that fills a 20-by-20 control and attaches a DevExpress super tooltip to it.
 * The title and text live in two fields. CreateSuperTip and both property setters route through
 * SetTooltipInner, which rebuilds the whole tooltip each time. The static builders make either a
 * text-only tooltip or one with a caption item above the text. Clicks on the icon are raised as
 * the control's own Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Common.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace SelsaRen.Pump.UI.Controls
{
	/// <summary>
	/// Defines InfoTip user control
	/// </summary>
	public class InfoTip : XtraUserControl
	{
		private string m_tooltipTitle;
		private string m_tooltipText;

		/// <summary>
		/// Instantiate new InfoTip user control
		/// </summary>
		public InfoTip()
		{
			InitializeComponent();
			pbInfoTip.Image = Icons.Info.Small();
		}

		/// <summary>
		/// Create Super tooltip for InfoTip object
		/// </summary>
		/// <param name="title">Tooltip Title</param>
		/// <param name="description">Tooltip Description</param>
		public void CreateSuperTip(string title, string description)
		{
			SetTooltipInner(title, description, false);
		}

		private void SetTooltipInner(string title, string description, bool isFromProperty)
		{
			// A null, empty or whitespace title yields a text-only tooltip, so no blank caption
			// appears.
			var superToolTip = string.IsNullOrWhiteSpace(title) ? CreateSuperTooltip(description) : CreateSuperTipWithCaption(title, description);
			superTip.SetSuperTip(pbInfoTip, superToolTip);
			// The property setters have already stored their value, so only the public
			// CreateSuperTip path writes both fields here.
			if (isFromProperty)
				return;
			m_tooltipTitle = title;
			m_tooltipText = description;
		}

		/// <summary>
		/// Tooltip title property
		/// </summary>
		public string TooltipTitle
		{
			get => m_tooltipTitle;
			set
			{
				// Assigning a value equal to the stored one returns early and leaves the tooltip
				// as it is.
				if (m_tooltipTitle == value)
					return;

				m_tooltipTitle = value;
				SetTooltipInner(value, TooltipText, true);
			}
		}

		/// <summary>
		/// Tooltip description property
		/// </summary>
		public string TooltipText
		{
			get => m_tooltipText;
			set
			{
				if (m_tooltipText == value)
					return;

				m_tooltipText = value;
				SetTooltipInner(TooltipTitle, value, true);
			}
		}

		private void pbInfoTip_Click(object sender, EventArgs e)
		{
			// The docked picture covers the whole control and receives the clicks, so they are
			// forwarded to Click subscribers.
			OnClick(e);
		}

		/// <summary>
		/// Create tooltip without caption
		/// </summary>
		/// <param name="text">Tooltip text</param>
		public static SuperToolTip CreateSuperTooltip(string text)
		{
			var superToolTip = new SuperToolTip();
			var toolTipItem = new ToolTipItem {Text = text};
			superToolTip.Items.Add(toolTipItem);
			return superToolTip;
		}

		/// <summary>
		/// Create tooltip without caption
		/// </summary>
		/// <param name="text">Tooltip text</param>
		/// <param name="param">Value to be added in the tooltip text</param>
		public static SuperToolTip CreateSuperTooltip(string text, params string[] param)
		{
			// Formats the text before building the tooltip. For example, "Pump {0} of {1}" with
			// "2" and "5" gives "Pump 2 of 5". A placeholder index beyond the supplied values
			// throws FormatException.
			return CreateSuperTooltip(string.Format(text, param));
		}

		/// <summary>
		/// Create tooltip with caption
		/// </summary>
		/// <param name="caption">Tooltip caption text</param>
		/// <param name="tooltipText">Tooltip text</param>
		public static SuperToolTip CreateSuperTipWithCaption(string caption, string tooltipText)
		{
			var superToolTip = new SuperToolTip();

			var toolTipItemTitle = new ToolTipTitleItem {Text = caption};
			ToolTipItem toolTipItemText = new ToolTipItem {Text = tooltipText};

			superToolTip.Items.Add(toolTipItemTitle);
			superToolTip.Items.Add(toolTipItemText);

			return superToolTip;
		}

		/// <summary>
		/// Dispose object
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container owns the tooltip controller, so disposing the container releases the
			// controller too.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.pbInfoTip = new DevExpress.XtraEditors.PictureEdit();
			this.superTip = new DevExpress.Utils.ToolTipController(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pbInfoTip.Properties)).BeginInit();
			this.SuspendLayout();
			this.pbInfoTip.Cursor = System.Windows.Forms.Cursors.Default;
			this.pbInfoTip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbInfoTip.Location = new System.Drawing.Point(0, 0);
			this.pbInfoTip.Margin = new System.Windows.Forms.Padding(4);
			this.pbInfoTip.Name = "pbInfoTip";
			this.pbInfoTip.Properties.AllowFocused = false;
			this.pbInfoTip.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pbInfoTip.Properties.Appearance.Options.UseBackColor = true;
			this.pbInfoTip.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pbInfoTip.Properties.NullText = " ";
			this.pbInfoTip.Size = new System.Drawing.Size(20, 20);
			this.pbInfoTip.TabIndex = 0;
			this.pbInfoTip.Click += new System.EventHandler(this.pbInfoTip_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.pbInfoTip);
			this.Name = "InfoTip";
			this.Size = new System.Drawing.Size(20, 20);
			((System.ComponentModel.ISupportInitialize)(this.pbInfoTip.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		private IContainer components;
		private PictureEdit pbInfoTip;
		private ToolTipController superTip;
	}
}
