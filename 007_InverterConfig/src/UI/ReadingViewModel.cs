/*
 * Runs a fixed read sequence, first for each ReadingViewModel among ChildViewModels and then for
 * itself, so a tree of view models is read with children before parents. IsReading is raised for
 * the whole sequence and drives IsEnabled. CultureLanguage changes travel down the same child tree
 * through UpdateLanguageSettings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Business;
using Business.Entities;
using GalaSoft.MvvmLight.Command;
using log4net;
using Business.ParameterAdapters;
using InverterConfig.Constants;
using InverterConfig.EventArguments;
using System;
using System.Windows;
using InverterConfig.Helpers;
using InverterConfig.Properties;

namespace InverterConfig.UI
{
    /// <summary>
    /// ReadingViewModel inherits from ParameterContainerViewModel.
    /// This is used when it is nesseccary to read and edit data.
    /// </summary>
    public abstract class ReadingViewModel : ParameterContainerViewModel
    {
        private bool isReading;
        private CultureInfo cultureLanguage;

        #region SetGet
        /// <summary>
        /// Replaced by ReadInitialize and read from the connection by ReadLoad, so it must be
        /// non-null before ReadLoad runs.
        /// </summary>
        public virtual List<IParameterAdapter> ControlsList { get; set; }

        public ProgressViewModel ProgressViewModel { get; set; }

        public virtual bool IsEnabled
        {
            get { return !IsReading; }
        }

        /// <summary>
        /// IsEnabled has no backing field, so this setter also raises its change. Both are raised
        /// only when the value actually changes.
        /// </summary>
        public bool IsReading
        {
            get
            {
                return isReading;
            }
            set
            {
                if (isReading != value)
                {
                    isReading = value;
                    RaisePropertyChanged("IsReading");
                    RaisePropertyChanged("IsEnabled");
                }
            }
        }

        public virtual CultureInfo CultureLanguage
        {
            get
            {
                return cultureLanguage;
            }
            set
            {
                // Returns early only when a current culture exists and equals the new one.
                // CultureInfo equality compares the name and compare info, so a separate instance
                // for the same culture counts as unchanged.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");

                // Hands the culture to child view models, whose setters call their own
                // UpdateLanguageSettings in turn.
                UpdateLanguageSettings();
            }
        }

       

        #endregion SetGet

        #region Constructor

        public ReadingViewModel(Connection connection) : base(connection)
        {
            // Sets the field directly, so construction raises no change notification and triggers
            // no UpdateLanguageSettings.
            cultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            ProgressViewModel = new ProgressViewModel();
        }

        public ReadingViewModel()
            : this(null)
        {
        }
        #endregion Constructor
        #region Functions

        #region ReadParameters

        /// <summary>
        /// ReadParameters. Template method which calls the virtual methods
        /// Initialize, FillControlList and Load.
        /// </summary>
        public virtual void ReadParameters()
        {
            // Order matters: children are read first, ReadInitialize creates an empty
            // ControlsList, overrides of ReadFill populate it, and ReadLoad then reads it.
            IsReading = true;
            ReadChildViewModels();
            ReadInitialize();
            ReadFill();
            ReadLoad();
            ReadFinalize();
            IsReading = false;
        }

        public virtual void RefreshSystemOfUnits()
        {

        }

        /// <summary>
        /// ReadFill.
        /// </summary>
        protected virtual void ReadFill()
        {
        }

        protected virtual void ReadFinalize()
        {
        }

        /// <summary>
        /// Initialize
        /// </summary>
        protected virtual void ReadInitialize()
        {
            ControlsList = new List<IParameterAdapter>();
        }

        /// <summary>
        /// Load
        /// </summary>
        protected virtual void ReadLoad()
        {
            ControlsList.ReadAll(Connection);
        }

        /// <summary>
        /// ChildViewModels holds ParameterContainerViewModel instances, and only those that are
        /// ReadingViewModels are read. Each one runs its own full ReadParameters, including its
        /// children.
        /// </summary>
        private void ReadChildViewModels()
        {
            foreach (var childViewModel in ChildViewModels)
            {
                if (childViewModel is ReadingViewModel)
                {
                    var readingViewModel = childViewModel as ReadingViewModel;
                    readingViewModel.ReadParameters();
                }
            }
        }
        #endregion ReadParameters

        /// <summary>
        /// Update the language settings for all strings which can be changed from the preferences dialog.
        /// Initial this function is introduced to update strings in the measures viewmodel.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();

            // A child that already has an equal culture returns early from its setter, so the
            // change does not reach that child's own children.
            foreach (var childViewModel in ChildViewModels)
            {
                if (childViewModel is ReadingViewModel)
                {
                    var readingViewModel = childViewModel as ReadingViewModel;
                    readingViewModel.CultureLanguage = CultureLanguage;
                }
           }
        }
        #endregion Functions
    }
}
