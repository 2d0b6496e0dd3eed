namespace InverterConfig.Properties {
    using System;
    using System.Configuration;
    using Business.Enums;
    using System.Collections.Specialized;
    using System.Windows.Input;


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ComPort {
            get {
                return ((string)(this["ComPort"]));
            }
            set {
                this["ComPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("21062")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ushort TcpPort {
            get {
                return ((ushort)(this["TcpPort"]));
            }
            set {
                this["TcpPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public byte UssAddress {
            get {
                return ((byte)(this["UssAddress"]));
            }
            set {
                this["UssAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UseEthernet {
            get {
                return ((bool)(this["UseEthernet"]));
            }
            set {
                this["UseEthernet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double MainWindowLeftPosition {
            get {
                return ((double)(this["MainWindowLeftPosition"]));
            }
            set {
                this["MainWindowLeftPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double MainWindowTopPosition {
            get {
                return ((double)(this["MainWindowTopPosition"]));
            }
            set {
                this["MainWindowTopPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("480")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double MainWindowWidth {
            get {
                return ((double)(this["MainWindowWidth"]));
            }
            set {
                this["MainWindowWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("530")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double MainWindowHeight {
            get {
                return ((double)(this["MainWindowHeight"]));
            }
            set {
                this["MainWindowHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MainWindowMaximized {
            get {
                return ((bool)(this["MainWindowMaximized"]));
            }
            set {
                this["MainWindowMaximized"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CurrentSelectedActualInverterData {
            get {
                return ((int)(this["CurrentSelectedActualInverterData"]));
            }
            set {
                this["CurrentSelectedActualInverterData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CurrentLanguage {
            get {
                return ((string)(this["CurrentLanguage"]));
            }
            set {
                this["CurrentLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string HostName {
            get {
                return ((string)(this["HostName"]));
            }
            set {
                this["HostName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Windows.Input.Cursor CurrentCursor {
            get {
                return ((global::System.Windows.Input.Cursor)(this["CurrentCursor"]));
            }
            set {
                this["CurrentCursor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DaysToKeepLogs {
            get {
                return ((int)(this["DaysToKeepLogs"]));
            }
            set {
                this["DaysToKeepLogs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultSelfTestReportLocation {
            get {
                return ((string)(this["DefaultSelfTestReportLocation"]));
            }
            set {
                this["DefaultSelfTestReportLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultActivationFileLocation {
            get {
                return ((string)(this["DefaultActivationFileLocation"]));
            }
            set {
                this["DefaultActivationFileLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Metric")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Business.Enums.SystemOfUnits SystemOfUnits {
            get {
                return ((global::Business.Enums.SystemOfUnits)(this["SystemOfUnits"]));
            }
            set {
                this["SystemOfUnits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultImportParameterFileLocation {
            get {
                return ((string)(this["DefaultImportParameterFileLocation"]));
            }
            set {
                this["DefaultImportParameterFileLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ErrorEventExportInitialFolder {
            get {
                return ((string)(this["ErrorEventExportInitialFolder"]));
            }
            set {
                this["ErrorEventExportInitialFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ExportParameterPath {
            get {
                return ((string)(this["ExportParameterPath"]));
            }
            set {
                this["ExportParameterPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection StartIPHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["StartIPHistory"]));
            }
            set {
                this["StartIPHistory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection EndIPHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["EndIPHistory"]));
            }
            set {
                this["EndIPHistory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection NetworkAddressHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["NetworkAddressHistory"]));
            }
            set {
                this["NetworkAddressHistory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection SubnetMaskHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["SubnetMaskHistory"]));
            }
            set {
                this["SubnetMaskHistory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string KnownInverters {
            get {
                return ((string)(this["KnownInverters"]));
            }
            set {
                this["KnownInverters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int SelectedConnectMethodIndex {
            get {
                return ((int)(this["SelectedConnectMethodIndex"]));
            }
            set {
                this["SelectedConnectMethodIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SelectedNIC {
            get {
                return ((string)(this["SelectedNIC"]));
            }
            set {
                this["SelectedNIC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ConnectSortOrder {
            get {
                return ((string)(this["ConnectSortOrder"]));
            }
            set {
                this["ConnectSortOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01:00:00")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.TimeSpan AppUpdateCheckInterval {
            get {
                return ((global::System.TimeSpan)(this["AppUpdateCheckInterval"]));
            }
            set {
                this["AppUpdateCheckInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool AppUpdateForceOnStartup {
            get {
                return ((bool)(this["AppUpdateForceOnStartup"]));
            }
            set {
                this["AppUpdateForceOnStartup"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool AppUpdateRunOnStartup {
            get {
                return ((bool)(this["AppUpdateRunOnStartup"]));
            }
            set {
                this["AppUpdateRunOnStartup"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool DisableUpdateCheck {
            get {
                return ((bool)(this["DisableUpdateCheck"]));
            }
            set {
                this["DisableUpdateCheck"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://203.0.113.10:31337/Setup/versioninfo.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AppcastURL {
            get {
                return ((string)(this["AppcastURL"]));
            }
            set {
                this["AppcastURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Icons\\UpdateIcon48x48.ico")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UpdatePicturePath {
            get {
                return ((string)(this["UpdatePicturePath"]));
            }
            set {
                this["UpdatePicturePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".\\Icons\\UpdateIcon.ico")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UpdateIconPath {
            get {
                return ((string)(this["UpdateIconPath"]));
            }
            set {
                this["UpdateIconPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UseSoftwareRenderingMode {
            get {
                return ((bool)(this["UseSoftwareRenderingMode"]));
            }
            set {
                this["UseSoftwareRenderingMode"] = value;
            }
        }
    }
}
