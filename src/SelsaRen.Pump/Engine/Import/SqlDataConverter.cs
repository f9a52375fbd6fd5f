/*
 * Converts values read from SQL script text, where literals carry SQL quoting, into typed values
 * for the target columns. For a typed column, ConvertString turns the word null in any case into
 * DBNull, accepts only 0 and 1 for bit, sends date and time types through a chain of parsers, and
 * strips the N prefix and quotes from text types. ConvertVariant guesses a type for untyped values
 * by trying parsers in a fixed order. Anything not handled here goes to the base conversion, with
 * uniqueidentifier and UDT literals unquoted first.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class SqlDataConverter : DataConverter
    {
        protected override object ConvertString(string value, SqlDbType dbType, string typeName)
        {
            // Checked before the type switch, so even text columns receive DBNull for an unquoted
            // NULL; a quoted 'null' does not match and stays text.
            if (value.Equals("null", StringComparison.OrdinalIgnoreCase))
                return DBNull.Value;

            switch (dbType)
            {
                case SqlDbType.Bit:
                    return ConvertToBoolean(value);

                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    return ConvertToDateTime(value);

                case SqlDbType.DateTimeOffset:
                    return ConvertToDateTimeOffset(value);

                case SqlDbType.Time:
                    var timeSpan = ConvertToTimeSpan(value);
                    // When no time of day can be parsed, the base conversion gets the original
                    // value.
                    if (timeSpan != null)
                        return timeSpan.Value;
                    break;

                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                case SqlDbType.Xml:
                    return GetText(value);

                case SqlDbType.UniqueIdentifier:
                case SqlDbType.Udt:
                    // Only the quotes are stripped here, and parsing the GUID or UDT literal is
                    // left to the base.
                    value = GetText(value);
                    break;
            }

            return base.ConvertString(value, dbType, typeName);
        }

        protected override object ConvertVariant(string value)
        {
            if (value.StartsWith("0x"))
                return ConvertToByteArray(value);

            // The order matters: "42" is returned here as a long, although TimeSpan.TryParse would
            // read it as 42 days.
            if (long.TryParse(value, out var integerValue))
                return integerValue;

            if (TimeSpan.TryParse(GetDateTimeValue(value), out var timeSpanValue))
                return timeSpanValue;

            if (double.TryParse(value, out var doubleValue))
                return doubleValue;

            // Quotes are trimmed so that quoted GUID literals parse.
            if (Guid.TryParse(value.Trim('\''), out var guidValue))
                return guidValue;

            try
            {
                // ConvertToDateTime ends with SqlDateTime.Parse, which throws FormatException when
                // nothing matches, and that case falls through to plain text.
                return ConvertToDateTime(value);
            }
            catch (FormatException)
            {
            }

            return GetText(value);
        }

        private static bool ConvertToBoolean(string value)
        {
            switch (value)
            {
                // Only the literals 0 and 1 are accepted; true, false or a quoted '1' throw.
                case "0":
                    return false;

                case "1":
                    return true;
            }

            throw new InvalidOperationException(string.Format("Incorrect bit value '{0}'", value));
        }

        private static DateTime ConvertToDateTime(string value)
        {
            // The quote-stripped text is tried with the invariant culture first, then with each
            // compact format, and last with SqlDateTime.Parse, whose failure reaches the caller.
            if (DateTime.TryParse(GetDateTimeValue(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out var convertedValue))
                return convertedValue;

            foreach (var dateTimeFormat in m_dateTimeFormats)
            {
                if (DateTime.TryParseExact(GetDateTimeValue(value), dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out convertedValue))
                    return convertedValue;
            }

            return SqlDateTime.Parse(GetDateTimeValue(value)).Value;
        }

        private static DateTimeOffset ConvertToDateTimeOffset(string value)
        {
            if (DateTimeOffset.TryParse(GetDateTimeValue(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out var convertedValue))
                return convertedValue;

            foreach (var dateTimeFormat in m_dateTimeOffsetFormats)
            {
                if (DateTimeOffset.TryParseExact(GetDateTimeValue(value), dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out convertedValue))
                    return convertedValue;
            }

            // The fallback DateTime carries no offset, so DateTimeOffset gives it the local time
            // zone's offset.
            return new DateTimeOffset(SqlDateTime.Parse(GetDateTimeValue(value)).Value);
        }

        private static TimeSpan? ConvertToTimeSpan(string value)
        {
            // Unlike the other parsers this uses the installed UI culture. A value such as
            // '13:45:07' parses as a DateTime, and only its TimeOfDay is kept, so any date part is
            // dropped.
            if (DateTime.TryParse(GetDateTimeValue(value), CultureInfo.InstalledUICulture, DateTimeStyles.None, out var result))
                return result.TimeOfDay;

            return null;
        }

        private static string GetDateTimeValue(string text)
        {
            return text.Trim('\'');
        }

        private static string GetText(string value)
        {
            // value could be N'text' or 'text'
            if (value.StartsWith("N'"))
                value = value.Substring(1);

            // For N'it''s', the N is removed, all leading and trailing quotes are trimmed, and
            // doubled quotes are halved, giving it's.
            return value.TrimStart('\'').TrimEnd('\'').Replace("''", "'");
        }

        /// <summary>
        /// Compact forms without separators, tried only after the general invariant parse fails,
        /// with four-digit-year forms before two-digit ones.
        /// </summary>
        private static readonly string[] m_dateTimeFormats = {"yyyyMMdd", "yyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.fff", "yyMMdd HH:mm:ss", "yyMMdd HH:mm:ss.fff"};
        private static readonly string[] m_dateTimeOffsetFormats = {"yyyyMMdd zzz", "yyMMdd zzz", "yyyyMMdd HH:mm:ss zzz", "yyyyMMdd HH:mm:ss.fff zzz", "yyMMdd HH:mm:ss zzz", "yyMMdd HH:mm:ss.fff zzz"};
    }
}
