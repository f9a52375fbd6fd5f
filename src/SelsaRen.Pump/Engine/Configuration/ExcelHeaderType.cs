namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies Excel header type.
    /// </summary>
    public enum ExcelHeaderType
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// First row in range
        /// </summary>
        FirstRowInRange,
        /// <summary>
        /// Row in document
        /// </summary>
        RowInDocument
    }
}
