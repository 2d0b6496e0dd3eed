// Stand-in for the outside library AppLimit.NetSparkle.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;

namespace AppLimit.NetSparkle
{
    /// <summary>
    /// Update checker for one appcast: an RSS channel (read from an http(s) address or a file path) whose items
    /// each give a version in the sparkle:version attribute of their enclosure. Each check reads the appcast anew
    /// and offers its newest version when that is newer than the running program.
    /// </summary>
    public class Sparkle
    {
        private static readonly XNamespace SparkleNamespace = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        private readonly NetSparkleConfiguration configuration = new NetSparkleConfiguration();

        private readonly string appcastUrl;

        /// <summary>
        /// Creates the checker for an appcast.
        /// </summary>
        /// <param name="appcastUrl">The http(s) address or file path of the appcast, read at each check.</param>
        public Sparkle(string appcastUrl)
        {
            this.appcastUrl = appcastUrl;
        }

        /// <summary>Gets or sets whether an appcast that cannot be read is also shown in a message box (it is always traced).</summary>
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
        /// Reads the appcast and tells whether its newest version is newer than the running program (the entry
        /// assembly's version).
        /// </summary>
        /// <param name="config">The update settings.</param>
        /// <param name="latestVersion">The newest version of the appcast when an update is offered, else null.</param>
        /// <returns>True when that version is newer, checks are on and it is not the version to skip; false as well
        /// when the appcast cannot be read.</returns>
        public bool IsUpdateRequired(NetSparkleConfiguration config, out NetSparkleAppCastItem latestVersion)
        {
            latestVersion = null;
            if (!config.CheckForUpdate)
            {
                return false;
            }

            Version newest;
            try
            {
                newest = XDocument.Load(appcastUrl)
                    .Elements("rss").Elements("channel").Elements("item").Elements("enclosure")
                    .Select(enclosure => Version.Parse((string)enclosure.Attribute(SparkleNamespace + "version")))
                    .Max();
            }
            catch (Exception e)
            {
                string message = "The appcast " + appcastUrl + " cannot be read: " + e.Message;
                Trace.WriteLine(message);
                if (ShowDiagnosticWindow)
                {
                    MessageBox.Show(message, "Update");
                }
                return false;
            }

            if (newest == null || newest <= Assembly.GetEntryAssembly().GetName().Version
                || newest.ToString() == config.SkipThisVersion)
            {
                return false;
            }

            latestVersion = new NetSparkleAppCastItem { Version = newest.ToString() };
            return true;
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
