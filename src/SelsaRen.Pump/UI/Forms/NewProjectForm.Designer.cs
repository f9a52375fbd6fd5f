namespace SelsaRen.Pump.UI.Forms
{
    partial class NewProjectForm
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.acNavigation = new DevExpress.XtraBars.Navigation.AccordionControl();
			this.aceHolder = new DevExpress.XtraBars.Navigation.AccordionControlElement();
			this.aceSource = new DevExpress.XtraBars.Navigation.AccordionControlElement();
			this.aceAction = new DevExpress.XtraBars.Navigation.AccordionControlElement();
			this.btnNext = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.nfMain = new DevExpress.XtraBars.Navigation.NavigationFrame();
			this.npDataSource = new DevExpress.XtraBars.Navigation.NavigationPage();
			this.axDataSource = new SelsaRen.Pump.UI.Controls.DataSourceEditor();
			this.npAction = new DevExpress.XtraBars.Navigation.NavigationPage();
			this.m_axActionTypeControl = new SelsaRen.Pump.UI.Controls.ActionTypeControl();
			this.tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.acNavigation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nfMain)).BeginInit();
			this.nfMain.SuspendLayout();
			this.npDataSource.SuspendLayout();
			this.npAction.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 3;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpMain.Controls.Add(this.acNavigation, 0, 0);
			this.tlpMain.Controls.Add(this.btnNext, 1, 2);
			this.tlpMain.Controls.Add(this.btnCancel, 2, 2);
			this.tlpMain.Controls.Add(this.nfMain, 1, 0);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Location = new System.Drawing.Point(7, 7);
			this.tlpMain.Margin = new System.Windows.Forms.Padding(3, 3, 1, 1);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 3;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.Size = new System.Drawing.Size(583, 305);
			this.tlpMain.TabIndex = 0;
			// 
			// acNavigation
			// 
			this.acNavigation.AllowItemSelection = true;
			this.acNavigation.Dock = System.Windows.Forms.DockStyle.Left;
			this.acNavigation.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.aceHolder});
			this.acNavigation.Location = new System.Drawing.Point(1, 1);
			this.acNavigation.Margin = new System.Windows.Forms.Padding(1);
			this.acNavigation.MaximumSize = new System.Drawing.Size(99, 0);
			this.acNavigation.Name = "acNavigation";
			this.tlpMain.SetRowSpan(this.acNavigation, 3);
			this.acNavigation.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Hidden;
			this.acNavigation.Size = new System.Drawing.Size(99, 303);
			this.acNavigation.TabIndex = 0;
			this.acNavigation.Text = "accordionControl1";
			// 
			// aceHolder
			// 
			this.aceHolder.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.aceSource,
            this.aceAction});
			this.aceHolder.Expanded = true;
			this.aceHolder.HeaderVisible = false;
			this.aceHolder.Name = "aceHolder";
			this.aceHolder.Text = "Element1";
			// 
			// aceSource
			// 
			this.aceSource.Name = "aceSource";
			this.aceSource.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
			this.aceSource.Text = "Data source";
			// 
			// aceAction
			// 
			this.aceAction.Name = "aceAction";
			this.aceAction.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
			this.aceAction.Text = "Action";
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(422, 279);
			this.btnNext.Margin = new System.Windows.Forms.Padding(3, 3, 4, 3);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "Next";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(505, 279);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 3, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// nfMain
			// 
			this.tlpMain.SetColumnSpan(this.nfMain, 2);
			this.nfMain.Controls.Add(this.npDataSource);
			this.nfMain.Controls.Add(this.npAction);
			this.nfMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nfMain.Location = new System.Drawing.Point(109, 3);
			this.nfMain.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
			this.nfMain.Name = "nfMain";
			this.nfMain.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.npDataSource,
            this.npAction});
			this.nfMain.SelectedPage = this.npDataSource;
			this.nfMain.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
			this.nfMain.Size = new System.Drawing.Size(471, 263);
			this.nfMain.TabIndex = 3;
			this.nfMain.Text = "navigationFrame1";
			// 
			// npDataSource
			// 
			this.npDataSource.Caption = "npDataSource";
			this.npDataSource.Controls.Add(this.axDataSource);
			this.npDataSource.Name = "npDataSource";
			this.npDataSource.Size = new System.Drawing.Size(471, 263);
			// 
			// axDataSource
			// 
			this.axDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axDataSource.Location = new System.Drawing.Point(0, 0);
			this.axDataSource.Margin = new System.Windows.Forms.Padding(0);
			this.axDataSource.Name = "axDataSource";
			this.axDataSource.Size = new System.Drawing.Size(471, 263);
			this.axDataSource.TabIndex = 0;
			// 
			// npAction
			// 
			this.npAction.Caption = "npAction";
			this.npAction.Controls.Add(this.m_axActionTypeControl);
			this.npAction.Name = "npAction";
			this.npAction.Size = new System.Drawing.Size(471, 263);
			// 
			// m_axActionTypeControl
			// 
			this.m_axActionTypeControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_axActionTypeControl.Location = new System.Drawing.Point(0, 0);
			this.m_axActionTypeControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.m_axActionTypeControl.Name = "m_axActionTypeControl";
			this.m_axActionTypeControl.SelectedActionType = default(SelsaRen.Pump.Engine.Configuration.ActionType);
			this.m_axActionTypeControl.Size = new System.Drawing.Size(471, 263);
			this.m_axActionTypeControl.TabIndex = 0;
			// 
			// NewProjectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(595, 317);
			this.Controls.Add(this.tlpMain);
			this.IconOptions.ShowIcon = false;
			this.Margin = new System.Windows.Forms.Padding(1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(597, 349);
			this.Name = "NewProjectForm";
			this.Padding = new System.Windows.Forms.Padding(7, 7, 5, 5);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New project";
			this.tlpMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.acNavigation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nfMain)).EndInit();
			this.nfMain.ResumeLayout(false);
			this.npDataSource.ResumeLayout(false);
			this.npAction.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
		private DevExpress.XtraBars.Navigation.AccordionControl acNavigation;
		private DevExpress.XtraBars.Navigation.AccordionControlElement aceHolder;
		private DevExpress.XtraEditors.SimpleButton btnNext;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraBars.Navigation.NavigationFrame nfMain;
		private DevExpress.XtraBars.Navigation.NavigationPage npDataSource;
		private DevExpress.XtraBars.Navigation.NavigationPage npAction;
		private DevExpress.XtraBars.Navigation.AccordionControlElement aceSource;
		private DevExpress.XtraBars.Navigation.AccordionControlElement aceAction;
		private SelsaRen.Pump.UI.Controls.ActionTypeControl m_axActionTypeControl;
		private SelsaRen.Pump.UI.Controls.DataSourceEditor axDataSource;
	}
}
