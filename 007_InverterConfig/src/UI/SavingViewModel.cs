using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Uss;
using Business;
using Business.Entities;
using Business.Exceptions;
using Business.ParameterAdapters;
using Business.Passwords;
using InverterConfig.EventArguments;
using InverterConfig.ExceptionTranslation;
using InverterConfig.Helpers;
using InverterConfig.Resources;

namespace InverterConfig.UI
{
    public abstract class SavingViewModel : ReadingViewModel
    {
        private readonly ExceptionMngr exceptionMngr;

        /// <summary>
        /// Password service.
        /// </summary>
        protected PasswordService passwordService;

        /// <summary>
        /// Flag indicating the last save operation status.
        /// </summary>
        protected bool lastSaveSucceeded;

        /// <summary>
        /// Initializes a new instance of the <see cref="SavingViewModel"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="passwordService">The password service.</param>
        public SavingViewModel(Connection connection, PasswordService passwordService)
            : base(connection)
        {
            this.exceptionMngr = new ExceptionMngr();
            this.passwordService = passwordService;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SavingViewModel"/> class.
        /// </summary>
        public SavingViewModel() : this(null, null)
        {
        }

        /// <summary>
        /// Raised when saving is evaluating for errors.
        /// </summary>
        public event CheckHasErrorsEvent CheckHasErrors;

        /// <summary>
        /// Delegate in charge of handling CheckHasErrors event.
        /// </summary>
        /// <param name="e">EventArgs passed through the handler.</param>
        public delegate void CheckHasErrorsEvent(CheckHasErrorsEventArgs e);

        /// <summary>
        /// Raised with the message of a failed save, for the view or the parent view model that shows it.
        /// </summary>
        public event ErrorEvent ErrorWhenSave;

        /// <summary>
        /// Delegate in charge of handling ErrorWhenSave event.
        /// </summary>
        /// <param name="sender">The view model whose save failed.</param>
        /// <param name="message">Message to be displayed.</param>
        /// <param name="icon">Icon to be used.</param>
        public delegate void ErrorEvent(object sender, string message, MessageBoxImage icon);

        /// <summary>
        /// Gets or sets the faults.
        /// </summary>
        protected List<ParameterEntity> Faults { get; set; }

        /// <summary>
        /// Returns true if the view model is ready.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // Controls stay disabled while a read or a save is running.
                return !this.IsReading && !this.IsSaving;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is data saved with special function.
        /// </summary>
        public bool IsDataSavedWithSpecialFunction { get; set; }

        /// <summary>
        /// Gets or sets whether a <see cref="UssException"/> has ben catch during save.
        /// </summary>
        public bool WritingOrPasswordExceptionCaught { get; set; }

        /// <summary>
        /// Returns true if any values in the control list differ from the initial value captured at the beggining of the request.
        /// </summary>
        public bool IsModified
        {
            get
            {
                // Counts the adapters whose control value differs from the value captured when it
                // was read.
                return this.ControlsList.Select(p => p as SavingParameterAdapter).Count(c => !c.InitialValue.Equals(c.ControlValue)) != 0;
            }
        }

        /// <summary>
        /// Gets parameters modified.
        /// </summary>
        public List<SavingParameterAdapter> ParametersModified
        {
            get
            {
                // Rebuilt on every access, so a parameter drops out once its InitialValue has been
                // updated after a successful write.
                return this.ControlsList.Select(d => d as SavingParameterAdapter).Where(c => !c.InitialValue.Equals(c.ControlValue)).ToList();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data to be save is valid.
        /// </summary>
        public bool IsSaveValid { get; set; }

        private bool isSaving;
        /// <summary>
        /// Gets or sets whether the synchronization process is being executed or not.
        /// </summary>
        public bool IsSaving
        {
            get
            {
                return this.isSaving;
            }
            set
            {
                this.isSaving = value;
                this.RaisePropertyChanged("IsSaving");
                this.RaisePropertyChanged("IsEnabled");
            }
        }

        private bool isImport;
        /// <summary>
        /// Gets or sets whether the synchronization process is being executed due to an import operation or not.
        /// </summary>
        protected bool IsImport
        {
            get
            {
                return this.isImport;
            }
            set
            {
                this.isImport = value;
                this.RaisePropertyChanged("IsImport");
            }
        }

        private ImageSource taskbarOverlay;
        /// <summary>
        /// Gets or sets the taskbar overlay.
        /// </summary>
        public ImageSource TaskbarOverlay
        {
            get
            {
                return this.taskbarOverlay;
            }
            set
            {
                this.taskbarOverlay = value;
                this.RaisePropertyChanged("TaskbarOverlay");
            }
        }

        private ICommand okCommand;
        /// <summary>
        /// When executed, saves view.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new RelayCommand(delegate { this.OnSaveViewAndClose(); });
                }

                return this.okCommand;
            }
        }

