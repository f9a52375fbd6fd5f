/*
 * Splits a file name into column values using one parsed template. The prefix is checked and
 * skipped, and the text before each separator goes to the column at the same position. What
 * remains, minus the suffix, goes to the last column. Any part that does not fit raises an
 * ApplicationException naming the file and the part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
	internal sealed class BlobFileInfoParser
	{
		public BlobFileInfoParser(ITableInfo importTable, string columnName, string template)
		{
			m_columnName = columnName;
			var parser = new BlobFilenameTemplateParser(importTable);
			m_templateInfo = parser.Parse(template);
		}

		public BlobFileInfo Parse(string filePath)
		{
			// Only the name is parsed, with its extension, so an extension the suffix does not
			// cover ends up in the last value.
			return new BlobFileInfo(m_columnName, filePath, GetColumnValues(Path.GetFileName(filePath)));
		}

		private Dictionary<IColumnInfo, string> GetColumnValues(string filename)
		{
			var index = 0;

			if (!String.IsNullOrEmpty(m_templateInfo.Prefix))
			{
				if (!filename.StartsWith(m_templateInfo.Prefix))
					ReportInvalidPrefix(filename);
				
				index = m_templateInfo.Prefix.Length;
			}

			var result = new Dictionary<IColumnInfo, string>();

			var i = 0;
			// Expects one more column than separators. Example: prefix "img_", separator "_",
			// columns Id and Version, and suffix ".bin" turn "img_42_3.bin" into Id "42" and
			// Version "3".
			for (; i < m_templateInfo.Separators.Count; i++)
			{
				// The search starts at index, so it finds the first separator after the previous
				// part, and a value that contains the separator is cut there.
				var separatorIndex = filename.IndexOf(m_templateInfo.Separators[i], index);
				// The Report methods always throw, so a -1 index never reaches Substring.
				if (separatorIndex == -1)
					ReportInvalidSeparator(filename, m_templateInfo.Separators[i]);

				result.Add(m_templateInfo.Columns[i], filename.Substring(index, separatorIndex - index));
				index = separatorIndex + m_templateInfo.Separators[i].Length;
			}

			if (String.IsNullOrEmpty(m_templateInfo.Suffix))
			{
				result.Add(m_templateInfo.Columns[m_templateInfo.Columns.Count - 1], filename.Substring(index));
			}
			else
			{
				if (!filename.EndsWith(m_templateInfo.Suffix))
					ReportInvalidSuffix(filename);

				// Counts the characters between index and the start of the suffix. Dictionary.Add
				// throws if the template names the same column twice.
				var length = filename.Length - m_templateInfo.Suffix.Length - index;
				result.Add(m_templateInfo.Columns[m_templateInfo.Columns.Count - 1], filename.Substring(index, length));
			}

			return result;
		}

		private void ReportInvalidPrefix(string filename)
		{
			throw new ApplicationException(String.Join(" ", GetInvalidFilenameMessage(filename), GetInvalidPrefixMessage()));
		}

		private void ReportInvalidSeparator(string filename, string separator)
		{
			throw new ApplicationException(String.Join(" ", GetInvalidFilenameMessage(filename), GetInvalidSeparatorMessage(separator)));
		}

		private void ReportInvalidSuffix(string filename)
		{
			throw new ApplicationException(String.Join(" ", GetInvalidFilenameMessage(filename), GetInvalidSuffixMessage()));
		}

		private static string GetInvalidFilenameMessage(string filename)
		{
			return String.Format(Resources.InvalidFilename, filename);
		}

		private string GetInvalidPrefixMessage()
		{
			return String.Format(Resources.InvalidPrefix, m_templateInfo.Prefix);
		}

		private static string GetInvalidSeparatorMessage(string separator)
		{
			return String.Format(Resources.InvalidSeparator, separator);
		}

		private string GetInvalidSuffixMessage()
		{
			return String.Format(Resources.InvalidSuffix, m_templateInfo.Suffix);
		}

		private readonly string m_columnName;
		private readonly BlobFilenameTemplateInfo m_templateInfo;
	}
}
