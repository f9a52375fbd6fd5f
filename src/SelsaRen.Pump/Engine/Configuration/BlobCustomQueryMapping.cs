/*
 * Groups blob column mappings under a custom query name, keeping them in the order they were
 * added, duplicates included, and exposing them only as an enumerable.
 */
using System.Collections.Generic;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class BlobCustomQueryMapping
    {
        public void AddColumnMapping(BlobColumnMapping mapping)
        {
            m_columnMappings.Add(mapping);
        }
        public string QueryName { get; set; }
        private readonly List<BlobColumnMapping> m_columnMappings = new List<BlobColumnMapping>();
        public IEnumerable<BlobColumnMapping> ColumnMappings => m_columnMappings;

    }
}
