/*
 * Groups DBF column mappings under a table name, appending them in call order, duplicates
 * included, and exposing them only as an enumerable.
 */
using System.Collections.Generic;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class DbfTableMapping
    {
        public void AddColumnMapping(DbfColumnMapping mapping)
        {
            m_columnMappings.Add(mapping);
        }

        public string TableName { get; set; }

        private readonly List<DbfColumnMapping> m_columnMappings = new List<DbfColumnMapping>();

        public IEnumerable<DbfColumnMapping> ColumnMappings => m_columnMappings;
    }
}