        private ICommand saveCommand;
        /// <summary>
        /// When executed, saves view.
        /// </summary>
        public virtual ICommand SaveCommand
        {
            get
            {
                if (this.saveCommand == null)
                {
                    this.saveCommand = new RelayCommand(delegate { this.OnSaveView(null); });
                }

                return this.saveCommand;
            }
        }



        /// <summary>
        /// Shows a <see cref="MessageBox"/> with the required content.
        /// </summary>
        /// <param name="message">Message to be displayed.</param>
        /// <param name="icon">Icon to be used.</param>
        protected void ShowMessageBox(string message, MessageBoxImage icon)
        {
            // A subscriber (the view, or a parent view model) shows it over its own window.
            if (this.ErrorWhenSave != null)
            {
                this.ErrorWhenSave(this, message, icon);
                return;
            }

            RequestMessageBoxEventArgs messageEventArgs = new RequestMessageBoxEventArgs()
            {
                Message = message,
                Caption = AssemblyInformation.ProductName,
                Buttons = MessageBoxButton.OK,
                Icon = icon,
            };
            this.requestService.RequestUntypedMessageBox(messageEventArgs);
        }

        /// <summary>
        /// Performs final read operations.
        /// </summary>
        protected override void ReadFinalize()
        {
            // Adds the controls of child view models that also save, so one save writes the
            // parameters of the whole tree.
            foreach (ParameterContainerViewModel child in this.ChildViewModels)
            {
                if (child is SavingViewModel)
                {
                    SavingViewModel childViewModel = child as SavingViewModel;
                    this.ControlsList.AddRange(childViewModel.ControlsList);
                }
            }
        }

        /// <summary>
        /// Saves all controls.
        /// </summary>
        /// <param name="callback">Action to be carried after operation.</param>
        /// <param name="showSuccessMessage">Flag indicating whether the success message should be shown or not.</param>
        protected virtual void OnSaveView(Action callback, bool showSuccessMessage = true)
        {
            this.ProgressViewModel.ExecuteProgressTask(
                Messages.ProgressTaskSavingMessageText,
                () =>
                {
                    // IsSaving is set inside the task and cleared only after the callback, so
                    // controls stay disabled until closing or follow-up work is done.
                    this.IsSaving = true;
                    this.ProgressSaveView(showSuccessMessage);
                },
                delegate
                {
                    if (callback != null)
                    {
                        callback();
                    }

                    this.IsSaving = false;
                });
        }

        /// <summary>
        /// Call to OnCheckHasErrors event.
        /// </summary>
        /// <param name="e">EventArgs passed through the handler.</param>
        protected void OnCheckHasErrors(CheckHasErrorsEventArgs e)
        {
             if (this.CheckHasErrors != null) 
             {
                this.CheckHasErrors(e);
             }
        }

