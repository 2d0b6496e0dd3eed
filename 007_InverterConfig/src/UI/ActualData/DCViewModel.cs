/*
 * Supplies the DC tab with two read-only adapters, DC voltage and DC current. It registers them in
 * ControlsList and sizes one shared column from the larger of their values. A language change
 * re-reads the tab name and passes the culture to ControlsList.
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

namespace InverterConfig.UI.ActualData
{
	public class DCViewModel : ActualDataViewModelBase
	{
		#region Fields

		private int columnMinWidth;

		/// <summary>
		/// Both fields are typed as ReadingParameterAdapter, so the view binds against the base
		/// type whatever the concrete adapter is.
		/// </summary>
		private readonly ReadingParameterAdapter dcVoltage = new DCVoltageParameterAdapter(1104);
		private readonly ReadingParameterAdapter dcCurrent = new ActualCurrentParameterAdapter(1105);

		#endregion

		#region Constructor

		public DCViewModel(Connection connection) : base(connection)
		{
			Name = Resources.MainWindow.ActualInverterValuesEnumDC;
		}

		#endregion

		#region Properties

		public int ColumnMinWidth
		{
			get { return columnMinWidth; }
			set
			{
				columnMinWidth = value;
				RaisePropertyChanged("ColumnMinWidth");
			}
		}

		#region IParameterAdapters

		public ReadingParameterAdapter DCVoltage
		{
			get { return dcVoltage; }
		}

		public ReadingParameterAdapter DCCurrent
		{
			get { return dcCurrent; }
		}

		#endregion
		
		#endregion

		#region Methods

		public override void UpdateLanguageSettings()
		{
			base.UpdateLanguageSettings();
			Name = Resources.MainWindow.ActualInverterValuesEnumDC;
			if (ControlsList != null)
			{
				ControlsList.ChangeLanguage(CultureLanguage);
			}
		}

		protected override void ReadFillSpecific()
		{
			ControlsList.Add(DCVoltage);
			ControlsList.Add(DCCurrent);
		}

		protected override void InitializeColumnWidth()
		{
		    Log.Info("InitializeColumnWidth ActualDCViewModel entered");
			var currents = new[]
			{
				DCCurrent.ControlValue,
				DCVoltage.ControlValue,
			};

			// Voltage and current share one column, so the larger value with no decimals sets its
			// width. For example, 650.7 is measured as "651" at size 11; the width is rounded and
			// 17 is added.
			var widestValue = currents.Max().ToString("N0");
			var generatedText = new FormattedText(widestValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
			var textWidth = generatedText.Width;
			ColumnMinWidth = Convert.ToInt32(textWidth) + 17;
            Log.Info("InitializeColumnWidth ActualDCViewModel exited");
		}

		#endregion
	}
}
