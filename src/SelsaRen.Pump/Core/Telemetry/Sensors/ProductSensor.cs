/*
 * Reports the product version as a telemetry config entry, with the major, minor and build numbers
 * as separate extra values.
 */
using System;
using System.Collections.Generic;
using SelsaRen.Common.Misc;
using SelsaRen.Common.ReactiveTelemetry;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public class ProductSensor : BaseSensor
    {
        private ProductInfo m_productInfo;
        public ProductSensor(string category, string featureName) : base(category, featureName)
        {
            // Taken from the shared ProductInfo at construction.
            m_productInfo = ProductInfo.Instance;
        }

        /// <inheritdoc />
        public override void SendData()
        {
            this.AdditionalInfo = new Dictionary<string, string>
                                  {
                                      {"Major", string.Format("{0}", m_productInfo.Version.Major)},
                                      {"Minor", string.Format("{0}", m_productInfo.Version.Minor)},
                                      {"Build", string.Format("{0}", m_productInfo.Version.Build)}
                                  };
            // A null FormatVersion is sent as an empty string.
            this.Telemetry.Config(this.ConfigName, m_productInfo.FormatVersion ?? "", this.AdditionalInfo);
        }
    }
}
