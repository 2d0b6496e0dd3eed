/*
 * Code-behind for a ViewControlBase view that holds no logic of its own; its constructor only
 * builds the elements declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using InverterConfig.UI;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ManualResetWindowControl.xaml
    /// </summary>
    public partial class ManualResetWindowControl : ViewControlBase
    {
        public ManualResetWindowControl()
        {
            InitializeComponent();
        }
    }
}
