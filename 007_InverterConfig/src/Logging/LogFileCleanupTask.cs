/*
 * Deletes old rolling log files. The date-only overload locates the log4net rolling file appender
 * and takes its directory and a file name prefix. It hands them to the second overload, which
 * removes matching files created before the cutoff date.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;

namespace InverterConfig.Logging
{
    public class LogFileCleanupTask
    {
        public void CleanUp(DateTime date)
        {
            string logDirectory = String.Empty;
            string logPrefix = String.Empty;

            // Single throws unless exactly one log4net repository exists. Only an appender whose
            // exact type is RollingFileAppender is found, not a subclass.
            var repo = log4net.LogManager.GetAllRepositories().Single();
            var appender = (RollingFileAppender)repo.GetAppenders().FirstOrDefault(x => x.GetType() == typeof(RollingFileAppender));

            if (appender != null)
            {
                logDirectory = Path.GetDirectoryName(appender.File);
                // The prefix is the file name up to the first hyphen, for example
                // "InverterConfig-log.txt" gives "InverterConfig". With no appender nothing is
                // deleted.
                logPrefix = Path.GetFileName(appender.File).Split('-')[0];
                CleanUp(logDirectory, logPrefix, date);
            }
        }

        public void CleanUp(string logDirectory, string logPrefix, DateTime date)
        {
            if (String.IsNullOrWhiteSpace(logDirectory))
            {
                throw new ArgumentException("logDirectory is missing");
            }

            if (String.IsNullOrWhiteSpace(logPrefix))
            {
                throw new ArgumentException("logPrefix is missing");
            }

            var directory = new DirectoryInfo(logDirectory);

            if (!directory.Exists)
            {
                return;
            }

            // The pattern matches every file starting with the prefix, including the current log.
            var files = directory.GetFiles(String.Format("{0}*.*", logPrefix));

            if (files.Length == 0)
            {
                return;
            }


            foreach (var file in files)
            {
                // don't delete normal log files. only the numbered instances.
                if (String.Compare(file.Name, logPrefix, true) != 0 && file.CreationTime < date)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (IOException)
                    {
                        // the active log is held open by the appender; skip it and go on.
                    }
                }
            }
        }
    }
}
