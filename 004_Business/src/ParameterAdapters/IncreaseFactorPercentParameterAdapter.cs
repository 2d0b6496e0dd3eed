/*
 * Edits a factor limited to 0 through 1 and shown with a percent sign and two decimals. Before
 * writing it as a simple parameter, the value is rounded to the displayed precision.
 */
using Business.Managers;
using ComDLL.Device.DeviceParameters;

namespace Business.ParameterAdapters
{
	public class IncreaseFactorPercentParameterAdapter : SavingParameterAdapter
	{

		public IncreaseFactorPercentParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public IncreaseFactorPercentParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{
		}

		public override void Save(Connection connection)
		{
			// The number of decimals comes from FormatString, so "N2" gives 2 and 0.12345 is saved
			// as 0.12.
			var decimalPlaces = int.Parse(FormatString.Substring(1));
			var value = ControlValue;

			ParameterManager.WriteSimpleParameter(connection, Parameter, System.Math.Round(value, decimalPlaces));
		}

		public override void SetLimits()
		{
			MinLimit = 0;
			MaxLimit = 1;
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override string MeasurementUnit
		{
			get { return "%"; }
		}
	}
}
