/*
 * Reads and saves six manual reset settings, each one position of the ManualResetConfig parameter
 * and named after a protection function, and triggers a manual reset on demand. ReadFill creates
 * the six adapters and appends them to ControlsList. ManualResetCommand runs ExecuteManualReset,
 * which writes one value to parameter 2002 and reports the outcome in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ALTEVEL.Constants;
using Business.ParameterAdapters;
using ComDLL.Device.DeviceParameters;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.UI;
using Business.Constants;
using Business;

namespace InverterConfig.ViewModels
{
    public class ManualResetViewModel : SavingViewModel
    {
        #region fields

        /// <summary>
        /// Declared as SavingParameterAdapter, but ReadFill assigns UshortParameterAdapter
        /// instances to all six.
        /// </summary>
        private SavingParameterAdapter overvoltage;
        private SavingParameterAdapter undervoltage;
        private SavingParameterAdapter underfrequency;
        private SavingParameterAdapter overfrequency;
        private SavingParameterAdapter passiveAntiIslanding;
        private SavingParameterAdapter ovgr;

        private ICommand manualResetCommand;

        #endregion

        #region properties

        public SavingParameterAdapter Overvoltage
        {
            get
            {
                return this.overvoltage;
            }
            set
            {
                this.overvoltage = value;
                RaisePropertyChanged("Overvoltage");
            }
        }

        public SavingParameterAdapter Undervoltage
        {
            get
            {
                return this.undervoltage;
            }
            set
            {
                this.undervoltage = value;
                RaisePropertyChanged("Undervoltage");
            }
        }

        public SavingParameterAdapter Underfrequency
        {
            get
            {
                return this.underfrequency;
            }
            set
            {
                this.underfrequency = value;
                RaisePropertyChanged("Underfrequency");
            }
        }

        public SavingParameterAdapter Overfrequency
        {
            get
            {
                return this.overfrequency;
            }
            set
            {
                this.overfrequency = value;
                RaisePropertyChanged("Overfrequency");
            }
        }

        public SavingParameterAdapter PassiveAntiIslanding
        {
            get
            {
                return this.passiveAntiIslanding;
            }
            set
            {
                this.passiveAntiIslanding = value;
                RaisePropertyChanged("PassiveAntiIslanding");
            }
        }

        public SavingParameterAdapter OVGR
        {
            get
            {
                return this.ovgr;
            }
            set
            {
                this.ovgr = value;
                RaisePropertyChanged("OVGR");
            }
        }

        public ICommand ManualResetCommand
        {
            get
            {
                // Created on first access and reused afterwards, so every binding gets the same
                // command instance.
                if (this.manualResetCommand == null)
                {
                    this.manualResetCommand = new RelayCommand(param => this.ExecuteManualReset());
                }

                return this.manualResetCommand;
            }
        }



        #endregion

        #region constructor

        /// <summary>
        /// The password service is passed straight to SavingViewModel; this class does not use it
        /// itself.
        /// </summary>
        public ManualResetViewModel(Business.Connection connection, Business.Passwords.PasswordService passwordService) : base(connection, passwordService)
        {
        }

        #endregion

        #region methods

        protected override void ReadFill()
        {
            // Positions on ManualResetConfig are 0 overvoltage, 1 undervoltage, 2 overfrequency, 3
            // underfrequency, 4 passive anti-islanding and 5 OVGR. Overfrequency comes before
            // underfrequency here, the reverse of the field order.
            this.Overvoltage = new UshortParameterAdapter(FirmwareParameters.ManualResetConfig.Id, 
                                                          0);

            this.Undervoltage = new UshortParameterAdapter(FirmwareParameters.ManualResetConfig.Id,
                                                          1);

            this.Overfrequency = new UshortParameterAdapter(FirmwareParameters.ManualResetConfig.Id,
                                                          2);

            this.Underfrequency = new UshortParameterAdapter(FirmwareParameters.ManualResetConfig.Id,
                                                          3);

            this.PassiveAntiIslanding = new UshortParameterAdapter(FirmwareParameters.ManualResetConfig.Id,
                                                          4);

            this.OVGR = new UshortParameterAdapter(FirmwareParameters.ManualResetConfig.Id,
                                                          5);

            // Appends rather than assigns, so adapters already in ControlsList stay; the appended
            // order matches positions 0 to 5.
            this.ControlsList.AddRange(new List<SavingParameterAdapter>() 
                                        {
                                            Overvoltage,Undervoltage,
                                            Overfrequency,Underfrequency,
                                            PassiveAntiIslanding, OVGR}
                                        );
        }

        /// <summary>
        /// Runs outside the normal read and save flow. A fresh adapter for parameter 2002 is read
        /// from the device, overwritten with InverterConstants.AnswerToEverything and saved
        /// straight away. The result does not depend on the six settings or on unsaved changes in
        /// ControlsList.
        /// </summary>
        private void ExecuteManualReset()
        {
            try
            {
                var invM3Bit = new UintParameterAdapter(2002);
                // If this read throws, nothing is written and the failure message is shown.
                invM3Bit.ReadValue(this.Connection);
                invM3Bit.ControlValue = InverterConstants.AnswerToEverything;
                invM3Bit.Save(this.Connection);

                var messageBoxText = ManualResetWindow.ManualResetSuccessful;
                var caption = AssemblyInformation.ProductName;
                var button = MessageBoxButton.OK;
                var icon = MessageBoxImage.Asterisk;

                // The success box uses the product name as its caption and is requested through
                // requestService, with this view model as sender.
                var eventArgMessageBox = new RequestMessageBoxEventArgs(messageBoxText, caption, button, icon);

                this.requestService.RequestMessageBox(eventArgMessageBox, this);
            }
            catch (Exception)
            {
                this.ShowMessageBox(ManualResetWindow.ManualResetFailed, MessageBoxImage.Error);
            }
        }

        #endregion
    }
}
