/*
 * Shows energy production readings: daily energy, daily sun energy, total energy and operating
 * hours, each through a parameter adapter. The sun energy adapter is scaled into the unit of the
 * unit system chosen in settings, both when it is built and again in RefreshSystemOfUnits.
 * ReadFill sets up the sun energy adapter's null handling and registers all four adapters in the
 * inherited ControlsList. UpdateValues then sizes one shared column once, from the largest value.
 */
using System.Windows;
using System.Windows.Media;
using Business;
using Business.Constants;
using InverterConfig.Properties;
using Business.ParameterAdapters;
using Business.Managers;
using Cureos.Measures.Quantities;
using System;
using System.Globalization;
using Business.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Business.Entities;

namespace InverterConfig.ViewModels
{
    public class ActualProductionViewModel : ReadingViewModel
    {
        /// <summary>
        /// Assigned to DailySunEnergy.NullValue in ReadFill, where visible display of that null
        /// value is also switched off.
        /// </summary>
        private const double NoSunEnergySensorAttachedValue = 0.0;

        private int columnMinWidth;

        private CultureInfo cultureLanguage;

        /// <summary>
        /// True only while the constructor runs, so UpdateValues measures the column only when
        /// called after construction.
        /// </summary>
        private bool firstUpdate = true;

        private readonly EnergyParameterAdapter dailyEnergy = new EnergyParameterAdapter(1150, 0);

        /// <summary>
        /// The scaling unit is looked up through Settings.Default.SystemOfUnits once, when this
        /// field initializer runs. A later change of unit system reaches this adapter only through
        /// RefreshSystemOfUnits.
        /// </summary>
        private readonly SunEnergyParameterAdapter dailySunEnergy =
            new SunEnergyParameterAdapter(
                1156,
                MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].DailySunEnergyUnit);

        private readonly TimeHoursParameterAdapter operatingHours = new TimeHoursParameterAdapter(
            1152);

        private readonly EnergyParameterAdapter totalEnergy = new EnergyParameterAdapter(1151);

        public ActualProductionViewModel(Connection connection)
            : base(connection)
        {
            MinWidthIsSet = false;
            CultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            firstUpdate = false;
        }

        public int ColumnMinWidth
        {
            get
            {
                return columnMinWidth;
            }
            set
            {
                columnMinWidth = value;

                RaisePropertyChanged("ColumnMinWidth");
            }
        }

        public CultureInfo CultureLanguage
        {
            get
            {
                return cultureLanguage;
            }
            set
            {
                // A repeated culture is ignored. The first assignment always passes because the
                // field starts out null.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                UpdateLanguageSettings();
            }
        }

        public EnergyParameterAdapter DailyEnergy
        {
            get
            {
                return dailyEnergy;
            }
        }

        public SunEnergyParameterAdapter DailySunEnergy
        {
            get
            {
                return dailySunEnergy;
            }
        }

        public bool MinWidthIsSet { get; set; }

        public TimeHoursParameterAdapter OperatingHours
        {
            get
            {
                return operatingHours;
            }
        }

        public EnergyParameterAdapter TotalEnergy
        {
            get
            {
                return totalEnergy;
            }
        }

        public override void RefreshSystemOfUnits()
        {
            // Only the sun energy adapter is re-scaled here; the other three adapters are not
            // touched.
            DailySunEnergy.ScalingUnit = MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].DailySunEnergyUnit;
        }

        public override void UpdateLanguageSettings()
        {
            if (ControlsList != null)
            {
                // Null-checked because the constructor reaches this through the CultureLanguage
                // setter. A null list leaves the culture stored but not passed on.
                ControlsList.ChangeLanguage(CultureLanguage);
            }
        }

        public void UpdateValues()
        {
            ef.Info("UpdateValues ActualProductioniewModel entered");

            // Measures once: when MinWidthIsSet is true, later calls only write the log entries.
            if (!MinWidthIsSet && !firstUpdate)
            {
                InitializeMinWidth();
                MinWidthIsSet = true;
            }

            ef.Info("UpdateValues ActualProductioniewModel exited"); 
        }
    
        protected override void ReadFill()
        {
            ef.Info("ReadParameters ActualProductionViewModel entered");

            // DailySunEnergy is set up before it is added, so it enters ControlsList with its null
            // handling already in place.
            ControlsList.Add(DailyEnergy);

            // Sensor will return null value if no external equipment is attached. 
            DailySunEnergy.NullValue = NoSunEnergySensorAttachedValue;
            DailySunEnergy.AllowVisibleNullValue = false;

            ControlsList.Add(DailySunEnergy);
            ControlsList.Add(TotalEnergy);
            ControlsList.Add(OperatingHours);

            ef.Info("ReadParameters ActualProductionViewModel exited");
        }

        private void InitializeMinWidth()
        {
            ef.Info("InitializeMinWidth ActualProductionViewModel entered");

            // DailySunEnergy contributes its ScaledValue, in the unit chosen in settings, while
            // the others contribute ControlValue. All four values share one column.
            var listofProductionValues = new List<double>
            {
                DailyEnergy.ControlValue,
                DailySunEnergy.ScaledValue,
                TotalEnergy.ControlValue,
                OperatingHours.ControlValue
            };

            // Two decimals are used, so a maximum of 12345.678 becomes "12,345.68" under en-US
            // before it is measured at size 11.
            var columnStringToMeasure = listofProductionValues.Max().ToString("N2");

            var formattedText = new FormattedText(
                    columnStringToMeasure,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    GlobalConfig.DefaultTypeFace,
                    11,
                    Brushes.Black);

            var textWidth = formattedText.Width;

            // The width is rounded to the nearest integer, with ties going to even, and then
            // padded by 17. For example, 52.5 rounds to 52 and gives 69.
            ColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeMinWidth ActualProductionViewModel exited");
        }
    }
}
