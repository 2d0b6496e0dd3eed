/*
 * Supplies the production tab with adapters for daily energy, daily sun energy, total energy and
 * operating hours. It registers them in ControlsList and sizes one shared column from their
 * values. The sun-energy adapter's scaling unit comes from the unit system chosen in the saved
 * settings. It is set at construction and set again whenever RefreshSystemOfUnits runs.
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
using Business.Managers;
using InverterConfig.Resources;
using InverterConfig.Helpers;

namespace InverterConfig.UI.ActualData
{
	public class ProductionViewModel : ActualDataViewModelBase
	{
		#region Fields

		/// <summary>
		/// Set as the sun-energy adapter's NullValue in ReadFillSpecific.
		/// </summary>
		private const double NoSunEnergySensorAttachedValue = 0f;

		private int columnMinWidth;

		private readonly EnergyParameterAdapter dailyEnergy = new EnergyParameterAdapter(1150, 0);
		/// <summary>
		/// UnitSystems is indexed by the saved SystemOfUnits setting; the unit taken here holds
		/// until RefreshSystemOfUnits replaces it.
		/// </summary>
		private readonly SunEnergyParameterAdapter dailySunEnergy = new SunEnergyParameterAdapter(1156, MeasurementUnitsManager.UnitSystems[Properties.Settings.Default.SystemOfUnits].DailySunEnergyUnit);
		private readonly TimeHoursParameterAdapter operatingHours = new TimeHoursParameterAdapter(1152, 0);
		private readonly EnergyParameterAdapter totalEnergy = new EnergyParameterAdapter(1151);

		#endregion

		#region Constructor

		public ProductionViewModel(Connection connection)
			: base(connection)
		{
			Name = Resources.MainWindow.ActualInverterValuesEnumProduction;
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

		public EnergyParameterAdapter DailyEnergy
		{
			get { return dailyEnergy; }
		}

		public SunEnergyParameterAdapter DailySunEnergy
		{
			get { return dailySunEnergy; }
		}

		public TimeHoursParameterAdapter OperatingHours
		{
			get { return operatingHours; }
		}

		public EnergyParameterAdapter TotalEnergy
		{
			get { return totalEnergy; }
		}

		#endregion

		#endregion

		#region Methods

		public override void RefreshSystemOfUnits()
		{
			// Only the sun-energy adapter depends on the unit system here, and the base method is
			// not called.
			DailySunEnergy.ScalingUnit = MeasurementUnitsManager.UnitSystems[Properties.Settings.Default.SystemOfUnits].DailySunEnergyUnit;
		}

		public override void UpdateLanguageSettings()
		{
			base.UpdateLanguageSettings();
			Name = Resources.MainWindow.ActualInverterValuesEnumProduction;
			if (ControlsList != null)
			{
				ControlsList.ChangeLanguage(CultureLanguage);
			}
		}

		protected override void ReadFillSpecific()
		{
			ControlsList.Add(DailyEnergy);

			// Set before the adapter is added. AllowVisibleNullValue is false here, the opposite
			// of the AC tab's current adapters.
			DailySunEnergy.NullValue = NoSunEnergySensorAttachedValue;
			DailySunEnergy.AllowVisibleNullValue = false;
			ControlsList.Add(DailySunEnergy);

			ControlsList.Add(TotalEnergy);
			ControlsList.Add(OperatingHours);
		}

		protected override void InitializeColumnWidth()
		{
			// Sun energy uses ScaledValue rather than ControlValue, so the width follows the value
			// in the selected unit.
			var currents = new[] {
				DailyEnergy.ControlValue,
				DailySunEnergy.ScaledValue,
				TotalEnergy.ControlValue,
                OperatingHours.ControlValue
            };

			// All four use two decimals. A largest value of 12345.6 formats as "12,345.60" in an
			// English culture before it is measured; the rounded width plus 17 is the minimum.
			var widestValue = currents.Max().ToString("N2");
			var generatedText = new FormattedText(widestValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
			var textWidth = generatedText.Width;
			ColumnMinWidth = Convert.ToInt32(textWidth) + 17;
		}

		#endregion
	}
}
