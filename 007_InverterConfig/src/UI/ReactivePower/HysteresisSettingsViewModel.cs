/*
 * Extends the linear-interpolation settings with three int adapters on parameter 1009 and four
 * uint adapters on parameter 1010, each addressed by index. ReadFill runs the base read first,
 * which builds the threshold, lock-in and filter-time adapters. It then fills these two
 * collections and appends them to the inherited ControlsList. The inherited GraphCommand reaches
 * the OpenGraphWindow override, which packs the current control values into
 * HysteresisChartArguments instead of sending the Q-over-voltage request.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business.ParameterAdapters;
using InverterConfig.Helpers;
using Business;
using Business.Passwords;

namespace InverterConfig.UI.ReactivePower
{
    public class HysteresisSettingsViewModel : LinearInterpolationSettingsViewModel
    {
        #region private members
        /// <summary>
        /// These counts fix the indices read in OpenGraphWindow; with fewer points, its fixed
        /// indexing throws ArgumentOutOfRangeException.
        /// </summary>
        private const short NR_FUNCTION_POINTS = 3;
        private const short NR_TRESHOLD_FUNCTION_POINTS = 4;
        private ObservableCollection<SavingParameterAdapter> functionPoints;
        private ObservableCollection<SavingParameterAdapter> tresholdFunctionPoints;
        #endregion

        #region public members
        /// <summary>
        /// Empty collections keep both properties non-null until ReadFill replaces them. Opening
        /// the graph before that would index an empty collection and throw.
        /// </summary>
        public HysteresisSettingsViewModel()
        {
            FunctionPoints = new ObservableCollection<SavingParameterAdapter>();
            TresholdFunctionPoints = new ObservableCollection<SavingParameterAdapter>();
        }
        #region properties

        public ObservableCollection<SavingParameterAdapter> FunctionPoints
        {
            get { return functionPoints; }
            set
            {
                functionPoints = value;
                RaisePropertyChanged("FunctionPoints");
            }
        }

        public ObservableCollection<SavingParameterAdapter> TresholdFunctionPoints
        {
            get { return tresholdFunctionPoints; }
            set
            {
                tresholdFunctionPoints = value;
                RaisePropertyChanged("TresholdFunctionPoints");
            }
        }
        #endregion

        #region public functions

        protected override void ReadFill()
        {
            base.ReadFill();
            FillFunctionPoints();
            FillTresholdFunctionPoints();
        }

        protected override void OpenGraphWindow()
        {
            // The index order must match the fill order. Points 0, 1 and 2 are High, Neutral and
            // Low. Thresholds 0 to 3 are low On, low Off, high On and high Off. ReadFill must
            // already have run.
            var hca = new HysteresisChartArguments
            {
                HighValue = (int) FunctionPoints[0].ControlValue,
                NeutralValue = (int) FunctionPoints[1].ControlValue,
                LowValue = (int) FunctionPoints[2].ControlValue,
                LowValueOnTreshold = (uint) TresholdFunctionPoints[0].ControlValue,
                LowValueOffTreshold = (uint) TresholdFunctionPoints[1].ControlValue,
                HighValueOnTreshold = (uint) TresholdFunctionPoints[2].ControlValue,
                HighValueOffTreshold = (uint) TresholdFunctionPoints[3].ControlValue
            };
             // HysteresisChartWindowViewModel takes exactly this argument type in its constructor
             // and derives all its points from it.
             requestService.LaunchRequest("OpenHysteresisGraph", hca);
        }
        #endregion

        #region private functions

        private void FillFunctionPoints()
        {
            // A new collection goes through the setter and raises PropertyChanged, and a repeated
            // ReadFill starts from zero points instead of appending.
            FunctionPoints = new ObservableCollection<SavingParameterAdapter>();
            for (byte i = 0; i < NR_FUNCTION_POINTS; i++)
            {
                FunctionPoints.Add(new IntParameterAdapter(1009, i));
            }
            ControlsList.AddRange(FunctionPoints);
        }  
        private void FillTresholdFunctionPoints()
        {
            TresholdFunctionPoints = new ObservableCollection<SavingParameterAdapter>();
            for (byte i = 0; i < NR_TRESHOLD_FUNCTION_POINTS; i++)
            {
                TresholdFunctionPoints.Add(new UintParameterAdapter(1010, i));
            }
            ControlsList.AddRange(TresholdFunctionPoints);
        }
        #endregion

        #endregion
    }
}
