/*
 * Shows the inverter's actual DC readings: DC voltage, DC current and two isolation resistance
 * values read as unsigned integers from parameter 112. ReadFill registers the four adapters in the
 * inherited ControlsList. UpdateValues sizes one shared column once, from the largest of the four
 * values. The language from settings is passed on to the registered controls through
 * CultureLanguage.
 */
using InverterConfig.Properties;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Business;
using Business.Constants;
using Business.ParameterAdapters;
using Cureos.Measures.Quantities;
using System;
using System.Globalization;
using Business.Interfaces;
using System.Collections.Generic;
using Business.Entities;

namespace InverterConfig.ViewModels
{
    public class ActualDCViewModel : ReadingViewModel
    {
        private int columnMinWidth;

        private CultureInfo cultureLanguage;
        /// <summary>
        /// Cleared as the constructor's last step, so only UpdateValues calls made after
        /// construction measure the column.
        /// </summary>
        private bool firstUpdate = true;
        private readonly DCVoltageParameterAdapter dcVoltage = new DCVoltageParameterAdapter(1104);

        private readonly ActualCurrentParameterAdapter dcCurrent = new ActualCurrentParameterAdapter(1105);

        /// <summary>
        /// Declared with the base ReadingParameterAdapter type but built as UintParameterAdapter.
        /// Index 0 backs the negative property and index 1 the positive one.
        /// </summary>
        private readonly ReadingParameterAdapter measuredIsolationResistanceNegative = new UintParameterAdapter(112, 0);

        private readonly ReadingParameterAdapter measuredIsolationResistancePositive = new UintParameterAdapter(112, 1);

        public ActualDCViewModel(
            Connection connection)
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
                // Only the first assignment, or a different culture, raises the notification and
                // re-applies the language. The field starts out null, so the assignment in the
                // constructor always gets through.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                {
                    return;
                }

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                UpdateLanguageSettings();
            }
        }

        public DCVoltageParameterAdapter DCVoltage
        {
            get
            {
                return dcVoltage;
            }
        }

        public ActualCurrentParameterAdapter DCCurrent { get { return dcCurrent; } }

        public bool MinWidthIsSet { get; set; }

        public ReadingParameterAdapter MeasuredIsolationResistanceNegative { get { return measuredIsolationResistanceNegative; } }

        public ReadingParameterAdapter MeasuredIsolationResistancePositive { get { return measuredIsolationResistancePositive; } }

        public override void UpdateLanguageSettings()
        {
            // Null-checked because the constructor reaches this through CultureLanguage. A null
            // list leaves the culture stored but not passed on.
            if (ControlsList != null)
            {
                ControlsList.ChangeLanguage(CultureLanguage);
            }
        }

        protected override void ReadFill()
        {
            ef.Info("ReadParameters ActualDCViewModel entered");

            ControlsList.Add(DCVoltage);
            ControlsList.Add(DCCurrent);
            ControlsList.Add(MeasuredIsolationResistanceNegative);
            ControlsList.Add(MeasuredIsolationResistancePositive);

            ef.Info("ReadParameters ActualDCViewModel exited");
        }

        public void UpdateValues()
        {
            ef.Info("UpdateValues ActualDCiewModel entered");

            // Runs once: after MinWidthIsSet becomes true, later calls only write the log entries
            // until the flag is cleared from outside.
            if (!MinWidthIsSet && !firstUpdate)
            {
                InitializeColumnWidth();
                MinWidthIsSet = true;
            }

            ef.Info("UpdateValues ActualDCiewModel exited");
        }

        private void InitializeColumnWidth()
        {
            ef.Info("InitializeColumnWidth ActualDCViewModel entered");

            // All four readings share one column, so it is sized for the largest value whatever
            // its quantity. For example, a resistance of 2500 outweighs 400 V and 8 A.
            var listofDCValues = new List<double>
            {
                DCCurrent.ControlValue,
                DCVoltage.ControlValue,
                MeasuredIsolationResistanceNegative.ControlValue,
                MeasuredIsolationResistancePositive.ControlValue
            };

            // With N1, a maximum of 2500 becomes "2,500.0" under en-US. The measured width is then
            // rounded by Convert.ToInt32 and padded by 17, so 41.3 gives 58.
            var columnStringToMeasure = listofDCValues.Max().ToString("N1");

            var formattedText = new FormattedText(
                    columnStringToMeasure,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    GlobalConfig.DefaultTypeFace,
                    11,
                    Brushes.Black);

            var textWidth = formattedText.Width;
            ColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeColumnWidth ActualDCViewModel exited");
        }
    }
}
