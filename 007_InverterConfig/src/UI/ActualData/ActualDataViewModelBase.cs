/*
 * Makes the filling half of the ReadingViewModel read sequence run once for actual-data views. The
 * readFillExecuted flag skips ReadInitialize and ReadFill after the first completed fill, so later
 * reads keep the same ControlsList and only reload values through ReadLoad. Subclasses supply
 * ReadFillSpecific and InitializeColumnWidth.
 */
using Business;
using Business.ParameterAdapters;
using Microsoft.Win32;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using Cureos.Measures;
using System.Globalization;
using log4net;
using InverterConfig.Constants;
using InverterConfig.Properties;

namespace InverterConfig.UI.ActualData
{
    public abstract class ActualDataViewModelBase : ReadingViewModel
    {
        #region Properties
        protected bool readFillExecuted;
        protected abstract void InitializeColumnWidth();
        public bool MinWidthIsSet { get; set; }

        #endregion Properties

        #region Constructor
        public ActualDataViewModelBase(Connection connection)
            : base(connection)
        {
            MinWidthIsSet = false;
            readFillExecuted = false;
            // ReadingViewModel's constructor already stored a culture from the same setting, so an
            // equal culture makes the setter return without notifying or cascading to children.
            CultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
        }

        #endregion Constructor
        #region Implementation

        #region Overrides


        /// <summary>
        /// Sealed, so subclasses cannot remove the once-only guard. The flag is set only after both
        /// fills return, so a throw leaves the next call to try again.
        /// </summary>
        protected sealed override void ReadFill()
        {
            if (readFillExecuted) return;

                base.ReadFill();
                ReadFillSpecific();
            
            readFillExecuted = true;
        }

        /// <summary>
        /// ReadFillSpecific
        /// </summary>
        protected abstract void ReadFillSpecific();

        /// <summary>
        /// Initialize
        /// </summary>
        protected override void ReadInitialize()
        {
            // Skipping base here keeps the ControlsList from the first fill instead of replacing
            // it with an empty list.
            if (readFillExecuted) return;

            base.ReadInitialize();
        }

        /// <summary>
        /// Load
        /// </summary>
        protected override void ReadLoad()
        {
            base.ReadLoad();
            // Runs InitializeColumnWidth at most once, and only while no fill has completed.
            if (!MinWidthIsSet && !readFillExecuted)
            {
                InitializeColumnWidth();
                MinWidthIsSet = true;
            }
        }

        #endregion Overrides

        #region Getter/Setter

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        #endregion Getter/Setter


        #endregion Implementation
    }
}
