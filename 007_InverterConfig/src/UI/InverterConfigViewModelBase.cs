using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Business;
using Business.Exceptions;
using log4net;
using System.Reflection;
using GalaSoft.MvvmLight;
using InverterConfig.Constants;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Properties;


namespace InverterConfig.UI
{
    /// <summary>
    /// This is the base class for all viewmodel.
    /// It provides a Busy spinner window and implements the IDataErrorInfo interface.
    /// </summary>
    public abstract class InverterConfigViewModelBase : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// GetCurrentMethod runs inside the constructor of this class, so every derived view model
        /// logs under this base class's name.
        /// </summary>
        protected readonly ILog Ilog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The same logger under the names the derived view models read.
        /// </summary>
        protected ILog log { get { return Ilog; } }

        /// <summary>
        /// The same logger as <see cref="log"/>.
        /// </summary>
        protected ILog Log { get { return Ilog; } }

        /// <summary>
        /// The same logger as <see cref="log"/>.
        /// </summary>
        protected ILog Logger { get { return Ilog; } }

        /// <summary>
        /// Carries close-window requests for this view model (see ExecuteCancel).
        /// </summary>
        protected MessageRequestService requestService;

        // list of child view models with validation errors
        private List<InverterConfigViewModelBase> childrenErrors = new List<InverterConfigViewModelBase>();

        // dictionary of validation errors
        private IDictionary<string, IList<string>> errors = new Dictionary<string, IList<string>>();
        // flag if this view model has own validation errors
        private bool hasOwnValidationErrors;
        // flag if any child have validation errors
        private bool hasChildrenValidationErrors;
        // initializing state, while initializing = true busy cursor will not be raised with Busy flag
        private bool initializing = true;
        // flag if mouse cursor has been pushed to busy mouse cursor stack
        private bool cursorPushed;
        /// <summary>
        /// Event if validation errors has changed
        /// </summary>
        public event HasErrorsEventhandler ErrorsChanged;

        /// <summary>
        /// The delegate for handling validation errors
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The <see cref="HasErrorsChangedEventArgs"/> instance containing the event data.</param>
        public delegate void HasErrorsEventhandler(object sender, HasErrorsChangedEventArgs e);
        // public accessible stack of busy cursors
        public static Stack<Cursor> cursors = new Stack<Cursor>();
        private double nominalVoltage;
        private double nominalFrequency;
        private bool busy;

        /// <summary>
        /// A null connection is allowed; the parameterless constructor passes null.
        /// </summary>
        protected InverterConfigViewModelBase(Connection connection)
        {
            requestService = new MessageRequestService();
            Connection = connection;

            // initialize the busy flag (change only via InitCursor method)
            Busy = false;

            // From here on, changing Busy also switches the mouse override cursor. While
            // initializing was true, the setter only raised PropertyChanged.
            initializing = false;

            // The mouse shall be the wait cursor when loading the UI and reset when loading all the parameters is done.
            InitCursor();
        }

        protected InverterConfigViewModelBase()
            : this(null)
        {
        }

        public double NominalVoltage
        {
            get { return nominalVoltage; }
            set
            {
                if (nominalVoltage.Equals(value)) return;
                nominalVoltage = value;
                RaisePropertyChanged("NominalVoltage");
            }
        }

        public double NominalFrequency
        {
            get { return nominalFrequency; }
            set
            {
                if (nominalFrequency.Equals(value)) return;
                nominalFrequency = value;
                RaisePropertyChanged("NominalFrequency");
            }
        }

        /// <summary>
        /// Is the ViewModel busy or not.
        /// </summary>
        public bool Busy
        {
            // Setting it to true shows the wait cursor and setting it to false clears the
            // override. This only happens after construction and while an Application exists.
            get { return busy; }
            set
            {
                // An unchanged value returns early, so repeated sets neither raise PropertyChanged
                // nor touch the cursor.
                if (busy == value) return;

                busy = value;
                RaisePropertyChanged("Busy");

                // With no Application, for example in tests, there is no dispatcher to change the
                // cursor on.
                if ((initializing) || (Application.Current == null)) return;

                ExecuteOnUI(() => Mouse.OverrideCursor = busy ? Cursors.Wait : null);
            }
        }


