using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace InverterConfig.UI.About
{
    using System.Diagnostics;



    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : WindowBase
    {

        /// <summary>
        /// Creates the window; WindowFactory sets its view model.
        /// </summary>
        public AboutWindow()
        {
            this.InitializeComponent();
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
