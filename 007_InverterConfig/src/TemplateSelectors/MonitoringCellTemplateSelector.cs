/*
 * Chooses the cell template for Min and Max columns of a monitoring grid. It finds the
 * DataGridCell hosting the item and uses the column's display position to decide whether the cell
 * is a Min or a Max cell. It then returns DisabledTemplate or EnabledTemplate from that level's
 * MinDisabled or MaxDisabled flag.
 */
using System.Windows;
using System.Windows.Controls;
using InverterConfig.Helpers;
using InverterConfig.ViewModels.MonitoringTabs;

namespace InverterConfig.TemplateSelectors
{
    /// <summary>
    ///   Provides enabled or disabled DataTemplate for Min/Max parameters depending on MinDisabled or MaxDisabled of GridMonitoringLevel
    /// </summary>
    public class MonitoringCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EnabledTemplate { get; set; }
        public DataTemplate DisabledTemplate { get; set; }

        /// <summary>
        /// Display positions 0 and 1 count as Min columns; every other display position is treated
        /// as a Max column.
        /// </summary>
        private const int MIN_VALUES_COLUMN_INDEX = 0;
        private const int MIN_DTS_COLUMN_INDEX = 1;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is GridMonitoringLevel)
            {
                // TreeHelper walks up from the container to the DataGridCell hosting it, so the
                // column can be read from the cell.
                var cell = TreeHelper.TryFindParent<DataGridCell>(container);
                // DisplayIndex is the visible position, so if the user reorders columns a cell's
                // Min or Max role follows its new position.
                bool isMinLevelCell = cell.Column.DisplayIndex == MIN_VALUES_COLUMN_INDEX || cell.Column.DisplayIndex == MIN_DTS_COLUMN_INDEX;

                var monitoringLevel = ((GridMonitoringLevel)item);
                return ChooseTemplate(isMinLevelCell, monitoringLevel);
                
            }
            // Items that are not monitoring levels get null, so WPF falls back to its default
            // template handling.
            return null;
        }

        private DataTemplate ChooseTemplate(bool isMinLevelCell, GridMonitoringLevel monitoringLevel)
        {
            if (isMinLevelCell)
            {
                return monitoringLevel.MinDisabled ? DisabledTemplate : EnabledTemplate;
            }
            else
            {
                return monitoringLevel.MaxDisabled ? DisabledTemplate : EnabledTemplate;
            }
        }
    }
}
