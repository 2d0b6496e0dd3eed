/*
 * Lets the user choose between Metric and Imperial and stores the choice in the application
 * settings. Initialize fills the name dictionary, loads the stored choice and clears the apply
 * flag. Choosing a different value sets the flag. Saving with the flag set runs
 * ChangeSystemOfUnits through ProgressViewModel. That method writes and saves the setting, raises
 * SystemOfUnitsChanged and clears the flag. Saving without the flag only closes the view.
 */
#region

using System;
using System.Collections.Generic;
using Business;
using Business.Constants;
using Business.Enums;
using InverterConfig.Resources;
using ef = ALTEVEL.ImportExport.ErrorForm;

#endregion

namespace InverterConfig.ViewModels
{
    public class SystemOfUnitsViewModel : SavingViewModel
    {
        private Dictionary<SystemOfUnits, string> systemsOfUnits;
        private SystemOfUnits selectedSystemOfUnits;
        private bool applySystemOfUnitsEnabled;

        public SystemOfUnitsViewModel()
        {
        }

        public event ViewEvent SystemOfUnitsChanged;

        public Dictionary<SystemOfUnits, string> SystemsOfUnits
        {
            get { return systemsOfUnits; }
            private set
            {
                systemsOfUnits = value;
                RaisePropertyChanged("SystemsOfUnits");
            }
        }

        public SystemOfUnits SelectedSystemOfUnits
        {
            get { return selectedSystemOfUnits; }
            set
            {
                // A different value turns the apply flag on, and assigning the current value turns
                // it off. For example, going from Metric to Imperial enables applying, but
                // assigning Imperial again disables it even if the stored setting is still Metric.
                if (selectedSystemOfUnits != value)
                {
                    selectedSystemOfUnits = value;
                    ApplySystemOfUnitsEnabled = true;
                }
                else
                    ApplySystemOfUnitsEnabled = false;

                RaisePropertyChanged("SelectedSystemOfUnits");
            }
        }

        public bool ApplySystemOfUnitsEnabled
        {
            get { return applySystemOfUnitsEnabled; }
            set
            {
                applySystemOfUnitsEnabled = value;
                RaisePropertyChanged("ApplySystemOfUnitsEnabled");
            }
        }

        public void Initialize()
        {
            FillSystemsOfUnints();
            SelectedSystemOfUnits = InverterConfig.Properties.Settings.Default.SystemOfUnits;
            // The setter above may have turned the flag on, because the stored value can differ
            // from the field's initial value. Clearing it afterwards means a freshly opened view
            // has nothing to apply.
            ApplySystemOfUnitsEnabled = false;
        }

        protected override void OnSaveView(Action callback)
        {
            ef.Info("OnSaveView entered");
            if (ApplySystemOfUnitsEnabled)
            {
                // ChangeSystemOfUnits and OnCloseView are both handed to the progress task.
                // OnCloseView is not called directly on this path.
                ProgressViewModel.ExecuteProgressTask(Messages.ChangingSystemOfUnitsMessageText, ChangeSystemOfUnits, OnCloseView);
            }
            else
            {
                OnCloseView();
            }

            ef.Info("OnSavePressed exited");
        }

        private void FillSystemsOfUnints()
        {
            SystemsOfUnits = new Dictionary<SystemOfUnits, string>();
            SystemsOfUnits.Add(SystemOfUnits.Metric, SystemOfUnitsWindow.MetricSystemName);
            SystemsOfUnits.Add(SystemOfUnits.Imperial, SystemOfUnitsWindow.ImperialSystemName);
        }

        private void OnSystemOfUnitsChanged()
        {
            ef.Info("OnSystemOfUnitsChanged entered");
            // When there are no subscribers, nothing is raised.
            if (SystemOfUnitsChanged != null)
            {
                SystemOfUnitsChanged(this, new EventArgs());
            }
            ef.Info("OnSystemOfUnitsChanged exited");
        }

        private void ChangeSystemOfUnits()
        {
            ef.Info("ChangeSystemOfUnits entered");
            // The four progress steps add 30+20+30+20 = 100.
            ProgressViewModel.ProgressValue += 30;
            InverterConfig.Properties.Settings.Default.SystemOfUnits = SelectedSystemOfUnits;

            // A failed save is only logged. The in-memory setting keeps the new value, and the
            // event and flag reset below still run.
            try
            {
                InverterConfig.Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                ef.Error("Unable to save configuration", e);
            }

            ProgressViewModel.ProgressValue += 20;
            OnSystemOfUnitsChanged();
            ProgressViewModel.ProgressValue += 30;
            ApplySystemOfUnitsEnabled = false;
            ProgressViewModel.ProgressValue += 20;
            ef.Info("ChangeSystemOfUnits exited");
        }
    }
}
