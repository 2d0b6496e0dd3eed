namespace InverterConfig
{
    using System;
    using System.Drawing;

    using AppLimit.NetSparkle;

    using log4net;

    public class ApplicationUpdater
    {
        private static readonly ILog Log = LogManager.GetLogger(
                                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private string appcastUrl;

        private string updatePicturePath;

        private string updateIconPath;

        public ApplicationUpdater(string appcastFilepath, string updatePicturePath, string updateIconPath)
        {
            this.appcastUrl = appcastFilepath;
            this.updatePicturePath = updatePicturePath;
            this.updateIconPath = updateIconPath;
        }

        public Sparkle SparkleUpdater { get; private set; }

        public bool Init()
        {
            try
            {
                // Every setup step is inside the try, so a missing picture or icon file also makes
                // Init return false.
                this.SparkleUpdater = new Sparkle(this.appcastUrl);

                // Set this to false if you do not want a GUI at all. All messages will then be handled via the API Client window
                // but the message box will not show, yet is logged
                this.SparkleUpdater.ShowDiagnosticWindow = true;
                this.SparkleUpdater.HideReleaseNotes = true;
                // Image.FromFile keeps the file locked for as long as the image lives.
                this.SparkleUpdater.ApplicationIcon = Image.FromFile(this.updatePicturePath);

                // shown in the top left of the updater window
                this.SparkleUpdater.ApplicationWindowIcon = new Icon(this.updateIconPath);

                return true;
            }
            catch (Exception framworkInitFailed)
            {
                Log.Warn("NetSparkle framework initialization failed", framworkInitFailed);
                return false;
            }
        }

        /// <summary>
        /// This automatically checks for an update depending on the defined update interval
        /// If an update is required it will be shown
        /// </summary>
        public bool ShowUpdateIfRequired()
        {
            // SparkleUpdater is null unless Init has succeeded, so this must only be called after
            // a successful Init.
            var configuration = SparkleUpdater.GetApplicationConfig();

            NetSparkleAppCastItem updateItem;

            // This will NOT check for updates if the configured time for the next update has not yet passed
            var result = SparkleUpdater.IsUpdateRequired(configuration, out updateItem);

            if (result)
            {
                // The UI is shown only when an update item was found.
                SparkleUpdater.ShowUpdateNeededUI(updateItem);
            }

            return result;
        }

        public void ResetSkipVersionProperty()
        {
            // This is necessary to really deactivate automatic update checks because in case the user has skipped
            // a version at least once (by checking the corespondent checkbox) sparkle updater will not check for updates anymore
            var configuration = this.SparkleUpdater.GetApplicationConfig();

            // Clearing the skipped version lets a version the user once skipped be offered again.
            configuration.SetVersionToSkip(string.Empty); // currently no other way to reset this field

            // CheckForUpdate is set by reflection and is found by name only, so renaming it in the
            // library makes GetProperty return null and this throw.
            configuration.GetType()
                            .GetProperty("CheckForUpdate")
                            .SetValue(configuration, true, null);
        }
    }
}
