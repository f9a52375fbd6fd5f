namespace SelsaRen.Pump.UI.Forms
{
    partial class ManageExport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.lcMain = new DevExpress.XtraLayout.LayoutControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.nfMain = new DevExpress.XtraBars.Navigation.NavigationFrame();
            this.npFormats = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.selectExportFileFormatControl1 = new SelsaRen.Pump.UI.Controls.Export.SelectExportFileFormatControl();
            this.npRows = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.rowSelectionControl1 = new SelsaRen.Pump.UI.Controls.Export.RowSelectionControl();
            this.npAdditionalScripts = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.prePostProcessingScript1 = new SelsaRen.Pump.UI.Controls.Import.PrePostProcessingScript();
            this.acMain = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.aceHolder = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.aceFormats = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.aceRows = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.aceScripts = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciAccordControl = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciNavigationFrame = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciCancelButton = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciOK = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).BeginInit();
            this.lcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nfMain)).BeginInit();
            this.nfMain.SuspendLayout();
            this.npFormats.SuspendLayout();
            this.npRows.SuspendLayout();
            this.npAdditionalScripts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAccordControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNavigationFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCancelButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // lcMain
            // 
            this.lcMain.Controls.Add(this.btnOK);
            this.lcMain.Controls.Add(this.btnCancel);
            this.lcMain.Controls.Add(this.nfMain);
            this.lcMain.Controls.Add(this.acMain);
            this.lcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lcMain.Location = new System.Drawing.Point(0, 0);
            this.lcMain.Name = "lcMain";
            this.lcMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1235, 433, 650, 400);
            this.lcMain.Root = this.Root;
            this.lcMain.Size = new System.Drawing.Size(913, 698);
            this.lcMain.TabIndex = 0;
            this.lcMain.Text = "layoutControl1";
            this.lcMain.AllowCustomization = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(737, 664);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 22);
            this.btnOK.StyleController = this.lcMain;
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(824, 664);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 22);
            this.btnCancel.StyleController = this.lcMain;
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // nfMain
            // 
            this.nfMain.Controls.Add(this.npFormats);
            this.nfMain.Controls.Add(this.npRows);
            this.nfMain.Controls.Add(this.npAdditionalScripts);
            this.nfMain.Location = new System.Drawing.Point(149, 12);
            this.nfMain.Name = "nfMain";
            this.nfMain.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.npFormats,
            this.npRows,
            this.npAdditionalScripts});
            this.nfMain.SelectedPage = this.npRows;
            this.nfMain.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this.nfMain.Size = new System.Drawing.Size(752, 648);
            this.nfMain.TabIndex = 5;
            this.nfMain.Text = "navigationFrame1";
            // 
            // npFormats
            // 
            this.npFormats.Caption = "npFormats";
            this.npFormats.Controls.Add(this.selectExportFileFormatControl1);
            this.npFormats.Name = "npFormats";
            this.npFormats.Size = new System.Drawing.Size(752, 648);
            // 
            // selectExportFileFormatControl1
            // 
            this.selectExportFileFormatControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectExportFileFormatControl1.FormatOptions = null;
            this.selectExportFileFormatControl1.Location = new System.Drawing.Point(0, 0);
            this.selectExportFileFormatControl1.Name = "selectExportFileFormatControl1";
            this.selectExportFileFormatControl1.Size = new System.Drawing.Size(752, 648);
            this.selectExportFileFormatControl1.TabIndex = 0;
            // 
            // npRows
            // 
            this.npRows.Caption = "npRows";
            this.npRows.Controls.Add(this.rowSelectionControl1);
            this.npRows.Name = "npRows";
            this.npRows.Size = new System.Drawing.Size(752, 648);
            // 
            // rowSelectionControl1
            // 
            this.rowSelectionControl1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.rowSelectionControl1.Location = new System.Drawing.Point(0, 0);
            this.rowSelectionControl1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.rowSelectionControl1.Name = "rowSelectionControl1";
            this.rowSelectionControl1.Size = new System.Drawing.Size(310, 340);
            this.rowSelectionControl1.TabIndex = 0;
            // 
            // npAdditionalScripts
            // 
            this.npAdditionalScripts.Caption = "npAdditionalScripts";
            this.npAdditionalScripts.Controls.Add(this.prePostProcessingScript1);
            this.npAdditionalScripts.Name = "npAdditionalScripts";
            this.npAdditionalScripts.Size = new System.Drawing.Size(752, 648);
            // 
            // prePostProcessingScript1
            // 
            this.prePostProcessingScript1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prePostProcessingScript1.Location = new System.Drawing.Point(0, 0);
            this.prePostProcessingScript1.Name = "prePostProcessingScript1";
            this.prePostProcessingScript1.Size = new System.Drawing.Size(752, 648);
            this.prePostProcessingScript1.TabIndex = 0;
            // 
            // acMain
            // 
            this.acMain.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.aceHolder});
            this.acMain.Location = new System.Drawing.Point(12, 12);
            this.acMain.Name = "acMain";
            this.acMain.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Touch;
            this.acMain.Size = new System.Drawing.Size(133, 674);
            this.acMain.StyleController = this.lcMain;
            this.acMain.TabIndex = 4;
            this.acMain.Text = "accordionControl1";
            // 
            // aceHolder
            // 
            this.aceHolder.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.aceFormats,
            this.aceRows,
            this.aceScripts});
            this.aceHolder.Expanded = true;
            this.aceHolder.HeaderVisible = false;
            this.aceHolder.Name = "aceHolder";
            // 
            // aceFormats
            // 
            this.aceFormats.Name = "aceFormats";
            this.aceFormats.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.aceFormats.Text = "Formats";
            // 
            // aceRows
            // 
            this.aceRows.Name = "aceRows";
            this.aceRows.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.aceRows.Text = "Rows";
            // 
            // aceScripts
            // 
            this.aceScripts.Name = "aceScripts";
            this.aceScripts.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.aceScripts.Text = "Additional scripts";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciAccordControl,
            this.lciNavigationFrame,
            this.emptySpaceItem3,
            this.lciCancelButton,
            this.lciOK,
            this.emptySpaceItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(913, 698);
            this.Root.TextVisible = false;
            // 
            // lciAccordControl
            // 
            this.lciAccordControl.Control = this.acMain;
            this.lciAccordControl.Location = new System.Drawing.Point(0, 0);
            this.lciAccordControl.Name = "lciAccordControl";
            this.lciAccordControl.Size = new System.Drawing.Size(137, 678);
            this.lciAccordControl.TextSize = new System.Drawing.Size(0, 0);
            this.lciAccordControl.TextVisible = false;
            // 
            // lciNavigationFrame
            // 
            this.lciNavigationFrame.Control = this.nfMain;
            this.lciNavigationFrame.Location = new System.Drawing.Point(137, 0);
            this.lciNavigationFrame.Name = "lciNavigationFrame";
            this.lciNavigationFrame.Size = new System.Drawing.Size(756, 652);
            this.lciNavigationFrame.TextSize = new System.Drawing.Size(0, 0);
            this.lciNavigationFrame.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(137, 652);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(588, 26);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciCancelButton
            // 
            this.lciCancelButton.Control = this.btnCancel;
            this.lciCancelButton.Location = new System.Drawing.Point(814, 652);
            this.lciCancelButton.MaxSize = new System.Drawing.Size(79, 26);
            this.lciCancelButton.MinSize = new System.Drawing.Size(79, 26);
            this.lciCancelButton.Name = "lciCancelButton";
            this.lciCancelButton.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 2, 2, 2);
            this.lciCancelButton.Size = new System.Drawing.Size(79, 26);
            this.lciCancelButton.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciCancelButton.TextSize = new System.Drawing.Size(0, 0);
            this.lciCancelButton.TextVisible = false;
            // 
            // lciOK
            // 
            this.lciOK.Control = this.btnOK;
            this.lciOK.Location = new System.Drawing.Point(725, 652);
            this.lciOK.MaxSize = new System.Drawing.Size(79, 26);
            this.lciOK.MinSize = new System.Drawing.Size(79, 26);
            this.lciOK.Name = "lciOK";
            this.lciOK.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 0, 2, 2);
            this.lciOK.Size = new System.Drawing.Size(79, 26);
            this.lciOK.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciOK.TextSize = new System.Drawing.Size(0, 0);
            this.lciOK.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(804, 652);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(10, 0);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 24);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(10, 26);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ManageExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(913, 698);
            this.Controls.Add(this.lcMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.Name = "ManageExport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage export";
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).EndInit();
            this.lcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nfMain)).EndInit();
            this.nfMain.ResumeLayout(false);
            this.npFormats.ResumeLayout(false);
            this.npRows.ResumeLayout(false);
            this.npAdditionalScripts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.acMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAccordControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNavigationFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCancelButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl lcMain;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraBars.Navigation.NavigationFrame nfMain;
        private DevExpress.XtraBars.Navigation.NavigationPage npFormats;
        private DevExpress.XtraBars.Navigation.NavigationPage npRows;
        private DevExpress.XtraBars.Navigation.NavigationPage npAdditionalScripts;
        private DevExpress.XtraBars.Navigation.AccordionControl acMain;
        private DevExpress.XtraLayout.LayoutControlItem lciAccordControl;
        private DevExpress.XtraLayout.LayoutControlItem lciNavigationFrame;
        private DevExpress.XtraBars.Navigation.AccordionControlElement aceHolder;
        private DevExpress.XtraBars.Navigation.AccordionControlElement aceFormats;
        private DevExpress.XtraBars.Navigation.AccordionControlElement aceRows;
        private DevExpress.XtraBars.Navigation.AccordionControlElement aceScripts;
        private SelsaRen.Pump.UI.Controls.Export.RowSelectionControl rowSelectionControl;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControlItem lciCancelButton;
        private DevExpress.XtraLayout.LayoutControlItem lciOK;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private SelsaRen.Pump.UI.Controls.Export.SelectExportFileFormatControl selectExportFileFormatControl1;
        private SelsaRen.Pump.UI.Controls.Export.RowSelectionControl rowSelectionControl1;
        private SelsaRen.Pump.UI.Controls.Import.PrePostProcessingScript prePostProcessingScript1;
    }
}
