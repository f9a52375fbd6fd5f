using System;
using System.Collections.Generic;

namespace SelsaRen.Pump.Core.Telemetry.Sensors.Feature
{
    public class TrackFeature : BaseFeatureSensor
    {
        /// <summary>
        /// Uniquely identifies the event in Telemetry service.
        /// </summary>
        public Guid FeatureToken;

        #region Constructor
        public TrackFeature(string category, string featureName) : base(category, featureName)
        {
            AdditionalInfo = new Dictionary<string, string>();
        }
        #endregion

        #region Public
        public override void SendData()
        {
            // Must follow Start, since the exit is tied to the enter through the FeatureToken
            // Start stored.
            this.Telemetry.FeatureExit(this.FeatureCategory, this.FeatureName, this.FeatureToken, this.AdditionalInfo);
        }

        /// <summary>
        /// Reports that the feature was entered and keeps the token returned by Telemetry.
        /// </summary>
        public void Start()
        {
            // Enter sends only FeatureName, while exit also sends FeatureCategory.
            this.FeatureToken = this.Telemetry.FeatureEnter(this.FeatureName, this.AdditionalInfo);
        }
        #endregion
    }
}
