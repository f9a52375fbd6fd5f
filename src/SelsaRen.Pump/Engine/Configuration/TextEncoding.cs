namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies type of character encoding of text file.
    /// </summary>
    public enum TextEncoding
    {
        /// <summary>
        ///  Specifies Unicode (UTF-16) character encoding.
        /// </summary>
        Unicode,
        /// <summary>
        ///  Specifies ASCII (7-bit) character encoding.
        /// </summary>
        ASCII,
        /// <summary>
        ///  Specifies UTF-7 (7-bit) character encoding.
        /// </summary>
        Utf7,
        /// <summary>
        ///  Specifies UTF-8 (8-bit) character encoding.
        /// </summary>
        Utf8,
        /// <summary>
        ///  Specifies UTF-32 (32-bit) character encoding.
        /// </summary>
        Utf32,
        /// <summary>
        ///  Specifies the current ANSI encoding. 
        /// </summary>
        Default
    }
}
