/*
 * Supplies heat flux density units as lazily created instances, built on first access and reused
 * afterward. It also holds a table mapping each SystemOfUnits value to its unit system object.
 */
using Business.Entities;
using Business.Enums;
using Cureos.Measures;
using System.Collections.Generic;
using Cureos.Measures.Quantities;

namespace Business.Managers
{
    public static class MeasurementUnitsManager
    {
        /// <summary>
        /// Each backing field stays null until its matching property is first read.
        /// </summary>
        private static Unit<HeatFluxDensity> wattPerSquareMeter;
        private static Unit<HeatFluxDensity> kiloWattHourPerSquareMeter;
        private static Unit<HeatFluxDensity> wattPerSquareFoot;
        private static Unit<HeatFluxDensity> kiloWattPerSquareFoot;

        public static Unit<HeatFluxDensity> WattPerSquareMeter
        {
            get
            {
                if (wattPerSquareMeter == null)
                {
                    wattPerSquareMeter = new Unit<HeatFluxDensity>("W/m²");
                }

                return wattPerSquareMeter;
            }
        }

        /// <summary>
        /// Created with the factor 10.76391 passed to the Unit constructor; the W/m² unit is given
        /// no factor.
        /// </summary>
        public static Unit<HeatFluxDensity> WattPerSquareFoot
        {
            get
            {
                if (wattPerSquareFoot == null)
                {
                    wattPerSquareFoot = new Unit<HeatFluxDensity>("W/Ft²", 10.76391);
                }

                return wattPerSquareFoot;
            }
        }

        /// <summary>
        /// Returned as IUnit, whereas the two watt units are returned as Unit.
        /// </summary>
        public static IUnit<HeatFluxDensity> KiloWattHourPerSquareMeter
        {
            get
            {
                if (kiloWattHourPerSquareMeter == null)
                {
                    kiloWattHourPerSquareMeter = new Unit<HeatFluxDensity>("kWh/m²", 1000.0);
                }

                return kiloWattHourPerSquareMeter;
            }
        }
        
        /// <summary>
        /// Backed by the field named kiloWattPerSquareFoot. Its factor of 10763.91 is 1000 times
        /// the W/Ft² factor, in line with the 1000.0 given to kWh/m².
        /// </summary>
        public static IUnit<HeatFluxDensity> KiloWattHourPerSquareFoot
        {
            get
            {
                if (kiloWattPerSquareFoot == null)
                {
                    kiloWattPerSquareFoot = new Unit<HeatFluxDensity>("kWh/Ft²", 10763.91);
                }

                return kiloWattPerSquareFoot;
            }
        }

        /// <summary>
        /// A public static field, so code anywhere can add or replace entries. Both unit system
        /// instances are created once, when the class is initialized.
        /// </summary>
        public static Dictionary<SystemOfUnits, MeasurementUnitSystem> UnitSystems = new Dictionary<SystemOfUnits, MeasurementUnitSystem>()
                                                                        {
                                                                            {SystemOfUnits.Metric, new MetricUnitSystem()},
                                                                            {SystemOfUnits.Imperial, new ImperialUnitSystem()},
                                                                        };
    }
}
