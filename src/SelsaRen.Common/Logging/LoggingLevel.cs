namespace SelsaRen.Common.Logging
{
    /// <summary>How much <see cref="Logger"/> writes; each level includes the ones before it.</summary>
    public enum LoggingLevel
    {
        /// <summary>Nothing is written.</summary>
        None,

        /// <summary>Exceptions are written.</summary>
        Error,

        /// <summary>Exceptions and warnings are written.</summary>
        Warning
    }
}
