/*
 * Presents a phase-shift parameter adapter as a power factor. CosPhi is derived from the adapter's
 * ControlValue angle, and the sign of that value marks leading (negative) or lagging. Edits flow
 * both ways: setting CosPhi writes an angle back through Formulas.AcosDegrees, and adapter change
 * notifications refresh CosPhi, IsLeading and MinCosPhi.
 */
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Business.ParameterAdapters;
using Business.Managers;

namespace InverterConfig.UI.ReactivePower
{
    public class PhaseShiftWrapperViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Decimal places for cos phi; it gives Increment 1e-10 and FormatString "F10".
        /// </summary>
        private const short CosPhiPrecision = 10;

        SavingParameterAdapter phaseShift;
        
        #endregion

        #region Constructor

        /// <summary>
        /// The adapter's event is subscribed to immediately, so a null argument throws here.
        /// </summary>
        public PhaseShiftWrapperViewModel(SavingParameterAdapter phaseShift)
        {
            this.phaseShift = phaseShift;
            this.phaseShift.PropertyChanged += phaseShift_PropertyChanged;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting keeps the magnitude and flips only the sign, so 30 becomes -30 for leading; 0
        /// stays 0 and so still reads as not leading.
        /// </summary>
        public bool IsLeading
        {
            get
            {
                return phaseShift != null && phaseShift.ControlValue < 0;
            }
            set
            {
                if (phaseShift != null)
                {
                    AdjustPhaseShiftValue(value);
                }
            }
        }

        public double Increment
        {
            get { return Math.Pow(10.0, -CosPhiPrecision); }
        }

        public string FormatString
        {
            get { return "F" + CosPhiPrecision; }
        }

        /// <summary>
        /// An adapter MinLimit of short.MinValue is shown as -1; any other limit angle is converted
        /// to its cosine.
        /// </summary>
        public double MinCosPhi
        {
            get
            {
                double minLimit = phaseShift.MinLimit;
                if (minLimit != short.MinValue)
                {
                    return Formulas.CosDegrees(phaseShift.MinLimit);    
                }
                else
                {
                    return -1;
                }
            }
        }

        public double MaxCosPhi
        {
            get
            {
                return 1;
            }
        }

        public double Phi
        {
            get
            {
                return phaseShift.ControlValue;
            }
        }

        private double cosPhi;

        /// <summary>
        /// The setter stores the value first, then converts it to an angle that keeps the current
        /// sign given by IsLeading.
        /// </summary>
        public double CosPhi
        {
            get
            {
                return cosPhi;
            }

            set
            {
                cosPhi = value;
                UpdatePhaseShift(value);
                RaisePropertyChanged("CosPhi");
            }
        }

        private int ratedValue;

        public int RatedValue
        {
            get
            {
                return ratedValue;
            }
            set
            {
                ratedValue = value;
                this.RaisePropertyChanged("RatedValue");
            }
        }
        #endregion

        #region Private Methods

        private void AdjustPhaseShiftValue(bool isLeading)
        {
            short multiplier = (isLeading ? (short)-1 : (short)1);
            phaseShift.ControlValue = multiplier * Math.Abs(phaseShift.ControlValue);
        }

        /// <summary>
        /// Set while UpdatePhaseShift writes ControlValue, so that a resulting change notification
        /// does not recompute CosPhi from the new angle and overwrite the value just entered.
        /// </summary>
        private bool updatingCosPhi = false;

        private void UpdatePhaseShift(double cosPhi)
        {
            updatingCosPhi = true;
            if (phaseShift != null)
            {
                phaseShift.ControlValue = Formulas.AcosDegrees(cosPhi, IsLeading);
            }
            updatingCosPhi = false;
        }

        /// <summary>
        /// IsLeading is raised on every ControlValue change, also during UpdatePhaseShift; a
        /// MinLimit change refreshes MinCosPhi.
        /// </summary>
        private void phaseShift_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ControlValue":
                    if (!updatingCosPhi)
                    {
                        CosPhi = Formulas.CosDegrees(phaseShift.ControlValue);
                    }
                    RaisePropertyChanged("IsLeading");
                    break;
                case "MinLimit":
                    RaisePropertyChanged("MinCosPhi");
                    break;
            }
        }
        #endregion
    }
}
