/*
 * Binding item that pairs one y-point parameter adapter with the rated voltage it is shown
 * against; YPointsArrayViewModel creates one per point, with voltages 90 to 110.
 */
using InverterConfig.Helpers;
using Business.ParameterAdapters;

namespace InverterConfig.UI.ReactivePower
{
    public class YPointWrapperViewModel : InverterConfigViewModelBase
    {
        private int ratedVoltage;

        public int RatedVoltage
        {
            get
            {
                return ratedVoltage;
            }
            set
            {
                ratedVoltage = value;
                RaisePropertyChanged("RatedVoltage");
            }
        }

        private SavingParameterAdapter parameterAdapter;
        public SavingParameterAdapter ParameterAdapter
        {
            get
            {
                return parameterAdapter;
            }
            set
            {
                parameterAdapter = value;
                RaisePropertyChanged("ParameterAdapter");
            }
        }

    }
}
