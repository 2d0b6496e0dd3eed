/*
 * Links a degree adapter to a CharacteristicPoint in both directions. Setting ControlValue writes
 * the point's PhaseShiftPhi. A PhaseShiftPhi change on the point flows back into ControlValue.
 * Every property change of the point is raised again from the adapter.
 */
using System.ComponentModel;
using Business.Entities;
using ComDLL;
using ComDLL.Device.DeviceParameters;

namespace Business.ParameterAdapters
{
    public class CharacteristicDegreeParameterAdapter : DegreeParameterAdapter
    {
        public CharacteristicDegreeParameterAdapter(ushort parameterId, ushort index, CharacteristicPoint point)
            : base(parameterId, index)
        {
            Point = point;
            // Subscribes to the point passed in. Replacing Point later does not move this
            // subscription to the new point.
            Point.PropertyChanged += CharacteristicPointChanged;
        }

        private CharacteristicPoint point;
        public CharacteristicPoint Point
        {
            get { return point; }

            set
            {
                // The equality short-cut is skipped while no point is set yet.
                if (point != null && point.Equals(value)) { return; }

                point = value;
                RaisePropertyChanged("Point");
            }
        }

        private double controlValue;
        public override double ControlValue
        {
            get
            {
                return controlValue;
            }
            set
            {
                // Limits are refreshed before the equality test, so a limit update can happen even
                // when the value itself does not change.
                if (MustUpdateParameterLimits(value))
                {
                    SetLimits();
                    AllowValuesLimitsChange = false;
                }

                // This early return stops the feedback loop. Writing PhaseShiftPhi raises a change
                // event, which sets ControlValue to the same value, and the call ends here.
                if (controlValue.Equals(value)) { return; }
                    
                controlValue = value;
                RaisePropertyChanged("ControlValue");

                if (Point != null)
                {
                    Point.PhaseShiftPhi = value;
                }
            }
        }

        private void CharacteristicPointChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PhaseShiftPhi")
            {
                ControlValue = Point.PhaseShiftPhi;
            }
            // Raised for every property of the point, including PhaseShiftPhi after ControlValue
            // has already been synchronized.
            RaisePropertyChanged(e.PropertyName);
        }
    }
}
