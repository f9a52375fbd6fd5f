using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.Core.Helpers;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.Properties;


namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// This class implements the IErrorHandler interface
    /// </summary>
    public sealed class ErrorHandler : IErrorHandler
    {
        #region Filds

        private readonly Form m_mainForm;
        /// <summary>
        /// Read once when the handler is constructed. MainForm.Instance must already exist, and a
        /// project opened later is not seen by this handler.
        /// </summary>
        private PumpProject m_project = MainForm.Instance.Project;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorHandler"/> class.
        /// </summary>
        /// <param name="mainForm">The main form.</param>
        public ErrorHandler(Form mainForm)
        {
            m_mainForm = mainForm;

            // The error list is created once and collects entries from every check. Nothing in
            // this class clears it.
            PumpErrors = new List<PumpError>();
        }

        #endregion

        #region IErrorHandler members

        /// <summary>
        /// Gets or sets a value indicating whether [abort on first error].
        /// </summary>
        /// <value><c>true</c> if [abort on first error]; otherwise, <c>false</c>.</value>
        public bool AbortOnFirstError
        {
            get; set;
        }

        /// <summary>
        /// Gets the default button.
        /// </summary>
        /// <value>The default button.</value>
        private MessageBoxDefaultButton DefaultButton
        {
            get
            {
                // Any PromptUserAction other than the default makes the second button the default
                // in the prompt.
                if (PromptUserAction != default(ErrorAction))
                    return MessageBoxDefaultButton.Button2;

                return MessageBoxDefaultButton.Button1;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore any error].
        /// </summary>
        /// <value><c>true</c> if [ignore any error]; otherwise, <c>false</c>.</value>
        public bool IgnoreAnyError
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the prompt user action.
        /// </summary>
        /// <value>The prompt user action.</value>
        public ErrorAction PromptUserAction
        {
            get; set;
        }

        /// <summary>
        /// Gets the list of pump errors.
        /// </summary>
        /// <value>The pump errors.</value>
        public List<PumpError> PumpErrors
        {
            get;
        }

        /// <summary>
        /// Method asks user if the error should be ignored
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <returns>True if the process should be continued while False if process should be terminated</returns>
        public bool ContinueOnError(string errorMessage)
        {
            // IgnoreAnyError takes precedence over AbortOnFirstError. Abort shows the error
            // without asking and stops.
            if (IgnoreAnyError)
                return true;

            if (AbortOnFirstError)
            {
                MessageBoxHelper.ShowError(m_mainForm, errorMessage);
                return false;
            }

            var message = errorMessage + " " + GuiStrings.AskToContinueProcessing;

            // Only a Yes answer continues; any other dialog result stops the process.
            return MessageBoxHelper.ShowErrorPrompt(m_mainForm, message, DefaultButton) == DialogResult.Yes;
        }

        /// <summary>
        /// Checks for warnings on export action
        /// </summary>
        public void CheckForWarningsExport()
        {
            CheckIfTablesExistsExport();
        }

        /// <summary>
        /// Checks for warnings on import action
        /// </summary>
        public void CheckForWarningsImport()
        {
            foreach (ImportConfiguration configuration in m_project.ProjectConfig.ImportExecution)
            {
                // Null mappings produce one medium-severity error and skip the remaining checks
                // for this configuration. An empty mapping list still runs them.
                var mappedColumns = configuration.ColumnMappings?.Select(col => col.TargetColumnName).ToList();
                if (mappedColumns == null)
                {
                    var pumpError = new PumpError()
                    {
                        ObjectName = configuration.TargetTableName,
                        Description = string.Format(Properties.GuiStrings.NO_MAPPED_COLUMNS, configuration.TargetTableName),
                        Severity = Severity.Medium
                    };
                    PumpErrors.Add(pumpError);
                    continue;
                }
                // Non-nullable columns include key columns. NotNullColumnsMapped leaves key
                // columns to PrimaryKeyMapped.
                var notNullColumns = configuration.TargetTable.Columns.Where(column => !column.BaseColumn.IsNullable).ToList();
                // Only the first key column is checked, so further columns of a composite key are
                // not tested for mapping.
                var primaryKeyColumn = configuration.TargetTable.Columns.FirstOrDefault(x => x.IsPrimaryKey);

                CheckForPrimaryKey(configuration);
                PrimaryKeyMapped(configuration, primaryKeyColumn, mappedColumns);
                NotNullColumnsMapped(mappedColumns, notNullColumns);
            }
        }

        /// <summary>
        /// Checks if current table has primary key.
        /// </summary>
        /// <param name="config">Configuration</param>
        private void CheckForPrimaryKey(ImportConfiguration config)
        {
            // Only Append, Update and AppendOrUpdate require a primary key. Other modes are not
            // checked here.
            if (config.Mode != ImportMode.Append && config.Mode != ImportMode.Update && config.Mode != ImportMode.AppendOrUpdate)
            {
                return;
            }

            var pk = config.TargetTable.Columns.Any(x => x.IsPrimaryKey);
            if (pk)
            {
                return;
            }

            var pumpError = new PumpError()
            {
                ObjectName = config.TargetTableName,
                Description = config.TargetTableName + " does not have primary key",
                Severity = Severity.High
            };
            PumpErrors.Add(pumpError);
        }

        /// <summary>
        /// Checks if tables are still avilable for export
        /// </summary>
        private void CheckIfTablesExistsExport()
        {
            var databaseTables = m_project.DatabaseConnector.Tables;
            var exportTables = m_project.ExportConfiguration.ExportTables;

            var allComparingTables = new List<string>();
            foreach (var dbTable in databaseTables)
            {
                // Tables are matched by FullName with ordinal string comparison, so a difference
                // in case reports the table as missing.
                allComparingTables.Add(dbTable.FullName);
            }
            foreach (var table in exportTables)
            {
                if (!allComparingTables.Contains(table.FullName))
                {
                    var pumpError = new PumpError()
                    {
                        ObjectName = table.FullName,
                        Description = string.Format(GuiStrings.TableIsNoLongerInDatabase, table.FullName),
                        Severity = Severity.High
                    };

                    PumpErrors.Add(pumpError);
                }
            }
        }

        /// <summary>
        /// Checks if not null columns has be mapped
        /// </summary>
        /// <param name="mappedColumns">Mapped Columns</param>
        /// <param name="notNullColumns">Not Null Columns</param>
        void NotNullColumnsMapped(ICollection<string> mappedColumns, IReadOnlyCollection<IColumnInfo> notNullColumns)
        {
            if (notNullColumns == null)
                return;

            foreach (var column in notNullColumns)
            {
                // Key columns are skipped here so an unmapped key is reported once, by
                // PrimaryKeyMapped.
                if (!mappedColumns.Contains(column.Name) && !column.IsPrimaryKey)
                {
                    var pumpError = new PumpError()
                    {
                        ObjectName = column.BaseColumn.Parent.QualifiedName,
                        Description = string.Format(GuiStrings.NotNullColumnsNotMapped, column.Name),
                        Severity = Severity.High
                    };
                    PumpErrors.Add(pumpError);
                }
            }
        }

        /// <summary>
        /// Checks if primary key is mapped
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="pkColumn">Primary key column</param>
        /// <param name="mappedColumns">Mapped columns</param>
        void PrimaryKeyMapped(ImportConfiguration configuration, IColumnInfo pkColumn, ICollection<string> mappedColumns)
        {
            // Tables without a key produce nothing here. CheckForPrimaryKey reports that case for
            // the modes that need one.
            if (pkColumn == null)
                return;

            if (mappedColumns.Contains(pkColumn.Name))
                return;

            var pumpError = new PumpError()
            {
                ObjectName = pkColumn.BaseColumn.Parent.QualifiedName,
                Description = string.Format(GuiStrings.PrimaryKeyIsNotMapped, pkColumn.Name),
                Severity = Severity.High
            };
            PumpErrors.Add(pumpError);

            // Append and Update add a second error, so for example an Update with an unmapped key
            // yields two entries. AppendOrUpdate yields only the first.
            if (configuration.Mode != ImportMode.Append && configuration.Mode != ImportMode.Update)
                return;

            var pumpError1 = new PumpError()
            {
                ObjectName = pkColumn.BaseColumn.Parent.QualifiedName,
                Description = string.Format(GuiStrings.ForbidenImportModesWithPK, configuration.TargetTable.Name),
                Severity = Severity.High
            };
            PumpErrors.Add(pumpError1);
        }

        #endregion

    }
}
