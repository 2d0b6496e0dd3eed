/*
 * Wraps one Selftest and exposes its values as display strings, choosing unit and precision from
 * the TestList.TestNames entry for its test type. The constructor converts voltage values of the
 * min and max voltage tests before any property reads them. Value properties share
 * GetFormattedField, which falls back to the bare number for unknown types; the two time
 * properties multiply raw times by the entry's TimeFactor and pick three decimals for the
 * average-voltage test, two otherwise.
 */
namespace InverterConfig.Selftests
{
    using Business.Entities;
    using log4net;
    using System.Reflection;

    public class SelftestFormatter
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        Selftest selftest;

        public SelftestFormatter(Selftest test)
        {
            selftest = test;
            if (selftest.TestType == TestList.TestMinVoltageName || selftest.TestType == TestList.TestMaxVoltageName)
            {
                // Both the measured value and its limit are converted, so they stay on the same
                // scale in the report.
                selftest.ActualValue = Business.Managers.VoltageManager.ConvertPhaseToNeutralToPhaseToPhase(selftest.ActualValue, 1);
                selftest.ValueLimit = Business.Managers.VoltageManager.ConvertPhaseToNeutralToPhaseToPhase(selftest.ValueLimit, 1);
            }
        }

        public string UserFriendlyTestName
        {
            get
            {
                string testtype = selftest.TestType;
                // Unknown test types fall back to the raw type string, with a warning logged.
                if (TestList.TestNames.ContainsKey(testtype))
                    return TestList.TestNames[testtype].Name;
                Log.WarnFormat("{0} is not defined in TestNames.", testtype);
                return testtype;
            }
        }

        public string ActualValueFormatted
        {
            get
            {
                return GetFormattedField(selftest.ActualValue);
            }
        }

        public string ValueLimitFormatted
        {
            get
            {
                return GetFormattedField(selftest.ValueLimit);
            }
        }

        public string FinishedValueFormatted
        {
            get
            {
                return GetFormattedField(selftest.FinishedValue);
            }
        }

        public string TresholdTimeFormatted
        {
            get
            {
                string testtype = selftest.TestType;
                // Unlike the name and value properties there is no ContainsKey check, so an
                // unknown type throws KeyNotFoundException. Example: TimeLimit 600 with factor
                // 0.001 gives "0.600 s" plus one padding space.
                if (testtype == TestList.TestSpannungsMittelName)
                    return Business.Extensions.StringExtensions.SafeFormat("{0:0.000} {1, -2}", selftest.TimeLimit * TestList.TestNames[testtype].TimeFactor, TestList.TestNames[testtype].TimeUnit);
                return Business.Extensions.StringExtensions.SafeFormat("{0:0.00} {1, -2}", selftest.TimeLimit * TestList.TestNames[testtype].TimeFactor, TestList.TestNames[testtype].TimeUnit);
            }
        }

        public string FinishedTimeFormatted
        {
            get
            {
                string testtype = selftest.TestType;
                // Same scaling and precision rule as TresholdTimeFormatted, applied to
                // FinishedTime.
                if (testtype == TestList.TestSpannungsMittelName)
                    return Business.Extensions.StringExtensions.SafeFormat("{0:0.000} {1, -2}", selftest.FinishedTime * TestList.TestNames[testtype].TimeFactor, TestList.TestNames[testtype].TimeUnit);
                return Business.Extensions.StringExtensions.SafeFormat("{0:0.00} {1, -2}", selftest.FinishedTime * TestList.TestNames[testtype].TimeFactor, TestList.TestNames[testtype].TimeUnit);
            }
        }

        private string GetFormattedField(double value)
        {
            string testtype = selftest.TestType;
            if (TestList.TestNames.ContainsKey(testtype))
            {
                string measurementunit = TestList.TestNames[testtype].MeasurementUnit;
                // Volts get one decimal and hertz two; other units use default double formatting.
                // {1, -2} pads the unit to two characters, so 230.04 with unit V becomes "230.0 V
                // ".
                if (measurementunit == "V")
                    return Business.Extensions.StringExtensions.SafeFormat("{0:0.0} {1, -2}", value, measurementunit);
                if (measurementunit == "Hz")
                    return Business.Extensions.StringExtensions.SafeFormat("{0:0.00} {1, -2}", value, measurementunit);
                return Business.Extensions.StringExtensions.SafeFormat("{0} {1, -2}", value, measurementunit);
            }

            Log.WarnFormat("{0} is not defined in TestNames.", testtype);
            // Unknown types return the bare number with no unit.
            return value.ToString();
        }
    }
}
