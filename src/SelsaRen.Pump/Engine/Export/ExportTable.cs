using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Export
{
	/// <summary>
	/// Component holding table data details.
	/// </summary>
	internal sealed class ExportTable
	{
		/// <summary>
		/// Which constructor ran decides the mode: m_table non-null means table export, otherwise
		/// m_customQuery is used.
		/// </summary>
		private readonly SelsaRen.Pump.Engine.Database.ITableInfo m_table;
		private readonly CustomQuery m_customQuery;
		private readonly SelsaRen.Pump.Engine.Database.DatabaseConnector m_databaseConnector;
		private readonly List<ExportTableColumn> m_columns = new List<ExportTableColumn>();

		/// <summary>
		/// Component holding table data details.
		/// </summary>
		/// <param name="table">Table whose data to export</param>
		public ExportTable(
			SelsaRen.Pump.Engine.Database.ITableInfo table,
			SelsaRen.Pump.Engine.Database.DatabaseConnector databaseConnector)
		{
			this.m_table = table;
			this.m_databaseConnector = databaseConnector;
		}

		/// <summary>
		/// Component holding table data details.
		/// </summary>
		/// <param name="query">Custom query whose results will be exported</param>
		public ExportTable(CustomQuery query, DatabaseConnector databaseConnector)
		{
			m_customQuery = query;
			m_databaseConnector = databaseConnector;
		}

		/// <summary>
		/// Create data reader used to readfrom table.
		/// </summary>
		public async Task<SqlDataReader> CreateDataReaderAsync(string filter, int? fromRow, int? toRow)
		{
			// Filter and row range apply only to tables; a custom query is always read whole.
			var reader = await (m_table != null ? m_databaseConnector.CreateDataReaderAsync(m_table, filter, fromRow, toRow) :
				m_databaseConnector.CreateDataReaderAsync(m_customQuery)).ConfigureAwait(false);
			// Columns are filled only here, so for a custom query this must run before
			// GetCreateTableScript; otherwise m_columns is empty and the script has no column
			// list.
			ReadTableColumns(reader);
			return reader;
		}

		/// <summary>
		/// Gets script creating the table with proper indexes and constraints.
		/// </summary>
		/// <returns>Script creating the table with proper indexes and constraints or, 
		/// if the source is a query instead of a table, a script built from the query result columns.</returns>
		public string GetCreateTableScript()
		{
			if (m_table != null)
			{
				return DatabaseConnector.NormalizeScript(m_databaseConnector.GetCreateTableScript(m_table));
			}
			else
			{
				return BuildCreateTableScriptFromCustomQuery();
			}
		}

		/// <summary>
		/// Get table name.
		/// </summary>
		public string Name
		{
			get
			{
				if (m_table != null)
				{
					return m_table.Name;
				}
				else
				{
					return m_customQuery.Name;
				}
			}
		}

		/// <summary>
		/// Gets table full name.
		/// </summary>
		public string FullName
		{
			get
			{
				if (m_table != null)
				{
					return m_table.FullName;
				}
				else
				{
					// For a custom query the full name carries no schema and equals Name.
					return m_customQuery.Name;
				}
			}
		}

		/// <summary>
		/// Gets ANSI qualified name of the source.
		/// </summary>
		public string QualifiedName
		{
			get
			{
				if (m_table != null)
				{
					return m_table.QualifiedName;
				}
				else
				{
					// A custom query always lands in schema "dbo", e.g. query "Orders" gives
					// "[dbo].[Orders]".
					return $@"[{Schema}].[{m_customQuery.Name}]";
				}
			}
		}

		/// <summary>
		/// Get information whether the source is a view.
		/// </summary>
		public bool IsView
		{
			get
			{
				if (m_table != null)
				{
					return m_table.IsView;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Gets the name of the schema.
		/// </summary>
		public string Schema
		{
			get
			{
				if (m_table != null)
				{
					return m_table.Schema;
				}
				else
				{
					return "dbo";
				}
			}
		}

		/// <summary>
		/// Table columns.
		/// </summary>
		public IReadOnlyCollection<ExportTableColumn> Columns
		{
			get
			{
				return m_columns;
			}
		}

		/// <summary>
		/// Gets information whether the exported table is a result of a custom query against the data source.
		/// </summary>
		public bool IsCustomQueryResult
		{
			get
			{
				return m_customQuery != null;
			}
		}

		/// <summary>
		/// Rebuilds the column list from the reader's schema table, leaving out hidden columns.
		/// </summary>
		private void ReadTableColumns(SqlDataReader reader)
		{
			// Clearing keeps a second reader creation from appending the same columns twice.
			m_columns.Clear();
			var columns = reader.GetSchemaTable();
			foreach (System.Data.DataRow row in columns.Rows)
			{
				ExportTableColumn column = new ExportTableColumn(row);

				if (column.IsHidden)
				{
					continue;
				}

				m_columns.Add(column);
				// Index counts only visible columns, not the schema ordinal: with a hidden column
				// at ordinal 1, the column at ordinal 2 gets Index 1.
				column.Index = m_columns.Count - 1;
			}
		}

		private string BuildCreateTableScriptFromCustomQuery()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.AppendFormat("CREATE TABLE {0} (", QualifiedName);
			for (int i = 0; i < m_columns.Count; ++i)
			{
				if (i > 0)
				{
					builder.Append(", ");
				}

				builder.AppendFormat("{0} {1}", m_columns[i].QualifiedName, m_columns[i].QualifiedDbTypeName);
				if (HasSize(m_columns[i].DbType))
				{
					// A Size of 8000 or more is written as "max", e.g. Size 50 gives "(50)" and
					// Size 8000 gives "(max)".
					builder.AppendFormat("({0})", m_columns[i].Size < 8000 ? m_columns[i].Size.ToString() : "max");
				}
				else if(HasPrecisionAndScale(m_columns[i].DbType))
				{
					// Precision comes before scale, e.g. "(18, 2)".
					builder.AppendFormat("({0}, {1})", m_columns[i].NumericPrecision, m_columns[i].NumericScale);
				}

				if (m_columns[i].IsIdentity)
				{
					builder.Append(" IDENTITY");
				}

				builder.Append(m_columns[i].AllowNull ? " NULL" : " NOT NULL");
			}

			builder.AppendFormat(")");
			return builder.ToString();
		}
		private static bool HasSize(System.Data.SqlDbType type)
		{
			switch(type)
			{ 
				case System.Data.SqlDbType.Binary:
				case System.Data.SqlDbType.Char:
				case System.Data.SqlDbType.NChar:
				case System.Data.SqlDbType.NVarChar:
				case System.Data.SqlDbType.VarBinary:
				case System.Data.SqlDbType.VarChar:
					return true;
				default:
					return false;
			}
		}

		private static bool HasPrecisionAndScale(System.Data.SqlDbType type)
		{
			if (type == System.Data.SqlDbType.Decimal)
			{
				return true;
			}
			return false;
		}
	}
}
