/*
 * Builds the fixed catalogue of five sensors. Temperature and radiation are chart sensors, each
 * with a chart index and a unit string. OVGR, AFCI and external monitoring are grid sensors, each
 * with four threshold parameter ids. AnalogInputViewModel.LoadSensors consumes these details. The
 * unit strings must match the case labels in SensorChartViewModel exactly; any other text makes
 * its ReadFill and DrawChart return without doing anything.
 */
using System.Collections.Generic;
using Business.AnalogInputs;

namespace InverterConfig.UI.AnalogInputs
{
    public static class AvailableSensors
    {
        /// <summary>
        /// A new dictionary is built on every call, so callers may modify the result without
        /// affecting one another.
        /// </summary>
        public static Dictionary<SensorType, SensorDetails> GetSensorInfo()
        {
            return new Dictionary<SensorType, SensorDetails>
            {
                {SensorType.Temperature,
                    new ChartSensorDetails
                        {
                            SensorType = SensorType.Temperature,
                            SensorName = Resources.AnalogueInputWindow.Temperature,
                            ChartSensorIndex = 0,
                            MeasurementUnit = "°C"
                        }},
                 { SensorType.Radiation,
                    new ChartSensorDetails
                        {
                            SensorType = SensorType.Radiation,
                            SensorName = Resources.AnalogueInputWindow.Radiation,
                            ChartSensorIndex = 1,
                            MeasurementUnit = "W/m²"
                        }},
                 { SensorType.OVGR,
                    new GridSensorDetails
                        {
                            SensorType = SensorType.OVGR,
                            SensorName = Resources.AnalogueInputWindow.OVGR,
                            MinVoltageParameter = 934,
                            MinDtParameter = 935,
                            MaxVoltageParameter = 936,
                            MaxDtParameter = 937,
                        }},
                  { SensorType.AFCI,
                    new GridSensorDetails
                        {
                            SensorType = SensorType.AFCI,
                            SensorName = Resources.AnalogueInputWindow.AFCI,
                            MinVoltageParameter = 930,
                            MinDtParameter = 931,
                            MaxVoltageParameter = 932,
                            MaxDtParameter = 933,
                        }},
                   { SensorType.ExternalMonitoring,
                    new GridSensorDetails
                        {
                            SensorType = SensorType.ExternalMonitoring,
                            SensorName = Resources.AnalogueInputWindow.ExternalMonitoring,
                            MinVoltageParameter = 938,
                            MinDtParameter = 939,
                            MaxVoltageParameter = 940,
                            MaxDtParameter = 941,
                        }},
                };
        }        
    }
}
