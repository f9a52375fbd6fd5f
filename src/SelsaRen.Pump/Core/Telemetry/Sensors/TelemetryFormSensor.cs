/*
 * Tracks one WinForms form as a telemetry feature. Entry is reported when the form is shown, and
 * exit, with the collected values, when it starts closing. The owner lists feature keys up front
 * and may set their values with AddOrChangeInfo. It can also supply UpdateTelemetryValues to fill
 * them just before sending.
 */
using SelsaRen.Pump.Core.Telemetry.Sensors.Feature;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public class TelemetryFormSensor
    {
        private readonly Form m_form;
        private TrackFeature m_featureTracker;

        public TelemetryFormSensor(Form form, IEnumerable<string> features)
        {
            m_form = form;
            // The form's Name is read once, here, so it must be set before construction to appear
            // in the category.
            m_featureTracker = new TrackFeature("Form." + m_form.Name, string.Empty);
            foreach (string feature in features)
            {
                // Each listed key starts with an empty value, so it is reported even if never set.
                m_featureTracker.AddOrChangeFeature(feature, string.Empty);
            }
            InitializeEvents();
        }

        /// <summary>
        /// Called on FormClosing before sending, so values set inside it are included.
        /// </summary>
        public Action UpdateTelemetryValues { get; set; }

        public void AddOrChangeInfo(string feature, string value)
        {
            this.m_featureTracker.AddOrChangeFeature(feature, value);
        }

        private void InitializeEvents()
        {
            // Shown runs Start, which stores the token that the exit report on FormClosing uses.
            m_form.Shown += (sender, args) => OnFormShow();
            m_form.FormClosing += (sender, args) => OnFormExit();
        }

        private void OnFormExit()
        {
            UpdateTelemetryValues?.Invoke();
            m_featureTracker.SendData();
        }

        private void OnFormShow()
        {
            m_featureTracker.Start();
        }
    }
}
