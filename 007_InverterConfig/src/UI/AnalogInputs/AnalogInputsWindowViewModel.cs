/*
 * Builds a window view model for two analog inputs, each an AnalogInputViewModel that shares the
 * window's connection and password service. Save errors raised by either child are routed through
 * this window's ShowMessageBox. FillControlsList gathers the children's parameter adapters into
 * this model's ControlsList, so the inherited save logic, which reads only that list, writes them
 * together.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Business;
using Business.Passwords;
using InverterConfig.Resources;

namespace InverterConfig.UI.AnalogInputs
{
    /// <summary>
    /// Analog Inputs window VM.
    /// </summary>
    public class AnalogInputsWindowViewModel : SavingViewModel
    {
        private AnalogInputViewModel sensor1;
        /// <summary>
        /// Gets or sets sensor1.
        /// </summary>
        public AnalogInputViewModel Sensor1
        {
            get
            {
                return this.sensor1;
            }
            set
            {
                this.sensor1 = value;
                this.RaisePropertyChanged("Sensor1");
            }
        }

        private AnalogInputViewModel sensor2;
        /// <summary>
        /// Gets or sets sensor2.
        /// </summary>
        public AnalogInputViewModel Sensor2
        {
            get
            {
                return this.sensor2;
            }
            set
            {
                this.sensor2 = value;
                this.RaisePropertyChanged("Sensor2");
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalogInputsWindowViewModel"/> class.
        /// </summary>
        /// <param name="connection">The active connection.</param>
        /// <param name="passwordService">The password service.</param>
        public AnalogInputsWindowViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            // Starts empty; the sensors' adapters reach it only through FillControlsList.
            this.ControlsList = new List<Business.ParameterAdapters.IParameterAdapter>();
            // Each sensor gets its own title, AvailableSensorsPid and starting
            // SelectedSensorIndex, but shares the window's connection and password service.
            this.Sensor1 = new AnalogInputViewModel(connection, passwordService)
                               {
                                   Title = AnalogueInputWindow.AnalogueInput1,
                                   AvailableSensorsPid = 1196,
                                   SelectedSensorIndex = 0,
                               };

            this.Sensor2 = new AnalogInputViewModel(connection, passwordService)
                               {
                                   Title = AnalogueInputWindow.AnalogueInput2,
                                   AvailableSensorsPid = 1197,
                                   SelectedSensorIndex = 1,
                               };
            // With these subscriptions, a child's ShowMessageBox raises ErrorWhenSave instead of
            // requesting its own message box. This window's ShowMessageBox then handles it,
            // passing it on to its own subscriber if there is one.
            this.Sensor1.ErrorWhenSave += this.ChildVMErrorWhenSaveHandler;
            this.Sensor2.ErrorWhenSave += this.ChildVMErrorWhenSaveHandler;
        }

        #region Event Handlers

        
        /// <summary>
        /// Method to handle error in saving in child VM
        /// </summary>
        /// <param name="sender">Object raising the event</param>
        /// <param name="message">Message to pass to MessageBox</param>
        /// <param name="icon">Icon to pass to MessageBox</param>
        private void ChildVMErrorWhenSaveHandler(object sender, string message, MessageBoxImage icon)
        {
            ShowMessageBox(message, icon);
        }

        #endregion

        /// <summary>
        /// The showSuccessMessage argument is ignored, so saves started here always show the
        /// success message.
        /// </summary>
        protected override void OnSaveView(Action callback, bool showSuccessMessage = true)
        {
            base.OnSaveView(callback, true);
        }

        /// <summary>
        /// AddRange copies only the adapters present at call time, so call this after the sensors
        /// and their contents have filled their lists. Nothing clears the list, so each call
        /// appends again.
        /// </summary>
        public void FillControlsList()
        {
            this.ControlsList.AddRange(this.Sensor1.ControlsList);

            // Adapters in each sensor's Content are included, so changes in those sub-views count
            // toward IsModified and get saved.
            foreach (SensorViewModel item in this.Sensor1.Sensors)
            {
                this.ControlsList.AddRange(item.Content.ControlsList);
            }

            this.ControlsList.AddRange(this.Sensor2.ControlsList);

            foreach (SensorViewModel item in this.Sensor2.Sensors)
            {
                this.ControlsList.AddRange(item.Content.ControlsList);
            }
        }
    }
}
