/*
 * Tests DataFormatter, which turns a cell value and its SqlDbType into export text. It uses the
 * per type formats of ExportDataFormats, or plain defaults when no formats are given. A format
 * that does not fit the value fails with an ApplicationException naming both.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Export;
using Xunit;

namespace SelsaRen.Pump.Tests.Engine
{
    public class DataFormatterTests
    {
        public DataFormatterTests()
        {
            // xUnit builds a new instance for each test, so every test runs with invariant number
            // and date separators whatever the machine culture is.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void AppliesTheConfiguredFormatsPerType()
        {
            var formatter = new DataFormatter(new ExportDataFormats
            {
                IntegerFormat = "D5",
                FloatFormat = "F1",
                CurrencyFormat = "F3",
                DateFormat = "yyyy/MM/dd",
                DateTimeFormat = "yyyy-MM-dd HH:mm",
                TimeFormat = @"hh\.mm",
                IsBooleanUppercase = true,
                IsNullUppercase = true
            });

            Assert.Equal("00042", formatter.Format(42, SqlDbType.Int));
            Assert.Equal("2.5", formatter.Format(2.5, SqlDbType.Float));
            Assert.Equal("1.500", formatter.Format(1.5m, SqlDbType.Money));
            Assert.Equal("2024/02/29", formatter.Format(new DateTime(2024, 2, 29), SqlDbType.Date));
            Assert.Equal("2024-02-29 13:45", formatter.Format(new DateTime(2024, 2, 29, 13, 45, 0), SqlDbType.DateTime2));
            // The dot must be escaped in a TimeSpan custom format, so hh\.mm turns 13:45 into
            // 13.45.
            Assert.Equal("13.45", formatter.Format(new TimeSpan(13, 45, 0), SqlDbType.Time));
            Assert.Equal("TRUE", formatter.Format(true, SqlDbType.Bit));
            Assert.Equal("NULL", formatter.Format(DBNull.Value, SqlDbType.Int));
            // Binary is written as 0x followed by two upper case hex digits per byte: 0, 255 and
            // 16 become 00FF10.
            Assert.Equal("0x00FF10", formatter.Format(new byte[] { 0, 255, 16 }, SqlDbType.VarBinary));
        }

        [Fact]
        public void WithoutFormatsWritesPlainValues()
        {
            var formatter = new DataFormatter(null);

            Assert.Equal("42", formatter.Format(42, SqlDbType.Int));
            Assert.Equal("false", formatter.Format(false, SqlDbType.Bit));
            Assert.Equal("null", formatter.Format(DBNull.Value, SqlDbType.NVarChar));
            // Without formats, booleans and null are written in lower case, and an empty byte
            // array gives an empty string rather than a bare 0x.
            Assert.Equal(string.Empty, formatter.Format(new byte[0], SqlDbType.VarBinary));
        }

        [Fact]
        public void ABadFormatNamesTheValueAndTheFormat()
        {
            var formatter = new DataFormatter(new ExportDataFormats { TimeFormat = "yyyy" });

            // yyyy is not a valid TimeSpan format, so formatting fails, and the error carries the
            // format and the value 01:02:03.
            var error = Assert.Throws<ApplicationException>(() => formatter.Format(new TimeSpan(1, 2, 3), SqlDbType.Time));

            Assert.Contains("yyyy", error.Message);
            Assert.Contains("01:02:03", error.Message);
        }
    }
}
