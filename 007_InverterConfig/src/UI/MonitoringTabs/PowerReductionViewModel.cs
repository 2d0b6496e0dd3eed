/*
 * Groups several power reduction view models under one tab. Reading runs through each child, and
 * the tab then exposes the union of the children's adapters as its own ControlsList.
 */
using Business;
using Business.Passwords;
using InverterConfig.Resources;
using System.Collections.Generic;
using System.Windows;
using Business.ParameterAdapters;
using Business.DeviceCapabilities;

namespace InverterConfig.UI.MonitoringTabs
{
    public class PowerReductionViewModel : MonitoringTabBase
    {
        public PowerReductionViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            // Starts empty; with no items, ReadParameters leaves ControlsList as an empty list.
            PowerReductionItems = new List<SavingViewModel>();
        }

        public override GridOptions TabKey
        {
            get
            {
                return GridOptions.PowerReduction;
            }
        }             

        public List<SavingViewModel> PowerReductionItems { get; set; }

		public override void ReadParameters()
		{
			IsReading = true;
			foreach (var item in PowerReductionItems)
			{
				item.ReadParameters();
			}

			// A fresh list is built on every call, so repeated reads do not accumulate entries.
			// Its order follows PowerReductionItems.
			ControlsList = new List<IParameterAdapter>();
			foreach (var item in PowerReductionItems)
			{
				ControlsList.AddRange(item.ControlsList);
			}
			IsReading = false;
		}

        public override void UpdateLanguageSettings()
        {
            TabName = Resources.MainWindow.PowerReductionText;

            foreach (var item in PowerReductionItems)
            {
                // Language changes reach the children only through their CultureLanguage; this tab
                // refreshes nothing else itself.
                item.CultureLanguage = CultureLanguage;
            }
        }
    }
}
