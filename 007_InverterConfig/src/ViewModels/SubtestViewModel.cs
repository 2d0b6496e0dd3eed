/*
 * Holds one row of self-test results for display: preformatted text for the name, threshold and
 * actual values and the times, plus the status, with change notification on each property.
 */
using Business.Enums;
using InverterConfig.UI;

namespace InverterConfig.ViewModels
{
    public class SubtestViewModel : InverterConfigViewModelBase
    {
        #region Public Properties

        private string testName;
        public string TestName
        {
            get { return testName; }
            set
            {
                testName = value;
                RaisePropertyChanged("TestName");
            }
        }

        private TestStatus result;
        /// <summary>
        /// Setting Result also sets Passed and Failed so the view can bind to booleans. Any status
        /// other than Passed or Failure, such as InProgress, leaves both false. Passed and Failed
        /// notify before Result does.
        /// </summary>
        public TestStatus Result
        {
            get { return result; }
            set
            {
                result = value;

                Passed = (result == TestStatus.Passed);
                Failed = (result == TestStatus.Failure);

                RaisePropertyChanged("Result");
            }
        }

        /// <summary>
        /// Holds text already formatted by SelftestFormatter in SelfTestViewModel; no parsing or
        /// validation happens here.
        /// </summary>
        private string tresholdValue;
        public string TresholdValue
        {
            get { return tresholdValue; }
            set
            {
                tresholdValue = value;
                RaisePropertyChanged("TresholdValue");
            }
        }

        private string tresholdTime;
        public string TresholdTime
        {
            get { return tresholdTime; }
            set
            {
                tresholdTime = value;
                RaisePropertyChanged("TresholdTime");
            }
        }

        private string actualValue;
        public string ActualValue
        {
            get { return actualValue; }
            set
            {
                actualValue = value;
                RaisePropertyChanged("ActualValue");
            }
        }

        private string finishedTime;
        public string FinishedTime
        {
            get { return finishedTime; }
            set
            {
                finishedTime = value;
                RaisePropertyChanged("FinishedTime");
            }
        }

        /// <summary>
        /// Derived from Result in its setter; a direct set is not checked against Result.
        /// </summary>
        private bool passed;
        public bool Passed
        {
            get { return passed; }
            set
            {
                passed = value;
                RaisePropertyChanged("Passed");
            }
        }

        private bool failed;
        public bool Failed
        {
            get { return failed; }
            set
            {
                failed = value;
                RaisePropertyChanged("Failed");
            }
        }

        #endregion
    }
}
