namespace SelsaRen.Pump.UI.Controls.Options
{
    partial class OutputElements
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lcMain = new DevExpress.XtraLayout.LayoutControl();
            this.ttLegal = new SelsaRen.Common.UI.Controls.InfoTipControl();
            this.ttDateTime = new SelsaRen.Common.UI.Controls.InfoTipControl();
            this.ttAuthor = new SelsaRen.Common.UI.Controls.InfoTipControl();
            this.ttHeader = new SelsaRen.Common.UI.Controls.InfoTipControl();
            this.gtOutputElements = new SelsaRen.Common.UI.Controls.GroupTitle();
            this.teLegal = new DevExpress.XtraEditors.TextEdit();
            this.ceLegal = new DevExpress.XtraEditors.CheckEdit();
            this.ceDateTime = new DevExpress.XtraEditors.CheckEdit();
            this.teAuthor = new DevExpress.XtraEditors.TextEdit();
            this.ceAuthor = new DevExpress.XtraEditors.CheckEdit();
            this.ceHeader = new DevExpress.XtraEditors.CheckEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciCeHeader = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAuthorCheck = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAuthorText = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciDateTime = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLegalCheck = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLegalText = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciGroupText = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciHeaderToolTip = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAuthorToolTip = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTtDateTime = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLegalToolTip = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).BeginInit();
            this.lcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teLegal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceLegal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDateTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAuthor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAuthor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceHeader.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCeHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuthorCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuthorText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDateTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciGroupText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciHeaderToolTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuthorToolTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTtDateTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalToolTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            this.SuspendLayout();
            // 
            // lcMain
            // 
            this.lcMain.Controls.Add(this.ttLegal);
            this.lcMain.Controls.Add(this.ttDateTime);
            this.lcMain.Controls.Add(this.ttAuthor);
            this.lcMain.Controls.Add(this.ttHeader);
            this.lcMain.Controls.Add(this.gtOutputElements);
            this.lcMain.Controls.Add(this.teLegal);
            this.lcMain.Controls.Add(this.ceLegal);
            this.lcMain.Controls.Add(this.ceDateTime);
            this.lcMain.Controls.Add(this.teAuthor);
            this.lcMain.Controls.Add(this.ceAuthor);
            this.lcMain.Controls.Add(this.ceHeader);
            this.lcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lcMain.Location = new System.Drawing.Point(0, 0);
            this.lcMain.Name = "lcMain";
            this.lcMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(669, 185, 650, 400);
            this.lcMain.Root = this.Root;
            this.lcMain.Size = new System.Drawing.Size(352, 127);
            this.lcMain.TabIndex = 0;
            this.lcMain.Text = "layoutControl1";
            this.lcMain.AllowCustomization = false;
            // 
            // ttLegal
            // 
            this.ttLegal.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ttLegal.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.ttLegal.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.ttLegal.Appearance.Options.UseBackColor = true;
            this.ttLegal.Appearance.Options.UseBorderColor = true;
            this.ttLegal.Location = new System.Drawing.Point(222, 105);
            this.ttLegal.Name = "ttLegal";
            this.ttLegal.Size = new System.Drawing.Size(21, 20);
            this.ttLegal.TabIndex = 14;
            // 
            // ttDateTime
            // 
            this.ttDateTime.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ttDateTime.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.ttDateTime.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.ttDateTime.Appearance.Options.UseBackColor = true;
            this.ttDateTime.Appearance.Options.UseBorderColor = true;
            this.ttDateTime.Location = new System.Drawing.Point(125, 82);
            this.ttDateTime.Name = "ttDateTime";
            this.ttDateTime.Size = new System.Drawing.Size(20, 19);
            this.ttDateTime.TabIndex = 13;
            // 
            // ttAuthor
            // 
            this.ttAuthor.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ttAuthor.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.ttAuthor.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.ttAuthor.Appearance.Options.UseBackColor = true;
            this.ttAuthor.Appearance.Options.UseBorderColor = true;
            this.ttAuthor.Location = new System.Drawing.Point(222, 58);
            this.ttAuthor.Name = "ttAuthor";
            this.ttAuthor.Size = new System.Drawing.Size(19, 20);
            this.ttAuthor.TabIndex = 12;
            // 
            // ttHeader
            // 
            this.ttHeader.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ttHeader.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.ttHeader.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.ttHeader.Appearance.Options.UseBackColor = true;
            this.ttHeader.Appearance.Options.UseBorderColor = true;
            this.ttHeader.Location = new System.Drawing.Point(73, 35);
            this.ttHeader.Name = "ttHeader";
            this.ttHeader.Size = new System.Drawing.Size(21, 19);
            this.ttHeader.TabIndex = 11;
            // 
            // gtOutputElements
            // 
            this.gtOutputElements.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gtOutputElements.BottomSpacing = false;
            this.gtOutputElements.Image = null;
            this.gtOutputElements.Location = new System.Drawing.Point(2, 2);
            this.gtOutputElements.Name = "gtOutputElements";
            this.gtOutputElements.Size = new System.Drawing.Size(348, 29);
            this.gtOutputElements.TabIndex = 10;
            this.gtOutputElements.Title = "Optional output elements";
            this.gtOutputElements.TopSpacing = false;
            // 
            // teLegal
            // 
            this.teLegal.Location = new System.Drawing.Point(91, 105);
            this.teLegal.Name = "teLegal";
            this.teLegal.Size = new System.Drawing.Size(127, 20);
            this.teLegal.StyleController = this.lcMain;
            this.teLegal.TabIndex = 9;
            // 
            // ceLegal
            // 
            this.ceLegal.Location = new System.Drawing.Point(32, 105);
            this.ceLegal.Name = "ceLegal";
            this.ceLegal.Properties.AutoWidth = true;
            this.ceLegal.Properties.Caption = "Legal";
            this.ceLegal.Size = new System.Drawing.Size(47, 19);
            this.ceLegal.StyleController = this.lcMain;
            this.ceLegal.TabIndex = 8;
            // 
            // ceDateTime
            // 
            this.ceDateTime.Location = new System.Drawing.Point(32, 82);
            this.ceDateTime.Name = "ceDateTime";
            this.ceDateTime.Properties.AutoWidth = true;
            this.ceDateTime.Properties.Caption = "Date and time";
            this.ceDateTime.Size = new System.Drawing.Size(89, 19);
            this.ceDateTime.StyleController = this.lcMain;
            this.ceDateTime.TabIndex = 7;
            // 
            // teAuthor
            // 
            this.teAuthor.Location = new System.Drawing.Point(91, 58);
            this.teAuthor.Name = "teAuthor";
            this.teAuthor.Size = new System.Drawing.Size(127, 20);
            this.teAuthor.StyleController = this.lcMain;
            this.teAuthor.TabIndex = 6;
            // 
            // ceAuthor
            // 
            this.ceAuthor.Location = new System.Drawing.Point(32, 58);
            this.ceAuthor.Name = "ceAuthor";
            this.ceAuthor.Properties.AutoWidth = true;
            this.ceAuthor.Properties.Caption = "Author";
            this.ceAuthor.Size = new System.Drawing.Size(55, 19);
            this.ceAuthor.StyleController = this.lcMain;
            this.ceAuthor.TabIndex = 5;
            // 
            // ceHeader
            // 
            this.ceHeader.Location = new System.Drawing.Point(12, 35);
            this.ceHeader.Name = "ceHeader";
            this.ceHeader.Properties.AutoWidth = true;
            this.ceHeader.Properties.Caption = "Header";
            this.ceHeader.Size = new System.Drawing.Size(57, 19);
            this.ceHeader.StyleController = this.lcMain;
            this.ceHeader.TabIndex = 4;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciCeHeader,
            this.lciAuthorCheck,
            this.lciAuthorText,
            this.lciDateTime,
            this.lciLegalCheck,
            this.lciLegalText,
            this.emptySpaceItem2,
            this.emptySpaceItem4,
            this.emptySpaceItem1,
            this.lciGroupText,
            this.emptySpaceItem3,
            this.lciHeaderToolTip,
            this.lciAuthorToolTip,
            this.lciTtDateTime,
            this.lciLegalToolTip,
            this.emptySpaceItem5,
            this.emptySpaceItem6,
            this.emptySpaceItem7,
            this.emptySpaceItem8});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Size = new System.Drawing.Size(352, 127);
            this.Root.TextVisible = false;
            // 
            // lciCeHeader
            // 
            this.lciCeHeader.Control = this.ceHeader;
            this.lciCeHeader.Location = new System.Drawing.Point(10, 33);
            this.lciCeHeader.MaxSize = new System.Drawing.Size(61, 23);
            this.lciCeHeader.MinSize = new System.Drawing.Size(61, 23);
            this.lciCeHeader.Name = "lciCeHeader";
            this.lciCeHeader.Size = new System.Drawing.Size(61, 23);
            this.lciCeHeader.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciCeHeader.TextSize = new System.Drawing.Size(0, 0);
            this.lciCeHeader.TextVisible = false;
            // 
            // lciAuthorCheck
            // 
            this.lciAuthorCheck.Control = this.ceAuthor;
            this.lciAuthorCheck.Location = new System.Drawing.Point(30, 56);
            this.lciAuthorCheck.MaxSize = new System.Drawing.Size(59, 23);
            this.lciAuthorCheck.MinSize = new System.Drawing.Size(59, 23);
            this.lciAuthorCheck.Name = "lciAuthorCheck";
            this.lciAuthorCheck.Size = new System.Drawing.Size(59, 24);
            this.lciAuthorCheck.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciAuthorCheck.TextSize = new System.Drawing.Size(0, 0);
            this.lciAuthorCheck.TextVisible = false;
            // 
            // lciAuthorText
            // 
            this.lciAuthorText.Control = this.teAuthor;
            this.lciAuthorText.Location = new System.Drawing.Point(89, 56);
            this.lciAuthorText.Name = "lciAuthorText";
            this.lciAuthorText.Size = new System.Drawing.Size(131, 24);
            this.lciAuthorText.TextSize = new System.Drawing.Size(0, 0);
            this.lciAuthorText.TextVisible = false;
            // 
            // lciDateTime
            // 
            this.lciDateTime.Control = this.ceDateTime;
            this.lciDateTime.Location = new System.Drawing.Point(30, 80);
            this.lciDateTime.MaxSize = new System.Drawing.Size(93, 23);
            this.lciDateTime.MinSize = new System.Drawing.Size(93, 23);
            this.lciDateTime.Name = "lciDateTime";
            this.lciDateTime.Size = new System.Drawing.Size(93, 23);
            this.lciDateTime.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciDateTime.TextSize = new System.Drawing.Size(0, 0);
            this.lciDateTime.TextVisible = false;
            // 
            // lciLegalCheck
            // 
            this.lciLegalCheck.Control = this.ceLegal;
            this.lciLegalCheck.Location = new System.Drawing.Point(30, 103);
            this.lciLegalCheck.MaxSize = new System.Drawing.Size(59, 23);
            this.lciLegalCheck.MinSize = new System.Drawing.Size(59, 23);
            this.lciLegalCheck.Name = "lciLegalCheck";
            this.lciLegalCheck.Size = new System.Drawing.Size(59, 24);
            this.lciLegalCheck.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciLegalCheck.TextSize = new System.Drawing.Size(0, 0);
            this.lciLegalCheck.TextVisible = false;
            // 
            // lciLegalText
            // 
            this.lciLegalText.Control = this.teLegal;
            this.lciLegalText.Location = new System.Drawing.Point(89, 103);
            this.lciLegalText.Name = "lciLegalText";
            this.lciLegalText.Size = new System.Drawing.Size(131, 24);
            this.lciLegalText.TextSize = new System.Drawing.Size(0, 0);
            this.lciLegalText.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 56);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(30, 0);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(30, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(30, 24);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 103);
            this.emptySpaceItem4.MaxSize = new System.Drawing.Size(30, 0);
            this.emptySpaceItem4.MinSize = new System.Drawing.Size(30, 10);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(30, 24);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 80);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(30, 0);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(30, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(30, 23);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciGroupText
            // 
            this.lciGroupText.Control = this.gtOutputElements;
            this.lciGroupText.Location = new System.Drawing.Point(0, 0);
            this.lciGroupText.Name = "lciGroupText";
            this.lciGroupText.Size = new System.Drawing.Size(352, 33);
            this.lciGroupText.TextSize = new System.Drawing.Size(0, 0);
            this.lciGroupText.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 33);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(10, 0);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(10, 23);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciHeaderToolTip
            // 
            this.lciHeaderToolTip.Control = this.ttHeader;
            this.lciHeaderToolTip.Location = new System.Drawing.Point(71, 33);
            this.lciHeaderToolTip.MaxSize = new System.Drawing.Size(25, 0);
            this.lciHeaderToolTip.MinSize = new System.Drawing.Size(25, 5);
            this.lciHeaderToolTip.Name = "lciHeaderToolTip";
            this.lciHeaderToolTip.Size = new System.Drawing.Size(25, 23);
            this.lciHeaderToolTip.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciHeaderToolTip.TextSize = new System.Drawing.Size(0, 0);
            this.lciHeaderToolTip.TextVisible = false;
            // 
            // lciAuthorToolTip
            // 
            this.lciAuthorToolTip.Control = this.ttAuthor;
            this.lciAuthorToolTip.Location = new System.Drawing.Point(220, 56);
            this.lciAuthorToolTip.MaxSize = new System.Drawing.Size(23, 0);
            this.lciAuthorToolTip.MinSize = new System.Drawing.Size(23, 5);
            this.lciAuthorToolTip.Name = "lciAuthorToolTip";
            this.lciAuthorToolTip.Size = new System.Drawing.Size(23, 24);
            this.lciAuthorToolTip.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciAuthorToolTip.TextSize = new System.Drawing.Size(0, 0);
            this.lciAuthorToolTip.TextVisible = false;
            // 
            // lciTtDateTime
            // 
            this.lciTtDateTime.Control = this.ttDateTime;
            this.lciTtDateTime.Location = new System.Drawing.Point(123, 80);
            this.lciTtDateTime.MaxSize = new System.Drawing.Size(24, 0);
            this.lciTtDateTime.MinSize = new System.Drawing.Size(24, 5);
            this.lciTtDateTime.Name = "lciTtDateTime";
            this.lciTtDateTime.Size = new System.Drawing.Size(24, 23);
            this.lciTtDateTime.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciTtDateTime.TextSize = new System.Drawing.Size(0, 0);
            this.lciTtDateTime.TextVisible = false;
            // 
            // lciLegalToolTip
            // 
            this.lciLegalToolTip.Control = this.ttLegal;
            this.lciLegalToolTip.Location = new System.Drawing.Point(220, 103);
            this.lciLegalToolTip.Name = "lciLegalToolTip";
            this.lciLegalToolTip.Size = new System.Drawing.Size(25, 24);
            this.lciLegalToolTip.TextSize = new System.Drawing.Size(0, 0);
            this.lciLegalToolTip.TextVisible = false;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(96, 33);
            this.emptySpaceItem5.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(256, 23);
            this.emptySpaceItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(243, 56);
            this.emptySpaceItem6.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(109, 24);
            this.emptySpaceItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(147, 80);
            this.emptySpaceItem7.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(205, 23);
            this.emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            this.emptySpaceItem8.Location = new System.Drawing.Point(245, 103);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new System.Drawing.Size(107, 24);
            this.emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // OutputElements
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcMain);
            this.Name = "OutputElements";
            this.Size = new System.Drawing.Size(352, 127);
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).EndInit();
            this.lcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teLegal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceLegal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDateTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAuthor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAuthor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceHeader.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCeHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuthorCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuthorText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDateTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciGroupText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciHeaderToolTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAuthorToolTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTtDateTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalToolTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl lcMain;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private SelsaRen.Common.UI.Controls.GroupTitle gtOutputElements;
        private DevExpress.XtraEditors.TextEdit teLegal;
        private DevExpress.XtraEditors.CheckEdit ceLegal;
        private DevExpress.XtraEditors.CheckEdit ceDateTime;
        private DevExpress.XtraEditors.TextEdit teAuthor;
        private DevExpress.XtraEditors.CheckEdit ceAuthor;
        private DevExpress.XtraEditors.CheckEdit ceHeader;
        private DevExpress.XtraLayout.LayoutControlItem lciCeHeader;
        private DevExpress.XtraLayout.LayoutControlItem lciAuthorCheck;
        private DevExpress.XtraLayout.LayoutControlItem lciAuthorText;
        private DevExpress.XtraLayout.LayoutControlItem lciDateTime;
        private DevExpress.XtraLayout.LayoutControlItem lciLegalCheck;
        private DevExpress.XtraLayout.LayoutControlItem lciLegalText;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem lciGroupText;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private SelsaRen.Common.UI.Controls.InfoTipControl ttLegal;
        private SelsaRen.Common.UI.Controls.InfoTipControl ttDateTime;
        private SelsaRen.Common.UI.Controls.InfoTipControl ttAuthor;
        private SelsaRen.Common.UI.Controls.InfoTipControl ttHeader;
        private DevExpress.XtraLayout.LayoutControlItem lciHeaderToolTip;
        private DevExpress.XtraLayout.LayoutControlItem lciAuthorToolTip;
        private DevExpress.XtraLayout.LayoutControlItem lciTtDateTime;
        private DevExpress.XtraLayout.LayoutControlItem lciLegalToolTip;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
    }
}
