// Stand-in for the outside library Xceed.Wpf.Toolkit.
namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// How a <see cref="DateTimePicker"/> writes its value.
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>
        /// Full date and time ("F").
        /// </summary>
        FullDateTime,

        /// <summary>
        /// The picker's FormatString.
        /// </summary>
        Custom
    }
}
