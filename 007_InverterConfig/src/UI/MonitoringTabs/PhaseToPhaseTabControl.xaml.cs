/*
 * Code-behind for the phase-to-phase tab; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{
    public partial class PhaseToPhaseTabControl : ViewControlBase
    {
        public PhaseToPhaseTabControl()
        {
            InitializeComponent();
        }
    }
}
