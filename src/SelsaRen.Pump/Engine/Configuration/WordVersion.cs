namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies version of Word format.
    /// </summary>
    public enum WordVersion
    {
        /// <summary>
        /// Microsoft Word 2003.
        /// </summary>
        Word2003,
        /// <summary>
        /// Microsoft Word 2007.
        /// </summary>
        Word2007,
        /// <summary>
        /// Rich text.
        /// </summary>
        Rtf,
        /// <summary>
        /// Pdf
        /// </summary>
        Pdf
    }
}
