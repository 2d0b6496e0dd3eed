using System;
using System.Globalization;
using System.IO;

namespace FirmwareUpdateCore
{
    /// <summary>
    /// The protocol file of one firmware update: plain lines for the update's details, then one
    /// time-stamped line per event. Events may come from other threads.
    /// </summary>
    public class UpdateProtocolLog : IDisposable
    {
        private readonly StreamWriter writer;
        private readonly object sync = new object();

        /// <summary>
        /// Creates (or overwrites) the protocol file.
        /// </summary>
        public UpdateProtocolLog(string path)
        {
            writer = new StreamWriter(path, false);
        }

        /// <summary>
        /// Writes the text as a line of its own.
        /// </summary>
        public void WriteLine(string text)
        {
            lock (sync)
            {
                writer.WriteLine(text);
            }
        }

        /// <summary>
        /// Writes the text as a line after the current time.
        /// </summary>
        public void Log(string text)
        {
            WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + text);
        }

        /// <summary>
        /// Writes what is buffered to the file.
        /// </summary>
        public void Flush()
        {
            lock (sync)
            {
                writer.Flush();
            }
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                writer.Dispose();
            }
        }
    }
}
