namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Core.DataReader;
    using Engine.Configuration;

    /// <summary>
    /// Options of a live SQL Server source: the table or view to read (listed from the source database)
    /// or a query that reads the rows instead. The connection itself is chosen when the source is added.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportDatabaseOptions : ImportControl
    {
        /// <summary>
        /// Lists the tables and views of the source database
        /// </summary>
        private const string TABLES_QUERY = "SELECT s.name, o.name FROM sys.objects o JOIN sys.schemas s ON s.schema_id = o.schema_id " +
                                            "WHERE o.type IN ('U', 'V') ORDER BY s.name, o.name";

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">Empty: a live source has no file.</param>
        public ImportDatabaseOptions(string importFile)
            : base(importFile)
        {
            var source = new LabelControl();
            AddLoader(() => source.Text = Config.ServerName + "\\" + Config.Database);
            AddRow("Source", source);
            AddChoice("Table", () => Items(ReadTableNames()), () => Config.SourceTable, value => Config.SourceTable = value);
            var query = new TextEdit
            {
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Size = new System.Drawing.Size(320, 90)
            };
            AddTextEditor("Query (instead of the table)", query, () => Config.CustomQuery, value => Config.CustomQuery = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private DatabaseImportConfiguration Config => (DatabaseImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new DatabaseDataReader(Config.SourceTable, Config.ServerName, Config.Database, Config.Username, Config.Password, Config.CustomQuery);
        }

        /// <summary>
        /// Reads the names ([schema].[name]) of the tables and views of the source database; none if it cannot be reached.
        /// </summary>
        private IEnumerable<string> ReadTableNames()
        {
            var names = new List<string>();
            var builder = new SqlConnectionStringBuilder { DataSource = Config.ServerName, InitialCatalog = Config.Database };
            if (string.IsNullOrEmpty(Config.Username))
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = Config.Username;
                builder.Password = Config.Password ?? string.Empty;
            }

            try
            {
                using (var connection = new SqlConnection(builder.ConnectionString))
                using (var command = new SqlCommand(TABLES_QUERY, connection))
                {
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            names.Add(Quote(reader.GetString(0)) + "." + Quote(reader.GetString(1)));
                        }
                    }
                }
            }
            catch (SqlException)
            {
                // an unreachable source shows no tables
            }
            catch (System.InvalidOperationException)
            {
            }

            if (!string.IsNullOrEmpty(Config.SourceTable) && !names.Contains(Config.SourceTable))
            {
                names.Add(Config.SourceTable);
            }
            return names;
        }

        /// <summary>
        /// Quotes a name in brackets.
        /// </summary>
        private static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
