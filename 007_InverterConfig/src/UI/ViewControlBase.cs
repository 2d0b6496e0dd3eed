using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using log4net;
using System.Reflection;

namespace InverterConfig.UI
{
    /// <summary>
    /// The base class for user controls (views) in the application
    /// </summary>
    public class ViewControlBase : UserControl
    {
        #region Constructor

        /// <summary>
        /// The base class for user controls (views) in the application
        /// </summary>
        public ViewControlBase()
            : base()
        {
            // Validation checks are attached through the DataContext, since the view model signals
            // when to check.
            this.DataContextChanged += ViewControlBase_DataContextChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The main window
        /// </summary>
        private Window ParentWindow
        {
            get { return Helpers.TreeHelper.GetParentWindow(this); }
        }

        private bool? _isInDesignMode;

        /// <summary>
        /// Gets a value indicating whether the control is in design mode (running in Blend or Visual Studio).
        /// </summary>
        private bool IsInDesignMode
        {
            get
            {
                if (!_isInDesignMode.HasValue)
                {
                    DependencyProperty prop =
                        DesignerProperties.IsInDesignModeProperty;

                    // Reads the default metadata value instead of asking this element, so the
                    // result is the same for every instance and is cached after the first read.
                    _isInDesignMode =
                        (bool)DependencyPropertyDescriptor
                            .FromProperty(prop, typeof(System.Windows.FrameworkElement))
                            .Metadata.DefaultValue;
                }
                return _isInDesignMode.Value;
            }
        }
        #endregion

        #region CheckHasErrors

        private void OnCheckHasErrors(EventArguments.CheckHasErrorsEventArgs e)
        {
            // Validation must read the visual tree on the UI thread, so the check is queued there
            // and this caller blocks until it finishes.
            var thisOp = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action<EventArguments.CheckHasErrorsEventArgs>(OnCheckHasErrorsUI), e);
            var status = thisOp.Status;

            // Wait until we get the call back on the UI thread and the status
            // changes to 'Completed'. Then return this value
            while (status != DispatcherOperationStatus.Completed)
            {
                // Waits in 50 ms steps; if this runs on the UI thread itself, the queued operation
                // cannot run and the loop never ends.
                status = thisOp.Wait(System.TimeSpan.FromMilliseconds(50));
            }
        }

        //Hack to perform WPF formvalidation on UI thread 
        private void OnCheckHasErrorsUI(EventArguments.CheckHasErrorsEventArgs arguments)
        {
            // The answer goes back through the event args, which the raising view model reads
            // after the handler returns.
            arguments.HasErrors = !IsValid();
        }

        private void ViewControlBase_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Save messages go to the view model the control shows now, and only once.
            if (e.OldValue is SavingViewModel)
            {
                ((SavingViewModel)e.OldValue).ErrorWhenSave -= OnOpenMessageBoxErrorsWhenSave;
            }

            SavingViewModel newDC = this.DataContext as SavingViewModel;
            if (newDC != null)
            {
                // Only the new view model is subscribed here; the old one is unsubscribed only
                // when the new context is not a SavingViewModel.
                newDC.CheckHasErrors += OnCheckHasErrors;
                newDC.ErrorWhenSave += OnOpenMessageBoxErrorsWhenSave;
            }
            else
            {
                SavingViewModel oldDC = e.OldValue as SavingViewModel;
                if (oldDC != null)
                {
                    oldDC.CheckHasErrors -= OnCheckHasErrors;
                }
            }
        }

        private void OnOpenMessageBoxErrorsWhenSave(object sender, string message, MessageBoxImage icon)
        {
            // Raised from the save worker: Invoke holds it until the user has answered, so a save
            // that closes the window afterwards does not close it under the box.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new System.Action(() => OnOpenMessageBoxErrorsWhenSave(sender, message, icon)));
                return;
            }

            MessageBox.Show(ParentWindow, message, Helpers.AssemblyInformation.ProductName, MessageBoxButton.OK, icon);
        }

        private bool IsValid(DependencyObject obj)
        {
            // The dependency object is valid if it has no errors and all
            // of its children (that are dependency objects) are error-free.
            return obj == null ? true : !Validation.GetHasError(obj) 
                &&
                Helpers.TreeHelper.GetChildObjects(obj).All(child => IsValid(child));
        }

        private bool IsValid()
        {
            return IsValid(this);
        }
        #endregion CheckHasErrors

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
