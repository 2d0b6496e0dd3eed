/*
 * Holds the data of one error event for display: a timestamp, a code, a text and a type, plus a
 * state and two numeric values. The first four setters store the value and then raise change
 * notification under the property's own name, even when the value is unchanged.
 */
#region

using System;
using Business;
using Business.Constants;
using InverterConfig.Resources;
using ef = ALTEVEL.ImportExport.ErrorForm;

#endregion

namespace InverterConfig.ViewModels
{
    public class ErrorEventViewModel : MelriTroViewModelBase
    {
        private DateTime timestamp;
        private string errorCode;
        private string errorText;
        private string errorType;
        private string state;
        private int shortValue;
        private long longValue;

        public DateTime Timestamp
        {
            get { return timestamp; }
            set
            {
                timestamp = value;
                RaisePropertyChanged("Timestamp");
            }
        }

        public string ErrorCode
        {
            get { return errorCode; }
            set
            {
                errorCode = value;
                RaisePropertyChanged("ErrorCode");
            }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        public string ErrorType
        {
            get { return errorType; }
            set
            {
                errorType = value;
                RaisePropertyChanged("ErrorType");
            }
        }

        /// <summary>
        /// State, ShortValue and LongValue raise no change notification, so a view bound to them
        /// shows a new value only when it reads the property again.
        /// </summary>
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

        public long LongValue
        {
            get { return longValue; }
            set { longValue = value; }
        }
    }
}
