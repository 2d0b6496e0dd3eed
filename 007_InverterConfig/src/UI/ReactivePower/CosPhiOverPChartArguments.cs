using System.Collections.Generic;

namespace InverterConfig.UI.ReactivePower
{
    /// <summary>
    /// Used to pass arguments, when opening a cosPhiOverP plot. 
    /// </summary>
    public class CosPhiOverPChartArguments
    {
        /// <summary>
        /// Contains the Y values (cosPhi values) for the chart.
        /// </summary>
        public List<PhaseShiftWrapperViewModel> ExtendedYPoints { get; set; }
    }
}
