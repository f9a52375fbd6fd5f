/*
 * Turns raw field values read from an import source into the CLR values expected for a target SQL
 * Server column type. Convert splits the work by input: strings go through ConvertString, which
 * maps the text to numbers, dates, GUIDs, bytes or spatial and hierarchy types according to the
 * SqlDbType, while non-string values go through ConvertObject, which mainly renders values as text
 * for character columns. Both paths are virtual, so a source-specific subclass can intercept a
 * case and pass the rest back to this class. Number parsing tries the current culture first and
 * falls back to the invariant culture.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Types;

namespace SelsaRen.Pump.Engine.Import
{
    #region DataConverter
    /// <summary>
    /// DataConverter(performs converting data)
    /// </summary>
    internal class DataConverter
    {
        /// <summary>
        /// Convert to some type
        /// </summary>
        /// <param name="value">Value from Text data source</param>
        /// <param name="dbType">Database column type</param>
        /// <param name="typeName">Database type name</param>
        /// <returns></returns>
        public object Convert(object value, SqlDbType dbType, string typeName)
        {
            // A string value, including an empty one, takes the text path; null and every
            // non-string value take ConvertObject.
            string stringValue = value as string;
            if (stringValue != null)
                return ConvertString(stringValue, dbType, typeName);
            return ConvertObject(value, dbType, typeName);
        }

        /// <summary>
        /// Convert text data
        /// </summary>
        /// <param name="value">Value from Text data source</param>
        /// <param name="dbType">Database column type</param>
        /// <param name="typeName">Database type name</param>
        /// <returns></returns>
        protected virtual object ConvertString(string value, SqlDbType dbType, string typeName)
        {
            // NULL, empty string and 'null' (case-insensitive) become database NULL.
            if (string.IsNullOrEmpty(value))
                return DBNull.Value;

            // Compared case-insensitively, so "NULL", "Null" and "null" all become DBNull;
            // whitespace-only text is not caught here and continues to the type switch.
            if (value.Equals(@"null", StringComparison.OrdinalIgnoreCase))
                return DBNull.Value;

            // Parse failures are not caught here: a FormatException or OverflowException from any
            // branch reaches the caller.
            switch (dbType)
            {
                case SqlDbType.BigInt:
                    return ConvertToLong(value);

                case SqlDbType.Int:
                    return ConvertToInt(value);

                case SqlDbType.SmallInt:
                    return ConvertToShort(value);

                case SqlDbType.TinyInt:
                    return ConvertToByte(value);

                case SqlDbType.Bit:
                    // "1" gives true and "0" gives false without parsing; any other text must be
                    // "true" or "false" in any letter case for bool.Parse, otherwise it throws.
                    return value == "1" || (value != "0" && bool.Parse(value));

                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    // All four date-time column types share the current-culture DateTime.Parse, so
                    // a Date column still receives a DateTime carrying any time part that was in
                    // the text.
                    return DateTime.Parse(value);

                case SqlDbType.Time:
                    return TimeSpan.Parse(value);

                case SqlDbType.Float:
                    return ConvertToDouble(value);

                case SqlDbType.Real:
                    return ConvertToFloat(value);

                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return ConvertToDecimal(value);

                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.VarBinary:
                    return ConvertToByteArray(value);

                case SqlDbType.UniqueIdentifier:
                    return Guid.Parse(value);

                // sql_variant has no fixed type, so ConvertVariant infers one from the text.
                case SqlDbType.Variant:
                    return ConvertVariant(value);

                // Udt columns are told apart only by the type name, checked as lowercase
                // substrings in the order hierarchyid, geography, geometry; any other UDT keeps
                // the raw string.
                case SqlDbType.Udt:
                    // SQL hierarchyId .NET type is SqlHierarchyId
                    if (CheckIsSqlHierarchyId(typeName))
                        return SqlHierarchyId.Parse(value);

                    if (CheckIsGeography(typeName))
                        return SqlGeography.Parse(value);

                    if (CheckIsGeometry(typeName))
                        return SqlGeometry.Parse(value);

                    // Others UDT types do not convert right now
                    return value;

                case SqlDbType.DateTimeOffset:
                    return DateTimeOffset.Parse(value);

                // Character, XML and any other unlisted types receive the string unchanged.
                default:
                    return value;
            }
        }


        /// <summary>
        /// Convert others type data
        /// </summary>
        /// <param name="value">Value from Text data source</param>
        /// <param name="dbType">Database column type</param>
        /// <param name="typeName">Database type name</param>
        /// <returns></returns>
        protected virtual object ConvertObject(object value, SqlDbType dbType, string typeName)
        {
            // DBNull stays DBNull except for a hierarchyid UDT, which gets the typed
            // SqlHierarchyId.Null instead.
            if (value == DBNull.Value)
            {
                // SQL hierarchyId .NET type is SqlHierarchyId
                if (dbType == SqlDbType.Udt && CheckIsSqlHierarchyId(typeName))
                    return SqlHierarchyId.Null;
            }
            else if (value != null)
            {
                // Only character column types are converted; any other non-null object is returned
                // as it came.
                switch (dbType)
                {
                    case SqlDbType.Char:
                    case SqlDbType.NChar:
                    case SqlDbType.NText:
                    case SqlDbType.NVarChar:
                    case SqlDbType.Text:
                    case SqlDbType.VarChar:
                        // Numbers, dates and similar values become their ToString text, and byte
                        // arrays become "0x" hex text.
                        return ConvertToString(value);
                }
            }

            return value;
        }

        /// <summary>
        /// Tries parsers in a fixed order and returns the first success, so the order decides the
        /// type: "42" becomes a long, "4.2" a double, "true" a bool, "01:30:00" a TimeSpan, and
        /// text no parser accepts stays a string. The binary and GUID checks come last, so text an
        /// earlier parser accepts never reaches them.
        /// </summary>
        protected virtual object ConvertVariant(string value)
        {
            // Check for Int64
            if (Int64.TryParse(value, out long longValue))
                return longValue;

            // check for Double
            if (double.TryParse(value, out double doubleValue))
                return doubleValue;

            // check for Bool
            if (bool.TryParse(value, out bool boolResult))
                return boolResult;

            // check for TimeSpan
            if (TimeSpan.TryParse(value, out var timeSpanResult))
                return timeSpanResult;

            // check for DateTime
            if (DateTime.TryParse(value, out var dateTimeResult))
                return dateTimeResult;

            // check for Binary
            if (value.StartsWith(@"0x"))
                return ConvertToByteArray(value);

            // check for Guid
            if (CheckIsGuid(value))
                return Guid.Parse(value);

            return value;
        }

        /// <summary>
        /// Decodes hex text with or without a "0x" prefix into bytes, the inverse of the
        /// byte-array-to-text conversion below.
        /// </summary>
        protected virtual byte[] ConvertToByteArray(string value)
        {
            // An odd length cannot hold whole byte pairs; the two-character prefix does not change
            // the parity, so the same test covers both forms.
            if (value.Length % 2 != 0)
                throw new FormatException();

            // Lowercasing lets the prefix test also match "0X" and normalizes the hex digits.
            value = value.ToLower();

            bool isHexString = value.StartsWith(@"0x");

            // Example: "0x0aff" has length 6, so 6 / 2 - 1 = 2 bytes; "0aff" without the prefix
            // also gives 4 / 2 = 2 bytes.
            byte[] memoryList = new byte[isHexString ? value.Length / 2 - 1 : value.Length / 2];

            for (int index = 0; index < memoryList.Length; index++)
            {
                // Skips the two prefix characters when present, so byte 1 of "0x0aff" is read from
                // position 4 as "ff", which is 255.
                int readFrom = isHexString ? 2 + 2 * index : 2 * index;
                // A non-hex pair makes Convert.ToByte throw a FormatException.
                memoryList[index] = System.Convert.ToByte(value.Substring(readFrom, 2), 16);
            }

            return memoryList;
        }

        /// <summary>
        /// True for exactly the three binary column types that ConvertString decodes from hex text.
        /// </summary>
        protected static bool CheckIsByteArray(SqlDbType type)
        {
            return type == SqlDbType.Binary
                   || type == SqlDbType.VarBinary
                   || type == SqlDbType.Image;
        }

        /// <summary>
        /// Accepts 32 hex digits grouped 8-4-4-4-12 with optional hyphens and an optional
        /// surrounding brace or parenthesis, per the pattern at the end of the class.
        /// </summary>
        protected static bool CheckIsGuid(string value)
        {
            return m_guidRegex.IsMatch(value);
        }


        /// <summary>
        /// Indicate type name is SQL hierarchyId.
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        private static bool CheckIsSqlHierarchyId(string typeName)
        {
            // Case-sensitive substring test: a name containing "hierarchyid", such as one with a
            // schema prefix, matches, while "HierarchyId" does not.
            return typeName.Contains("hierarchyid");
        }


        /// <summary>
        /// Indicate type name is SQL geography.
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        private static bool CheckIsGeography(string typeName)
        {
            // Same case-sensitive substring test as for hierarchyid, here for "geography".
            return typeName.Contains("geography");
        }


        /// <summary>
        /// Indicate type name is SQL Geometry.
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        private static bool CheckIsGeometry(string typeName)
        {
            // Same case-sensitive substring test as for hierarchyid, here for "geometry".
            return typeName.Contains("geometry");
        }

        /// <summary>
        /// Byte arrays are rendered as hex text; everything else uses its own ToString.
        /// </summary>
        private static string ConvertToString(object value)
        {
            byte[] memoryList = value as Byte[];

            if (memoryList != null)
                return ConvertToString(memoryList);

            return value.ToString();
        }

        private static string ConvertToString(byte[] memoryList)
        {
            // An empty array gives an empty string rather than a bare "0x".
            if (memoryList.Length == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            sb.Append("0x");
            foreach (byte memory in memoryList)
            {
                // Two uppercase hex digits per byte: {0x0A, 0xFF} becomes "0x0AFF", which
                // ConvertToByteArray reads back to the same bytes.
                sb.Append(memory.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses with the current culture first and retries with the invariant culture only on a
        /// FormatException; an OverflowException from either attempt is not caught. The integer and
        /// floating-point helpers below follow the same pattern.
        /// </summary>
        private static long ConvertToLong(string value)
        {
            try
            {
                // NumberStyles.Any also permits currency symbols, thousands separators,
                // parentheses for negatives and exponents.
                return long.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return long.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        private static int ConvertToInt(string value)
        {
            try
            {
                return int.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return int.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        private static short ConvertToShort(string value)
        {
            try
            {
                return short.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return short.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        private static byte ConvertToByte(string value)
        {
            try
            {
                return byte.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return byte.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        private static double ConvertToDouble(string value)
        {
            try
            {
                return double.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return double.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        private static float ConvertToFloat(string value)
        {
            try
            {
                return float.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return float.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Serves Decimal, Money and SmallMoney alike; the narrower ranges of the money types are
        /// not checked here.
        /// </summary>
        private static decimal ConvertToDecimal(string value)
        {
            try
            {
                return decimal.Parse(value, NumberStyles.Any);
            }
            catch (FormatException)
            {
                return decimal.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Compiled once and shared by all instances; IgnoreCase lets upper- and lowercase hex
        /// digits both match.
        /// </summary>
        private static readonly Regex m_guidRegex = new Regex(
            @"^[{(]?[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}[)}]?$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
    }
    #endregion
}
