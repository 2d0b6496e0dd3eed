using System.Collections.ObjectModel;
using System.Windows;
using Business;
using System;
using System.Windows.Controls;
using Business.Passwords;
using Business.ParameterAdapters;
using System.Globalization;

namespace InverterConfig.UI.GridMonitoring
{
    /// <summary>
    /// Abstract ViewModel for the gridMonitoringView UC which is used to:
    /// 1. configure monitoring settings for AFCI, external monitoring, OVGR, enclosure door monitoring
    /// 2. get info about status of system monitoring warnings and faults
    /// This class is used to share common behavior between the separate task flows described above
    /// and should NOT be used on its own
    /// Any class that inherits from this class should have it's own DataContext declared in a resource in InverterConfig.xaml
    /// and should be used only on UC declared with only one DataContext and binding to the same DataContext Type
    /// </summary>
    public abstract class MonitoringGridViewModel : SavingViewModel
    {

        //MonitoringGridViewModel holds a grid of one to three MonitoringLevels
        private ObservableCollection<GridMonitoringLevel> monitoringLevels;
        public ObservableCollection<GridMonitoringLevel> MonitoringLevels
        {
            get
            {
                return this.monitoringLevels;
            }
            set
            {
                this.monitoringLevels = value;
                this.RaisePropertyChanged("MonitoringLevels");

            }
        }

        private string minValueText;
        public string MinValueText
        {
            get
            {
                return minValueText;
            }
            set
            {
                minValueText = value;
                RaisePropertyChanged("MinValueText");
            }
        }

        private string minDtText;
        public string MinDtText
        {
            get
            {
                return minDtText;
            }
            set
            {
                minDtText = value;
                RaisePropertyChanged("MinDtText");
            }
        }

        private string maxValueText;
        public string MaxValueText
        {
            get
            {
                return maxValueText;
            }
            set
            {
                maxValueText = value;
                RaisePropertyChanged("MaxValueText");
            }
        }

        private string maxDtText;
        public string MaxDtText
        {
            get
            {
                return maxDtText;
            }
            set
            {
                maxDtText = value;
                RaisePropertyChanged("MaxDtText");
            }
        }

        private DataGridHeadersVisibility headersVisibility;
        public DataGridHeadersVisibility HeadersVisibility
        {
            get
            {
                return this.headersVisibility;
            }
            set
            {
                this.headersVisibility = value;
                this.RaisePropertyChanged("HeadersVisibility");

            }
        }

        private bool minsCompletelyDisabled;

        public bool MinsCompletelyDisabled
        {
            get { return this.minsCompletelyDisabled; }
            set
            {
                this.minsCompletelyDisabled = value;
                this.RaisePropertyChanged("MinsCompletelyDisabled");

            }
        }

        private bool alwaysShowPositiveSign;
        public bool AlwaysShowPositiveSign
        {
            get
            {
                return alwaysShowPositiveSign;
            }
            set
            {
                this.alwaysShowPositiveSign = value;
                this.RaisePropertyChanged("AlwaysShowPositiveSign");
            }
        }
        
        /// <summary>
        /// Each Derived class implements this function to create its own monitoring levels
        /// </summary>
        protected abstract void CreateMonitoringLevels();

        protected abstract void InitMonitoringLevelsContents();

        /// <summary>
        /// Each Derived class implements this function to determine what message texts it needs to use in the bindings of the UC's linked to it
        /// </summary>
        protected abstract void RefreshTexts();

        /// <summary>
        /// Constructor for the abstract class, each viewModel that derives from this class must take this same arguments and pass them to the base constructor
        /// </summary>
        /// <param name="connection">Connection object to be used for sending CAN compliant commands to the inverter</param>
        /// <param name="passwordService">PasswordService object to be used to read the current password level</param>
        public MonitoringGridViewModel(Connection connection, PasswordService passwordService) : base(connection, passwordService)
        {
            // Set before RefreshTexts so that the texts and numbers follow the current culture.
            this.CultureLanguage = CultureInfo.CurrentCulture;
            this.HeadersVisibility = DataGridHeadersVisibility.All;
            this.RefreshTexts();
        }

        protected virtual void FillControlsListWithParameterLevels()
        {
            foreach (var monitoringLevel in this.MonitoringLevels)
            {
                // A disabled side is left out of ControlsList, so it is neither read nor saved.
                if(false == monitoringLevel.MinDisabled)
                {
                    this.ControlsList.Add(monitoringLevel.MinValue);
                    this.ControlsList.Add(monitoringLevel.MinDt);
                }
                if (false == monitoringLevel.MaxDisabled)
                {
                    this.ControlsList.Add(monitoringLevel.MaxValue);
                    this.ControlsList.Add(monitoringLevel.MaxDt);
                }
            }
        }

        /// <summary>
        /// ReadFill is used by the base SavingViewModel class to fill the ControlsList of savableParameters
        /// Derived classes that need special Int32 or Double type of representation must overwrite this method
        /// to fill this list with the right type object
        /// </summary>
        protected override void ReadFill()
        {
            // Order matters: the levels must exist before their adapters are set, and the adapters
            // must be set before they are added to ControlsList.
            this.CreateMonitoringLevels();

            this.InitMonitoringLevelsContents();

            this.FillControlsListWithParameterLevels();

        }

        /// <summary>
        /// Called when the culture info setting is changed
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            this.RefreshTexts();
            // Levels exist only after ReadFill, so a language change before reading refreshes only
            // the texts.
            if (this.MonitoringLevels != null)
            {
                this.RefreshNumbers();
            }
        }

        
        /// <summary>
        /// Called when the unit system setting is changed to refresh the displayed numbers
        /// </summary>
        protected virtual void RefreshNumbers()
        {
            //refreshes the represented numbers without rereading the values from the inverter
            double value;
            double dt;
            foreach (GridMonitoringLevel level in this.MonitoringLevels)
            {
                if (false == level.MinDisabled)
                {
                    value = level.MinValue.ControlValue;
                    dt = level.MinDt.ControlValue;

                    // Setting a different value first makes the real value count as a change when
                    // it is put back, so the bindings reformat it. The value comes back unchanged,
                    // unless it was already Math.PI.
                    level.MinValue.ControlValue = Math.PI;
                    level.MinDt.ControlValue = Math.PI;

                    level.MinValue.ControlValue = value;
                    level.MinDt.ControlValue = dt;
                }

                if (false == level.MaxDisabled)
                {
                    value = level.MaxValue.ControlValue;
                    dt = level.MaxDt.ControlValue;

                    level.MaxValue.ControlValue = Math.PI;
                    level.MaxDt.ControlValue = Math.PI;

                    level.MaxValue.ControlValue = value;
                    level.MaxDt.ControlValue = dt;
                }
            }

        }

    }
}
