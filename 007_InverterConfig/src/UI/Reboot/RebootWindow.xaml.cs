/*
 * Code-behind for the reboot window; it waits until the native window is created, signalled by
 * SourceInitialized, before hiding the minimize and maximize buttons.
 */
using System;
using InverterConfig.Helpers;

namespace InverterConfig.UI.Reboot
{
    /// <summary>
    /// Interaction logic for RebootWindow.xaml
    /// </summary>
    public partial class RebootWindow : WindowBase
    {
        #region Constructors

        public RebootWindow()
        {
            InitializeComponent();
            SourceInitialized += OnRebootWindowSourceInitialized;
        }

        #endregion

        #region Private Methods
        
        private void OnRebootWindowSourceInitialized(object sender, EventArgs e)
        {
            this.HideMinimizeAndMaximizeButtons();
        }
        #endregion
    }
}
