/*
 * Holds one grid monitoring row: a lower and an upper limit, each with a value and a time as
 * SavingParameterAdapter objects, a disabled flag for each side, and the units shown for values
 * and times. Every setter raises PropertyChanged so bound cells refresh, and
 * MonitoringCellTemplateSelector reads MinDisabled and MaxDisabled to pick enabled or disabled
 * cell templates.
 */
using Cureos.Measures;
using Business.ParameterAdapters;

namespace InverterConfig.UI.GridMonitoring
{
	public class GridMonitoringLevel : InverterConfigViewModelBase
	{
		#region Private members

		/// <summary>
		/// Unit label for the time columns, kept separate from ValueUnit.
		/// </summary>
		private string dtUnit;
		private bool maxDisabled;
		private SavingParameterAdapter maxDt;
		private SavingParameterAdapter maxValue;
		private bool minDisabled;
		private SavingParameterAdapter minDt;
		private SavingParameterAdapter minValue;
		private string valueUnit;

		#endregion

		#region Public properties

		public string DtUnit
    {
      get { return dtUnit; }
      set
      {
        dtUnit = value;
        RaisePropertyChanged("DtUnit");
      }
    }

		/// <summary>
		/// When true, the cells for the upper limit's value and time get DisabledTemplate.
		/// </summary>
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

		/// <summary>
		/// When true, the cells for the lower limit's value and time get DisabledTemplate.
		/// </summary>
		public bool MinDisabled
    {
      get { return minDisabled; }
      set {
        minDisabled = value;
        RaisePropertyChanged("MinDisabled");
      }
    }

		public SavingParameterAdapter MinDt
    {
      get { return minDt; }
      set {
        minDt = value;
        RaisePropertyChanged("MinDt");
      }
    }

		public SavingParameterAdapter MinValue
    {
      get { return minValue; }
      set {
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

		#endregion
	}
}
