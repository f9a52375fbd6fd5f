using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// Element that is created when error has accrued
    /// </summary>
    public class PumpError
    {
        /// <summary>
        /// Severity level
        /// </summary>
        public Severity Severity { get; set; }

        /// <summary>
        /// Error descriprion
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Object name
        /// </summary>
        public string ObjectName { get; set; } = string.Empty;
    }
}
