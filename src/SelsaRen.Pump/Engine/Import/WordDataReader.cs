/*
 * Reads rows from the first table of a Word document through the DevExpress rich edit server. The
 * constructor loads the whole document and collects the table's data rows up front; each
 * ReadValues call adds the text of every cell of the next row and advances m_rowIndex until the
 * rows or the ImportRowCount limit are used up. The async read wraps the sync one, and Dispose
 * releases the server.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides reading of Word data.
    /// </summary>
    internal sealed class WordDataReader : ImportDataReader
    {
        #region Fields

        private readonly WordImportConfiguration m_configuration;
        /// <summary>
        /// Loaded in the constructor and released in Dispose.
        /// </summary>
        private readonly RichEditDocumentServer server = new RichEditDocumentServer();
        private readonly Document document;
        /// <summary>
        /// Stays null when the document has no sections or no tables, and then ReadValues returns
        /// false at once.
        /// </summary>
        private readonly Table table;
        private readonly List<TableRow> dataRows = new List<TableRow>();
        /// <summary>
        /// Index into dataRows of the next row to read, which doubles as the count of rows already
        /// read.
        /// </summary>
        private int m_rowIndex;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="WordDataReader"/> instance.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public WordDataReader(DatabaseConnector databaseConnector, WordImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
            // Loading happens in the constructor, so a missing or unreadable file fails when the
            // reader is created, not on the first read.
            server.LoadDocument(m_configuration.ImportFile);
            document = server.Document;
            if (document.Sections.Count > 0 && document.Tables.Count > 0)
            {
                table = document.Tables[0];
                foreach (var row in table.Rows)
                {
                    // When the document has any bookmark, the table's first row is treated as a
                    // header and skipped; otherwise every row is data. Example: a 3-row table plus
                    // one bookmark gives 2 data rows.
                    if (document.Bookmarks.Count > 0)
                    {
                        if (!row.IsFirst)
                        {
                            dataRows.Add(row);
                        }
                    }
                    else
                    {
                        dataRows.Add(row);
                    }
                }
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Disposes all allocated resources.
        /// </summary>
        public override void Dispose()
        {
            if (server != null)
            {
                server.Dispose();
            }
        }

        #endregion

        #region ImportDataReader implementation

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override bool ReadValues()
        {
            if (table == null || dataRows.Count == 0)
            {
                return false;
            }
            // ImportRowCount caps the rows read: with 5 and 10 data rows, reading stops after 5; a
            // value of 0 yields no rows.
            if (m_configuration.ImportRowCount.HasValue && m_rowIndex == m_configuration.ImportRowCount.Value)
            {
                return false;
            }
            if (m_rowIndex == dataRows.Count)
            {
                return false;
            }

            var row = dataRows[m_rowIndex];
            // Every cell is added, so a row with more or fewer cells yields that many values.
            for (var i = 0; i < row.Cells.Count; i++)
            {
                AddValue(GetCellValue(row.Cells[i]));
            }

            m_rowIndex++;
            return true;
        }

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override Task<bool> ReadValuesAsync()
        {
            // Finishes synchronously; no work is done in the background.
            return Task.FromResult(ReadValues());
        }

        #endregion

        #region Private methods

        private string GetCellValue(TableCell cell)
        {
            var cellValue = document.GetText(cell.Range);
            // AutoTrimValues off keeps the cell text exactly as the document returns it.
            if (!m_configuration.AutoTrimValues)
            {
                return cellValue;
            }

            // Trim whitespace and tabs when importing documents
            return cellValue.Trim();
        }

        #endregion
    }
}
