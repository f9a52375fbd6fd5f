using System;
using System.Data;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Service for formatting data according to the export data format options.
    /// </summary>
    internal sealed class DataFormatter
    {
        /// <summary>Constructor.</summary>
        /// <param name="dataFormats">Export data formats options.</param>
        public DataFormatter(ExportDataFormats dataFormats)
        {
            m_dataFormats = dataFormats;
        }

        /// <summary>
        /// Formats the data according to its runtime type and the export data format options.
        /// </summary>
        /// <param name="value">Data to format.</param>
        /// <param name="type">SQL type of the data to format.</param>
        /// <returns>Formatted data value.</returns>
        public string Format(object value, SqlDbType type)
        {
            // Order matters: DBNull is handled first so no type-specific cast sees it. Date is
            // tested before DateTime, and Variant columns are dispatched on the value's runtime
            // type.
            if (IsNull(value))
                return FormatNull();
            if (IsInteger(value, type))
                return FormatInteger(value);
            if (IsBoolean(value, type))
                return FormatBoolean(value);
            if (IsDate(type))
                return FormatDate(value);
            if (IsDateTime(value, type))
                return FormatDateTime(value);
            if (IsTime(value, type))
                return FormatTime(value);
            if (IsFloat(value, type))
                return FormatFloat(value);
            if (IsCurrency(value, type))
                return FormatCurrency(value);
            if (IsBinary(value, type))
                return FormatBinary(value);
            // Anything not matched above, e.g. strings, Guid or SqlDbType.Decimal values, uses
            // ToString with the current culture.
            return value.ToString();
        }

        /// <summary>
        /// Formats null value according to format options.
        /// </summary>
        /// <returns>Formatted value of null.</returns>
        private string FormatNull()
        {
            // m_dataFormats may be null, in which case every option takes its lower-case or
            // unformatted default.
            if (m_dataFormats != null && m_dataFormats.IsNullUppercase)
                return "NULL";
            return "null";
        }

        /// <summary>
        /// Formats integer value according to format options.
        /// </summary>
        /// <param name="value">Integer value to format.</param>
        /// <returns>Formatted integer value.</returns>
        private string FormatInteger(object value)
        {
            // An empty format falls back to ToString. Only FormatException is wrapped, with the
            // value and format in the message. E.g. "N0" on 1234 gives "1,234" under en-US
            // culture.
            if (m_dataFormats != null && !string.IsNullOrEmpty(m_dataFormats.IntegerFormat))
            {
                try
                {
                    // A value of none of these four types falls through to ToString even when a
                    // format is set.
                    if (value is byte)
                        return Convert.ToByte(value).ToString(m_dataFormats.IntegerFormat);
                    if (value is Int16)
                        return Convert.ToInt16(value).ToString(m_dataFormats.IntegerFormat);
                    if (value is Int32)
                        return Convert.ToInt32(value).ToString(m_dataFormats.IntegerFormat);
                    if (value is Int64)
                        return Convert.ToInt64(value).ToString(m_dataFormats.IntegerFormat);
                }
                catch (FormatException exception)
                {
                    throw new ApplicationException(string.Format(
                        Resources.IntegerFormatError, value, m_dataFormats.IntegerFormat), exception);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Formats boolean value according to format options.
        /// </summary>
        /// <param name="value">Boolean value to format.</param>
        /// <returns>Formatted boolean value.</returns>
        private string FormatBoolean(object value)
        {
            // Boolean.ToString gives "True"/"False", so the result is always re-cased to
            // "true"/"false" or "TRUE"/"FALSE".
            string formattedValue = Convert.ToBoolean(value).ToString();
            return m_dataFormats != null && m_dataFormats.IsBooleanUppercase ?
                formattedValue.ToUpper() : formattedValue.ToLower();
        }

        /// <summary>
        /// Formats date value according to format options.
        /// </summary>
        /// <param name="value">Date value to format.</param>
        /// <returns>Formatted date value.</returns>
        private string FormatDate(object value)
        {
            if (m_dataFormats != null && !string.IsNullOrEmpty(m_dataFormats.DateFormat))
            {
                try
                {
                    return Convert.ToDateTime(value).ToString(m_dataFormats.DateFormat);
                }
                catch (FormatException exception)
                {
                    throw new ApplicationException(
                        string.Format(Resources.DateFormatError, value, m_dataFormats.DateFormat),
                        exception);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Formats date time value according to format options.
        /// </summary>
        /// <param name="value">Date time value to format.</param>
        /// <returns>Formatted date time value.</returns>
        private string FormatDateTime(object value)
        {
            if (m_dataFormats != null && !string.IsNullOrEmpty(m_dataFormats.DateTimeFormat))
            {
                try
                {
                    return Convert.ToDateTime(value).ToString(m_dataFormats.DateTimeFormat);
                }
                catch (FormatException exception)
                {
                    throw new ApplicationException(
                        string.Format(Resources.DateTimeFormatError, value, m_dataFormats.DateTimeFormat),
                        exception);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Formats time value according to format options.
        /// </summary>
        /// <param name="value">Time value to format.</param>
        /// <returns>Formatted time value.</returns>
        private string FormatTime(object value)
        {
            if (m_dataFormats != null && !string.IsNullOrEmpty(m_dataFormats.TimeFormat))
            {
                try
                {
                    // The cast requires a real TimeSpan; an InvalidCastException is not caught
                    // here. Custom TimeSpan formats need escaped separators, e.g. "hh\:mm";
                    // "hh:mm" throws FormatException.
                    return ((TimeSpan)value).ToString(m_dataFormats.TimeFormat);
                }
                catch (FormatException exception)
                {
                    throw new ApplicationException(
                        string.Format(Resources.TimeFormatError, value, m_dataFormats.TimeFormat),
                        exception);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Formats floating point value according to format options.
        /// </summary>
        /// <param name="value">Floating point value to format.</param>
        /// <returns>Formatted floating point value.</returns>
        private string FormatFloat(object value)
        {
            if (m_dataFormats != null && !string.IsNullOrEmpty(m_dataFormats.FloatFormat))
            {
                try
                {
                    // Float columns arrive as Double and Real columns as Single; any other runtime
                    // type falls through to ToString.
                    if (value is Double)
                        return Convert.ToDouble(value).ToString(m_dataFormats.FloatFormat);
                    if (value is Single)
                        return Convert.ToSingle(value).ToString(m_dataFormats.FloatFormat);
                }
                catch (FormatException exception)
                {
                    throw new ApplicationException(
                        string.Format(Resources.FloatFormatError, value, m_dataFormats.FloatFormat),
                        exception);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Formats currency value according to format options.
        /// </summary>
        /// <param name="value">Currency value to format.</param>
        /// <returns>Formatted currency value.</returns>
        private string FormatCurrency(object value)
        {
            if (m_dataFormats != null && !string.IsNullOrEmpty(m_dataFormats.CurrencyFormat))
            {
                try
                {
                    // Money and SmallMoney values arrive as decimal; SqlDbType.Decimal is not
                    // routed here.
                    return Convert.ToDecimal(value).ToString(m_dataFormats.CurrencyFormat);
                }
                catch (FormatException exception)
                {
                    throw new ApplicationException(
                        string.Format(Resources.CurrencyFormatError, value, m_dataFormats.CurrencyFormat),
                        exception);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Formats binary value according to format options.
        /// </summary>
        /// <param name="value">Binary value to format.</param>
        /// <returns>Formatted binary value.</returns>
        private static string FormatBinary(object value)
        {
            byte[] bytes = (byte[])value;
            // An empty array gives an empty string rather than a bare prefix.
            return bytes.Length > 0 ? BinaryDataFormatter.Format(bytes, includeHexPrefix: true) 
                : string.Empty;
        }

        /// <summary>
        /// Checks whether the value is a null value.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>True if value is a null value.</returns>
        private static bool IsNull(object value)
        {
            // Only DBNull counts as a database null here.
            return value is DBNull;
        }

        /// <summary>
        /// Checks whether the value and value type are integer values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are integer values.</returns>
        private static bool IsInteger(object value, SqlDbType type)
        {
            // For declared types only the SqlDbType decides and the value is not inspected; for
            // Variant only the CLR type of the value decides.
            return type == SqlDbType.Variant
                ? value is Int64 || value is Int32 || value is Int16 || value is Byte
                : type == SqlDbType.TinyInt || type == SqlDbType.SmallInt ||
                   type == SqlDbType.Int || type == SqlDbType.BigInt;
        }

        /// <summary>
        /// Checks whether the value and value type are boolean values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are boolean values.</returns>
        private static bool IsBoolean(object value, SqlDbType type)
        {
            return type == SqlDbType.Variant ? value is bool : type == SqlDbType.Bit;
        }

        /// <summary>
        /// Checks whether the value type is date value.
        /// </summary>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value type is date value.</returns>
        private static bool IsDate(SqlDbType type)
        {
            // There is no Variant branch: a date stored in sql_variant arrives as DateTime and
            // uses DateTimeFormat via IsDateTime.
            return type == SqlDbType.Date;
        }

        /// <summary>
        /// Checks whether the value and value type are date time values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are date time values.</returns>
        private static bool IsDateTime(object value, SqlDbType type)
        {
            // DateTimeOffset is not listed and falls through to ToString.
            return type == SqlDbType.Variant ? value is DateTime
                : type == SqlDbType.DateTime || type == SqlDbType.DateTime2 ||
                  type == SqlDbType.SmallDateTime;
        }

        /// <summary>
        /// Checks whether the value and value type are time values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are time values.</returns>
        private static bool IsTime(object value, SqlDbType type)
        {
            return type == SqlDbType.Variant ? value is TimeSpan : type == SqlDbType.Time;
        }

        /// <summary>
        /// Checks whether the value and value type are floating point values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are floating point values.</returns>
        private static bool IsFloat(object value, SqlDbType type)
        {
            return type == SqlDbType.Variant ? value is Double || value is Single
                : type == SqlDbType.Float || type == SqlDbType.Real;
        }

        /// <summary>
        /// Checks whether the value and value type are currency values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are currency values.</returns>
        private static bool IsCurrency(object value, SqlDbType type)
        {
            return type == SqlDbType.Variant
                ? value is decimal
                : type == SqlDbType.Money || type == SqlDbType.SmallMoney;
        }

        /// <summary>
        /// Checks whether the value and value type are binary values.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="type">Value type to check.</param>
        /// <returns>True if value and value type are binary values.</returns>
        private static bool IsBinary(object value, SqlDbType type)
        {
            // Timestamp (rowversion) values are written as binary, like Binary and VarBinary.
            return type == SqlDbType.Variant
                ? value is byte[]
                : type == SqlDbType.Binary || type == SqlDbType.VarBinary ||
                  type == SqlDbType.Image || type == SqlDbType.Timestamp;
        }

        /// <summary>Export data format options.</summary>
        private readonly ExportDataFormats m_dataFormats;
    }
}