        /// <summary>
        /// Save function.
        /// </summary>
        /// <param name="showSuccessMessage">Flag indicating whether the success message should be shown or not.</param>
        protected void ProgressSaveView(bool showSuccessMessage)
        {
            // Each save starts from a clean state: progress bar, success flag and write-fault flag
            // are reset so nothing carries over from an earlier run.
            this.ProgressViewModel.ProgressValue = 0;
            this.lastSaveSucceeded = false;
            this.WritingOrPasswordExceptionCaught = false;

            // Subscribers set HasErrors to veto the save; with no subscriber the save goes ahead.
            CheckHasErrorsEventArgs ev = new CheckHasErrorsEventArgs();
            this.OnCheckHasErrors(ev);

            if (!ev.HasErrors)
            {
                try
                {
                    if (this.ParametersModified.Count != 0)
                    {
                        // The highest access level among all changed parameters decides whether a
                        // password is needed at all.
                        PasswordLevel max = this.ParametersModified.Max(p => p.PasswordLevel);

                        var pl = this.passwordService.GetActivePasswordLevel();

                        if ((int)max > (int)pl)
                        {
                            // With no stored password, or one below the needed level, the user is
                            // asked for one on the UI thread; otherwise the stored password is
                            // sent to the device again. The save goes ahead in both cases.
                            if (this.passwordService.SecurePassword == null || (int)this.passwordService.PasswordLevel < (int)max)
                            {
                                this.ExecuteOnUI(delegate { this.requestService.LaunchRequest("OpenPasswordWindow"); });
                            }
                            else
                            {
                                this.passwordService.SendPasswordToDevice();
                            }
                        }

                        this.PerformTheActualSave(showSuccessMessage);
                    }
                    else
                    {
                        // With no changed parameters, the success message is shown only when the
                        // data was already saved through a special function; otherwise the user is
                        // told nothing changed.
                        if (this.IsDataSavedWithSpecialFunction && showSuccessMessage)
                        {
                            this.OnSaveCompletedSuccessfully();
                        }
                        else
                        {
                            this.ShowMessageBox(Messages.NoChangesMadeMessageText, MessageBoxImage.Information);
                        }
                    }
                }
                catch (FormatException exc)
                {
                    Log.Error("FormatException while saving parameters.", exc);
                    this.ShowMessageBox(Messages.UnableToSaveParameters, MessageBoxImage.Warning);
                }
                catch (ParametersSavingException)
                {
                    this.ShowMessageBox(Messages.UnableToSaveParameters, MessageBoxImage.Warning);
                }
                catch (UssException e1)
                {
                    Log.Error("UssException while saving parameters.", e1);
                    this.ShowMessageBox(Messages.UnableToSaveParameters, MessageBoxImage.Warning);
                }
                catch (DeviceNotConnectedException exc)
                {
                    Log.Error("Error while saving parameters.", exc);
                    string message = Messages.ConnectionLostDuringSaveMessage;
                    this.ShowMessageBox(message, MessageBoxImage.Information);
                }
                catch (BusinessExceptionBase exc)
                {
                    Log.Error("Error while saving parameters.", exc);
                    this.ShowMessageBox(exceptionMngr.Translate(exc), MessageBoxImage.Information);
                }
                catch (TimeoutException exc)
                {
                    Log.Error("Error while saving parameters.", exc);
                    this.ShowMessageBox(Messages.NotSavedParametersMessageText, MessageBoxImage.Information);
                }
                catch (OverflowException exc)
                {
                    Log.Error("Error while saving parameters.", exc);
                    this.Connection.NotifyDisconnect();
                }
                catch (ObjectDisposedException exc)
                {
                    Log.Error("Error while saving parameters.", exc);
                    this.Connection.NotifyDisconnect();
                }
            }
            else
            {
                this.ShowMessageBox(Messages.CorrectErrorsMessageText, MessageBoxImage.Warning);
            }
        }


        /// <summary>
        /// Logic to be executed when a save process gets completed satisfactory.
        /// </summary>
        protected void OnSaveCompletedSuccessfully()
        {
            string message = string.Empty;
            
            if (!this.WritingOrPasswordExceptionCaught)
            {
                message = Messages.SavedParametersMessageText;
            }
            else
            {
                string rec = string.Empty;

                // Each failed parameter is listed as " [PNU,Index] ", e.g. " [12,0]  [40,3] " for
                // two faults.
                foreach (ParameterEntity e in this.Faults)
                {
                    rec += string.Format(" [{0},{1}] ", e.PNU, e.Index);
                }

                message = string.Format(CultureInfo.CurrentCulture,Messages.CouldNotWriteParametersMessage, rec);
            }
            string caption = AssemblyInformation.ProductName;
            MessageBoxButton button = MessageBoxButton.OK;
            MessageBoxImage icon = MessageBoxImage.Information;

            RequestMessageBoxEventArgs messageEventArgs = new RequestMessageBoxEventArgs(message, caption, button, icon);
            this.requestService.RequestUntypedMessageBox(messageEventArgs);
        }

