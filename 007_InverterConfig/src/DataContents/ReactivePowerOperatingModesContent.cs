/*
 * Chooses the WPF data template for a reactive power operating mode: the bound item is cast to an
 * integer code, mapped to a resource key, and that key is resolved from the container through its
 * resource lookup chain.
 */
namespace InverterConfig.DataContents
{
    #region Using

    using System.Windows;
    using System.Windows.Controls;

    #endregion Using

    public class ReactivePowerOperatingModesContent : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item or container skips the lookup and returns null.
            if (item != null
                && container != null)
            {
                // Hard cast: the item must be a boxed int, so a boxed enum or long throws
                // InvalidCastException.
                var reactivePowerOperatingMode = (int)item;
                var frameworkElement = container as FrameworkElement;

                // Cases are listed out of numeric order; codes 0 through 10 each map to one key,
                // and any other code falls through to null.
                switch (reactivePowerOperatingMode)
                {
                    case 1:
                        // FindResource throws if the key cannot be found; the as-cast yields null
                        // when the resource is not a DataTemplate.
                        return frameworkElement.FindResource("staticCosPhiTemplate") as DataTemplate;
                    case 2:
                        return frameworkElement.FindResource("variableCosPhiTemplate") as DataTemplate;
                    case 3:
                        return frameworkElement.FindResource("powerCharacteristicTemplate") as DataTemplate;
                    case 4:
                        return frameworkElement.FindResource("voltageCharacteristicTemplate") as DataTemplate;
                    case 0:
                        return frameworkElement.FindResource("noReactivePowerTemplate") as DataTemplate;
                    case 6:
                        return frameworkElement.FindResource("staticQTemplate") as DataTemplate;
                    case 10:
                        return frameworkElement.FindResource("staticQWithReducedActivePowerTemplate") as DataTemplate;
                    case 5:
                        return frameworkElement.FindResource("variableQTemplate") as DataTemplate;
                    case 9:
                        return frameworkElement.FindResource("variableQWithReducedActivePowerTemplate") as DataTemplate;
                    case 7:
                        return frameworkElement.FindResource("reactivePowerCharacteristicLockTemplate") as DataTemplate;
                    case 8:
                        return frameworkElement.FindResource("powerCharacteristicLockTemplate") as DataTemplate;
                }
            }

            // Reached for null input or an unmapped code.
            return null;
        }
    }
}
