/*
 * Starts a self-test and, if the device answers Done, polls it once a second on a background
 * worker. Each answer is raised through SelftestUpdate until its type is no longer Run.
 * IsSelftestRunning is set before the start call and cleared on a failed or refused start or when
 * the worker completes. Updates are forwarded only while it is true. Three failed reads in a row
 * end polling, and SelftestUpdateAbandoned is raised on completion. SaveReportFile writes a text
 * report and does not depend on a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using Business.Entities;
using Business.Enums;
using log4net;

namespace Business.Managers
{
    public static class SelftestManager
    {
        public delegate void SelftestUpdateEvent(SelftestAnswer answer);

        public delegate void SelftestUpdateAbandonedEvent();

        /// <summary>
        /// Set by the worker after repeated failed reads and checked when the worker completes.
        /// </summary>
        private static bool selftestUpdateAbandoned = false;

        public static event SelftestUpdateEvent SelftestUpdate;
        public static event SelftestUpdateAbandonedEvent SelftestUpdateAbandoned;

        public static bool IsSelftestRunning { get; set; }

        //if param is null the default selftest will be run

        public static SelftestAnswer RunSelftest(Connection connection, params Int32[] param)
        {
            SelftestAnswer selftestAnswer = null;
            // Set before the start call; cleared here if the start does not succeed,
            // otherwise worker completion clears it.
            IsSelftestRunning = true;

            // Reset so that an earlier abandoned run cannot raise SelftestUpdateAbandoned for this
            // one.
            selftestUpdateAbandoned = false;

            try
            {
                selftestAnswer = connection.SelftestStart(param);
            }
            catch
            {
                IsSelftestRunning = false;
                // The flag is cleared first, then the original failure reaches the caller.
                throw;
            }
            // Only Done means the test started, so polling begins. Any other answer type ends the
            // run at once.
            if (selftestAnswer.Type == AnswerType.Done)
            {
                StartSelftestUpdating(connection);
            }
            else
            {
                IsSelftestRunning = false;
            }

            return selftestAnswer;
        }

        public static void SaveReportFile(string filename, string header, string testTemplate,
                                          List<TestReport> testReports)
        {
            if (filename == null)
            {
                throw new NullReferenceException("filename");
            }

            if (header == null)
            {
                throw new NullReferenceException("header");
            }

            if (testTemplate == null)
            {
                throw new NullReferenceException("testTemplate");
            }

            var sb = new StringBuilder();
            sb.Append(header);

            // Each report fills placeholders {0} to {5} with name, threshold value, finished
            // value, threshold time, finished time and status.
            foreach (TestReport report in testReports)
            {
                sb.AppendFormat(testTemplate, report.TestName, report.TresholdValue, report.FinishedValue,
                                report.TresholdTime, report.FinishedTime, report.Status);
            }

            using (var file = new System.IO.StreamWriter(filename, false))
            {
                file.Write(sb.ToString());
            }
        }

        private static void StartSelftestUpdating(Connection connection)
        {
            var selftestWorker = new BackgroundWorker();
            selftestWorker.DoWork += selftestWorker_DoWork;
            selftestWorker.WorkerReportsProgress = true;
            selftestWorker.ProgressChanged += selftestWorker_ProgressChanged;
            selftestWorker.RunWorkerCompleted += selftestWorker_RunWorkerCompleted;
            // The caller's culture travels with the connection so the worker thread formats values
            // the same way.
            selftestWorker.RunWorkerAsync(new object[] {connection, Thread.CurrentThread.CurrentCulture});
        }

        private static void selftestWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var param = e.Argument as Object[];
            var connection = param[0] as Connection;
            var culture = param[1] as CultureInfo;

            var selftestWorker = sender as BackgroundWorker;

            if (connection == null)
            {
                throw new ArgumentNullException("Cannot retrieve connection parameter");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("Cannot retrieve culture parameter");
            }

            Thread.CurrentThread.CurrentCulture = culture;

            SelftestAnswer answer;

            // Counts consecutive failed reads, and a good read resets it. For example, fail, fail,
            // success, fail leaves 1.
            int deserializationErrors = 0;
            do
            {
                // Only InvalidOperationException is retried. Any other exception ends the worker
                // and arrives in RunWorkerCompleted as e.Error.
                try
                {
                    answer = connection.SelftestUpdate();

                    deserializationErrors = 0;

                    // Passes the answer to ProgressChanged, which BackgroundWorker raises on the
                    // starting thread's synchronization context when one exists.
                    selftestWorker.ReportProgress(0, answer);
                }
                catch (InvalidOperationException iox)
                {
                    Log.Error("Unable to deserialize SelftestUpdate response.", iox);
                    deserializationErrors++;

                    // On the third failure in a row, a made-up Done answer ends the loop and marks
                    // the run abandoned. Earlier failures use Run to keep polling. Neither made-up
                    // answer is reported.
                    if (deserializationErrors == 3)
                    {
                        answer = new SelftestAnswer {Type = AnswerType.Done};
                        selftestUpdateAbandoned = true;
                    }
                    else
                    {
                        answer = new SelftestAnswer {Type = AnswerType.Run};
                    }
                }

                Thread.Sleep(1000);
            } while (answer.Type == AnswerType.Run);
        }

        private static void selftestWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var answer = e.UserState as SelftestAnswer;
            OnSelftestUpdate(answer);
        }

        private static void selftestWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before the abandon event and before any worker error is rethrown.
            IsSelftestRunning = false;

            if (selftestUpdateAbandoned)
            {
                OnSelftestUpdateAbandoned();
            }

            if (e.Error != null)
            {
                Log.Error("Exception on selftest update thread", e.Error);
                throw e.Error;
            }
        }

        private static void OnSelftestUpdate(SelftestAnswer answer)
        {
            // A local copy keeps the null check and the call on the same delegate list. Answers
            // that arrive after the flag is cleared are dropped.
            SelftestUpdateEvent myEvent = SelftestUpdate;
            if (myEvent != null && IsSelftestRunning)
            {
                myEvent(answer);
            }
        }

        private static void OnSelftestUpdateAbandoned()
        {
            if (SelftestUpdateAbandoned != null)
            {
                SelftestUpdateAbandoned();
            }
        }
        /// <summary>
        ///     Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the
        ///     logger is always named correctly,
        ///     even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the
        ///     calling frame.
        ///     This does not depend on the frame index and yields the correct type info.
        ///     To get the declaring type of a function, you can do something as follows:
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
