namespace Business.AnalogInputs
{
    /// <summary>
    /// The sensors an analog input can be set to; each value is the position of the sensor's
    /// availability flag on the device and the number stored as the selected sensor.
    /// </summary>
    public enum SensorType
    {
        Temperature = 0,
        Radiation = 1,
        OVGR = 2,
        AFCI = 3,
        ExternalMonitoring = 4
    }
}
