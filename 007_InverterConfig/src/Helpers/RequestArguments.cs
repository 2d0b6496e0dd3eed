/*
 * Mutable holder pairing an argument array with a single result object.
 */
using Business;
using Business.Enums;

namespace InverterConfig.Helpers
{
    public class RequestArguments
    {
        #region Public members

        #region Properties

        public object[] Arguments { get; set; }
        public object Result { get; set; }

        #endregion

        #endregion
    }
}
