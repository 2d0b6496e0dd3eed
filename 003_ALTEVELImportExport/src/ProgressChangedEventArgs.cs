using System;

namespace ALTEVEL.ImportExport
{
    /// <summary>
    /// Progress of an export or import, in percent.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="value">The progress in percent (0 to 100).</param>
        public ProgressChangedEventArgs(double value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets the progress in percent (0 to 100).
        /// </summary>
        public double Value { get; private set; }
    }
}
