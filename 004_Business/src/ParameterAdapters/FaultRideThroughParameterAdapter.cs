/*
 * Edits a fault-ride-through setting whose upper limit comes from the parameter boundary, scaled
 * down by the number of decimals in FormatString.
 */
using Business.Managers;
using System;

namespace Business.ParameterAdapters
{
	public class FaultRideThroughParameterAdapter : SavingParameterAdapter
	{
		public FaultRideThroughParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public override void SetLimits()
		{
			try
			{
				MinLimit = 0;
				// The exponent comes from FormatString, so "N2" gives 2 and an upper boundary of
				// 500 becomes 5.00.
				MaxLimit = ((ushort) Parameter.Parameter.Boundaries.UpperLimit)*System.Math.Pow(10, -ushort.Parse(FormatString.Substring(1)));
			}
			catch (InvalidCastException invalidCastException)
			{
				Log.Warn(string.Format("Unable to set limits for parameter {0}", parameterNumber), invalidCastException);
			}
		}

		public override string FormatString
		{
			get { return "N2"; }
		}
	}
}
