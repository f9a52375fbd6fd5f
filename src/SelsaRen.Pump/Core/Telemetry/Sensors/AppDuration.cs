/*
 * Measures how long the application runs and reports it as a telemetry config entry. Timing starts
 * in the constructor. OnApplicationExit stops the stopwatch and sends the elapsed time with its
 * hour, minute and second parts.
 */
using SelsaRen.Pump.Core.Telemetry.Sensors.Feature;
using System.Collections.Generic;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    class AppDuration : StopwatchSensor
    {
        #region Constructors
        /// <summary>
        /// The base constructor first creates an idle stopwatch. InitializeSensor then replaces it
        /// with a running one, so the clock starts at construction.
        /// </summary>
        public AppDuration(string category, string featureName) : base(category, featureName)
        {
            InitializeSensor();
        }
        #endregion

        #region Public

        /// <inheritdoc />
        public override void SendData()
        {
            // Hours, minutes and seconds are time components, not totals. For 26h 5m 9s elapsed,
            // this sends hours "2", minutes "5" and seconds "9", while the value string is
            // "1.02:05:09" plus fractions.
            this.AdditionalInfo = new Dictionary<string, string>
                                  {
                                      {"hours", this.Hours},
                                      {"minutes", this.Minutes},
                                      {"seconds", this.Seconds}

                                  };
            this.Telemetry.Config(this.ConfigName, this.ElapsedTime.ToString(), this.AdditionalInfo);
        }

        public void ApplicationStarted()
        {
            this.StartTracking();
        }

        public void OnApplicationExit()
        {
            this.StopTracking();
            SendData();
        }

        #endregion

        #region Private

        private void InitializeSensor()
        {
            ApplicationStarted();
        }
        #endregion
    }
}
