/*
 * Edits the stored reactive power set point both as a percentage and as an absolute value derived
 * from the inverter's rated power. The read fill step creates the percentage adapter at 1158,
 * index 0. The read finalize step reads the rated power and builds the absolute adapter from it.
 * It then links both adapters, so a change to either one recalculates the other.
 */
using System.ComponentModel;
using System;
using Business;
using Business.Managers;
using Business.ParameterAdapters;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class QSavedViewModel : OperatingModeViewModelBase
    {
        /// <summary>
        /// The rated power rounded to two decimals, used in both conversions.
        /// </summary>
        private double ratedPowerDoubleValue;

        private KiloVoltAmperParameterAdapter qSavedAbsolute;

        private SavingParameterAdapter qSavedRelative;

        private string ratedPower;

        public QSavedViewModel(Connection connection) : base(connection)
        {
            OperatingModeValue = Business.ReactivePower.OperatingMode.QSaved;
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQSaved;
        }

        public KiloVoltAmperParameterAdapter QSavedAbsolute 
        {
            get { return qSavedAbsolute; }
            set 
            { 
                qSavedAbsolute = value;
                RaisePropertyChanged("QSavedAbsolute");
            }
        }

        public SavingParameterAdapter QSavedRelative
        {
            get { return qSavedRelative; }
            set
            {
                qSavedRelative = value;
                RaisePropertyChanged("QSavedRelative");
            }
        }

        public string RatedPower 
        {
            get { return ratedPower; }
            set
            {
                ratedPower = value;
                RaisePropertyChanged("RatedPower");
            }
        }

        protected override void ReadFill()
        {
            QSavedRelative = new IntParameterAdapter(1158, 0);
            ControlsList.Add(QSavedRelative);
        }

        protected override void ReadFinalize()
        {
            // Requires ReadFill to have run, because QSavedRelative is used below; the absolute
            // handler is attached before the first calculation and the relative handler only after
            // it, so that first write updates the percentage once without a further round trip.
            ratedPowerDoubleValue = Math.Round(ParameterManager.ReadRatedPower(Connection), 2);
            // N2 formats with two decimals and group separators according to the current culture.
            RatedPower = ratedPowerDoubleValue.ToString("N2");
            QSavedAbsolute = new KiloVoltAmperParameterAdapter(ratedPowerDoubleValue);
            QSavedAbsolute.PropertyChanged += QSavedRelativePropertyChanged;
            CalculateQSavedAbsoluteValue();
            QSavedRelative.PropertyChanged += QSavedRelativePropertyChanged;
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQSaved;
        }

        private void QSavedRelativePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ControlValue")
            {
                if (sender == QSavedAbsolute)
                {
                    CalculateQSavedRelativeValue();
                }
                else
                {
                    // The absolute handler is detached while the absolute value is written, so a
                    // percentage change is not written back to the percentage; an absolute change
                    // still recalculates the percentage, whose handler then rewrites the absolute
                    // value with this guard in place.
                    QSavedAbsolute.PropertyChanged -= QSavedRelativePropertyChanged;
                    CalculateQSavedAbsoluteValue();
                    QSavedAbsolute.PropertyChanged += QSavedRelativePropertyChanged;
                }
            }
        }

        private void CalculateQSavedAbsoluteValue()
        {
            // For example, a rated power of 10 and 50 percent gives 10 * (50 / 100) = 5.
            QSavedAbsolute.ControlValue = ratedPowerDoubleValue * (QSavedRelative.ControlValue / 100);
        }

        private void CalculateQSavedRelativeValue()
        {
            // The reverse of the calculation above: 5 / 10 * 100 = 50; with a rated power of 0
            // this double division yields infinity or NaN instead of throwing.
            QSavedRelative.ControlValue = QSavedAbsolute.ControlValue / ratedPowerDoubleValue * 100;
        }
    }
}
