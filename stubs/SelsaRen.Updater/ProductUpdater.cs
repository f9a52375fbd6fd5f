// A stand-in for the maker's update service client (SelsaRen.Updater), written for this project.
// There is no update server behind it: it never contacts the network, downloads nothing and never closes the program.
using SelsaRen.Activation;
using SelsaRen.Common.UI;
using System;
using System.Windows.Forms;

namespace SelsaRen.Updater
{
    /// <summary>
    /// Looks for product updates and licence renewals
    /// </summary>
    public static class ProductUpdater
    {
        /// <summary>
        /// Looks for an update and a due licence renewal when the program starts. No update service is
        /// reachable from this build, so there is never an update to install and the program goes on.
        /// </summary>
        /// <param name="owner">Window that owns the updater's dialogs, or null</param>
        /// <param name="options">Updater options of the product</param>
        /// <param name="manager">Licence information of the product</param>
        /// <returns>Whether the program must close to install an update: always false</returns>
        public static bool CheckForUpdatesAndRenewalAtStartup(IWin32Window owner, IUpdaterOptions options, ActivationManager manager)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            return false;
        }
    }
}
