/*
 * Code-behind for the reboot view. This part of the class only builds its XAML layout through
 * InitializeComponent, and defines no handlers or state.
 */
namespace InverterConfig.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Resources;
    using Business.Online;
    using Helpers;
    using Business;

    /// <summary>
    /// Interaction logic for RebootWindowControl.xaml.
    /// </summary>
    public partial class RebootWindowControl
    {
        public RebootWindowControl()
        {
            this.InitializeComponent();
        }
    }
}
