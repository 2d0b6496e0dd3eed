/*
 * Holds one entry for an output scan panel: a description text, a panel state and a participant
 * scan update state, each settable after construction.
 */
#region

using Business.Enums;

#endregion

namespace Business.Entities
{
    public class OutputScanPanelElement
    {
        #region Fields

        private string description;
        private OutputScanPanelState state;
        private ParticipantScanUpdateState inverterState;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Leaves Description null and both states at the enum value for zero.
        /// </summary>
        public OutputScanPanelElement()
        {
        }

        /// <summary>
        /// With this overload InverterState stays at the enum value for zero.
        /// </summary>
        public OutputScanPanelElement(string description, OutputScanPanelState state)
        {
            Description = description;
            State = state;
        }

        public OutputScanPanelElement(string description, OutputScanPanelState state, ParticipantScanUpdateState inverterState)
        {
            Description = description;
            State = state;
            InverterState = inverterState;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public OutputScanPanelState State
        {
            get { return state; }
            set { state = value; }
        }

        public ParticipantScanUpdateState InverterState
        {
            get { return inverterState; }
            set { inverterState = value; }
        }

        #endregion
    }
}
