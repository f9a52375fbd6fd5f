namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies width of Excel border.
    /// </summary>
    public enum ExcelBorderWidth
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Thin.
        /// </summary>
        Thin,
        /// <summary>
        /// Medium.
        /// </summary>
        Medium,
        /// <summary>
        /// Thick.
        /// </summary>
        Thick
    }
}
