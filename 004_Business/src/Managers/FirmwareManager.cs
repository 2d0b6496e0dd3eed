/*
 * Turns the firmware package string, the SR firmware string and the device type string into static
 * feature flags that other code reads. CheckFirmware is the entry point that fills them in. The
 * flags describe the last device checked and are shared by all callers. Inside CheckFirmware the
 * order is: set the feature flags first, then check the supported device type and the per-family
 * minimum version (either check can throw), then run the SR firmware check. If an exception is
 * thrown, the flags already set stay in place and the SR-based flags are not updated.
 */
using System;
using System.Linq;
using ALTEVEL.Entities;
using Business.Constants;
using Business.Exceptions;
using Business.Modules.Firmware;
using ComDLL;
using ComDLL.Device.DeviceParameters;
using log4net;
using ALTEVEL.Constants;

namespace Business.Managers
{
    public static class FirmwareManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Backing field, so that the property setter can also pass the value on to
        /// FirmwareParameters.
        /// </summary>
        private static bool isFirmwareVersionPost_29_21;

        public static bool AreAdvancedOperatingModesAvailable { get; private set; }

        public static bool AreGeneration_29_11_ParametersAvailable { get; private set; }

        public static bool AreGeneration_32_04_ParametersAvailable { get; private set; }

        public static bool ArePowerReductionParametersAvailable { get; set; }

        public static bool IsActiveVoltagePowerReductionAvailable { get; private set; }

        public static bool IsDnsParameterAvailable { get; private set; }

        public static bool IsExternalMonitoringAvailable { get; private set; }

        public static bool IsFirmwareVersionCustomized { get; private set; }

        public static bool IsFirmwareVersionPost_29_21
        {
            get { return isFirmwareVersionPost_29_21; }
            // Every assignment is mirrored into
            // FirmwareParameters.VariableAngularOffset.IsFirmwarePost_29_21, which keeps both in
            // step. Writing to the field directly would skip this.
            private set
            {
                isFirmwareVersionPost_29_21 = value;
                FirmwareParameters.VariableAngularOffset.IsFirmwarePost_29_21 = value;
            }
        }

        public static bool IsParticipantScanAvailable { get; set; }

        public static bool IsROCOFAvailable { get; private set; }

        public static bool IsSelftestSupported { get; private set; }

        public static bool IsSelftestWithCustomOptionsSupported { get; private set; }

        public static bool IsZeroPowerModeAvailable { get; private set; }

        public static bool IsManualResetAvailable { get; set; }

        public static bool MaximumVoltageParameterAvailable { get; private set; }

        /// <summary>
        /// 45 when the package version is at or above the 45-degree offset version, otherwise 30.
        /// </summary>
        public static double SystemSpecificOffsetLimit { get; private set; }

        public static bool IsMinimumFeedInPowerAvailable { get; private set; }

