/*
 * Base for the import file readers: it stores the path given at construction and fixes the preview
 * row limit at 10.
 */
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
	internal abstract class ImportDataReader
	{
		private readonly string m_importFilePath;

		public ImportDataReader(string importFilePath) => m_importFilePath = importFilePath;

		public abstract Task<ImportData> ReadAsync();

		protected string ImportFilePath => m_importFilePath;

		protected static int ReadDataLimit => 10;
	}
}
