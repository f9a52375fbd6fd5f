namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies a value which defines the behavior when data in table/query is longer than it's width in PDF file.
    /// </summary>
    public enum LongDataAction
    {
        /// <summary>
        /// Abort import/export process.
        /// </summary>
        Abort,
        /// <summary>
        /// Truncate data after specified width.
        /// </summary>
        Truncate,
        /// <summary>
        /// Wrap data in columns next to it.
        /// </summary>
        Wrap
    }
}
