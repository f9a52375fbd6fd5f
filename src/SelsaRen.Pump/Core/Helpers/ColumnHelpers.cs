/*
 * Extension helpers that describe a scripted column's key role in its table: a short PK/FK label
 * for display, and a check for a single-column unique index.
 */
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Core.Helpers
{
    public static class ColumnHelpers
    {
        public static string GetKeys(this SqlColumn column, SqlTable table)
        {
            // The two parts are always joined by a space, so a column with no key role gives " "
            // and a primary-key-only column gives "PK ".
            return $"{GetPK(column)} {GetFK(column, table)}";
        }

        private static string GetFK(SqlColumn column, SqlTable table)
        {
            if (!IsFk(column, table))
            {
                return string.Empty;
            }

            return "FK";
        }

        private static string GetPK(SqlColumn column)
        {
            if (!column.InPrimaryKey)
            {
                return string.Empty;
            }

            return "PK";
        }

        /// <summary>
        /// Matches by column name only, against every column of every foreign key; a null table
        /// counts as no foreign key.
        /// </summary>
        public static bool IsFk(SqlColumn column, SqlTable table)
        {
            if (table == null)
            {
                return false;
            }

            foreach (SqlForeignKey fk in table.ForeignKeys)
            {
                for (int i = 0; i < fk.FKColumns.Count; i++)
                {
                    if (fk.FKColumns[i].Name == column.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool UniqueIndex(this SqlColumn column)
        {
            // A column whose parent is not a SqlTable reports false.
            SqlTable table = column.Parent as SqlTable;
            if (table != null)
            {
                foreach (SqlIndex index in table.Indexes)
                {
                    // Only an index whose column list is exactly this one bracketed name matches,
                    // so composite indexes never match; the first match decides.
                    if (index.ColList == $"[{column.Name}]")
                    {
                        return index.IsUnique;
                    }
                }
            }

            return false;
        }
    }
}
