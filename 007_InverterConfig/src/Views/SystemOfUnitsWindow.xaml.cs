using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Business;
using Business.Enums;
using GalaSoft.MvvmLight.Messaging;

namespace InverterConfig.UI.SystemOfUnits
{
    /// <summary>
    /// Interaction logic for SystemOfUnitsWindow.xaml
    /// </summary>
    public partial class SystemOfUnitsWindow : WindowBase
    {
        /// <summary>
        /// Initialize a new instance of the SystemOfUnitsWindow class; WindowFactory sets its view model.
        /// </summary>
        public SystemOfUnitsWindow()
        {
            // Initial 
            InitializeComponent();
        }
    }
}
