namespace SelsaRen.Pump.UI.Forms
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SelsaRen.Common.Db;
    using SelsaRen.Common.UI.Controls;
    using SelsaRen.Common.UI.Forms;
    using Core;
    using Core.ImportType;
    using Properties;

    /// <summary>
    /// The dialog that adds an input source to the import: a file of a supported type, or a live SQL Server database
    /// (which must be reachable); the choice is in <see cref="ImportInfo"/>.
    /// </summary>
    /// <seealso cref="DevExpress.XtraEditors.XtraForm" />
    public class AddImportSource : XtraForm
    {
        #region fields

        /// <summary>
        /// The key of the live source in <see cref="CoreHelper.ImportFileHelper"/>; the other keys are file extensions
        /// </summary>
        private const string LIVE_SOURCE_KEY = "db";

        private readonly RadioButton m_fileSource;
        private readonly RadioButton m_liveSource;
        private readonly TextEdit m_file;
        private readonly SimpleButton m_browse;
        private readonly SqlServerDatasourceEditor m_database;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public AddImportSource()
        {
            Text = "Add input source";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 340);

            m_fileSource = new RadioButton { Text = "File", AutoSize = true, Checked = true };
            m_liveSource = new RadioButton { Text = "SQL Server database", AutoSize = true };
            m_file = new TextEdit { Dock = DockStyle.Fill };
            m_browse = new SimpleButton { Text = "...", Size = new Size(30, 22) };
            m_database = new SqlServerDatasourceEditor
            {
                ServerName = "(local)",
                ServerFieldEnabled = true,
                AuthenticationFieldEnabled = true,
                DatabaseFieldEnabled = true,
                Dock = DockStyle.Fill
            };
            var ok = new SimpleButton { Text = GuiStrings.OkCaption, Size = new Size(80, 26) };
            var cancel = new SimpleButton { Text = GuiStrings.Cancel, Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 5, Dock = DockStyle.Fill, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(m_fileSource, 0, 0);
            layout.Controls.Add(m_file, 0, 1);
            layout.Controls.Add(m_browse, 1, 1);
            layout.Controls.Add(m_liveSource, 0, 2);
            layout.Controls.Add(m_database, 0, 3);
            layout.SetColumnSpan(m_database, 2);
            layout.Controls.Add(buttons, 0, 4);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);

            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (sender, args) => Accept();
            m_browse.Click += (sender, args) => BrowseFile();
            m_fileSource.CheckedChanged += (sender, args) => UpdateEnabled();
            UpdateEnabled();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the chosen source: an <see cref="ImportFileType"/> or an <see cref="ImportLiveType"/>;
        /// <c>null</c> until the dialog was closed with OK.
        /// </summary>
        public IImportType ImportInfo { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// Checks the chosen source and closes the dialog with OK if it can be used.
        /// </summary>
        private void Accept()
        {
            ImportInfo = m_fileSource.Checked ? CreateFileSource() : CreateLiveSource();
            if (ImportInfo != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Shows the file dialog with the file types the import reads.
        /// </summary>
        private void BrowseFile()
        {
            var extensions = FileExtensions();
            string filter = "Input files|" + string.Join(";", extensions.Select(ext => "*." + ext)) + "|"
                            + string.Join("|", extensions.Select(ext => ext.ToUpperInvariant() + " files (*." + ext + ")|*." + ext));
            using (var dialog = new OpenFileDialog { Filter = filter, FileName = m_file.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_file.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Returns the file source, or <c>null</c> after telling why the file cannot be used.
        /// </summary>
        private IImportType CreateFileSource()
        {
            string path = m_file.Text.Trim();
            if (path.Length == 0)
            {
                MetroMessage.Info(this, GuiStrings.ImportFileNotSelected);
                return null;
            }

            if (!File.Exists(path))
            {
                MetroMessage.Info(this, GuiStrings.NoChosenFile + ": " + path);
                return null;
            }

            // the import window finds the options of a file by its extension, in any case
            if (!FileExtensions().Contains(Path.GetExtension(path).TrimStart('.'), StringComparer.OrdinalIgnoreCase))
            {
                MetroMessage.Info(this, GuiStrings.UNSUPPORTED_IMPORT_FILE_FORMAT);
                return null;
            }

            return new ImportFileType { ImportFilePath = path };
        }

        /// <summary>
        /// Returns the live source, or <c>null</c> after telling why the database cannot be used.
        /// </summary>
        private IImportType CreateLiveSource()
        {
            IDatabaseInfo info = m_database;
            if (string.IsNullOrWhiteSpace(info.ServerName))
            {
                MetroMessage.Info(this, GuiStrings.EmptyServerError);
                return null;
            }

            if (string.IsNullOrWhiteSpace(info.DatabaseName))
            {
                MetroMessage.Info(this, GuiStrings.EmptyDatabaseError);
                return null;
            }

            var database = new Database(info);

            // read before connecting: an open connection no longer shows its password
            string connectionString = database.Connection.ConnectionString;
            try
            {
                Cursor = Cursors.WaitCursor;
                database.Connect();
                database.CloseConnection();
            }
            catch (Exception)
            {
                MetroMessage.Info(this, GuiStrings.ProblemConnectingToDatabases);
                return null;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            return new ImportLiveType
            {
                ServerName = info.ServerName,
                DatabaseName = info.DatabaseName,
                Username = info.TrustedConnection ? string.Empty : info.Login,
                Password = info.TrustedConnection ? string.Empty : info.Password,
                ConnectionString = connectionString
            };
        }

        /// <summary>
        /// Gets the extensions of the file types the import reads.
        /// </summary>
        private static string[] FileExtensions()
        {
            return CoreHelper.ImportFileHelper.Keys.Where(key => key != LIVE_SOURCE_KEY).ToArray();
        }

        /// <summary>
        /// Enables the editors of the chosen kind of source.
        /// </summary>
        private void UpdateEnabled()
        {
            m_file.Enabled = m_browse.Enabled = m_fileSource.Checked;
            m_database.Enabled = !m_fileSource.Checked;
        }

        #endregion
    }
}
