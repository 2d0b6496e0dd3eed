namespace InverterConfig.ViewModels
{
    using ALTEVEL.Constants;
    using Business;
    using Business.Enums;
    using Business.Managers;
    using Business.ParameterAdapters;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// View model for the data-logging interval, stored in inverter parameter 451, index 0.
    /// </summary>
    public class DataLoggerSettingsViewModel : SavingViewModel
    {
        #region Fields

        private UshortParameterAdapter selectedLoggingInterval;

        #endregion

        #region Constructor
        
        public DataLoggerSettingsViewModel(Connection connection)
            : base(connection)
        {
            // The interval list is built before ReadParameters so the selection has its choices
            // once the parameter is loaded.
            LoggingIntervals = GetLoggingIntervals();
            ReadParameters();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the available logging intervals and their associated names.
        /// </summary>
        /// <value>A dictionary of <see cref="uint"/> value to text pairs describing the
        /// available logging intervals and their names, respectively.</value>
        public IDictionary<uint, string> LoggingIntervals { get; private set; }

        /// <summary>
        /// Gets or sets the currently selected data logging interval.
        /// </summary>
        /// <value>The data logging interval.</value>
        public UshortParameterAdapter SelectedLoggingInterval
        {
            get
            {
                return selectedLoggingInterval;
            }
            set
            {
                selectedLoggingInterval = value;
                RaisePropertyChanged("SelectedLoggingInterval");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fill the view with its data.
        /// </summary>
        protected override void ReadFill()
        {
            SelectedLoggingInterval = new UshortParameterAdapter(451, 0);
            ControlsList.Add(SelectedLoggingInterval);
        }

        #endregion

        /// <summary>
        /// Gets the available logging intervals and their associated names.
        /// </summary>
        /// <returns>A dictionary of <see cref="uint"/> value to text pairs describing the
        /// available logging intervals and their names, respectively.</returns>
        private IDictionary<uint, string> GetLoggingIntervals()
        {
            var intervals = new Dictionary<uint, string>();

            // Every LoggingIntervals enum member becomes one entry, keyed by its numeric value and
            // shown as that number; two members with the same value would throw on Add.
            foreach (uint value in Enum.GetValues(typeof(LoggingIntervals)))
            {
                intervals.Add(value, value.ToString());
            }

            return intervals;
        }
    }
}
