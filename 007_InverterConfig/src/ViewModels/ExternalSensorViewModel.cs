using Business.ParameterAdapters;
using InverterConfig.UI;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// View model for an external sensor.
    /// </summary>
    public class ExternalSensorViewModel : SavingViewModel
    {
        /// <summary>
        /// Setters notify on every assignment, even when the value is unchanged.
        /// </summary>
        private string title;
        /// <summary>
        /// The minimum and maximum thresholds share one adapter type; nothing here checks that the
        /// minimum is below the maximum.
        /// </summary>
        private ExternalSensorVoltageParameterAdapter minimumVoltageTreshold;
        private ExternalSensorVoltageParameterAdapter maximumVoltageTreshold;
        private ExternalSensorCutoffTimeParameterAdapter cutoffTime;
        /// <summary>
        /// Holds the averaged voltage reading.
        /// </summary>
        private ExternalSensorAverageVoltageParameterAdapter actualVoltage;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }        

        /// <summary>
        /// Gets or sets the minimum voltage treshold.
        /// </summary>
        public ExternalSensorVoltageParameterAdapter MinimumVoltageTreshold
        {
            get
            {
                return minimumVoltageTreshold;
            }

            set
            {
                minimumVoltageTreshold = value;
                RaisePropertyChanged("MinimumVoltageTreshold");
            }
        }        

        /// <summary>
        /// Gets or sets the maximum voltage treshold.
        /// </summary>
        public ExternalSensorVoltageParameterAdapter MaximumVoltageTreshold
        {
            get
            {
                return maximumVoltageTreshold;
            }

            set
            {
                maximumVoltageTreshold = value;
                RaisePropertyChanged("MaximumVoltageTreshold");
            }
        }        

        /// <summary>
        /// Gets or sets the cutoff time.
        /// </summary>
        public ExternalSensorCutoffTimeParameterAdapter CutoffTime
        {
            get
            {
                return cutoffTime;
            }

            set
            {
                cutoffTime = value;
                RaisePropertyChanged("CutoffTime");
            }
        }        

        /// <summary>
        /// Gets or sets the actual voltage.
        /// </summary>
        public ExternalSensorAverageVoltageParameterAdapter ActualVoltage
        {
            get
            {
                return actualVoltage;
            }

            set
            {
                actualVoltage = value;
                RaisePropertyChanged("ActualVoltage");
            }
        }
    }
}
