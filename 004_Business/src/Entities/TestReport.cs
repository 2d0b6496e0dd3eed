/*
 * One report row as preformatted strings, passed in property order to SaveReportFile's row
 * template.
 */
namespace Business.Entities
{
    public class TestReport
    {
        public string TestName { get; set; }
        public string TresholdValue { get; set; }
        public string FinishedValue { get; set; }
        public string TresholdTime { get; set; }
        public string FinishedTime { get; set; }
        public string Status { get; set; }
    }
}
