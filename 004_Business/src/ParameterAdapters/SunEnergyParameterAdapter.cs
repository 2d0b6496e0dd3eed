/*
 * Scaled adapter for sun energy per area. Values are stored in kilowatt-hours per square meter and
 * shown in the caller's unit with two decimals, with both AllowVisibleNullValue and AllowNullValue
 * set to false.
 */
using Business.Managers;
using Cureos.Measures;
using Cureos.Measures.Quantities;
using ComDLL.Device.DeviceParameters;

namespace Business.ParameterAdapters
{
	public class SunEnergyParameterAdapter : ScaledParameterAdapter<HeatFluxDensity>
	{
		public SunEnergyParameterAdapter(ushort parameterNumber, byte index, IUnit<HeatFluxDensity> scalingUnit)
			: base(parameterNumber, index, scalingUnit, MeasurementUnitsManager.KiloWattHourPerSquareMeter, "N2")
		{
			AllowVisibleNullValue = false;
			AllowNullValue = false;
			ReadDelegate = DefaultReadDelegate;
		}

		public SunEnergyParameterAdapter(ushort parameterNumber, IUnit<HeatFluxDensity> scalingUnit)
			: this(parameterNumber, 0, scalingUnit)
		{
		}
	}
}
