namespace InverterConfig.AttachedProperties
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;

    /// <summary>
    /// Code to center a WPF window on the primary monitor
    /// after the Window.WindowState property is set to WindowState.Maximized
    /// 
    /// found here
    /// http://stackoverflow.com/questions/5388255/wpf-window-will-not-maximize-to-the-current-screen/5389815#5389815
    /// and here
    /// http://blogs.msdn.com/b/llobo/archive/2006/08/03/maximizing-window-_2800_with-windowstyle_0300_-windowstyle.none_2900_-to-a-secondary-monitor.aspx
    /// </summary>
    public static class CenterOnSizeChangeBehaviour
    {
        /// <summary>
        /// Dependency property to set CenterOnSizeChangeBehaviour behaviour
        /// Add this dependency property to Window element to center it on resizing it
        /// </summary>
        public static readonly DependencyProperty CenterOnSizeChangeProperty =
            DependencyProperty.RegisterAttached(
            "CenterOnSizeChange",
            typeof(bool),
            typeof(CenterOnSizeChangeBehaviour),
            new UIPropertyMetadata(false, OnCenterOnSizeChangePropertyChanged));

        public static bool GetCenterOnSizeChange(DependencyObject obj)
        {
            return (bool)obj.GetValue(CenterOnSizeChangeProperty);
        }

        public static void SetCenterOnSizeChange(DependencyObject obj, bool value)
        {
            obj.SetValue(CenterOnSizeChangeProperty, value);
        }

        /// <summary>
        /// Add a SizeChanged event handler as we cannot override window increasing the size with starup location settings
        /// </summary>
        private static void OnCenterOnSizeChangePropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            var window = dpo as Window;

            if (window != null)
            {
                // Setting the property to true twice subscribes the handler twice; removing it
                // takes one subscription off at a time.
                if ((bool)args.NewValue)
                {
                    window.SizeChanged += new SizeChangedEventHandler(OnWindowSizeChanged);
                }
                else
                {
                    // A new delegate of the same static method equals the subscribed one, so this
                    // removal works.
                    window.SizeChanged -= new SizeChangedEventHandler(OnWindowSizeChanged);
                }
            }
        }

        // We have to react on the window size changed event as we are not able
        // to prevent the window from being moved to the left when increasing the size
        // and not being moved by the OS to the center
        private static void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var window = (Window)sender;

            // Manual startup location stops WPF from recentring the window itself and fighting the
            // position set below.
            window.WindowStartupLocation = WindowStartupLocation.Manual;

            // Single throws if no screen reports Primary; exactly one primary screen is expected.
            var primaryMonitorArea = Screen.AllScreens.Single(s => s.Primary);

            // Window is moved to the right (off screen when resized)
            if (window.Left > primaryMonitorArea.WorkingArea.Right)
            {
                // Get the first screen available and move the window entirely to the first secondary monitor
                var otherMonitorArea = Screen.AllScreens.FirstOrDefault(s => !s.Primary);

                // With a single monitor no other screen exists and the window is left where it is.
                if (otherMonitorArea != null)
                {
                    // Example: working area 1920 wide starting at 1920, window 800 wide, gives
                    // Left = (1920 - 800) / 2 + 1920 = 2480.
                    window.Left = ((otherMonitorArea.WorkingArea.Width - window.ActualWidth) / 2) + otherMonitorArea.WorkingArea.Left;
                    window.Top = ((otherMonitorArea.WorkingArea.Height - window.ActualHeight) / 2) + otherMonitorArea.WorkingArea.Top;
                }
            }
            else
            {
                // Screen bounds are device pixels while Left and ActualWidth are WPF units, so
                // centring is exact only at 96 DPI.
                window.Left = ((primaryMonitorArea.WorkingArea.Width - window.ActualWidth) / 2) + primaryMonitorArea.WorkingArea.Left;
                window.Top = ((primaryMonitorArea.WorkingArea.Height - window.ActualHeight) / 2) + primaryMonitorArea.WorkingArea.Top;
            }
        }
    }
}
