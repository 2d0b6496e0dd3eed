namespace Business.AnalogInputs
{
    /// <summary>
    /// A sensor set by a characteristic chart.
    /// </summary>
    public class ChartSensorDetails : SensorDetails
    {
        /// <summary>
        /// Index of the sensor's characteristic on the device.
        /// </summary>
        public byte ChartSensorIndex { get; set; }

        /// <summary>
        /// Unit of the measured value.
        /// </summary>
        public string MeasurementUnit { get; set; }
    }
}
