/*
 * Turns a self-test status into localized tooltip text for the running, passed and failed states.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Business.Enums;

    /// <summary>
    /// Converts a Teststatus-Enum into a string for the ToolTip
    /// </summary>
    [ValueConversion(typeof(TestStatus), typeof(string))]
    public class TestStatusToStringConverter : ConverterBase, IValueConverter
    {
        public TestStatusToStringConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a TestStatus value; null throws here.
            var testState = (TestStatus)value;

            string tooltip = null;

            switch (testState)
            {
                case TestStatus.Processing:
                    tooltip = Resources.SelftestWindow.Running;
                    break;
                case TestStatus.Pass:
                    tooltip = Resources.SelftestWindow.Passed;
                    break;
                case TestStatus.Fail:
                    tooltip = Resources.SelftestWindow.Failed;
                    break;
            }

            // Statuses other than Processing, Pass and Fail leave the tooltip null, so the binding
            // receives null.
            return tooltip;
        }

        /// <summary>
        /// Basically not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing tells the binding engine to leave the source unchanged, so edits
            // on the tooltip side never write back.
            return Binding.DoNothing;
        }
    }
}
