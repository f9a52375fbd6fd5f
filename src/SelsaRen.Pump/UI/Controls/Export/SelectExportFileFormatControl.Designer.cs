namespace SelsaRen.Pump.UI.Controls.Export
{
    public partial class SelectExportFileFormatControl
    {
        #region variables
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private SelsaRen.Common.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private MetroButton btnXmlOptions;
        private MetroButton btnXml;
        private MetroButton btnTextOptions;
        private MetroButton btnText;
        private MetroButton btnSqlOptions;
        private MetroButton btnSql;
        private MetroButton btnRtfOptions;
        private MetroButton btnRtf;
        private MetroButton btnPdfOptions;
        private MetroButton btnPdf;
        private MetroButton btnOdtOptions;
        private MetroButton btnOdt;
        private MetroButton btnOdsOptions;
        private MetroButton btnOds;
        private MetroButton btnWordOptions;
        private MetroButton btnWord;
        private MetroButton btnExcelOptions;
        private MetroButton btnExcel;
        private MetroButton btnAccessOptions;
        private MetroButton btnAccess;
        private MetroButton btnJsonOptions;
        private MetroButton btnJson;
        private MetroButton btnHtmlOptions;
        private MetroButton btnHtml;
        private MetroButton btnDbfOptions;
        private MetroButton btnDbf;
        private MetroButton btnDatabaseOptions;
        private MetroButton btnDatabase;
        private MetroButton btnCsvOptions;
        private MetroButton btnCsv;
        private MetroButton btnBlobOptions;
        private MetroButton btnBlob;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private SelsaRen.Common.UI.Controls.InfoTipControl infoTipControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        #endregion

        #region dispose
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
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            infoTipControl1 = new SelsaRen.Common.UI.Controls.InfoTipControl();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            btnWordOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnWord = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnXmlOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnXml = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnTextOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnText = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnSqlOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnSql = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnRtfOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnRtf = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnPdfOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnPdf = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnOdtOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnOdt = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnOdsOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnOds = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnExcelOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnExcel = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnAccessOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnAccess = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnJsonOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnJson = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnHtmlOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnHtml = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnDbfOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnDbf = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnDatabaseOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnDatabase = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnCsvOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnCsv = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnBlobOptions = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            btnBlob = new SelsaRen.Pump.UI.Controls.Export.MetroButton();
            groupTitle1 = new SelsaRen.Common.UI.Controls.GroupTitle();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem34)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(infoTipControl1);
            layoutControl1.Controls.Add(panelControl1);
            layoutControl1.Controls.Add(groupTitle1);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Margin = new System.Windows.Forms.Padding(4);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(1162, 705);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // infoTipControl1
            // 
            infoTipControl1.Appearance.BackColor = System.Drawing.Color.Transparent;
            infoTipControl1.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            infoTipControl1.Appearance.BorderColor = System.Drawing.Color.Transparent;
            infoTipControl1.Appearance.Options.UseBackColor = true;
            infoTipControl1.Appearance.Options.UseBorderColor = true;
            infoTipControl1.Location = new System.Drawing.Point(172, 14);
            infoTipControl1.Margin = new System.Windows.Forms.Padding(5);
            infoTipControl1.Name = "infoTipControl1";
            infoTipControl1.Size = new System.Drawing.Size(486, 31);
            infoTipControl1.TabIndex = 38;
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(btnWordOptions);
            panelControl1.Controls.Add(btnWord);
            panelControl1.Controls.Add(btnXmlOptions);
            panelControl1.Controls.Add(btnXml);
            panelControl1.Controls.Add(btnTextOptions);
            panelControl1.Controls.Add(btnText);
            panelControl1.Controls.Add(btnSqlOptions);
            panelControl1.Controls.Add(btnSql);
            panelControl1.Controls.Add(btnRtfOptions);
            panelControl1.Controls.Add(btnRtf);
            panelControl1.Controls.Add(btnPdfOptions);
            panelControl1.Controls.Add(btnPdf);
            panelControl1.Controls.Add(btnOdtOptions);
            panelControl1.Controls.Add(btnOdt);
            panelControl1.Controls.Add(btnOdsOptions);
            panelControl1.Controls.Add(btnOds);
            panelControl1.Controls.Add(btnExcelOptions);
            panelControl1.Controls.Add(btnExcel);
            panelControl1.Controls.Add(btnAccessOptions);
            panelControl1.Controls.Add(btnAccess);
            panelControl1.Controls.Add(btnJsonOptions);
            panelControl1.Controls.Add(btnJson);
            panelControl1.Controls.Add(btnHtmlOptions);
            panelControl1.Controls.Add(btnHtml);
            panelControl1.Controls.Add(btnDbfOptions);
            panelControl1.Controls.Add(btnDbf);
            panelControl1.Controls.Add(btnDatabaseOptions);
            panelControl1.Controls.Add(btnDatabase);
            panelControl1.Controls.Add(btnCsvOptions);
            panelControl1.Controls.Add(btnCsv);
            panelControl1.Controls.Add(btnBlobOptions);
            panelControl1.Controls.Add(btnBlob);
            panelControl1.Location = new System.Drawing.Point(14, 78);
            panelControl1.Margin = new System.Windows.Forms.Padding(4);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(1134, 540);
            panelControl1.TabIndex = 37;
            // 
            // btnWordOptions
            // 
            btnWordOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnWordOptions.Appearance.Options.UseBackColor = true;
            btnWordOptions.AutoSize = true;
            btnWordOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnWordOptions.Caption = "";
            btnWordOptions.Checked = false;
            btnWordOptions.Image = null;
            btnWordOptions.Location = new System.Drawing.Point(408, 218);
            btnWordOptions.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            btnWordOptions.LookAndFeel.UseDefaultLookAndFeel = false;
            btnWordOptions.Margin = new System.Windows.Forms.Padding(5);
            btnWordOptions.Name = "btnWordOptions";
            btnWordOptions.Size = new System.Drawing.Size(30, 29);
            btnWordOptions.TabIndex = 54;
            btnWordOptions.Tooltip = null;
            // 
            // btnWord
            // 
            btnWord.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnWord.Appearance.Options.UseBackColor = true;
            btnWord.AutoSize = true;
            btnWord.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnWord.Caption = "MS Word";
            btnWord.Checked = false;
            btnWord.Image = null;
            btnWord.Location = new System.Drawing.Point(236, 192);
            btnWord.Margin = new System.Windows.Forms.Padding(5);
            btnWord.Name = "btnWord";
            btnWord.Size = new System.Drawing.Size(83, 29);
            btnWord.TabIndex = 53;
            btnWord.Tooltip = null;
            // 
            // btnXmlOptions
            // 
            btnXmlOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnXmlOptions.Appearance.Options.UseBackColor = true;
            btnXmlOptions.AutoSize = true;
            btnXmlOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnXmlOptions.Caption = "";
            btnXmlOptions.Checked = false;
            btnXmlOptions.Image = null;
            btnXmlOptions.Location = new System.Drawing.Point(142, 418);
            btnXmlOptions.Margin = new System.Windows.Forms.Padding(5);
            btnXmlOptions.Name = "btnXmlOptions";
            btnXmlOptions.Size = new System.Drawing.Size(30, 29);
            btnXmlOptions.TabIndex = 68;
            btnXmlOptions.Tooltip = null;
            // 
            // btnXml
            // 
            btnXml.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnXml.Appearance.Options.UseBackColor = true;
            btnXml.AutoSize = true;
            btnXml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnXml.Caption = "XML";
            btnXml.Checked = false;
            btnXml.Image = null;
            btnXml.Location = new System.Drawing.Point(5, 395);
            btnXml.Margin = new System.Windows.Forms.Padding(5);
            btnXml.Name = "btnXml";
            btnXml.Size = new System.Drawing.Size(54, 29);
            btnXml.TabIndex = 67;
            btnXml.Tooltip = null;
            // 
            // btnTextOptions
            // 
            btnTextOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnTextOptions.Appearance.Options.UseBackColor = true;
            btnTextOptions.AutoSize = true;
            btnTextOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnTextOptions.Caption = "";
            btnTextOptions.Checked = false;
            btnTextOptions.Image = null;
            btnTextOptions.Location = new System.Drawing.Point(825, 319);
            btnTextOptions.Margin = new System.Windows.Forms.Padding(5);
            btnTextOptions.Name = "btnTextOptions";
            btnTextOptions.Size = new System.Drawing.Size(30, 29);
            btnTextOptions.TabIndex = 66;
            btnTextOptions.Tooltip = null;
            // 
            // btnText
            // 
            btnText.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnText.Appearance.Options.UseBackColor = true;
            btnText.AutoSize = true;
            btnText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnText.Caption = "Text";
            btnText.Checked = false;
            btnText.Image = null;
            btnText.Location = new System.Drawing.Point(684, 292);
            btnText.Margin = new System.Windows.Forms.Padding(5);
            btnText.Name = "btnText";
            btnText.Size = new System.Drawing.Size(55, 29);
            btnText.TabIndex = 65;
            btnText.Tooltip = null;
            // 
            // btnSqlOptions
            // 
            btnSqlOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnSqlOptions.Appearance.Options.UseBackColor = true;
            btnSqlOptions.AutoSize = true;
            btnSqlOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnSqlOptions.Caption = "";
            btnSqlOptions.Checked = false;
            btnSqlOptions.Image = null;
            btnSqlOptions.Location = new System.Drawing.Point(596, 319);
            btnSqlOptions.Margin = new System.Windows.Forms.Padding(5);
            btnSqlOptions.Name = "btnSqlOptions";
            btnSqlOptions.Size = new System.Drawing.Size(30, 29);
            btnSqlOptions.TabIndex = 64;
            btnSqlOptions.Tooltip = null;
            // 
            // btnSql
            // 
            btnSql.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnSql.Appearance.Options.UseBackColor = true;
            btnSql.AutoSize = true;
            btnSql.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnSql.Caption = "SQL";
            btnSql.Checked = false;
            btnSql.Image = null;
            btnSql.Location = new System.Drawing.Point(461, 292);
            btnSql.Margin = new System.Windows.Forms.Padding(5);
            btnSql.Name = "btnSql";
            btnSql.Size = new System.Drawing.Size(53, 29);
            btnSql.TabIndex = 63;
            btnSql.Tooltip = null;
            // 
            // btnRtfOptions
            // 
            btnRtfOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnRtfOptions.Appearance.Options.UseBackColor = true;
            btnRtfOptions.AutoSize = true;
            btnRtfOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnRtfOptions.Caption = "";
            btnRtfOptions.Checked = false;
            btnRtfOptions.Image = null;
            btnRtfOptions.Location = new System.Drawing.Point(371, 319);
            btnRtfOptions.Margin = new System.Windows.Forms.Padding(5);
            btnRtfOptions.Name = "btnRtfOptions";
            btnRtfOptions.Size = new System.Drawing.Size(30, 29);
            btnRtfOptions.TabIndex = 62;
            btnRtfOptions.Tooltip = null;
            // 
            // btnRtf
            // 
            btnRtf.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnRtf.Appearance.Options.UseBackColor = true;
            btnRtf.AutoSize = true;
            btnRtf.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnRtf.Caption = "RTF";
            btnRtf.Checked = false;
            btnRtf.Image = null;
            btnRtf.Location = new System.Drawing.Point(236, 292);
            btnRtf.Margin = new System.Windows.Forms.Padding(5);
            btnRtf.Name = "btnRtf";
            btnRtf.Size = new System.Drawing.Size(53, 29);
            btnRtf.TabIndex = 61;
            btnRtf.Tooltip = null;
            // 
            // btnPdfOptions
            // 
            btnPdfOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnPdfOptions.Appearance.Options.UseBackColor = true;
            btnPdfOptions.AutoSize = true;
            btnPdfOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnPdfOptions.Caption = "";
            btnPdfOptions.Checked = false;
            btnPdfOptions.Image = null;
            btnPdfOptions.Location = new System.Drawing.Point(140, 319);
            btnPdfOptions.Margin = new System.Windows.Forms.Padding(5);
            btnPdfOptions.Name = "btnPdfOptions";
            btnPdfOptions.Size = new System.Drawing.Size(30, 29);
            btnPdfOptions.TabIndex = 60;
            btnPdfOptions.Tooltip = null;
            // 
            // btnPdf
            // 
            btnPdf.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnPdf.Appearance.Options.UseBackColor = true;
            btnPdf.AutoSize = true;
            btnPdf.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnPdf.Caption = "PDF";
            btnPdf.Checked = false;
            btnPdf.Image = null;
            btnPdf.Location = new System.Drawing.Point(5, 292);
            btnPdf.Margin = new System.Windows.Forms.Padding(5);
            btnPdf.Name = "btnPdf";
            btnPdf.Size = new System.Drawing.Size(52, 29);
            btnPdf.TabIndex = 59;
            btnPdf.Tooltip = null;
            // 
            // btnOdtOptions
            // 
            btnOdtOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnOdtOptions.Appearance.Options.UseBackColor = true;
            btnOdtOptions.AutoSize = true;
            btnOdtOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnOdtOptions.Caption = "";
            btnOdtOptions.Checked = false;
            btnOdtOptions.Image = null;
            btnOdtOptions.Location = new System.Drawing.Point(821, 218);
            btnOdtOptions.Margin = new System.Windows.Forms.Padding(5);
            btnOdtOptions.Name = "btnOdtOptions";
            btnOdtOptions.Size = new System.Drawing.Size(30, 29);
            btnOdtOptions.TabIndex = 58;
            btnOdtOptions.Tooltip = null;
            // 
            // btnOdt
            // 
            btnOdt.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnOdt.Appearance.Options.UseBackColor = true;
            btnOdt.AutoSize = true;
            btnOdt.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnOdt.Caption = "ODT";
            btnOdt.Checked = false;
            btnOdt.Image = null;
            btnOdt.Location = new System.Drawing.Point(684, 192);
            btnOdt.Margin = new System.Windows.Forms.Padding(5);
            btnOdt.Name = "btnOdt";
            btnOdt.Size = new System.Drawing.Size(55, 29);
            btnOdt.TabIndex = 57;
            btnOdt.Tooltip = null;
            // 
            // btnOdsOptions
            // 
            btnOdsOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnOdsOptions.Appearance.Options.UseBackColor = true;
            btnOdsOptions.AutoSize = true;
            btnOdsOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnOdsOptions.Caption = "";
            btnOdsOptions.Checked = false;
            btnOdsOptions.Image = null;
            btnOdsOptions.Location = new System.Drawing.Point(599, 218);
            btnOdsOptions.Margin = new System.Windows.Forms.Padding(5);
            btnOdsOptions.Name = "btnOdsOptions";
            btnOdsOptions.Size = new System.Drawing.Size(30, 29);
            btnOdsOptions.TabIndex = 56;
            btnOdsOptions.Tooltip = null;
            // 
            // btnOds
            // 
            btnOds.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnOds.Appearance.Options.UseBackColor = true;
            btnOds.AutoSize = true;
            btnOds.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnOds.Caption = "ODS";
            btnOds.Checked = false;
            btnOds.Image = null;
            btnOds.Location = new System.Drawing.Point(461, 192);
            btnOds.Margin = new System.Windows.Forms.Padding(5);
            btnOds.Name = "btnOds";
            btnOds.Size = new System.Drawing.Size(55, 29);
            btnOds.TabIndex = 55;
            btnOds.Tooltip = null;
            // 
            // btnExcelOptions
            // 
            btnExcelOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnExcelOptions.Appearance.Options.UseBackColor = true;
            btnExcelOptions.AutoSize = true;
            btnExcelOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnExcelOptions.Caption = "";
            btnExcelOptions.Checked = false;
            btnExcelOptions.Image = null;
            btnExcelOptions.Location = new System.Drawing.Point(175, 218);
            btnExcelOptions.Margin = new System.Windows.Forms.Padding(5);
            btnExcelOptions.Name = "btnExcelOptions";
            btnExcelOptions.Size = new System.Drawing.Size(30, 29);
            btnExcelOptions.TabIndex = 52;
            btnExcelOptions.Tooltip = null;
            // 
            // btnExcel
            // 
            btnExcel.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnExcel.Appearance.Options.UseBackColor = true;
            btnExcel.AutoSize = true;
            btnExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnExcel.Caption = "MS Excel";
            btnExcel.Checked = false;
            btnExcel.Image = null;
            btnExcel.Location = new System.Drawing.Point(5, 192);
            btnExcel.Margin = new System.Windows.Forms.Padding(5);
            btnExcel.Name = "btnExcel";
            btnExcel.Size = new System.Drawing.Size(81, 29);
            btnExcel.TabIndex = 51;
            btnExcel.Tooltip = null;
            // 
            // btnAccessOptions
            // 
            btnAccessOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnAccessOptions.Appearance.Options.UseBackColor = true;
            btnAccessOptions.AutoSize = true;
            btnAccessOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnAccessOptions.Caption = "";
            btnAccessOptions.Checked = false;
            btnAccessOptions.Image = null;
            btnAccessOptions.Location = new System.Drawing.Point(639, 218);
            btnAccessOptions.Margin = new System.Windows.Forms.Padding(5);
            btnAccessOptions.Name = "btnAccessOptions";
            btnAccessOptions.Size = new System.Drawing.Size(30, 29);
            btnAccessOptions.TabIndex = 50;
            btnAccessOptions.Tooltip = null;
            // 
            // btnAccess
            // 
            btnAccess.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnAccess.Appearance.Options.UseBackColor = true;
            btnAccess.AutoSize = true;
            btnAccess.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnAccess.Caption = "MS Access";
            btnAccess.Checked = false;
            btnAccess.Image = null;
            btnAccess.Location = new System.Drawing.Point(461, 192);
            btnAccess.Margin = new System.Windows.Forms.Padding(5);
            btnAccess.Name = "btnAccess";
            btnAccess.Size = new System.Drawing.Size(91, 29);
            btnAccess.TabIndex = 49;
            btnAccess.Tooltip = null;
            // 
            // btnJsonOptions
            // 
            btnJsonOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnJsonOptions.Appearance.Options.UseBackColor = true;
            btnJsonOptions.AutoSize = true;
            btnJsonOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnJsonOptions.Caption = "";
            btnJsonOptions.Checked = false;
            btnJsonOptions.Image = null;
            btnJsonOptions.Location = new System.Drawing.Point(830, 118);
            btnJsonOptions.Margin = new System.Windows.Forms.Padding(5);
            btnJsonOptions.Name = "btnJsonOptions";
            btnJsonOptions.Size = new System.Drawing.Size(30, 29);
            btnJsonOptions.TabIndex = 48;
            btnJsonOptions.Tooltip = null;
            // 
            // btnJson
            // 
            btnJson.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnJson.Appearance.Options.UseBackColor = true;
            btnJson.AutoSize = true;
            btnJson.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnJson.Caption = "JSON";
            btnJson.Checked = false;
            btnJson.Image = null;
            btnJson.Location = new System.Drawing.Point(686, 92);
            btnJson.Margin = new System.Windows.Forms.Padding(5);
            btnJson.Name = "btnJson";
            btnJson.Size = new System.Drawing.Size(60, 29);
            btnJson.TabIndex = 47;
            btnJson.Tooltip = null;
            // 
            // btnHtmlOptions
            // 
            btnHtmlOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnHtmlOptions.Appearance.Options.UseBackColor = true;
            btnHtmlOptions.AutoSize = true;
            btnHtmlOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnHtmlOptions.Caption = "";
            btnHtmlOptions.Checked = false;
            btnHtmlOptions.Image = null;
            btnHtmlOptions.Location = new System.Drawing.Point(609, 118);
            btnHtmlOptions.Margin = new System.Windows.Forms.Padding(5);
            btnHtmlOptions.Name = "btnHtmlOptions";
            btnHtmlOptions.Size = new System.Drawing.Size(30, 29);
            btnHtmlOptions.TabIndex = 46;
            btnHtmlOptions.Tooltip = null;
            // 
            // btnHtml
            // 
            btnHtml.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnHtml.Appearance.Options.UseBackColor = true;
            btnHtml.AutoSize = true;
            btnHtml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnHtml.Caption = "HTML";
            btnHtml.Checked = false;
            btnHtml.Image = null;
            btnHtml.Location = new System.Drawing.Point(461, 92);
            btnHtml.Margin = new System.Windows.Forms.Padding(5);
            btnHtml.Name = "btnHtml";
            btnHtml.Size = new System.Drawing.Size(62, 29);
            btnHtml.TabIndex = 45;
            btnHtml.Tooltip = null;
            // 
            // btnDbfOptions
            // 
            btnDbfOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnDbfOptions.Appearance.Options.UseBackColor = true;
            btnDbfOptions.AutoSize = true;
            btnDbfOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnDbfOptions.Caption = "";
            btnDbfOptions.Checked = false;
            btnDbfOptions.Image = null;
            btnDbfOptions.Location = new System.Drawing.Point(824, 118);
            btnDbfOptions.Margin = new System.Windows.Forms.Padding(5);
            btnDbfOptions.Name = "btnDbfOptions";
            btnDbfOptions.Size = new System.Drawing.Size(30, 29);
            btnDbfOptions.TabIndex = 44;
            btnDbfOptions.Tooltip = null;
            // 
            // btnDbf
            // 
            btnDbf.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnDbf.Appearance.Options.UseBackColor = true;
            btnDbf.AutoSize = true;
            btnDbf.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnDbf.Caption = "DBF";
            btnDbf.Checked = false;
            btnDbf.Image = null;
            btnDbf.Location = new System.Drawing.Point(686, 92);
            btnDbf.Margin = new System.Windows.Forms.Padding(5);
            btnDbf.Name = "btnDbf";
            btnDbf.Size = new System.Drawing.Size(52, 29);
            btnDbf.TabIndex = 43;
            btnDbf.Tooltip = null;
            // 
            // btnDatabaseOptions
            // 
            btnDatabaseOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnDatabaseOptions.Appearance.Options.UseBackColor = true;
            btnDatabaseOptions.AutoSize = true;
            btnDatabaseOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnDatabaseOptions.Caption = "";
            btnDatabaseOptions.Checked = false;
            btnDatabaseOptions.Image = null;
            btnDatabaseOptions.Location = new System.Drawing.Point(412, 118);
            btnDatabaseOptions.Margin = new System.Windows.Forms.Padding(5);
            btnDatabaseOptions.Name = "btnDatabaseOptions";
            btnDatabaseOptions.Size = new System.Drawing.Size(30, 29);
            btnDatabaseOptions.TabIndex = 42;
            btnDatabaseOptions.Tooltip = null;
            // 
            // btnDatabase
            // 
            btnDatabase.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnDatabase.Appearance.Options.UseBackColor = true;
            btnDatabase.AutoSize = true;
            btnDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnDatabase.Caption = "Database";
            btnDatabase.Checked = false;
            btnDatabase.Image = null;
            btnDatabase.Location = new System.Drawing.Point(236, 92);
            btnDatabase.Margin = new System.Windows.Forms.Padding(5);
            btnDatabase.Name = "btnDatabase";
            btnDatabase.Size = new System.Drawing.Size(83, 29);
            btnDatabase.TabIndex = 41;
            btnDatabase.Tooltip = null;
            // 
            // btnCsvOptions
            // 
            btnCsvOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnCsvOptions.Appearance.Options.UseBackColor = true;
            btnCsvOptions.AutoSize = true;
            btnCsvOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnCsvOptions.Caption = "";
            btnCsvOptions.Checked = false;
            btnCsvOptions.Image = null;
            btnCsvOptions.Location = new System.Drawing.Point(140, 118);
            btnCsvOptions.Margin = new System.Windows.Forms.Padding(5);
            btnCsvOptions.Name = "btnCsvOptions";
            btnCsvOptions.Size = new System.Drawing.Size(30, 29);
            btnCsvOptions.TabIndex = 40;
            btnCsvOptions.Tooltip = null;
            // 
            // btnCsv
            // 
            btnCsv.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnCsv.Appearance.Options.UseBackColor = true;
            btnCsv.AutoSize = true;
            btnCsv.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnCsv.Caption = "CSV";
            btnCsv.Checked = false;
            btnCsv.Image = null;
            btnCsv.Location = new System.Drawing.Point(4, 92);
            btnCsv.Margin = new System.Windows.Forms.Padding(5);
            btnCsv.Name = "btnCsv";
            btnCsv.Size = new System.Drawing.Size(54, 29);
            btnCsv.TabIndex = 39;
            btnCsv.Tooltip = null;
            // 
            // btnBlobOptions
            // 
            btnBlobOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnBlobOptions.Appearance.Options.UseBackColor = true;
            btnBlobOptions.AutoSize = true;
            btnBlobOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnBlobOptions.Caption = "";
            btnBlobOptions.Checked = false;
            btnBlobOptions.Image = null;
            btnBlobOptions.Location = new System.Drawing.Point(152, 118);
            btnBlobOptions.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            btnBlobOptions.LookAndFeel.UseDefaultLookAndFeel = false;
            btnBlobOptions.Margin = new System.Windows.Forms.Padding(5);
            btnBlobOptions.Name = "btnBlobOptions";
            btnBlobOptions.Size = new System.Drawing.Size(30, 29);
            btnBlobOptions.TabIndex = 38;
            btnBlobOptions.Tooltip = null;
            // 
            // btnBlob
            // 
            btnBlob.Appearance.BackColor = System.Drawing.Color.Transparent;
            btnBlob.Appearance.Options.UseBackColor = true;
            btnBlob.AutoSize = true;
            btnBlob.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btnBlob.Caption = "BLOB";
            btnBlob.Checked = false;
            btnBlob.Image = null;
            btnBlob.Location = new System.Drawing.Point(4, 92);
            btnBlob.Margin = new System.Windows.Forms.Padding(5);
            btnBlob.Name = "btnBlob";
            btnBlob.Size = new System.Drawing.Size(59, 29);
            btnBlob.TabIndex = 37;
            btnBlob.Tooltip = null;
            // 
            // groupTitle1
            // 
            groupTitle1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupTitle1.BottomSpacing = false;
            groupTitle1.Image = null;
            groupTitle1.Location = new System.Drawing.Point(14, 14);
            groupTitle1.Margin = new System.Windows.Forms.Padding(5);
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Size = new System.Drawing.Size(155, 31);
            groupTitle1.TabIndex = 4;
            groupTitle1.Title = "Select output type";
            groupTitle1.TopSpacing = false;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1, emptySpaceItem7, layoutControlItem34, emptySpaceItem1, layoutControlItem2, emptySpaceItem2 });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(1162, 705);
            Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = groupTitle1;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.MaxSize = new System.Drawing.Size(0, 35);
            layoutControlItem1.MinSize = new System.Drawing.Size(159, 35);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(159, 35);
            layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // emptySpaceItem7
            // 
            emptySpaceItem7.AllowHotTrack = false;
            emptySpaceItem7.Location = new System.Drawing.Point(0, 608);
            emptySpaceItem7.Name = "emptySpaceItem7";
            emptySpaceItem7.Size = new System.Drawing.Size(1138, 73);
            emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem34
            // 
            layoutControlItem34.Control = panelControl1;
            layoutControlItem34.Location = new System.Drawing.Point(0, 64);
            layoutControlItem34.Name = "layoutControlItem34";
            layoutControlItem34.Size = new System.Drawing.Size(1138, 544);
            layoutControlItem34.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem34.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(0, 35);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(1138, 29);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = infoTipControl1;
            layoutControlItem2.Location = new System.Drawing.Point(159, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(1, 2, 2, 2);
            layoutControlItem2.Size = new System.Drawing.Size(489, 35);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(648, 0);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(490, 35);
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // SelectExportFileFormatControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(layoutControl1);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "SelectExportFileFormatControl";
            Size = new System.Drawing.Size(1162, 705);
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
