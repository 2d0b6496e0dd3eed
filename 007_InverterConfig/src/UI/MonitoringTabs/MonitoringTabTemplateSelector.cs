/*
 * Picks the view for a monitoring tab from the runtime type of its view model, returning one of
 * ten templates supplied through the public properties, one per tab type.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.MonitoringTabs
{
    public class MonitoringTabTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FeedInConditionsTemplate { get; set; }
        public DataTemplate PowerRampTemplate { get; set; }
        public DataTemplate ActualVoltageMonitoringTemplate { get; set; }
        public DataTemplate ActualFrequencyMonitoringTemplate { get; set; }
        public DataTemplate AverageVoltageMonitoringTemplate { get; set; }
        public DataTemplate PhaseToPhaseMonitoringTemplate { get; set; }
        public DataTemplate FaultRideThroughTemplate { get; set; }
        public DataTemplate PowerReductionAtOverFrequencyTemplate { get; set; }
        public DataTemplate ROCOFMonitoringTemplate { get; set; }
        public DataTemplate ReactivePowerMonitoringTemplate { get; set; }

        /// <summary>
        /// Each type test returns the matching property, so a template left unset yields null for
        /// that tab. The tests run in order and the first match wins, which matters only if one
        /// tested type derives from another.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is FeedInConditionsViewModel)
                return FeedInConditionsTemplate;

            if (item is PowerRampViewModel)
                return PowerRampTemplate;

            if (item is ActualVoltageViewModel)
                return ActualVoltageMonitoringTemplate;

            if (item is ActualFrequencyViewModel)
                return ActualFrequencyMonitoringTemplate;

            if (item is AverageVoltageViewModel)
                return AverageVoltageMonitoringTemplate;

            if (item is PhaseToPhaseViewModel)
                return PhaseToPhaseMonitoringTemplate;

            if (item is FaultRideThroughViewModel)
                return FaultRideThroughTemplate;

            if (item is PowerReductionViewModel)
                return PowerReductionAtOverFrequencyTemplate;
            
            if (item is RocofMonitoringViewModel)
                return ROCOFMonitoringTemplate;
            
            if (item is ReactivePowerViewModel)
                return ReactivePowerMonitoringTemplate;

            // Any other item, including null, gets no template from this selector, and WPF then
            // falls back to its default presentation of the item.
            return null;
        }
    }
}
