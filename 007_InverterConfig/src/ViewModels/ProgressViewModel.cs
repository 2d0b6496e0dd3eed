using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Shell;
using Business;
using Business.Managers;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// ViewModel for the progress control
    /// </summary>
    public class ProgressViewModel : MelriTroViewModelBase
    {
        #region Fields

        /// <summary>
        /// Private member for the current progress task. Is null when there is no task
        /// </summary>
        private BackgroundWorker progressWorker;

        /// <summary>
        /// Private member for the taskbar progress state
        /// </summary>
        private TaskbarItemProgressState taskbarProgressState;

        /// <summary>
        /// Private member for the taskbar progres
        /// </summary>
        private double taskbarProgressValue;

        /// <summary>
        /// Boolean indicating the taskbar progress is indeterminate
        /// </summary>
        private bool progressIsIndeterminate;

        /// <summary>
        /// A text that come with the progress bar
        /// </summary>
        private string progressText;

        /// <summary>
        /// A value that represent the progress made by the progresbar. 0 is the minimum and 100 is the maximum by default
        /// </summary>
        private double progressValue;

        /// <summary>
        /// A value that will be used to set the visibility of the progress bar
        /// </summary>
        private Visibility progressVisibility;

        /// <summary>
        /// A value that represents the maximum progress value
        /// </summary>
        private double progressMaximum;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ProgressViewModel class.
        /// </summary>
        public ProgressViewModel()
        {
            // progressText starts as null, so the first set only works through the null test in
            // the ProgressText setter.
            ClearProgress();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current taskbar progress state.
        /// </summary>
        public TaskbarItemProgressState TaskbarProgressState
        {
            get
            {
                return taskbarProgressState;
            }
            set
            {
                taskbarProgressState = value;
                RaisePropertyChanged("TaskbarProgressState");
            }
        }

        /// <summary>
        /// Gets or sets the current taskbar progress.
        /// </summary>
        public double TaskbarProgressValue
        {
            get
            {
                return taskbarProgressValue;
            }
            set
            {
                taskbarProgressValue = value;
                RaisePropertyChanged("TaskbarProgressValue");
            }
        }

        /// <summary>
        /// Indicates if the taskbar progress is indeterminate or not.
        /// </summary>
        public bool ProgressIsIndeterminate
        {
            get
            {
                return progressIsIndeterminate;
            }
            set
            {
                progressIsIndeterminate = value;
                RaisePropertyChanged("ProgressIsIndeterminate");
            }
        }

        /// <summary>
        /// A text that come with the progress bar
        /// </summary>
        public String ProgressText
        {
            get
            {
                return progressText;
            }
            set
            {
                // When the old text is not null and the new value is null, Equals returns false
                // and the value is set. But when both are null the check calls Equals on null and
                // throws.
                if (progressText == null && value != null || (!progressText.Equals(value)))
                {
                    progressText = value;
                    RaisePropertyChanged("ProgressText");
                }
            }
        }

        /// <summary>
        /// A value that represent the progress made by the progresbar. 0 is the minimum and 100 is the maximum by default
        /// </summary>
        public double ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                if (progressValue != value)
                {
                    progressValue = value;
                    RaisePropertyChanged("ProgressValue");
                    // The taskbar expects a fraction from 0 to 1, while the bar uses 0 to 100; for
                    // example 45 becomes 0.45.
                    TaskbarProgressValue = value / 100;
                }
            }
        }

        /// <summary>
        /// A value that will be used to set the visibility of the progress bar
        /// </summary>
        public Visibility ProgressVisibility
        {
            get
            {
                return progressVisibility;
            }
            set
            {
                if (progressVisibility != value)
                {
                    progressVisibility = value;
                    RaisePropertyChanged("ProgressVisibility");
                    if (value == Visibility.Visible)
                    {
                        TaskbarProgressState = TaskbarItemProgressState.Normal;
                    }
                    else
                    {
                        TaskbarProgressState = TaskbarItemProgressState.None;
                    }
                }
            }
        }

        /// <summary>
        /// A value that represents the maximum progress value
        /// </summary>
        public double ProgressMaximum
        {
            get
            {
                return progressMaximum;
            }
            set
            {
                progressMaximum = value;
                RaisePropertyChanged("ProgressMaximum");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes a task with a progress bar and completes it when the data has been loaded
        /// </summary>
        /// <param name="task">The method that will be executed</param>
        /// <param name="taskName">The name of the task that is about to happen</param>
        public void ExecuteProgressTask(string taskName, Action task, Action callback)
        {
            // A running task is asked to cancel, but its DoWork never checks for cancellation. It
            // runs to the end, and its completion handler still fires.
            if (progressWorker != null)
            {
                progressWorker.CancelAsync();
            }

            progressWorker = new BackgroundWorker();
            progressWorker.WorkerSupportsCancellation = true;
            progressWorker.DoWork += (sender, e) =>
            {
                // The worker thread does not take the UI language, so it is set again before the
                // task, and resource strings loaded in the task use the chosen language.
                LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
                task();
                e.Result = true;
            };
            progressWorker.WorkerReportsProgress = true;
            progressWorker.ProgressChanged += (sender, e) =>
            {
                // Progress is added as a step, not set as a total; the task itself reports
                // nothing, so the bar only moves if something else reports progress.
                ProgressValue += e.ProgressPercentage;
            };
            progressWorker.RunWorkerCompleted += (sender, e) =>
            {
                LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
                if (e.Error != null)
                {
                    log.Error("Exception in progress task", e.Error);
                    // The task's exception is logged, and the progress still ends and the
                    // callback still runs.
                }

                // A worker that has been replaced by a newer task no longer owns the progress bar,
                // but its callback still runs.
                if (sender == progressWorker)
                {
                    EndProgress();
                }

                if (callback != null)
                {
                    callback();
                }
            };
            // The bar is set up before the worker starts, so the task can never finish before the
            // bar is shown.
            StartProgress(taskName);
            progressWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Executes a task with a progress bar and completes it when the data has been loaded
        /// </summary>
        /// <param name="task">The method that will be executed</param>
        /// <param name="taskName">The name of the task that is about to happen</param>
        public void ExecuteProgressTask(string taskName, Action task)
        {
            ExecuteProgressTask(taskName, task, null);
        }

        /// <summary>
        /// Method to call when progress bar is about to be visible
        /// </summary>
        private void StartProgress(string taskName)
        {
            TaskbarProgressState = TaskbarItemProgressState.Normal;
            ProgressText = taskName;
            // ProgressValue is reset before the bar becomes visible, so a new task never shows the
            // value left by an earlier one.
            ProgressValue = 0;
            // Making the bar visible also sets the taskbar state, through the ProgressVisibility
            // setter.
            ProgressVisibility = Visibility.Visible;
            ProgressMaximum = 100;
            ProgressIsIndeterminate = false;
            Busy = true;
        }

        /// <summary>
        /// Method to call when progress bar is about to end
        /// </summary>
        private void EndProgress()
        {
            ProgressText = Resources.Default.DoneStatus;
            ProgressVisibility = Visibility.Collapsed;
            Busy = false;
            ProgressValue = 0;
            // Already set through ProgressVisibility, but it is set again because that setter does
            // nothing when the bar was already collapsed.
            TaskbarProgressState = TaskbarItemProgressState.None;
        }

        /// <summary>
        /// Method to call to clear the progress bar
        /// </summary>
        private void ClearProgress()
        {
            ProgressText = String.Empty;
            ProgressVisibility = Visibility.Collapsed;
            ProgressIsIndeterminate = false;
        }

        #endregion
    }
}
