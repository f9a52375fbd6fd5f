namespace SelsaRen.Pump.UI.Forms
{
    partial class SummaryResults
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
            this.components = new System.ComponentModel.Container();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.peDatabase = new DevExpress.XtraEditors.PictureEdit();
            this.lblDatabase = new DevExpress.XtraEditors.LabelControl();
            this.lblServer = new DevExpress.XtraEditors.LabelControl();
            this.lblType = new DevExpress.XtraEditors.LabelControl();
            this.slblDatabase = new DevExpress.XtraEditors.LabelControl();
            this.slblServer = new DevExpress.XtraEditors.LabelControl();
            this.slblType = new DevExpress.XtraEditors.LabelControl();
            this.slblDatasource = new DevExpress.XtraEditors.LabelControl();
            this.lblSecondInfo = new DevExpress.XtraEditors.LabelControl();
            this.lblFirstInfo = new DevExpress.XtraEditors.LabelControl();
            this.lblTimeJob = new DevExpress.XtraEditors.LabelControl();
            this.ceSummary = new DevExpress.XtraEditors.CheckEdit();
            this.tlMain = new DevExpress.XtraTreeList.TreeList();
            this.tlcResult = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnCreateReport = new DevExpress.XtraEditors.SimpleButton();
            this.btnExportResault = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciSummary = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciDuration = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFirstInformation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSecondInfo = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.xBrowseDialog = new DevExpress.XtraEditors.XtraFolderBrowserDialog(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.peDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFirstInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSecondInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.lblSecondInfo);
            this.layoutControl1.Controls.Add(this.lblFirstInfo);
            this.layoutControl1.Controls.Add(this.lblTimeJob);
            this.layoutControl1.Controls.Add(this.ceSummary);
            this.layoutControl1.Controls.Add(this.tlMain);
            this.layoutControl1.Controls.Add(this.btnClose);
            this.layoutControl1.Controls.Add(this.btnCreateReport);
            this.layoutControl1.Controls.Add(this.btnExportResault);
            this.layoutControl1.Controls.Add(this.labelControl2);
            this.layoutControl1.Controls.Add(this.labelControl1);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(338, 180, 650, 400);
            this.layoutControl1.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(486, 517);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.peDatabase);
            this.panelControl1.Controls.Add(this.lblDatabase);
            this.panelControl1.Controls.Add(this.lblServer);
            this.panelControl1.Controls.Add(this.lblType);
            this.panelControl1.Controls.Add(this.slblDatabase);
            this.panelControl1.Controls.Add(this.slblServer);
            this.panelControl1.Controls.Add(this.slblType);
            this.panelControl1.Controls.Add(this.slblDatasource);
            this.panelControl1.Location = new System.Drawing.Point(10, 46);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(466, 106);
            this.panelControl1.TabIndex = 39;
            // 
            // peDatabase
            // 
            this.peDatabase.Location = new System.Drawing.Point(78, 5);
            this.peDatabase.Name = "peDatabase";
            this.peDatabase.Properties.AllowFocused = false;
            this.peDatabase.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.peDatabase.Properties.Appearance.Options.UseBackColor = true;
            this.peDatabase.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peDatabase.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.peDatabase.Size = new System.Drawing.Size(100, 96);
            this.peDatabase.TabIndex = 54;
            this.peDatabase.Properties.ShowMenu = false;
            // 
            // lblDatabase
            // 
            this.lblDatabase.Location = new System.Drawing.Point(295, 65);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(61, 13);
            this.lblDatabase.TabIndex = 53;
            this.lblDatabase.Text = "<database>";
            // 
            // lblServer
            // 
            this.lblServer.Location = new System.Drawing.Point(295, 46);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(47, 13);
            this.lblServer.TabIndex = 52;
            this.lblServer.Text = "<server>";
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(295, 27);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(38, 13);
            this.lblType.TabIndex = 51;
            this.lblType.Text = "<type>";
            // 
            // slblDatabase
            // 
            this.slblDatabase.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblDatabase.Appearance.Options.UseFont = true;
            this.slblDatabase.Location = new System.Drawing.Point(232, 65);
            this.slblDatabase.Name = "slblDatabase";
            this.slblDatabase.Size = new System.Drawing.Size(57, 13);
            this.slblDatabase.TabIndex = 50;
            this.slblDatabase.Text = "Database:";
            // 
            // slblServer
            // 
            this.slblServer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblServer.Appearance.Options.UseFont = true;
            this.slblServer.Location = new System.Drawing.Point(232, 47);
            this.slblServer.Name = "slblServer";
            this.slblServer.Size = new System.Drawing.Size(41, 13);
            this.slblServer.TabIndex = 49;
            this.slblServer.Text = "Server:";
            // 
            // slblType
            // 
            this.slblType.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblType.Appearance.Options.UseFont = true;
            this.slblType.Location = new System.Drawing.Point(232, 27);
            this.slblType.Name = "slblType";
            this.slblType.Size = new System.Drawing.Size(31, 13);
            this.slblType.TabIndex = 48;
            this.slblType.Text = "Type:";
            // 
            // slblDatasource
            // 
            this.slblDatasource.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblDatasource.Appearance.Options.UseFont = true;
            this.slblDatasource.Location = new System.Drawing.Point(8, 47);
            this.slblDatasource.Name = "slblDatasource";
            this.slblDatasource.Size = new System.Drawing.Size(68, 13);
            this.slblDatasource.TabIndex = 47;
            this.slblDatasource.Text = "Datasource:";
            // 
            // lblSecondInfo
            // 
            this.lblSecondInfo.Location = new System.Drawing.Point(120, 232);
            this.lblSecondInfo.Name = "lblSecondInfo";
            this.lblSecondInfo.Size = new System.Drawing.Size(120, 16);
            this.lblSecondInfo.StyleController = this.layoutControl1;
            this.lblSecondInfo.TabIndex = 35;
            this.lblSecondInfo.Text = "7/8";
            // 
            // lblFirstInfo
            // 
            this.lblFirstInfo.Location = new System.Drawing.Point(120, 212);
            this.lblFirstInfo.Name = "lblFirstInfo";
            this.lblFirstInfo.Size = new System.Drawing.Size(356, 16);
            this.lblFirstInfo.StyleController = this.layoutControl1;
            this.lblFirstInfo.TabIndex = 34;
            this.lblFirstInfo.Text = "7/7";
            // 
            // lblTimeJob
            // 
            this.lblTimeJob.Location = new System.Drawing.Point(120, 192);
            this.lblTimeJob.Name = "lblTimeJob";
            this.lblTimeJob.Size = new System.Drawing.Size(356, 16);
            this.lblTimeJob.StyleController = this.layoutControl1;
            this.lblTimeJob.TabIndex = 33;
            this.lblTimeJob.Text = "17 seconds";
            // 
            // ceSummary
            // 
            this.ceSummary.Location = new System.Drawing.Point(10, 454);
            this.ceSummary.Name = "ceSummary";
            this.ceSummary.Properties.AutoWidth = true;
            this.ceSummary.Properties.Caption = "Show this summary  ";
            this.ceSummary.Size = new System.Drawing.Size(121, 20);
            this.ceSummary.StyleController = this.layoutControl1;
            this.ceSummary.TabIndex = 31;
            // 
            // tlMain
            // 
            this.tlMain.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcResult});
            this.tlMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlMain.Location = new System.Drawing.Point(10, 262);
            this.tlMain.Name = "tlMain";
            this.tlMain.OptionsBehavior.AllowRecursiveNodeChecking = true;
            this.tlMain.OptionsBehavior.Editable = false;
            this.tlMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlMain.OptionsSelection.KeepSelectedOnClick = false;
            this.tlMain.OptionsSelection.MultiSelect = true;
            this.tlMain.OptionsSelection.MultiSelectMode = DevExpress.XtraTreeList.TreeListMultiSelectMode.CellSelect;
            this.tlMain.OptionsSelection.SelectNodesOnRightClick = true;
            this.tlMain.OptionsView.AnimationType = DevExpress.XtraTreeList.TreeListAnimationType.AnimateAllContent;
            this.tlMain.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.tlMain.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            this.tlMain.OptionsView.ShowColumns = false;
            this.tlMain.OptionsView.ShowFirstLines = false;
            this.tlMain.OptionsView.ShowHorzLines = false;
            this.tlMain.OptionsView.ShowIndicator = false;
            this.tlMain.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.False;
            this.tlMain.OptionsView.ShowVertLines = false;
            this.tlMain.OptionsView.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            this.tlMain.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.Default;
            this.tlMain.Size = new System.Drawing.Size(466, 188);
            this.tlMain.TabIndex = 30;
            // 
            // tlcResult
            // 
            this.tlcResult.Name = "tlcResult";
            this.tlcResult.OptionsColumn.ShowInExpressionEditor = false;
            this.tlcResult.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.tlcResult.Visible = true;
            this.tlcResult.VisibleIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(401, 485);
            this.btnClose.MaximumSize = new System.Drawing.Size(75, 22);
            this.btnClose.MinimumSize = new System.Drawing.Size(75, 22);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 22);
            this.btnClose.StyleController = this.layoutControl1;
            this.btnClose.TabIndex = 25;
            this.btnClose.Text = "Close";
            // 
            // btnCreateReport
            // 
            this.btnCreateReport.Location = new System.Drawing.Point(120, 485);
            this.btnCreateReport.MaximumSize = new System.Drawing.Size(100, 22);
            this.btnCreateReport.MinimumSize = new System.Drawing.Size(100, 22);
            this.btnCreateReport.Name = "btnCreateReport";
            this.btnCreateReport.Size = new System.Drawing.Size(100, 22);
            this.btnCreateReport.StyleController = this.layoutControl1;
            this.btnCreateReport.TabIndex = 24;
            this.btnCreateReport.Text = "Create report";
            // 
            // btnExportResault
            // 
            this.btnExportResault.Location = new System.Drawing.Point(10, 485);
            this.btnExportResault.MaximumSize = new System.Drawing.Size(100, 22);
            this.btnExportResault.MinimumSize = new System.Drawing.Size(100, 22);
            this.btnExportResault.Name = "btnExportResault";
            this.btnExportResault.Size = new System.Drawing.Size(100, 22);
            this.btnExportResault.StyleController = this.layoutControl1;
            this.btnExportResault.TabIndex = 23;
            this.btnExportResault.Text = "Export results";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(10, 166);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(53, 13);
            this.labelControl2.StyleController = this.layoutControl1;
            this.labelControl2.TabIndex = 13;
            this.labelControl2.Text = "Processed:";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 16.25F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(10, 4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(91, 27);
            this.labelControl1.StyleController = this.layoutControl1;
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Summary";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciSummary,
            this.layoutControlItem9,
            this.emptySpaceItem2,
            this.layoutControlItem19,
            this.layoutControlItem20,
            this.layoutControlItem21,
            this.emptySpaceItem5,
            this.emptySpaceItem7,
            this.layoutControlItem15,
            this.emptySpaceItem6,
            this.layoutControlItem16,
            this.emptySpaceItem1,
            this.lciDuration,
            this.lciFirstInformation,
            this.lciSecondInfo,
            this.emptySpaceItem9,
            this.emptySpaceItem10,
            this.emptySpaceItem11,
            this.emptySpaceItem12,
            this.layoutControlItem1});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(8, 8, 2, 8);
            this.layoutControlGroup1.Size = new System.Drawing.Size(486, 517);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // lciSummary
            // 
            this.lciSummary.Control = this.labelControl1;
            this.lciSummary.Location = new System.Drawing.Point(0, 0);
            this.lciSummary.Name = "lciSummary";
            this.lciSummary.Size = new System.Drawing.Size(470, 31);
            this.lciSummary.TextSize = new System.Drawing.Size(0, 0);
            this.lciSummary.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.labelControl2;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 162);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(470, 17);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 152);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(104, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(470, 10);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem19
            // 
            this.layoutControlItem19.Control = this.btnExportResault;
            this.layoutControlItem19.Location = new System.Drawing.Point(0, 479);
            this.layoutControlItem19.Name = "layoutControlItem19";
            this.layoutControlItem19.Size = new System.Drawing.Size(104, 28);
            this.layoutControlItem19.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 0);
            this.layoutControlItem19.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem19.TextVisible = false;
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.btnCreateReport;
            this.layoutControlItem20.Location = new System.Drawing.Point(104, 479);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(110, 28);
            this.layoutControlItem20.Spacing = new DevExpress.XtraLayout.Utils.Padding(6, 0, 2, 0);
            this.layoutControlItem20.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem20.TextVisible = false;
            // 
            // layoutControlItem21
            // 
            this.layoutControlItem21.Control = this.btnClose;
            this.layoutControlItem21.Location = new System.Drawing.Point(391, 479);
            this.layoutControlItem21.MaxSize = new System.Drawing.Size(79, 28);
            this.layoutControlItem21.MinSize = new System.Drawing.Size(79, 28);
            this.layoutControlItem21.Name = "layoutControlItem21";
            this.layoutControlItem21.Size = new System.Drawing.Size(79, 28);
            this.layoutControlItem21.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem21.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 0);
            this.layoutControlItem21.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem21.TextVisible = false;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 31);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(470, 11);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(0, 248);
            this.emptySpaceItem7.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem7.MinSize = new System.Drawing.Size(104, 10);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(470, 10);
            this.emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.tlMain;
            this.layoutControlItem15.Location = new System.Drawing.Point(0, 258);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(470, 192);
            this.layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem15.TextVisible = false;
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(214, 479);
            this.emptySpaceItem6.MaxSize = new System.Drawing.Size(177, 28);
            this.emptySpaceItem6.MinSize = new System.Drawing.Size(177, 28);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(177, 28);
            this.emptySpaceItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.ceSummary;
            this.layoutControlItem16.Location = new System.Drawing.Point(0, 450);
            this.layoutControlItem16.MaxSize = new System.Drawing.Size(119, 0);
            this.layoutControlItem16.MinSize = new System.Drawing.Size(119, 23);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(119, 29);
            this.layoutControlItem16.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem16.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(119, 450);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(104, 24);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(351, 29);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciDuration
            // 
            this.lciDuration.Control = this.lblTimeJob;
            this.lciDuration.Location = new System.Drawing.Point(20, 188);
            this.lciDuration.MaxSize = new System.Drawing.Size(0, 20);
            this.lciDuration.MinSize = new System.Drawing.Size(214, 20);
            this.lciDuration.Name = "lciDuration";
            this.lciDuration.Size = new System.Drawing.Size(450, 20);
            this.lciDuration.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciDuration.Text = "Duration:";
            this.lciDuration.TextSize = new System.Drawing.Size(87, 13);
            // 
            // lciFirstInformation
            // 
            this.lciFirstInformation.Control = this.lblFirstInfo;
            this.lciFirstInformation.Location = new System.Drawing.Point(20, 208);
            this.lciFirstInformation.MaxSize = new System.Drawing.Size(0, 20);
            this.lciFirstInformation.MinSize = new System.Drawing.Size(214, 20);
            this.lciFirstInformation.Name = "lciFirstInformation";
            this.lciFirstInformation.Size = new System.Drawing.Size(450, 20);
            this.lciFirstInformation.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciFirstInformation.Text = "AffectedTables";
            this.lciFirstInformation.TextSize = new System.Drawing.Size(87, 13);
            // 
            // lciSecondInfo
            // 
            this.lciSecondInfo.Control = this.lblSecondInfo;
            this.lciSecondInfo.Location = new System.Drawing.Point(20, 228);
            this.lciSecondInfo.MaxSize = new System.Drawing.Size(214, 20);
            this.lciSecondInfo.MinSize = new System.Drawing.Size(214, 20);
            this.lciSecondInfo.Name = "lciSecondInfo";
            this.lciSecondInfo.Size = new System.Drawing.Size(450, 20);
            this.lciSecondInfo.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciSecondInfo.Text = "Affected columns:";
            this.lciSecondInfo.TextSize = new System.Drawing.Size(87, 13);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            this.emptySpaceItem9.Location = new System.Drawing.Point(0, 228);
            this.emptySpaceItem9.MaxSize = new System.Drawing.Size(20, 20);
            this.emptySpaceItem9.MinSize = new System.Drawing.Size(20, 20);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(20, 20);
            this.emptySpaceItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            this.emptySpaceItem10.AllowHotTrack = false;
            this.emptySpaceItem10.Location = new System.Drawing.Point(0, 208);
            this.emptySpaceItem10.MaxSize = new System.Drawing.Size(20, 20);
            this.emptySpaceItem10.MinSize = new System.Drawing.Size(20, 20);
            this.emptySpaceItem10.Name = "emptySpaceItem10";
            this.emptySpaceItem10.Size = new System.Drawing.Size(20, 20);
            this.emptySpaceItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem11
            // 
            this.emptySpaceItem11.AllowHotTrack = false;
            this.emptySpaceItem11.Location = new System.Drawing.Point(0, 188);
            this.emptySpaceItem11.MaxSize = new System.Drawing.Size(20, 20);
            this.emptySpaceItem11.MinSize = new System.Drawing.Size(20, 20);
            this.emptySpaceItem11.Name = "emptySpaceItem11";
            this.emptySpaceItem11.Size = new System.Drawing.Size(20, 20);
            this.emptySpaceItem11.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem12
            // 
            this.emptySpaceItem12.AllowHotTrack = false;
            this.emptySpaceItem12.Location = new System.Drawing.Point(0, 179);
            this.emptySpaceItem12.MaxSize = new System.Drawing.Size(0, 9);
            this.emptySpaceItem12.MinSize = new System.Drawing.Size(104, 9);
            this.emptySpaceItem12.Name = "emptySpaceItem12";
            this.emptySpaceItem12.Size = new System.Drawing.Size(470, 9);
            this.emptySpaceItem12.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem12.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl1;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 42);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(470, 110);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(470, 110);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(470, 110);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // xBrowseDialog
            // 
            this.xBrowseDialog.SelectedPath = "xtraFolderBrowserDialog1";
            // 
            // SummaryResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(486, 517);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SummaryResults";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "View results";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.peDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFirstInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSecondInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnCreateReport;
        private DevExpress.XtraEditors.SimpleButton btnExportResault;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraTreeList.TreeList tlMain;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcResult;
        private DevExpress.XtraEditors.CheckEdit ceSummary;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.LabelControl lblSecondInfo;
        private DevExpress.XtraEditors.LabelControl lblFirstInfo;
        private DevExpress.XtraEditors.LabelControl lblTimeJob;
        private DevExpress.XtraLayout.LayoutControlItem lciDuration;
        private DevExpress.XtraLayout.LayoutControlItem lciFirstInformation;
        private DevExpress.XtraLayout.LayoutControlItem lciSecondInfo;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.PictureEdit peDatabase;
        internal DevExpress.XtraEditors.LabelControl lblDatabase;
        internal DevExpress.XtraEditors.LabelControl lblServer;
        internal DevExpress.XtraEditors.LabelControl lblType;
        private DevExpress.XtraEditors.LabelControl slblDatabase;
        private DevExpress.XtraEditors.LabelControl slblServer;
        private DevExpress.XtraEditors.LabelControl slblType;
        private DevExpress.XtraEditors.LabelControl slblDatasource;
        private DevExpress.XtraEditors.XtraFolderBrowserDialog xBrowseDialog;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem lciSummary;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
    }
}
