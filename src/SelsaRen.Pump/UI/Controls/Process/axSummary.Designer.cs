namespace SelsaRen.Pump.UI.Controls.Process
{
    partial class axSummary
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

        private void InitializeComponent()
        {
            this.hlcAll = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.peDatabase = new DevExpress.XtraEditors.PictureEdit();
            this.lblLowCount = new DevExpress.XtraEditors.LabelControl();
            this.lblMediumCount = new DevExpress.XtraEditors.LabelControl();
            this.lblHighCount = new DevExpress.XtraEditors.LabelControl();
            this.lblLow = new DevExpress.XtraEditors.LabelControl();
            this.lblMedium = new DevExpress.XtraEditors.LabelControl();
            this.lblHigh = new DevExpress.XtraEditors.LabelControl();
            this.lblAll = new DevExpress.XtraEditors.LabelControl();
            this.lblColumns = new DevExpress.XtraEditors.LabelControl();
            this.hlcActions = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.lblWarnings = new DevExpress.XtraEditors.LabelControl();
            this.lblSummary = new DevExpress.XtraEditors.LabelControl();
            this.lblDatabase = new DevExpress.XtraEditors.LabelControl();
            this.lblServer = new DevExpress.XtraEditors.LabelControl();
            this.lblType = new DevExpress.XtraEditors.LabelControl();
            this.slblDatabase = new DevExpress.XtraEditors.LabelControl();
            this.slblServer = new DevExpress.XtraEditors.LabelControl();
            this.slblType = new DevExpress.XtraEditors.LabelControl();
            this.slblDatasource = new DevExpress.XtraEditors.LabelControl();
            this.lblDescription = new DevExpress.XtraEditors.LabelControl();
            this.groupTitle1 = new SelsaRen.Common.UI.Controls.GroupTitle();
            this.lcAffectedTables = new DevExpress.XtraEditors.LabelControl();
            this.lcAffectedColumns = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.peDatabase.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // hlcAll
            // 
            this.hlcAll.Location = new System.Drawing.Point(309, 217);
            this.hlcAll.Name = "hlcAll";
            this.hlcAll.Size = new System.Drawing.Size(6, 13);
            this.hlcAll.TabIndex = 47;
            this.hlcAll.Text = "1";
            // 
            // peDatabase
            // 
            this.peDatabase.Location = new System.Drawing.Point(73, 93);
            this.peDatabase.Name = "peDatabase";
            this.peDatabase.Properties.AllowFocused = false;
            this.peDatabase.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.peDatabase.Properties.Appearance.Options.UseBackColor = true;
            this.peDatabase.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peDatabase.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.peDatabase.Properties.ShowMenu = false;
            this.peDatabase.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            this.peDatabase.Size = new System.Drawing.Size(100, 96);
            this.peDatabase.TabIndex = 46;
            // 
            // lblLowCount
            // 
            this.lblLowCount.Location = new System.Drawing.Point(309, 276);
            this.lblLowCount.Name = "lblLowCount";
            this.lblLowCount.Size = new System.Drawing.Size(6, 13);
            this.lblLowCount.TabIndex = 45;
            this.lblLowCount.Text = "0";
            // 
            // lblMediumCount
            // 
            this.lblMediumCount.Location = new System.Drawing.Point(309, 257);
            this.lblMediumCount.Name = "lblMediumCount";
            this.lblMediumCount.Size = new System.Drawing.Size(6, 13);
            this.lblMediumCount.TabIndex = 44;
            this.lblMediumCount.Text = "0";
            // 
            // lblHighCount
            // 
            this.lblHighCount.Location = new System.Drawing.Point(309, 238);
            this.lblHighCount.Name = "lblHighCount";
            this.lblHighCount.Size = new System.Drawing.Size(6, 13);
            this.lblHighCount.TabIndex = 43;
            this.lblHighCount.Text = "1";
            // 
            // lblLow
            // 
            this.lblLow.Location = new System.Drawing.Point(246, 277);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(23, 13);
            this.lblLow.TabIndex = 42;
            this.lblLow.Text = "Low:";
            // 
            // lblMedium
            // 
            this.lblMedium.Location = new System.Drawing.Point(246, 258);
            this.lblMedium.Name = "lblMedium";
            this.lblMedium.Size = new System.Drawing.Size(40, 13);
            this.lblMedium.TabIndex = 41;
            this.lblMedium.Text = "Medium:";
            // 
            // lblHigh
            // 
            this.lblHigh.Location = new System.Drawing.Point(246, 238);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(25, 13);
            this.lblHigh.TabIndex = 40;
            this.lblHigh.Text = "High:";
            // 
            // lblAll
            // 
            this.lblAll.Location = new System.Drawing.Point(246, 219);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(15, 13);
            this.lblAll.TabIndex = 39;
            this.lblAll.Text = "All:";
            // 
            // lblColumns
            // 
            this.lblColumns.Location = new System.Drawing.Point(96, 239);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(63, 13);
            this.lblColumns.TabIndex = 37;
            this.lblColumns.Text = "8/13 columns";
            // 
            // hlcActions
            // 
            this.hlcActions.Location = new System.Drawing.Point(121, 221);
            this.hlcActions.Name = "hlcActions";
            this.hlcActions.Size = new System.Drawing.Size(43, 13);
            this.hlcActions.TabIndex = 36;
            this.hlcActions.Text = "8 actions";
            // 
            // lblWarnings
            // 
            this.lblWarnings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblWarnings.Appearance.Options.UseFont = true;
            this.lblWarnings.Location = new System.Drawing.Point(246, 199);
            this.lblWarnings.Name = "lblWarnings";
            this.lblWarnings.Size = new System.Drawing.Size(56, 13);
            this.lblWarnings.TabIndex = 35;
            this.lblWarnings.Text = "Warnings:";
            // 
            // lblSummary
            // 
            this.lblSummary.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSummary.Appearance.Options.UseFont = true;
            this.lblSummary.Location = new System.Drawing.Point(3, 199);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(58, 13);
            this.lblSummary.TabIndex = 34;
            this.lblSummary.Text = "Summary:";
            // 
            // lblDatabase
            // 
            this.lblDatabase.Location = new System.Drawing.Point(309, 153);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(61, 13);
            this.lblDatabase.TabIndex = 33;
            this.lblDatabase.Text = "<database>";
            // 
            // lblServer
            // 
            this.lblServer.Location = new System.Drawing.Point(309, 134);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(47, 13);
            this.lblServer.TabIndex = 32;
            this.lblServer.Text = "<server>";
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(309, 115);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(38, 13);
            this.lblType.TabIndex = 31;
            this.lblType.Text = "<type>";
            // 
            // slblDatabase
            // 
            this.slblDatabase.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblDatabase.Appearance.Options.UseFont = true;
            this.slblDatabase.Location = new System.Drawing.Point(246, 153);
            this.slblDatabase.Name = "slblDatabase";
            this.slblDatabase.Size = new System.Drawing.Size(57, 13);
            this.slblDatabase.TabIndex = 30;
            this.slblDatabase.Text = "Database:";
            // 
            // slblServer
            // 
            this.slblServer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblServer.Appearance.Options.UseFont = true;
            this.slblServer.Location = new System.Drawing.Point(246, 135);
            this.slblServer.Name = "slblServer";
            this.slblServer.Size = new System.Drawing.Size(41, 13);
            this.slblServer.TabIndex = 29;
            this.slblServer.Text = "Server:";
            // 
            // slblType
            // 
            this.slblType.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblType.Appearance.Options.UseFont = true;
            this.slblType.Location = new System.Drawing.Point(246, 115);
            this.slblType.Name = "slblType";
            this.slblType.Size = new System.Drawing.Size(31, 13);
            this.slblType.TabIndex = 28;
            this.slblType.Text = "Type:";
            // 
            // slblDatasource
            // 
            this.slblDatasource.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.slblDatasource.Appearance.Options.UseFont = true;
            this.slblDatasource.Location = new System.Drawing.Point(3, 135);
            this.slblDatasource.Name = "slblDatasource";
            this.slblDatasource.Size = new System.Drawing.Size(68, 13);
            this.slblDatasource.TabIndex = 27;
            this.slblDatasource.Text = "Datasource:";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblDescription.Location = new System.Drawing.Point(3, 36);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(306, 27);
            this.lblDescription.TabIndex = 26;
            this.lblDescription.Text = "This process will import data from selected files to a database";
            // 
            // groupTitle1
            // 
            this.groupTitle1.AutoSize = true;
            this.groupTitle1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupTitle1.BottomSpacing = true;
            this.groupTitle1.Image = null;
            this.groupTitle1.Location = new System.Drawing.Point(2, 3);
            this.groupTitle1.Name = "groupTitle1";
            this.groupTitle1.Size = new System.Drawing.Size(93, 42);
            this.groupTitle1.TabIndex = 48;
            this.groupTitle1.Title = "Job summary";
            this.groupTitle1.TopSpacing = true;
            // 
            // lcAffectedTables
            // 
            this.lcAffectedTables.Location = new System.Drawing.Point(3, 221);
            this.lcAffectedTables.Name = "lcAffectedTables";
            this.lcAffectedTables.Size = new System.Drawing.Size(112, 13);
            this.lcAffectedTables.TabIndex = 49;
            this.lcAffectedTables.Text = "Affected tables/views: ";
            // 
            // lcAffectedColumns
            // 
            this.lcAffectedColumns.Location = new System.Drawing.Point(3, 239);
            this.lcAffectedColumns.Name = "lcAffectedColumns";
            this.lcAffectedColumns.Size = new System.Drawing.Size(87, 13);
            this.lcAffectedColumns.TabIndex = 50;
            this.lcAffectedColumns.Text = "Affected columns:";
            // 
            // axSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lcAffectedColumns);
            this.Controls.Add(this.lcAffectedTables);
            this.Controls.Add(this.groupTitle1);
            this.Controls.Add(this.hlcAll);
            this.Controls.Add(this.peDatabase);
            this.Controls.Add(this.lblLowCount);
            this.Controls.Add(this.lblMediumCount);
            this.Controls.Add(this.lblHighCount);
            this.Controls.Add(this.lblLow);
            this.Controls.Add(this.lblMedium);
            this.Controls.Add(this.lblHigh);
            this.Controls.Add(this.lblAll);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.hlcActions);
            this.Controls.Add(this.lblWarnings);
            this.Controls.Add(this.lblSummary);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.slblDatabase);
            this.Controls.Add(this.slblServer);
            this.Controls.Add(this.slblType);
            this.Controls.Add(this.slblDatasource);
            this.Controls.Add(this.lblDescription);
            this.Name = "axSummary";
            this.Size = new System.Drawing.Size(528, 324);
            ((System.ComponentModel.ISupportInitialize)(this.peDatabase.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.PictureEdit peDatabase;
        private DevExpress.XtraEditors.LabelControl lblLowCount;
        private DevExpress.XtraEditors.LabelControl lblMediumCount;
        private DevExpress.XtraEditors.LabelControl lblHighCount;
        private DevExpress.XtraEditors.LabelControl lblLow;
        private DevExpress.XtraEditors.LabelControl lblMedium;
        private DevExpress.XtraEditors.LabelControl lblHigh;
        private DevExpress.XtraEditors.LabelControl lblAll;
        private DevExpress.XtraEditors.LabelControl lblColumns;
        private DevExpress.XtraEditors.LabelControl lblWarnings;
        private DevExpress.XtraEditors.LabelControl lblSummary;
        private DevExpress.XtraEditors.LabelControl slblDatabase;
        private DevExpress.XtraEditors.LabelControl slblServer;
        private DevExpress.XtraEditors.LabelControl slblType;
        private DevExpress.XtraEditors.LabelControl slblDatasource;
        private DevExpress.XtraEditors.LabelControl lblDescription;
        internal DevExpress.XtraEditors.LabelControl lblDatabase;
        internal DevExpress.XtraEditors.LabelControl lblServer;
        internal DevExpress.XtraEditors.LabelControl lblType;
        internal DevExpress.XtraEditors.HyperlinkLabelControl hlcAll;
        internal DevExpress.XtraEditors.HyperlinkLabelControl hlcActions;
        private SelsaRen.Common.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraEditors.LabelControl lcAffectedTables;
        private DevExpress.XtraEditors.LabelControl lcAffectedColumns;
    }
}
