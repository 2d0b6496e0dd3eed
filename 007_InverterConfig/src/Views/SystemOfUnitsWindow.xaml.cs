using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Business;
using Business.Enums;
using InverterConfig.ViewModels;
using GalaSoft.MvvmLight.Messaging;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for SystemOfUnitsWindow.xaml
    /// </summary>
    public partial class SystemOfUnitsWindow : WindowBase
    {
        private SystemOfUnitsViewModel viewModel;

        /// <summary>
        /// Initialize a new instance of the SystemOfUnitsWindow class
        /// </summary>
        /// <param name="systemOfUnitsChangedCallback"></param>
        public SystemOfUnitsWindow(Action systemOfUnitsChangedCallback)
        {
            // Initial 
            InitializeComponent();
            this.viewModel = new SystemOfUnitsViewModel();
            this.viewModel.Initialize();
            this.DataContext = this.viewModel;
            // The view model's own handler gets the Closing event, so it alone decides whether
            // closing may be cancelled.
            this.Closing += new CancelEventHandler(this.viewModel.OnCloseView);
            // The lambda drops the sender and event arguments and only tells the caller that the
            // units changed.
            this.viewModel.SystemOfUnitsChanged += (o, e) => systemOfUnitsChangedCallback();
        }
    }
}
