/*
 * Turns a blob filename template into a prefix, an ordered list of table columns, the separators
 * between them and a suffix. Column names sit between '%' signs and are resolved against the
 * import table's columns without regard to case. The text between two column markers becomes a
 * separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class BlobFilenameTemplateParser
    {
        private readonly ITableInfo m_importTable;

        public BlobFilenameTemplateParser(ITableInfo importTable)
        {
            m_importTable = importTable;
        }

        public BlobFilenameTemplateInfo Parse(string template)
        {
            var parts = template.Split('%');
            // One part means the template has no '%' at all, and an even count means a '%' is
            // unpaired. For "img_%Id%-%Name%.jpg" the split gives five parts: prefix "img_",
            // column Id, separator "-", column Name and suffix ".jpg".
            if (parts.Length == 1 || parts.Length % 2 == 0)
            {
                throw new ApplicationException(Resources.FilenameTemplateInvalidFormat);
            }
            var prefix = parts[0];
            var columns = new List<IColumnInfo>();
            var separators = new List<string>();
            var isBetweenColumns = false;
            // The inner parts alternate column, separator, column, so there is always one more
            // column than separator. A second mention of the same column throws, and an empty
            // separator, as in "%Id%%Name%", throws too.
            for (var i = 1; i < parts.Length - 1; i++)
            {
                if (isBetweenColumns)
                {
                    if (string.IsNullOrEmpty(parts[i]))
                    {
                        throw new ApplicationException(Resources.EmptyFilenameTemplateSeparator);
                    }
                    separators.Add(parts[i]);
                    isBetweenColumns = false;
                }
                else
                {
                    var column = FindColumn(parts[i]);
                    if (columns.Contains(column))
                    {
                        throw new ApplicationException(string.Format(Resources.FilenameTemplateDuplicateColumn, parts[i]));
                    }
                    columns.Add(column);
                    isBetweenColumns = true;
                }
            }
            var suffix = parts[parts.Length - 1];
            return new BlobFilenameTemplateInfo(prefix, suffix, columns, separators);
        }

        private IColumnInfo FindColumn(string name)
        {
            var column = m_importTable.Columns.Where(x => x.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)).SingleOrDefault();
            if (column == null)
            {
                throw new ApplicationException(string.Format(Resources.FilenameTemplateInvalidColumn, name));
            }
            return column;
        }
    }
}
