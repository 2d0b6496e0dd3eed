using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace InverterConfig.Views
{
    using System.Diagnostics;



    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : WindowBase
    {

        /// <summary>
        /// Wires the view model, subscribes to its close request and reads the parameters before
        /// the window is shown.
        /// </summary>
        public AboutWindow()
        {
            this.InitializeComponent();
            InverterConfig.ViewModels.AboutViewModel viewModel = new InverterConfig.ViewModels.AboutViewModel();
            DataContext = viewModel;
            // Subscribe before ReadParameters so a close request raised while reading is not
            // missed.
            viewModel.CloseWindow += OnCloseWindow;
            viewModel.ReadParameters();
            Log.Debug("About window created");
        }


        /// <summary>
        /// Opens the target of the clicked hyperlink in the default browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The URI comes from the hyperlink in the XAML; Handled stops WPF from also trying to
            // navigate inside the window.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

    }
}
