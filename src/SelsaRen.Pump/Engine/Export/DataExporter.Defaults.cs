using System.Data;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Export
{
    internal abstract partial class DataExporter
    {
        /// <summary>
        /// Exports the entire data reader at once. Used when <see cref="ExportRecordByRecord"/> is false;
        /// by default the records are exported one by one.
        /// </summary>
        /// <param name="dataReader">The data reader of the current export table.</param>
        protected virtual async Task ExportTableDataAsync(IDataReader dataReader)
        {
            // Advances the same reader that the record-by-record loop would, so each record still
            // goes through ExportTableDataRecordAsync and keeps its progress count and per-record
            // error handling.
            while (dataReader.Read())
            {
                await ExportTableDataRecordAsync().ConfigureAwait(continueOnCapturedContext: false);
            }
        }

        /// <summary>
        /// Gets the data formats made from the value options of the export format (Date, Integer, Null...),
        /// used when the configuration's <see cref="ExportConfiguration.DataFormats"/> are not set.
        /// </summary>
        protected virtual ExportDataFormats DefaultDataFormats => null;

        /// <summary>
        /// Creates data formats from the value options that several export configurations share.
        /// A non-zero Boolean or Null option writes TRUE/FALSE or NULL in upper case.
        /// </summary>
        /// <param name="integer">Integer format.</param>
        /// <param name="float">Floating point format.</param>
        /// <param name="currency">Currency format.</param>
        /// <param name="date">Date format.</param>
        /// <param name="dateTime">Date and time format.</param>
        /// <param name="time">Time format.</param>
        /// <param name="boolean">Boolean option.</param>
        /// <param name="null">Null option.</param>
        /// <returns>Data formats.</returns>
        protected static ExportDataFormats CreateDataFormats(string integer, string @float, string currency,
            string date, string dateTime, string time, int boolean, int @null)
        {
            // A zero option keeps lower case ("true", "null"). Any other value, e.g. 1 or -1,
            // selects upper case.
            return new ExportDataFormats
            {
                IntegerFormat = integer,
                FloatFormat = @float,
                CurrencyFormat = currency,
                DateFormat = date,
                DateTimeFormat = dateTime,
                TimeFormat = time,
                IsBooleanUppercase = boolean != 0,
                IsNullUppercase = @null != 0
            };
        }
    }
}
