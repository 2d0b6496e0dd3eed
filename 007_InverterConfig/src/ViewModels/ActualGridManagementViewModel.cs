/*
 * Exposes two device parameters, a phase shift set point adapter and a power reduction adapter,
 * and sizes a display column to fit their values. The constructor sets the culture, which passes
 * it to ControlsListExtension.ChangeLanguage whenever ControlsList exists. The read hooks create
 * the phase shift adapter once (ReadInitialize) and add both adapters to ControlsList (ReadFill).
 * UpdateValues then measures the larger value a single time and stores a minimum column width.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using ALTEVEL.Constants;
using Business.Constants;
using Business.ParameterAdapters;
using ComDLL.Device.DeviceParameters;
using InverterConfig.Helpers;
using InverterConfig.BusinessMediator;
using InverterConfig.EventArguments;
using InverterConfig.Properties;
using InverterConfig.Resources;
using Business;

namespace InverterConfig.ViewModels
{
    public class ActualGridManagementViewModel : ReadingViewModel
    {
        #region Private attributes

        private const double currentPowerReductionDecimalFactor = 0.1;

        /// <summary>
        /// True only while the constructor runs. The constructor clears it, so UpdateValues does
        /// not size the column before construction has finished.
        /// </summary>
        private bool firstUpdate = true;
        
        private int sensorsColumnMinWidth;
        private int sensorsInteriorColumnMinWidth;

        private CultureInfo cultureLanguage;
        private DegreeParameterAdapter currentPhaseShiftSetPoint;
        /// <summary>
        /// Created together with the object, unlike the phase shift adapter, which ReadInitialize
        /// creates lazily.
        /// </summary>
        private readonly PercentCustomParameterAdapter currentPowerReduction = new PercentCustomParameterAdapter(1162, currentPowerReductionDecimalFactor);

        #endregion

        #region Properties
        public int ColumnMinWidth
        {
            get
            {
                return this.sensorsColumnMinWidth;
            }

            set
            {
                this.sensorsColumnMinWidth = value;
                this.RaisePropertyChanged("ColumnMinWidth");
            }
        }

        public int InteriorColumnMinWidth
        {
            get { return this.sensorsInteriorColumnMinWidth; }
            set
            {
                this.sensorsInteriorColumnMinWidth = value;
                this.RaisePropertyChanged("InteriorColumnMinWidth");
            }
        }

        public CultureInfo CultureLanguage
        {
            get { return this.cultureLanguage; }
            set
            {
                // Assigning an equal culture does nothing: it raises no notification and triggers
                // no language update. When the stored culture is null, the value is always stored,
                // even if it is null too.
                if (this.cultureLanguage != null && this.cultureLanguage.Equals(value))
                {
                    return;
                }

                this.cultureLanguage = value;
                this.RaisePropertyChanged("CultureLanguage");
                this.UpdateLanguageSettings();
            }
        }

        public PercentCustomParameterAdapter CurrentPowerReduction
        {
            get { return this.currentPowerReduction; }
        }

        public DegreeParameterAdapter CurrentPhaseShiftSetPoint 
        { 
            get 
            {
                return this.currentPhaseShiftSetPoint; 
            } 
        }

        /// <summary>
        /// Set once the column width has been computed. Setting it back to false makes the next
        /// UpdateValues call measure again.
        /// </summary>
        public bool MinWidthIsSet
        { 
            get; 
            set;
        }

        #endregion

        #region Ctor

        public ActualGridManagementViewModel(Business.Connection connection)
            : base(connection)
        {
            this.MinWidthIsSet = false;

            this.CultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);

            this.firstUpdate = false;
        }

        #endregion

        #region Update Language Setting
        public override void UpdateLanguageSettings()
        {
            // Skipped while ControlsList is null, so the culture can be set before any list
            // exists.
            if (this.ControlsList != null)
            {
                Business.Entities.ControlsListExtension.ChangeLanguage(this.ControlsList, this.CultureLanguage);
            }
        }
        #endregion

        #region Read Methodes
        protected override void ReadInitialize()
        {
            base.ReadInitialize();

            // The adapter survives repeated reads. Only its first creation raises the change
            // notification, so bindings attached to it stay valid.
            if (this.currentPhaseShiftSetPoint == null)
            {
                this.currentPhaseShiftSetPoint = new DegreeParameterAdapter(
                                                            FirmwareParameters.VariableAngularOffset.Id);
                
                RaisePropertyChanged("CurrentPhaseShiftSetPoint");
            }
        }

        protected override void ReadFill()
        {
            ef.Info("ReadParameters ActualGridManagementViewModel entered");

            this.ControlsList.Add(CurrentPhaseShiftSetPoint);
            this.ControlsList.Add(CurrentPowerReduction);

            ef.Info("ReadParameters ActualGridManagementViewModel exited");
        }
        #endregion

        public void UpdateValues()
        {
            ef.Info("UpdateValues ActualGridManagementViewModel entered");

            if (!this.MinWidthIsSet && !this.firstUpdate)
            {
                this.InitializeColumnWidth();
                this.MinWidthIsSet = true;
            }

            ef.Info("UpdateValues ActualGridManagementViewModel exited");
        }

        #region helper methodes

        private void InitializeColumnWidth()
        {
            ef.Info("InitializeColumnWidth ActualGridManagementViewModel entered");

            // A missing phase shift adapter counts as a value of 0.
            var currentPhaseShift = this.CurrentPhaseShiftSetPoint != null ? CurrentPhaseShiftSetPoint.ControlValue : 0;

            // Only the larger of the two values is measured. It is formatted with N0 in the
            // current culture, which rounds to a whole number and adds group separators; for
            // example, 1234.6 becomes 1,235 in an English culture.
            var widestValue = new[] { currentPhaseShift, this.CurrentPowerReduction.ControlValue }.Max().ToString("N0");

            var formattedText = new FormattedText(widestValue, 
                                                CultureInfo.CurrentCulture, 
                                                FlowDirection.LeftToRight,
                                                GlobalConfig.DefaultTypeFace,
                                                11,
                                                Brushes.Black);
            
            var sampleDataWidth = formattedText.Width;

            // Adds a fixed 17 units of padding to the measured width. Convert.ToInt32 rounds
            // halves to the even number, so a width of 40.5 gives 40 and ColumnMinWidth becomes
            // 57. InteriorColumnMinWidth is not changed here.
            this.ColumnMinWidth = (Convert.ToInt32(sampleDataWidth) + 17);

            ef.Info("InitializeColumnWidth ActualGridManagementViewModel exited");
        }
        
        #endregion
    }
}
