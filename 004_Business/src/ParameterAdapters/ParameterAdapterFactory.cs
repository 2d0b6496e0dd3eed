/*
 * Builds ScaledParameterAdapter instances for temperature and radiation. Each stores values in a
 * fixed metric unit and displays them in the unit that MeasurementUnitsManager.UnitSystems gives
 * for the requested SystemOfUnits.
 */
using Business.Enums;
using Business.Managers;
using Cureos.Measures.Quantities;

namespace Business.ParameterAdapters
{
	public static class ParameterAdapterFactory
	{

		public static ScaledParameterAdapter<Temperature> GetTemperatureParameterAdapter(ushort id, ushort index, SystemOfUnits systemOfUnits)
		{
			// Temperature is stored in Celsius and shown in the system's temperature unit with one
			// decimal. ReadDelegate stays at the constructor's default.
			var metricUnit = Temperature.Celsius;
			var scalingUnit = MeasurementUnitsManager.UnitSystems[systemOfUnits].TemperatureUnit;
			var formatString = "N1";
			return new ScaledParameterAdapter<Temperature>(id, index, scalingUnit, metricUnit, formatString);
		}

		public static ScaledParameterAdapter<HeatFluxDensity> GetRadiationParameterAdapter(ushort id, ushort index, SystemOfUnits systemOfUnits)
		{
			var metricUnit = MeasurementUnitsManager.WattPerSquareMeter;
			var scalingUnit = MeasurementUnitsManager.UnitSystems[systemOfUnits].RadiationUnit;
			// The units are compared by reference. When the system's radiation unit is the same
			// instance as watts per square meter, no decimals are shown; any other unit gets four.
			string formatString = (ReferenceEquals(scalingUnit, metricUnit)) ? "N0" : "N4";
			var sfa = new ScaledParameterAdapter<HeatFluxDensity>(id, index, scalingUnit, metricUnit, formatString);
			sfa.ReadDelegate = sfa.DefaultReadDelegate;
			return sfa;
		}

		public static ScaledParameterAdapter<HeatFluxDensity> GetRadiationSensorParameterAdapter(ushort id, ushort index, SystemOfUnits systemOfUnits)
		{
			var metricUnit = MeasurementUnitsManager.WattPerSquareMeter;
			var scalingUnit = MeasurementUnitsManager.UnitSystems[systemOfUnits].RadiationUnit;
			// The sensor variant always uses two decimals, whatever the display unit.
			string formatString = "N2";
			var sfa = new ScaledParameterAdapter<HeatFluxDensity>(id, index, scalingUnit, metricUnit, formatString);
			sfa.ReadDelegate = sfa.DefaultReadDelegate;
			return sfa;
		}
	}
}
