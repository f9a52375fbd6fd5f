/*
 * Decides which target-table columns a blob import works with. The constructor parses each column
 * mapping's filename template against the target table and keeps the parsed templates and the
 * mapped column names. Filter then passes through only the columns that are a mapped blob column
 * or a field named in some template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Import
{
	internal sealed class BlobColumnMappingFilter : ITargetTableColumnFilter
	{
		#region Constructors

		public BlobColumnMappingFilter(BlobImportConfiguration configuration)
		{
			var parser = new BlobFilenameTemplateParser(configuration.TargetTable);
			foreach (var mapping in configuration.TableMapping.ColumnMappings)
			{
				m_templates.Add(parser.Parse(mapping.FilenameTemplate));
				m_columnNames.Add(mapping.ColumnName);
			}
		}

		#endregion

		#region ITargetTableColumnFilter impelmentation

		public IEnumerable<ISqlTabledObjectColumn> Filter(IEnumerable<ISqlTabledObjectColumn> columns)
		{
			foreach (var column in columns)
			{
				// Names compare case-insensitively, so a mapping for "Photo" keeps a column named
				// "PHOTO". The continue stops a column that is both mapped and in a template from
				// being yielded twice.
				if (m_columnNames.Contains(GetName(column), StringComparer.InvariantCultureIgnoreCase))
				{
					yield return column;
					continue;
				}

				foreach (var template in m_templates)
				{
					if (template.Columns.Any(x => x.Name.Equals(GetName(column), StringComparison.InvariantCultureIgnoreCase)))
					{
						yield return column;
						break;
					}
				}
			}
		}

		#endregion

		#region Private methods

		private static string GetName(ISqlTabledObjectColumn column) => column.Name;

		#endregion

		#region Private fields

		private readonly List<BlobFilenameTemplateInfo> m_templates = new List<BlobFilenameTemplateInfo>();
		private readonly List<string> m_columnNames = new List<string>();

		#endregion
	}
}
