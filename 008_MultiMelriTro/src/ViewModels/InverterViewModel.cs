namespace MultiMelriTro.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using ALTEVEL.Data;
    using ALTEVEL.ImportExport;

    using Constants;

    /// <summary>
    ///     Handles the information about an inverter.
    /// </summary>
    public sealed class InverterViewModel : ViewModelBase, IEquatable<InverterViewModel>
    {
        #region Fields

        /// <summary>
        /// FailPNU and FailIndex, together with Faults and DisplayError, hold the failure details
        /// shown for this inverter.
        /// </summary>
        private int failPNU;

        private int failIndex;

        /// <summary>
        ///     Set flag.
        /// </summary>
        private bool isActivated = false;

        /// <summary>
        ///     The firmware version.
        /// </summary>
        private string firmwareVersion;

        /// <summary>
        ///     The ip.
        /// </summary>
        private string ip;

        /// <summary>
        ///     The serial.
        /// </summary>
        private string serial;

        /// <summary>
        ///     The inverter type.
        /// </summary>
        private string type;

        private SaveState saveStatus;

        private string displayError;

        /// <summary>
        /// Starts as an empty list, so reading it before any assignment never gives null.
        /// </summary>
        private List<ParameterID> faults = new List<ParameterID>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InverterViewModel" /> class.
        /// </summary>
        /// <param name="serial">The serial.</param>
        public InverterViewModel(string serial, string inverterType)
        {
            this.Serial = serial;
            this.Type = inverterType;
            // Every new inverter starts in the Waiting save state.
            this.SaveStatus = SaveState.Waiting;
        }

        #endregion

        #region Public Properties

        public List<ParameterID> Faults
        {
            get
            {
                return this.faults;
            }
            set
            {
                this.faults = value;
                this.OnPropertyChanged("Faults");
            }
        }

        /// <summary>
        ///     Gets or sets the FailPNU.
        /// </summary>
        /// <value>The FailPNU.</value>
        public int FailPNU
        {
            get
            {
                return this.failPNU;
            }

            set
            {
                this.failPNU = value;
                this.OnPropertyChanged("FailPNU");
            }
        }

        /// <summary>
        ///     Gets or sets the FailIndex.
        /// </summary>
        /// <value>The FailIndex.</value>
        public int FailIndex
        {
            get
            {
                return this.failIndex;
            }

            set
            {
                this.failIndex = value;
                this.OnPropertyChanged("FailIndex");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="InverterViewModel" />
        ///     is selected. Set by user.
        /// </summary>
        /// <value><c>true</c> if this selected; otherwise, <c>false</c>.</value>
        public bool IsActivated
        {
            get
            {
                return this.isActivated;
            }

            set
            {
                // When master mode is on, the inverter is always activated and the value passed in
                // is ignored. The change is still announced so the view reverts an unchecked box.
                if (GlobalSettings.IsMasterModeOn)
                {
                    this.isActivated = true;
                }
                else
                {
                    this.isActivated = value;
                }

                this.OnPropertyChanged("IsActivated");
            }
        }

        /// <summary>
        ///     Gets or sets the firmware version.
        /// </summary>
        /// <value>The firmware version.</value>
        public string FirmwareVersion
        {
            get
            {
                return this.firmwareVersion;
            }

            set
            {
                this.firmwareVersion = value;
                this.OnPropertyChanged("FirmwareVersion");
            }
        }

        /// <summary>
        ///     Gets or sets the IP.
        /// </summary>
        /// <value>The IP.</value>
        public string IP
        {
            get
            {
                return this.ip;
            }

            // Only code in this assembly can change the address, since it is part of the equality
            // identity.
            internal set
            {
                this.ip = value;
                this.OnPropertyChanged("IP");
            }
        }

        /// <summary>
        ///     Gets or sets the serial.
        /// </summary>
        /// <value>The serial.</value>
        public string Serial
        {
            get
            {
                return this.serial;
            }

            set
            {
                this.serial = value;
                this.OnPropertyChanged("Serial");
            }
        }

        /// <summary>
        ///     Gets the inverter type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get
            {
                return this.type;
            }

            private set
            {
                this.type = value;
                this.OnPropertyChanged("Type");
            }
        }

        /// <summary>
        ///     Gets or sets the save status.
        /// </summary>
        /// <value>The save status.</value>
        public SaveState SaveStatus
        {
            get
            {
                return this.saveStatus;
            }

            set
            {
                this.saveStatus = value;
                this.OnPropertyChanged("SaveStatus");
            }
        }

        public string DisplayError
        {
            get
            {
                return this.displayError;
            }

            set
            {
                this.displayError = value;
                this.OnPropertyChanged("DisplayError");
            }
        }

        /// <summary>
        /// Together with IP, this defines which inverters count as equal.
        /// </summary>
        public ushort Port { get; set; }

        #endregion

        #region Interface Implementations

        #region IEquatable<InverterViewModel>

        /// <summary>
        /// Identity is address plus port; serial and type are not compared. Passing null throws.
        /// GetHashCode and object.Equals are not overridden here, so hash-based collections do not
        /// use this rule.
        /// </summary>
        public bool Equals(InverterViewModel other)
        {
            return this.IP == other.IP && this.Port == other.Port;
        }

        #endregion

        #endregion
    }
}
