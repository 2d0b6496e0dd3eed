/*
 * A single plotted point pairing an Argument with a Value.
 */
namespace InverterConfig.Helpers
{
    public class GraphPoint
	{
		public double Argument { get; set;}

		public double Value { get; set; }
	}	
}
