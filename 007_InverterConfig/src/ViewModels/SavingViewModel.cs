/*
 * Writes the parameter values changed in a view to the connected inverter, with progress and
 * result reporting. The save command, and the OK command when something changed, run
 * ProgressSaveView on a progress task. There CheckHasErrors handlers can stop the save,
 * NeededPasswords derives the password levels, LevelD and LevelE require master mode or
 * activation, and PerformTheActualSave writes short-term parameters before long-term ones. Each
 * group is written in passes: first parameters with no password level, then one pass per needed
 * level after its password is set on the connection. Password-level fields, Faults and the result
 * flags are reset for each save and read by the later steps.
 */
using AE.Constants.Constants;
using Business;
using Business.Entities;
using Business.Enums;
using Business.Exceptions;
using Business.Managers;
using Business.ParameterAdapters;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Rtp;
using ComDLL.Protocols.Uss;
using InverterCertification;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.UserControls;
using InverterConfig.Views;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using System.Windows.Media;

namespace InverterConfig.ViewModels
{
    public abstract class SavingViewModel : ReadingViewModel
    {
        public delegate void CheckHasErrorsEvent(CheckHasErrorsEventArgs e);

        #region Fields

        /// <summary>
        /// Per-user file that IsSaveAllowed passes to the activation check. It sits in the product
        /// folder under the local application data directory, the same folder that FullProjectPath
        /// holds.
        /// </summary>
        protected readonly string ActivationStorageFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName, @"ActivationStorage.enc");

