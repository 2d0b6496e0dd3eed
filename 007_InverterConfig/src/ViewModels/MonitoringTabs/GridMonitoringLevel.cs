/*
 * Represents one row of a grid monitoring tab: a value adapter and a time adapter for the minimum
 * side and for the maximum side, the unit strings for both, and flags that switch each side off.
 * Every setter stores the value and raises PropertyChanged unconditionally. The tab view models
 * create the rows first and fill the adapters afterwards.
 */
using Business.ParameterAdapters;
using InverterConfig.Helpers;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class GridMonitoringLevel : MelriTroViewModelBase
    {
        private string dtUnit;
        /// <summary>
        /// Both disabled flags default to false, so a side is used unless a tab sets its flag when
        /// creating the row. The tabs' filling loops then leave the adapters of a disabled side
        /// null.
        /// </summary>
        private bool maxDisabled;
        private SavingParameterAdapter maxDt;
        private SavingParameterAdapter maxValue;
        private bool minDisabled;
        private SavingParameterAdapter minDt;
        private SavingParameterAdapter minValue;
        private string valueUnit;

        public string DtUnit
        {
            get { return dtUnit; }
            set
            {
                dtUnit = value;
                RaisePropertyChanged("DtUnit");
            }
        }

        public bool MaxDisabled
        {
            get { return maxDisabled; }
            set
            {
                maxDisabled = value;
                RaisePropertyChanged("MaxDisabled");
            }
        }

        public SavingParameterAdapter MaxDt
        {
            get { return maxDt; }
            set
            {
                maxDt = value;
                RaisePropertyChanged("MaxDt");
            }
        }

        public SavingParameterAdapter MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        public bool MinDisabled
        {
            get { return minDisabled; }
            set
            {
                minDisabled = value;
                RaisePropertyChanged("MinDisabled");
            }
        }

        public SavingParameterAdapter MinDt
        {
            get { return minDt; }
            set
            {
                minDt = value;
                RaisePropertyChanged("MinDt");
            }
        }

        public SavingParameterAdapter MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        public string ValueUnit
        {
            get { return valueUnit; }
            set
            {
                valueUnit = value;
                RaisePropertyChanged("ValueUnit");
            }
        }
    }
}
