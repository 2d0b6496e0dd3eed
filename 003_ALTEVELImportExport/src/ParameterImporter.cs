using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using ALTEVEL.Data;
using ComDLL.Device;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Uss;
using log4net;

namespace ALTEVEL.ImportExport
{
    /// <summary>
    /// Reads a parameter list file and writes its values to a device.
    /// </summary>
    public class ParameterImporter : IImportParameters
    {
        /// <summary>
        /// Reply timeout of one parameter write, in milliseconds (as the parameter adapters use).
        /// </summary>
        private const int WriteTimeout = 12000;

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Device device;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterImporter"/> class.
        /// </summary>
        /// <param name="device">The connected device to write to; null when only files are read.</param>
        public ParameterImporter(Device device)
        {
            this.device = device;
            this.Faults = new List<ParameterID>();
        }

        /// <summary>
        /// Raised after each value of a write, with the share of values done in percent.
        /// </summary>
        public event ProgressValueChangedEvent ProgressValueChanged;

        /// <summary>
        /// Gets the values the device did not take in the last write.
        /// </summary>
        public List<ParameterID> Faults { get; private set; }

        /// <summary>
        /// Gets whether the device did not take a value in the last write.
        /// </summary>
        public bool HasImportError
        {
            get { return this.Faults.Count > 0; }
        }

        /// <summary>
        /// Gets or sets whether parameters under the country passwords (SpCountrySettings,
        /// SpCountryCode) are written.
        /// </summary>
        public bool CanSaveCountrySettings { get; set; }

        /// <summary>
        /// Gets or sets whether parameters that need no password (User) are written.
        /// </summary>
        public bool CanSaveUserSettings { get; set; }

        /// <summary>
        /// Gets or sets whether parameters under every other password level are written.
        /// </summary>
        public bool CanSaveGridManagement { get; set; }

        /// <summary>
        /// Writes the values to the device, in list order, skipping those whose group may not be saved.
        /// Values the device refuses or does not know go to Faults. Throws OperationCanceledException
        /// when the token is cancelled, and SavingException (ConnectionLost) when the device stops
        /// answering. The device's own parameter descriptions give the layout, so isNewFirmware changes
        /// nothing here.
        /// </summary>
        public void WriteParametersList(List<ParameterValue> parameters, bool isNewFirmware, CancellationToken cancelToken)
        {
            this.Faults = new List<ParameterID>();
            for (int i = 0; i < parameters.Count; i++)
            {
                cancelToken.ThrowIfCancellationRequested();
                this.Write((SimpleParameterValue)parameters[i]);
                this.ProgressValueChanged?.Invoke(this, new ProgressChangedEventArgs(100.0 * (i + 1) / parameters.Count));
            }
        }

        /// <summary>
        /// Reads a parameter list file into parameters (a new list replaces the caller's). Returns false,
        /// leaving parameters as it was, when the file cannot be read or is no parameter list.
        /// </summary>
        public bool ImportParameterListFile(string selectedPath, ref ParameterList parameters)
        {
            try
            {
                parameters = ParameterListFile.Load(selectedPath);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                Log.Warn("The parameter list " + selectedPath + " could not be read", ex);
                return false;
            }
        }

        private bool MaySave(PasswordLevel level)
        {
            switch (level)
            {
                case PasswordLevel.User:
                    return this.CanSaveUserSettings;
                case PasswordLevel.SpCountrySettings:
                case PasswordLevel.SpCountryCode:
                    return this.CanSaveCountrySettings;
                default:
                    return this.CanSaveGridManagement;
            }
        }

        /// <summary>
        /// Writes one value of the list, typed as the device describes its parameter (the first call
        /// reads the descriptions from the device).
        /// </summary>
        private void Write(SimpleParameterValue value)
        {
            try
            {
                DeviceParameter parameter;
                if (!this.device.Parameters.ParametersList.TryGetValue(value.ParameterNumber, out parameter))
                {
                    Log.WarnFormat("The device has no parameter {0}", value.ParameterNumber);
                    this.Faults.Add(new ParameterID(value.ParameterNumber, value.Index));
                }
                else if (this.MaySave(parameter.Flags.PasswordLevel))
                {
                    this.device.WriteParameterValue(new SimpleParameterValue(parameter, value.Index) { Value = value.Value }, WriteTimeout);
                }
            }
            catch (Exception ex) when (ex is UssNoReplyException || ex is SocketException)
            {
                throw new SavingException(SaveFailReason.ConnectionLost, ex.Message, value.ParameterNumber.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex) when (ex is UssException || ex is FormatException || ex is OverflowException)
            {
                Log.Warn(string.Format(CultureInfo.InvariantCulture, "The device did not take parameter {0}[{1}]", value.ParameterNumber, value.Index), ex);
                this.Faults.Add(new ParameterID(value.ParameterNumber, value.Index));
            }
        }
    }
}
