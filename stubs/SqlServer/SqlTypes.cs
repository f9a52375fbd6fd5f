// Stand-in for Microsoft SQL Server, written for this project: the SQL Server data types of the SQL layer,
// how each is stored in SQLite, and the conversions between the CLR values of the contract and SQLite values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>How the values of a type are stored and converted.</summary>
    internal enum TypeKind
    {
        Bit, Integer, Real, Decimal, Date, Time, DateTime, DateTimeOffset, Guid, String, Binary, Variant
    }

    /// <summary>A declared SQL Server type: base type, alias (sysname), length in bytes, precision and scale.</summary>
    internal sealed class SqlType
    {
        private static readonly CultureInfo s_invariant = CultureInfo.InvariantCulture;

        // name, system_type_id, max_length, precision, scale, kind
        private static readonly Dictionary<string, (int Id, int Length, int Precision, int Scale, TypeKind Kind)> s_types =
            new Dictionary<string, (int, int, int, int, TypeKind)>(StringComparer.OrdinalIgnoreCase)
            {
                ["bit"] = (104, 1, 1, 0, TypeKind.Bit), ["tinyint"] = (48, 1, 3, 0, TypeKind.Integer),
                ["smallint"] = (52, 2, 5, 0, TypeKind.Integer), ["int"] = (56, 4, 10, 0, TypeKind.Integer),
                ["bigint"] = (127, 8, 19, 0, TypeKind.Integer), ["real"] = (59, 4, 24, 0, TypeKind.Real),
                ["float"] = (62, 8, 53, 0, TypeKind.Real), ["decimal"] = (106, 9, 18, 0, TypeKind.Decimal),
                ["numeric"] = (108, 9, 18, 0, TypeKind.Decimal), ["money"] = (60, 8, 19, 4, TypeKind.Decimal),
                ["smallmoney"] = (122, 4, 10, 4, TypeKind.Decimal), ["date"] = (40, 3, 10, 0, TypeKind.Date),
                ["time"] = (41, 5, 16, 7, TypeKind.Time), ["datetime"] = (61, 8, 23, 3, TypeKind.DateTime),
                ["datetime2"] = (42, 8, 27, 7, TypeKind.DateTime), ["smalldatetime"] = (58, 4, 16, 0, TypeKind.DateTime),
                ["datetimeoffset"] = (43, 10, 34, 7, TypeKind.DateTimeOffset), ["uniqueidentifier"] = (36, 16, 0, 0, TypeKind.Guid),
                ["char"] = (175, 1, 0, 0, TypeKind.String), ["varchar"] = (167, 1, 0, 0, TypeKind.String),
                ["nchar"] = (239, 2, 0, 0, TypeKind.String), ["nvarchar"] = (231, 2, 0, 0, TypeKind.String),
                ["text"] = (35, 16, 0, 0, TypeKind.String), ["ntext"] = (99, 16, 0, 0, TypeKind.String),
                ["xml"] = (241, -1, 0, 0, TypeKind.String), ["binary"] = (173, 1, 0, 0, TypeKind.Binary),
                ["varbinary"] = (165, 1, 0, 0, TypeKind.Binary), ["image"] = (34, 16, 0, 0, TypeKind.Binary),
                ["timestamp"] = (189, 8, 0, 0, TypeKind.Binary), ["sql_variant"] = (98, 8016, 0, 0, TypeKind.Variant),
            };

        public string Name;
        public string Alias;
        public int MaxLength;
        public byte Precision, Scale;

        /// <summary>The rows of sys.types: every system type plus the alias sysname.</summary>
        public static IEnumerable<(string Name, int SystemId, int UserId, SqlType Type)> SystemTypes =>
            s_types.Keys.Select(n => (n, s_types[n].Id, s_types[n].Id, Parse(n)))
                   .Concat(new[] { ("sysname", 231, 256, Parse("sysname")) });

        public TypeKind Kind => s_types[Name].Kind;

        public int SystemTypeId => s_types[Name].Id;

        public int UserTypeId => Alias != null ? 256 : SystemTypeId;

        public bool IsCharacter => Name.EndsWith("char") || Name == "text" || Name == "ntext";

        /// <summary>The number of characters or bytes a value may have, or 0 when unlimited or fixed.</summary>
        public int LengthLimit => MaxLength <= 0 || !(IsCharacter || Name.EndsWith("binary")) ? 0 : Name.StartsWith("n") ? MaxLength / 2 : MaxLength;

        /// <summary>The column type of a STRICT SQLite table.</summary>
        public string Storage => Kind == TypeKind.Bit || Kind == TypeKind.Integer ? "INT" : Kind == TypeKind.Real ? "REAL"
            : Kind == TypeKind.Binary ? "BLOB" : Kind == TypeKind.Variant ? "ANY" : "TEXT";

        /// <summary>The collation that makes SQLite compare the stored values as SQL Server does, or null.</summary>
        public string Collation => Kind == TypeKind.String || Kind == TypeKind.Guid ? "SSCI" : Kind == TypeKind.Decimal ? "SSNUM"
            : Kind >= TypeKind.Date && Kind <= TypeKind.DateTimeOffset ? "SSDATE" : null;

        /// <summary>The type for CAST in SQLite.</summary>
        public string CastType => Storage == "INT" ? "INTEGER" : Storage == "ANY" ? "TEXT" : Kind == TypeKind.Decimal ? "NUMERIC" : Storage;

        /// <summary>Parses a declared type such as "nvarchar(50)", "[decimal](18, 2)", "int(4)" or "sysname"; null when unknown.</summary>
        public static SqlType Parse(string text)
        {
            text = text.Replace("[", string.Empty).Replace("]", string.Empty).Replace("\"", string.Empty).Trim();
            int open = text.IndexOf('(');
            string name = (open < 0 ? text : text.Substring(0, open)).Trim().ToLowerInvariant();
            string[] args = open < 0 ? new string[0] : text.Substring(open + 1).TrimEnd(')', ' ').Split(',').Select(a => a.Trim()).ToArray();
            return Create(name, args);
        }

        /// <summary>Creates a type from its name and the arguments in its parentheses.</summary>
        public static SqlType Create(string name, IList<string> args)
        {
            name = name.ToLowerInvariant();
            int arg0 = args.Count > 0 && int.TryParse(args[0], out int a0) ? a0 : args.Count > 0 && args[0].ToLowerInvariant() == "max" ? -1 : -2;
            int arg1 = args.Count > 1 && int.TryParse(args[1], out int a1) ? a1 : -2;
            switch (name)
            {
                case "sysname": return new SqlType { Name = "nvarchar", Alias = "sysname", MaxLength = 256 };
                case "rowversion": name = "timestamp"; break;
                case "integer": name = "int"; break;
                case "double": name = "float"; break;
                case "dec": name = "decimal"; break;
                case "character": name = "char"; break;
                case "float" when arg0 > 0 && arg0 <= 24: name = "real"; break;
            }

            if (!s_types.TryGetValue(name, out var info))
            {
                return null;
            }

            var type = new SqlType { Name = name, MaxLength = info.Length, Precision = (byte)info.Precision, Scale = (byte)info.Scale };
            switch (name)
            {
                case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary":
                    // A length above 8000 bytes (4000 characters for nchar and nvarchar) is
                    // accepted here, where SQL Server rejects the declaration; a length that does
                    // not parse falls back to 1 instead of failing.
                    type.MaxLength = arg0 == -1 ? -1 : Math.Max(1, arg0) * info.Length;
                    break;
                case "decimal": case "numeric":
                    // A precision outside 1 to 38 falls back to 18, and a scale above the
                    // precision becomes 0, where SQL Server raises an error for both.
                    int precision = arg0 > 0 && arg0 <= 38 ? arg0 : 18;
                    type.Precision = (byte)precision;
                    type.Scale = (byte)(arg1 >= 0 && arg1 <= precision ? arg1 : 0);
                    type.MaxLength = precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;
                    break;
                case "time": case "datetime2": case "datetimeoffset":
                    // A scale above 7 falls back to 7 here, while SQL Server rejects the
                    // declaration.
                    int scale = arg0 >= 0 && arg0 <= 7 ? arg0 : 7;
                    int extra = name == "time" ? 0 : name == "datetime2" ? 3 : 5;
                    type.Scale = (byte)scale;
                    type.MaxLength = (scale <= 2 ? 3 : scale <= 4 ? 4 : 5) + extra;
                    type.Precision = (byte)((scale == 0 ? 8 : 9 + scale) + (name == "time" ? 0 : name == "datetime2" ? 11 : 18));
                    break;
            }

            return type;
        }

        /// <summary>The declared type of an RPC parameter.</summary>
        public static SqlType Of(Parameter parameter)
        {
            SqlType type = Create(parameter.TypeName ?? "nvarchar", new string[0]) ?? Parse("nvarchar(max)");
            if (parameter.MaxLength != 0) type.MaxLength = parameter.MaxLength;
            if (parameter.Precision != 0) type.Precision = parameter.Precision;
            type.Scale = parameter.Scale != 0 || parameter.Precision != 0 ? parameter.Scale : type.Scale;
            return type;
        }

        /// <summary>Rebuilds a type from the columns of sys.columns.</summary>
        public static SqlType FromCatalog(int systemTypeId, int userTypeId, int maxLength, int precision, int scale)
        {
            if (userTypeId == 256)
            {
                return Parse("sysname");
            }

            string name = s_types.First(t => t.Value.Id == systemTypeId).Key;
            return new SqlType { Name = name, MaxLength = maxLength, Precision = (byte)precision, Scale = (byte)scale };
        }

        /// <summary>The type of MIN, MAX, SUM or AVG over values of this type.</summary>
        public SqlType Aggregate(string function)
        {
            if (function == "min" || function == "max") return this;
            switch (Kind)
            {
                case TypeKind.Integer: return Parse(Name == "bigint" ? "bigint" : "int");
                case TypeKind.Decimal: return Name.EndsWith("money") ? Parse("money") : Parse($"decimal(38,{(function == "avg" ? Math.Max((int)Scale, 6) : Scale)})");
                // SUM and AVG over bit, string, date, guid or binary values give float here, where
                // SQL Server rejects them as an invalid operand type.
                default: return Parse("float");
            }
        }

        /// <summary>Describes a result column of this type.</summary>
        public ResultColumn ToColumn(string name, bool nullable = true)
        {
            return new ResultColumn { Name = name, TypeName = Name, MaxLength = MaxLength, Precision = Precision, Scale = Scale, Nullable = nullable };
        }
    }

    /// <summary>Conversions between CLR values, SQLite values and SQL Server types.</summary>
    internal static class SqlValues
    {
        private static readonly CultureInfo s_invariant = CultureInfo.InvariantCulture;
        private static readonly string[] s_dateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyyMMdd HH:mm:ss.FFFFFFF", "yyyyMMdd HH:mm", "yyyyMMdd",
            "yyyy-MM-dd HH:mm", "yyyy-MM-dd'T'HH:mm", "HH:mm:ss.FFFFFFF", "HH:mm"
        };

        /// <summary>Converts a CLR value (a parameter or a bulk row value) to what SQLite stores for the given type.</summary>
        public static object ToSqlite(object value, SqlType type)
        {
            switch (value)
            {
                case null: case DBNull _: return null;
                case bool b: return b ? 1L : 0L;
                case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _: case long _:
                    return Convert.ToInt64(value, s_invariant);
                case float f: return double.Parse(f.ToString("R", s_invariant), s_invariant);
                case double d: return d;
                case decimal m: return FormatDecimal(m);
                case DateTime dt: return dt.ToString(type?.Kind == TypeKind.Date ? "yyyy-MM-dd" : type?.Name == "datetime" || type?.Name == "smalldatetime" ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss.fffffff", s_invariant);
                case DateTimeOffset dto: return dto.ToString("yyyy-MM-dd HH:mm:ss.fffffff zzz", s_invariant);
                case TimeSpan ts: return ts.ToString(@"hh\:mm\:ss\.fffffff", s_invariant);
                case Guid g: return g.ToString("D").ToUpperInvariant();
                case byte[] bytes: return type?.Kind == TypeKind.Guid && bytes.Length == 16 ? new Guid(bytes).ToString("D").ToUpperInvariant() : (object)bytes;
                case char c: return c.ToString();
                default: return Convert.ToString(value, s_invariant);
            }
        }

        /// <summary>Converts a value read from SQLite (long, double, string, byte[] or null) to the CLR value of the type.</summary>
        public static object FromSqlite(object value, SqlType type)
        {
            if (value == null)
            {
                return null;
            }

            try
            {
                switch (type.Kind)
                {
                    case TypeKind.Bit:
                        return value is string s0 ? s0.Equals("true", StringComparison.OrdinalIgnoreCase) || (s0 != "false" && ToDecimal(s0) != 0) : Convert.ToDouble(value, s_invariant) != 0;
                    case TypeKind.Integer:
                        // A double is rounded to the nearest integer, ties to even, whereas SQL
                        // Server truncates when converting float to an integer type; a string such
                        // as "2.7" is truncated to 2 here, where SQL Server's conversion fails.
                        long l = value is string s1 ? (long)ToDecimal(s1) : value is double dbl ? (long)Math.Round(dbl) : Convert.ToInt64(value, s_invariant);
                        return type.Name == "tinyint" ? (object)checked((byte)l) : type.Name == "smallint" ? (object)checked((short)l) : type.Name == "int" ? (object)checked((int)l) : l;
                    case TypeKind.Real:
                        double d = value is string s2 ? double.Parse(s2, NumberStyles.Float, s_invariant) : Convert.ToDouble(value, s_invariant);
                        return type.Name == "real" ? (object)(float)d : d;
                    case TypeKind.Decimal:
                        return Math.Round(value is string s3 ? ToDecimal(s3) : value is double d3 ? (decimal)d3 : Convert.ToDecimal(value, s_invariant), type.Scale, MidpointRounding.AwayFromZero);
                    case TypeKind.Date:
                        return ParseDate(ToText(value)).DateTime.Date;
                    case TypeKind.DateTime:
                        return ParseDate(ToText(value)).DateTime;
                    case TypeKind.DateTimeOffset:
                        return ParseDate(ToText(value));
                    case TypeKind.Time:
                        return ParseDate(ToText(value)).TimeOfDay;
                    case TypeKind.Guid:
                        return value is byte[] g ? new Guid(g) : Guid.Parse(ToText(value));
                    case TypeKind.String:
                        string text = ToText(value);
                        return type.Name.EndsWith("char") && !type.Name.StartsWith("var") && !type.Name.StartsWith("nvar") && type.LengthLimit > 0
                            ? text.PadRight(type.LengthLimit) : text;
                    case TypeKind.Binary:
                        byte[] bytes = value as byte[] ?? Encoding.UTF8.GetBytes(ToText(value));
                        if (type.Name == "binary" && bytes.Length < type.MaxLength)
                        {
                            Array.Resize(ref bytes, type.MaxLength);
                        }

                        return bytes;
                    default:
                        return value is long v && v >= int.MinValue && v <= int.MaxValue ? (int)v : value;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                // The 245 text omits the source type that SQL Server names ("the varchar value"),
                // and every kind other than dates uses 245 here, where SQL Server reports decimal
                // conversions as 8114.
                throw type.Kind >= TypeKind.Date && type.Kind <= TypeKind.DateTimeOffset
                    ? new SqlError(241, "Conversion failed when converting date and/or time from character string.")
                    : new SqlError(245, $"Conversion failed when converting the value '{ToText(value)}' to data type {type.Name}.");
            }
        }

        /// <summary>Infers the type of an expression column from the values SQLite returned for it.</summary>
        public static SqlType Infer(IEnumerable<object> values)
        {
            bool isDouble = false, isText = false, isBlob = false, isBig = false;
            int length = 0;
            foreach (object value in values)
            {
                switch (value)
                {
                    case long l: isBig |= l < int.MinValue || l > int.MaxValue; break;
                    case double _: isDouble = true; break;
                    case string s: isText = true; length = Math.Max(length, s.Length); break;
                    case byte[] b: isBlob = true; length = Math.Max(length, b.Length); break;
                }
            }

            return isText ? SqlType.Parse(length > 4000 ? "nvarchar(max)" : "nvarchar(4000)")
                : isBlob ? SqlType.Parse(length > 8000 ? "varbinary(max)" : "varbinary(8000)")
                : isDouble ? SqlType.Parse("float") : SqlType.Parse(isBig ? "bigint" : "int");
        }

        /// <summary>A decimal as SQLite stores it: invariant, without trailing zeros.</summary>
        public static string FormatDecimal(decimal value)
        {
            return (value / 1.000000000000000000000000000000000m).ToString(s_invariant);
        }

        public static decimal ToDecimal(string text)
        {
            return decimal.Parse(text.Trim(), NumberStyles.Float, s_invariant);
        }

        public static DateTimeOffset ParseDate(string text)
        {
            text = text.Trim();
            if (DateTimeOffset.TryParseExact(text, s_dateFormats, s_invariant, DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowWhiteSpaces, out DateTimeOffset exact)
                || DateTimeOffset.TryParse(text, s_invariant, DateTimeStyles.AssumeUniversal, out exact))
            {
                return exact;
            }

            throw new FormatException(text);
        }

        /// <summary>Compares two stored values the way SQL Server compares values of a collation's types.</summary>
        public static int Compare(string collation, string x, string y)
        {
            switch (collation)
            {
                case "SSNUM":
                    if (decimal.TryParse(x, NumberStyles.Float, s_invariant, out decimal dx) && decimal.TryParse(y, NumberStyles.Float, s_invariant, out decimal dy))
                    {
                        return dx.CompareTo(dy);
                    }

                    break;
                case "SSDATE":
                    try
                    {
                        return ParseDate(x).UtcDateTime.CompareTo(ParseDate(y).UtcDateTime);
                    }
                    catch (FormatException)
                    {
                        break;
                    }

                default:
                    // Strings and guids are compared here as ordinal text ignoring case, after
                    // trimming trailing spaces; SQL Server orders strings by its collation's
                    // linguistic rules and uniqueidentifier values by byte groups, last group
                    // first.
                    return string.Compare(x.TrimEnd(' '), y.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
            }

            return string.CompareOrdinal(x, y);
        }

        private static string ToText(object value)
        {
            return value is byte[] b ? Encoding.UTF8.GetString(b) : value is double d ? d.ToString("R", s_invariant) : Convert.ToString(value, s_invariant);
        }
    }
}
