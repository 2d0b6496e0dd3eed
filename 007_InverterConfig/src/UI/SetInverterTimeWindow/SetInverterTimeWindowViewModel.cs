/*
 * Shows a clock that starts at a given inverter time and advances it locally by one second each
 * second, without reading the inverter again. SetUp must run before Cleanup, because Cleanup uses
 * the timer that SetUp creates.
 */
using System;
using System.Threading;
using InverterConfig.ViewModels;

namespace InverterConfig.UI.SetInverterTimeWindow
{
    public class SetInverterTimeWindowViewModel : InverterConfigViewModelBase
    {
        /// <summary>
        /// Timer due time and interval in milliseconds.
        /// </summary>
        private const short PERIOD = 1000;

        private Timer dateTimer;
        private DateTime inverterTime;


        public DateTime InverterTime
        {
            get { return inverterTime; }
            set
            {
                inverterTime = value;
                RaisePropertyChanged("InverterTime");
            }
        }

        /// <param name="args">Args[0] represents a DateTime object</param>
        public void SetUp(object[] args)
        {
            // The first tick comes one PERIOD after start, then once every PERIOD; callbacks run
            // on thread pool threads.
            dateTimer = new Timer(UpdateTime, null, PERIOD, PERIOD);
            // A missing args[0] throws IndexOutOfRangeException, and a value that is not a
            // DateTime throws InvalidCastException.
            InverterTime = (DateTime) args[0];
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // Sets due time and period to infinite, so no further ticks are scheduled.
            dateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            dateTimer = null;
        }

        private void UpdateTime(object state)
        {
            InverterTime = InverterTime.AddSeconds(1);
        }
    }
}
