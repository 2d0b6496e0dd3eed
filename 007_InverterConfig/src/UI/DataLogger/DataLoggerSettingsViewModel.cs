/*
 * Exposes the device's data logging interval as a parameter adapter, together with a lookup of the
 * selectable intervals for display.
 */
using System;
using System.Collections.Generic;
using Business;
using Business.ParameterAdapters;
using Business.Passwords;
using Business.Utils;

namespace InverterConfig.UI.DataLogger
{
	public class DataLoggerSettingsViewModel : SavingViewModel
	{
		#region Members
		private UshortParameterAdapter selectedLoggingInterval;
		#endregion

		public DataLoggerSettingsViewModel(Connection connection, PasswordService passwordService)
			: base(connection, passwordService)
		{
			this.LoggingIntervals = GetLoggingIntervals();
			// The interval lookup is built before the read starts.
			ReadParameters();
		}

		public IDictionary<uint, string> LoggingIntervals { get; private set; }
		public UshortParameterAdapter SelectedLoggingInterval
		{
			get { return this.selectedLoggingInterval; }
			set
			{
				this.selectedLoggingInterval = value;
				RaisePropertyChanged(() => SelectedLoggingInterval);
			}
		}

		protected override void ReadFill()
		{
			// Each fill replaces SelectedLoggingInterval with a new adapter built from 0x1c3 and 0
			// and appends it to ControlsList.
			SelectedLoggingInterval = new DataLoggerUshortParameterAdapter(0x1c3, 0);
			ControlsList.Add(SelectedLoggingInterval);
		}

		private IDictionary<uint, string> GetLoggingIntervals()
		{
			IDictionary<uint, string> intervals = new Dictionary<uint, string>();
			// Keys are the enum values, and the text is each value divided by 60 in the current
			// culture. For example, 300 gives "5" and 90 gives "1.5".
			foreach (uint interval in Enum.GetValues(typeof(Business.Enums.LoggingIntervals)))
				intervals.Add(interval, (interval / 60d).ToString());

			return intervals;
		}
	}
}
