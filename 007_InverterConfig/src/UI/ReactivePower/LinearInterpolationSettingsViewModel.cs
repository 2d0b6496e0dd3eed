/*
 * Creates four parameter adapters during ReadFill, addressed by TresholdPNU, ActivationPNU and
 * FilterTimePNU, which must be set before the read, and registers them in the inherited
 * ControlsList. GraphCommand calls the virtual OpenGraphWindow, which by default sends
 * ExtendedYPoints wrapped in QOverGridVoltageChartArguments. HysteresisSettingsViewModel extends
 * ReadFill and overrides OpenGraphWindow.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Business.ParameterAdapters;
using InverterConfig.Helpers;
using Business;
using Business.Passwords;
using InverterConfig.UI.ReactivePower.OperatingModes;


namespace InverterConfig.UI.ReactivePower
{
    public class LinearInterpolationSettingsViewModel : SavingViewModel
    {
        /// <summary>
        /// Both threshold adapters share TresholdPNU and differ only by index 0 and 1. The filter
        /// time is index 0 of its own FilterTimePNU.
        /// </summary>
        private const ushort IND_ACTIVATION_TRESHOLD = 0;
        private const ushort IND_DEACTIVATION_TRESHOLD = 1;
        private const ushort IND_FILTER_TIME = 0;
        #region private members
        private SavingParameterAdapter activationTreshold;
        private SavingParameterAdapter deactivationTreshold;
        private SavingParameterAdapter lockInActivation;
        private SavingParameterAdapter filterTime;
        private List<YPointWrapperViewModel> extendedYPoints;
        #endregion


        #region public memebers

        #region properties
        public ushort TresholdPNU { get; set; }
        public ushort ActivationPNU { get; set; }
        public ushort FilterTimePNU { get; set; }
        public SavingParameterAdapter ActivationTreshold
        {
            get { return activationTreshold; }
            set
            {
                activationTreshold = value;
                RaisePropertyChanged("ActivationTreshold");
            }
        }

        public SavingParameterAdapter DeactivationTreshold
        {
            get { return deactivationTreshold; }
            set
            {
                deactivationTreshold = value;
                RaisePropertyChanged("DeactivationTreshold");
            }
        }

        public SavingParameterAdapter LockInActivation
        {
            get { return lockInActivation; }
            set
            {
                lockInActivation = value;
                RaisePropertyChanged("LockInActivation");
            }
        }

        public SavingParameterAdapter FilterTime
        {
            get { return filterTime; }
            set
            {
                filterTime = value;
                RaisePropertyChanged("FilterTime");
            }
        }
        public List<YPointWrapperViewModel> ExtendedYPoints
        {
            get { return extendedYPoints; }
            set
            {
                extendedYPoints = value;
                RaisePropertyChanged("ExtendedYPoints");
            }
        }

        private ICommand graphCommand;

        public ICommand GraphCommand
        {
            get
            {
                // Created on the first read and reused afterwards, so every binding gets the same
                // command; the command parameter is ignored.
                return graphCommand ?? (graphCommand = new RelayCommand(param =>
                {
                    OpenGraphWindow();
                }));
            }
        }
        #endregion

        #region public functions
        protected override void ReadFill()
        {
            // Runs before the adapters are built. Derived classes call this before adding their
            // own adapters to ControlsList.
            base.ReadFill();
            ActivationTreshold = new UintParameterAdapter(TresholdPNU, IND_ACTIVATION_TRESHOLD);
            DeactivationTreshold = new UintParameterAdapter(TresholdPNU,IND_DEACTIVATION_TRESHOLD);
            // No index is passed here, unlike the three uint adapters.
            LockInActivation = new UshortParameterAdapter(ActivationPNU);    
            FilterTime = new UintParameterAdapter(FilterTimePNU,IND_FILTER_TIME);
            ControlsList.AddRange(new List<SavingParameterAdapter>{ActivationTreshold,DeactivationTreshold,LockInActivation,FilterTime});
        }

        protected virtual void OpenGraphWindow()
        {
            var qOverGridVoltageChartArguments = new QOverGridVoltageChartArguments
            {
                YPoints = ExtendedYPoints
            };
            // The list reference in ExtendedYPoints is handed over as is, under the request name
            // "OpenQOverGridVoltageGraph".
            requestService.LaunchRequest("OpenQOverGridVoltageGraph", qOverGridVoltageChartArguments);
        }
        #endregion
        #endregion
    }
}
