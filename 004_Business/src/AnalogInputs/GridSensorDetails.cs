namespace Business.AnalogInputs
{
    /// <summary>
    /// A sensor set by a monitoring grid: the parameters of its voltage limits and their
    /// disconnection times.
    /// </summary>
    public class GridSensorDetails : SensorDetails
    {
        /// <summary>
        /// Parameter of the minimum voltage.
        /// </summary>
        public ushort MinVoltageParameter { get; set; }

        /// <summary>
        /// Parameter of the disconnection time at the minimum voltage.
        /// </summary>
        public ushort MinDtParameter { get; set; }

        /// <summary>
        /// Parameter of the maximum voltage.
        /// </summary>
        public ushort MaxVoltageParameter { get; set; }

        /// <summary>
        /// Parameter of the disconnection time at the maximum voltage.
        /// </summary>
        public ushort MaxDtParameter { get; set; }
    }
}
