using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.UI.Controls
{
    /// <summary>
    /// Edits the connection to a SQL Server database: the server, the authentication (Windows or a SQL Server
    /// login and password), the database (its list is read from the server when it drops down) and, behind the
    /// Options link, the timeouts. The fields are direct children named cmbServers, cmbAuthentication,
    /// txtLogin, txtPassword, chkRememberPassword, cmbDatabase, spnTimeout and spnExecutionTimeout.
    /// </summary>
    public class SqlServerDatasourceEditor : UserControl, IDatabaseInfo
    {
        private const int ROW_HEIGHT = 27;
        private const int FIELD_LEFT = 130;
        private const int WINDOWS_AUTHENTICATION = 0;
        private const int SQL_SERVER_AUTHENTICATION = 1;

        /// <summary>The first database id of a user database; the ids below are the system databases.</summary>
        private const int FIRST_USER_DATABASE_ID = 5;

        private readonly Label lblServer;
        private readonly ComboBox cmbServers;
        private readonly Label lblAuthentication;
        private readonly ComboBox cmbAuthentication;
        private readonly Label lblLogin;
        private readonly TextBox txtLogin;
        private readonly Label lblPassword;
        private readonly TextBox txtPassword;
        private readonly CheckBox chkRememberPassword;
        private readonly LinkLabel lnkOptions;
        private readonly Label lblDatabase;
        private readonly ComboBox cmbDatabase;
        private readonly Label lblTimeout;
        private readonly NumericUpDown spnTimeout;
        private readonly Label lblExecutionTimeout;
        private readonly NumericUpDown spnExecutionTimeout;

        private bool m_isServerOnly;
        private bool m_rememberPasswordVisible;
        private bool m_showOptionsLink;
        private bool m_optionsShown;
        private bool m_showSystemDatabases;
        private bool m_serversBrowsed;

        /// <summary>The connection (server, login, system databases or not) the database list was read for.</summary>
        private string m_databasesListedFor;

        /// <summary>Initializes a new instance; Windows authentication is chosen on Windows, a SQL Server login elsewhere.</summary>
        public SqlServerDatasourceEditor()
        {
            AutoScroll = true;
            Size = new Size(409, 173);

            lblServer = AddLabel("lblServer", "Server:");
            cmbServers = AddField(new ComboBox(), "cmbServers");
            cmbServers.Items.Add("(local)");
            cmbServers.DropDown += cmbServers_DropDown;
            lblAuthentication = AddLabel("lblAuthentication", "Authentication:");
            cmbAuthentication = AddField(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "cmbAuthentication");
            cmbAuthentication.Items.AddRange(new object[] { "Windows authentication", "SQL Server authentication" });
            cmbAuthentication.SelectedIndexChanged += (sender, e) => txtLogin.Enabled = txtPassword.Enabled = !TrustedConnection;
            lblLogin = AddLabel("lblLogin", "Login:");
            txtLogin = AddField(new TextBox(), "txtLogin");
            lblPassword = AddLabel("lblPassword", "Password:");
            txtPassword = AddField(new TextBox { UseSystemPasswordChar = true }, "txtPassword");
            chkRememberPassword = AddField(new CheckBox { Text = "Remember password" }, "chkRememberPassword");
            chkRememberPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            chkRememberPassword.Width = 160;
            lnkOptions = new LinkLabel { Anchor = AnchorStyles.Top | AnchorStyles.Right, Name = "lnkOptions", Text = "Options >>" };
            lnkOptions.Bounds = new Rectangle(Width - lnkOptions.PreferredWidth - 6, 0, lnkOptions.PreferredWidth, 20);
            lnkOptions.LinkClicked += (sender, e) => ShowOptions(!m_optionsShown);
            Controls.Add(lnkOptions);
            lblDatabase = AddLabel("lblDatabase", "Database:");
            cmbDatabase = AddField(new ComboBox(), "cmbDatabase");
            cmbDatabase.DropDown += cmbDatabase_DropDown;
            lblTimeout = AddLabel("lblTimeout", "Login timeout (s):");
            spnTimeout = AddField(new NumericUpDown { Maximum = 3600, Value = 15 }, "spnTimeout");
            lblExecutionTimeout = AddLabel("lblExecutionTimeout", "Query timeout (s):");
            spnExecutionTimeout = AddField(new NumericUpDown { Maximum = int.MaxValue }, "spnExecutionTimeout");

            TrustedConnection = Environment.OSVersion.Platform == PlatformID.Win32NT;
            LayoutFields();
        }

        /// <summary>Gets or sets the server (instance) name.</summary>
        public string ServerName
        {
            get { return cmbServers.Text.Trim(); }
            set { cmbServers.Text = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the database name; empty for the login's default database.</summary>
        public string DatabaseName
        {
            get { return cmbDatabase.Text.Trim(); }
            set { cmbDatabase.Text = value ?? string.Empty; }
        }

        /// <summary>Gets or sets whether Windows authentication is chosen.</summary>
        public bool TrustedConnection
        {
            get { return cmbAuthentication.SelectedIndex == WINDOWS_AUTHENTICATION; }
            set { cmbAuthentication.SelectedIndex = value ? WINDOWS_AUTHENTICATION : SQL_SERVER_AUTHENTICATION; }
        }

        /// <summary>Gets or sets the SQL Server login; it reads empty under Windows authentication.</summary>
        public string Login
        {
            get { return TrustedConnection ? string.Empty : txtLogin.Text.Trim(); }
            set { txtLogin.Text = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the password of the login; it reads empty under Windows authentication.</summary>
        public string Password
        {
            get { return TrustedConnection ? string.Empty : txtPassword.Text; }
            set { txtPassword.Text = value ?? string.Empty; }
        }

        /// <summary>Gets or sets whether the password is to be remembered (the check box).</summary>
        public bool StoreEncryptedPassword
        {
            get { return chkRememberPassword.Checked; }
            set { chkRememberPassword.Checked = value; }
        }

        /// <summary>Gets or sets the timeout of the commands, in seconds (0 = no limit).</summary>
        public int ExecutionTimeout
        {
            get { return (int)spnExecutionTimeout.Value; }
            set { spnExecutionTimeout.Value = Math.Max(0, value); }
        }

        /// <summary>Gets or sets the timeout of the connection, in seconds.</summary>
        public uint Timeout
        {
            get { return (uint)spnTimeout.Value; }
            set { spnTimeout.Value = Math.Min(value, spnTimeout.Maximum); }
        }

        /// <summary>Gets or sets whether the server can be edited.</summary>
        public bool ServerFieldEnabled
        {
            get { return cmbServers.Enabled; }
            set { cmbServers.Enabled = value; }
        }

        /// <summary>Gets or sets whether the authentication can be chosen.</summary>
        public bool AuthenticationFieldEnabled
        {
            get { return cmbAuthentication.Enabled; }
            set { cmbAuthentication.Enabled = value; }
        }

        /// <summary>Gets or sets whether the database can be edited.</summary>
        public bool DatabaseFieldEnabled
        {
            get { return cmbDatabase.Enabled; }
            set { cmbDatabase.Enabled = value; }
        }

        /// <summary>Gets or sets whether only the server is asked for (the database field is hidden).</summary>
        public bool IsServerOnly
        {
            get { return m_isServerOnly; }
            set { m_isServerOnly = value; LayoutFields(); }
        }

        /// <summary>Gets or sets whether the Remember password check box is shown.</summary>
        public bool RememberPasswordVisible
        {
            get { return m_rememberPasswordVisible; }
            set { m_rememberPasswordVisible = value; LayoutFields(); }
        }

        /// <summary>Gets or sets whether the Options link, which shows the timeouts, is shown.</summary>
        public bool ShowOptionsLink
        {
            get { return m_showOptionsLink; }
            set { m_showOptionsLink = value; LayoutFields(); }
        }

        /// <summary>Gets or sets whether the server list also offers the SQL Server instances found on the network.</summary>
        public bool ShowBrowseLink { get; set; }

        /// <summary>Gets or sets whether the database list includes the system databases.</summary>
        public bool ShowSystemDatabases
        {
            get { return m_showSystemDatabases; }
            set { m_showSystemDatabases = value; m_databasesListedFor = null; }
        }

        /// <summary>
        /// Gets or sets whether Azure Active Directory authentication may be offered. The connection details
        /// (<see cref="IDatabaseInfo"/>) have no place for it, so only Windows and SQL Server logins are offered.
        /// </summary>
        public bool AzureAuthenticationEnabled { get; set; }

        /// <summary>Gets or sets the backup files offered as a source; this editor connects to live databases only.</summary>
        public string[] BackupFiles { get; set; } = new string[0];

        /// <summary>Gets or sets the snapshot file offered as a source; this editor connects to live databases only.</summary>
        public string SnapshotFilename { get; set; } = string.Empty;

        /// <summary>Gets or sets whether the server's version is checked against the product's; kept for the callers.</summary>
        public bool MvoCheck { get; set; }

        private Label AddLabel(string name, string text)
        {
            var label = new Label { AutoEllipsis = true, Bounds = new Rectangle(3, 0, FIELD_LEFT - 8, 20), Name = name, Text = text };
            Controls.Add(label);
            return label;
        }

        private T AddField<T>(T field, string name) where T : Control
        {
            field.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            field.Bounds = new Rectangle(FIELD_LEFT, 0, Width - FIELD_LEFT - 6, 21);
            field.Name = name;
            Controls.Add(field);
            return field;
        }

        /// <summary>Places the shown rows one below the other.</summary>
        private void LayoutFields()
        {
            var y = 3;
            PlaceRow(ref y, true, lblServer, cmbServers);
            PlaceRow(ref y, true, lblAuthentication, cmbAuthentication);
            PlaceRow(ref y, true, lblLogin, txtLogin);
            PlaceRow(ref y, true, lblPassword, txtPassword);
            PlaceRow(ref y, m_rememberPasswordVisible || m_showOptionsLink, chkRememberPassword, lnkOptions);
            chkRememberPassword.Visible = m_rememberPasswordVisible;
            lnkOptions.Visible = m_showOptionsLink;
            PlaceRow(ref y, !m_isServerOnly, lblDatabase, cmbDatabase);
            PlaceRow(ref y, m_optionsShown, lblTimeout, spnTimeout);
            PlaceRow(ref y, m_optionsShown, lblExecutionTimeout, spnExecutionTimeout);
        }

        private static void PlaceRow(ref int y, bool visible, Control first, Control second)
        {
            first.Visible = second.Visible = visible;
            if (visible)
            {
                first.Top = y + (first is Label ? 3 : 0);
                second.Top = y + (second is Label ? 3 : 0);
                y += ROW_HEIGHT;
            }
        }

        private void ShowOptions(bool show)
        {
            m_optionsShown = show;
            lnkOptions.Text = show ? "Options <<" : "Options >>";
            LayoutFields();
        }

        /// <summary>Adds the SQL Server instances found on the network to the server list, once.</summary>
        private void cmbServers_DropDown(object sender, EventArgs e)
        {
            if (!ShowBrowseLink || m_serversBrowsed)
            {
                return;
            }

            m_serversBrowsed = true;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
                {
                    var instance = row["InstanceName"] as string;
                    var server = row["ServerName"] + (string.IsNullOrEmpty(instance) ? string.Empty : "\\" + instance);
                    if (!cmbServers.Items.Contains(server))
                    {
                        cmbServers.Items.Add(server);
                    }
                }
            }
            catch (Exception ex) when (ex is NotImplementedException || ex is PlatformNotSupportedException || ex is InvalidOperationException)
            {
                // no browsing here: the list keeps the servers typed or known
            }
        }

        /// <summary>Lists the server's databases when the list drops down, if the connection changed since the last time.</summary>
        private void cmbDatabase_DropDown(object sender, EventArgs e)
        {
            var connection = string.Join("|", ServerName, TrustedConnection, Login, Password, m_showSystemDatabases);
            if (connection == m_databasesListedFor)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var names = ReadDatabaseNames();
                var text = cmbDatabase.Text;
                cmbDatabase.Items.Clear();
                cmbDatabase.Items.AddRange(names.ToArray());
                cmbDatabase.Text = text;
                m_databasesListedFor = connection;
            }
            catch (Exception ex) when (ex is SqlException || ex is InvalidOperationException || ex is ArgumentException)
            {
                MetroMessage.Info(FindForm(), ex.Message);
            }
        }

        private List<string> ReadDatabaseNames()
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = ServerName,
                IntegratedSecurity = TrustedConnection,
                ConnectTimeout = (int)Math.Max(Timeout, 1)
            };
            if (!TrustedConnection)
            {
                builder.UserID = Login;
                builder.Password = Password;
            }

            var query = "SELECT name FROM sys.databases"
                + (m_showSystemDatabases ? string.Empty : " WHERE database_id >= " + FIRST_USER_DATABASE_ID)
                + " ORDER BY name";
            var names = new List<string>();
            using (var connection = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand(query, connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
            }

            return names;
        }
    }
}
