namespace Business.AnalogInputs
{
    /// <summary>
    /// What the program knows about one sensor of an analog input.
    /// </summary>
    public abstract class SensorDetails
    {
        /// <summary>
        /// The sensor.
        /// </summary>
        public SensorType SensorType { get; set; }

        /// <summary>
        /// The sensor's name as shown.
        /// </summary>
        public string SensorName { get; set; }
    }
}
