/*
 * Chooses a cell template for monitoring grid rows: for a GridMonitoringLevel it finds the hosting
 * DataGridCell and shows DisabledTemplate when that side of the level is disabled.
 */
using System.Windows;
using System.Windows.Controls;
using InverterConfig.Helpers;

namespace InverterConfig.UI.GridMonitoring
{
	public class MonitoringCellTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Display indexes 0 and 1 are the lower-limit value and time columns; any other index is
		/// treated as the upper limit, so reordering columns changes which flag applies.
		/// </summary>
		private const int MIN_VALUES_COLUMN_INDEX = 0;
		private const int MIN_DTS_COLUMN_INDEX = 1;

		public DataTemplate EnabledTemplate { get; set; }

		public DataTemplate DisabledTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is GridMonitoringLevel)
			{
				var cell = container.TryFindParent<DataGridCell>();
				bool isMinLevelCell = cell.Column.DisplayIndex == MIN_VALUES_COLUMN_INDEX || cell.Column.DisplayIndex == MIN_DTS_COLUMN_INDEX;

				var gridMonitoringLevel = (GridMonitoringLevel)item;
				return ChooseTemplate(isMinLevelCell, gridMonitoringLevel);
			}
			// Items that are not levels get null, which leaves the default template in place.
			return null;
		}

		private DataTemplate ChooseTemplate(bool isMinLevelCell, GridMonitoringLevel i)
		{
			if (isMinLevelCell)
			{
				return (!i.MinDisabled) ? EnabledTemplate : DisabledTemplate;
			}
			return (!i.MaxDisabled) ? EnabledTemplate : DisabledTemplate;
		}
	}
}
