/*
 * Subclass of ErrorEventWindowViewModel that passes null to the base constructor and then seeds
 * ErrorEvents with ten fixed entries. Every entry is Critical, in state Init, with ShortValue 4
 * and LongValue 814, and entries differ only in code and text. Codes and texts recur in different
 * pairings, so A0019 appears with three different texts and twice with the same one. Each
 * Timestamp reads DateTime.Now separately during construction, so the times may differ slightly
 * between entries.
 */
namespace InverterConfig.ViewModelMocks
{
    using System;
    using UI.ErrorEvents;

    public class ErrorEventWindowViewModelMock : ErrorEventWindowViewModel
    {
        /// <summary>
        /// ErrorEvents is filled after the base constructor returns, so it must already be created
        /// by then despite the null argument.
        /// </summary>
        public ErrorEventWindowViewModelMock():base(null)
        {
            // Codes are strings, so numeric and alphanumeric forms such as 100002 and A010A sit
            // side by side.
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "100002",
                ErrorText = "Ethernetverbindung 2",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "A010A",
                ErrorText = "Ethernetverbindung 2",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "A0019",
                ErrorText = "Netzunterspannung",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "A0019",
                ErrorText = "Unterfrequenz",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "100002",
                ErrorText = "Netzunterspannung",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            // Same code and text as the second entry; both are added as separate objects.
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "A010A",
                ErrorText = "Ethernetverbindung 2",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "A0019",
                ErrorText = "Ethernetverbindung 2",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "100002",
                ErrorText = "Unterfrequenz",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            // Matches the third entry in code and text, giving A0019 with Netzunterspannung twice.
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "A0019",
                ErrorText = "Netzunterspannung",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });
            // The final entry is the only one carrying this text.
            ErrorEvents.Add(new ErrorEventViewModel
            {
                Timestamp = DateTime.Now,
                ErrorCode = "100002",
                ErrorText = "Netzunterspg.Außenl.",
                ErrorType = "Critical",
                State = "Init",
                ShortValue = 4,
                LongValue = 814
            });


        }
    }
}
