/*
 * Code-behind for the hysteresis chart window; once the native window exists (SourceInitialized),
 * it hides the minimize and maximize buttons.
 */
using System.Windows.Controls;
using InverterConfig.Helpers;

namespace InverterConfig.UI.ReactivePower
{
    /// <summary>
    /// Interaction logic for HysteresisChartWindow.xaml
    /// </summary>
    public partial class HysteresisChartWindow : WindowBase
    {        
        #region Constructors

        public HysteresisChartWindow()
        {
            InitializeComponent();
            SourceInitialized += (x, y) => this.HideMinimizeAndMaximizeButtons();

        }

        #endregion
    }
}
