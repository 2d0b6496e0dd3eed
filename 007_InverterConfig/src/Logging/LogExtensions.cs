using System;
using System.Reflection;
using InverterConfig.Properties;
using log4net;

namespace InverterConfig.Logging
{
    public class LogExtensions
    {
        #region Properties - Protected

        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        /// <summary>
        /// Deletes the log files older than the number of days given by the settings.
        /// </summary>
        /// <param name="days">The number of days not to cleanup.</param>
        public void DeleteOldLogs(int days)
        {
            // The age limit comes from Settings.DaysToKeepLogs; the days parameter is not used.
            var oldestValidDate = DateTime.Now.AddDays(-Settings.Default.DaysToKeepLogs);
            var logFileCleanupTask = new LogFileCleanupTask();
            logFileCleanupTask.CleanUp(oldestValidDate);
        }
    }
}
