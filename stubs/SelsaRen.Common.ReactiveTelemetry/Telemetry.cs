// A stand-in for the maker's telemetry client (SelsaRen.Common.ReactiveTelemetry), written for this project.
// There is no telemetry server behind it: nothing leaves the machine. While it is started and the options
// allow telemetry, it keeps the reported events in a bounded list in memory; that is all it does with them.
using System;
using System.Collections.Generic;

namespace SelsaRen.Common.ReactiveTelemetry
{
    /// <summary>
    /// One event reported to <see cref="Telemetry"/>
    /// </summary>
    public sealed class TelemetryEvent
    {
        internal TelemetryEvent(string kind, string category, string name, string value, Guid token,
            string licenseState, Dictionary<string, string> info)
        {
            Time = DateTime.UtcNow;
            Kind = kind;
            Category = category;
            Name = name;
            Value = value;
            Token = token;
            LicenseState = licenseState;
            Info = info != null ? new Dictionary<string, string>(info) : new Dictionary<string, string>();
        }

        /// <summary>UTC time the event was reported</summary>
        public DateTime Time { get; }

        /// <summary>Reporting method: Config, Exception, FeatureClick, FeatureEnter, FeatureExit or TargetSystem</summary>
        public string Kind { get; }

        /// <summary>Category of the feature or the kind of target system</summary>
        public string Category { get; }

        /// <summary>Name of the setting, feature, exception type or target system</summary>
        public string Name { get; }

        /// <summary>Value of the setting, exception message or target system version</summary>
        public string Value { get; }

        /// <summary>Token pairing a feature's enter and exit events</summary>
        public Guid Token { get; }

        /// <summary>Licence state given to <see cref="Telemetry.Initialize"/></summary>
        public string LicenseState { get; }

        /// <summary>Copy of the additional information</summary>
        public IReadOnlyDictionary<string, string> Info { get; }
    }

    /// <summary>
    /// Telemetry client of the product. Events are only kept in memory and never sent.
    /// </summary>
    public sealed class Telemetry
    {
        /// <summary>
        /// Most events kept; the oldest are dropped beyond it
        /// </summary>
        public const int MaxEvents = 1000;

        private static readonly Telemetry s_instance = new Telemetry();

        private readonly List<TelemetryEvent> m_events = new List<TelemetryEvent>();
        private readonly object m_lock = new object();
        private string m_licenseState;
        private ITelemetryOptions m_options;
        private bool m_started;

        private Telemetry()
        {
        }

        /// <summary>
        /// The telemetry client
        /// </summary>
        public static Telemetry Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Events kept so far, oldest first
        /// </summary>
        public IReadOnlyList<TelemetryEvent> Events
        {
            get
            {
                lock (m_lock)
                {
                    return m_events.ToArray();
                }
            }
        }

        /// <summary>
        /// Sets the licence state reported with the events and the options that allow telemetry
        /// </summary>
        /// <param name="licenseState">Licence state, e.g. Trial or Registered</param>
        /// <param name="options">Options telling whether telemetry is on</param>
        public void Initialize(string licenseState, ITelemetryOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            lock (m_lock)
            {
                if (m_options != null)
                {
                    m_options.TelemetryOptionsChanged -= OnTelemetryOptionsChanged;
                }

                m_licenseState = licenseState;
                m_options = options;
                m_options.TelemetryOptionsChanged += OnTelemetryOptionsChanged;
            }
        }

        /// <summary>
        /// Starts keeping events
        /// </summary>
        /// <param name="keepEvents">Whether the events kept before are kept; false starts with an empty list</param>
        public void Start(bool keepEvents)
        {
            lock (m_lock)
            {
                if (!keepEvents)
                {
                    m_events.Clear();
                }

                m_started = true;
            }
        }

        /// <summary>
        /// Stops keeping events; those already kept stay in <see cref="Events"/>
        /// </summary>
        public void Stop()
        {
            lock (m_lock)
            {
                m_started = false;
            }
        }

        /// <summary>
        /// Reports a setting of the product
        /// </summary>
        public void Config(string name, string value, Dictionary<string, string> info)
        {
            Add("Config", null, name, value, Guid.Empty, info);
        }

        /// <summary>
        /// Reports an exception (its type and message)
        /// </summary>
        public void Exception(Exception exception, Dictionary<string, string> info)
        {
            Add("Exception", null, exception?.GetType().FullName, exception?.Message, Guid.Empty, info);
        }

        /// <summary>
        /// Reports that a feature was used
        /// </summary>
        public void FeatureClick(string category, string name, Dictionary<string, string> info)
        {
            Add("FeatureClick", category, name, null, Guid.Empty, info);
        }

        /// <summary>
        /// Reports that a feature was entered
        /// </summary>
        /// <returns>Token to hand to <see cref="FeatureExit"/></returns>
        public Guid FeatureEnter(string name, Dictionary<string, string> info)
        {
            Guid token = Guid.NewGuid();

            Add("FeatureEnter", null, name, null, token, info);

            return token;
        }

        /// <summary>
        /// Reports that a feature entered with <see cref="FeatureEnter"/> was left
        /// </summary>
        public void FeatureExit(string category, string name, Guid token, Dictionary<string, string> info)
        {
            Add("FeatureExit", category, name, null, token, info);
        }

        /// <summary>
        /// Reports the system the product works on, e.g. a database server
        /// </summary>
        /// <param name="type">Kind of system, e.g. Database</param>
        /// <param name="name">Name of the system</param>
        /// <param name="version">Version of the system</param>
        /// <param name="info">Additional information</param>
        public void LogTargetSystem(string type, string name, string version, Dictionary<string, string> info)
        {
            Add("TargetSystem", type, name, version, Guid.Empty, info);
        }

        private void Add(string kind, string category, string name, string value, Guid token, Dictionary<string, string> info)
        {
            lock (m_lock)
            {
                if (!m_started || m_options == null || !m_options.TelemetryOn)
                {
                    return;
                }

                if (m_events.Count == MaxEvents)
                {
                    m_events.RemoveAt(0);
                }

                m_events.Add(new TelemetryEvent(kind, category, name, value, token, m_licenseState, info));
            }
        }

        private void OnTelemetryOptionsChanged()
        {
            lock (m_lock)
            {
                // the user switched telemetry off: forget what was kept
                if (m_options != null && !m_options.TelemetryOn)
                {
                    m_events.Clear();
                }
            }
        }
    }
}
