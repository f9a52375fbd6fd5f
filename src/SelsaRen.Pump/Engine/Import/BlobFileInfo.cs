/*
 * Pairs a found file with the column its bytes fill and with the values parsed from its name.
 */
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
	internal sealed class BlobFileInfo
	{
		public BlobFileInfo(string columnName, string filePath, IReadOnlyDictionary<IColumnInfo, string> columnValues)
		{
			ColumnName = columnName;
			FilePath = filePath;
			ColumnValues = columnValues;
		}

		public string ColumnName { get; private set; }

		public string FilePath { get; private set; }

		public IReadOnlyDictionary<IColumnInfo, string> ColumnValues { get; private set; }

		/// <summary>
		/// The value of the first primary-key column the dictionary enumerates, or null when the
		/// template names no key column.
		/// </summary>
		public string KeyValue => ColumnValues.Where(pair => pair.Key.IsPrimaryKey).Select(pair => pair.Value).FirstOrDefault();
	}
}
