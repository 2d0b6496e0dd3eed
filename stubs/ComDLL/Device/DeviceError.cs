// Stand-in for ComDLL: one entry of the device's error log.
using System;

namespace ComDLL.Device
{
    /// <summary>
    /// One entry of the device's error log.
    /// </summary>
    public class DeviceError
    {
        /// <summary>
        /// Gets or sets when the error happened.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        public string ErrorName { get; set; }

        /// <summary>
        /// Gets or sets the error type number.
        /// </summary>
        public int ErrorType { get; set; }

        /// <summary>
        /// Gets or sets the device state number before the error.
        /// </summary>
        public int DeviceStateBeforeError { get; set; }

        /// <summary>
        /// Gets or sets the short value recorded with the error.
        /// </summary>
        public int ShortValue { get; set; }

        /// <summary>
        /// Gets or sets the long value recorded with the error.
        /// </summary>
        public long LongValue { get; set; }
    }
}
