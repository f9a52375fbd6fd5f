/*
 * Imports a target table from files in folders rather than from one import file.
 * CheckConfiguration runs the base checks and then validates the blob table mapping.
 * BeginImportTableDataAsync creates the BlobDataReader that supplies the rows, and the overrides
 * turn off the base import-file and column-mapping checks and give the base class a
 * BlobColumnMappingFilter. The reader exists only after the base begin step finishes, so
 * ImportDataReader is null before that.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
	internal sealed class BlobDataImporter : DataImporter
	{
		#region Constructors

		public BlobDataImporter(DatabaseConnector databaseConnector, BlobImportConfiguration configuration) : base(databaseConnector)
		{
			m_configuration = configuration;
		}

		#endregion

		#region DataImporter implementation

		protected override async Task BeginImportTableDataAsync()
		{
			await base.BeginImportTableDataAsync().ConfigureAwait(false);
			m_dataReader = new BlobDataReader(DatabaseConnector, m_configuration);
		}

		protected override void CheckConfiguration()
		{
			base.CheckConfiguration();
			CheckTableMapping(m_configuration.TableMapping);
		}

		protected override string GetImportErrorMessage(Exception exception)
		{
			return String.Format(Resources.ImportBlobError, TargetTableName, exception.Message);
		}

		protected override ImportConfiguration Configuration => m_configuration;

		protected override ImportDataReader ImportDataReader => m_dataReader;

		/// <summary>
		/// Both base checks are off here; the blob mapping's table, column names, folders and
		/// templates are checked by CheckTableMapping instead.
		/// </summary>
		protected override bool CheckImportFile => false;

		protected override bool CheckColumnMappings => false;

		/// <summary>
		/// Each read of this property builds a new filter, which parses every template again.
		/// </summary>
		protected override ITargetTableColumnFilter TargetTableColumnFilter => new BlobColumnMappingFilter(m_configuration);

		#endregion

		#region Private methods

		private void CheckTableMapping(BlobTableMapping tableMapping)
		{
			if (String.IsNullOrEmpty(tableMapping.TableName))
				throw new InvalidOperationException(Resources.EmptyTableMappingName);

			// The mapping must give the target table's FullName exactly, compared ordinally and
			// case-sensitively.
			if (Configuration.TargetTable.FullName != tableMapping.TableName)
				throw new InvalidOperationException(String.Format(Resources.InvalidImportTableMappingName, tableMapping.TableName, Configuration.TargetTable.FullName));

			if (!tableMapping.ColumnMappings.Any())
				throw new InvalidOperationException(String.Format(Resources.EmptyTableColumnMappings, tableMapping.TableName));

			foreach (var columnMapping in tableMapping.ColumnMappings)
				CheckTableColumnMapping(columnMapping);
		}

		/// <summary>
		/// The checks run in this order. The column lookup must succeed before the type check,
		/// because CheckIsBinaryColumn reads the column's Type.
		/// </summary>
		private void CheckTableColumnMapping(BlobColumnMapping columnMapping)
		{
			if (String.IsNullOrEmpty(columnMapping.ColumnName))
				throw new InvalidOperationException(String.Format(Resources.EmptyTableColumnMappingName, Configuration.TargetTable.FullName));

			var column = GetTargetColumn(columnMapping.ColumnName);
			if (column == null)
				throw new InvalidOperationException(String.Format(Resources.InvalidTableColumnMappingName, Configuration.TargetTable.FullName, columnMapping.ColumnName));

			if (String.IsNullOrEmpty(columnMapping.FolderPath))
				throw new InvalidOperationException(String.Format(Resources.EmptyTableColumnMappingFolderPath, Configuration.TargetTable.FullName, columnMapping.ColumnName));

			if (String.IsNullOrEmpty(columnMapping.FilenameTemplate))
				throw new InvalidOperationException(String.Format(Resources.EmptyTableColumnMappingFilenameTemplate, Configuration.TargetTable.FullName, columnMapping.ColumnName));

			if (!CheckIsBinaryColumn(column))
				throw new InvalidOperationException(String.Format(Resources.InvalidTableColumnMappingType, Configuration.TargetTable.FullName, columnMapping.ColumnName));
		}

		private IColumnInfo GetTargetColumn(string name)
		{
			// Matches the exact, case-sensitive name. SingleOrDefault returns null when no column
			// matches and throws if two columns share the name.
			return Configuration.TargetTable.Columns.SingleOrDefault(column => column.Name == name);
		}

		/// <summary>
		/// The whole type string must equal one list entry, ignoring case, so "VarBinary" passes
		/// and "nvarchar" fails.
		/// </summary>
		private static bool CheckIsBinaryColumn(IColumnInfo column)
		{
			foreach (var type in m_binaryDataTypes)
			{
				if (column.Type.Equals(type, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		#endregion

		#region Private fields

		private readonly BlobImportConfiguration m_configuration;
		private BlobDataReader m_dataReader;

		private static readonly string[] m_binaryDataTypes = { "binary", "varbinary", "image" };

		#endregion
	}
}
