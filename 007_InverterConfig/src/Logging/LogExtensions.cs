using System;
using System.Reflection;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Util;

namespace InverterConfig.Logging
{
    public class LogExtensions
    {
        #region Properties - Protected

        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        /// <summary>
        /// Configures log4net from the application's configuration file; where that has no log4net
        /// section, the log goes to a rolling file in the local application data folder of the
        /// company and product (see <see cref="SpecialFolderPatternConverter"/>).
        /// </summary>
        public void ConfigureLogFileLocation()
        {
            XmlConfigurator.Configure();
            if (LogManager.GetRepository().Configured)
            {
                return;
            }

            var fileName = new PatternString(@"%folder\InverterConfig-log.txt");
            fileName.AddConverter("folder", typeof(SpecialFolderPatternConverter));
            fileName.ActivateOptions();
            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            layout.ActivateOptions();
            var appender = new RollingFileAppender
            {
                File = fileName.Format(),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                Layout = layout
            };
            appender.ActivateOptions();
            BasicConfigurator.Configure(appender);
        }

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
