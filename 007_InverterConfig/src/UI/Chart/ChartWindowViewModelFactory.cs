/*
 * Builds ChartWindowViewModel instances for three kinds of chart arguments. Each builder maps the
 * argument's points to GraphPoints and takes the axis titles and window title from
 * ReactivePowerSettingsWindow strings. The two cos phi builders plot RatedValue against Phi from
 * ExtendedYPoints and show leading and lagging labels. The grid-voltage builder plots RatedVoltage
 * against the ControlValue read from each point's parameter adapter, without those labels. The
 * compiler picks the builder from the argument's static type.
 */
using System.Linq;
using Business.ParameterAdapters;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.UI.ReactivePower;
using InverterConfig.UI.ReactivePower.OperatingModes;

namespace InverterConfig.UI.Chart
{
    public class ChartWindowViewModelFactory
    {
        #region create chart-window-view-models

        public ChartWindowViewModel CreateChartWindowViewModel(CosPhiOverPChartArguments ca)
        {
            return new ChartWindowViewModel(
                new ChartWindowViewModelArguments
                    {
                        Points = ca.ExtendedYPoints.Select(p => new GraphPoint {Argument = p.RatedValue, Value = p.Phi}).ToList(),
                        XAxisTitle = ReactivePowerSettingsWindow.RatedPowerField,
                        YAxisTitle = ReactivePowerSettingsWindow.PhiLabel,
                        ShowLeadingAndLaggingLabels = true,
                        WindowTitle = ReactivePowerSettingsWindow.CharacteristicCurveWindowTitle,
                    }
                );
        }

        /// <summary>
        /// Builds the same view model type as the overload above but returns it as object, so
        /// callers must cast to reach its members.
        /// </summary>
        public object CreateChartWindowViewModel(CosPhiOverVoltageChartArguments ca)
        {
            return new ChartWindowViewModel(
               new ChartWindowViewModelArguments
                    {
                        Points = ca.ExtendedYPoints.Select(p => new GraphPoint { Argument = p.RatedValue, Value = p.Phi }).ToList(),
                        XAxisTitle = ReactivePowerSettingsWindow.RatedVoltageField,
                        YAxisTitle = ReactivePowerSettingsWindow.PhiLabel,
                        ShowLeadingAndLaggingLabels = true,
                        WindowTitle = ReactivePowerSettingsWindow.CharacteristicCurveWindowTitle,
                    });
        }

        internal object CreateChartWindowViewModel(QOverGridVoltageChartArguments ca)
        {
            return new ChartWindowViewModel(
                new ChartWindowViewModelArguments
                {
                    Points = ca.YPoints.Select(p => new GraphPoint { Argument = p.RatedVoltage, Value = ((ReadingParameterAdapter)p.ParameterAdapter).ControlValue }).ToList(),
                    XAxisTitle = ReactivePowerSettingsWindow.XAxisTitle,
                    YAxisTitle = ReactivePowerSettingsWindow.YAxisTitle,
                    ShowLeadingAndLaggingLabels = false,
                    WindowTitle = ReactivePowerSettingsWindow.LinearInterpolation,
                });
        }

        #endregion


    }
}
