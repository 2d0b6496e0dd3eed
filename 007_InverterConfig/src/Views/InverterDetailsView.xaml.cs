/*
 * Code-behind for a ViewControlBase view; the constructor only loads the XAML, where all content
 * and bindings are declared.
 */
using System.Windows;
using System.Windows.Controls;
using Commons;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for InverterDetailsView.xaml
    /// </summary>
    public partial class InverterDetailsView : ViewControlBase
    {
        public InverterDetailsView()
        {
            InitializeComponent();
        }
    }
}
