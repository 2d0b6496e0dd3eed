/*
 * Always returns the inputTemplate resource for any item, found from the container upward, or null
 * when the container is not a FrameworkElement.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.DataContents
{
    public class AnalogueInputSensorsContent : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (element != null)
            {
                return element.FindResource("inputTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
