using Business.Managers;
using ComDLL.Device.DeviceParameters;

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
        /// Where the device keeps the parameter; ShortTerm unless set.
        /// </summary>
        public Location StoredTo { get; set; }

        /// <summary>
        /// The access level the device asks for before it takes the parameter (known once read).
        /// </summary>
        public PasswordLevel PasswordLevel
        {
            get { return Parameter.Parameter.Flags.PasswordLevel; }
        }

        /// <summary>
        /// Set by a view that decides alone, through IsVisible, which of its fields are shown.
        /// </summary>
        public bool OverrideVisibility { get; set; }

        /// <summary>
        /// Writes ControlValue to the device.
        /// </summary>
        public virtual void Save(Connection connection)
        {
            ParameterManager.WriteParameterValue(connection, Parameter, ControlValue);
        }
    }
}
