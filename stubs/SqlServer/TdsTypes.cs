// Stand-in for Microsoft SQL Server, written for this project: SQL Server types on the wire (MS-TDS 2.2.5.4 TYPE_INFO
// and 2.2.5.5 data): how a result column is described and its values written, and how the client's RPC parameters
// and bulk-load rows are read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One column's or parameter's type as TDS carries it, with the coding of its values.</summary>
    internal sealed class TdsType
    {
        // Fixed-length types.
        private const byte Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C,
            DateTime8 = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, Int8 = 0x7F;
        // Types with a one-byte data length (and a length, precision/scale or scale in TYPE_INFO).
        private const byte GuidType = 0x24, IntN = 0x26, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B,
            BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimN = 0x6F;
        // Types with a two-byte length (0xFFFF in TYPE_INFO = max, data as PLP), xml (PLP) and the old long types.
        private const byte BigVarBin = 0xA5, BigVarChr = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
            Xml = 0xF1, Text = 0x23, NText = 0x63, Image = 0x22;

        private static readonly Dictionary<byte, int> s_fixedSizes = new Dictionary<byte, int>
        {
            [Int1] = 1, [Bit] = 1, [Int2] = 2, [Int4] = 4, [DateTim4] = 4, [Flt4] = 4, [Money] = 8, [DateTime8] = 8, [Flt8] = 8,
            [Money4] = 4, [Int8] = 8,
        };

        private static readonly Dictionary<string, (byte Fixed, byte Nullable, int Size)> s_fixedNames =
            new Dictionary<string, (byte, byte, int)>
            {
                ["bit"] = (Bit, BitN, 1), ["tinyint"] = (Int1, IntN, 1), ["smallint"] = (Int2, IntN, 2), ["int"] = (Int4, IntN, 4),
                ["bigint"] = (Int8, IntN, 8), ["real"] = (Flt4, FltN, 4), ["float"] = (Flt8, FltN, 8), ["money"] = (Money, MoneyN, 8),
                ["smallmoney"] = (Money4, MoneyN, 4), ["datetime"] = (DateTime8, DateTimN, 8), ["smalldatetime"] = (DateTim4, DateTimN, 4),
            };

        private static readonly DateTime s_1900 = new DateTime(1900, 1, 1);
        private static readonly CultureInfo s_inv = CultureInfo.InvariantCulture;
        private static readonly Encoding s_ansi;

        /// <summary>The server's collation, Latin1_General CI AS (LCID 0x0409, sort id 52), sent with every character type.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        static TdsType()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            s_ansi = Encoding.GetEncoding(1252);
        }

        /// <summary>The TDS type byte.</summary>
        public byte Type;

        /// <summary>The length in TYPE_INFO, in bytes; -1 for a (max) type or xml, whose values go as PLP.</summary>
        public int Length;

        public byte Precision, Scale;

        /// <summary>The UserType of COLMETADATA (80 for timestamp).</summary>
        public int UserType;

        /// <summary>The SQL Server type name, as <see cref="ResultColumn.TypeName"/> has it.</summary>
        public string Name;

        /// <summary>text, ntext and image: COLMETADATA carries a table name after TYPE_INFO, and the values a text pointer.</summary>
        public bool IsText => Type == Text || Type == NText || Type == Image;

        /// <summary>The wire type for a result column; NOT NULL fixed-width types go as the fixed-length TDS types.</summary>
        public static TdsType FromColumn(ResultColumn column, bool nullable)
        {
            string name = (column.TypeName ?? "").ToLowerInvariant();
            if (s_fixedNames.TryGetValue(name, out var f))
                return new TdsType { Name = name, Type = nullable ? f.Nullable : f.Fixed, Length = f.Size };
            switch (name)
            {
                case "decimal":
                case "numeric":
                    byte precision = column.Precision > 0 && column.Precision <= 38 ? column.Precision : (byte)18;
                    return new TdsType
                    {
                        Name = name, Type = name == "decimal" ? DecimalN : NumericN, Precision = precision,
                        Scale = Math.Min(column.Scale, precision), Length = 17,
                    };
                case "date":
                    return new TdsType { Name = name, Type = DateN, Length = 3 };
                case "time":
                case "datetime2":
                case "datetimeoffset":
                    return new TdsType
                    {
                        Name = name, Type = name == "time" ? TimeN : name == "datetime2" ? DateTime2N : DateTimeOffsetN,
                        Scale = Math.Min(column.Scale, (byte)7),
                    };
                case "uniqueidentifier":
                    return new TdsType { Name = name, Type = GuidType, Length = 16 };
                case "timestamp":
                case "rowversion":
                    return new TdsType { Name = "timestamp", Type = BigBinary, Length = 8, UserType = 80 };
                case "sysname":
                    return new TdsType { Name = "nvarchar", Type = NVarChar, Length = 256 };
                case "char":
                case "varchar":
                case "nchar":
                case "nvarchar":
                case "binary":
                case "varbinary":
                    bool max = column.MaxLength <= 0 || column.MaxLength > 8000;
                    if (max && !name.StartsWith("var") && !name.StartsWith("nvar"))
                        name = name == "nchar" ? "nvarchar" : "var" + name;
                    byte type = name == "char" ? BigChar : name == "varchar" ? BigVarChr : name == "nchar" ? NChar
                        : name == "nvarchar" ? NVarChar : name == "binary" ? BigBinary : BigVarBin;
                    return new TdsType { Name = name, Type = type, Length = max ? -1 : column.MaxLength };
                case "xml":
                    return new TdsType { Name = name, Type = Xml, Length = -1 };
                case "text":
                case "image":
                    return new TdsType { Name = name, Type = name == "text" ? Text : Image, Length = int.MaxValue };
                case "ntext":
                    return new TdsType { Name = name, Type = NText, Length = int.MaxValue - 1 };
                // SQL Server describes sql_variant with a TDS type of its own rather than as
                // nvarchar(max), so clients of this stub see such columns as plain Unicode text.
                default:
                    // A type this server does not describe (sql_variant, CLR types): its values go as text.
                    return new TdsType { Name = "nvarchar", Type = NVarChar, Length = -1 };
            }
        }

        /// <summary>Reads a TYPE_INFO (of an RPC parameter or of the client's bulk-load COLMETADATA).</summary>
        public static TdsType Read(TdsReader reader)
        {
            var t = new TdsType { Type = reader.Byte() };
            if (s_fixedSizes.TryGetValue(t.Type, out int size))
                t.Length = size;
            else
            {
                switch (t.Type)
                {
                    case GuidType:
                    case IntN:
                    case BitN:
                    case FltN:
                    case MoneyN:
                    case DateTimN:
                        t.Length = reader.Byte();
                        break;
                    case DecimalN:
                    case NumericN:
                        t.Length = reader.Byte();
                        t.Precision = reader.Byte();
                        t.Scale = reader.Byte();
                        break;
                    case DateN:
                        t.Length = 3;
                        break;
                    case TimeN:
                    case DateTime2N:
                    case DateTimeOffsetN:
                        t.Scale = reader.Byte();
                        break;
                    case BigVarBin:
                    case BigBinary:
                    case BigVarChr:
                    case BigChar:
                    case NVarChar:
                    case NChar:
                        t.Length = reader.UInt16();
                        if (t.Length == 0xFFFF)
                            t.Length = -1;
                        if (t.Type != BigVarBin && t.Type != BigBinary)
                            reader.Bytes(5);
                        break;
                    case Xml:
                        t.Length = -1;
                        if (reader.Byte() != 0)
                        {
                            // The XML schema collection named by a typed xml parameter is read and
                            // dropped, so the value is taken as untyped xml, unlike SQL Server,
                            // which validates it against that collection.
                            reader.BVarChar();
                            reader.BVarChar();
                            reader.Unicode(reader.UInt16());
                        }
                        break;
                    case Text:
                    case NText:
                    case Image:
                        t.Length = reader.Int32();
                        if (t.Type != Image)
                            reader.Bytes(5);
                        break;
                    default:
                        // Types SQL Server accepts here, such as sql_variant and table-valued
                        // parameters, end in this error in the stub instead of being read.
                        throw new SqlError(8009, $"The incoming tabular data stream (TDS) protocol stream is incorrect: data type 0x{t.Type:X2} is unknown.");
                }
            }
            t.Name = NameOf(t.Type, t.Length);
            return t;
        }

        /// <summary>Writes TYPE_INFO (for text, ntext and image the caller adds the table name).</summary>
        public void WriteInfo(TdsWriter writer)
        {
            writer.Byte(Type);
            switch (Type)
            {
                case GuidType:
                case IntN:
                case BitN:
                case FltN:
                case MoneyN:
                case DateTimN:
                    writer.Byte(Length);
                    break;
                case DecimalN:
                case NumericN:
                    writer.Byte(Length);
                    writer.Byte(Precision);
                    writer.Byte(Scale);
                    break;
                case TimeN:
                case DateTime2N:
                case DateTimeOffsetN:
                    writer.Byte(Scale);
                    break;
                case BigVarBin:
                case BigBinary:
                    writer.UInt16(Length < 0 ? 0xFFFF : Length);
                    break;
                case BigVarChr:
                case BigChar:
                case NVarChar:
                case NChar:
                    writer.UInt16(Length < 0 ? 0xFFFF : Length);
                    // Every character column goes out with the one fixed collation, where SQL
                    // Server sends each column's own collation.
                    writer.Bytes(Collation);
                    break;
                case Xml:
                    // Xml columns always go out as untyped here, while SQL Server names the schema
                    // collection of a typed xml column.
                    writer.Byte(0);
                    break;
                case Text:
                case NText:
                    writer.Int32(Length);
                    writer.Bytes(Collation);
                    break;
                case Image:
                    writer.Int32(Length);
                    break;
            }
        }

        /// <summary>Writes a value (null or DBNull = NULL) in a ROW token.</summary>
        public void Write(TdsWriter writer, object value)
        {
            if (value is DBNull)
                value = null;
            if (s_fixedSizes.ContainsKey(Type))
            {
                writer.Bytes(Encode(value ?? throw new SqlError(515, "A NULL value in a NOT NULL column.")));
                return;
            }
            byte[] data = value == null ? null : Encode(value);
            if (Type == Xml || Length < 0 && !IsText)
            {
                if (data == null)
                    writer.Int64(-1);
                else
                {
                    writer.Int64(data.Length);
                    if (data.Length > 0)
                    {
                        writer.Int32(data.Length);
                        writer.Bytes(data);
                    }
                    writer.Int32(0);
                }
            }
            else if (IsText)
            {
                if (data == null)
                    writer.Byte(0);
                else
                {
                    writer.Byte(16);
                    // The 16-byte text pointer and the 8-byte timestamp after it are all zero
                    // bytes in this stub, where SQL Server sends a pointer and timestamp for the
                    // actual value.
                    writer.Bytes(new byte[16 + 8]);
                    writer.Int32(data.Length);
                    writer.Bytes(data);
                }
            }
            else if (Type == BigVarBin || Type == BigBinary || Type == BigVarChr || Type == BigChar || Type == NVarChar || Type == NChar)
            {
                if (data != null && data.Length > 8000)
                    throw new SqlError(8152, "String or binary data would be truncated.");
                writer.UInt16(data == null ? 0xFFFF : data.Length);
                if (data != null)
                    writer.Bytes(data);
            }
            else
            {
                writer.Byte(data == null ? 0 : data.Length);
                if (data != null)
                    writer.Bytes(data);
            }
        }

        /// <summary>Reads a value; <paramref name="rowFormat"/>: as in a ROW token (bulk load: text values have a text pointer).</summary>
        public object Read(TdsReader reader, bool rowFormat)
        {
            if (s_fixedSizes.TryGetValue(Type, out int size))
                return Decode(reader.Bytes(size));
            if (Type == Xml || Length < 0 && !IsText)
            {
                if (reader.Int64() == -1)
                    return null;
                var data = new MemoryStream();
                for (int chunk = reader.Int32(); chunk != 0; chunk = reader.Int32())
                    data.Write(reader.Bytes(chunk), 0, chunk);
                return Decode(data.ToArray());
            }
            if (IsText)
            {
                if (rowFormat)
                {
                    int pointer = reader.Byte();
                    if (pointer == 0)
                        return null;
                    reader.Bytes(pointer + 8);
                }
                size = reader.Int32();
            }
            else if (Type == BigVarBin || Type == BigBinary || Type == BigVarChr || Type == BigChar || Type == NVarChar || Type == NChar)
            {
                size = reader.UInt16();
                if (size == 0xFFFF)
                    size = -1;
            }
            else if ((size = reader.Byte()) == 0)
                size = -1;
            return size < 0 ? null : Decode(reader.Bytes(size));
        }

        private static string NameOf(byte type, int n) => type switch
        {
            Int1 => "tinyint", Bit or BitN => "bit", Int2 => "smallint", Int4 => "int", Int8 => "bigint",
            IntN => n == 1 ? "tinyint" : n == 2 ? "smallint" : n == 4 ? "int" : "bigint",
            Flt4 => "real", Flt8 => "float", FltN => n == 4 ? "real" : "float",
            Money => "money", Money4 => "smallmoney", MoneyN => n == 4 ? "smallmoney" : "money",
            DateTime8 => "datetime", DateTim4 => "smalldatetime", DateTimN => n == 4 ? "smalldatetime" : "datetime",
            DecimalN => "decimal", NumericN => "numeric", DateN => "date", TimeN => "time", DateTime2N => "datetime2",
            DateTimeOffsetN => "datetimeoffset", GuidType => "uniqueidentifier",
            BigVarBin => "varbinary", BigBinary => "binary", BigVarChr => "varchar", BigChar => "char",
            NVarChar => "nvarchar", NChar => "nchar", Xml => "xml", Text => "text", NText => "ntext", _ => "image",
        };

        private static int DecimalLength(int precision) => precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;

        private byte[] Encode(object v)
        {
            switch (Name)
            {
                case "bit":
                    return new[] { (byte)(Convert.ToBoolean(v, s_inv) ? 1 : 0) };
                case "tinyint":
                    return new[] { Convert.ToByte(v, s_inv) };
                case "smallint":
                    return BitConverter.GetBytes(Convert.ToInt16(v, s_inv));
                case "int":
                    return BitConverter.GetBytes(Convert.ToInt32(v, s_inv));
                case "bigint":
                    return BitConverter.GetBytes(Convert.ToInt64(v, s_inv));
                case "real":
                    return BitConverter.GetBytes(Convert.ToSingle(v, s_inv));
                case "float":
                    return BitConverter.GetBytes(Convert.ToDouble(v, s_inv));
                case "money":
                    long money = decimal.ToInt64(Math.Round(Convert.ToDecimal(v, s_inv) * 10000));
                    return Join(BitConverter.GetBytes((int)(money >> 32)), BitConverter.GetBytes((int)money));
                case "smallmoney":
                    return BitConverter.GetBytes(decimal.ToInt32(Math.Round(Convert.ToDecimal(v, s_inv) * 10000)));
                case "datetime":
                {
                    DateTime d = ToDateTime(v);
                    int days = (d.Date - s_1900).Days;
                    long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0);
                    if (ticks >= 300L * 86400)
                    {
                        days++;
                        ticks = 0;
                    }
                    return Join(BitConverter.GetBytes(days), BitConverter.GetBytes((int)ticks));
                }
                case "smalldatetime":
                {
                    DateTime d = ToDateTime(v);
                    int days = (d.Date - s_1900).Days, minutes = (int)Math.Round(d.TimeOfDay.TotalMinutes);
                    if (minutes >= 1440)
                    {
                        days++;
                        minutes = 0;
                    }
                    return Join(BitConverter.GetBytes((ushort)days), BitConverter.GetBytes((ushort)minutes));
                }
                case "decimal":
                case "numeric":
                    return EncodeDecimal(Convert.ToDecimal(v, s_inv));
                case "date":
                    return DateBytes(ToDateTime(v));
                case "time":
                    return TimeBytes(v is TimeSpan span ? span.Ticks : v is string s ? TimeSpan.Parse(s, s_inv).Ticks : ToDateTime(v).TimeOfDay.Ticks);
                case "datetime2":
                {
                    DateTime d = ToDateTime(v);
                    return Join(TimeBytes(d.TimeOfDay.Ticks), DateBytes(d));
                }
                case "datetimeoffset":
                {
                    DateTimeOffset o = v is DateTimeOffset dto ? dto : v is DateTime dt ? new DateTimeOffset(dt.Ticks, TimeSpan.Zero)
                        : DateTimeOffset.Parse(Convert.ToString(v, s_inv), s_inv);
                    DateTime utc = o.UtcDateTime;
                    return Join(TimeBytes(utc.TimeOfDay.Ticks), DateBytes(utc), BitConverter.GetBytes((short)o.Offset.TotalMinutes));
                }
                case "uniqueidentifier":
                    return (v is Guid g ? g : v is byte[] gb ? new Guid(gb) : Guid.Parse(Convert.ToString(v, s_inv))).ToByteArray();
                case "char":
                case "varchar":
                case "text":
                    return s_ansi.GetBytes(ToText(v));
                case "binary":
                case "varbinary":
                case "image":
                case "timestamp":
                    return v as byte[] ?? (v is Guid bg ? bg.ToByteArray() : Encoding.UTF8.GetBytes(ToText(v)));
                default:
                    return Encoding.Unicode.GetBytes(ToText(v));
            }
        }

        private object Decode(byte[] d)
        {
            switch (Name)
            {
                case "bit":
                    return d[0] != 0;
                case "tinyint":
                    return d[0];
                case "smallint":
                    return BitConverter.ToInt16(d, 0);
                case "int":
                    return BitConverter.ToInt32(d, 0);
                case "bigint":
                    return BitConverter.ToInt64(d, 0);
                case "real":
                    return BitConverter.ToSingle(d, 0);
                case "float":
                    return BitConverter.ToDouble(d, 0);
                case "money":
                    return ((long)BitConverter.ToInt32(d, 0) << 32 | BitConverter.ToUInt32(d, 4)) / 10000m;
                case "smallmoney":
                    return BitConverter.ToInt32(d, 0) / 10000m;
                case "datetime":
                    return s_1900.AddDays(BitConverter.ToInt32(d, 0))
                        .AddTicks((long)Math.Round(BitConverter.ToUInt32(d, 4) * 10 / 3.0) * TimeSpan.TicksPerMillisecond);
                case "smalldatetime":
                    return s_1900.AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2));
                case "decimal":
                case "numeric":
                    return DecodeDecimal(d);
                case "date":
                    return DateOf(d, 0);
                case "time":
                    return new TimeSpan(TimeTicks(d, d.Length));
                case "datetime2":
                    return DateOf(d, d.Length - 3).AddTicks(TimeTicks(d, d.Length - 3));
                case "datetimeoffset":
                {
                    var offset = TimeSpan.FromMinutes(BitConverter.ToInt16(d, d.Length - 2));
                    DateTime utc = DateOf(d, d.Length - 5).AddTicks(TimeTicks(d, d.Length - 5));
                    return new DateTimeOffset(utc.Ticks + offset.Ticks, offset);
                }
                case "uniqueidentifier":
                    return new Guid(d);
                case "char":
                case "varchar":
                case "text":
                    return s_ansi.GetString(d);
                case "nchar":
                case "nvarchar":
                case "ntext":
                    return Encoding.Unicode.GetString(d);
                case "xml":
                    return Encoding.Unicode.GetString(d).TrimStart('\uFEFF');
                default:
                    return d;
            }
        }

        private byte[] EncodeDecimal(decimal v)
        {
            v = Math.Round(v, Math.Min((int)Scale, 28), MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(v);
            var mantissa = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
            mantissa *= BigInteger.Pow(10, Scale - (bits[3] >> 16 & 0xFF));
            byte[] magnitude = mantissa.ToByteArray(isUnsigned: true);
            int needed = magnitude.Length <= 4 ? 5 : magnitude.Length <= 8 ? 9 : magnitude.Length <= 12 ? 13 : 17;
            var data = new byte[Math.Max(DecimalLength(Precision), needed)];
            data[0] = (byte)(bits[3] < 0 && !mantissa.IsZero ? 0 : 1);
            Buffer.BlockCopy(magnitude, 0, data, 1, Math.Min(magnitude.Length, data.Length - 1));
            return data;
        }

        private decimal DecodeDecimal(byte[] d)
        {
            var mantissa = new BigInteger(d.AsSpan(1), isUnsigned: true);
            int scale = Scale;
            while (scale > 0 && (scale > 28 || mantissa >> 96 != 0))
            {
                mantissa /= 10;
                scale--;
            }
            if (mantissa >> 96 != 0)
                throw new SqlError(8115, "Arithmetic overflow error converting numeric to data type numeric.");
            var b = new byte[12];
            byte[] m = mantissa.ToByteArray(isUnsigned: true);
            Buffer.BlockCopy(m, 0, b, 0, Math.Min(m.Length, 12));
            return new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), d[0] == 0, (byte)scale);
        }

        private byte[] TimeBytes(long ticks)
        {
            long units = ticks / (long)Math.Pow(10, 7 - Scale);
            var bytes = new byte[Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(units >> 8 * i);
            return bytes;
        }

        private long TimeTicks(byte[] d, int length)
        {
            long units = 0;
            for (int i = length - 1; i >= 0; i--)
                units = units << 8 | d[i];
            return units * (long)Math.Pow(10, 7 - Scale);
        }

        private static byte[] DateBytes(DateTime d)
        {
            long days = d.Ticks / TimeSpan.TicksPerDay;
            return new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) };
        }

        private static DateTime DateOf(byte[] d, int offset) => new DateTime((d[offset] | d[offset + 1] << 8 | d[offset + 2] << 16) * TimeSpan.TicksPerDay);

        private static DateTime ToDateTime(object v) =>
            v is DateTime d ? d : v is DateTimeOffset o ? o.DateTime : Convert.ToDateTime(v, s_inv);

        private static string ToText(object v) =>
            v as string ?? (v is IFormattable f ? f.ToString(null, s_inv) : v is byte[] b ? Convert.ToHexString(b) : v.ToString());

        private static byte[] Join(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] part in parts)
                all.AddRange(part);
            return all.ToArray();
        }
    }
}
