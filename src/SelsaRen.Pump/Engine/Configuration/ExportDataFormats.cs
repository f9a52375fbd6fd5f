namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Holds format strings and casing flags for exported values. No constructor sets them, so
    /// every format starts null and both flags start false.
    /// </summary>
    public sealed class ExportDataFormats
    {
        /// <summary>
        /// Gets or sets exporting format for integers
        /// </summary>
        public string IntegerFormat { get; set; }

        /// <summary>
        /// Gets or sets exporting format for floats
        /// </summary>
        public string FloatFormat { get; set; }

        /// <summary>
        /// Gets or sets exporting format for currency
        /// </summary>
        public string CurrencyFormat { get; set; }

        /// <summary>
        /// Gets or sets exporting format for date
        /// </summary>
        public string DateFormat { get; set; }

        /// <summary>
        /// Gets or sets exporting format for datetime
        /// </summary>
        public string DateTimeFormat { get; set; }

        /// <summary>
        /// Gets or sets exporting format for time
        /// </summary>
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets is boolean exports as 'TRUE' or 'true'
        /// </summary>
        public bool IsBooleanUppercase { get; set; }

        /// <summary>
        /// Gets or sets is null exports as 'NULL' or 'null'
        /// </summary>
        public bool IsNullUppercase { get; set; }
    }
}
