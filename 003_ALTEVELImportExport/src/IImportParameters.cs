/*
 * Declares the contract for reading a parameter list file and writing parameter values, with
 * progress events, fault reporting and three save-permission switches.
 */
using System.Collections.Generic;
using ALTEVEL.Data;
using ComDLL.Device.DeviceParameters;


namespace ALTEVEL.ImportExport
{
    public interface IImportParameters
    {
        void WriteParametersList(List<ParameterValue> parameters, bool isNewFirmware, System.Threading.CancellationToken cancelToken);
        event ProgressValueChangedEvent ProgressValueChanged;
        List<ParameterID> Faults { get ; }
        bool HasImportError { get; }

        bool CanSaveCountrySettings { get; set; }

        bool CanSaveUserSettings { get; set; }

        bool CanSaveGridManagement { get; set; }
        /// <summary>
        /// The list is passed by ref, so an implementation may replace the caller's instance; the
        /// bool gives the outcome.
        /// </summary>
        bool ImportParameterListFile(string selectedPath,ref ParameterList parameters);

    }
}
