// Stand-in for the inverter: marks a method of Simulator as the handler of a command.
using System;

namespace InverterSimulator
{
    /// <summary>
    /// Marks a Simulator method <c>string M(Session session, Arguments args)</c> as the handler of the
    /// named command (the request's first word, e.g. "DORBETEC.GetTime").
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance for the command name.
        /// </summary>
        public CommandAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public string Name { get; }
    }
}
