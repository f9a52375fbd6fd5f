// A stand-in for the maker's telemetry options contract (SelsaRen.Common.ReactiveTelemetry), written for this project.
using System;

namespace SelsaRen.Common.ReactiveTelemetry
{
    /// <summary>
    /// Options that switch telemetry on and off
    /// </summary>
    public interface ITelemetryOptions
    {
        /// <summary>
        /// Whether the user allows telemetry
        /// </summary>
        bool TelemetryOn { get; }

        /// <summary>
        /// Raised after the options were changed and saved
        /// </summary>
        event Action TelemetryOptionsChanged;
    }
}
