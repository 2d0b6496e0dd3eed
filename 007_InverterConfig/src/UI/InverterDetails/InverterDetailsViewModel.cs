/*
 * Exposes the device identity shown in the details view: country, device type, firmware package
 * version, serial number and MAC address. Each value starts as the localized unknown text and
 * raises PropertyChanged when set, so the view updates as soon as real values are assigned.
 */
using InverterConfig.Resources;

namespace InverterConfig.UI.InverterDetails
{
	public class InverterDetailsViewModel : ReadingViewModel
	{
		#region Private members

		private string countryName;
        private string deviceType;
        private string firmwarePackageVersion;
	    private string serialNumber;
        private string macAddress;

		#endregion

		#region Constructor

		/// <summary>
		/// Every field begins as the unknown text rather than null, so bound labels show that text
		/// until values arrive.
		/// </summary>
		public InverterDetailsViewModel()
		{
            DeviceType = Resources.MainWindow.UnknownText;
            FirmwarePackageVersion = Resources.MainWindow.UnknownText;
            SerialNumber = Resources.MainWindow.UnknownText;
            CountryName = Resources.MainWindow.UnknownText;
            MacAddress = Resources.MainWindow.UnknownText;

		}

		#endregion

        #region Public properties


        public string CountryName
        {
            get { return countryName; }
            set
            {
                countryName = value;
                RaisePropertyChanged("CountryName");
            }
        }

        public string DeviceType
        {
            get { return deviceType; }
            set
            {
                deviceType = value;
                RaisePropertyChanged("DeviceType");
            }
        }

        public string FirmwarePackageVersion
        {
            get { return firmwarePackageVersion; }
            set
            {
                firmwarePackageVersion = value;
                RaisePropertyChanged("FirmwarePackageVersion");
            }
        }

	    public string SerialNumber
	    {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                RaisePropertyChanged("SerialNumber");
            }
	    }

        public string MacAddress
        {
            get { return macAddress; }
            set
            {
                macAddress = value;
                RaisePropertyChanged("MacAddress");
            }
        }
		#endregion
	}
}
