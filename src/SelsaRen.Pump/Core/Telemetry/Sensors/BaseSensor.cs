/*
 * Common base for telemetry sensors. It holds a category and feature name, combines them into a
 * config name, and gives access to the shared Telemetry instance. Subclasses fill AdditionalInfo
 * and override SendData to report through Telemetry.
 */
using SelsaRen.Common.ReactiveTelemetry;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public abstract class BaseSensor
    {
        #region Members

        /// <summary>
        /// Null until a subclass assigns it.
        /// </summary>
        protected Dictionary<string, string> AdditionalInfo { get; set; }


        #endregion
        #region Constructors

        protected BaseSensor(string category, string featureName)
        {
            this.FeatureCategory = category;
            this.FeatureName = featureName;
        }

        #endregion
        #region Public
        /// <summary>
        /// Sends nothing unless overridden.
        /// </summary>
        public virtual void SendData()
        {
        }
        #endregion

        #region Properties

        protected string FeatureCategory { get; }

        protected string FeatureName { get; }

        /// <summary>
        /// Uses the category alone when the feature name is empty; otherwise joins the two with a
        /// dot. "App" and "Duration" give "App.Duration", while "Form.Main" and "" give
        /// "Form.Main".
        /// </summary>
        protected string ConfigName
        {
            get
            {
                StringBuilder featureName = new StringBuilder();
                featureName.Append(FeatureCategory);
                if (!string.IsNullOrEmpty(FeatureName))
                {
                    featureName.Append("." + FeatureName);
                }
                return featureName.ToString();
            }
        }

        public SelsaRen.Common.ReactiveTelemetry.Telemetry Telemetry
        {
            get
            {
                return SelsaRen.Common.ReactiveTelemetry.Telemetry.Instance;
            }
        }
        #endregion
    }
}
