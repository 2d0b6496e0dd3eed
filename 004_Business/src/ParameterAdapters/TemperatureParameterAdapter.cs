/*
 * Stores a temperature as a Measure and returns it converted into the unit that the constructor
 * leaves in place. Setting ScaledValue reads the amount in that same unit.
 */
using Cureos.Measures;
using Cureos.Measures.Quantities;

namespace Business.ParameterAdapters
{
	public class TemperatureParameterAdapter
	{
		private Measure<Temperature> scaledValue;

		private IUnit<Temperature> unit;

		public TemperatureParameterAdapter()
		{
			unit = Temperature.Celsius;
			unit = Temperature.Fahrenheit;
		}

		public double ScaledValue
		{
			get
			{
				return this.scaledValue[unit].Amount;
			}
			protected set
			{
				this.scaledValue = new Measure<Temperature>(value, this.unit);
			}
		}
	}
}
