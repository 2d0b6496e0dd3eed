/*
 * Keeps the base class's reading, limits and formatting. Save writes ControlValue unchanged
 * through WriteParameterValue.
 */
using Business.Managers;
using ComDLL;

namespace Business.ParameterAdapters
{
    public class PlainUshortParameterAdapter : UshortParameterAdapter
    {
        public PlainUshortParameterAdapter(ushort parameterNumber, ushort index) 
            : base(parameterNumber, index) { }

        public override void Save(Connection connection)
        {
            ParameterManager.WriteParameterValue(connection, Parameter, ControlValue);
        }
    }
}