        /// <summary>
        /// Save change for parameter.
        /// </summary>
        /// <param name="parameterToSave">Parameter to save.</param>
        /// <param name="isImport">Flag indicating the source of the value.</param>
        private void SaveParameter(SavingParameterAdapter parameterToSave, bool isImport)
        {
            // On import a write fault on one parameter is recorded in Faults and the loop goes on;
            // outside import any exception stops the save.
            if (isImport)
            {
                try
                {
                    parameterToSave.Save(this.Connection);
                    // InitialValue is updated only after a successful write, so a parameter that
                    // failed stays in ParametersModified.
                    parameterToSave.InitialValue = parameterToSave.ControlValue;
                }
                catch (ParametersSavingException exception)
                {
                    // No reply, format and socket errors are all treated as a lost connection and
                    // end the whole save.
                    if (exception.InnerException is UssNoReplyException)
                    {
                        Log.Warn(string.Format(CultureInfo.CurrentCulture,"The parameter {0} could not be saved. Connection lost.", parameterToSave.Parameter.ParameterNumber), exception);
                        throw new DeviceNotConnectedException(exception);
                    }
                    else if (exception.InnerException is System.FormatException)
                    {
                        Log.Warn(string.Format(CultureInfo.CurrentCulture,"The parameter {0} could not be saved. Connection lost.", parameterToSave.Parameter.ParameterNumber), exception);
                        throw new DeviceNotConnectedException(exception);
                    }
                    else if (exception.InnerException is System.Net.Sockets.SocketException)
                    {
                        Log.Warn(string.Format(CultureInfo.CurrentCulture,"The parameter {0} could not be saved. Connection lost.", parameterToSave.Parameter.ParameterNumber), exception);
                        throw new DeviceNotConnectedException(exception);
                    }
                    else if (exception.InnerException is UssException)
                    {
                        this.WritingOrPasswordExceptionCaught = true;

                        // The name of the method that threw is the only thing that tells a failed
                        // password step from a failed value write.
                        var methodName = exception.InnerException.TargetSite == null ? null : exception.InnerException.TargetSite.Name;

                        if (!string.IsNullOrWhiteSpace(methodName) && methodName.Equals("ChangePwe"))
                        {
                            Log.Warn(string.Format(CultureInfo.CurrentCulture,"The password could not be set for [{0},{1}].", parameterToSave.Parameter.ParameterNumber, parameterToSave.Parameter.Index), exception.InnerException);
                            this.Faults.Add(new ParameterEntity() { PNU = parameterToSave.Parameter.ParameterNumber, Index = parameterToSave.Parameter.Index });
                        }
                        else
                        {
                            Log.Warn(string.Format(CultureInfo.CurrentCulture,"The parameter [{0},{1}] could not be saved for ", parameterToSave.Parameter.ParameterNumber, parameterToSave.Parameter.Index), exception.InnerException);
                            this.Faults.Add(new ParameterEntity() { PNU = parameterToSave.Parameter.ParameterNumber, Index = parameterToSave.Parameter.Index });
                        }
                    }
                    else if (exception.InnerException is ComDLL.Protocols.Rtp.RtpException)
                    {
                        this.WritingOrPasswordExceptionCaught = true;

                        Log.Warn(string.Format(CultureInfo.CurrentCulture,"The parameter [{0},{1}] could not be saved.", parameterToSave.Parameter.ParameterNumber, parameterToSave.Parameter.Index), exception.InnerException);
                        this.Faults.Add(new ParameterEntity() { PNU = parameterToSave.Parameter.ParameterNumber, Index = parameterToSave.Parameter.Index });
                    }
                    else
                    {
                        // Any other inner exception ends the save with this parameter's number
                        // attached.
                        Log.Error("Error while saving parameter.", exception.InnerException);
                        throw new ParametersSavingException(parameterToSave.Parameter.ParameterNumber, exception);
                    }
                }
            }
            else
            {
                parameterToSave.Save(this.Connection);
                parameterToSave.InitialValue = parameterToSave.ControlValue;
            }
        }

        /// <summary>
        /// Saves a group of SavingParameterAdapter that are stored in the LT.
        /// </summary>
        /// <param name="parameters">List of parameters to save.</param>
        /// <param name="parameterCountPercentage">Represents the parameters to save percentage of the total amount of parameters to save, in base 100.</param>
        private void SaveLTParameters(IList<SavingParameterAdapter> parameters, double parameterCountPercentage)
        {
            foreach (SavingParameterAdapter parameter in parameters)
            {
                this.SaveParameter(parameter, this.isImport);

                // Each parameter adds its share of 95 % scaled by the group's share of all
                // changes. Example: 4 changes, 2 of them LT, each adds 95 / 2 × 0.5 = 23.75.
                this.ProgressViewModel.ProgressValue += (95d / parameters.Count * parameterCountPercentage);
            }
            // LT values are persisted once, after every parameter in the group has been written.
            this.Connection.PersistLTParameters();
        }

