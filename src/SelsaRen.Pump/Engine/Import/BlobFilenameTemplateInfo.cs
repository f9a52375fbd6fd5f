/*
 * Holds a parsed filename template: the text before the first field, the text after the last, the
 * field columns in order, and the separators between them.
 */
using System.Collections.Generic;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
	internal sealed class BlobFilenameTemplateInfo
	{
		public BlobFilenameTemplateInfo(string prefix, string suffix, IEnumerable<IColumnInfo> columns, IEnumerable<string> separators)
		{
			Prefix = prefix;
			Suffix = suffix;
			// The sequences are copied, so later changes to the caller's collections do not reach
			// the template.
			Columns = new List<IColumnInfo>(columns);
			Separators = new List<string>(separators);
		}

		public string Prefix { get; private set; }

		public string Suffix { get; private set; }

		public IReadOnlyList<IColumnInfo> Columns { get; private set; }

		public IReadOnlyList<string> Separators { get; private set; }
	}
}
