// A stand-in for the maker's licence service (SelsaRen.Activation), written for this project.
// There is no licence server behind it: it always reports an unlicensed trial that has expired,
// and nothing (key, date, setting, environment variable or file) changes that.
using System;

namespace SelsaRen.Activation
{
    /// <summary>
    /// State of the product's licence
    /// </summary>
    public enum ActivationState
    {
        /// <summary>Not activated: the product runs (or ran) as a trial</summary>
        Trial,

        /// <summary>Activated with a valid licence</summary>
        Activated
    }

    /// <summary>
    /// Edition the licence grants
    /// </summary>
    public enum ActivationVersion
    {
        /// <summary>No licensed edition (trial)</summary>
        Trial,

        /// <summary>Enterprise edition (allows the command line)</summary>
        Enterprise
    }

    /// <summary>
    /// Licence information of the product. The stand-in knows no licence: it is an expired, unlicensed trial.
    /// </summary>
    public sealed class ActivationManager
    {
        private static readonly ActivationManager s_instance = new ActivationManager();

        private ActivationManager()
        {
        }

        /// <summary>
        /// Returns the licence information of the product
        /// </summary>
        public static ActivationManager Instance()
        {
            return s_instance;
        }

        /// <summary>
        /// Returns the licence information of the product for a server (the stand-in has no per-server licences)
        /// </summary>
        /// <param name="serverName">Server the licence would apply to, or null</param>
        public static ActivationManager Instance(string serverName)
        {
            return s_instance;
        }

        /// <summary>
        /// Licence state: always <see cref="ActivationState.Trial"/>
        /// </summary>
        public ActivationState State
        {
            get { return ActivationState.Trial; }
        }

        /// <summary>
        /// Licensed edition: always <see cref="ActivationVersion.Trial"/>
        /// </summary>
        public ActivationVersion Version
        {
            get { return ActivationVersion.Trial; }
        }

        /// <summary>
        /// Text describing who the product is registered to
        /// </summary>
        public string RegistrationInformation
        {
            get { return "Not registered"; }
        }

        /// <summary>
        /// Whether the trial may be extended: never
        /// </summary>
        public bool CanExtendTrial
        {
            get { return false; }
        }

        /// <summary>
        /// Whether a licensed edition is known: never
        /// </summary>
        public bool HasEdition
        {
            get { return false; }
        }

        /// <summary>
        /// Whether a valid licence is present: never
        /// </summary>
        public bool LicenseIsValid
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the licence is a floating one: never
        /// </summary>
        public bool IsFloatingLicense
        {
            get { return false; }
        }

        /// <summary>
        /// End of the licence subscription: none, as there is no licence
        /// </summary>
        public DateTime? LicenseSubscriptionExpiration
        {
            get { return null; }
        }

        /// <summary>
        /// Number of licences owned: none
        /// </summary>
        public int NumberOfLicenses
        {
            get { return 0; }
        }

        /// <summary>
        /// Days left in the trial: none, the trial has expired
        /// </summary>
        public int TrialDaysLeft
        {
            get { return 0; }
        }
    }
}
