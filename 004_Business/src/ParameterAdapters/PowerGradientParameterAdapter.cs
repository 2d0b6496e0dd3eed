/*
 * Edits a power gradient in %/min from 0 through 100 without decimals. Read takes the value
 * already held in the SimpleParameterValue, and Save writes through
 * ParameterManager.WriteSimpleParameter.
 */
using System;
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class PowerGradientParameterAdapter : SavingParameterAdapter
	{
		public PowerGradientParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public PowerGradientParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{
		}

		protected override void Read()
		{
			ControlValue = Convert.ToDouble(((ComDLL.Device.DeviceParameters.SimpleParameterValue)Parameter).Value);
		}

		public override string MeasurementUnit
		{
			get { return "%/min"; }
		}

		public override void SetLimits()
		{
			MinLimit = 0;
			MaxLimit = 100;
		}

		public override string FormatString
		{
			get { return "N0"; }
		}

		public override void Save(Connection connection)
		{
			ParameterManager.WriteSimpleParameter(connection, Parameter, ControlValue);
		}
	}
}
