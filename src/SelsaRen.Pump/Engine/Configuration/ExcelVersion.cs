namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies Excel data file version.
    /// </summary>
    public enum ExcelVersion
    {
        /// <summary>
        /// Microsoft Excel 2003.
        /// </summary>
        Excel2003,
        /// <summary>
        /// Microsoft Excel 2007.
        /// </summary>
        Excel2007
    }
}
