// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Odf.Styles;

namespace Independentsoft.Office.Odf
{
    /// <summary>An OpenDocument text document (.odt); the body holds tables and paragraphs</summary>
    public class TextDocument
    {
        /// <summary>Creates an empty text document</summary>
        public TextDocument()
        {
            Body = new List<object>();
            CommonStyles = new CommonStyles();
            AutomaticStyles = new AutomaticStyles();
        }

        /// <summary>Reads the tables of a text document file (other content and styles are not read)</summary>
        /// <param name="path">File path</param>
        public TextDocument(string path) : this()
        {
            var text = OdfPackage.LoadBody(path).Element(OdfPackage.Name("office:text"));
            if (text != null)
            {
                // tables nested in table cells are left out
                foreach (var table in text.Descendants(OdfPackage.Name("table:table"))
                    .Where(table => !table.Ancestors(OdfPackage.Name("table:table")).Any()))
                {
                    Body.Add(Table.Read(table, string.Empty));
                }
            }
        }

        /// <summary>Body content (<see cref="Table"/> and <see cref="Paragraph"/> items)</summary>
        public IList<object> Body { get; }

        /// <summary>Page layouts and master pages (styles.xml)</summary>
        public CommonStyles CommonStyles { get; set; }

        /// <summary>Cell and table styles used by the body (content.xml)</summary>
        public AutomaticStyles AutomaticStyles { get; set; }

        /// <summary>Gets the tables of the body</summary>
        /// <returns>Tables</returns>
        public IList<Table> GetTables()
        {
            return Body.OfType<Table>().ToList();
        }

        /// <summary>Saves the document</summary>
        /// <param name="path">File path</param>
        /// <param name="overwrite">Whether an existing file may be replaced</param>
        public void Save(string path, bool overwrite)
        {
            OdfPackage.Save(path, overwrite, "text", CommonStyles, AutomaticStyles, Body);
        }
    }
}
