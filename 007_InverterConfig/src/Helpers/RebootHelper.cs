/*
 * When a save succeeded and a reboot was requested, reboots the inverter, tells RebootEv
 * subscribers whether to disconnect or reconnect, and then runs the callback.
 */
using System;
using Business;
using Business.Enums;
using InverterConfig.EventArguments;
using InverterConfig.ViewModels;

namespace InverterConfig.Helpers
{
	public static class RebootHelper
	{
		/// <summary>
		/// The event is static, so its subscribers are shared process-wide, and CleanEventHandlers
		/// drops all of them at once.
		/// </summary>
		public static event MelriTroViewModelBase.RebootEvent RebootEv;
		public static void CleanEventHandlers()
		{
			if (RebootEv != null)
				RebootEv = null;
		}
		public static void Reboot(Connection connection,
		                          bool rebootAfterSave,
		                          bool reconnectAfterReboot,
		                          bool errorWhileSaving,
		                          Action callback)
		{
			// A failed save or a false rebootAfterSave skips the reboot, the event and the
			// callback.
			if (!errorWhileSaving)
			{
				if (rebootAfterSave)
				{
					connection.RebootInverter();
					if (!reconnectAfterReboot)
					{
						if (RebootEv != null)
							RebootEv(typeof(RebootHelper), new ActionAfterRebootEventArgs(ActionAfterReboot.Disconnect));
					}
					else
					{
						if (RebootEv != null)
							RebootEv(typeof(RebootHelper), new ActionAfterRebootEventArgs(ActionAfterReboot.Reconnect));
					}
					callback();
				}
			}
		}
	}
}
