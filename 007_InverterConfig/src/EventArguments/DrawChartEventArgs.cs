/*
 * Event data pairing a list of characteristic points with their operating mode, both set only in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using Business.Entities;
using Business.Enums;

namespace InverterConfig.EventArguments
{
	public class DrawChartEventArgs : EventArgs
	{
		public DrawChartEventArgs(IList<CharacteristicPoint> characteristicValues,
		                          OperatingMode operatingMode)
		{
			// Keeps the caller's list reference, not a copy.
			CharacteristicValues = characteristicValues;
			OperatingMode = operatingMode;
		}
		public IList<CharacteristicPoint> CharacteristicValues {
			get;
			private set;
		}
		public OperatingMode OperatingMode {
			get;
			private set;
		}
	}
}
