/*
 * One entry in the analog input sensor list. It pairs a display name and a sensor type with the
 * grid or chart view model shown for that sensor. AnalogInputViewModel matches SensorType against
 * the stored selection.
 */
using Business.AnalogInputs;

namespace InverterConfig.UI.AnalogInputs
{
    public class SensorViewModel : InverterConfigViewModelBase
    {

        private string sensorName;
        public string SensorName
        {
            get
            {
                return this.sensorName;
            }
            set
            {
                this.sensorName = value;
                this.RaisePropertyChanged("SensorName");
            }
        }



        /// <summary>
        /// Unlike the name and the content, this property raises no change notification.
        /// </summary>
        public SensorType SensorType { get; set; }

        private SavingViewModel content;
        public SavingViewModel Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
                this.RaisePropertyChanged("Content");
            }
        }
    }
}
