/*
 * Drives the shared progress bar and the taskbar progress indicator while an action runs on a
 * BackgroundWorker. ExecuteProgressTask shows the bar, sets Busy and runs the task off the calling
 * thread. On completion it hides the bar, clears Busy and then invokes the optional callback.
 * Starting a task while another runs replaces the tracked worker, so only the latest worker's
 * completion resets the bar. ProgressValue is mirrored to the taskbar as a fraction from 0 to 1,
 * and ProgressVisibility switches the taskbar state between Normal and None.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Shell;
using Business.Extensions;
using log4net.Repository.Hierarchy;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;

namespace InverterConfig.UI
{
  public class ProgressViewModel : InverterConfigViewModelBase
  {
    private BackgroundWorker progressWorker;
    private TaskbarItemProgressState taskbarProgressState;
    private double taskbarProgressValue;
    private bool progressIsIndeterminate;
    private string progressText;
    private double progressValue;
    private Visibility progressVisibility;
    private double progressMaximum;

    public ProgressViewModel()
    {
      this.ClearProgress();
    }

    public TaskbarItemProgressState TaskbarProgressState
    {
      get
      {
        return this.taskbarProgressState;
      }

      set
      {
        this.taskbarProgressState = value;
        this.RaisePropertyChanged("TaskbarProgressState");
      }
    }

    public double TaskbarProgressValue
    {
      get
      {
        return this.taskbarProgressValue;
      }

      set
      {
        this.taskbarProgressValue = value;
        this.RaisePropertyChanged("TaskbarProgressValue");
      }
    }

    public bool ProgressIsIndeterminate
    {
      get
      {
        return this.progressIsIndeterminate;
      }

      set
      {
        this.progressIsIndeterminate = value;
        this.RaisePropertyChanged("ProgressIsIndeterminate");
      }
    }

    public string ProgressText
    {
      get
      {
        return this.progressText;
      }

      set
      {
        // Notifies only on an actual change, and a first non-null text after null counts as a
        // change.
        if (this.progressText == null && value != null || !this.progressText.Equals(value))
        {
          this.progressText = value;
          this.RaisePropertyChanged("ProgressText");
        }
      }
    }

    public double ProgressValue
    {
      get
      {
        return this.progressValue;
      }

      set
      {
        if (this.progressValue != value)
        {
          this.progressValue = value;
          this.RaisePropertyChanged("ProgressValue");
          // The taskbar takes a fraction, so a ProgressValue of 50 becomes 0.5.
          this.TaskbarProgressValue = value / 100.0;
        }
      }
    }

    public Visibility ProgressVisibility
    {
      get
      {
        return this.progressVisibility;
      }

      set
      {
        if (this.progressVisibility != value)
        {
          this.progressVisibility = value;
          this.RaisePropertyChanged("ProgressVisibility");

          if (value == Visibility.Visible)
          {
            this.TaskbarProgressState = TaskbarItemProgressState.Normal;
          }
          else
          {
            this.TaskbarProgressState = TaskbarItemProgressState.None;
          }
        }
      }
    }

    public double ProgressMaximum
    {
      get
      {
        return this.progressMaximum;
      }

      set
      {
        this.progressMaximum = value;
        this.RaisePropertyChanged("ProgressMaximum");
      }
    }

    public void ExecuteProgressTask(string taskName, Action task, Action callback)
    {
      // A previous worker is only asked to cancel. Its task is not stopped; its completion
      // handler still runs its callback, but leaves the progress bar to the newer worker.
      if (this.progressWorker != null)
      {
        this.progressWorker.CancelAsync();
      }

      this.progressWorker = new BackgroundWorker();
      this.progressWorker.WorkerSupportsCancellation = true;
      // DoWork runs on a thread-pool thread, so the language is applied there before the task
      // runs.
      this.progressWorker.DoWork += (sender, e) =>
        {
          LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
          task();
          e.Result = true;

        };
      this.progressWorker.WorkerReportsProgress = true;
      // Reported percentages are added, not assigned. For example, two reports of 25 on a bar at 0
      // give 50, and a taskbar value of 0.5.
      this.progressWorker.ProgressChanged += (sender, e) =>
        {
          this.ProgressValue += e.ProgressPercentage;
        };
      // BackgroundWorker raises this on the synchronization context captured by RunWorkerAsync,
      // which is the UI thread when ExecuteProgressTask is called from it.
      this.progressWorker.RunWorkerCompleted += (sender, e) =>
        {
          LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
          if (e.Error != null)
          {
            // The exception is logged with its stack trace, and the callback still runs below.
            log.Error("Exception in progress task", e.Error);
          }

          // A worker that a newer call has replaced leaves the bar alone, so the newer task's
          // progress stays visible.
          if (ReferenceEquals(sender, this.progressWorker))
            this.EndProgress();
          if (callback != null)
            callback();
        };

      // StartProgress runs before RunWorkerAsync, so Busy and the visible bar are already in place
      // before the task can finish.
      this.StartProgress(taskName);
      this.progressWorker.RunWorkerAsync();
    }

    public void ExecuteProgressTask(string taskName, Action task)
    {
      this.ExecuteProgressTask(taskName, task, null);
    }

    private void StartProgress(string taskName)
    {
      this.TaskbarProgressState = TaskbarItemProgressState.Normal;
      this.ProgressText = taskName;
      this.ProgressValue = 0;
      this.ProgressVisibility = Visibility.Visible;
      this.ProgressMaximum = 100;
      this.ProgressIsIndeterminate = false;
      this.Busy = true;
    }

    private void EndProgress()
    {
      this.ProgressText = Default.DoneStatus; 
      this.ProgressVisibility = Visibility.Collapsed;
      this.Busy = false;
      this.ProgressValue = 0;
      this.TaskbarProgressState = TaskbarItemProgressState.None;
    }

    private void ClearProgress()
    {
      this.ProgressText = string.Empty;
      this.ProgressVisibility = Visibility.Collapsed;
      this.ProgressIsIndeterminate = false;
    }
  }
}
