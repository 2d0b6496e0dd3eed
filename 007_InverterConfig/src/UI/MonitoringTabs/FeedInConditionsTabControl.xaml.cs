/*
 * Code-behind for the feed-in conditions tab; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;
using InverterConfig.Resources;
using GalaSoft.MvvmLight.Command;
using System.Windows;

namespace InverterConfig.UI.MonitoringTabs
{
   
    public partial class FeedInConditionsTabControl : ViewControlBase
    {
        public FeedInConditionsTabControl()
        {
            InitializeComponent();
        }

    }
}
