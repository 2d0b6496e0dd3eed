using System.Collections.Generic;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Used to pass arguments, when opening a cosPhiOverVoltage plot. 
    /// </summary>
    public class CosPhiOverVoltageChartArguments
    {
        /// <summary>
        /// Contains the Y values (cosPhi values) for the chart.
        /// </summary>
        public List<PhaseShiftWrapperViewModel> ExtendedYPoints { get; set; }
    }
}
