/*
 * Hosts five actual-data tabs (AC, DC, sensors, production, grid management) and refreshes them
 * from the inverter every five seconds. ReadParameters creates a System.Threading.Timer whose
 * tick, UpdateActualData, stops the timer and starts a BackgroundWorker. The worker reads all tabs
 * on its first run and only the selected tab afterwards; its completion handler re-arms the timer,
 * so reads do not overlap. StartUpdate must run before any tick, since every handler uses the
 * worker it creates; the constructor calls it. A missing connection or a read error disposes the
 * timer and cancels the worker, after which ReadParameters must be called again to resume.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using Business;
using InverterConfig.Properties;

namespace InverterConfig.UI.ActualData
{
	public class ActualInverterDataViewModel : ReadingViewModel
	{
		#region Fields

		/// <summary>
		/// Created by ReadParameters and set to null by DisableActualDataUpdate; every use checks
		/// for null because it may already be disposed.
		/// </summary>
		private Timer timerActualInverterData;
		private BackgroundWorker readActualInverterDataWorker;

		/// <summary>
		/// True until the first full read finishes; StartUpdate sets it again so the next run reads
		/// every tab.
		/// </summary>
		private bool isFirstLoad = true;

		private ObservableCollection<ActualDataViewModelBase> actualDataItems;
		private int selectedDataIndex;
		private ActualDataViewModelBase selectedDataItem;

		#endregion

		#region Constructor

		public ActualInverterDataViewModel(Connection connection)
			: base(connection)
		{
			ActualDataItems = new ObservableCollection<ActualDataViewModelBase>
			{
				new ACViewModel(connection),
				new DCViewModel(connection),
				new SensorsViewModel(connection),
				new ProductionViewModel(connection),
				new GridManagementViewModel(connection),
			};
			StartUpdate();
		}

		#endregion

		#region Properties

		public ObservableCollection<ActualDataViewModelBase> ActualDataItems
		{
			get { return actualDataItems; }
			set
			{
				actualDataItems = value;
				RaisePropertyChanged("ActualDataItems");
			}
		}

		public int SelectedDataIndex
		{
			get { return selectedDataIndex; }
			set
			{
				selectedDataIndex = value;
				RaisePropertyChanged("SelectedDataIndex");
				// The index (restored from the settings) and the item (selected in the view) name
				// the same tab; the periodic read reads the item.
				var item = value >= 0 && value < ActualDataItems.Count ? ActualDataItems[value] : null;
				// The inequality checks in both setters keep the two properties from setting each
				// other endlessly.
				if (selectedDataItem != item)
				{
					SelectedDataItem = item;
				}
			}
		}

		public ActualDataViewModelBase SelectedDataItem
		{
			get { return selectedDataItem; }
			set
			{
				selectedDataItem = value;
				RaisePropertyChanged("SelectedDataItem");
				// An item not in the collection gives IndexOf -1. That sets the index to -1, which
				// in turn clears the item back to null.
				if (value != null && ActualDataItems.IndexOf(value) != selectedDataIndex)
				{
					SelectedDataIndex = ActualDataItems.IndexOf(value);
				}
			}
		}

		#endregion

		#region Methods

		public void StartUpdate()
		{ 
			isFirstLoad = true;
			// Replaces any previous worker; the handlers below are attached to the new one only.
			readActualInverterDataWorker = new BackgroundWorker();
			readActualInverterDataWorker.WorkerSupportsCancellation = true;
			readActualInverterDataWorker.DoWork += ReadActualInverterDataWork;
			readActualInverterDataWorker.RunWorkerCompleted += UpdateUIParameters;
		}

		public void StopUpdate()
		{
			CloseActualInverterBackgroundWorker();

			foreach (var actualData in ActualDataItems)
			{
				// Clears each tab's MinWidthIsSet flag, which is held by the base class.
				actualData.MinWidthIsSet = false;
			}
		}

		public override void RefreshSystemOfUnits()
		{
			foreach (var actualData in ActualDataItems)
			{
				actualData.RefreshSystemOfUnits();
			}
		}

		public void ReadParameters()
		{
			// Due time and period are both 5000 ms. Each tick stops the timer and the completion
			// handler restarts it, so the period never fires on its own.
			timerActualInverterData = new Timer(UpdateActualData, null, 5000, 5000);
		}

		public override void UpdateLanguageSettings()
		{
			foreach (var actualData in ActualDataItems)
			{
				// Tabs are not given the new culture while the worker has a cancellation pending.
				if (!readActualInverterDataWorker.CancellationPending && actualData != null)
				{
					actualData.CultureLanguage = CultureLanguage;
				}
			}
		}

		private void CloseActualInverterBackgroundWorker()
		{
			if (readActualInverterDataWorker.WorkerSupportsCancellation)
			{
				DisableActualDataUpdate();
			}
		}

		private void UpdateActualData(object stateInfo)
		{
			if (timerActualInverterData != null)
			{
				// Stops further ticks until UpdateUIParameters re-arms the timer, so the next tick
				// cannot overlap a slow read.
				timerActualInverterData.Change(Timeout.Infinite, Timeout.Infinite);
			}

			if (!readActualInverterDataWorker.IsBusy)
			{
				try
				{
					// RunWorkerAsync throws InvalidOperationException if the worker became busy
					// after the IsBusy check; that update is then skipped and logged.
					readActualInverterDataWorker.RunWorkerAsync();
				}
				catch (InvalidOperationException exception)
				{
					Log.Warn("Old actual values refresh still in progress. Skipping current update.", exception);
				}
			}
		}

		private void ReadAllValues()
		{
			foreach (var actualData in ActualDataItems)
			{
				// Checked before each tab, so a cancellation stops the remaining reads of this
				// pass.
				if (!readActualInverterDataWorker.CancellationPending)
				{
					actualData.ReadParameters();
				}
			}
		}

		#region Background worker

		private void ReadActualInverterDataWork(object sender, DoWorkEventArgs e)
		{
		    Log.Info("ReadActualInverterDataWork ActualInverterDataViewModel entered");
			// The reads run on a worker thread, so the saved language is applied there first.
			Helpers.LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
			if (readActualInverterDataWorker.CancellationPending)
			{
				e.Cancel = true;
			}
			else
			{
				try
				{
					// With no connection or no ConnectHandler nothing can be read, so updating
					// stops until ReadParameters is called again.
					if (Connection == null || Connection.ConnectHandler == null || e.Cancel)
					{
						DisableActualDataUpdate();
						readActualInverterDataWorker.CancelAsync();
					}
					else if (isFirstLoad)
					{
						ReadAllValues();
						isFirstLoad = false;
					}
					else
					{
						// If no tab is selected, SelectedDataItem is null and this call throws;
						// the catch below then stops updating.
						SelectedDataItem.ReadParameters();
					}
				}
				catch (Exception excp)
				{
					Log.Error("Error while reading actual inverter parameters.", excp);
					DisableActualDataUpdate();
					readActualInverterDataWorker.CancelAsync();
					e.Cancel = true;
				}
			}
		    Log.Info("ReadActualInverterDataWork ActualInverterDataViewModel exited");
		}

		private void DisableActualDataUpdate()
		{
			if (timerActualInverterData != null)
			{
				timerActualInverterData.Change(Timeout.Infinite, Timeout.Infinite);
				// Disposed and set to null, so UpdateActualData and UpdateUIParameters skip it
				// until ReadParameters creates a new timer.
				timerActualInverterData.Dispose();
				timerActualInverterData = null;
			}

			readActualInverterDataWorker.CancelAsync();
		}

		private void UpdateUIParameters(object sender, RunWorkerCompletedEventArgs e)
		{
			// The timer is re-armed unless the run was cancelled and a cancellation is still
			// pending. A disposed timer is null and stays off either way.
			if (!readActualInverterDataWorker.CancellationPending || !e.Cancelled)
			{
				if (timerActualInverterData != null)
				{
					timerActualInverterData.Change(5000, 5000);
				}
			}
		}

		#endregion
		#endregion
	}
}
