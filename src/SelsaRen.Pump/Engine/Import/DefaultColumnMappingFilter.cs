/*
 * Narrows the target table's columns to those named in the configuration's column mappings,
 * matching names without regard to case by upper-casing both sides.
 */
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class DefaultColumnMappingFilter : ITargetTableColumnFilter
    {
        private readonly IReadOnlyDictionary<string, int> m_columnMappings;

        public DefaultColumnMappingFilter(ImportConfiguration configuration)
        {
            // ToDictionary throws if two mappings share a target name up to case. The source index
            // values are stored, but only the keys are used here.
            m_columnMappings = configuration.ColumnMappings.ToDictionary(m => m.TargetColumnName.ToUpper(), m => m.SourceColumnIndex);
        }

        public IEnumerable<ISqlTabledObjectColumn> Filter(IEnumerable<ISqlTabledObjectColumn> columns)
        {
            foreach (var column in columns)
            {
                if (m_columnMappings.ContainsKey(GetName(column).ToUpper()))
                {
                    yield return column;
                }
            }
        }

        private static string GetName(ISqlTabledObjectColumn column)
        {
            return column.Name;
        }
    }
}
