/*
 * Common base for operating-mode view models, holding the mode value, a display name and a
 * HasGraph flag. It passes the connection, with a null second argument, to SavingViewModel.
 * GraphCommand is built once on first read and always calls the virtual OpenGraphWindow. That
 * method does nothing here, so the command only has an effect in a subclass that overrides it.
 */
using Business.Passwords;
using Business;
using Business.ReactivePower;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public abstract class OperatingModeViewModelBase : SavingViewModel
    {

        private OperatingMode operatingModeValue;
        private bool hasGraph;
        private System.Windows.Input.ICommand graphCommand;

        public OperatingModeViewModelBase(Business.Connection connection) : base(connection, null)
        {
        }

        #region properties

        public OperatingMode OperatingModeValue
        {
            get
            {
                return this.operatingModeValue;
            }
            set
            {
                this.operatingModeValue = value;
                this.RaisePropertyChanged("OperatingModeValue");
            }
        }

        /// <summary>
        /// Only stored and notified here; nothing in this class ties it to GraphCommand.
        /// </summary>
        public bool HasGraph
        {
            get
            {
                return this.hasGraph;
            }
            set
            {
                this.hasGraph = value;
                this.RaisePropertyChanged("HasGraph");
            }
        }

        public System.Windows.Input.ICommand GraphCommand
        {
            get
            {
                if (this.graphCommand == null)
                {
                    this.graphCommand = new InverterConfig.Helpers.RelayCommand((object param) => this.OpenGraphWindow());
                }

                return this.graphCommand;
            }
        }
        public string OperatingModeName { get; set; }

        protected virtual void OpenGraphWindow()
        {
        }
        #endregion
    }
}
