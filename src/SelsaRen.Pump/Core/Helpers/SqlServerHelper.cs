/*
 * Formats a column's SQL Server type for display. Character and binary types get a length in
 * parentheses, and other types have their brackets stripped.
 */
using System;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Core.Helpers
{
	internal static class SqlServerHelper
	{
		#region Public Methods

		public static string GetTypeString(IColumnInfo column)
		{
			if (CheckIsChar(column.Type))
			{
				// Unicode types (nchar, nvarchar) store their length in bytes, two per character,
				// so it is halved: an nvarchar with length 100 shows as nvarchar(50).
				int length = column.Type.StartsWith("n", StringComparison.OrdinalIgnoreCase) ?
					column.Length / 2 : column.Length;

				return $"{column.Type}({GetLengthString(length)})";
			}

			if (CheckIsBinary(column.Type))
				return $"{column.Type}({GetLengthString(column.Length)})";

			// Only leading and trailing brackets are trimmed, so [int] becomes int.
			return column.Type.Trim(new char[] { '[', ']' });
		}

		#endregion // Public Methods

		#region Private Methods

		private static bool CheckIsChar(string type)
		{
			return
				type.Equals("char", StringComparison.OrdinalIgnoreCase) ||
				type.Equals("nchar", StringComparison.OrdinalIgnoreCase) ||
				type.Equals("varchar", StringComparison.OrdinalIgnoreCase) ||
				type.Equals("nvarchar", StringComparison.OrdinalIgnoreCase);
		}

		private static bool CheckIsBinary(string type)
		{
			return
				type.Equals("binary", StringComparison.OrdinalIgnoreCase) ||
				type.Equals("varbinary", StringComparison.OrdinalIgnoreCase);
		}

		private static string GetLengthString(int length)
		{
			// A zero or negative length shows as max, so a varbinary with length -1 shows as
			// varbinary(max).
			if (length <= 0)
				return "max"; 

			return length.ToString();
		}

		#endregion // Private Methods
	}
}
