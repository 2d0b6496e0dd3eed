using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Business;
using ComDLL.Device.DeviceParameters;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.ViewModels;
using log4net;

namespace InverterConfig.Views {
  /// <summary>
  /// Base class for UserControls used in the application. This class provides common functionality for all views.
  /// </summary>
  public class ViewControlBase : UserControl {
    /// <summary>
    ///   Property holding the <see cref="Connection"/> to the inverter connected to the application.
    /// </summary>
    ///
    /// <remarks>
    ///   The property holding the connection is defined in this base class to allow it to easily be passed when opening
    ///   child windows.
    /// </remarks>
  public static readonly DependencyProperty ConnectionProperty = DependencyProperty.Register("Connection", typeof(Connection), typeof(ViewControlBase));

    /// <summary>
    /// Creates a new instance of the <see cref="ViewControlBase"/> class.
    /// </summary>
    /// <param name="connection">The existing connection to be associated with this view.</param>
    public ViewControlBase(Connection connection) : this() { Connection = connection; }

    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private bool messageBoxWaitingUserInput = false; //this will be used to decide whether the window is ready to close

    /// <summary>
    /// Gets or sets the <see cref="Business.Connection"/>  This is a Dependency Property.
    /// </summary>
    ///
    /// <remarks>
    /// This property defines the <see cref="Connection"/> to the inverter connected to the application.
    ///
    /// The property is defined in this base class to allow it to easily be passed when opening child windows.
    /// </remarks>
    public Connection Connection {
      get { return (Connection)GetValue(ConnectionProperty); }
      set { SetValue(ConnectionProperty, value); }
    }

    private bool initialized = false;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ViewControlBase() {
      IsVisibleChanged += OnIsVisibleChanged;
    }

