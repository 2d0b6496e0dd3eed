using Business.Managers;

namespace Business.ParameterAdapters
{
    /// <summary>
    /// A parameter adapter whose value can be written back to the device.
    /// </summary>
    public abstract class SavingParameterAdapter : ReadingParameterAdapter
    {
        protected SavingParameterAdapter()
        {
        }

        protected SavingParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index)
        {
        }

        /// <summary>
        /// Writes ControlValue to the device.
        /// </summary>
        public virtual void Save(Connection connection)
        {
            ParameterManager.WriteParameterValue(connection, Parameter, ControlValue);
        }
    }
}
