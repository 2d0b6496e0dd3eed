/*
 * Edits a value limited to the byte range 0 through 255, leaving reading, saving and formatting to
 * SavingParameterAdapter.
 */
namespace Business.ParameterAdapters
{
	public class IPByteParameterAdapter : SavingParameterAdapter
	{
		public IPByteParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public override void SetLimits()
		{
			MinLimit = byte.MinValue;
			MaxLimit = byte.MaxValue;
		}
	}
}