        protected readonly string FullProjectPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);

        /// <summary>
        /// Set false at the start of each ProgressSaveView and true only after PerformTheActualSave
        /// has written both groups, even when import writes recorded faults. OnSaveViewAndClose
        /// closes the view only when it is true.
        /// </summary>
        protected bool lastSaveSucceeded;

        /// <summary>
        /// Highest standard level that CheckForSavedPasswords found holding a stored password when
        /// a lower needed level has none. SetPasswordByLevel then writes that level's password
        /// instead of the lower one. This field and the flag below are reset before every save.
        /// </summary>
        private PasswordLevels upperStandardPasswordLevel = PasswordLevels.None;

        private bool upperPasswordLevelAlreadySet = false;

        /// <summary>
        /// When true, SaveParameter records protocol write failures as faults and carries on
        /// instead of aborting the whole save.
        /// </summary>
        private bool isImport;

        /// <summary>
        /// Parameter number and index of each write that failed during an import save.
        /// SaveParameters rebuilds it empty, and OnSaveCompletedSuccessfully lists it in the
        /// completion message.
        /// </summary>
        private List<ParameterEntity> faults;

        private bool isSaving;

        private bool isDataSavedWithSpecialFunction = false;

        private bool writingOrPasswordExceptionCaught;

        private ImageSource taskbarOverlay;

        #endregion Fields

        #region Constructors

        public SavingViewModel(Business.Connection connection)
            : base(connection)
        {
        }

        public SavingViewModel()
            : this(null)
        {
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised through OnErrorWhileSave with the message text and icon for each failed, refused
        /// or empty save.
        /// </summary>
        public event ErrorEvent ErrorWhenSave;

        /// <summary>
        /// Raised at the start of each save; the save goes ahead only if HasErrors is false once
        /// the handlers have run.
        /// </summary>
        public event CheckHasErrorsEvent CheckHasErrors;

        #endregion Events

        #region Properties

        protected bool IsImport
        {
            get
            {
                return isImport;
            }

            set
            {
                isImport = value;
                base.RaisePropertyChanged("IsImport");
            }
        }

        protected List<ParameterEntity> Faults
        {
            get { return faults; }
            set
            {
                faults = value;
                base.RaisePropertyChanged("Faults");
            }
        }

        /// <summary>
        /// Disabled while either a read or a save runs; the IsSaving setter also raises IsEnabled
        /// so bindings refresh.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return !IsReading && !IsSaving;
            }
        }

        public bool IsSaving
        {
            get
            {
                return isSaving;
            }

            set
            {
                isSaving = value;
                base.RaisePropertyChanged("IsSaving");
                base.RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// When no parameter has changed, decides whether the save still ends in the success
        /// message or in the no-changes message.
        /// </summary>
        public bool IsDataSavedWithSpecialFunction
        {
            get { return isDataSavedWithSpecialFunction; }
            set { isDataSavedWithSpecialFunction = value; }
        }

        /// <summary>
        /// Set by SaveParameter when an import write fails with a USS or RTP error. It makes
        /// OnSaveCompletedSuccessfully list Faults instead of showing the plain success text.
        /// </summary>
        public bool WritingOrPasswordExceptionCaught { get; set; }

        /// <summary>
        /// True as soon as one control's ControlValue differs from its InitialValue. Every
        /// ControlsList entry must be a SavingParameterAdapter with a non-null InitialValue,
        /// because the as cast and the Equals call are unguarded.
        /// </summary>
        public bool IsModified
        {
            get
            {
                var modified = false;

                for (int i = 0; i < ControlsList.Count; i++)
                {
                    var control = ControlsList[i] as SavingParameterAdapter;
                    if (!control.InitialValue.Equals(control.ControlValue))
                    {
                        modified = true;
                        break;
                    }
                }

                return modified;
            }
        }

        /// <summary>
        /// Recomputed on every access. A parameter drops out once SaveParameter has copied its
        /// ControlValue into InitialValue after a successful write.
        /// </summary>
        public List<SavingParameterAdapter> ParametersModified
        {
            get { return ControlsList.Select(d => d as SavingParameterAdapter).Where(c => !c.InitialValue.Equals(c.ControlValue)).ToList(); }
        }

        /// <summary>
        /// Keeps every special level (LevelD, LevelE) but only the highest standard level, because
        /// one standard password also covers the lower standard levels. Example: [LevelC, LevelD,
        /// L, LevelC], with L a standard level below LevelC, gives [LevelC, LevelD]. [LevelE,
        /// LevelE] gives [LevelE]. Distinct keeps first-appearance order, and that order sets the
        /// order of the save passes.
        /// </summary>
        public List<PasswordLevels> NeededPasswords
        {
            get
            {
                var neededPasswords = DetermineNeededPasswords();
                var specialPasswords = new List<PasswordLevels>()
                { 
                    PasswordLevels.LevelD,
                    PasswordLevels.LevelE
                };

                var regularPasswords = neededPasswords.Where(p => !specialPasswords.Contains(p)).ToList();

                if (regularPasswords.Count != 0)
                {
                    var highestStandardPassword = neededPasswords.Where(p => !specialPasswords.Contains(p)).Max();
                    return neededPasswords.Distinct().Where(p => specialPasswords.Contains(p) || p.Equals(highestStandardPassword)).ToList();
                }
                else
                    return neededPasswords.Distinct().ToList();
            }
        }

        /// <summary>
        /// One entry per changed parameter with a nonzero level, duplicates included. Enum.Parse on
        /// the level's ToString accepts either a member name or a numeric string.
        /// </summary>
        private List<PasswordLevels> DetermineNeededPasswords()
        {
            var parametersModifiedWithPasswordLevel = ParametersModified.Where(p => p.PasswordLevel != 0).ToList();

            return parametersModifiedWithPasswordLevel.Select(p => (PasswordLevels)Enum.Parse(typeof(PasswordLevels), p.PasswordLevel.ToString())).ToList();
        }

        public ImageSource TaskbarOverlay
        {
            get { return taskbarOverlay; }
            set
            {
                taskbarOverlay = value;
                RaisePropertyChanged(@"TaskbarOverlay");
            }
        }

        public bool IsSaveValid { get; set; }

        #endregion Properties

        #region ICommands & Actions

        private ICommand okCommand;

        /// <summary>
        /// Saves and then closes, or closes at once when nothing changed. The command is created on
        /// first access and reused after that.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    okCommand = new RelayCommand(param => OnSaveViewAndClose());
                }
                return okCommand;
            }
        }

        private ICommand saveCommand;

        /// <summary>
        /// Returns a command that executes the Save action.
        /// </summary>
        public virtual ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand(param => OnSaveView());
                }
                return saveCommand;
            }
        }

        #endregion ICommands & Actions

        #region Methods

        public void OnErrorWhileSave(string message, MessageBoxImage icon)
        {
            if (ErrorWhenSave != null)
            {
                ErrorWhenSave(this, message, icon);
            }
        }

        /// <summary>
        /// The callback is invoked before IsSaving is reset to false, so the view still reports
        /// itself as saving while the callback runs.
        /// </summary>
        protected virtual void OnSaveView(Action callback = null)
        {
            ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskSavingMessageText, () =>
            {
                IsSaving = true;
                //The actual save of parameters is executed in an outside/different thread, so that progress can be realized and UI be unfrozen.
                ProgressSaveView();
            }, () =>
            {
                if (callback != null)
                {
                    callback();
                }
                IsSaving = false;
            });
        }

        protected void OnCheckHasErrors(CheckHasErrorsEventArgs e)
        {
            if (CheckHasErrors != null)
            {
                CheckHasErrors(e);
            }
        }

        /// <summary>
        /// Runs on the progress task. It resets the per-save state, lets CheckHasErrors handlers
        /// stop the save, then either writes, refuses for missing activation, or reports that
        /// nothing changed. Connection, business and timeout failures become ErrorWhenSave
        /// messages. An ObjectDisposedException instead makes the connection report a disconnect,
        /// with no message.
        /// </summary>
        protected virtual void ProgressSaveView()
        {
            ProgressViewModel.ProgressValue = 0;

            lastSaveSucceeded = false;

            WritingOrPasswordExceptionCaught = false;

            var errorsEventArgs = new CheckHasErrorsEventArgs();
            OnCheckHasErrors(errorsEventArgs);


            if (!errorsEventArgs.HasErrors)
            {
                // Cleared here so that a higher level found during an earlier save cannot replace
                // passwords in this one.
                upperStandardPasswordLevel = PasswordLevels.None;
                upperPasswordLevelAlreadySet = false;

                try
                {
                    if (ParametersModified.Count != 0)
                    {
                        var requiredPasswords = NeededPasswords;

                        // Parameters at LevelD or LevelE need either command-line master mode or
                        // an activation record for this inverter's serial number and device type.
                        if (requiredPasswords.Contains(PasswordLevels.LevelD) || requiredPasswords.Contains(PasswordLevels.LevelE))
                        {
                            if (CommandLineHelper.MasterMode || IsSaveAllowed())
                                SaveParameters();
                            else
                            {
                                OnErrorWhileSave(Messages.InverterHasNoPermissionToEditValues, MessageBoxImage.Warning);
                            }
                        }
                        else
                        {
                            SaveParameters();
                        }
                    }
                    else
                    {
                        // With nothing changed, a save made through a special function still
                        // counts as a success.
                        if (IsDataSavedWithSpecialFunction)
                            OnSaveCompletedSuccessfully();
                        else
                            OnErrorWhileSave(Messages.NoChangesMadeMessageText, MessageBoxImage.Asterisk);
                    }
                }
                catch (DeviceNotConnectedException dncex)
                {
                    ef.Error(@"Error while saving parameters.", dncex);
                    string message = StringManager.SafeFormat(Messages.ConnectionLostDuringSaveMessage);
                    OnErrorWhileSave(message, MessageBoxImage.Asterisk);
                }
                catch (BusinessExceptionBase bex)
                {
                    ef.Error(@"Error while saving parameters.", bex);
                    OnErrorWhileSave(ExceptionsManager.HandleException(bex), MessageBoxImage.Asterisk);
                }
                catch (TimeoutException tx)
                {
                    ef.Error(@"Error while saving parameters.", tx);
                    OnErrorWhileSave(Messages.NotSavedParametersMessageText, MessageBoxImage.Asterisk);
                }
                catch (ObjectDisposedException odex)
                {
                    ef.Error(@"Error while saving parameters.", odex);
                    Connection.NotifyDisconnect();
                }
            }
            else
            {
                OnErrorWhileSave(Messages.CorrectErrorsMessageText, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Shows the result through OnRequestMessageBox, captioned with the product name. After
        /// failed import writes, each fault is formatted as " [PNU,Index] ". For example, faults
        /// (100,0) and (200,3) give " [100,0]  [200,3] " inside CouldNotWriteParametersMessage.
        /// </summary>
        protected void OnSaveCompletedSuccessfully()
        {
            string message = string.Empty;

            if (!WritingOrPasswordExceptionCaught)
            {
                message = Messages.SavedParametersMessageText;
            }
            else
            {
                string faultyParameters = string.Empty;
                foreach (var faultyParam in Faults)
                {
                    faultyParameters += string.Format(" [{0},{1}] ", faultyParam.PNU, faultyParam.Index);
                }

                message = string.Format(Messages.CouldNotWriteParametersMessage, faultyParameters);
            }
            var caption = AssemblyInformation.ProductName;
            var button = MessageBoxButton.OK;
            var icon = MessageBoxImage.Asterisk;

            var args = new RequestMessageBoxEventArgs(message, caption, button, icon);

            OnRequestMessageBox(args);
        }

        private bool IsSaveAllowed()
        {
            return ActivationManager.IsInverterActivated(Connection.Inverter.Properties.SerialNumber, Connection.Inverter.Properties.DeviceType, ActivationStorageFullPath);
        }

        private void SaveParameters()
        {
            // Returns the needed levels that have neither a stored password nor a higher stored
            // level to stand in. Writing starts only when that list is empty; otherwise this
            // method writes nothing.
            var passwordsToSet = CheckForSavedPasswords(ref upperStandardPasswordLevel, ref upperPasswordLevelAlreadySet);
            Faults = new List<ParameterEntity>();

            if (passwordsToSet.Count == 0)
                PerformTheActualSave();
        }

        /// <summary>
        /// Saves the parameters that are stored to the Inverter's long term flash memory.
        /// </summary>
        /// <param name="parameters">The parameters that are to be saved.</param>
        private void SaveLTParameters(IList<SavingParameterAdapter> parameters, double parameterCountPercentage)
        {
            // A null level comes first and takes the parameters with no password level. Then there
            // is one pass per NeededPasswords entry, each after that level's password is set.
            // NeededPasswords is recomputed here, so it reflects only the parameters still
            // modified after the short-term group was written. IsSavedAtLevel assigns each
            // parameter to exactly one pass.
            foreach (var level in new PasswordLevels?[] { null }.Concat(NeededPasswords.Select(l => (PasswordLevels?)l)))
            {
                if (level.HasValue)
                    SetPasswordByLevel(level.Value, upperPasswordLevelAlreadySet, upperStandardPasswordLevel);

                var parametersToSave = parameters.Where(p => IsSavedAtLevel(p, level)).ToList();

                foreach (var saveParameter in parametersToSave)
                {
                    SaveParameter(saveParameter, IsImport);

                    // Each write adds 95 / parameters.Count scaled by this group's share of all
                    // changed parameters, which equals 95 divided by the total count. Example:
                    // with 1 of 4 parameters long-term, its write adds 95 / 1 * 0.25 = 23.75.
                    ProgressViewModel.ProgressValue += (95d / parameters.Count) * parameterCountPercentage;
                }
            }

            // Called once after all long-term writes. It is skipped when any write throws.
            ParameterManager.PersistLTParameters(Connection);
        }

        /// <summary>
        /// Saves one parameter to the Inverter's flash memory.
        /// </summary>
        private void SaveParameter(SavingParameterAdapter parameterToSave, bool isImport)
        {
            // During an import, failures are sorted by inner exception. No USS reply,
            // FormatException and SocketException abort the whole save as
            // DeviceNotConnectedException. USS and RTP errors are added to Faults and the loop
            // continues. Anything else is rethrown. Outside an import, every exception propagates
            // unchanged.
            if (isImport)
            {
                try
                {
                    parameterToSave.Save(Connection);
                    // InitialValue is updated only after a successful write, so a failed parameter
                    // stays in ParametersModified.
                    parameterToSave.InitialValue = parameterToSave.ControlValue;
                }
                catch (ParametersSavingException pex)
                {
                    if (pex.InnerException is UssNoReplyException)
                    {
                        ef.Warn(string.Format(@"The parameter {0} could not be saved. Connection lost.", parameterToSave.Parameter.ParameterNumber), pex);
                        throw new DeviceNotConnectedException(pex);
                    }
                    else if (pex.InnerException is FormatException)
                    {
                        ef.Warn(string.Format(@"The parameter {0} could not be saved. Connection lost.", parameterToSave.Parameter.ParameterNumber), pex);
                        throw new DeviceNotConnectedException(pex);
                    }
                    else if (pex.InnerException is SocketException)
                    {
                        ef.Warn(string.Format(@"The parameter {0} could not be saved. Connection lost.", parameterToSave.Parameter.ParameterNumber), pex);
                        throw new DeviceNotConnectedException(pex);
                    }
                    else if (pex.InnerException is UssException)
                    {
                        WritingOrPasswordExceptionCaught = true;
                        var methodBase = pex.InnerException.TargetSite;
                        var name = methodBase == null ? null : methodBase.Name;
                        // TargetSite names the method that threw. A ChangePwe failure only changes
                        // the log text; both branches record the same fault.
                        if (!String.IsNullOrWhiteSpace(name) && name.Equals("ChangePwe"))
                        {
                            ef.Warn(string.Format(@"The password could not be set for [{0},{1}].", 
                                parameterToSave.Parameter.ParameterNumber,
                                parameterToSave.Parameter.Index), pex.InnerException);

                            Faults.Add(new ParameterEntity
                            {
                                PNU = parameterToSave.Parameter.ParameterNumber,
                                Index = parameterToSave.Parameter.Index
                            });
                        }
                        else
                        {
                            ef.Warn(string.Format(@"The parameter [{0},{1}] could not be saved for ",
                                parameterToSave.Parameter.ParameterNumber,
                                parameterToSave.Parameter.Index), pex.InnerException);

                            Faults.Add(new ParameterEntity
                            {
                                PNU = parameterToSave.Parameter.ParameterNumber,
                                Index = parameterToSave.Parameter.Index
                            });
                        }
                    }
                    else if (pex.InnerException is RtpException)
                    {
                        WritingOrPasswordExceptionCaught = true;
                        ef.Warn(string.Format(@"The parameter [{0},{1}] could not be saved.", parameterToSave.Parameter.ParameterNumber, parameterToSave.Parameter.Index), pex.InnerException);

                        Faults.Add(new ParameterEntity
                        {
                            PNU = parameterToSave.Parameter.ParameterNumber,
                            Index = parameterToSave.Parameter.Index
                        });
                    }
                    else
                    {
                        ef.Error(@"Error while saving parameter.", pex.InnerException);
                        throw new ParametersSavingException(parameterToSave.Parameter.ParameterNumber, pex);
                    }
                }
            }
            else
            {
                parameterToSave.Save(Connection);
                parameterToSave.InitialValue = parameterToSave.ControlValue;
            }
        }

        /// <summary>
        /// Saves the parameters that are stored to the Inverter's short term flash memory.
        /// </summary>
        /// <param name="parameters">The parameters that are to be saved.</param>
        private void SaveSRParameters(IList<SavingParameterAdapter> parameters, double parameterCountPercentage)
        {
            // With more than one parameter, short-term auto-flush is off for the batch and is
            // switched back on just before the last write, so that write runs with auto-flush on.
            // Example with 3 parameters: disable, write at savedParameters 0 and 1, then at 2
            // (Count - 1) enable and write the third.
            var savedParameters = 0;
            var multipleParametersToSave = parameters.Count > 1;

            if (multipleParametersToSave)
            {
                Connection.DisableSRAutoFlush();
            }

            try
            {
                // Same pass order as in SaveLTParameters. savedParameters counts across all
                // passes, not per pass.
                foreach (var level in new PasswordLevels?[] { null }.Concat(NeededPasswords.Select(l => (PasswordLevels?)l)))
                {
                    if (level.HasValue)
                        SetPasswordByLevel(level.Value, upperPasswordLevelAlreadySet, upperStandardPasswordLevel);

                    var parametersToSave = parameters.Where(p => IsSavedAtLevel(p, level)).ToList();

                    foreach (var saveParameter in parametersToSave)
                    {
                        if (multipleParametersToSave && savedParameters == parameters.Count - 1)
                        {
                            Connection.EnableSRAutoFlush();
                        }

                        SaveParameter(saveParameter, IsImport);

                        savedParameters++;
                        ProgressViewModel.ProgressValue += (95d / parameters.Count) * parameterCountPercentage;
                    }
                }
            }
            finally
            {
                // Re-enables auto-flush when the loop stopped before the last parameter, whether
                // by an exception or because fewer parameters were written. If the enable call
                // already ran, savedParameters is at least Count - 1, so the call is not repeated.
                if (multipleParametersToSave && savedParameters < parameters.Count - 1)
                {
                    Connection.EnableSRAutoFlush();
                }
            }
        }

        /// <summary>
        /// Special levels match only themselves: a LevelD parameter is written only in the LevelD
        /// pass, and a LevelD pass takes no standard parameter. Example: a standard parameter below
        /// LevelC is written in the LevelC pass.
        /// </summary>
        private bool IsSavedAtLevel(SavingParameterAdapter parameter, PasswordLevels? level)
        {
            // Parameters without a password level are written first, with no password set for
            // them. A standard password also covers parameters of lower standard levels.
            if (parameter.PasswordLevel == 0)
                return !level.HasValue;
            if (!level.HasValue)
                return false;
            var parameterLevel = (PasswordLevels)Enum.Parse(typeof(PasswordLevels), parameter.PasswordLevel.ToString());
            var specialPasswords = new[] { PasswordLevels.LevelD, PasswordLevels.LevelE };
            if (specialPasswords.Contains(parameterLevel) || specialPasswords.Contains(level.Value))
                return parameterLevel.Equals(level.Value);
            return parameterLevel <= level.Value;
        }

        /// <summary>
        /// Both lists and the count are taken before any write, because each successful write
        /// removes a parameter from ParametersModified. When every changed parameter is short- or
        /// long-term, the groups add 95 in total and the final 5 brings progress to 100.
        /// </summary>
        private void PerformTheActualSave()
        {
            ProgressViewModel.ProgressValue = 0;

            var shortTermParameters = ParametersModified.Where(p => p.StoredTo == Location.ShortTerm).ToList();
            var longTermParameters = ParametersModified.Where(p => p.StoredTo == Location.LongTerm).ToList();

            var shortTermParameterCount = (double) shortTermParameters.Count;
            var longTermParameterCount = (double) longTermParameters.Count;

            var parameterCount = ParametersModified.Count;

            if (shortTermParameters.Count != 0)
            {
                SaveSRParameters(shortTermParameters, (shortTermParameterCount / parameterCount));
            }

            if (longTermParameters.Count != 0)
            {
                SaveLTParameters(longTermParameters, (longTermParameterCount / parameterCount));
            }

            ProgressViewModel.ProgressValue += 5;

            lastSaveSucceeded = true;

            OnSaveCompletedSuccessfully();
        }

        private void OnSaveViewAndClose()
        {
            // Unchanged views close at once without starting a progress task; changed ones close
            // after the save task when the save succeeded.
            if (IsModified)
            {
                OnSaveView(delegate { if (lastSaveSucceeded) { OnCloseView(); } });
            }
            else
            {
                OnCloseView();
            }
        }

        /// <summary>
        /// Below LevelC, a higher standard level found by CheckForSavedPasswords supplies the
        /// password instead. The value is converted to the PasswordLevel type by member name, so
        /// both enums need a member with the same name.
        /// </summary>
        private void SetPasswordByLevel(PasswordLevels pwdLevel, bool setUpperLevel, PasswordLevels upperLevelToSet)
        {
            if (pwdLevel < PasswordLevels.LevelC && setUpperLevel)
            {
                uint p = PasswordManager.GetPassword((PasswordLevel)Enum.Parse(typeof(PasswordLevel), upperLevelToSet.ToString()));
                PasswordManager.SetPassword(Connection, p);
            }
            else
            {
                uint p = PasswordManager.GetPassword((PasswordLevel)Enum.Parse(typeof(PasswordLevel), pwdLevel.ToString()));
                PasswordManager.SetPassword(Connection, p);
            }
        }

        /// <summary>
        /// Collects the needed levels for which PasswordManager returns 0, meaning no stored
        /// password. A missing level below LevelC is covered when a level from LevelC down to just
        /// above it has a password; the first one found, the highest, goes into the ref arguments.
        /// Example: a lower level is missing but LevelC is stored, so upperPasswordLevel becomes
        /// LevelC and nothing is added. Missing levels that are not below LevelC, LevelD and LevelE
        /// included, are always added.
        /// </summary>
        private Collection<PasswordLevel> CheckForSavedPasswords(ref PasswordLevels upperPasswordLevel, ref bool upperPasswordLevelSet)
        {
            var passwords = new Collection<PasswordLevel>();

            foreach (PasswordLevels level in NeededPasswords)
            {
                uint password = PasswordManager.GetPassword((PasswordLevel)Enum.Parse(typeof(PasswordLevel), level.ToString()));

                if (password == 0)
                {
                    //test for higher password level
                    if (level < PasswordLevels.LevelC)
                    {
                        // Steps down through the enum's underlying values, starting at LevelC and
                        // stopping before the missing level itself.
                        for (PasswordLevels otherLevel = PasswordLevels.LevelC; otherLevel > level; otherLevel--)
                        {
                            password = PasswordManager.GetPassword((PasswordLevel)Enum.Parse(typeof(PasswordLevel), otherLevel.ToString()));

                            if (password != 0) //password found on higher level, so break
                            {
                                upperPasswordLevel = otherLevel;
                                upperPasswordLevelSet = true;
                                break;
                            }
                        }

                        //higher password level not found, so password should be set
                        if (!upperPasswordLevelSet)
                            passwords.Add((PasswordLevel)Enum.Parse(typeof(PasswordLevel), level.ToString()));

                    }
                    else
                    {
                        passwords.Add((PasswordLevel)Enum.Parse(typeof(PasswordLevel), level.ToString()));
                    }
                }
            }

            return passwords;
        }



        #endregion Methods
    }
}
