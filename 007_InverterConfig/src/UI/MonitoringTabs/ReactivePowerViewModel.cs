using System;
using System.Collections.ObjectModel;
using System.Linq;
using Business;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using Business.ReactivePower;
using InverterConfig.UI.ReactivePower.OperatingModes;

namespace InverterConfig.UI.MonitoringTabs
{
    /// <summary>
    /// Reactive power tab: the device's operating mode (parameter 1164) and one view model per
    /// operating mode. All modes are read and saved with the tab; the selected one is shown.
    /// </summary>
    public class ReactivePowerViewModel : MonitoringTabBase
    {
        private ByteParameterAdapter operatingMode;
        private OperatingModeViewModelBase selectedOperatingMode;

        /// <summary>
        /// Creates the tab with every operating mode.
        /// </summary>
        public ReactivePowerViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            OperatingModes = new ObservableCollection<OperatingModeViewModelBase>
            {
                new CosPhiSavedViewModel(connection),
                new CosPhiUnsavedViewModel(connection),
                new CosPhiOverPActiveViewModel(connection),
                new CosPhiOverVoltageViewModel(connection),
                new QUnsavedViewModel(connection),
                new QSavedViewModel(connection),
                new QUnsavedAPRViewModel(connection),
                new QSavedAPRViewModel(connection),
                new QOffsetViewModel(connection),
                new QOverGridVoltageViewModel(connection)
            };
            ChildViewModels.AddRange(OperatingModes);
        }

        /// <summary>
        /// Gets the view models of the operating modes.
        /// </summary>
        public ObservableCollection<OperatingModeViewModelBase> OperatingModes { get; private set; }

        /// <summary>
        /// Gets or sets the operating mode shown.
        /// </summary>
        public OperatingModeViewModelBase SelectedOperatingMode
        {
            get { return selectedOperatingMode; }
            set
            {
                selectedOperatingMode = value;
                RaisePropertyChanged("SelectedOperatingMode");
            }
        }

        /// <inheritdoc />
        public override GridOptions TabKey
        {
            get { return GridOptions.ReactivePower; }
        }

        /// <summary>
        /// Sets the device's operating mode to the selected one; it is written with the next save.
        /// </summary>
        public void UpdateSelectedOperatingMode()
        {
            if (operatingMode != null && SelectedOperatingMode != null)
            {
                operatingMode.ControlValue = (int)SelectedOperatingMode.OperatingModeValue;
            }
        }

        /// <summary>
        /// Writes the selected mode's current operating mode (cos φ(P) follows its lock-in, Q(U) its
        /// characteristic) to parameter 1164 with the save.
        /// </summary>
        protected override void OnSaveView(Action callback, bool showSuccessMessage = true)
        {
            UpdateSelectedOperatingMode();
            base.OnSaveView(callback, showSuccessMessage);
        }

        /// <inheritdoc />
        protected override void ReadFill()
        {
            operatingMode = new ByteParameterAdapter(1164);
            ControlsList.Add(operatingMode);
        }

        /// <inheritdoc />
        protected override void ReadFinalize()
        {
            base.ReadFinalize();
            // Q(U) stands for two device modes, one per characteristic (linear or hysteresis).
            var deviceMode = (OperatingMode)(int)operatingMode.ControlValue;
            var qOverGridVoltage = OperatingModes.OfType<QOverGridVoltageViewModel>().Single();
            if (qOverGridVoltage.CharacteristicTypes.Any(c => c.OperatingMode == deviceMode))
            {
                qOverGridVoltage.OperatingModeValue = deviceMode;
            }

            SelectedOperatingMode = OperatingModes.FirstOrDefault(m => (int)m.OperatingModeValue == (int)operatingMode.ControlValue);
        }
    }
}