        /// <summary>
        /// Saves a group of SavingParameterAdapter that are stored in the SR.
        /// </summary>
        /// <param name="parameters">List of parameters to save.</param>
        /// <param name="parameterCountPercentage">Represents the parameters to save percentage of the total amount of parameters to save, in base 100.</param>
        private void SaveSRParameters(IList<SavingParameterAdapter> parameters, double parameterCountPercentage)
        {
            int i = 0;
            // For several parameters auto-flush is turned off so the writes are batched. For a
            // single parameter the flush setting is left as it is.
            bool bulkWrite = parameters.Count > 1;
            if (bulkWrite)
            {
                this.Connection.DisableSRAutoFlush();
            }

            try
            {
                foreach (SavingParameterAdapter parameter in parameters)
                {
                    // Auto-flush is turned back on just before the last write, so that write flushes
                    // the whole batch.
                    if (bulkWrite && i == parameters.Count - 1)
                    {
                        this.Connection.EnableSRAutoFlush();
                    }

                    this.SaveParameter(parameter, this.isImport);

                    i++;
                    this.ProgressViewModel.ProgressValue += (95d / parameters.Count * parameterCountPercentage);
                }
            }
            finally
            {
                if (bulkWrite && i < parameters.Count - 1)
                {
                    this.Connection.EnableSRAutoFlush();
                }
            }
        }

        /// <summary>
        /// Saves view values to the inverter.
        /// </summary>
        /// <param name="showSuccessMessage">Flag indicating whether the success message should be shown or not.</param>
        private void PerformTheActualSave(bool showSuccessMessage)
        {
            this.ProgressViewModel.ProgressValue = 0;

            // All groups are built before anything is written, because every write takes its
            // parameter out of ParametersModified.
            List<SavingParameterAdapter> srParametersToSave = this.ParametersModified.Where(p => p.StoredTo == Location.SRWithRecording).ToList();
            List<SavingParameterAdapter> ltParametersToSave = this.ParametersModified.Where(p => p.StoredTo == Location.LongTerm).ToList();
            // Changed parameters that are neither SR nor LT and not storable are never written, so
            // progress can end below 95 before the final 5 is added.
            List<SavingParameterAdapter> srNoRecordingParametersToSave = this.ParametersModified.Where(p => p.StoredTo != Location.LongTerm && p.StoredTo != Location.SRWithRecording && p.Parameter.Parameter.Flags.IsStorable).ToList();

            double srParametersCount = srParametersToSave.Count;
            double ltParametersCount = ltParametersToSave.Count;
            // The total is taken before the writes; read afterwards it would shrink and distort
            // the share of each group.
            int total = ParametersModified.Count;

            if (srNoRecordingParametersToSave.Count != 0)
            {
                this.SaveSRParameters(srNoRecordingParametersToSave, (double)srNoRecordingParametersToSave.Count / total);
            }

            if (srParametersToSave.Count != 0)
            {
                this.SaveSRParameters(srParametersToSave, srParametersCount / total);
            }

            if (ltParametersToSave.Count != 0)
            {
                this.SaveLTParameters(ltParametersToSave, ltParametersCount / total);
            }
           
            // The last 5 % is kept for the end, so the bar only reaches 100 once every group has
            // been written.
            this.ProgressViewModel.ProgressValue += 5;
            this.lastSaveSucceeded = true;

            if (showSuccessMessage)
            {
                this.OnSaveCompletedSuccessfully();
            }
        }

        /// <summary>
        /// Save changes and close window.
        /// </summary>
        private void OnSaveViewAndClose()
        {
            // With nothing modified the window closes at once. Otherwise closing is passed as the
            // callback, so it runs after the save task when the save succeeded.
            if (IsModified)
            {
                this.OnSaveView(delegate { if (this.lastSaveSucceeded) { this.CloseWindow(); } });
            }
            else
            {
                this.CloseWindow();
            }
        }

        /// <summary>
        /// Closes window.
        /// </summary>
        private void CloseWindow()
        {
            // Closing goes through CancelCommand and so uses the same path as cancelling.
            this.CancelCommand.Execute(null);
        }
    }
}
