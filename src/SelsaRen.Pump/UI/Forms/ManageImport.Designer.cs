namespace SelsaRen.Pump.UI.Forms
{
    partial class ManageImport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lcMain = new DevExpress.XtraLayout.LayoutControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.navFrame = new DevExpress.XtraBars.Navigation.NavigationFrame();
            this.npFormats = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.importFormats1 = new SelsaRen.Pump.UI.Controls.Import.ImportFormats();
            this.npScripts = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.prePostProcessingScript1 = new SelsaRen.Pump.UI.Controls.Import.PrePostProcessingScript();
            this.acNav = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.aceHolder = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.acFormat = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.acAdditionalScript = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciAccordElements = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFrame = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciOk = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).BeginInit();
            this.lcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navFrame)).BeginInit();
            this.navFrame.SuspendLayout();
            this.npFormats.SuspendLayout();
            this.npScripts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.acNav)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAccordElements)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // lcMain
            // 
            this.lcMain.Controls.Add(this.btnOK);
            this.lcMain.Controls.Add(this.btnCancel);
            this.lcMain.Controls.Add(this.navFrame);
            this.lcMain.Controls.Add(this.acNav);
            this.lcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lcMain.Location = new System.Drawing.Point(0, 0);
            this.lcMain.Name = "lcMain";
            this.lcMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(992, 428, 650, 400);
            this.lcMain.Root = this.Root;
            this.lcMain.Size = new System.Drawing.Size(990, 668);
            this.lcMain.TabIndex = 0;
            this.lcMain.Text = "layoutControl1";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(824, 638);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 22);
            this.btnOK.StyleController = this.lcMain;
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(907, 638);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 22);
            this.btnCancel.StyleController = this.lcMain;
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // navFrame
            // 
            this.navFrame.Controls.Add(this.npFormats);
            this.navFrame.Controls.Add(this.npScripts);
            this.navFrame.Location = new System.Drawing.Point(158, 11);
            this.navFrame.Name = "navFrame";
            this.navFrame.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.npFormats,
            this.npScripts});
            this.navFrame.SelectedPage = this.npScripts;
            this.navFrame.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this.navFrame.Size = new System.Drawing.Size(824, 623);
            this.navFrame.TabIndex = 5;
            this.navFrame.Text = "navFrame";
            // 
            // npFormats
            // 
            this.npFormats.Caption = "npFormats";
            this.npFormats.Controls.Add(this.importFormats1);
            this.npFormats.Name = "npFormats";
            this.npFormats.Size = new System.Drawing.Size(824, 623);
            // 
            // importFormats1
            // 
            this.importFormats1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.importFormats1.Location = new System.Drawing.Point(0, 0);
            this.importFormats1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.importFormats1.Name = "importFormats1";
            this.importFormats1.Size = new System.Drawing.Size(824, 623);
            this.importFormats1.TabIndex = 0;
            // 
            // npScripts
            // 
            this.npScripts.Caption = "npScripts";
            this.npScripts.Controls.Add(this.prePostProcessingScript1);
            this.npScripts.Name = "npScripts";
            this.npScripts.Size = new System.Drawing.Size(824, 623);
            // 
            // prePostProcessingScript1
            // 
            this.prePostProcessingScript1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prePostProcessingScript1.Location = new System.Drawing.Point(0, 0);
            this.prePostProcessingScript1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.prePostProcessingScript1.Name = "prePostProcessingScript1";
            this.prePostProcessingScript1.Size = new System.Drawing.Size(824, 623);
            this.prePostProcessingScript1.TabIndex = 0;
            // 
            // acNav
            // 
            this.acNav.AllowItemSelection = true;
            this.acNav.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.aceHolder});
            this.acNav.Location = new System.Drawing.Point(11, 11);
            this.acNav.Name = "acNav";
            this.acNav.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Touch;
            this.acNav.Size = new System.Drawing.Size(139, 649);
            this.acNav.StyleController = this.lcMain;
            this.acNav.TabIndex = 4;
            this.acNav.Text = "accordionControl1";
            // 
            // aceHolder
            // 
            this.aceHolder.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.acFormat,
            this.acAdditionalScript});
            this.aceHolder.Expanded = true;
            this.aceHolder.HeaderVisible = false;
            this.aceHolder.Name = "aceHolder";
            this.aceHolder.Text = "Element1";
            // 
            // acFormat
            // 
            this.acFormat.Name = "acFormat";
            this.acFormat.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acFormat.Text = "Format";
            // 
            // acAdditionalScript
            // 
            this.acAdditionalScript.Name = "acAdditionalScript";
            this.acAdditionalScript.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acAdditionalScript.Text = "Additional script";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciAccordElements,
            this.lciFrame,
            this.lciCancel,
            this.lciOk,
            this.emptySpaceItem1,
            this.emptySpaceItem2});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(9, 6, 9, 6);
            this.Root.Size = new System.Drawing.Size(990, 668);
            this.Root.TextVisible = false;
            // 
            // lciAccordElements
            // 
            this.lciAccordElements.Control = this.acNav;
            this.lciAccordElements.Location = new System.Drawing.Point(0, 0);
            this.lciAccordElements.MinSize = new System.Drawing.Size(54, 20);
            this.lciAccordElements.Name = "lciAccordElements";
            this.lciAccordElements.Size = new System.Drawing.Size(143, 653);
            this.lciAccordElements.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciAccordElements.TextSize = new System.Drawing.Size(0, 0);
            this.lciAccordElements.TextVisible = false;
            // 
            // lciFrame
            // 
            this.lciFrame.Control = this.navFrame;
            this.lciFrame.Location = new System.Drawing.Point(143, 0);
            this.lciFrame.Name = "lciFrame";
            this.lciFrame.Padding = new DevExpress.XtraLayout.Utils.Padding(6, 2, 2, 2);
            this.lciFrame.Size = new System.Drawing.Size(832, 627);
            this.lciFrame.TextSize = new System.Drawing.Size(0, 0);
            this.lciFrame.TextVisible = false;
            // 
            // lciCancel
            // 
            this.lciCancel.Control = this.btnCancel;
            this.lciCancel.Location = new System.Drawing.Point(896, 627);
            this.lciCancel.MaxSize = new System.Drawing.Size(79, 26);
            this.lciCancel.MinSize = new System.Drawing.Size(79, 26);
            this.lciCancel.Name = "lciCancel";
            this.lciCancel.Size = new System.Drawing.Size(79, 26);
            this.lciCancel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciCancel.TextSize = new System.Drawing.Size(0, 0);
            this.lciCancel.TextVisible = false;
            // 
            // lciOk
            // 
            this.lciOk.Control = this.btnOK;
            this.lciOk.Location = new System.Drawing.Point(813, 627);
            this.lciOk.MaxSize = new System.Drawing.Size(79, 26);
            this.lciOk.MinSize = new System.Drawing.Size(79, 26);
            this.lciOk.Name = "lciOk";
            this.lciOk.Size = new System.Drawing.Size(79, 26);
            this.lciOk.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciOk.TextSize = new System.Drawing.Size(0, 0);
            this.lciOk.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(143, 627);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(670, 26);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(892, 627);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(4, 0);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(4, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(4, 26);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ManageImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(990, 668);
            this.Controls.Add(this.lcMain);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 700);
            this.Name = "ManageImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage import";
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).EndInit();
            this.lcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navFrame)).EndInit();
            this.navFrame.ResumeLayout(false);
            this.npFormats.ResumeLayout(false);
            this.npScripts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.acNav)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAccordElements)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl lcMain;
        private DevExpress.XtraBars.Navigation.AccordionControl acNav;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem lciAccordElements;
        private DevExpress.XtraBars.Navigation.AccordionControlElement aceHolder;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraBars.Navigation.NavigationFrame navFrame;
        private DevExpress.XtraBars.Navigation.NavigationPage npFormats;
        private DevExpress.XtraBars.Navigation.NavigationPage npScripts;
        private DevExpress.XtraLayout.LayoutControlItem lciFrame;
        private DevExpress.XtraLayout.LayoutControlItem lciCancel;
        private DevExpress.XtraLayout.LayoutControlItem lciOk;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private SelsaRen.Pump.UI.Controls.Import.PrePostProcessingScript prePostProcessingScript1;
        private SelsaRen.Pump.UI.Controls.Import.ImportFormats importFormats1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acFormat;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acAdditionalScript;
    }
}
