using InverterConfig.BusinessMediator;
using InverterConfig.Resources;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// This class contains properties about the connected inverter.
    /// </summary>
    public class InverterDetailsViewModel : ReadingViewModel
    {
        private string countryName;
        private string deviceType;
        private string firmwarePackageVersion;
        private string serialNumber;
        
        public InverterDetailsViewModel()
        {
            // Each property starts as the unknown text, so the view never shows an empty or null
            // value before data arrives.
            this.DeviceType = MainWindow.UnknownText;
            this.FirmwarePackageVersion = MainWindow.UnknownText;
            this.SerialNumber = MainWindow.UnknownText;
            this.CountryName = MainWindow.UnknownText;
        }

        /// <summary>
        /// Gets or sets the configured inverter's country.
        /// </summary>
        public string CountryName {
            get
            {
                return this.countryName;
            }
            set
            {
                this.countryName = value;
                this.RaisePropertyChanged("CountryName");
            }
        }

        /// <summary>
        /// Gets or sets the configured inverter's model.
        /// </summary>
        public string DeviceType {
            get
            {
                return this.deviceType;
            }
            set
            {
                this.deviceType = value;
                this.RaisePropertyChanged("DeviceType");
            }
        }

        /// <summary>
        /// Gets or sets the configured inverter's firmware version.
        /// </summary>
        public string FirmwarePackageVersion {
            get
            {
                return this.firmwarePackageVersion;
            }
            set
            {
                this.firmwarePackageVersion = value;
                this.RaisePropertyChanged("FirmwarePackageVersion");
            }
        }

        /// <summary>
        /// Gets or sets the configured inverter's serial number.
        /// </summary>
        public string SerialNumber {
            get
            {
                return this.serialNumber;
            }
            set 
            {
                this.serialNumber = value;
                this.RaisePropertyChanged("SerialNumber");
            }
        }
    }
}
