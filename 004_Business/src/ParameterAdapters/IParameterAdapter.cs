namespace Business.ParameterAdapters
{
    /// <summary>
    /// An editable or read-only view of one device parameter element.
    /// </summary>
    public interface IParameterAdapter
    {
        /// <summary>
        /// The value as shown (device value times decimal factor, converted as the adapter needs).
        /// </summary>
        double ControlValue { get; set; }

        /// <summary>
        /// Reads the parameter from the connected device.
        /// </summary>
        void ReadValue();
    }
}
