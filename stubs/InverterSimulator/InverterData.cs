// Stand-in for the inverter: its state, loaded from a plain data file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ComDLL.Device.DeviceParameters;

namespace InverterSimulator
{
    /// <summary>
    /// The inverter's state. The data file has one record per line, fields separated by ';'
    /// ('#' starts a comment):
    /// P;number;index or from-to;type;decimal level;lower;upper;password level;storable 0/1;value;name
    /// S;string parameter number (or "mac", "fw");value
    /// W;password level;password
    /// C;country code;country name
    /// E;yyyy-MM-dd HH:mm:ss;hex code;type;state before;short value;long value;text
    /// G;participant id;type;serial
    /// </summary>
    public class InverterData
    {
        /// <summary>
        /// Gets the parameters by number.
        /// </summary>
        public SortedDictionary<ushort, Parameter> Parameters { get; } = new SortedDictionary<ushort, Parameter>();

        /// <summary>
        /// Gets the string parameters by key (0 firmware package, 19 name, 20 device type, 43 serial,
        /// "mac", "fw" the SR firmware version).
        /// </summary>
        public Dictionary<string, string> Strings { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Gets the passwords of the levels.
        /// </summary>
        public Dictionary<PasswordLevel, uint> Passwords { get; } = new Dictionary<PasswordLevel, uint>();

        /// <summary>
        /// Gets the countries by code.
        /// </summary>
        public SortedDictionary<int, string> Countries { get; } = new SortedDictionary<int, string>();

        /// <summary>
        /// Gets the error log, oldest first.
        /// </summary>
        public List<string[]> Errors { get; } = new List<string[]>();

        /// <summary>
        /// Gets the participants (id, type, serial) on the inverter's bus.
        /// </summary>
        public List<string[]> Participants { get; } = new List<string[]>();

        /// <summary>
        /// Gets the USS address (parameter 406), 0 when there is none.
        /// </summary>
        public int UssAddress => Parameters.TryGetValue(406, out var p) ? Convert.ToInt32(p.Values[0], CultureInfo.InvariantCulture) : 0;

        /// <summary>
        /// Reads a data file.
        /// </summary>
        public static InverterData Load(string path)
        {
            var data = new InverterData();
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#", StringComparison.Ordinal)))
            {
                var f = line.Split(';');
                switch (f[0])
                {
                    case "P":
                        data.AddParameter(f);
                        break;
                    case "S":
                        data.Strings[f[1]] = f[2];
                        break;
                    case "W":
                        data.Passwords[(PasswordLevel)Enum.Parse(typeof(PasswordLevel), f[1])] = uint.Parse(f[2], CultureInfo.InvariantCulture);
                        break;
                    case "C":
                        data.Countries[int.Parse(f[1], CultureInfo.InvariantCulture)] = f[2];
                        break;
                    case "E":
                    case "G":
                        (f[0] == "E" ? data.Errors : data.Participants).Add(f.Skip(1).ToArray());
                        break;
                    default:
                        throw new FormatException("Unknown record in " + path + ": " + line);
                }
            }

            return data;
        }

        private void AddParameter(string[] f)
        {
            ushort number = ushort.Parse(f[1], CultureInfo.InvariantCulture);
            var range = f[2].Split('-').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (!Parameters.TryGetValue(number, out var parameter))
            {
                parameter = new Parameter(number, f[3], int.Parse(f[4], CultureInfo.InvariantCulture), f[5], f[6],
                    (PasswordLevel)Enum.Parse(typeof(PasswordLevel), f[7]), f[8] == "1", f[10]);
                Parameters[number] = parameter;
            }

            for (int i = range[0]; i <= range[range.Length - 1]; i++)
            {
                parameter.SetInitial(i, f[9]);
            }
        }

        /// <summary>
        /// One parameter: description, current values and the values kept in flash.
        /// </summary>
        public class Parameter
        {
            private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>
            {
                { "byte", typeof(byte) }, { "sbyte", typeof(sbyte) }, { "short", typeof(short) }, { "ushort", typeof(ushort) },
                { "int", typeof(int) }, { "uint", typeof(uint) }, { "float", typeof(float) }, { "string", typeof(string) }
            };

            internal Parameter(ushort number, string type, int decimalLevel, string lower, string upper, PasswordLevel level, bool storable, string name)
            {
                Number = number;
                TypeName = type;
                ValueType = Types[type];
                DecimalLevel = decimalLevel;
                Lower = Parse(lower);
                Upper = Parse(upper);
                Level = level;
                Storable = storable;
                Name = name;
            }

            /// <summary>Gets the number.</summary>
            public ushort Number { get; }

            /// <summary>Gets the type name used in the data file and on the wire.</summary>
            public string TypeName { get; }

            /// <summary>Gets the CLR type of the values.</summary>
            public Type ValueType { get; }

            /// <summary>Gets the power of ten of the decimal factor.</summary>
            public int DecimalLevel { get; }

            /// <summary>Gets the lower limit.</summary>
            public object Lower { get; }

            /// <summary>Gets the upper limit.</summary>
            public object Upper { get; }

            /// <summary>Gets the password level needed to write.</summary>
            public PasswordLevel Level { get; }

            /// <summary>Gets whether the values are kept in flash.</summary>
            public bool Storable { get; }

            /// <summary>Gets the name.</summary>
            public string Name { get; }

            /// <summary>Gets the current values, one per index.</summary>
            public List<object> Values { get; } = new List<object>();

            /// <summary>Gets the values kept in flash, one per index.</summary>
            public List<object> Flash { get; } = new List<object>();

            /// <summary>
            /// Parses a raw value of this parameter's type (invariant culture).
            /// </summary>
            public object Parse(string raw)
            {
                return Convert.ChangeType(raw, ValueType, CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Gets whether the value lies within the limits (strings always do).
            /// </summary>
            public bool InRange(object value)
            {
                return ValueType == typeof(string) || (((IComparable)value).CompareTo(Lower) >= 0 && ((IComparable)value).CompareTo(Upper) <= 0);
            }

            internal void SetInitial(int index, string raw)
            {
                while (Values.Count <= index)
                {
                    Values.Add(Parse(raw));
                    Flash.Add(Parse(raw));
                }

                Values[index] = Flash[index] = Parse(raw);
            }
        }
    }
}
