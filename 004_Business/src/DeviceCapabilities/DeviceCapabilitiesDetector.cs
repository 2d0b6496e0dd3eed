using System.Collections.Generic;
using System.Linq;
using Business.Constants;
using Business.Enums;
using Business.Modules.Firmware;
using Business.PowerReduction;

namespace Business.DeviceCapabilities
{
    /// <summary>
    /// Derives the device's capabilities from what it tells about itself.
    /// </summary>
    public class DeviceCapabilitiesDetector
    {
        /// <summary>
        /// Country settings and the monitoring tab each of them enables, in tab order.
        /// </summary>
        private static readonly KeyValuePair<CountrySettings, GridOptions>[] Tabs =
        {
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.ActualVoltageCutOff, GridOptions.ActualVoltageCutoff),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.ActualFrequencyCutOff, GridOptions.ActualFrequencyCutoff),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.AverageVoltageCutOff, GridOptions.AverageVoltageMonitoring),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.OuterConductorCutOff, GridOptions.PhaseToPhaseVoltageMonitoring),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.FaultRideThrough, GridOptions.FaultRideThroughCutoff),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.PowerReductionAtOverFrequency, GridOptions.PowerReductionOverFrequency),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.PowerReductionAtOverVoltage, GridOptions.PowerReductionOverVoltage),
            new KeyValuePair<CountrySettings, GridOptions>(CountrySettings.ROCOF, GridOptions.RocofCutoff)
        };

        private readonly DeviceInformation deviceInformation;

        /// <summary>
        /// Initializes a new instance for what the device told.
        /// </summary>
        public DeviceCapabilitiesDetector(DeviceInformation deviceInformation)
        {
            this.deviceInformation = deviceInformation;
        }

        /// <summary>
        /// Detects the capabilities. The fault ride-through tab needs both the country setting and the
        /// device's FRT; the over-frequency type follows the settings that shape its curve.
        /// </summary>
        public DeviceCapabilities Detect()
        {
            var derating = deviceInformation.DeviceDerating;
            return new DeviceCapabilities
            {
                GridOptions = Tabs.Where(t => derating.Contains(t.Key) && (t.Value != GridOptions.FaultRideThroughCutoff || deviceInformation.FRTEnabled))
                    .Select(t => t.Value).ToList(),
                FrequencyType = derating.Contains(CountrySettings.IncreaseFactor2) || derating.Contains(CountrySettings.WaitingPeriod)
                    ? FrequencyType.BasedOnStepWiseLinear
                    : derating.Contains(CountrySettings.ReturnFrequencyRange) ? FrequencyType.BasedOnLinear : FrequencyType.BasedOnEqualFrequency,
                SCBScan = deviceInformation.Commands.Contains(RtpCommands.RtpCommandParticipantScanStart),
                CustomizedFirmware = FirmwarePackageVersion.GetFirmwareVersionFromFwpString(deviceInformation.FirmwarePackageVersion).IsCustomized
            };
        }
    }
}
