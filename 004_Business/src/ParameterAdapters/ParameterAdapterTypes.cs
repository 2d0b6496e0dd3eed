/*
 * Chooses the adapter class for an inverter parameter from its id, and for id 1206 also from its
 * index. Ids that aren't listed fall through to UnknownParameterAdapter.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public static class ParameterAdapterTypes
	{
		/// <summary>
		/// The connection is used only for id 1503.
		/// </summary>
		public static SavingParameterAdapter GetParameterAdapter(Connection connection, ushort parameterId, ushort index)
		{
			switch (parameterId)
			{
				//BridgeTemperature
				//InvertorTemperature
				//BoosterTemperature
				case 451:
				case 392:
				case 390:
				case 391:
					return new UshortParameterAdapter(parameterId, index);
				case 406:
					return new UssAddressParameterAdapter(parameterId, index);
				case 420:
					return new UintParameterAdapter(parameterId, index);
				case 407:
				case 473:
				case 1019:
					return new ByteParameterAdapter(parameterId, index);
				//DelayInitiateFrt
				case 903:
				case 901:
				case 905:
				case 907:
				case 909:
				case 911:
				case 913:
					return new DisconnectionTimeParameterAdapter(parameterId, index);

				//ContinueConnectionForFRTLoads
				//DisableUserSettings
				//DisableProtectionsForFrt
				case 414:
				case 411:
				case 410:
				case 902:
				case 974:
					return new FaultRideThroughParameterAdapter(parameterId, index);
				//MinimumVoltageForFRT
				case 972:
				case 1205:
				case 1207:
					return new PercentParameterAdapter(parameterId, index);
				//MaximumVoltageForFRT
				//MinimumFrequencyForFRT
				//MaximumFrequencyForFRT
				case 904:
				case 906:
				case 908:
				case 910:
				case 912:
				case 973:
					return new UnknownParameterAdapter(parameterId, index);
				//NominalFrequency
				case 1503:
					// GetNominalFrequency is called with the connection before the generic adapter
					// is returned.
					NominalValuesManager.GetNominalFrequency(connection);
					return new UnknownParameterAdapter(parameterId, index);
				case 1206:
					// Only indexes 0 and 1 of id 1206 are edited as return frequencies, limited to
					// 40–70 Hz. Other indexes fall back to the generic adapter.
					if( index == 0 || index == 1)
					{
						return new ReturnFrequencyParameterAdapter(parameterId, index);
					}
					return new UnknownParameterAdapter(parameterId, index);
				// Every path builds a new adapter, so this method never returns null.
				default:
					return new UnknownParameterAdapter(parameterId, index);
			}
		}
	}
}
