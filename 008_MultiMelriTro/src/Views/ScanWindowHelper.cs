using System;
using System.Windows;
using MultiMelriTro.ViewModels;

namespace MultiMelriTro.Views
{
    /// <summary>
    /// Joins a scan window to the scan view model it is given as DataContext.
    /// </summary>
    internal static class ScanWindowHelper
    {
        /// <summary>
        /// When the window loads: initializes its scan view model, rebinds it (its inputs do not
        /// notify), and lets it close the window and ask for message boxes.
        /// </summary>
        internal static void InitializeOnLoad(Window window)
        {
            window.Loaded += (sender, e) =>
            {
                var viewModel = (ScanViewModelBase)window.DataContext;
                viewModel.InitializeViewModel();
                window.DataContext = null;
                window.DataContext = viewModel;
                viewModel.CloseWindow += (s, args) => window.Dispatcher.BeginInvoke(new Action(window.Close));
                viewModel.RequestMessageBox += (s, args) => (MessageBoxResult)window.Dispatcher.Invoke(
                    new Func<MessageBoxResult>(() => args.Result = MessageBox.Show(window, args.Message, args.Caption, args.Buttons, args.Icon)));
            };
        }
    }
}
