/*
 * Holds the reactive power tab: the operating mode, a degree offset, and one child view model for
 * each template or characteristic. ReadFill reads the mode and has each child read its parameters.
 * The Q templates and the lock view models read only when the firmware flag for the 29/11
 * parameter generation is set. ControlsList joins the two own adapters with the controls of the
 * child that matches the current mode. A culture change is passed on to the children, and the
 * offset is re-notified.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Business;
using Business.Entities;
using Business.Enums;
using Business.Managers;
using Business.ParameterAdapters;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using log4net;

namespace InverterConfig.ViewModels.MonitoringTabs {
    /// <summary>
    ///  Viewmodel for ReactivePowerView.
    ///  Contains the view models for the
    ///  cos(phi) and Q templates as well as
    ///  the view models for the power, voltage
    ///  and locked characteristics.
    /// </summary>
    public class ReactivePowerViewModel : SavingViewModel {
        /// <summary>
        /// Base list holding the offset and mode adapters, set at the end of ReadFill; the getter
        /// adds the mode-specific child controls to a copy of it.
        /// </summary>
        private List<IParameterAdapter> controlsList;
        private CultureInfo cultureLanguage;
        private ByteParameterAdapter selectedOperatingMode;
        private DegreeParameterAdapter systemSpecificOffset;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connection"></param>
        public ReactivePowerViewModel(Connection connection) : base(connection) {
            StaticCosPhiTemplateViewModel = new StaticCosPhiTemplateViewModel(connection);
            VariableCosPhiTemplateViewModel = new VariableCosPhiTemplateViewModel(connection);

            //PowerCharacteristicsLock ist auch eine PowerCharacteristics
            //und benutzt deren CurveViewModel
            PowerCharacteristicViewModel = new PowerCharacteristicViewModel(connection);
            // The power characteristic and its locked variant get the same curve view model
            // object, so they share its state, including its already-read flag.
            var ccvm = new CharacteristicCurveViewModel(connection, OperatingMode.CHARACTERISTIC_OF_P);
            PowerCharacteristicViewModel.SetCurveViewModel(ccvm);

            PowerCharacteristicLockViewModel = new PowerCharacteristicLockViewModel(connection);
            PowerCharacteristicLockViewModel.SetCurveViewModel(ccvm);

            // The voltage characteristic gets a curve view model of its own.
            var ccvm2 = new CharacteristicCurveViewModel(connection, OperatingMode.CHARACTERISTIC_OF_V);
            VoltageCharacteristicViewModel = new VoltageCharacteristicViewModel(connection);
            VoltageCharacteristicViewModel.SetCurveViewModel(ccvm2);

            StaticQTemplateViewModel= new StaticQTemplateViewModel(connection);
            VariableQTemplateViewModel = new VariableQTemplateViewModel(connection);
            ReactivePowerCharacteristicLockViewModel = new ReactivePowerCharacteristicLockViewModel(connection);

            ReactiveCurrentList = new List<ParameterIdAndIndex>();
        }


        /// <summary>
        /// Contains all controls that need to be read
        /// This one changes depending on the selected operating
        /// mode.
        /// </summary>
        public override List<IParameterAdapter> ControlsList
        {
            get
            {
                // The copy keeps the child lists from being appended into the stored base list on
                // every get. The getter expects ReadFill to have run, because it needs both the
                // base list and SelectedOperatingMode.
                var returnList = new List<IParameterAdapter>(controlsList);
                switch ((OperatingMode)SelectedOperatingMode.ControlValue)
                {
                    case OperatingMode.STATIC_COSPHI:
                        returnList.AddRange(StaticCosPhiTemplateViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.VARIABLE_COSPHI:
                        returnList.AddRange(VariableCosPhiTemplateViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.CHARACTERISTIC_OF_P:
                        returnList.AddRange(PowerCharacteristicViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.CHARACTERISTIC_OF_V:
                        returnList.AddRange(VoltageCharacteristicViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.STATIC_Q:
                        returnList.AddRange(StaticQTemplateViewModel.ControlsList);
                        return returnList;
                    // Inverted and normal static Q share one template view model, and so the same
                    // controls; the same holds for variable Q below.
                    case OperatingMode.STATIC_Q_INVERTED:
                        returnList.AddRange(StaticQTemplateViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.VARIABLE_Q:
                        returnList.AddRange(VariableQTemplateViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.VARIABLE_Q_INVERTED:
                        returnList.AddRange(VariableQTemplateViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.CHARACTERISTIC_OF_P_LOCKED:
                        returnList.AddRange(PowerCharacteristicLockViewModel.ControlsList);
                        return returnList;
                    case OperatingMode.CHARACTERISTIC_OF_Q_U_LOCKED:
                        returnList.AddRange(ReactivePowerCharacteristicLockViewModel.ControlsList);
                        return returnList;
                }
                // A mode value without a case yields only the offset and mode adapters.
                return returnList;
            }
            // The setter replaces the base list that the getter builds on.
            set { controlsList = value; }
        }

        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // UpdateLanguageSettings ends with RefreshValues, which reads
                // SystemSpecificOffset, so this setter expects ReadFill to have run.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;
                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                UpdateLanguageSettings(value);
            }
        }

        public PowerCharacteristicLockViewModel PowerCharacteristicLockViewModel { get; set; }

        public PowerCharacteristicViewModel PowerCharacteristicViewModel { get; set; }

        public ReactivePowerCharacteristicLockViewModel ReactivePowerCharacteristicLockViewModel { get; set; }

        public IDictionary<int, string> ReactivePowerOperatingModes
        {
            get
            {
                // This is computed on every get, so raising a change for it makes bindings fetch a
                // list that matches the current firmware flags.
                if (FirmwareManager.AreGeneration_29_11_ParametersAvailable)
                {
                    var completeDictionary = LanguageManager.GetAllOperatingModesValueNamePairs();

                    if (!FirmwareManager.AreAdvancedOperatingModesAvailable)
                    {
                        // Entries keyed 9 and 10 are removed from the complete list unless the
                        // advanced operating modes flag is set.
                        completeDictionary.Remove(9);
                        completeDictionary.Remove(10);
                    }

                    return completeDictionary;
                }
                return LanguageManager.GetPrimaryOperatingModesValueNamePairs();
            }
        }

        public ByteParameterAdapter SelectedOperatingMode
        {
            get { return selectedOperatingMode; }
            set
            {
                // Assigning an adapter that is equal to the current one raises no change.
                if (selectedOperatingMode != null && selectedOperatingMode.Equals(value)) return;
                selectedOperatingMode = value;
                RaisePropertyChanged("SelectedOperatingMode");
            }
        }

        public StaticCosPhiTemplateViewModel StaticCosPhiTemplateViewModel { get; set; }

        public StaticQTemplateViewModel StaticQTemplateViewModel { get; set; }

        public DegreeParameterAdapter SystemSpecificOffset
        {
            get { return systemSpecificOffset; }
            set
            {
                if (selectedOperatingMode != null && selectedOperatingMode.Equals(value)) return;
                systemSpecificOffset = value;
                RaisePropertyChanged("SystemSpecificOffset");
            }
        }

        public VariableCosPhiTemplateViewModel VariableCosPhiTemplateViewModel { get; set; }

        public VariableQTemplateViewModel VariableQTemplateViewModel { get; set; }

        public VoltageCharacteristicViewModel VoltageCharacteristicViewModel { get; set; }


        private List<ParameterIdAndIndex> ReactiveCurrentList { get; set; }

        /// <summary>
        /// If the firmware changes, the operating mode list that
        /// is available has to be refreshed.
        /// </summary>
        public void RaiseFirmwareChangedProperties()
        {
            // Only the change is raised here; the list itself is rebuilt by the property getter
            // when the binding reads it.
            RaisePropertyChanged("ReactivePowerOperatingModes");
        }

        /// <summary>
        /// Read the needed parameters.
        /// </summary>
        protected override void ReadFill()
        {
            // The mode list is refreshed first, because the firmware may have changed since the
            // last read.
            RaiseFirmwareChangedProperties();

            // New adapters are created on each read, replacing those that the old ControlsList and
            // bindings referred to.
            SystemSpecificOffset = new DegreeParameterAdapter(Convert.ToUInt16(1165), 0);
            SelectedOperatingMode = new ByteParameterAdapter(Convert.ToUInt16(1164));
            // The mode is read right away, because the ControlsList getter switches on its value.
            SelectedOperatingMode.Read(Connection);

            // Clearing the flag makes the voltage characteristic read its curve again instead of
            // keeping earlier values.
            VoltageCharacteristicViewModel.CurveViewModel.SetParametersAlreadyReadToFalse();
            //Die Templates und Characteristiken der reactive power kurven laden
            StaticCosPhiTemplateViewModel.ReadParameters();
            VariableCosPhiTemplateViewModel.ReadParameters();
            VoltageCharacteristicViewModel.ReadParameters();

            // This resets the curve shared with PowerCharacteristicViewModel, so the next call
            // reads that shared curve again.
            PowerCharacteristicLockViewModel.CurveViewModel.SetParametersAlreadyReadToFalse();
            PowerCharacteristicViewModel.ReadParameters();

            // Without this flag, the Q templates and lock view models are not read, and they keep
            // whatever they held before.
            if (FirmwareManager.AreGeneration_29_11_ParametersAvailable)
            {
                StaticQTemplateViewModel.ReadParameters();
                VariableQTemplateViewModel.ReadParameters();
                ReactivePowerCharacteristicLockViewModel.ReadParameters();

                //Die power characteristic lock liest nicht die characteristic of p
                //parameter sondern eine speziellere Lock-Version,
                PowerCharacteristicLockViewModel.ReadParameters();
            }

            // Set last, so the base list refers to the adapters created in this call.
            ControlsList = new List<IParameterAdapter> {SystemSpecificOffset, SelectedOperatingMode};
        }

        /// <summary>
        /// Returns a new list with the items of list1 followed by those of list2, leaving both
        /// inputs unchanged.
        /// </summary>
        private List<ParameterIdAndIndex> ConcatenateTwoLists(List<ParameterIdAndIndex> list1,
            List<ParameterIdAndIndex> list2)
        {
            var newList = new List<ParameterIdAndIndex>();
            newList.AddRange(list1);
            newList.AddRange(list2);

            return newList;
        }

        /// <summary>
        /// Uses the same store, write Math.PI, restore steps as the monitoring grids, so the offset
        /// is shown again in the new culture's format.
        /// </summary>
        private void RefreshValues()
        {
            log.Info("RefreshValues ReactivePowerViewModel entered");
            var tmpSystemSpecificOffset = SystemSpecificOffset.ControlValue;
            
            //change to a temporary value to trigger NotifyChange method
            SystemSpecificOffset.ControlValue = Math.PI;

            //change back to actual data (numbers with proper precision and unit)
            SystemSpecificOffset.ControlValue = tmpSystemSpecificOffset;

            log.Info("RefreshValues ReactivePowerViewModel exited");
        }

        /// <summary>
        /// The Q-related and lock children get the new culture only under the firmware flag, the
        /// same condition under which ReadFill reads them.
        /// </summary>
        private void UpdateLanguageSettings(CultureInfo culture)
        {
            log.Debug("UpdateLanguageSettings ReactivePowerViewModel entered");
            PowerCharacteristicViewModel.CultureLanguage = culture;
            VoltageCharacteristicViewModel.CultureLanguage = culture;
            StaticCosPhiTemplateViewModel.CultureLanguage = culture;
            VariableCosPhiTemplateViewModel.CultureLanguage = culture;
           
            if (FirmwareManager.AreGeneration_29_11_ParametersAvailable)
            {
                StaticQTemplateViewModel.CultureLanguage = culture;
                VariableQTemplateViewModel.CultureLanguage = culture;
                ReactivePowerCharacteristicLockViewModel.CultureLanguage = culture;
                PowerCharacteristicLockViewModel.CultureLanguage = culture;
            }

            RefreshValues();

            log.Debug("UpdateLanguageSettings ReactivePowerViewModel exited");
        }
    }
}
