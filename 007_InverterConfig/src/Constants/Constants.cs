/*
 * Groups the application's fixed strings: vendor identity values (web addresses, a per-user
 * registry path, a support address, portal titles and a legal name) and the notification keys
 * exchanged through the messenger. Every member is const, so its value is compiled into each
 * caller and can serve as a switch case label, as WindowLauncher does.
 */
namespace InverterConfig.Constants
{
    /// <summary>
    /// WebsiteUrl and WebsiteName hold the same string, and so do Portal and PortalWindow, but they
    /// are separate constants, so changing one leaves the other as it was.
    /// </summary>
    public static class CompanyConstants
    {
        public const string WebsiteUrl = "http://www.vendor.example/";
        public const string WebsiteName = "http://www.vendor.example/";
        /// <summary>
        /// The path begins with the hive name HKEY_CURRENT_USER, so anything stored under it is
        /// kept per Windows user.
        /// </summary>
        public const string MasterRegistryKey = "HKEY_CURRENT_USER\\Software\\Example Vendor\\Example SetUp";
        public const string SupportEmail = "service@vendor.example";
        public const string Portal = "Example Portal";
        public const string PortalWindow = "Example Portal";
        public const string LegalCompanyName = "EXAMPLE VENDOR INC";
        public const string OldVersionDownload = "http://downloads.vendor.example/en/1TL_3TL_Downloads.html";
    }

    /// <summary>
    /// Keys carried in a notification message's Notification string. A receiver matches on the
    /// value, not the member name, so two members with equal values could not be told apart; every
    /// value here is distinct.
    /// </summary>
    public static class Notifications
    {
        public const string OpenEthernetSettings = "OpenEthernetSettings";
        /// <summary>
        /// Here the value differs from the member name because it ends in "Window". A sender must
        /// use the constant itself, not the member name typed as text.
        /// </summary>
        public const string OpenAnalogueInputs = "OpenAnalogueInputsWindow";
        public const string OpenRS485Settings = "OpenRS485SettingsWindow";
        public const string OpenParticipantScan = "OpenParticipantScanWindow";
        public const string OpenParticipantOverview = "OpenParticipantOverviewWindow";
        public const string OpenPortalSettings = "OpenPortalSettingsWindow";
        public const string OpenDataLoggerSettings = "OpenDataLoggerSettingsWindow";
        public const string OpenPreferences = "OpenPreferencesWindow";
        public const string OpenSystemOfUnits = "OpenSystemOfUnitsWindow";
        public const string OpenPasswordWindow = "OpenPasswordWindow";
        public const string OpenAbout = "OpenAboutWindow";
        public const string OpenNewConnection = "OpenNewConnection";
        public const string OpenReboot = "OpenRebootWindow";
        public const string OpenErrorEvent = "OpenErrorEventWindow";
        public const string OpenCountryCode = "OpenCountryCodeWindow";
        public const string OpenFirmwareUpdateWindow = "OpenFirmwareUpdateWindow";
        public const string OpenParameterExport = "OpenParameterExportWindow";
        public const string OpenParameterImport = "OpenParameterImportWindow";
        public const string OpenHysteresisGraph = "OpenHysteresisGraph";
        /// <summary>
        /// MoveSelectedTabItem through CancelConnect, and OldDevice through FirmwareUpdateFailed,
        /// are not cases in WindowLauncher's switch, so that class ignores them.
        /// </summary>
        public const string MoveSelectedTabItem = "MoveSelectedTabItem";
        public const string ErrorEncountered = "ErrorEncountered";
        public const string RequestMessageBox = "RequestMessageBox";
        public const string SystemOfUnitsChanged = "SystemOfUnitsChanged";
        public const string RequestBrowseDialog = "RequestBrowseDialog";
        public const string CloseWindow = "CloseWindow";
        public const string LanguageChanged = "LanguageChanged";
        public const string DoConnect = "DoConnect";
        public const string LaunchXmlFileChooser = "LaunchXmlFileChooser";
        public const string HideMainWindow = "HideMainWindow";
        public const string ConnectionLost = "ConnectionLost";
        public const string CancelConnect = "CancelConnect";
        public const string OpenCosPhiOverPGraph = "OpenCosPhiOverPGraph";
        public const string OpenCosPhiOverVoltageGraph = "OpenCosPhiOverVoltageGraph";
        public const string OpenQOverGridVoltageGraph = "OpenQOverGridVoltageGraph";
        public const string OldDevice = "OldDevice";
        public const string RequestReconnect = "RequestReconnect";
        public const string NoCountrySet = "NoCountrySet";
        public const string FirmwareUpdateFailed = "FirmwareUpdateFailed";
        public const string OpenUpdateSettingsWindow = "OpenUpdateSettingsWindow";
    }
}
