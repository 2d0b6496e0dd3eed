using System;
using System.Reflection;
using Business.Enums;
using log4net;

namespace Business.Reboot
{
    /// <summary>
    /// Reboots the device and tells the listeners (the main window) what to do once it is back.
    /// </summary>
    public class RebootService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised after the reboot command was sent.
        /// </summary>
        public event EventHandler<ActionAfterRebootEventArgs> RebootRequested;

        /// <summary>
        /// Reboots the device when asked to, logging the reason; see <see cref="RebootUI"/>.
        /// </summary>
        public void Reboot(Connection connection, bool reboot, bool reconnectAfterReboot, Action callback, string reason)
        {
            if (reboot)
            {
                Log.InfoFormat("Rebooting the inverter: {0}", reason);
            }

            RebootUI(connection, reboot, reconnectAfterReboot, callback);
        }

        /// <summary>
        /// When reboot is true: sends the reboot command, raises RebootRequested (reconnect, or open a
        /// new connection), then runs the callback. Does nothing otherwise.
        /// </summary>
        public void RebootUI(Connection connection, bool reboot, bool reconnectAfterReboot, Action callback)
        {
            if (!reboot)
            {
                return;
            }

            connection.RebootInverter();
            RebootRequested?.Invoke(this, new ActionAfterRebootEventArgs(reconnectAfterReboot ? ActionAfterReboot.Reconnect : ActionAfterReboot.OpenNewConnection));
            callback?.Invoke();
        }
    }
}
