/*
 * Maps a source column, identified by its index, to a target column name and SQL type, with an
 * optional scripting column object and a primary-key flag.
 */
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class ColumnMapping
    {
        public ColumnMapping()
        {
            // The target type stays nvarchar(max) until a caller sets another one.
            TargetColumnType = "nvarchar(max)";
        }

        public string TargetColumnName { get; set; }

        public string TargetColumnType { get; set; }

        public ISqlTabledObjectColumn TargetColumn { get; set; }

        public int SourceColumnIndex { get; set; }

        /// <summary>
        /// Used only for CSV import
        /// </summary>
        public bool IsPrimaryKey { get; set; }
    }
}
