// A stand-in for DevExpress.Spreadsheet (DevExpress Office File API), written for this project.
// The workbook is read with NPOI: HSSF for .xls files, XSSF for .xlsx (and every other extension).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// Spreadsheet document loaded from an Excel file
    /// </summary>
    public class Workbook : IDisposable
    {
        private IWorkbook m_workbook;
        private WorksheetCollection m_worksheets;

        /// <summary>
        /// Creates an empty workbook with one worksheet named Sheet1
        /// </summary>
        public Workbook()
        {
            m_workbook = new XSSFWorkbook();
            m_workbook.CreateSheet("Sheet1");
            m_worksheets = new WorksheetCollection(m_workbook);
        }

        /// <summary>
        /// Worksheets of the workbook in tab order
        /// </summary>
        public WorksheetCollection Worksheets
        {
            get { return m_worksheets; }
        }

        /// <summary>
        /// Loads the workbook from a file; the format follows the extension (.xls = Excel 97-2003, else Excel 2007+)
        /// </summary>
        /// <param name="fileName">Path of the file</param>
        public void LoadDocument(string fileName)
        {
            IWorkbook workbook;
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (string.Equals(Path.GetExtension(fileName), ".xls", StringComparison.OrdinalIgnoreCase))
                {
                    workbook = new HSSFWorkbook(stream);
                }
                else
                {
                    workbook = new XSSFWorkbook(stream);
                }
            }

            m_workbook.Close();
            m_workbook = workbook;
            m_worksheets = new WorksheetCollection(workbook);
        }

        /// <summary>
        /// Releases the loaded workbook
        /// </summary>
        public void Dispose()
        {
            m_workbook.Close();
        }
    }

    /// <summary>
    /// Worksheets of a <see cref="Workbook"/>
    /// </summary>
    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> m_worksheets = new List<Worksheet>();

        internal WorksheetCollection(IWorkbook workbook)
        {
            for (var index = 0; index < workbook.NumberOfSheets; index++)
            {
                m_worksheets.Add(new Worksheet(workbook.GetSheetAt(index)));
            }
        }

        /// <summary>
        /// Worksheet with the given name (case-insensitive), or null when there is none
        /// </summary>
        public Worksheet this[string name]
        {
            get { return m_worksheets.Find(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        /// <inheritdoc />
        public IEnumerator<Worksheet> GetEnumerator()
        {
            return m_worksheets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
