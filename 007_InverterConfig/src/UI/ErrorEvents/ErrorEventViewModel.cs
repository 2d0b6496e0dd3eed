/*
 * Holds one error memory entry for display in the error event grid and for report export.
 * Timestamp, ErrorCode, ErrorText and ErrorType raise change notifications. State, ShortValue and
 * LongValue are plain properties, so changes made to them after binding do not reach the view.
 */
using System;

namespace InverterConfig.UI.ErrorEvents
{
    public class ErrorEventViewModel : InverterConfigViewModelBase
    {
        private DateTime timestamp;
        private string errorCode;
        private string errorText;
        private string errorType;
        private string state;
        private int shortValue;
        private Int64 longValue;

        public DateTime Timestamp
        {
            get { return timestamp; }
            set
            {
                timestamp = value;
                RaisePropertyChanged(() => Timestamp);
            }
        }
        /// <summary>
        /// Holds the code as text. The window view model writes it as six hex digits and parses it
        /// back to check it against the blacklist.
        /// </summary>
        public string ErrorCode
        {
            get { return errorCode; }
            set
            {
                errorCode = value;
                RaisePropertyChanged(() => ErrorCode);
            }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged(() => ErrorText);
            }
        }

        public string ErrorType
        {
            get { return errorType; }
            set
            {
                errorType = value;
                RaisePropertyChanged(() => ErrorType);
            }
        }
        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public int ShortValue
        {
            get { return shortValue; }
            set { shortValue = value; }
        }

        public Int64 LongValue
        {
            get { return longValue; }
            set { longValue = value; }
        }
    }
}
