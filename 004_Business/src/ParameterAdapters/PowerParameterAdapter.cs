/*
 * Read-only power display in watts with no decimals, read from the inverter through
 * ParameterManager.
 */
using Business.Managers;


namespace Business.ParameterAdapters
{
	public class PowerParameterAdapter : ReadingParameterAdapter
	{
		public PowerParameterAdapter(ushort parameterNumber, byte index)
			: base(parameterNumber, index)
		{
		}

		public PowerParameterAdapter(ushort parameterNumber)
			: base(parameterNumber, 0)
		{
		}

		protected override void Read()
		{
			// Hidden adapters skip the read and keep their previous ControlValue.
			if (IsVisible)
			{
				ControlValue = ParameterManager.ReadInverterParameter(Parameter, true);
			}
		}

		public override string MeasurementUnit
		{
			get { return "W"; }
		}

		public override string FormatString
		{
			get { return "N0"; }
		}
	}
}
