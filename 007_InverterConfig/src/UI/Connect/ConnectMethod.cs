/*
 * Pairs a connection method's display name with the view model shown for it.
 */
using System.Windows;

namespace InverterConfig.UI.Connect
{
    public class ConnectMethod
    {
        public string ConnectMethodName { get; set; }

        public InverterConfigViewModelBase Content { get; set; }
    }
}
