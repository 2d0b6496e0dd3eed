/*
 * Exposes the two power ramp times as bindable adapters, both on RampTimeParam: index 0 after a
 * grid fault and index 1 after grid connection. ReadFill creates them and registers them in
 * ControlsList. UpdateLanguageSettings dereferences both properties, so it expects ReadFill to
 * have run first.
 */
using Business;
using Business.Passwords;
using InverterConfig.Resources;
using Business.ParameterAdapters;
using System;
using System.Windows;
using Business.DeviceCapabilities;

namespace InverterConfig.UI.MonitoringTabs
{
    public class PowerRampViewModel : MonitoringTabBase
    {
        private SavingParameterAdapter powerRampAfterGridConnection;
        private SavingParameterAdapter powerRampAfterGridFault;

        public PowerRampViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
        }

        public SavingParameterAdapter PowerRampAfterGridConnection
        {
            get
            {
                return powerRampAfterGridConnection;
            }
            set
            {
                powerRampAfterGridConnection = value;
                RaisePropertyChanged("PowerRampAfterGridConnection");
            }
        }

        public SavingParameterAdapter PowerRampAfterGridFault
        {
            get
            {
                return powerRampAfterGridFault;
            }
            set
            {
                powerRampAfterGridFault = value;
                RaisePropertyChanged("PowerRampAfterGridFault");
            }
        }

        public override GridOptions TabKey
        {
            get
            {
                return GridOptions.PowerRamp;
            }
        }

        public override void UpdateLanguageSettings()
        {
            var faultValue = PowerRampAfterGridFault.ControlValue;
            // Assigning Math.PI and then the saved value gives the adapter two real value changes.
            // Its value-change handling therefore runs again, while the stored value ends where it
            // started.
            PowerRampAfterGridFault.ControlValue = Math.PI;
            PowerRampAfterGridFault.ControlValue = faultValue;

            var connectionValue = PowerRampAfterGridConnection.ControlValue;
            PowerRampAfterGridConnection.ControlValue = Math.PI;
            PowerRampAfterGridConnection.ControlValue = connectionValue;

            TabName = Resources.MainWindow.PowerRampText;
        }

        protected override void ReadFill()
        {
            // The fault ramp is index 0 and the connection ramp is index 1. ControlsList receives
            // them in that order.
            PowerRampAfterGridFault = new RampTimeParameterAdapter(PDParamEnum.RampTimeParam, 0);
            ControlsList.Add(PowerRampAfterGridFault);

            PowerRampAfterGridConnection = new RampTimeParameterAdapter(PDParamEnum.RampTimeParam, 1);
            ControlsList.Add(PowerRampAfterGridConnection);
        }
    }
}
