/*
 * Selects a row template for inverter scan records according to their compatibility.
 */
using System.Windows;
using System.Windows.Controls;
using Business.InverterScan;
using Business.DeviceCapabilities;

namespace InverterConfig.UI.Connect
{
    public class CompatibilityTemplateSelector:DataTemplateSelector
    {
        public DataTemplate CompatibleTemplate { get; set; }

        public DataTemplate NotCompatibleTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var row = item as InverterScanRecord;
            if (row != null)
            {
                switch (row.Compatibility)
                {
                    case DeviceCompatibility.NOT_COMPATIBLE:
                        return this.NotCompatibleTemplate;

                    case DeviceCompatibility.COMPATIBLE:
                        return this.CompatibleTemplate;                        

                }
            }
            // Items that are not scan records, and compatibility values not handled above, fall
            // back to the not-compatible template.
            return this.NotCompatibleTemplate;

        }

    }
}
