using System;
using System.Collections.Generic;
using System.Management;
using System.Reflection;
using Business.Entities;
using log4net;

namespace Business.Managers
{
    public static class ComPortManager
    {
        /// <summary>
        /// Lists working Plug and Play devices on this machine whose caption contains "(COM",
        /// sorted by port.
        /// </summary>
        public static List<ComPortInfo> GetComPortsInfo()
        {
            var comPortsInfo = new List<ComPortInfo>();

            ConnectionOptions connectionOptions = ProcessConnection.ProcessConnectionOptions();
            ManagementScope connectionScope = ProcessConnection.ConnectionScope(Environment.MachineName, connectionOptions,
                                                                                @"\root\CIMV2");
            // ConfigManagerErrorCode = 0 keeps only devices that report no configuration error.
            var objectQuery = new ObjectQuery("SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0");

            using (var objectSearcher = new ManagementObjectSearcher(connectionScope, objectQuery))
            {
                string full_name = null;
                foreach (ManagementObject obj in objectSearcher.Get())
                {
                    if (obj == null) continue;

                    object value = obj["Caption"];
                    if (value == null) continue;

                    full_name = value.ToString();

                    // Only captions like "USB Serial Port (COM3)" are ports; everything else is
                    // skipped.
                    if (!full_name.Contains("(COM")) continue;

                    var portInfo = new ComPortInfo();

                    // Uses the last "(COM" so brackets earlier in the caption stay in the
                    // description; "X (COM3)" gives port COM3 and description "X " with its
                    // trailing space.
                    portInfo.Port = full_name.Substring(full_name.LastIndexOf("(COM"));
                    portInfo.Port = portInfo.Port.Replace("(", string.Empty);
                    portInfo.Port = portInfo.Port.Replace(")", string.Empty);

                    portInfo.Description = full_name.Substring(0, full_name.LastIndexOf("(COM"));

                    comPortsInfo.Add(portInfo);
                }
            }

            // Uses ComPortInfo.CompareTo, so ordering follows the padded port name.
            comPortsInfo.Sort();

            return comPortsInfo;
        }

        internal class ProcessConnection
        {
            public static ConnectionOptions ProcessConnectionOptions()
            {
                var connectionOptions = new ConnectionOptions
                                            {
                                                Impersonation = ImpersonationLevel.Impersonate,
                                                Authentication = AuthenticationLevel.Default,
                                                EnablePrivileges = true
                                            };
                return connectionOptions;
            }

            public static ManagementScope ConnectionScope(string machineName, ConnectionOptions options, string path)
            {
                var connectScope = new ManagementScope();
                connectScope.Path = new ManagementPath(@"\\" + machineName + path);
                connectScope.Options = options;
                // Connects right away, so a WMI failure throws here rather than at query time.
                connectScope.Connect();

                return connectScope;
            }
        }
        /// <summary>
        /// Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the logger is always named correctly, 
        /// even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the calling frame. 
        /// This does not depend on the frame index and yields the correct type info. 
        /// To get the declaring type of a function, you can do something as follows: 
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
