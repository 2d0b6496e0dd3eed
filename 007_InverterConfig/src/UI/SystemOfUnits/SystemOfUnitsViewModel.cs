/*
 * Lets the user choose between metric and imperial units and applies the choice. Initialize fills
 * the option dictionary and loads the stored choice from settings. The SelectedSystemOfUnits
 * setter turns ApplySystemOfUnitsEnabled on or off. OnSaveView reads that flag: when it is set,
 * ChangeSystemOfUnits runs as a progress task before the window closes; otherwise the window
 * closes at once. ChangeSystemOfUnits writes the selection to settings and launches a
 * "SystemOfUnitsChanged" request.
 */
using System.Collections.Generic;
using Business.Enums;
using InverterConfig.Resources;

namespace InverterConfig.UI.SystemOfUnits
{
    /// <summary>
    /// View model for selecting the system of units.
    /// </summary>
    public class SystemOfUnitsViewModel : SavingViewModel
    {
        private Dictionary<Business.Enums.SystemOfUnits, string> systemsOfUnits;
        private Business.Enums.SystemOfUnits selectedSystemOfUnits;
        private bool applySystemOfUnitsEnabled;

        /// <summary>
        /// Create a new <see cref="SystemOfUnitsViewModel"/> object.
        /// </summary>
        public SystemOfUnitsViewModel()
        {
        }

        /// <summary>
        /// Gets the systems of units
        /// </summary>
        public Dictionary<Business.Enums.SystemOfUnits, string> SystemsOfUnits
        {
            get
            {
                return systemsOfUnits;
            }
            private set
            {
                systemsOfUnits = value;
                RaisePropertyChanged("SystemsOfUnits");
            }
        }

        /// <summary>
        /// Gets or sets the selected system of units
        /// </summary>
        public Business.Enums.SystemOfUnits SelectedSystemOfUnits
        {
            get
            {
                return selectedSystemOfUnits;
            }
            set
            {
                // The comparison is with the previous selection, not with the stored setting.
                // Picking Imperial after Metric enables applying, and assigning the same value
                // again disables it.
                if (selectedSystemOfUnits != value)
                {
                    selectedSystemOfUnits = value;
                    ApplySystemOfUnitsEnabled = true;
                }
                else
                {
                    ApplySystemOfUnitsEnabled = false;
                }

                RaisePropertyChanged("SelectedSystemOfUnits");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wehther aplying the new system of units is enabled
        /// </summary>
        public bool ApplySystemOfUnitsEnabled
        {
            get
            {
                return applySystemOfUnitsEnabled;
            }
            set
            {
                applySystemOfUnitsEnabled = value;
                RaisePropertyChanged("ApplySystemOfUnitsEnabled");
            }
        }

        /// <summary>
        /// Initilaize the UI with data
        /// </summary>
        public void Initialize()
        {
            FillSystemsOfUnints();
            // Assigning the stored value runs the setter, which turns ApplySystemOfUnitsEnabled on
            // whenever that value differs from the field's default.
            SelectedSystemOfUnits = Properties.Settings.Default.SystemOfUnits;
            // Reset afterwards so that a freshly opened window starts with nothing to apply.
            ApplySystemOfUnitsEnabled = false;
        }

        /// <inheritdoc />
        protected override void OnSaveView(System.Action callback, bool showSuccessMessage = true)
        {
            Log.Info("OnSaveView entered");
            if (ApplySystemOfUnitsEnabled)
            {
                // ChangeSystemOfUnits is passed as the work and CloseWindow as the callback of the
                // progress task.
                ProgressViewModel.ExecuteProgressTask(Messages.ChangingSystemOfUnitsMessageText, ChangeSystemOfUnits, CloseWindow);
            }
            else
            {
                CloseWindow();
            }

            Log.Info("OnSavePressed exited");
        }

        private void CloseWindow()
        {
            CancelCommand.Execute(null);
        }

        private void FillSystemsOfUnints()
        {
            // Assigning through the property raises change notification for the bound list. Keys
            // are the enum values and values are the display names.
            SystemsOfUnits = new Dictionary<Business.Enums.SystemOfUnits, string>();
            SystemsOfUnits.Add(Business.Enums.SystemOfUnits.Metric, Resources.SystemOfUnitsWindow.MetricSystemName);
            SystemsOfUnits.Add(Business.Enums.SystemOfUnits.Imperial, Resources.SystemOfUnitsWindow.ImperialSystemName);
        }

        private void ChangeSystemOfUnits()
        {
            Log.Info("ChangeSystemOfUnits entered");
            // The four progress increments add up to 100 (30 + 20 + 30 + 20).
            ProgressViewModel.ProgressValue += 30;
            Properties.Settings.Default.SystemOfUnits = this.SelectedSystemOfUnits;
            try
            {
                // A save failure is only logged, and the change request below is still launched.
                Properties.Settings.Default.Save();
            }
            catch (System.Exception ex)
            {
                Log.Error("Unable to save configuration", ex);
            }

            ProgressViewModel.ProgressValue += 20;
            requestService.LaunchRequest("SystemOfUnitsChanged");
            ProgressViewModel.ProgressValue += 30;
            // Cleared so that a later save with no new selection just closes the window.
            ApplySystemOfUnitsEnabled = false;
            ProgressViewModel.ProgressValue += 20;
            Log.Info("ChangeSystemOfUnits exited");
        }
    }
}
