/*
 * Shows a ushort parameter as a whole-number percentage from 0 to 100. Read multiplies the base
 * value by 100 and Save divides it by 100 again. For example, a stored 0.25 shows as 25 and is
 * written back as 0.25 through WriteAngularOffsetToParameter.
 */
using Business.Managers;
using ComDLL;

namespace Business.ParameterAdapters
{
    public class MinimumFeedInPowerParameterAdapter : UshortParameterAdapter
    {
        public MinimumFeedInPowerParameterAdapter(ushort parameterNumber, ushort index)
            : base(parameterNumber, index) { }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = 100;
        }

        public override string FormatString
        {
            get { return "N0"; }
        }

        public override double Increment
        {
            get { return 1; }
        }

        protected override void Read()
        {
            base.Read();
            ControlValue *= 100;
        }

        public override void Save(Connection connection)
        {
            ParameterManager.WriteAngularOffsetToParameter(connection, Parameter, ControlValue / 100);
        }
    }
}
