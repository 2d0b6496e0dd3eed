/*
 * Provides the shared base for the application's view models: change-notified nominal values, a
 * Busy flag that drives the wait cursor, a cancel command that closes the window, and a validation
 * store of error messages per property. Derived view models call the ValidationCheck… helpers from
 * their setters. Each helper either adds its message through AddError or removes that same message
 * through RemoveError, and returns the message or null. Those two methods recompute
 * hasOwnValidationErrors and raise ErrorsChanged only when the combined HasValidationErrors state
 * may have flipped. Child view models registered with ValidationAddChild contribute to that
 * combined state. A static cursor stack is shared by every instance, so InitCursor and
 * RestoreCursor calls must pair up in last-in, first-out order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Business;
using ComDLL.Device.DeviceParameters;
using GalaSoft.MvvmLight;
using log4net;
using InverterConfig.Constants;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using Application = System.Windows.Application;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// Also implements IDataErrorInfo, but its Error and indexer members report nothing unless a
    /// derived class overrides them; real validation state lives in the errors dictionary.
    /// </summary>
    public abstract class MelriTroViewModelBase : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Resolved from the declaring type of this member, so every derived view model logs under
        /// this base class's logger name.
        /// </summary>
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Child view models whose validation state is folded into HasValidationErrors; a child is
        /// added at most once.
        /// </summary>
        private readonly IList<MelriTroViewModelBase> childrenErrors = new List<MelriTroViewModelBase>();
        /// <summary>
        /// Maps a property name to its distinct error messages; a key is removed as soon as its
        /// list becomes empty, so Count &gt; 0 means at least one own error exists.
        /// </summary>
        private readonly IDictionary<string, IList<string>> errors = new Dictionary<string, IList<string>>();

        /// <summary>
        /// Snapshot of whether any registered child had errors, recomputed only in
        /// ValidationAddChild and reset in ClearAllErrors.
        /// </summary>
        private bool hasChildrenValidationErrors;

        private Connection connection;

        /// <summary>
        /// True only while OnCloseView is raising CloseWindow, so the closing handler can tell a
        /// close it started from one started by the user.
        /// </summary>
        private bool okCancelClosing;
        /// <summary>
        /// Records whether this instance pushed onto the shared cursors stack, so RestoreCursor
        /// pops only what InitCursor pushed.
        /// </summary>
        private bool cursorPushed;

        private double nominalVoltage;
        private double nominalFrequency;

        private bool busy;
        /// <summary>
        /// Starts true so that assigning Busy inside the constructor does not touch the mouse
        /// cursor; it is cleared once construction ends.
        /// </summary>
        private bool initializing = true;

        private ICommand cancelCommand;
        private bool hasOwnValidationErrors;

        /// <summary>
        /// A null connection is accepted; the parameterless constructor passes null.
        /// </summary>
        protected MelriTroViewModelBase(Connection connection)
        {
            Connection = connection;
            Busy = false;
            initializing = false;
        }

        protected MelriTroViewModelBase()
            : this(null)
        {
        }

        #region delegates

        /// <summary>
        /// Signatures for events that derived view models raise toward their views.
        /// </summary>
        public delegate void DrawChartEvent(object sender, DrawChartEventArgs e);

        public delegate void DrawGraphEvent(object sender, DrawGraphEventArgs e);

        public delegate void ErrorEvent(object sender, string message, MessageBoxImage icon);

        public delegate void GeneralEvent(object sender, string message, MessageBoxImage icon);

        public delegate void HasErrorsEventhandler(object sender, HasErrorsChangedEventArgs e);

        public delegate void RebootEvent(object sender, ActionAfterRebootEventArgs e);

        public delegate MessageBoxResult RequestMessageBoxEvent(object sender, RequestMessageBoxEventArgs args);

        public delegate void RequestPasswordEvent(object sender, PasswordEventArgs e);

        public delegate void ViewEvent(object sender, EventArgs e);

        public delegate void WaitAndReconectEvent(object sender, ActionAfterRebootEventArgs e);

        #endregion

        #region events

        public event RequestPasswordEvent RequestPassword;

        public event RequestMessageBoxEvent RequestMessageBox;

        public event ViewEvent CloseWindow;

        /// <summary>
        /// Carries the combined own-plus-children error state, not only this instance's own errors.
        /// </summary>
        public event HasErrorsEventhandler ErrorsChanged;

        #endregion

        public double NominalVoltage
        {
            get { return nominalVoltage; }
            set
            {
                // Returning early on an unchanged value suppresses a redundant PropertyChanged;
                // double.Equals also treats NaN as equal to NaN.
                if (nominalVoltage.Equals(value))
                {
                    return;
                }
                nominalVoltage = value;
                RaisePropertyChanged("NominalVoltage");
            }
        }

        public double NominalFrequency
        {
            get { return nominalFrequency; }
            set
            {
                if (nominalFrequency.Equals(value))
                {
                    return;
                }
                nominalFrequency = value;
                RaisePropertyChanged("NominalFrequency");
            }
        }

        /// <summary>
        /// Setting true shows the wait cursor and setting false restores the arrow; while true, the
        /// window's closing handler cancels user-initiated closes.
        /// </summary>
        public bool Busy
        {
            get
            {
                return busy;
            }
            set
            {
                if (busy == value)
                {
                    return;
                }

                busy = value;

                RaisePropertyChanged("Busy");
                // The property change is still raised during construction; only the cursor update
                // is skipped.
                if (initializing)
                {
                    return;
                }

                if (Application.Current != null)
                {
                    // Mouse.OverrideCursor belongs to the UI thread, so the change is marshalled
                    // synchronously through the dispatcher and the setter may be called from
                    // worker threads.
                    Application.Current.Dispatcher.Invoke(
                        (Action) (() => { Mouse.OverrideCursor = busy ? Cursors.Wait : Cursors.Arrow; }));
                }
            }
        }

        /// <summary>
        /// Created lazily on first access and then reused, so bindings always see the same command
        /// instance.
        /// </summary>
        public virtual ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new RelayCommand(param => OnCloseView());
                }

                return cancelCommand;
            }
        }

        public Connection Connection
        {
            get
            {
                return connection;
            }

            // The connection is fixed at construction; derived classes can only read it.
            private set
            {
                connection = value;
            }
        }

        /// <summary>
        /// Fixed empty strings mean IDataErrorInfo reports no errors unless a derived class
        /// overrides these members.
        /// </summary>
        public virtual string Error
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shared by all instances, so cursors saved by different view models interleave in
        /// last-in, first-out order.
        /// </summary>
        public static Stack<Cursor> cursors = new Stack<Cursor>();

        /// <summary>
        /// Runs the action synchronously on the UI thread; without a current Application the action
        /// is skipped and only a warning naming its declaring type and method is logged.
        /// </summary>
        public void ExecuteOnUI(Action action)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(action);
            }
            else
            {
                var actionClassname = "Unknown";

                if (action.Method.DeclaringType != null)
                {
                    actionClassname = action.Method.DeclaringType.Name;
                }

                log.WarnFormat("Tried to execute action when application is null: {0}.{1}", actionClassname, action.Method.Name);
            }
        }

        /// <summary>
        /// Only a non-arrow override cursor, such as a wait cursor, is saved and replaced by the
        /// arrow; a null or arrow cursor leaves the stack and cursorPushed unchanged.
        /// </summary>
        public void InitCursor()
        {
            if (Mouse.OverrideCursor != null && Mouse.OverrideCursor != Cursors.Arrow)
            {
                cursors.Push(Mouse.OverrideCursor);
                Mouse.OverrideCursor = Cursors.Arrow;
                cursorPushed = true;
            }
        }

        /// <summary>
        /// Has no effect unless InitCursor pushed on this instance; a second call does nothing
        /// because cursorPushed is cleared.
        /// </summary>
        public void RestoreCursor()
        {
            if (cursorPushed)
            {
                Mouse.OverrideCursor = cursors.Pop();
                cursorPushed = false;
            }
        }

        /// <summary>
        /// Clears this instance's errors and then every child's recursively, and forgets the
        /// children. ErrorsChanged is raised once, and only when the combined state actually went
        /// from errors to none.
        /// </summary>
        public void ClearAllErrors()
        {
            bool prevHasValidationState = HasValidationErrors;

            errors.Clear();
            hasOwnValidationErrors = false;

            foreach (var child in childrenErrors)
            {
                child.ClearAllErrors();
            }

            childrenErrors.Clear();
            hasChildrenValidationErrors = false;

            if (prevHasValidationState != HasValidationErrors)
            {
                RaiseHasErrorsChanged(HasValidationErrors);
            }
        }

        #region Error handling

        /// <summary>
        /// Returns null for a null, empty or unknown property name; otherwise it returns the stored
        /// list itself, which later AddError and RemoveError calls modify.
        /// </summary>
        public IList<string> GetErrors(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName) ||
                    !errors.ContainsKey(propertyName))
            {
                return null;
            }

            return errors[propertyName];
        }

        #endregion

        public virtual void UpdateLanguageSettings() { }

        /// <summary>
        /// True when this instance or any registered child (as of the last ValidationAddChild) has
        /// errors.
        /// </summary>
        public bool HasValidationErrors
        {
            get
            {
                return hasOwnValidationErrors || hasChildrenValidationErrors;
            }
        }

        internal void OnRequestPassword(Connection connection, System.Collections.ObjectModel.Collection<PasswordLevel> levels)
        {
            if (RequestPassword != null)
            {
                RequestPassword(this, new PasswordEventArgs(connection, levels));
            }
        }

        /// <summary>
        /// Handler for the window's closing event: a close started by OnCloseView always proceeds,
        /// an idle view closes, and only a user close while Busy is cancelled.
        /// </summary>
        internal void OnCloseView(object sender, CancelEventArgs e)
        {
            if (okCancelClosing)
            {
                return;
            }

            if (!Busy)
            {
                return;
            }

            e.Cancel = true;
        }

        protected void OnRequestMessageBox(RequestMessageBoxEventArgs args)
        {
            if (RequestMessageBox != null)
            {
                RequestMessageBox(this, args);
            }
        }

        /// <summary>
        /// okCancelClosing is set only around the CloseWindow call so the closing handler lets this
        /// close through; with no subscriber nothing is closed.
        /// </summary>
        protected virtual void OnCloseView()
        {
            log.Info("OnCloseView entered");
                if (CloseWindow != null)
                {
                    okCancelClosing = true;
                    CloseWindow(this, new EventArgs());
                    okCancelClosing = false;
                }
            log.Info("OnCloseView exited");
        }

        /// <summary>
        /// Registers the child once and recomputes the children flag from every registered child;
        /// it does not raise ErrorsChanged itself.
        /// </summary>
        protected void ValidationAddChild(MelriTroViewModelBase newChild)
        {
            if (!childrenErrors.Contains(newChild))
            {
                childrenErrors.Add(newChild);
            }
            hasChildrenValidationErrors = childrenErrors.Any(c => c.HasValidationErrors);
        }

        /// <summary>
        /// A null, empty or whitespace-only name is an error. On success only this specific message
        /// is removed, so other messages for the same property stay.
        /// </summary>
        protected string ValidationCheckEmptyName(string name, string propertyName, string errorMessage)
        {
            string result = null;
            if (string.IsNullOrWhiteSpace(name))
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Up to 255 characters are accepted and 256 is rejected; the name must not be null because
        /// Length is read directly.
        /// </summary>
        protected string ValidationMaxName(string name, string propertyName, string errorMessage)
        {
            string result = null;
            if (name.Length > 255)
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Duplicate messages for a property are ignored, so adding the same error twice changes
        /// nothing and raises no event.
        /// </summary>
        protected void AddError(string propertyName, string error)
        {
            if (!errors.ContainsKey(propertyName))
            {
                errors[propertyName] = new List<string>();
            }

            if (!errors[propertyName].Contains(error))
            {
                errors[propertyName].Add(error);
                var prevHasValidationState = hasOwnValidationErrors;
                // The event fires only on the first own error, that is when the flag goes from
                // false to true.
                hasOwnValidationErrors = errors.Count > 0;
                if (prevHasValidationState != hasOwnValidationErrors)
                {
                    RaiseHasErrorsChanged(HasValidationErrors);
                }
            }
        }

        protected void RaiseHasErrorsChanged(bool hasErrors)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new HasErrorsChangedEventArgs(hasErrors));
            }
        }

        /// <summary>
        /// Drops every message for the property at once, unlike the two-argument overload.
        /// </summary>
        protected void RemoveError(string propertyName)
        {
            if (errors.ContainsKey(propertyName))
            {
                errors.Remove(propertyName);
                var prevHasValidationState = hasOwnValidationErrors;
                hasOwnValidationErrors = errors.Count > 0;
                if (prevHasValidationState != hasOwnValidationErrors)
                {
                    RaiseHasErrorsChanged(HasValidationErrors);
                }
            }
        }

        /// <summary>
        /// Removing an absent message is a no-op. When the last message of a property goes, the key
        /// is removed so errors.Count still reflects whether any own error remains.
        /// </summary>
        protected void RemoveError(string propertyName, string error)
        {
            if (errors.ContainsKey(propertyName) &&
                    errors[propertyName].Contains(error))
            {
                errors[propertyName].Remove(error);
                // Keeping empty lists would leave errors.Count above zero and the own-error flag
                // stuck at true.
                if (errors[propertyName].Count == 0)
                {
                    errors.Remove(propertyName);
                }
                var prevHasValidationState = hasOwnValidationErrors;
                hasOwnValidationErrors = errors.Count > 0;
                if (prevHasValidationState != hasOwnValidationErrors)
                {
                    RaiseHasErrorsChanged(HasValidationErrors);
                }
            }
        }

        /// <summary>
        /// A null or empty name returns null at once, without removing any earlier error for this
        /// property; the character set checked is the one for directory locations.
        /// </summary>
        protected string ValidationCheckIllegalCharactersInPath(string name, string propertyName, string errorMessage)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            string errorMessageResult = null;
            if (name.IndexOfAny(GenericConstants.DefaultFileLocationIllegalCharacters) != -1)
            {
                errorMessageResult = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (errorMessageResult == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return errorMessageResult;
        }

        /// <summary>
        /// Same flow as the path variant, but checked against the character set for file names.
        /// </summary>
        protected string ValidationCheckIllegalCharacters(string name, string propertyName, string errorMessage)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            string errorMessageResult = null;
            if (name.IndexOfAny(GenericConstants.DefaultFilenameIllegalCharacters) != -1)
            {
                errorMessageResult = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (errorMessageResult == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return errorMessageResult;
        }

        /// <summary>
        /// Flags an error when a directory named projectName already exists inside projectPath; a
        /// blank project name always passes.
        /// </summary>
        protected string ValidationCheckAlreadyExistsFile(string projectName, string projectPath, string propertyName, string errorMessage)
        {
            string result = null;
            if (!string.IsNullOrWhiteSpace(projectName) && Directory.Exists(Path.Combine(projectPath, projectName)))
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// The path is accepted when it parses as an absolute URI whose local path Path.GetFullPath
        /// accepts. Parse failures of the three caught kinds become the error; any other exception
        /// propagates to the caller.
        /// </summary>
        protected string ValidationCheckPathWrongFormated(string path, string propertyName, string errorMessage)
        {
            string result = null;

            try
            {
                // A relative path such as "folder\sub" throws UriFormatException here and is
                // flagged, while "C:\data" yields the local path "C:\data".
                var localpath = new Uri(path).LocalPath;
                var value = Path.GetFullPath(localpath);
                string[] set = value.Split(Path.DirectorySeparatorChar);

                if (set.Any(x => x == null))
                {
                    result = errorMessage;
                    AddError(propertyName, errorMessage);
                }
            }
            catch (ArgumentException)
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }
            catch (NotSupportedException)
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }
            catch (UriFormatException)
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Tests writability by creating a randomly named file in the directory. A missing
        /// directory counts as writable, and only UnauthorizedAccessException marks it as not
        /// writable.
        /// </summary>
        protected string ValidationCheckPathWritable(string path, string propertyName, string errorMessage)
        {
            string result = null;
            var isWritable = true;

            var destFilePath = Path.Combine(path, Path.GetRandomFileName());
            if (Directory.Exists(path))
            {
                try
                {
                    if (Directory.Exists(path))
                    {
                        // DeleteOnClose removes the probe file when the stream is disposed; the
                        // finally block deletes it again in case creation failed part way.
                        using (File.Create(destFilePath, 1, FileOptions.DeleteOnClose))
                        {
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    isWritable = false;
                }
                finally
                {
                    File.Delete(destFilePath);
                }
            }

            if (!isWritable)
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Accepts only URIs that Uri.IsLoopback reports as the local machine, so a UNC path naming
        /// another server is flagged; text that is not a valid URI is logged and flagged.
        /// </summary>
        protected string ValidataCheckIsLocalPath(string path, string propertyName, string errorMessage)
        {
            string result = null;

            try
            {
                var uri = new Uri(path);
                if (!uri.IsLoopback)
                {
                    result = errorMessage;
                    AddError(propertyName, errorMessage);
                }
            }
            catch (UriFormatException exc)
            {
                log.Warn("ValidataCheckIsLocalPath: Error occurred", exc);
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Passes when a directory exists at the path; otherwise the message is added and returned.
        /// </summary>
        protected string ValidateCheckPathExists(string path, string propertyName, string errorMessage)
        {
            string result = null;
            var fi = new DirectoryInfo(path);
            if (fi.Exists)
            {
                if (result == null)
                {
                    RemoveError(propertyName, errorMessage);
                }
                return result;
            }

            result = errorMessage;
            AddError(propertyName, errorMessage);

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Passes when a file exists at the path; otherwise the message is added and returned.
        /// </summary>
        protected string ValidateCheckFilePathExists(string path, string propertyName, string errorMessage)
        {
            string result = null;
            var fi = new FileInfo(path);
            if (fi.Exists)
            {
                if (result == null)
                {
                    RemoveError(propertyName, errorMessage);
                }
                return result;
            }

            result = errorMessage;
            AddError(propertyName, errorMessage);

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Probes whether the folder could be written. Missing folders along the path are created,
        /// a random file is written and deleted in the target, and then only the folders created
        /// here are removed. A path ending in the directory separator skips the probe and passes.
        /// Only UnauthorizedAccessException marks the path as not writable; other IO errors
        /// propagate.
        /// </summary>
        protected string ValidationCheckFolderWritable(string path, string propertyName, string errorMessage)
        {
            string result = null;
            var isWritable = true;

            // Path is pointing to a hard disk.
            var localpath = new Uri(path).LocalPath;
            var value = Path.GetFullPath(localpath);

            var set = value.Split(Path.DirectorySeparatorChar);
            var foldersWritten = new bool[set.Length];

            // In order to test if a directory can be written, one has to write something. Since the user has
            // the option to set non excisting path, they need to be made.
            // Note the setPathSegment value to prevent this test be the only possibility if
            // Z:\folder\subfolder would be a possible file path, but the checks fails
            // because the current user does not have permissions to the Z: even to view the directory.
            var setPathSegment = set[0].EndsWith(":") ? set[0] + Path.DirectorySeparatorChar : set[0];
            // Indexing the last character requires a non-empty path, although an empty string
            // would already have failed in the Uri constructor.
            if (path[path.Length - 1] != Path.DirectorySeparatorChar)
            {
                try
                {
                    // Index 0 is the root segment, already in setPathSegment. Once one segment is
                    // missing, every deeper one is created too, so the created folders always form
                    // a trailing run of the path.
                    for (var i = 1; i < set.Length; i++)
                    {
                        setPathSegment = Path.Combine(setPathSegment, set[i]);
                        if (!Directory.Exists(setPathSegment))
                        {
                            Directory.CreateDirectory(setPathSegment);
                            foldersWritten[i] = true;
                        }
                    }

                    // now for a write test.
                    var destFilePath = Path.Combine(path, Path.GetRandomFileName());
                    // The probe file goes into the original path text, which after the loop exists
                    // on disk.
                    using (File.Create(destFilePath))
                    {
                    }
                    File.Delete(destFilePath);

                    // need to do clean-up of just the written folders
                    for (var folder = set.Length - 1; folder >= 1; folder--)
                    {
                        // Walks from the deepest segment; setPathSegment starts as the full path.
                        // For "C:\a\b" where only "C:\a" existed, folder 2 deletes "C:\a\b" and
                        // trims to "C:\a", and folder 1 is skipped because it was not created
                        // here.
                        if (foldersWritten[folder])
                        {
                            Directory.Delete(setPathSegment);

                            var backPath = 0;

                            // Finds the last separator after index 0 so the string can be cut back
                            // to the parent folder.
                            for (var i = setPathSegment.Length - 1; i > 0; i--)
                            {
                                if (setPathSegment[i] == Path.DirectorySeparatorChar)
                                {
                                    backPath = i;
                                    break;
                                }
                            }

                            setPathSegment = setPathSegment.Substring(0, backPath);
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Access denial at any step, whether creating folders, writing the file or
                    // deleting, makes the path unwritable; folders created before the failure stay
                    // in place.
                    isWritable = false;
                }
            }

            if (!isWritable)
            {
                result = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (result == null)
            {
                RemoveError(propertyName, errorMessage);
            }

            return result;
        }
    }
}
