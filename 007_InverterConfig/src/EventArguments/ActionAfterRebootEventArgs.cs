/*
 * Event data carrying an ActionAfterReboot value, such as Disconnect or Reconnect, fixed at
 * construction.
 */
using System;
using Business.Enums;

namespace InverterConfig.EventArguments
{
	public class ActionAfterRebootEventArgs : EventArgs
	{
		public ActionAfterRebootEventArgs(ActionAfterReboot action)
		{
			Action = action;
		}
		public ActionAfterReboot Action {
			get;
			private set;
		}
	}
}
