/*
 * Turns a SqlCommand into a standalone T-SQL statement by putting a literal of each parameter's
 * value where the parameter is named. CommandAsSql2 builds a case-insensitive map of the parameter
 * names and rewrites the text with a single regex that copies quoted parts unchanged. For each
 * matched name it asks ToLiteral, which picks the literal form from the value's runtime type and,
 * for DateTime, from the parameter's SqlDbType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelsaRen.Common.Scripting
{
    /// <summary>Extensions of <see cref="SqlCommand"/>.</summary>
    public static class SqlCommandExtensions
    {
        /// <summary>
        /// Gets the text of a command as a runnable T-SQL statement, its parameters replaced by literals,
        /// ended by a semicolon and a new line.
        /// </summary>
        /// <param name="command">Command with text and parameters.</param>
        /// <returns>The statement.</returns>
        public static string CommandAsSql2(this SqlCommand command)
        {
            // Keys always carry a leading @, so a parameter named "id" matches "@id" in the text;
            // two parameters that differ only in case or in the prefix make ToDictionary throw.
            Dictionary<string, SqlParameter> parameters = command.Parameters.Cast<SqlParameter>()
                .ToDictionary(p => p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName, StringComparer.OrdinalIgnoreCase);
            string sql = command.CommandText ?? string.Empty;
            if (parameters.Count > 0)
            {
                // Quoted strings and identifiers are matched first so that they are copied unchanged; the longest names are tried first.
                string names = string.Join("|", parameters.Keys.OrderByDescending(n => n.Length).Select(Regex.Escape));
                // The lookahead stops "@id" from replacing the start of a longer name such as
                // "@id2"; parameters[m.Value] finds the entry whatever the case of the match,
                // since the map ignores case.
                sql = Regex.Replace(sql, @"'(?:[^']|'')*'|""(?:[^""]|"""")*""|\[(?:[^\]]|\]\])*\]|(?<p>" + names + @")(?![\w@#$])",
                                    m => m.Groups["p"].Success ? ToLiteral(parameters[m.Value]) : m.Value, RegexOptions.IgnoreCase);
            }

            sql = sql.TrimEnd();
            // Trimming first means "SELECT 1  " becomes "SELECT 1;" and text already ending in ";"
            // gets no second one.
            return (sql.EndsWith(";") ? sql : sql + ";") + Environment.NewLine;
        }

        private static string ToLiteral(SqlParameter parameter)
        {
            object value = parameter.Value;
            // INullable catches SqlTypes nulls such as SqlInt32.Null, which are not DBNull.
            if (value == null || value is DBNull || (value is INullable nullable && nullable.IsNull))
            {
                return "NULL";
            }

            switch (value)
            {
                case bool b:
                    return b ? "1" : "0";
                case byte[] bytes:
                    return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
                case DateTime dateTime:
                    // DateTime and SmallDateTime get three fractional digits, every other type but
                    // Date gets seven.
                    string format = parameter.SqlDbType == SqlDbType.Date ? "yyyy-MM-dd"
                                    : parameter.SqlDbType == SqlDbType.DateTime || parameter.SqlDbType == SqlDbType.SmallDateTime ? "yyyy-MM-ddTHH:mm:ss.fff"
                                    : "yyyy-MM-ddTHH:mm:ss.fffffff";
                    return "'" + dateTime.ToString(format, CultureInfo.InvariantCulture) + "'";
                case DateTimeOffset dateTimeOffset:
                    return "'" + dateTimeOffset.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture) + "'";
                case TimeSpan time:
                    return "'" + time.ToString(@"hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture) + "'";
                case Guid guid:
                    return "'" + guid.ToString() + "'";
                case double d:
                    // "R" keeps enough digits for the value to read back unchanged.
                    return d.ToString("R", CultureInfo.InvariantCulture);
                case float f:
                    return f.ToString("R", CultureInfo.InvariantCulture);
                case IFormattable number:
                    // An enum is written as its underlying number, not its name.
                    return (number is Enum ? (IFormattable)Convert.ChangeType(number, Enum.GetUnderlyingType(number.GetType()), CultureInfo.InvariantCulture) : number).ToString(null, CultureInfo.InvariantCulture);
                case char[] chars:
                    return "N'" + new string(chars).Replace("'", "''") + "'";
                default:
                    // Single quotes are doubled, so it's becomes N'it''s'.
                    return "N'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
            }
        }
    }
}
