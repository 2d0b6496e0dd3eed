/*
 * Supplies the grid-management tab with a power-reduction percentage and a phase-shift set point.
 * They are registered in ControlsList and sized into one shared column. The phase-shift adapter is
 * created lazily on the first ReadFillSpecific call and announced through PropertyChanged, so the
 * view's binding picks it up only from then on.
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
	public class GridManagementViewModel : ActualDataViewModelBase
	{
		#region Fields

		/// <summary>
		/// Must be a constant because the currentPowerReduction field initializer uses it, and an
		/// instance field initializer cannot reference instance members.
		/// </summary>
		private const Double currentPowerReductionDecimalFactor = 0.1;

		
		private int sensorsColumnMinWidth;

		private int sensorsInteriorColumnMinWidth;

		/// <summary>
		/// Null until ReadFillSpecific first runs, which is why it is not readonly.
		/// </summary>
		private DegreeParameterAdapter currentPhaseShiftSetPoint;
		private readonly PercentCustomParameterAdapter currentPowerReduction = new PercentCustomParameterAdapter(1162, currentPowerReductionDecimalFactor);

		#endregion

		#region Constructor

		public GridManagementViewModel(Connection connection) : base(connection)
		{
			Name = Resources.MainWindow.ActualInverterValuesEnumGridManagement;
		}

		#endregion

		#region Properties

		public int ColumnMinWidth
		{
			get { return sensorsColumnMinWidth; }
			set
			{
				sensorsColumnMinWidth = value;
				RaisePropertyChanged("ColumnMinWidth");
			}
		}

		public int InteriorColumnMinWidth
		{
			get { return sensorsInteriorColumnMinWidth; }
			set
			{
				sensorsInteriorColumnMinWidth = value;
				RaisePropertyChanged("InteriorColumnMinWidth");
			}
		}

		#region IParameterAdapters

		public PercentCustomParameterAdapter CurrentPowerReduction
		{
			get { return currentPowerReduction; }
		}

		public DegreeParameterAdapter CurrentPhaseShiftSetPoint
		{
			get { return currentPhaseShiftSetPoint; }
		}

		#endregion
		#endregion

		#region Methods

		public override void UpdateLanguageSettings()
		{
			base.UpdateLanguageSettings();
			Name = Resources.MainWindow.ActualInverterValuesEnumGridManagement;
			if (ControlsList != null)
			{
				ControlsList.ChangeLanguage(CultureLanguage);
			}
		}

		protected override void ReadFillSpecific()
		{
			// Created once; later fills add the same instance to ControlsList again.
			if (currentPhaseShiftSetPoint == null)
			{
				currentPhaseShiftSetPoint = new DegreeParameterAdapter(1167);
				RaisePropertyChanged("CurrentPhaseShiftSetPoint");
			}
			ControlsList.Add(CurrentPhaseShiftSetPoint);
			ControlsList.Add(CurrentPowerReduction);
		}

		protected override void InitializeColumnWidth()
		{
			// Until the phase-shift adapter exists, reading its ControlValue throws
			// NullReferenceException; the catch logs it and leaves the width unchanged.
			try
			{
				var currents = new[]
				{
					CurrentPowerReduction.ControlValue,
					CurrentPhaseShiftSetPoint.ControlValue,
				};

				// Both values share the column and are measured with no decimals, so 12.7 is
				// measured as "13".
				var widestValue = currents.Max().ToString("N0");
				var generatedText = new FormattedText(widestValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
				var textWidth = generatedText.Width;
				ColumnMinWidth = Convert.ToInt32(textWidth) + 17;
			}
			catch (NullReferenceException nullReferenceException)
			{
				Log.Warn("Unable to calculate widths because controls are not initialized", nullReferenceException);
			}
		}

		#endregion
	}
}
