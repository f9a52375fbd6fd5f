namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies import mode in database.
    /// </summary>
    public enum ImportMode
    {
        /// <summary>
        /// Append
        /// </summary>        
        Append,
        /// <summary>
        /// Update
        /// </summary>
        Update,
        /// <summary>
        /// Append or update
        /// </summary>
        AppendOrUpdate,
        /// <summary>
        /// Delete
        /// </summary>
        Delete,
        /// <summary>
        /// Repopulate.
        /// </summary>
        Repopulate
    }
}
