/*
 * Shows and edits a characteristic angle parameter of the inverter, with an optional
 * rate-of-change parameter. ReadFill reads the current value of parameter 1166 into a
 * characteristic adapter. When the firmware reports the rate-of-change parameters, it also creates
 * an adapter for parameter 399 index 1, and both adapters go into ControlsList. Changing
 * CultureLanguage writes the displayed values again so they show in the new culture.
 */
namespace InverterConfig.ViewModels
{
    using System;
    using System.Globalization;
    using ComDLL.Device.DeviceParameters;
    using ComDLL.Protocols;
    using Business;
    using Business.Entities;
    using Business.ParameterAdapters;
    using ALTEVEL.Constants;
    using Business.Managers;

    public class StaticCosPhiTemplateViewModel : SavingViewModel
    {
        #region Fields

        private CultureInfo cultureLanguage;
        private CharacteristicDegreeParameterAdapter characteristicValue;
        private double minimumCosPhi;
        private bool rateOfChangeIsEnabled;

        private DegreesSecondsParameterAdapter rateOfChange;

        #endregion Fields

        public StaticCosPhiTemplateViewModel( Connection connection ) :
            base( connection )
        {
        }

        #region Properties

        public CultureInfo CultureLanguage
        {
            get
            {
                return cultureLanguage;
            }
            set
            {
                // Assigning an equal culture returns early, so RefreshValues only runs on a
                // change; any assignment while the field is null proceeds.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;
                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                RefreshValues();
            }
        }

        public double MinimumCosPhi
        {
            get
            {
                return minimumCosPhi;
            }
            set
            {
                minimumCosPhi = value;
                RaisePropertyChanged("MinimumCosPhi");
            }
        }

        public CharacteristicDegreeParameterAdapter CharacteristicValue
        {
            get
            {
                return characteristicValue;
            }
            set
            {
                if (characteristicValue != null && characteristicValue.Equals(value))
                    return;
                characteristicValue = value;
                RaisePropertyChanged("CharacteristicValue");
            }
        }

        public double MaximumCosPhi
        {
            get
            {
                return 1.0;
            }
        }

        public double Increment
        {
            get
            {
                // A step of 1e-10 matches the last digit of FormatString "F10", which shows ten
                // decimals, e.g. 0.95 as 0.9500000000.
                return Math.Pow(10, -10);
            }
        }

        public string FormatString
        {
            get
            {
                return "F" + 10;
            }
        }

        public bool RateOfChangeIsEnabled
        {
            get
            {
                return rateOfChangeIsEnabled;
            }
            set
            {
                rateOfChangeIsEnabled = value;
                RaisePropertyChanged("RateOfChangeIsEnabled");
            }
        }

        public DegreesSecondsParameterAdapter RateOfChange
        {
            get
            {
                return rateOfChange;
            }
            set
            {
                rateOfChange = value;
                RaisePropertyChanged("RateOfChange");
            }
        }

        #endregion Properties

        protected override void ReadFill()
        {
            // Math.Cos takes radians, so the firmware offset limit is used as an angle in radians;
            // a limit of 0 gives 1.0, the same as MaximumCosPhi.
            MinimumCosPhi = Math.Cos( FirmwareManager.SystemSpecificOffsetLimit );
            RateOfChangeIsEnabled = FirmwareManager.AreGeneration_29_11_ParametersAvailable;

            ParameterValue tempParam = ParameterManager.GetParameterValue(Connection, 1166, 0);
            // The device value of parameter 1166 index 0 becomes the second coordinate of a point
            // at 0 inside the adapter.
            double tempValue = ParameterManager.ReadInverterParameter(tempParam);
            CharacteristicValue = new CharacteristicDegreeParameterAdapter(1166, 0, new CharacteristicPoint(0, tempValue));
            ControlsList.Add( CharacteristicValue );

            // The rate-of-change adapter exists only when this flag is set, and RefreshValues
            // checks the same flag before touching it.
            if (RateOfChangeIsEnabled)
            {
                tempParam = ParameterManager.GetParameterValue(Connection, 399, 1);
                RateOfChange = new DegreesSecondsParameterAdapter(399, 1);
                ControlsList.Add(RateOfChange);
            }
        }

        private void RefreshValues()
        {
            // Dereferences CharacteristicValue, so a culture change is expected only after
            // ReadFill has created it.
            CharacteristicValue.Point.RefreshValues();

            if (RateOfChangeIsEnabled)
            {
                // Writes Math.PI and then the saved value, so the value ends unchanged but the
                // property is written twice.
                double tmp = this.RateOfChange.ControlValue;
                this.RateOfChange.ControlValue = Math.PI;
                this.RateOfChange.ControlValue = tmp;
            }
        }
    }
}
