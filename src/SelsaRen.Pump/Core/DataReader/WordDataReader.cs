/*
 * Reads the first table of a document loaded through the DevExpress RichEditDocumentServer into an
 * ImportData, and returns it as a completed task. The loaded document and table are kept in fields
 * so the helper methods can read cell text with Document.GetText. The first row becomes the
 * headers only when the document has at least one bookmark; otherwise it is read as data like the
 * other rows. Data rows stop at ReadDataLimit, with spaces and tabs optionally trimmed from each
 * value.
 */
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class WordDataReader : ImportDataReader
    {
        private Document m_document;
        private Table m_table;
        /// <summary>
        /// One server serves the whole instance, and each ReadAsync loads the file into it again,
        /// replacing the previously loaded document.
        /// </summary>
        private readonly RichEditDocumentServer m_server = new RichEditDocumentServer();

        private readonly bool m_autoTrim;

        public WordDataReader(string importFilePath, bool autoTrim) : base(importFilePath)
        {
            m_autoTrim = autoTrim;
        }

        public override Task<ImportData> ReadAsync()
        {
            var importData = new ImportData();
            m_server.LoadDocument(ImportFilePath);
            m_document = m_server.Document;
            // A document with no sections or no tables yields an empty ImportData.
            if (m_document.Sections.Count > 0 && m_document.Tables.Count > 0)
            {
                m_table = m_document.Tables[0];
                foreach (TableRow row in m_table.Rows)
                {
                    if (m_document.Bookmarks.Count > 0 && row.IsFirst)
                    {
                        ReadHeaders(row, importData);
                    }
                    else
                    {
                        ReadData(row, importData);
                        if (importData.DataRows.Count == ReadDataLimit)
                        {
                            break;
                        }
                    }
                }
            }
            return Task.FromResult(importData);
        }

        private void ReadHeaders(TableRow row, ImportData importData)
        {
            foreach (TableCell cell in row.Cells)
            {
                if (cell != null)
                {
                    importData.AddHeader(m_document.GetText(cell.Range));
                }
            }
        }

        private void ReadData(TableRow row, ImportData importData)
        {
            // Sized to the row's cell count, so a null cell leaves its slot null. Only data values
            // are trimmed; header text is kept as read.
            string[] dataRow = new string[row.Cells.Count];
            for (int index = 0; index < row.Cells.Count; index++)
            {
                if (row.Cells[index] != null)
                {
                    string value = m_document.GetText(row.Cells[index].Range);
                    if (m_autoTrim)
                    {
                        value = value.Trim(' ', '\t');
                    }
                    dataRow[index] = value;
                }
            }
            importData.AddDataRow(dataRow);
        }
    }
}
