using System.ComponentModel;

namespace Business.Entities
{
    /// <summary>
    /// A point of a reactive power characteristic: the phase shift it sets.
    /// </summary>
    public class CharacteristicPoint : INotifyPropertyChanged
    {
        private double phaseShiftPhi;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The phase shift in degrees; a change raises PropertyChanged("PhaseShiftPhi").
        /// </summary>
        public double PhaseShiftPhi
        {
            get { return phaseShiftPhi; }
            set
            {
                if (phaseShiftPhi.Equals(value))
                {
                    return;
                }

                phaseShiftPhi = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PhaseShiftPhi"));
            }
        }

        /// <summary>
        /// Points are equal when their phase shifts are.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CharacteristicPoint;
            return other != null && other.PhaseShiftPhi.Equals(PhaseShiftPhi);
        }

        public override int GetHashCode()
        {
            return PhaseShiftPhi.GetHashCode();
        }
    }
}
