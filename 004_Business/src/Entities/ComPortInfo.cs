/*
 * Holds a serial port's name and description, joins them for display, and orders ports so
 * single-digit names sort before two-digit ones. Equality, through both the operators and Equals,
 * compares the two fields by value.
 */
using System;

namespace Business.Entities
{
    public class ComPortInfo : IComparable
    {
        private string port;
        private string description;

        public ComPortInfo()
        {
            
        }

        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string PortDescription
        {
            get { return String.Format("{0} - {1}", port, description); }
        }

        private string SortName
        {
            get
            {
                // A four-character name such as "COM3" becomes "COM03", so the culture string
                // comparison in CompareTo puts it before "COM10". Longer names are compared
                // unchanged. A null port throws here.
                if (port.Length == 4)
                {
                    return String.Format("COM0{0}", port.Substring(3, 1));
                }

                return port;
            }
        }

        public static bool operator ==(ComPortInfo firstComPortInfo, ComPortInfo secondComPortInfo)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(firstComPortInfo, secondComPortInfo))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)firstComPortInfo == null) || ((object)secondComPortInfo == null))
            {
                return false;
            }

            // Return true if the fields match:
            return firstComPortInfo.port == secondComPortInfo.port
                && firstComPortInfo.description == secondComPortInfo.description;
        }

        public static bool operator !=(ComPortInfo a, ComPortInfo b)
        {
            return !(a == b);
        }

        public int CompareTo(object obj)
        {
            // Only another object of exactly this type is ordered; any other object compares as
            // equal (0).
            if (typeof (ComPortInfo) == obj.GetType())
            {
                return String.Compare(SortName, (obj as ComPortInfo).SortName, StringComparison.CurrentCulture);
            }

            return 0;
        }

        public override bool Equals(object obj)
        {
            var compare = obj as ComPortInfo;
            return compare != null && (port == compare.port && description == compare.description);
        }

        public override int GetHashCode()
        {
            // PortDescription is built only from port and description, so objects that are equal
            // under Equals also hash equally.
            return new { port, description, PortDescription }.GetHashCode();
        }
    }
}
