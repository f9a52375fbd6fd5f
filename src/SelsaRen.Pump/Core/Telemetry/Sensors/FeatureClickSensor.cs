/*
 * Defines a feature sensor whose SendData reports a click through the inherited telemetry's
 * FeatureClick call.
 */
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Pump.Core.Telemetry.Sensors.Feature;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public class FeatureClickSensor : BaseFeatureSensor
    {
        /// <summary>
        /// Both values go to the base constructor; this class keeps no fields of its own.
        /// </summary>
        public FeatureClickSensor(string category, string featureName) : base(category, featureName)
        {
        }

        public override void SendData()
        {
            this.Telemetry.FeatureClick(FeatureCategory, FeatureName, AdditionalInfo);
        }
    }
}
