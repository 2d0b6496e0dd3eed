// Stand-in for the outside library AppLimit.NetSparkle.
using System.Drawing;
using System.Windows;

namespace AppLimit.NetSparkle
{
    /// <summary>
    /// Update checker for one appcast. No update server stands behind this stand-in: the appcast is never fetched,
    /// so the check finds no update.
    /// </summary>
    public class Sparkle
    {
        private readonly NetSparkleConfiguration configuration = new NetSparkleConfiguration();

        /// <summary>
        /// Creates the checker for an appcast.
        /// </summary>
        /// <param name="appcastUrl">The address of the appcast (not fetched here).</param>
        public Sparkle(string appcastUrl)
        {
        }

        /// <summary>Gets or sets whether a diagnostic window is shown.</summary>
        public bool ShowDiagnosticWindow { get; set; }

        /// <summary>Gets or sets whether the release notes are hidden.</summary>
        public bool HideReleaseNotes { get; set; }

        /// <summary>Gets or sets the picture shown in the update window.</summary>
        public Image ApplicationIcon { get; set; }

        /// <summary>Gets or sets the icon of the update window.</summary>
        public Icon ApplicationWindowIcon { get; set; }

        /// <summary>
        /// Gets the update settings of the application.
        /// </summary>
        public NetSparkleConfiguration GetApplicationConfig()
        {
            return configuration;
        }

        /// <summary>
        /// Tells whether a newer version than the running one is offered.
        /// </summary>
        /// <param name="config">The update settings.</param>
        /// <param name="latestVersion">The newer version, or null.</param>
        /// <returns>False: without an update server no newer version is known.</returns>
        public bool IsUpdateRequired(NetSparkleConfiguration config, out NetSparkleAppCastItem latestVersion)
        {
            latestVersion = null;
            return false;
        }

        /// <summary>
        /// Tells the user that a newer version is available.
        /// </summary>
        /// <param name="currentItem">The newer version.</param>
        public void ShowUpdateNeededUI(NetSparkleAppCastItem currentItem)
        {
            MessageBox.Show("Version " + currentItem.Version + " is available.", "Update");
        }
    }
}
