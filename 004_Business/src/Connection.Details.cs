using System.Globalization;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Called for each parameter of the device's list as the connection takes it in.
    /// </summary>
    public delegate void ReadParametersProgressHandler(object sender, int parameterNumber, int total);

    public partial class Connection
    {
        /// <summary>
        /// Called for each parameter of the list read on connecting; null while nobody listens.
        /// </summary>
        public ReadParametersProgressHandler ReadParametersProgress { get; set; }

        /// <summary>
        /// How the device is reached, as shown to the user; set on connecting.
        /// </summary>
        public string ConnectionDetailsString { get; private set; }

        /// <summary>
        /// Whether the program is connected to a device now.
        /// </summary>
        public bool CurrentConnectedState
        {
            get { return Inverter != null && IsApplicationConnectedToInverter; }
        }

        /// <summary>
        /// The maker's name of the program using the connection.
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Sets ConnectionDetailsString from the address in use: "host:port", with the USS address
        /// when USS is spoken, or the serial port.
        /// </summary>
        public void SetConnectionDetails()
        {
            ConnectionDetailsString = UseCom
                ? ComPort
                : string.Format(CultureInfo.InvariantCulture, UseStandard ? "{0}:{1} (USS {2})" : "{0}:{1}", IPAddress, TcpPort, UssAddress);
        }

        private void ReportParametersRead()
        {
            var numbers = Inverter.Parameters.ParametersList.Keys.ToList();
            foreach (ushort number in numbers)
            {
                ReadParametersProgress?.Invoke(this, number, numbers.Count);
            }
        }
    }
}
