/*
 * Holds an error message text together with its icon.
 */
using System.Windows;

namespace InverterConfig.Helpers
{
    public class MessageBoxParameters
    {
        public string Message { get; set; }
        public MessageBoxImage Image { get; set; }
    }
}
