/*
 * Code-behind for the participant scan view. This part of the class only builds the layout defined
 * in its XAML by calling InitializeComponent, and adds no behaviour of its own.
 */
namespace InverterConfig.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Resources;
    using ViewModels;
    using ALTEVEL.ImportExport;
    using Business;
    using Helpers;
    using log4net;

    /// <summary>
    /// Interaction logic for ParticipantScanWindowControl.xaml
    /// </summary>
    public partial class ParticipantScanWindowControl
    {
        public ParticipantScanWindowControl()
        {
            this.InitializeComponent();
        }
    }
}
