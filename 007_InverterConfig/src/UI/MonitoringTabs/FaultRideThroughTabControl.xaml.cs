/*
 * Code-behind for the fault ride-through tab; the constructor only loads the XAML layout, and no
 * event handlers are defined here.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using InverterConfig.Resources;
using InverterConfig.Helpers;
using System.Windows.Media.Animation;

namespace InverterConfig.UI.MonitoringTabs
{
    public partial class FaultRideThroughTabControl : ViewControlBase
    {
        public FaultRideThroughTabControl()
        {
            InitializeComponent();
        }
    }
}
