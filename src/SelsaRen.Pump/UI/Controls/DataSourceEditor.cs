/*
 * Wraps a SQL Server data source editor under a title label and turns the editor's current fields
 * into connection settings, a database object and yes-or-no checks. Nothing is cached, so every
 * call reads the fields as they stand at that moment.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Common.Db;

namespace SelsaRen.Pump.UI.Controls
{
    public class DataSourceEditor : DevExpress.XtraEditors.XtraUserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tlpMain;
        private DevExpress.XtraEditors.LabelControl lblTitle;
        private SelsaRen.Common.UI.Controls.SqlServerDatasourceEditor axSourceEditor;

        public DataSourceEditor()
        {
            InitializeComponent();
            InitializeEvents();

            // Set only after InitializeComponent, because the editor does not exist before it
            // runs.
            axSourceEditor.ServerName = "(local)";
        }

        /// <summary>
        /// Each read builds a new Database from the editor's current fields.
        /// </summary>
        public SelsaRen.Common.Db.Database Db => new SelsaRen.Common.Db.Database(axSourceEditor);

        /// <summary>
        /// IntegratedSecurity is derived from the password alone: Login "sa" with an empty Password
        /// gives IntegratedSecurity true.
        /// </summary>
        public ConnectionSettings ConnectionConfigurationSettings() =>
            new ConnectionSettings()
            {
                ServerName = axSourceEditor.ServerName,
                InitialCatalog = axSourceEditor.DatabaseName,
                UserId = axSourceEditor.Login,
                Password = axSourceEditor.Password,
                IntegratedSecurity = string.IsNullOrEmpty(axSourceEditor.Password)
            };

        public bool ValidateServerName() => !string.IsNullOrEmpty(axSourceEditor.ServerName);
        public bool ValidateDatabaseName() => !string.IsNullOrEmpty(axSourceEditor.DatabaseName);

        private void InitializeEvents()
        {
        }

        public bool SourceHasTables()
        {
            DatabaseConnector dbConnector = new DatabaseConnector(ConnectionConfigurationSettings().ConnectionConfiguration);
            // True when the source lists at least one table.
            return dbConnector.Tables.Any();
        }

        /// <summary>
        /// Any exception from Connect becomes a false result carrying its message. On success
        /// errorMessage is the empty string.
        /// </summary>
        public bool CheckConnection(out string errorMessage)
        {
            try
            {
                new SelsaRen.Common.Db.Database(axSourceEditor).Connect();
            }
            catch(Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null test matters here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tlpMain = new TableLayoutPanel();
            this.lblTitle = new DevExpress.XtraEditors.LabelControl();
            this.axSourceEditor = new SelsaRen.Common.UI.Controls.SqlServerDatasourceEditor();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new ColumnStyle());
            this.tlpMain.Controls.Add(this.lblTitle, 0, 0);
            this.tlpMain.Controls.Add(this.axSourceEditor, 0, 1);
            this.tlpMain.Dock = DockStyle.Fill;
            this.tlpMain.Location = new Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new RowStyle());
            this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpMain.Size = new Size(506, 204);
            this.tlpMain.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.Appearance.Font = new Font("Tahoma", 11.25F);
            this.lblTitle.Appearance.Options.UseFont = true;
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.Margin = new Padding(0, 0, 2, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(91, 18);
            this.lblTitle.TabIndex = 100;
            this.lblTitle.Text = "Connect to SQL Server";
            // 
            // axSourceEditor
            // 
            this.axSourceEditor.AuthenticationFieldEnabled = true;
            this.axSourceEditor.AzureAuthenticationEnabled = true;
            this.axSourceEditor.BackupFiles = new string[0];
            this.axSourceEditor.DatabaseFieldEnabled = true;
            this.axSourceEditor.Dock = DockStyle.Left;
            this.axSourceEditor.ExecutionTimeout = 7200;
            this.axSourceEditor.IsServerOnly = false;
            this.axSourceEditor.Location = new Point(3, 28);
            this.axSourceEditor.MvoCheck = true;
            this.axSourceEditor.Name = "axSourceEditor";
            this.axSourceEditor.RememberPasswordVisible = true;
            this.axSourceEditor.ServerFieldEnabled = true;
            this.axSourceEditor.ShowBrowseLink = true;
            this.axSourceEditor.ShowOptionsLink = true;
            this.axSourceEditor.ShowSystemDatabases = true;
            this.axSourceEditor.Size = new Size(409, 173);
            this.axSourceEditor.SnapshotFilename = "";
            this.axSourceEditor.TabIndex = 1;
            this.axSourceEditor.Timeout = 15u;
            // 
            // DataSourceEditor
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tlpMain);
            this.Margin = new Padding(0);
            this.Name = "DataSourceEditor";
            this.Size = new Size(506, 204);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