        public static void CheckFirmware(string firmwarePackageVersion, string srFirmwareVersion, string deviceTypeString, DeviceParameter rateOfChangeParameter)
        {
            // Stays 0 if parsing fails. The parse error is only logged, and 0 is then tested
            // against the supported device types below.
            int deviceType = 0;

            var firmwareVersion = FirmwarePackageVersion.GetFirmwareVersionFromFwpString(firmwarePackageVersion);
            // A customized package has no real version numbers. Raising it to the latest version
            // makes every comparison below behave as for the newest firmware.
            if (firmwareVersion.IsCustomized)
            {
                IsFirmwareVersionCustomized = true;
                firmwareVersion.SetToLatestFirmwareVersion();
            }

            try
            {
                // Takes the first three characters as the numeric device type, for example "830…"
                // gives 830. A string that is too short, null or not numeric lands in the catch
                // block.
                deviceType = Int32.Parse(deviceTypeString.Substring(0, 3));
            }
            catch (Exception exception)
            {
                Log.Error("Unable to parse device type string", exception);
            }

            IsSelftestSupported = firmwareVersion.IsSelfTestEnabled;
            IsSelftestWithCustomOptionsSupported = firmwareVersion.IsSelfTestWithCustomOptionsEnabled;
            // Uses a strict "greater than" against the selftest-enabled version, while the other
            // version flags below use "greater than or equal".
            ArePowerReductionParametersAvailable = firmwareVersion.CompareTo(InverterConstants.SelfTestEnabledFirmwareVersion) > 0;
            SystemSpecificOffsetLimit = firmwareVersion.CompareTo(InverterConstants.SystemSpecificOffset45DegreesFirmwareVersion) >= 0 ? 45 : 30;
            MaximumVoltageParameterAvailable = firmwareVersion.CompareTo(InverterConstants.MaximumVoltageParameterFirmwareVersion) >= 0;
            IsDnsParameterAvailable = CheckDnsPresence(srFirmwareVersion);
            IsZeroPowerModeAvailable = firmwareVersion.CompareTo(InverterConstants.FirmwareVersion_31_14) >= 0;
            IsActiveVoltagePowerReductionAvailable = firmwareVersion.CompareTo(InverterConstants.FirmwareVersion_31_14) >= 0;
            IsROCOFAvailable = firmwareVersion.CompareTo(InverterConstants.FirmwareVersion_27_14) >= 0;
            IsManualResetAvailable = firmwareVersion.CompareTo(InverterConstants.FirmwareVersion_33_9) >= 0;
            IsExternalMonitoringAvailable =firmwareVersion.CompareTo(InverterConstants.FirmwareVersion_32_11) >= 0;
            IsMinimumFeedInPowerAvailable = firmwareVersion.CompareTo(InverterConstants.FirmwareVersion_35_0) >= 0;
            // Depends on the rate-of-change parameter's array size, not on the firmware version. A
            // null parameter gives false.
            AreAdvancedOperatingModesAvailable = rateOfChangeParameter != null && rateOfChangeParameter.ArraySize > 9;

            Log.InfoFormat("Device type: {0}", deviceType);
            Log.InfoFormat("Selftest supported: {0}", IsSelftestSupported);
            Log.InfoFormat("Power reduction parameters available: {0}", ArePowerReductionParametersAvailable);
            Log.InfoFormat("Max. Voltage parameter available (P45): {0}", MaximumVoltageParameterAvailable);
            Log.InfoFormat("DNS parameter available (P416): {0}", IsDnsParameterAvailable);
            Log.InfoFormat("Zero Power Mode available (P187): {0}", IsZeroPowerModeAvailable);
            Log.InfoFormat("ROCOF available: {0}", IsROCOFAvailable);
            Log.InfoFormat("External monitoring available: {0}", IsExternalMonitoringAvailable);


            // Runs only after all flags above have been assigned and logged.
            if (InverterConstants.SupportedDeviceTypes.Contains(deviceType) == false)
            {
                throw new DeviceTypeNotSupportedException(deviceTypeString);
            }

            // True only when the first two characters of the device type string are "83".
            IsParticipantScanAvailable = deviceTypeString.Substring(0, 2).Equals("83");

            // GeneralDeviceType is the two-digit prefix parsed from the package string. Families
            // other than 80, 82 and 83 get no minimum check. A customized package keeps
            // GeneralDeviceType 0, so it skips this switch.
            switch (firmwareVersion.GeneralDeviceType)
            {
                case 80:
                    if(firmwareVersion.MajorVersion < InverterConstants.MinimumFirmwareVersionFor80x)
                    { throw new MinimumSupportedFirmwareException(deviceType, InverterConstants.MinimumFirmwareVersionFor80x); }
                    break;
                case 82:
                    if (firmwareVersion.MajorVersion < InverterConstants.MinimumFirmwareVersionFor82x)
                    { throw new MinimumSupportedFirmwareException(deviceType, InverterConstants.MinimumFirmwareVersionFor82x); }
                    break;
                case 83:
                    if (firmwareVersion.MajorVersion < InverterConstants.MinimumFirmwareVersionFor83x)
                    { throw new MinimumSupportedFirmwareException(deviceType, InverterConstants.MinimumFirmwareVersionFor83x); }
                    break;
            }

            // Reached only when the device type and the minimum version checks pass.
            DoSrFirmwareCheck(srFirmwareVersion);
        }


        /// <summary>
        /// Only the 200 and 230 SR firmware types can report DNS support, each against its own
        /// threshold. Any other SR type gives false.
        /// </summary>
        private static bool CheckDnsPresence(string srFirmwareVersion)
        {
            bool result = false;
            var srVersion = SrFirmwareVersion.GetFirmwareVersionFromSrString(srFirmwareVersion);

            if (srVersion.SrTypeMajor == InverterConstants.TwoHundredFirmwareType)
            {
                result = srVersion.CompareTo(InverterConstants.DnsVersion200Type) >= 0;
            }
            else if (srVersion.SrTypeMajor == InverterConstants.TwoHundredThirtyFirmwareType)
            {
                result = srVersion.CompareTo(InverterConstants.DnsVersion230Type) >= 0;
            }

            return result;
        }

        /// <summary>
        /// Sets the three SR-dependent flags for the 200 and 230 types, each with its own
        /// thresholds. For any other SR type, none of these flags is assigned, so they keep
        /// whatever an earlier call left.
        /// </summary>
        private static void DoSrFirmwareCheck(string srFirmwareVersion)
        {
            var srVersion = SrFirmwareVersion.GetFirmwareVersionFromSrString(srFirmwareVersion);
            if (srVersion.SrTypeMajor == InverterConstants.TwoHundredFirmwareType)
            {
                AreGeneration_29_11_ParametersAvailable = srVersion.CompareTo(InverterConstants.SelfTestEnabledFirmwareVersion) > 0;

                IsFirmwareVersionPost_29_21 = srVersion.CompareTo(InverterConstants.FirmwareVersion_v29_21) > 0;

                AreGeneration_32_04_ParametersAvailable = srVersion.CompareTo(InverterConstants.FirmwareVersion_v32_04) > 0;
            }
            else if (srVersion.SrTypeMajor == InverterConstants.TwoHundredThirtyFirmwareType)
            {
                // The 230 type uses different thresholds for the 29.11 and 32.04 generations. Only
                // the 29.21 comparison is shared with the 200 type.
                AreGeneration_29_11_ParametersAvailable =
                    srVersion.CompareTo(InverterConstants.SecondSupportedDeviceFirmwareVersion) > 0;

                IsFirmwareVersionPost_29_21 = srVersion.CompareTo(InverterConstants.FirmwareVersion_v29_21) > 0;

                AreGeneration_32_04_ParametersAvailable = srVersion.CompareTo(InverterConstants.FirmwareVersion_v05_09) > 0;
            }
        }
    }
}
