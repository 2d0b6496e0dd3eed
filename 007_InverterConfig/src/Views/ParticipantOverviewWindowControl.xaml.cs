/*
 * Code-behind for the participant overview view. This part of the class only builds the layout
 * defined in its XAML by calling InitializeComponent, and adds no behaviour of its own.
 */
namespace InverterConfig.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Helpers;
    using Resources;
    using ALTEVEL.ImportExport;
    using log4net;
    using Business;
    using ViewModels;

    /// <summary>
    /// Interaction logic for ParticipantOverviewWindowControl.xaml
    /// </summary>
    public partial class ParticipantOverviewWindowControl
    {
        public ParticipantOverviewWindowControl()
        {
            this.InitializeComponent();
        }
    }
}
