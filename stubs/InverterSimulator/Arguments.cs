// Stand-in for the inverter: the arguments of a command.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace InverterSimulator
{
    /// <summary>
    /// The arguments of a command: the raw text after the command name, and its tokens (split at
    /// commas and blanks outside "quotes" and &lt;angle brackets&gt;, which are removed).
    /// </summary>
    public class Arguments
    {
        private readonly List<string> tokens = new List<string>();

        /// <summary>
        /// Initializes a new instance from the raw argument text.
        /// </summary>
        public Arguments(string raw)
        {
            Raw = raw;
            var current = new StringBuilder();
            char close = '\0';
            bool inToken = false;
            foreach (char c in raw)
            {
                if (close != '\0')
                {
                    if (c == close)
                    {
                        close = '\0';
                    }
                    else
                    {
                        current.Append(c);
                    }
                }
                else if (c == '"' || c == '<')
                {
                    close = c == '"' ? '"' : '>';
                    inToken = true;
                }
                else if (c == ',' || char.IsWhiteSpace(c))
                {
                    if (inToken)
                    {
                        tokens.Add(current.ToString());
                        current.Clear();
                        inToken = false;
                    }
                }
                else
                {
                    current.Append(c);
                    inToken = true;
                }
            }

            if (inToken)
            {
                tokens.Add(current.ToString());
            }
        }

        /// <summary>
        /// Gets the raw argument text.
        /// </summary>
        public string Raw { get; }

        /// <summary>
        /// Gets the number of tokens.
        /// </summary>
        public int Count => tokens.Count;

        /// <summary>
        /// Gets token i; throws CommandException when it is missing.
        /// </summary>
        public string Text(int i)
        {
            if (i >= tokens.Count)
            {
                throw new CommandException("Missing argument " + (i + 1));
            }

            return tokens[i];
        }

        /// <summary>
        /// Gets token i as an integer; throws CommandException when it is missing or not a number.
        /// </summary>
        public int Int(int i)
        {
            if (!int.TryParse(Text(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
            {
                throw new CommandException("Argument " + (i + 1) + " is not a number: " + Text(i));
            }

            return value;
        }
    }
}