    private bool? _isInDesignMode;
    private bool IsInDesignMode {
      get {
        if (!_isInDesignMode.HasValue) {
          var prop = DesignerProperties.IsInDesignModeProperty;
          // The default value of IsInDesignMode on FrameworkElement is true only inside the
          // designer; it is cached since it cannot change at run time.
          _isInDesignMode = (bool)DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement)).Metadata.DefaultValue;
        }
        return _isInDesignMode.Value;
      }
    }

    /// <summary>
    /// Initializes the object for use when the view model is a SavingViewModel.
    /// </summary>
    /// <param name="viewModel">The <see cref="SavingViewModel"/> for the view.</param>
    public void InitializeSavingViewModel(SavingViewModel viewModel) {
      // Takes the connection from the view model so child windows opened from this view share it.
      Connection = viewModel.Connection;
      // Every handler is added without a matching removal, so each call adds another subscription.
      viewModel.RequestPassword += OnRequestPassword;
      viewModel.CloseWindow += OnCloseWindow;
      viewModel.ErrorWhenSave += OnOpenMessageBoxErrorsWhenSave;
      viewModel.RequestMessageBox += OnRequestMessageBox;
      viewModel.CheckHasErrors += OnCheckHasErrors;
    }

    /// <summary>
    /// Initializes the object for use when the view model is a MelriTroViewModelBase.
    /// </summary>
    /// <param name="viewModel">The <see cref="MelriTroViewModelBase"/> for the view.</param>
    public void InitializeBaseViewModel(MelriTroViewModelBase viewModel) {
      viewModel.CloseWindow += OnCloseWindow;
      viewModel.RequestMessageBox += OnRequestMessageBox;
    }

    internal void OnCloseWindow(object sender, EventArgs e) {
      ThreadPool.QueueUserWorkItem((c) => {
        while (messageBoxWaitingUserInput) Thread.Sleep(10);
        Dispatcher.BeginInvoke(new Action(() => ParentWindow.Close()));
      });
    }

    internal MessageBoxResult OnRequestMessageBox(object sender, RequestMessageBoxEventArgs args) {
      // Invoke with Send priority runs the call synchronously on the UI thread, so args.Result is
      // set by the time it is returned here.
      if (!Dispatcher.CheckAccess()) {
        Dispatcher.Invoke(new Action(() => OnRequestMessageBox(sender, args)), DispatcherPriority.Send);
        return args.Result;
      }

      // Set before the box is shown so a pending OnCloseWindow waits until the user answers.
      messageBoxWaitingUserInput = true;
      if (args != null) {
        args.Result = MessageBox.Show(Window.GetWindow(this), args.Message, args.Caption, args.Buttons, args.Icon);
        messageBoxWaitingUserInput = false;
        return args.Result;
      }

      // A null args shows nothing and yields None.
      messageBoxWaitingUserInput = false;
      return MessageBoxResult.None;
    }

    internal void OnOpenMessageBoxErrorsWhenSave(object sender, string message, MessageBoxImage icon) {
      // BeginInvoke does not wait, so a worker thread returns before the box is shown; the flag is
      // only set once the UI thread runs the call.
      if (!Dispatcher.CheckAccess()) {
        Dispatcher.BeginInvoke(new Action(() => OnOpenMessageBoxErrorsWhenSave(sender, message, icon)));
        return;
      }

      messageBoxWaitingUserInput = true;
      MessageBox.Show(ParentWindow, message, AssemblyInformation.ProductName, MessageBoxButton.OK, icon);
      messageBoxWaitingUserInput = false;
    }

    internal void OnOpenMessageBoxParametersNOTSaved(object sender, EventArgs e) {
      if (!Dispatcher.CheckAccess()) {
        Dispatcher.BeginInvoke(new Action(() => OnOpenMessageBoxParametersNOTSaved(sender, e)));
        return;
      }

      messageBoxWaitingUserInput = true;
      MessageBox.Show(ParentWindow, Messages.NotSavedParametersMessageText, AssemblyInformation.ProductName,
                      MessageBoxButton.OK, MessageBoxImage.Hand);
      messageBoxWaitingUserInput = false;
    }

    internal void OnOpenMessageBoxParametersSaved(object sender, EventArgs e) {
      if (!Dispatcher.CheckAccess()) {
        Dispatcher.BeginInvoke(new Action(() => OnOpenMessageBoxParametersSaved(sender, e)));
        return;
      }

      messageBoxWaitingUserInput = true;
      MessageBox.Show(ParentWindow, Messages.SavedParametersMessageText, AssemblyInformation.ProductName,
                      MessageBoxButton.OK, MessageBoxImage.Information);
      messageBoxWaitingUserInput = false;
    }

    /// <summary>
    /// Opens the GeneralPasswordsWindow.
    /// </summary>
    private void OnOpenGeneralPasswordsWindow(Connection connection, Collection<PasswordLevel> level) {
      // Opened modally and owned by this view's window so it stays in front and centred over it.
      var passWindow = new GeneralPasswordsWindow(level, connection);
      passWindow.Owner = ParentWindow;
      passWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;;
      passWindow.ShowDialog();
    }

    /// <summary>
    /// Blocks the calling worker thread until the prompt, and any password window it opens, has
    /// finished on the UI thread; returns early only if the dispatcher aborts the operation.
    /// </summary>
    internal void OnRequestPassword(object sender, PasswordEventArgs passwordArgs) {
      //This method is called from a working thread
      //We need to send the message to the UI thread
      var send = Dispatcher.BeginInvoke(new Action<PasswordEventArgs>(OnRequestPasswordUI), DispatcherPriority.Normal,
                                        passwordArgs);
      //wait for the UI thread to finish to avoid accessing the same card connection from 2 threads
      var status = send.Status;
      while (status != DispatcherOperationStatus.Completed) {
        status = send.Wait(TimeSpan.FromMilliseconds(50));
        if (status == DispatcherOperationStatus.Aborted) {
          break;
        }
      }
    }

    private void OnRequestPasswordUI(PasswordEventArgs arguments) {
      var result = MessageBox.Show(Messages.RequestPasswordMessageText, AssemblyInformation.ProductName,
                                   MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
      switch (result) {
        case MessageBoxResult.OK:
          OnOpenGeneralPasswordsWindow(arguments.Connection, arguments.Levels);
          break;
        case MessageBoxResult.Cancel:
          break;
      }
    }

    /// <summary>
    /// Blocks the worker thread until the UI thread has set HasErrors, so the caller reads a
    /// filled-in result; if the operation is aborted, HasErrors keeps whatever value it had.
    /// </summary>
    public void OnCheckHasErrors(CheckHasErrorsEventArgs e) {
      //This method is called from a working thread
      //We need to send the message to the UI thread
      var send = Dispatcher.BeginInvoke(new Action<CheckHasErrorsEventArgs>(OnCheckHasErrorsUI), DispatcherPriority.Normal, e);
      //wait for the UI thread to finish to avoid accessing the same card connection from 2 threads
      var status = send.Status;
      while (status != DispatcherOperationStatus.Completed) {
        status = send.Wait(TimeSpan.FromMilliseconds(50));
        if (status == DispatcherOperationStatus.Aborted) {
          break;
        }
      }

    }

    private void OnCheckHasErrorsUI(CheckHasErrorsEventArgs arguments) {
      if (IsValid()) {
        arguments.HasErrors = false;
      } else {
        arguments.HasErrors = true;
      }
    }

    private void Initialize() {
      if (DataContext is SavingViewModel)
        InitializeSavingViewModel(((SavingViewModel)DataContext));
      else {
        Log.Warn("Tried to initialize non-saving view model.");
      }
    }

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
      // Runs once, on the first time the control becomes visible, because DataContext is usually
      // set by then; skipped in the designer, where no view model exists.
      if ((bool)e.NewValue && !initialized && !IsInDesignMode) {
        Initialize();
        // Set even when the DataContext is not a SavingViewModel, so a later DataContext is never
        // hooked up.
        initialized = true;
      }
    }

    /// <summary>
    /// Looked up on each use, so it is null before the control is placed in a window.
    /// </summary>
    private Window ParentWindow { get { return TreeHelper.GetParentWindow(this); } }

    private bool IsValid(DependencyObject obj) {
      if (obj == null) return true;
      // A null node counts as valid; the tree is valid only if no element in it has a validation
      // error, checked depth-first through the helper's child list.
      return !Validation.GetHasError(obj) && TreeHelper.GetChildObjects(obj).All(IsValid);
    }
    private bool IsValid() {
      return IsValid(this);
    }
  }
}
