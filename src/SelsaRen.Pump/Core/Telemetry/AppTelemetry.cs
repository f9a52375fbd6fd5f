/*
 * Starts the shared telemetry client for the application and stops it when the WinForms
 * application exits. Init must run at startup. It records the product info, initializes the client
 * with the license mode and GUI options, starts it, and then hooks Application.ApplicationExit.
 */
using SelsaRen.Pump.Core.Activation;
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Activation;
using SelsaRen.Common.Db;
using SelsaRen.Common.Misc;
using SelsaRen.Common.ReactiveTelemetry;
using System.Security.AccessControl;

namespace SelsaRen.Pump.Core.Telemetry
{
    public class AppTelemetry
    {
        /// <summary>
        /// Each newly constructed object becomes the shared instance.
        /// </summary>
        public AppTelemetry()
        {
            m_instance = this;
        }

        private SelsaRen.Common.ReactiveTelemetry.Telemetry m_telemetry;
        private ProductInfo m_productInfo;
        #region Properties
        private static AppTelemetry m_instance;
        /// <summary>
        /// Returns the stored instance, or creates one, which stores itself through the
        /// constructor.
        /// </summary>
        public static AppTelemetry Instance
        {
            get
            {
                return m_instance ?? new AppTelemetry();
            }
        }
        #endregion

        public void Init(ProductInfo info)
        {
            m_telemetry = SelsaRen.Common.ReactiveTelemetry.Telemetry.Instance;
            m_productInfo = info;
            // The mode string is "Registered" only when the activation state is Activated; every
            // other state sends "Trial".
            m_telemetry.Initialize(PumpActivator.GetActivationManager().State == ActivationState.Activated ? "Registered" : "Trial", UI.GuiOptions.Instance);
            m_telemetry.Start(false);
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            System.Windows.Forms.Application.ApplicationExit += (sender, args) => OnApplicationExit();
        }

        private void OnApplicationExit()
        {
            m_telemetry.Stop();
        }
    }
}
