namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies Microsoft Access database file format.
    /// </summary>
    public enum AccessDatabaseFormat
    {
        /// <summary>
        /// MDB
        /// </summary>
        Mdb,
        /// <summary>
        /// ACCDB
        /// </summary>
        Accdb
    }
}
