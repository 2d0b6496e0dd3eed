/*
 * Configures the stored cos phi mode, whose single editable value is a short adapter at 1166,
 * index 0. The read fill step creates that adapter and adds it to the saved controls. It then
 * hands the same adapter instance to a phase shift wrapper, so both properties edit one value.
 */
using Business;
using Business.ParameterAdapters;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class CosPhiSavedViewModel : OperatingModeViewModelBase
    {
        private SavingParameterAdapter staticPhaseShift;
        private PhaseShiftWrapperViewModel extendedPhaseShift;

        public CosPhiSavedViewModel(Connection connection) : base(connection)
        {
            OperatingModeValue = Business.ReactivePower.OperatingMode.CosPhiSaved;
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiSaved;
        }

        public SavingParameterAdapter StaticPhaseShift
        {
            get { return staticPhaseShift; }
            set
            {
                staticPhaseShift = value;
                RaisePropertyChanged("StaticPhaseShift");
            }
        }

        public PhaseShiftWrapperViewModel ExtendedPhaseShift
        {
            get { return extendedPhaseShift; }
            set
            {
                extendedPhaseShift = value;
                RaisePropertyChanged("ExtendedPhaseShift");
            }
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiSaved;
        }

        /// <summary>
        /// Replaces the base fill instead of extending it and creates fresh adapters on each call;
        /// bindings follow through the change notifications raised by the property setters.
        /// </summary>
        protected override void ReadFill()
        {
            StaticPhaseShift = new ShortParameterAdapter(1166, 0);
            ControlsList.Add(StaticPhaseShift);
            ExtendedPhaseShift = new PhaseShiftWrapperViewModel(StaticPhaseShift);
        }
    }
}
