/*
 * Base sensor for timing a feature with a Stopwatch. Subclasses call StartTracking and
 * StopTracking and read the elapsed time when sending.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SelsaRen.Pump.Core.Telemetry.Sensors.Feature
{
    public class StopwatchSensor : BaseSensor
    {
        #region Members
        private Stopwatch m_stopwatch;
        #endregion

        #region Constructors

        public StopwatchSensor(string category, string featureName) : base(category, featureName)
        {
            InitSensor();
        }

        #endregion
        #region Public

        /// <summary>
        /// Creates an idle stopwatch, so the time properties read zero and StopTracking works
        /// before any start.
        /// </summary>
        public void InitSensor()
        {
            this.m_stopwatch = new Stopwatch();
        }
        public void StartTracking()
        {
            // Replaces the stopwatch with a new running one, so each call restarts from zero and
            // drops any earlier time.
            this.m_stopwatch = Stopwatch.StartNew();
        }

        public void StopTracking()
        {
            this.m_stopwatch.Stop();
        }
        #endregion

        #region Properties
        public TimeSpan ElapsedTime => this.m_stopwatch.Elapsed;

        /// <summary>
        /// A component of Elapsed, not a total: 90 minutes gives Hours "1" and Minutes "30".
        /// </summary>
        public string Hours => this.m_stopwatch.Elapsed.Hours.ToString();

        public string Minutes => this.m_stopwatch.Elapsed.Minutes.ToString();

        public string Seconds => this.m_stopwatch.Elapsed.Seconds.ToString();

        #endregion
    }
}
