/*
 * Shows the inverter's actual AC readings: one power value plus voltage, frequency and current for
 * L1, L2 and L3. Each reading is a parameter adapter built from a parameter id and an index.
 * ReadFill registers all ten adapters in the inherited ControlsList, and the public properties
 * expose the same instances. UpdateValues sizes the voltage, frequency and current columns once,
 * and ForceUpdateValues sizes them on every call. Each size comes from the widest current reading,
 * and the change notifications let the view pick up the widths. The language from settings is
 * applied through CultureLanguage, which passes it on to the registered controls.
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
    public class ActualACViewModel : ReadingViewModel
    {
        /// <summary>
        /// Null until the constructor first assigns CultureLanguage, which is why that first
        /// assignment always gets past the setter's equality check.
        /// </summary>
        private CultureInfo cultureLanguage;

        private int currentColumnMinWidth;

        private int frequencyColumnMinWidth;
        /// <summary>
        /// True only while the constructor runs, because clearing it is the constructor's last
        /// step. UpdateValues therefore measures columns only when it is called after construction
        /// has finished.
        /// </summary>
        private bool firstUpdate = true;
        private int voltageColumnMinWidth;

        /// <summary>
        /// The power reading is also put into the voltage column measurement, so that column fits
        /// whichever of power and the three voltages is largest.
        /// </summary>
        private readonly PowerParameterAdapter power = new PowerParameterAdapter(1106);

        /// <summary>
        /// The three voltage adapters share parameter id 1121 and differ only by index: 0, 1 and 2
        /// for L1, L2 and L3. The frequency and current adapters below follow the same pattern with
        /// their own ids.
        /// </summary>
        private readonly ActualVoltageParameterAdapter voltageL1 = new ActualVoltageParameterAdapter(1121, 0);

        private readonly ActualVoltageParameterAdapter voltageL2 = new ActualVoltageParameterAdapter(1121, 1);

        private readonly ActualVoltageParameterAdapter voltageL3 = new ActualVoltageParameterAdapter(1121, 2);

        private readonly ActualFrequencyParameterAdapter frequencyL1 = new ActualFrequencyParameterAdapter(1122, 0);

        private readonly ActualFrequencyParameterAdapter frequencyL2 = new ActualFrequencyParameterAdapter(1122, 1);

        private readonly ActualFrequencyParameterAdapter frequencyL3 = new ActualFrequencyParameterAdapter(1122, 2);

        private readonly ActualCurrentParameterAdapter currentL1 = new ActualCurrentParameterAdapter(1141, 0);

        private readonly ActualCurrentParameterAdapter currentL2 = new ActualCurrentParameterAdapter(1141, 1);

        private readonly ActualCurrentParameterAdapter currentL3 = new ActualCurrentParameterAdapter(1141, 2);

        public ActualACViewModel(
            Connection connection)
            : base(connection)
        {
            // Order matters here. MinWidthIsSet is cleared first, then the culture assignment runs
            // UpdateLanguageSettings, and firstUpdate is cleared last so nothing during
            // construction starts a measurement.
            MinWidthIsSet = false;
            // CreateSpecificCulture turns the stored language name into a specific culture, so a
            // neutral name such as "de" becomes de-DE.
            CultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            firstUpdate = false;
        }

        public CultureInfo CultureLanguage
        {
            get
            {
                return cultureLanguage;
            }
            set
            {
                // Setting the same culture again skips both the notification and the language
                // update. The first assignment always passes because the field starts out null.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                UpdateLanguageSettings();
            }
        }

        /// <summary>
        /// True once the columns have been measured; UpdateValues then stops measuring until
        /// something outside clears the flag.
        /// </summary>
        public bool MinWidthIsSet { get; set; }

        public int CurrentColumnMinWidth
        {
            get
            {
                return currentColumnMinWidth;
            }
            set
            {
                currentColumnMinWidth = value;

                RaisePropertyChanged("CurrentColumnMinWidth");
            }
        }

        public int FrequencyColumnMinWidth
        {
            get
            {
                return frequencyColumnMinWidth;
            }
            set
            {
                frequencyColumnMinWidth = value;

                RaisePropertyChanged("FrequencyColumnMinWidth");
            }
        }

        public int VoltageColumnMinWidth
        {
            get
            {
                return voltageColumnMinWidth;
            }
            set
            {
                voltageColumnMinWidth = value;

                RaisePropertyChanged("VoltageColumnMinWidth");
            }
        }

        public PowerParameterAdapter Power
        {
            get
            {
                return power;
            }
        }

        public ActualVoltageParameterAdapter VoltageL1
        {
            get
            {
                return voltageL1;
            }
        }

        public ActualVoltageParameterAdapter VoltageL2
        {
            get
            {
                return voltageL2;
            }
        }

        public ActualVoltageParameterAdapter VoltageL3
        {
            get
            {
                return voltageL3;
            }
        }

        public ActualFrequencyParameterAdapter FrequencyL1
        {
            get
            {
                return frequencyL1;
            }
        }

        public ActualFrequencyParameterAdapter FrequencyL2
        {
            get
            {
                return frequencyL2;
            }
        }

        public ActualFrequencyParameterAdapter FrequencyL3
        {
            get
            {
                return frequencyL3;
            }
        }

        public ActualCurrentParameterAdapter CurrentL1
        {
            get
            {
                return currentL1;
            }
        }

        public ActualCurrentParameterAdapter CurrentL2
        {
            get
            {
                return currentL2;
            }
        }

        public ActualCurrentParameterAdapter CurrentL3
        {
            get
            {
                return currentL3;
            }
        }

        /// <summary>
        /// ControlsList is checked for null because this also runs from the CultureLanguage setter
        /// inside the constructor. When the list is null, the culture is only stored and not passed
        /// to any control.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            if (ControlsList != null)
            {
                ControlsList.ChangeLanguage(CultureLanguage);
            }
        }

        protected override void ReadFill()
        {
            ef.Info("ReadFill ActualACViewModel entered"); 

            // All ten adapters are registered in one list, and UpdateLanguageSettings reaches them
            // only through this list.
            ControlsList.Add(Power);
            ControlsList.Add(VoltageL1);
            ControlsList.Add(VoltageL2);
            ControlsList.Add(VoltageL3);
            ControlsList.Add(FrequencyL1);
            ControlsList.Add(FrequencyL2);
            ControlsList.Add(FrequencyL3);
            ControlsList.Add(CurrentL1);
            ControlsList.Add(CurrentL2);
            ControlsList.Add(CurrentL3);

            ef.Info("ReadFill ActualACViewModel exited");
        }

        public void UpdateValues()
        {
            ef.Info("UpdateValues ActualACViewModel entered");

            // Measures only once: after the first pass MinWidthIsSet stays true, so later calls
            // only write the log entries.
            if (!MinWidthIsSet && !firstUpdate)
            {
                InitializeVoltageColumnWidth();
                InitializeFrequenciesColumnWidth();
                InitializeCurrentColumnWidth();
                MinWidthIsSet = true;
            }

            ef.Info("UpdateValues ActualACViewModel exited");
        }

        public void ForceUpdateValues()
        {
            ef.Info("ForceUpdateValues ActualACViewModel entered");

            // Unlike UpdateValues, this ignores MinWidthIsSet and firstUpdate, so the widths
            // follow whatever readings the adapters hold at the time of the call.
            InitializeVoltageColumnWidth();
            InitializeFrequenciesColumnWidth();
            InitializeCurrentColumnWidth();
            MinWidthIsSet = true;

            ef.Info("ForceUpdateValues ActualACViewModel exited");
        }

        private void InitializeVoltageColumnWidth()
        {
            ef.Info("InitializeVoltageColumnWidth ActualACViewModel entered");

            // The list always has four entries, so Max never receives an empty sequence.
            var listofVoltages = new List<double>
            {
                Power.ControlValue,
                VoltageL1.ControlValue,
                VoltageL2.ControlValue,
                VoltageL3.ControlValue
            };

            // N1 formats with one decimal and the current culture's group separators. For example,
            // a maximum of 5000 under en-US becomes "5,000.0", and that string is what gets
            // measured.
            var voltageStringToMeasure = listofVoltages.Max().ToString("N1");

            // The string is laid out in the shared default typeface at size 11, left to right,
            // only to read back its width.
            var formattedText = new FormattedText(
                                    voltageStringToMeasure,
                                    CultureInfo.CurrentCulture,
                                    FlowDirection.LeftToRight,
                                    GlobalConfig.DefaultTypeFace,
                                    11,
                                    Brushes.Black);
            
            var textWidth = formattedText.Width;
            // Convert.ToInt32 rounds to the nearest integer, with ties going to even, and then 17
            // units of padding are added. For example, a measured width of 38.6 becomes 39 + 17 =
            // 56.
            VoltageColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeVoltageColumnWidth ActualACViewModel exited");
        }

        private void InitializeFrequenciesColumnWidth()
        {
            ef.Info("InitializeFrequenciesColumnWidth ActualACViewModel entered");

            var listofFrequencies = new List<double>
            {
                FrequencyL1.ControlValue,
                FrequencyL2.ControlValue,
                FrequencyL3.ControlValue
            };

            // Frequencies use two decimals, so a maximum of 50.016 formats as "50.02" before it is
            // measured.
            var frequencyStringToMeasure = listofFrequencies.Max().ToString("N2");

            var formattedText = new FormattedText(
                            frequencyStringToMeasure,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            GlobalConfig.DefaultTypeFace,
                            11,
                            Brushes.Black);
     
            var textWidth = formattedText.Width;
            FrequencyColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeFrequenciesColumnWidth ActualACViewModel exited");
        }

        private void InitializeCurrentColumnWidth()
        {
            ef.Info("InitializeCurrentColumnWidth ActualACViewModel entered");

            var listofCurrents = new List<double>
            {
                CurrentL1.ControlValue,
                CurrentL2.ControlValue,
                CurrentL3.ControlValue
            };

            // Currents use one decimal, so a maximum of 12.34 formats as "12.3". The width then
            // goes through the same rounding and 17-unit padding.
            var currentStringToMeasure = listofCurrents.Max().ToString("N1");

            var formattedText = new FormattedText(
                            currentStringToMeasure,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            GlobalConfig.DefaultTypeFace,
                            11,
                            Brushes.Black);

            var textWidth = formattedText.Width;
            CurrentColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeCurrentColumnWidth ActualACViewModel exited");
        }
    }
}
