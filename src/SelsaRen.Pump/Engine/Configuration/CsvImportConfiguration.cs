/*
 * Holds the CSV import settings: the text encoding, the field separator, the number of lines to
 * skip and the header position. WriteToXml adds them after the base settings, and ReadXml reads
 * them back, using defaults for text it cannot parse. Update copies them from another CSV
 * configuration.
 */
using System;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
	[Serializable]
	public sealed class CsvImportConfiguration : ImportConfiguration
	{
		#region construction / deconstruction

		public CsvImportConfiguration()
		{
			Encoding = TextEncoding.Utf8;
			SeparatorChar = ',';
			SkipLinesCount = 0;
			HeaderPosition = 0;
		}
		#endregion

		#region public section

		public TextEncoding Encoding
		{
			get;
			set;
		}

		public char SeparatorChar
		{
			get;
			set;
		}

		public uint SkipLinesCount
		{
			get;
			set;
		}

		public uint HeaderPosition
		{
			get;
			set;
		}

		public override void WriteToXml(XmlNode rootNode)
		{
			base.WriteToXml(rootNode);

			var encNode = CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
			rootNode.AppendChild(encNode);

			var sepNode = CreateXmlElement(rootNode, "Separator", SeparatorChar.ToString());
			rootNode.AppendChild(sepNode);

			var skipLinesNode = CreateXmlElement(rootNode, "SkipLinesCount", SkipLinesCount.ToString());
			rootNode.AppendChild(skipLinesNode);

			var headerPositionNode = CreateXmlElement(rootNode, "HeaderPosition", HeaderPosition.ToString());
			rootNode.AppendChild(headerPositionNode);
		}

		/// <summary>
		/// Copies only the four CSV properties, and only when the argument is a
		/// CsvImportConfiguration; any other type leaves this instance unchanged.
		/// </summary>
		public override void Update(ImportConfiguration importConfig)
		{
			if(!(importConfig is CsvImportConfiguration config))
            {
                return;
            }

			Encoding = config.Encoding;
			SeparatorChar = config.SeparatorChar;
			SkipLinesCount = config.SkipLinesCount;
			HeaderPosition = config.HeaderPosition;
		}

		public override void ReadXml(XmlNode rootNode)
		{
			base.ReadXml(rootNode);

			var encoding = rootNode.SelectSingleNode("Encoding");
			// A missing or unknown Encoding falls back to Utf8.
			Encoding = System.Enum.TryParse(encoding?.InnerText, out TextEncoding enc) ? enc : TextEncoding.Utf8;

			var sepCharNode = rootNode.SelectSingleNode("Separator");
			// char.TryParse accepts exactly one character, so a stored value such as ;; falls back
			// to a comma.
			SeparatorChar = char.TryParse(sepCharNode.InnerText, out char separator) ? separator : ',';

			var skipLinesNode = rootNode.SelectSingleNode("SkipLinesCount");
			// uint.TryParse rejects negative text, so a stored -1 becomes 0; HeaderPosition below
			// works the same way.
			SkipLinesCount = uint.TryParse(skipLinesNode.InnerText, out uint skipLines) ? skipLines : 0;

			var headerPositionNode = rootNode.SelectSingleNode("HeaderPosition");
			HeaderPosition = uint.TryParse(headerPositionNode.InnerText, out uint headerPosition) ? headerPosition : 0;
		}

        #endregion
	}
}
