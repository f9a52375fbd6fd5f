/*
 * Sensor whose extra info is a dictionary filled by key before sending.
 */
using System.Collections.Generic;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public class BaseFeatureSensor : BaseSensor
    {
        #region Constructors

        public BaseFeatureSensor(string category, string featureName) : base(category, featureName)
        {
            // Created here so AddOrChangeFeature can be called right after construction.
            AdditionalInfo = new Dictionary<string, string>();
        }
        #endregion
        #region Public

        /// <summary>
        /// Sets the value for a key, replacing any existing one, so two calls with the same key
        /// keep only the last value.
        /// </summary>
        public void AddOrChangeFeature(string feature, string value)
        {
            if (AdditionalInfo.ContainsKey(feature))
            {
                AdditionalInfo[feature] = value;
            }
            else
            {
                AdditionalInfo.Add(feature, value);
            }
        }
        #endregion
    }
}
