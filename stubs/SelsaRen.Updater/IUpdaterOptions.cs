// A stand-in for the maker's updater options contract, written for this project.
// It lives in SelsaRen.Common.UI (not SelsaRen.Updater) because the options class that implements it only imports that namespace.
namespace SelsaRen.Common.UI
{
    /// <summary>
    /// Options the product updater reads and saves
    /// </summary>
    public interface IUpdaterOptions
    {
        /// <summary>
        /// Whether updates are looked for when the program starts
        /// </summary>
        bool CheckForUpdatesAtStartup { get; set; }

        /// <summary>
        /// Whether the licence renewal reminder is suppressed
        /// </summary>
        bool DontShowRenewal { get; set; }

        /// <summary>
        /// Saves the options after the updater changed them
        /// </summary>
        void SaveUpdaterOptions();
    }
}
