// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Odf.Styles;

namespace Independentsoft.Office.Odf
{
    /// <summary>An OpenDocument spreadsheet (.ods)</summary>
    public class Spreadsheet
    {
        /// <summary>Creates an empty spreadsheet</summary>
        public Spreadsheet()
        {
            Tables = new List<Table>();
            CommonStyles = new CommonStyles();
            AutomaticStyles = new AutomaticStyles();
        }

        /// <summary>Reads the sheets of a spreadsheet file (styles are not read)</summary>
        /// <param name="path">File path</param>
        public Spreadsheet(string path) : this()
        {
            var spreadsheet = OdfPackage.LoadBody(path).Element(OdfPackage.Name("office:spreadsheet"));
            if (spreadsheet != null)
            {
                foreach (var table in spreadsheet.Elements(OdfPackage.Name("table:table")))
                {
                    Tables.Add(Table.Read(table, null));
                }
            }
        }

        /// <summary>Sheets</summary>
        public IList<Table> Tables { get; }

        /// <summary>Page layouts and master pages (styles.xml)</summary>
        public CommonStyles CommonStyles { get; set; }

        /// <summary>Cell, row, table and data styles used by the sheets (content.xml)</summary>
        public AutomaticStyles AutomaticStyles { get; set; }

        /// <summary>Gets the sheets</summary>
        /// <returns>Sheets</returns>
        public IList<Table> GetTables()
        {
            return Tables.ToList();
        }

        /// <summary>Saves the spreadsheet</summary>
        /// <param name="path">File path</param>
        /// <param name="overwrite">Whether an existing file may be replaced</param>
        public void Save(string path, bool overwrite)
        {
            OdfPackage.Save(path, overwrite, "spreadsheet", CommonStyles, AutomaticStyles, Tables);
        }
    }
}
