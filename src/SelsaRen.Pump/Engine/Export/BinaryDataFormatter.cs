using System.Text;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary> 
    /// Class that converts BYTE arrays to <see cref="string"/>
    /// </summary>
    static class BinaryDataFormatter
    {
        #region private static readonly fields

        /// <summary>
        /// String table.
        /// We use a static look-up table to avoid
        /// calling the string conversion routine.
        /// </summary>
        private static readonly string[] m_hexStringTable;

        #endregion
        #region static constructor

        /// <summary>
        /// Initializes the <see cref="BinaryDataFormatter"/> class.
        /// This table is only initialized once
        /// and used by all instances of
        /// BinaryDataFormatter.
        /// </summary>
        static BinaryDataFormatter()
        {
            // Entry i holds i as two uppercase hex digits, so 10 gives "0A" and 255 gives "FF".
            // Because every byte value is a valid index, no bounds check is needed in Format.
            m_hexStringTable = new string[256];
            for (int i = 0; i < 256; i++)
            {
                m_hexStringTable[i] = i.ToString("X2");
            }
        }

        #endregion

        /// <summary>
        /// Formats bytes as a hexadecimal string.
        /// </summary>
        /// <param name="bytes">Bytes to format.</param>
        /// <param name="includeHexPrefix">Whether to prepend "0x".</param>
        /// <returns>Hexadecimal string.</returns>
        public static string Format(byte[] bytes, bool includeHexPrefix = true)
        {
            // Two characters per byte, plus two for "0x": 3 bytes need 8 with the prefix and 6
            // without. An empty array yields "0x" or "". A null array throws.
            var sb = new StringBuilder(includeHexPrefix ? 2 * (bytes.Length + 1) : 2 * bytes.Length);
            if (includeHexPrefix)
            {
                sb.Append("0x");
            }
            foreach (byte byteValue in bytes)
            {
                sb.Append(m_hexStringTable[byteValue]);
            }
            return sb.ToString();
        }
    }
}
