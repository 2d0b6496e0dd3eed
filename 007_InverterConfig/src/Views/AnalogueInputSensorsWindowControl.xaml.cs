/*
 * Code-behind for a WPF view that derives from ViewControlBase and adds no logic of its own, so
 * its layout and bindings come entirely from the paired XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using AE.Constants;
using AE.Enums.Parameters;
using ALTEVEL.ImportExport.Instances.MachConfig;
using AE.Misc;
using Business.Adapters.Common;
using Business.ComponentsAdapters.Common;
using Commons;
using InverterConfig.ViewModels;
using Business.Helper;
using Business.ParameterAdapters;
using log4net;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for AnalogueInputSensorsWindowControl.xaml
    /// </summary>
    public partial class AnalogueInputSensorsWindowControl : ViewControlBase
    {
        public AnalogueInputSensorsWindowControl()
        {
            // InitializeComponent builds the elements declared in the XAML, so it must run before
            // any of them are used.
            InitializeComponent();
        }
      
    }
}
