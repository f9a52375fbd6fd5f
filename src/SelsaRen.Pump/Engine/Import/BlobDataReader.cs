/*
 * Builds import records from the files in the folders named by the column mappings. On the first
 * read, each file is parsed into a BlobFileInfo, with one list per non-empty folder. Each read
 * then removes from those lists the files that share one primary-key value. A file's bytes become
 * its mapped column's value, and the fields parsed from its name fill the matching columns. These
 * values are held in m_values, keyed by upper-case column name, until the next read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
	internal sealed class BlobDataReader : ImportDataReader
	{
		#region Constructors

		public BlobDataReader(DatabaseConnector databaseConnector, BlobImportConfiguration configuration) : base(databaseConnector, configuration)
		{
			m_configuration = configuration;
		}

		#endregion

		#region DataTableReader overrides

		protected override bool ReadValues()
		{
			// Files are listed on the first read only. Records are removed from the lists as they
			// are read, so reading ends once every list has been emptied and dropped.
			if (m_importFiles == null)
				ReadImportFilesInfo();

			if (m_importFiles.Count == 0)
				return false;

			// Clearing stops a column that no file of this record fills from keeping the previous
			// record's value.
			m_values.Clear();
			foreach (var file in GetRecordFiles())
				ReadRecordFile(file);

			return true;
		}

		protected override async Task<bool> ReadValuesAsync()
		{
			if (m_importFiles == null)
				ReadImportFilesInfo();

			if (m_importFiles.Count == 0)
				return false;

			m_values.Clear();
			foreach (var file in GetRecordFiles())
				await ReadRecordFileAsync(file);

			return true;
		}

		/// <summary>
		/// Ordinal i maps to the column whose 1-based ColumnId is i + 1. An unknown ordinal, or a
		/// column with no value in this record, gives DBNull.
		/// </summary>
		public override object GetValue(int i)
		{
			var column = FindColumn(i);
			if (column == null)
				return DBNull.Value;

			var name = GetName(column);
			if (m_values.ContainsKey(name.ToUpper()))
				return m_values[name.ToUpper()];

			return DBNull.Value;
		}

		#endregion

		#region ImportDataReader implementation

		protected override bool MapColumns => false;

		#endregion

		#region Private methods

		/// <summary>
		/// A folder with no files adds no list, so positions in m_importFiles do not match mapping
		/// positions.
		/// </summary>
		private void ReadImportFilesInfo()
		{
			m_importFiles = new List<List<BlobFileInfo>>();
			foreach (var mapping in m_configuration.TableMapping.ColumnMappings)
				ReadImportFilesInfo(mapping);
		}

		/// <summary>
		/// An ApplicationException, such as a file name that does not fit its template, passes
		/// through unchanged. Any other failure, such as a missing folder, is wrapped in a message
		/// naming the folder path.
		/// </summary>
		private void ReadImportFilesInfo(BlobColumnMapping columnMapping)
		{
			try
			{
				var parser = new BlobFileInfoParser(m_configuration.TargetTable, columnMapping.ColumnName, columnMapping.FilenameTemplate);
				var files = Directory.EnumerateFiles(columnMapping.FolderPath);

				if (files.Any())
					m_importFiles.Add(files.Select(file => parser.Parse(file)).ToList());
			}
			catch (ApplicationException)
			{
				throw;
			}
			catch (Exception exception)
			{
				throw new ApplicationException(String.Format(Resources.OpenFolderPathError, columnMapping.FolderPath), exception);
			}
		}

		private ISqlTabledObjectColumn FindColumn(int index)
		{
			return TargetTableColumns.SingleOrDefault(column => column.ColumnId - 1 == index);
		}

		/// <summary>
		/// Takes the first file with a key from the first list that has one. From each later list
		/// it takes the first file whose key equals that key exactly. Example: A = [a1 key 5, a2
		/// key 7] and B = [b1 key 7, b2 key 5] give {a1, b2} and then {a2, b1}.
		/// </summary>
		private List<BlobFileInfo> GetRecordFiles()
		{
			var files = new List<BlobFileInfo>();

			string keyValue = null;
			for (var i = 0; i < m_importFiles.Count; i++)
			{
				for (var j = 0; j < m_importFiles[i].Count; j++)
				{
					if (String.IsNullOrEmpty(keyValue))
					{
						if (String.IsNullOrEmpty(m_importFiles[i][j].KeyValue))
							continue;

						keyValue = m_importFiles[i][j].KeyValue;
						files.Add(m_importFiles[i][j]);
						m_importFiles[i].RemoveAt(j);
						break;
					}

					if (keyValue.Equals(m_importFiles[i][j].KeyValue))
					{
						files.Add(m_importFiles[i][j]);
						m_importFiles[i].RemoveAt(j);
						break;
					}
				}
			}

			// If no file has a key, the first file of the first list is taken alone, so each call
			// uses up at least one file. That list is non-empty because empty lists are always
			// dropped and callers stop when none remain.
			if (files.Count == 0)
			{
				files.Add(m_importFiles[0][0]);
				m_importFiles[0].RemoveAt(0);
			}

			ClearEmptyImportFiles();
			return files;
		}

		private void ClearEmptyImportFiles()
		{
			for (var i = m_importFiles.Count - 1; i >= 0; i--)
			{
				if (m_importFiles[i].Count == 0)
					m_importFiles.RemoveAt(i);
			}
		}

		private async Task ReadRecordFileAsync(BlobFileInfo file)
		{
			using (var stream = File.OpenRead(file.FilePath))
			{
				var buffer = new byte[stream.Length];
				await stream.ReadAsync(buffer, 0, buffer.Length);
				m_values[file.ColumnName.ToUpper()] = buffer;
			}

			ReadColumnValues(file);
		}

		private void ReadRecordFile(BlobFileInfo file)
		{
			m_values[file.ColumnName.ToUpper()] = File.ReadAllBytes(file.FilePath);
			ReadColumnValues(file);
		}

		/// <summary>
		/// Template fields with no matching target column are skipped. The others are converted
		/// using the column's database type and native type name.
		/// </summary>
		private void ReadColumnValues(BlobFileInfo file)
		{
			foreach (var columnValue in file.ColumnValues)
			{
				var column = FindTargetTableColumn(columnValue.Key.Name);
				if (column != null)
				{
					var columnType = DatabaseConnector.GetColumnType(column);
					m_values[columnValue.Key.Name.ToUpper()] = GetColumnValue(columnType, columnValue.Value, column.NativeTypeName);
				}
			}
		}

		/// <summary>
		/// Only a FormatException becomes the import's conversion error; other exceptions from
		/// DataConverter pass through.
		/// </summary>
		private object GetColumnValue(System.Data.SqlDbType dbType, string value, string typeName)
		{
			try
			{
				return DataConverter.Convert(value, dbType, typeName);
			}
			catch (FormatException)
			{
				throw new ApplicationException(String.Format(Resources.ConvertImportValueError, value, dbType.ToString()));
			}
		}

		#endregion

		#region Private fields

		private readonly BlobImportConfiguration m_configuration;
		private List<List<BlobFileInfo>> m_importFiles;

		private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		#endregion
	}
}
