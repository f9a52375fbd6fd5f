/*
 * Sends a feature-click event through the telemetry object inherited from BaseFeatureSensor.
 */
namespace SelsaRen.Pump.Core.Telemetry.Sensors.Feature
{
    public class FeatureClick : BaseFeatureSensor
    {
        public FeatureClick(string category, string featureName) : base(category, featureName)
        {

        }

        public override void SendData()
        {
            // Forwards the stored category, name and additional info as they are.
            this.Telemetry.FeatureClick(FeatureCategory, FeatureName, AdditionalInfo);
        }
    }
}
