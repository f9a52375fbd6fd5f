namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies export SQL statement type.
    /// </summary>
    public enum SqlStatement
    {
        /// <summary>
        /// SQL Insert.
        /// </summary>
        Insert,
        /// <summary>
        /// SQL Update.
        /// </summary>
        Update,
        /// <summary>
        /// SQL Delete.
        /// </summary>
        Delete,
        /// <summary>
        /// SQL Merge.
        /// </summary>
        Merge
    }
}
