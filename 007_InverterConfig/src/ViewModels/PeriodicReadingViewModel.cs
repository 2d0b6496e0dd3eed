using System.Timers;
using Business;
using InverterConfig.UI;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// Reads parameters periodically.
    /// </summary>
    public class PeriodicReadingViewModel : ReadingViewModel
    {
        private Timer readTimer;
        private volatile bool monitoring;

        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodicReadingViewModel"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="interval">The periodic read interval.</param>
        public PeriodicReadingViewModel(Connection connection, int interval)
            : base(connection)
        {
            // The interval is in milliseconds and must be positive, or the Timer constructor
            // throws.
            readTimer = new Timer(interval);
            readTimer.AutoReset = true;
            readTimer.Elapsed += timerAction;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodicReadingViewModel"/> class with
        /// a default interval of 1000 miliseconds.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public PeriodicReadingViewModel(Connection connection)
            : this(connection, 1000)
        {
            // Only this constructor sets an empty list; the one that takes an interval leaves
            // ControlsList as the base class left it.
            ControlsList = new System.Collections.Generic.List<Business.ParameterAdapters.IParameterAdapter>();
        }

        /// <summary>
        /// Starts the periodic monitoring
        /// </summary>
        public void StartMonitoring()
        {
            monitoring = true;
            readTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the periodic monitoring
        /// </summary>
        public void StopMonitoring()
        {
            monitoring = false;
            readTimer.Enabled = false;
        }

        private void timerAction(object sender, ElapsedEventArgs e)
        {
            // The timer is paused during a read so slow reads never overlap, and the next tick is
            // counted from when the read ends.
            readTimer.Enabled = false;
            ReadParameters();
            // Restarts only if monitoring is still on, so StopMonitoring during a read takes
            // effect once that read finishes.
            readTimer.Enabled = monitoring;
        }
        
        /// <inheritdoc/>
        protected override void ReadInitialize()
        {
            // Periodic reading skips the initial read step of the base class.
            return;
        }
    }
}
