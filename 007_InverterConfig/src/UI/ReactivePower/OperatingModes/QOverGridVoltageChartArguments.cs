using System.Collections.Generic;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Used to pass arguments, when opening a qOverGridVoltage plot. 
    /// </summary>
    public class QOverGridVoltageChartArguments
    {
        /// <summary>
        /// Contains the Y values (Q values) for the chart.
        /// </summary>
        public List<YPointWrapperViewModel> YPoints { get; set; }
    }
}
