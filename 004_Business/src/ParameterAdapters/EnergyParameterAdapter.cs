/*
 * Read-only energy display that takes the base reading, divides it by 1000 and shows it in kWh
 * with one decimal.
 */
namespace Business.ParameterAdapters
{
	public class EnergyParameterAdapter : ReadingParameterAdapter
	{
		public EnergyParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public EnergyParameterAdapter(ushort parameterNumber)
			: base(parameterNumber, 0)
		{
		}

		public override string FormatString
		{
			get { return "N1"; }
		}

		public override string MeasurementUnit
		{
			get { return "kWh"; }
		}

		protected override void Read()
		{
			// The base read runs first so the division applies to the fresh value. For example,
			// 12345 becomes 12.345 and shows as 12.3.
			base.Read();
			ControlValue = ControlValue / 1000;
		}
	}
}
