/*
 * Chooses a WPF data template from an integer item: 0 to 4 map to the ACTemplate, DCTemplate,
 * sensors, production and grid management template resources, which are looked up from the
 * container.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.DataContents
{
    public class ActualInverterDataContent : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null && container != null)
            {
                // Unboxing needs a boxed int, so any other item type throws InvalidCastException.
                int routeExist = (int)item;
                var element = container as FrameworkElement;
                switch (routeExist)
                {
                    case 0:
                        return element.FindResource("ACTemplate") as DataTemplate;
                    case 1:
                        return element.FindResource("DCTemplate") as DataTemplate;
					case 2:
                        return element.FindResource("sensorsTemplate") as DataTemplate;
					case 3:
                        return element.FindResource("productionTemplate") as DataTemplate;
					case 4:
                        return element.FindResource("gridManagementTemplate") as DataTemplate;
                }
            }
            // A null item, a null container or an index outside 0 to 4 yields no template.
            return null;
        }

    }
}
