using Business.Managers;
using Cureos.Measures.Quantities;

namespace Business.Entities
{
    /// <summary>
    /// Degrees Celsius and square metres.
    /// </summary>
    public class MetricUnitSystem : MeasurementUnitSystem
    {
        public MetricUnitSystem()
            : base(Temperature.Celsius, MeasurementUnitsManager.WattPerSquareMeter, MeasurementUnitsManager.KiloWattHourPerSquareMeter)
        {
        }
    }
}
