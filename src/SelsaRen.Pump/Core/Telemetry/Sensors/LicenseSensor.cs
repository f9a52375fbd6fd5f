/*
 * Reports the current license state as a telemetry config entry. The activation manager's
 * registration, trial, subscription and license-count details go along as extra info.
 */
using SelsaRen.Activation;
using SelsaRen.Common.Db;
using System.Collections.Generic;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    class LicenseSensor : BaseSensor
    {
        private readonly ActivationManager m_activationManager;
        #region Constructor
        public LicenseSensor(string category, string featureName) : base(category, featureName)
        {
            // The manager is fetched once, here; its values are read again each time SendData
            // runs.
            this.m_activationManager = ActivationManager.Instance(null);
        }
        #endregion
        #region Methods
        /// <inheritdoc />
        public override void SendData()
        {
            // Only the Trial state reports "Trial"; every other state reports "Professional". The
            // exact state name is still sent under "State", so the two can be told apart.
            string lState = (this.m_activationManager.State == ActivationState.Trial) ? "Trial" : "Professional";
            // Each value is sent as its ToString text, while RegistrationInformation goes through
            // as it is.
            this.AdditionalInfo = new Dictionary<string, string>()
                                  {
                                      {"RegistrationInfo", this.m_activationManager.RegistrationInformation},
                                      {"State", this.m_activationManager.State.ToString()},
                                      {"CanExtendTrial", this.m_activationManager.CanExtendTrial.ToString()},
                                      { "HasEdition", this.m_activationManager.HasEdition.ToString()},
                                      { "LicenseIsValid", this.m_activationManager.LicenseIsValid.ToString()},
                                      { "IsFloatingLicense",
                                          this.m_activationManager.IsFloatingLicense.ToString()},
                                      { "LicenseSubscriptionExpiration",
                                          this.m_activationManager.LicenseSubscriptionExpiration.ToString()
                                      },
                                      { "NumberOfLicenses", this.m_activationManager.NumberOfLicenses.ToString()},
                                      { "TrialDaysLeft", this.m_activationManager.TrialDaysLeft.ToString()},
                                      { "Version", this.m_activationManager.Version.ToString()}

                                  };
            // Sent under the config name built from category and feature name, with the summary
            // state as the value.
            this.Telemetry.Config(this.ConfigName, lState, this.AdditionalInfo);
        }

        #endregion
    }
}
