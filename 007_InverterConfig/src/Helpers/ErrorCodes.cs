/*
 * A mutable map from integer error codes to description strings, kept in a Dictionary that
 * subclasses can reach directly.
 */
namespace InverterConfig.Helpers
{
    using System.Collections.Generic;

    public class ErrorCodes
    {
        protected Dictionary<int, string> errors;

        public ErrorCodes()
        {
            errors = new Dictionary<int, string>();
        }

        public string this[int errorCode]
        {
            // Reading a code that was never added throws KeyNotFoundException, so check Contains
            // first.
            get { return errors[errorCode]; }
        }

        public void AddErrorCode(int code, string description)
        {
            // Adding a code already present throws ArgumentException; remove it first to replace
            // its text.
            errors.Add(code, description);
        }

        public void RemoveErrorCode(int code)
        {
            errors.Remove(code);
        }

        public void ClearErrorCodes()
        {
            errors.Clear();
        }

        public bool Contains(int code)
        {
            return errors.ContainsKey(code);
        }
    }
}
