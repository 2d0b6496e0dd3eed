/*
 * Supplies the AC tab of the actual-data screen with ten read-only parameter adapters: one for
 * power, and three each for voltage, frequency and current. They are exposed as properties for
 * binding. ReadFillSpecific and InitializeColumnWidth override hooks of ActualDataViewModelBase:
 * the first registers the adapters in ControlsList, the second sets three column widths. A
 * language change re-reads the tab name and passes the culture to ControlsList. Each column width
 * is measured from the largest value it will show, formatted with that column's decimal places and
 * rendered in the default typeface at size 11.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Business;
using Business.Constants;
using Business.Entities;
using Business.ParameterAdapters;
using InverterConfig.Resources;
using InverterConfig.Helpers;

namespace InverterConfig.UI.ActualData
{
	public class ACViewModel : ActualDataViewModelBase
	{
		#region Fields

		/// <summary>
		/// Minimum column widths the view binds to; each setter raises PropertyChanged so the
		/// columns resize once InitializeColumnWidth has measured the values.
		/// </summary>
		private int currentColumnMinWidth;

		private int frequencyColumnMinWidth;

		private int voltageColumnMinWidth;

		/// <summary>
		/// The adapters are created once per view model and never replaced, so bindings to the
		/// properties below keep pointing at the same objects across reads.
		/// </summary>
		private readonly PowerParameterAdapter power = new PowerParameterAdapter(1106);
		private readonly ActualVoltageParameterAdapter voltageL1 = new ActualVoltageParameterAdapter(1121, 0);
		private readonly ActualVoltageParameterAdapter voltageL2 = new ActualVoltageParameterAdapter(1121, 1);
		private readonly ActualVoltageParameterAdapter voltageL3 = new ActualVoltageParameterAdapter(1121, 2);
		private readonly ActualFrequencyParameterAdapter frequencyL1 = new ActualFrequencyParameterAdapter(1122, 0);
		private readonly ActualFrequencyParameterAdapter frequencyL2 = new ActualFrequencyParameterAdapter(1122, 1);
		private readonly ActualFrequencyParameterAdapter frequencyL3 = new ActualFrequencyParameterAdapter(1122, 2);
		private readonly ActualCurrentParameterAdapter currentL1 = new ActualCurrentParameterAdapter(1124, 1);
		private readonly ActualCurrentParameterAdapter currentL2 = new ActualCurrentParameterAdapter(1124, 2);
		private readonly ActualCurrentParameterAdapter currentL3 = new ActualCurrentParameterAdapter(1124, 3);

		#endregion

		#region Constructor

		public ACViewModel(Connection connection)
			: base(connection)
		{
			// Only the three current adapters are allowed to show their null value; the voltage,
			// frequency and power adapters keep their default.
			CurrentL1.AllowVisibleNullValue = true;
			CurrentL2.AllowVisibleNullValue = true;
			CurrentL3.AllowVisibleNullValue = true;

			Name = Resources.MainWindow.ActualInverterValuesEnumAC;
		}

		#endregion

		#region Properties

		public int CurrentColumnMinWidth
		{
			get { return currentColumnMinWidth; }
			set
			{
				currentColumnMinWidth = value;
				RaisePropertyChanged("CurrentColumnMinWidth");
			}
		}

		public int FrequencyColumnMinWidth
		{
			get { return frequencyColumnMinWidth; }
			set
			{
				frequencyColumnMinWidth = value;
				RaisePropertyChanged("FrequencyColumnMinWidth");
			}
		}

		public int VoltageColumnMinWidth
		{
			get { return voltageColumnMinWidth; }
			set
			{
				voltageColumnMinWidth = value;
				RaisePropertyChanged("VoltageColumnMinWidth");
			}
		}

		#region IParameterAdapters

		public PowerParameterAdapter Power
		{
			get { return power; }
		}

		public ActualVoltageParameterAdapter VoltageL1
		{
			get { return voltageL1; }
		}

		public ActualVoltageParameterAdapter VoltageL2
		{
			get { return voltageL2; }
		}

		public ActualVoltageParameterAdapter VoltageL3
		{
			get { return voltageL3; }
		}

		public ActualFrequencyParameterAdapter FrequencyL1
		{
			get { return frequencyL1; }
		}

		public ActualFrequencyParameterAdapter FrequencyL2
		{
			get { return frequencyL2; }
		}

		public ActualFrequencyParameterAdapter FrequencyL3
		{
			get { return frequencyL3; }
		}

		public ActualCurrentParameterAdapter CurrentL1
		{
			get { return currentL1; }
		}

		public ActualCurrentParameterAdapter CurrentL2
		{
			get { return currentL2; }
		}

		public ActualCurrentParameterAdapter CurrentL3
		{
			get { return currentL3; }
		}

		#endregion
		#endregion

		#region Methods

		public override void UpdateLanguageSettings()
		{
			base.UpdateLanguageSettings();
			// The name is read again from the resources because the constructor read it under the
			// previous language.
			Name = Resources.MainWindow.ActualInverterValuesEnumAC;
			if (ControlsList != null)
			{
				ControlsList.ChangeLanguage(CultureLanguage);
			}
		}

		protected override void ReadFillSpecific()
		{
			// An adapter left out of this list is not passed to ControlsList.ChangeLanguage on a
			// language change.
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
		}

		protected override void InitializeColumnWidth()
		{
			// The three widths are computed independently and write separate properties, so their
			// order does not matter.
			InitializeVoltageColumnWidth();
			InitializeFrequenciesColumnWidth();
			InitializeCurrentColumnWidth();
		}

		private void InitializeVoltageColumnWidth()
		{
			// The voltage column also holds the power value, so power takes part in choosing this
			// width.
			var voltages = new[]
			{
				Power.ControlValue,
				VoltageL1.ControlValue,
				VoltageL2.ControlValue,
				VoltageL3.ControlValue,
			};

			// Example: values 5000.4, 231.2, 230.8 and 229.9 give a maximum of 5000.4, formatted
			// with no decimals as "5,000" in an English culture. The measured width is rounded to
			// an integer and 17 is added to give the minimum width.
			var widestValue = voltages.Max().ToString("N0");
			var generatedText = new FormattedText(widestValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
			var textWidth = generatedText.Width;
			VoltageColumnMinWidth = Convert.ToInt32(textWidth) + 17;
		}

		private void InitializeFrequenciesColumnWidth()
		{
			var frequencies = new[]
			{
				FrequencyL1.ControlValue,
				FrequencyL2.ControlValue,
				FrequencyL3.ControlValue,
			};

			// Two decimals, so 50.02 is measured as "50.02" rather than "50".
			var widestValue = frequencies.Max().ToString("N2");
			var generatedText = new FormattedText(widestValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
			var textWidth = generatedText.Width;
			FrequencyColumnMinWidth = Convert.ToInt32(textWidth) + 17;
		}

		private void InitializeCurrentColumnWidth()
		{
			var currents = new[]
			{
				CurrentL1.ControlValue,
				CurrentL2.ControlValue,
				CurrentL3.ControlValue,
			};

			// One decimal, so a largest current of 12.34 is measured as "12.3".
			var widestValue = currents.Max().ToString("N1");
			var generatedText = new FormattedText(widestValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
			var textWidth = generatedText.Width;
			CurrentColumnMinWidth = Convert.ToInt32(textWidth) + 17;
		}

		#endregion
	}
}