        private ICommand cancelCommand;
        public virtual ICommand CancelCommand
        {
            // Created lazily once and then reused, so bindings always see the same instance.
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new RelayCommand(param => ExecuteCancel());
                    return cancelCommand;
            }
        }

        protected virtual void ExecuteCancel()
        {
            requestService.RequestCloseWindow(this);
        }

        public Connection Connection { get; set; }

        /// <summary>
        /// Any non-arrow override cursor is saved on the shared static stack and replaced by the
        /// arrow. Only this instance records that it pushed, so RestoreCursor pops only what it
        /// added. Because the stack is shared, windows must restore in the reverse order in which
        /// they pushed.
        /// </summary>
        public void InitCursor()
        {
            ExecuteOnUI(() =>
                {
                    if ((Mouse.OverrideCursor != null) &&
                        (Mouse.OverrideCursor != Cursors.Arrow))
                    {
                        cursors.Push(Mouse.OverrideCursor);
                        Mouse.OverrideCursor = Cursors.Arrow;
                        cursorPushed = true;
                    }
                }

             );          
        }

        /// <summary>
        /// Called from WindowBase when the window closes. It sets the override cursor without going
        /// through the dispatcher, so it must be called on the UI thread.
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
        /// Gets the validation error mesage from the view model, according to the interface.
        /// </summary>
        /// <value>The error.</value>
        public virtual string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified column name.
        /// </summary>
        public virtual string this[string columnName]
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Execute a method on the UI thread.
        /// </summary>
        /// <param name="action">The action.</param>
        public void ExecuteOnUI(Action action)
        {
            // Dispatcher.Invoke is synchronous. The caller blocks until the action has run on the
            // UI thread. Without an Application the action is not run at all, only logged.
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(action);
            else
            {
                // Used when the delegate has no declaring type.
                string moduleName = "Unknown";

                if (action.Method.DeclaringType != null)
                    moduleName = action.Method.DeclaringType.Name;
                Ilog.WarnFormat("Tried to execute action when application is null: {0}.{1}", moduleName, action.Method.Name);
            }
        }

        /// <summary>
        /// Clears all saved validation errors.
        /// </summary>
        public void ClearAllErrors()
        {
            // save the current validation state
            bool hasValidationErrors = HasValidationErrors;

            // The earlier state was captured first, so the event fires only if the combined
            // own-or-child state actually changes.
            errors.Clear();
            hasOwnValidationErrors = false;

            // Children are cleared recursively before the list is dropped, so they stop reporting
            // errors too.
            foreach (InverterConfigViewModelBase child in childrenErrors)
                child.ClearAllErrors();
            childrenErrors.Clear();
            hasChildrenValidationErrors = false;

            // check and raise validation if it has been changed
            if (hasValidationErrors != HasValidationErrors)
                RaiseHasErrorsChanged(HasValidationErrors);
        }

        /// <summary>
        /// Gets the errors from a given property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public IList<string> GetErrors(string propertyName)
        {
            // Returns null, not an empty list, for an empty name or a property without errors.
            if (string.IsNullOrEmpty(propertyName) || !errors.ContainsKey(propertyName))
                return null;
            return errors[propertyName];
        }

        /// <summary>
        /// Update the language settings for all strings which can be changed from the preferences dialog.
        /// Initial this function is introduced to update strings in the measures viewmodel.
        /// </summary>
        public virtual void UpdateLanguageSettings()
        {
        }


        /// <summary>
        /// Gets a value indicating whether any validation errors exists.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has validation errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasValidationErrors
        {
            // True if this view model or any registered child has errors. The child part is only
            // recomputed in ValidationAddChild and ClearAllErrors.
            get { return hasOwnValidationErrors || hasChildrenValidationErrors; }
        }

        /// <summary>
        /// Adds the children to the list of ViewModels to monitor for errors.
        /// </summary>
        /// <param name="newChild">The new child.</param>
        protected void ValidationAddChild(InverterConfigViewModelBase newChild)
        {
            // Only add the child if it is not already added
            if (!childrenErrors.Contains(newChild))
            {
                // Children stay in the list even without errors, so ClearAllErrors reaches them
                // later.
                childrenErrors.Add(newChild);
            }

            // remember that this has children validation errors
            hasChildrenValidationErrors = childrenErrors.Any(c => c.HasValidationErrors);
        }

        /// <summary>
        /// All Validation* helpers follow one pattern. They return the message on failure and null
        /// on success. They add or remove only this one message, so other messages on the same
        /// property survive. Here null, empty or whitespace-only names fail.
        /// </summary>
        protected string ValidationCheckEmptyName(string name, string propertyName, string errorMessage)
        {
            string errorValue = null;
            if (string.IsNullOrWhiteSpace(name))
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        protected string ValidationMaxName(string name, string propertyName, string errorMessage)
        {
            string errorValue = null;
            // Name must not be null. The limit is 255 characters: 255 passes, 256 fails.
            if (name.Length > 255)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }



        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="error">The error.</param>
        protected void AddError(string propertyName, string error)
        {
            // add propety name to dictionary
            if (!errors.ContainsKey(propertyName))
                errors[propertyName] = new List<string>();

            // add error to property if not already added
            if (!errors[propertyName].Contains(error))
            {
                // hasOwnValidationErrors counts properties, not messages. A second message on a
                // property that already has one raises no event.
                errors[propertyName].Add(error);

                // remember old validation value
                bool hasValidationErrors = hasOwnValidationErrors;

                // set new validation state
                hasOwnValidationErrors = errors.Count > 0;

                // raise validation error only when validation state has changed
                if (hasValidationErrors != hasOwnValidationErrors)
                    RaiseHasErrorsChanged(HasValidationErrors);
            }
        }

        /// <summary>
        /// Raised with the combined own-or-child state, not just this instance's state.
        /// </summary>
        protected void RaiseHasErrorsChanged(bool hasErrors)
        {
            if (ErrorsChanged != null)
                ErrorsChanged(this, new HasErrorsChangedEventArgs(hasErrors));            
        }

        /// <summary>
        /// Removes the error.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RemoveError(string propertyName)
        {
            // Drops every message of the property at once, unlike the overload that takes an
            // error.
            if (errors.ContainsKey(propertyName))
            {
                errors.Remove(propertyName);

                // remember old validation value
                bool hasValidationErrors = hasOwnValidationErrors;

                // set new validation state
                hasOwnValidationErrors = errors.Count > 0;

                // raise validation error only when validation state has changed
                if (hasValidationErrors != hasOwnValidationErrors)
                    RaiseHasErrorsChanged(HasValidationErrors);
            }
        }

        protected void RemoveError(string propertyName, string error)
        {
            if (errors.ContainsKey(propertyName) &&
                errors[propertyName].Contains(error))
            {
                // A property whose last message is removed is deleted, so errors.Count keeps
                // reflecting only properties that still have errors.
                errors[propertyName].Remove(error);

                // remove propety name if empty
                if (errors[propertyName].Count == 0)
                    errors.Remove(propertyName);

                // remember old validation value
                bool hasValidationErrors = hasOwnValidationErrors;

                // set new validation state
                hasOwnValidationErrors = errors.Count > 0;

                // raise validation error only when validation state has changed
                if (hasValidationErrors != hasOwnValidationErrors)
                    RaiseHasErrorsChanged(HasValidationErrors);
            }
        }

        protected string ValidationCheckIllegalCharactersInPath(string name, string propertyName, string errorMessage)
        {
            // Null or empty input returns early without removing an error that was recorded
            // earlier.
            if (string.IsNullOrEmpty(name))
                return null;

            string errorValue = null;

            // Uses the folder character set, which can differ from the file-name set used below.
            if (name.IndexOfAny(GenericConstants.DefaultFileLocationIllegalCharacters) != -1)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        protected string ValidationCheckIllegalCharacters(string name, string propertyName, string errorMessage)
        {
            if (string.IsNullOrEmpty(name))
                return null;


            string errorValue = null;

            if (name.IndexOfAny(GenericConstants.DefaultFilenameIllegalCharacters) != -1)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        protected string ValidationCheckAlreadyExistsFile(string projectName, string projectPath, string propertyName, string errorMessage)
        {
            string errorValue = null;
            // The project folder is path plus name. A blank name always passes.
            if (!String.IsNullOrWhiteSpace(projectName) && Directory.Exists(System.IO.Path.Combine(projectPath, projectName)))
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        protected string ValidationCheckPathWrongFormated(string path, string propertyName, string errorMessage)
        {
            string errorValue = null;

            // ArgumentException and NotSupportedException, which Path.GetFullPath can throw, and the
            // UriFormatException of a relative or malformed path are reported as this validation error.
            try
            {
                //Transforma a 'file://...' em 'C:\...'
                Uri uri = new Uri(path);
                String dir = uri.LocalPath;
                String full = Path.GetFullPath(dir);
                String[] path_split = full.Split('\\');

                if (path_split.Any(x => x == null))
                {
                    errorValue = errorMessage;
                    AddError(propertyName, errorMessage);
                }
            }
            catch (ArgumentException)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            catch (NotSupportedException)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            catch (UriFormatException)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        protected string ValidationCheckPathWritable(string path, string propertyName, string errorMessage)
        {
            string errorValue = null;
            bool isWritable = true;
            // Probe file in the checked folder. DeleteOnClose removes it when the stream is
            // disposed.
            string file = Path.Combine(path, Path.GetRandomFileName());
            
            // A folder that does not exist counts as writable here. Only
            // UnauthorizedAccessException marks the folder as not writable.
            if (Directory.Exists(path))
            {
                try
                {
                    if (Directory.Exists(path))
                    {
                        using (File.Create(file, 1, FileOptions.DeleteOnClose))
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

                    // delete test file
                    File.Delete(file);
                }
            }

            if (!isWritable)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        /// <summary>
        /// Local drive paths give a file URI that counts as loopback, for example C:\data. Paths
        /// naming a remote host fail.
        /// </summary>
        protected string ValidataCheckIsLocalPath(string path, string propertyName, string errorMessage)
        {
            string errorValue = null;
            try
            {
                var newUri = new Uri(path);
                bool errorFree = newUri.IsLoopback;
                if (errorFree == false)
                {
                    errorValue = errorMessage;
                    AddError(propertyName, errorMessage);
                }
            }
            catch (UriFormatException e)
            {
                Ilog.Warn("ValidataCheckIsLocalPath: Error occurred", e);
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }

            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }

        protected string ValidateCheckPathExists(string path, string propertyName, string errorMessage)
        {
            string errorValue = null;
            // Relies on the DirectoryInfo constructor. An unusable path string throws instead of
            // producing the error message.
            var path1 = new DirectoryInfo(path);
            if (path1.Exists)
            {
                if (errorValue == null)
                    RemoveError(propertyName, errorMessage);

                return errorValue;
            }

            errorValue = errorMessage;
            AddError(propertyName, errorMessage);
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);

            return errorValue;
        }

        protected string ValidateCheckFilePathExists(string path, string propertyName, string errorMessage)
        {
            string errorValue = null;
            var info = new FileInfo(path);
            if (info.Exists)
            {
                if (errorValue == null)
                    RemoveError(propertyName, errorMessage);

                return errorValue;
            }

            errorValue = errorMessage;
            AddError(propertyName, errorMessage);
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);

            return errorValue;
        }

        /// <summary>
        /// Validation check path/folder writable
        /// </summary>
        /// <param name="path">Path/folder to check</param>
        /// <param name="propertyName"> PropertyName in hashmap </param>
        /// <param name="errorMessage"> Error message </param>
        /// <returns> Null is no error exist or an error message</returns>
        protected string ValidationCheckFolderWritable(string path, string propertyName, string errorMessage)
        {
            string errorValue = null;
            bool isWritable = true;

            // The path must be absolute for the Uri constructor. Example: "C:\a\b" splits into
            // ["C:","a","b"], and path_act starts as "C:\" because Path.Combine needs the drive
            // root with a trailing separator.
            Uri uri = new Uri(path);
            String dir = uri.LocalPath;
            String full = Path.GetFullPath(dir);
            String[] path_split = full.Split('\\');
            bool[] directory_created = new bool[path_split.Length];
            string path_act = path_split[0].EndsWith(":") ? path_split[0] + "\\" : path_split[0];

            // A path ending in a backslash skips the whole check and is treated as writable.
            if (path[path.Length - 1] != '\\')
            {
                try
                {
                    //Create directory's if don't exist to check if path is writable
                    for (int i = 1; i < path_split.Length; i++)
                    {
                        // Missing folders are created level by level, and each one is flagged so
                        // that only these folders get removed afterwards.
                        path_act = Path.Combine(path_act, path_split[i]);
                        if (!Directory.Exists(path_act))
                        {
                            Directory.CreateDirectory(path_act);
                            directory_created[i] = true;
                        }
                    }

                    //Check if path is writable
                    string tempFileName = Path.Combine(path, Path.GetRandomFileName());
                    using (File.Create(tempFileName))
                    {
                    }
                    File.Delete(tempFileName);

                    //If the path was necessary created by the checking process then we delete it again
                    for (int i = path_split.Length - 1; i >= 1; i--)
                    {
                        if (directory_created[i])
                        {
                            Directory.Delete(path_act);

                            //Delete last character in path_act
                            int j = 0;
                            for (int k = path_act.Length - 1; k > 0; k--)
                            {
                                if (path_act[k] == '\\')
                                {
                                    j = k;
                                    break;
                                }
                            }

                            path_act = path_act.Substring(0, j);
                        }
                    }

                }
                catch (UnauthorizedAccessException)
                {
                    // Only a denied access counts as not writable. Other IO exceptions propagate
                    // to the caller.
                    isWritable = false;
                }
            }


            if (!isWritable)
            {
                errorValue = errorMessage;
                AddError(propertyName, errorMessage);
            }
            if (errorValue == null)
                RemoveError(propertyName, errorMessage);
            return errorValue;
        }
    }
}
