/*
 * A static registry mapping test-type keys to display properties: localized name, measurement
 * unit, time unit, and a TimeFactor that scales raw times into that unit. The static constructor
 * fills it on first use. Reload rebuilds it as a new dictionary, so Name values are read again
 * from the resources.
 */
namespace InverterConfig.Selftests
{
    using System.Collections.Generic;

    public static class TestList
    {
        /// <summary>
        /// These keys are compared case-sensitively against Selftest.TestType, both by dictionary
        /// lookup and by the == checks in the formatter.
        /// </summary>
        public static string TestMinVoltageName = "minVoltage";
        public static string TestMaxVoltageName = "maxVoltage";
        public static string TestMinFrequencyName = "minFrequency";
        public static string TestMaxFrequencyName = "maxFrequency";
        public static string TestSpannungsMittelName = "SpannungsMittel";

        /// <summary>
        /// Reload replaces the instance, so code holding the old reference keeps seeing the earlier
        /// entries.
        /// </summary>
        public static Dictionary<string, TestProperties> TestNames;


        static TestList()
        {
            InitTestList();
        }

        public static void Reload()
        {
            InitTestList();
        }

        private static void InitTestList()
        {
            // A fresh dictionary each time keeps repeated Reload calls from failing on duplicate
            // keys in Add.
            TestNames = new Dictionary<string, TestProperties>();
            TestNames.Add(TestMinVoltageName, new TestProperties
            {
                Name = Resources.SelftestWindow.MinVoltage,
                MeasurementUnit = "V",
                TimeUnit = "ms",
                TimeFactor = 1
            });
            TestNames.Add(TestMaxVoltageName, new TestProperties
            {
                Name = Resources.SelftestWindow.MaxVoltage,
                MeasurementUnit = "V",
                TimeUnit = "ms",
                TimeFactor = 1
            });
            TestNames.Add(TestMinFrequencyName, new TestProperties
            {
                Name = Resources.SelftestWindow.MinFrequency,
                MeasurementUnit = "Hz",
                TimeUnit = "ms",
                TimeFactor = 1
            });
            TestNames.Add(TestMaxFrequencyName, new TestProperties
            {
                Name = Resources.SelftestWindow.MaxFrequency,
                MeasurementUnit = "Hz",
                TimeUnit = "ms",
                TimeFactor = 1
            });
            // This test's times are scaled by 0.001 and shown in seconds, so 1500 becomes 1.5 s;
            // every other test keeps milliseconds with factor 1.
            TestNames.Add(TestSpannungsMittelName, new TestProperties
            {
                Name = Resources.SelftestWindow.AverageVoltage,
                MeasurementUnit = "V",
                TimeUnit = "s",
                TimeFactor = 0.001
            });
        }
    }

    /// <summary>
    /// TimeFactor multiplies a raw time to express it in TimeUnit; MeasurementUnit picks the value
    /// precision in the formatter.
    /// </summary>
    public class TestProperties
    {
        public string Name { get; set; }
        public string MeasurementUnit { get; set; }
        public string TimeUnit { get; set; }
        public double TimeFactor { get; set; }
    }

}    ;
