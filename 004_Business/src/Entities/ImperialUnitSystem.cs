using Business.Managers;
using Cureos.Measures.Quantities;

namespace Business.Entities
{
    /// <summary>
    /// Degrees Fahrenheit and square feet.
    /// </summary>
    public class ImperialUnitSystem : MeasurementUnitSystem
    {
        public ImperialUnitSystem()
            : base(Temperature.Fahrenheit, MeasurementUnitsManager.WattPerSquareFoot, MeasurementUnitsManager.KiloWattHourPerSquareFoot)
        {
        }
    }
}
