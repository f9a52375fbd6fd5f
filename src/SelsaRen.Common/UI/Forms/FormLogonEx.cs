using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Controls;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// The logon dialog: edits the connection details it is given on its Login tab and, on Connect, writes them
    /// back once the server has accepted them. Its controls are named tabsConnection (a direct child),
    /// tabLogin (in it) and sqlServerDatasourceEditor1 (in that), so that derived dialogs can find them.
    /// </summary>
    public class FormLogonEx : XtraForm
    {
        private readonly IDatabaseInfo m_databaseInfo;
        private readonly TabControl tabsConnection;
        private readonly TabPage tabLogin;
        private readonly SqlServerDatasourceEditor sqlServerDatasourceEditor1;

        /// <summary>Initializes a new instance for the given connection details.</summary>
        /// <param name="databaseInfo">The connection details shown first and written back on Connect.</param>
        public FormLogonEx(IDatabaseInfo databaseInfo)
        {
            m_databaseInfo = databaseInfo;

            Text = "Connect to SQL Server";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(450, 300);

            sqlServerDatasourceEditor1 = new SqlServerDatasourceEditor
            {
                Dock = DockStyle.Fill,
                Name = "sqlServerDatasourceEditor1",
                RememberPasswordVisible = true,
                ShowOptionsLink = true,
                ShowSystemDatabases = true
            };
            CopyDatabaseInfo(databaseInfo, sqlServerDatasourceEditor1);
            tabLogin = new TabPage("Login") { Name = "tabLogin", Padding = new Padding(6) };
            tabLogin.Controls.Add(sqlServerDatasourceEditor1);
            tabsConnection = new TabControl
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Bounds = new Rectangle(12, 12, 426, 238),
                Name = "tabsConnection"
            };
            tabsConnection.TabPages.Add(tabLogin);

            var btnConnect = new SimpleButton
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Bounds = new Rectangle(252, 262, 90, 26),
                Name = "btnConnect",
                Text = "Connect"
            };
            btnConnect.Click += btnConnect_Click;
            var btnCancel = new SimpleButton
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Bounds = new Rectangle(348, 262, 90, 26),
                DialogResult = DialogResult.Cancel,
                Name = "btnCancel",
                Text = "Cancel"
            };
            AcceptButton = btnConnect;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { tabsConnection, btnConnect, btnCancel });
        }

        /// <summary>Connects with the details entered; on success writes them back and closes with OK, otherwise shows why.</summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            var database = new Database(sqlServerDatasourceEditor1);
            try
            {
                database.Connect();
            }
            catch (Exception ex) when (ex is SqlException || ex is InvalidOperationException || ex is ArgumentException)
            {
                MetroMessage.Info(this, ex.Message);
                return;
            }
            finally
            {
                database.CloseConnection();
            }

            CopyDatabaseInfo(sqlServerDatasourceEditor1, m_databaseInfo);
            DialogResult = DialogResult.OK;
        }

        private static void CopyDatabaseInfo(IDatabaseInfo source, IDatabaseInfo target)
        {
            if (source == null || target == null)
            {
                return;
            }

            target.ServerName = source.ServerName;
            target.TrustedConnection = source.TrustedConnection;
            target.Login = source.Login;
            target.Password = source.Password;
            target.DatabaseName = source.DatabaseName;
            target.StoreEncryptedPassword = source.StoreEncryptedPassword;
            target.ExecutionTimeout = source.ExecutionTimeout;
            target.Timeout = source.Timeout;
        }
    }
}
