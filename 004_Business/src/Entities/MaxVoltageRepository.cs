/*
 * Keeps one shared table of maximum voltages keyed by short string codes, filled by the private
 * constructor when the singleton is created.
 */
using System.Collections.Generic;

namespace Business.Entities
{
    public sealed class MaxVoltageRepository
    {
        private MaxVoltageRepository()
        {
            voltages.Add("80", 422.8);
            voltages.Add("81", 308.6);
            voltages.Add("82", 308.6);
            voltages.Add("83", 647.9);
            voltages.Add("90", 0);
            voltages.Add("86", 0);
        }

        public static MaxVoltageRepository Instance
        {
            get { return instance; }
        }

        public Dictionary<string, double> Voltages
        {
            get { return voltages; }
        }

        /// <summary>
        /// Must stay above instance, because static initializers run in text order and the
        /// constructor needs this dictionary to exist already, or its Add calls hit null.
        /// </summary>
        private static readonly Dictionary<string, double> voltages = new Dictionary<string, double>();
        private static readonly MaxVoltageRepository instance = new MaxVoltageRepository();

    }
}
