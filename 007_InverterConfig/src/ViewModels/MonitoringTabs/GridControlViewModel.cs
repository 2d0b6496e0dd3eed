/*
 * Base view model for grid monitoring tabs, where each level has Min and Max value and duration
 * adapters. ReadFill runs three steps in order: subclasses create the levels and fill them, and
 * then the enabled adapters are added to ControlsList. A culture change refreshes the column
 * header texts. Once levels exist, it also forces each enabled adapter to re-notify, so the values
 * are formatted again for the new culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Business;
using GalaSoft.MvvmLight.Command;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    /// <summary>
    ///   View model for MonitoringGridControl
    /// </summary>
    public abstract class GridControlViewModel : SavingViewModel
    {
        private CultureInfo cultureLanguage;
        private string maxDtText;
        private string maxValueText;
        private string minDtText;
        private string minValueText;
        private ObservableCollection<GridMonitoringLevel> monitoringLevels;

        public GridControlViewModel(Connection connection)
            : base(connection)
        {
            // This assignment calls the abstract RefreshTexts from the base constructor, before
            // the derived constructor body has run. Overrides therefore must not rely on fields
            // that the derived constructor sets. MonitoringLevels is still null here, so
            // RefreshNumbers is skipped.
            CultureLanguage = CultureInfo.CurrentCulture;
        }


        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // The field is null on the first assignment, so the first culture always gets
                // through; setting an equal culture again does nothing.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;
                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                RefreshTexts();
                // Levels exist only after ReadFill has created them, so a culture change before
                // the first read updates only the texts.
                if (MonitoringLevels != null)
                {
                    RefreshNumbers();
                }
            }
        }

        public string MaxDtText
        {
            get { return maxDtText; }
            set
            {
                maxDtText = value;
                RaisePropertyChanged("MaxDtText");
            }
        }

        public string MaxValueText
        {
            get { return maxValueText; }
            set
            {
                maxValueText = value;
                RaisePropertyChanged("MaxValueText");
            }
        }

        public string MinDtText
        {
            get { return minDtText; }
            set
            {
                minDtText = value;
                RaisePropertyChanged("MinDtText");
            }
        }

        public string MinValueText
        {
            get { return minValueText; }
            set
            {
                minValueText = value;
                RaisePropertyChanged("MinValueText");
            }
        }

        public ObservableCollection<GridMonitoringLevel> MonitoringLevels
        {
            get { return monitoringLevels; }
            set
            {
                monitoringLevels = value;
                RaisePropertyChanged("MonitoringLevels");
            }
        }

        protected abstract void CreateMonitoringLevels();
        protected abstract void InitMonitoringLevelsContents();
        protected abstract void RefreshTexts();

        /// <summary>
        /// Disabled sides are left out of ControlsList. Each level therefore adds 0, 2 or 4
        /// adapters, always as a value followed by its duration; a level with only MinDisabled set
        /// adds MaxValue and MaxDt.
        /// </summary>
        protected virtual void FillControlsListWithParameterLevels()
        {
            foreach (GridMonitoringLevel level in MonitoringLevels)
            {
                if (!level.MinDisabled)
                {
                    ControlsList.Add(level.MinValue);
                    ControlsList.Add(level.MinDt);
                }
                if (!level.MaxDisabled)
                {
                    ControlsList.Add(level.MaxValue);
                    ControlsList.Add(level.MaxDt);
                }
            }
        }

        /// <summary>
        /// The order matters: the list fill loops over MonitoringLevels, so the levels must be
        /// created and filled first.
        /// </summary>
        protected override void ReadFill()
        {
            CreateMonitoringLevels();
            InitMonitoringLevelsContents();
            FillControlsListWithParameterLevels();
        }

        /// <summary>
        /// The value is stored, overwritten with Math.PI, then restored, for both sides of every
        /// enabled level. Two changes are made, so the adapter raises a change when the real number
        /// is written back, even though that number is the same as before.
        /// </summary>
        protected virtual void RefreshNumbers()
        {
            double tmpControlValue, tmpSecondaryControlValue;

            foreach (GridMonitoringLevel level in MonitoringLevels)
            {
                if (!level.MinDisabled)
                {
                    //actual data
                    tmpControlValue = level.MinValue.ControlValue;
                    tmpSecondaryControlValue = level.MinDt.ControlValue;

                    //change to a temporary value to trigger NotifyChange method
                    level.MinValue.ControlValue = Math.PI;
                    level.MinDt.ControlValue = Math.PI;

                    //change back to actual data (numbers with proper precision and unit)
                    level.MinValue.ControlValue = tmpControlValue;
                    level.MinDt.ControlValue = tmpSecondaryControlValue;
                }

                // The Max side follows the same steps as the Min side and is skipped when
                // disabled.
                if (!level.MaxDisabled)
                {
                    //actual data
                    tmpControlValue = level.MaxValue.ControlValue;
                    tmpSecondaryControlValue = level.MaxDt.ControlValue;

                    //change to a temporary value to trigger NotifyChange method
                    level.MaxValue.ControlValue = Math.PI;
                    level.MaxDt.ControlValue = Math.PI;

                    //change back to actual data (numbers with proper precision and unit)
                    level.MaxValue.ControlValue = tmpControlValue;
                    level.MaxDt.ControlValue = tmpSecondaryControlValue;
                }
            }
        }
    }
}
