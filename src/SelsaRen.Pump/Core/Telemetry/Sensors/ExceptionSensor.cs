/*
 * Reports one captured exception to telemetry, tagged with the sensor's config name.
 */
using System;
using System.Collections.Generic;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public class ExceptionSensor : BaseSensor
    {
        #region Members
        private Exception m_exception;

        #endregion

        #region Constructors

        public ExceptionSensor(Exception ex, string category, string featureName) : base(category, featureName)
        {
            m_exception = ex;
        }

        #endregion

        /// <inheritdoc />
        public override void SendData()
        {
            this.AdditionalInfo = new Dictionary<string, string>();
            // The Feature entry is added only when the category or feature name is non-empty;
            // otherwise the exception is sent with an empty dictionary.
            if (!string.IsNullOrEmpty(this.ConfigName))
            {
                this.AdditionalInfo.Add("Feature", this.ConfigName);
            }

            this.Telemetry.Exception(m_exception, this.AdditionalInfo);
        }
    }
}
