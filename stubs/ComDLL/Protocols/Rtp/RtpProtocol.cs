// Stand-in for ComDLL: sends RTP text commands to the device.
using System;
using System.Globalization;
using ComDLL.Connection;

namespace ComDLL.Protocols.Rtp
{
    /// <summary>
    /// Sends RTP text commands ("DORBETEC.…") and returns the device's replies.
    /// </summary>
    public class RtpProtocol
    {
        private readonly LineConnection connection;

        internal RtpProtocol(LineConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// The reply timeout used when none is given, in milliseconds.
        /// </summary>
        private const int DefaultTimeout = 10000;

        /// <summary>
        /// Sends a command and returns the raw reply (strings stay in their quotes).
        /// </summary>
        public string SendRtpCommand(string command)
        {
            return SendRtpCommand(command, DefaultTimeout);
        }

        /// <summary>
        /// Sends a command and returns the raw reply, waiting at most timeoutMs.
        /// Throws <see cref="RtpException"/> when the device refuses the command.
        /// </summary>
        public string SendRtpCommand(string command, int timeoutMs)
        {
            try
            {
                return connection.Request(command, timeoutMs);
            }
            catch (DeviceReplyException ex)
            {
                throw new RtpException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Formats the command with the arguments (invariant culture), sends it and converts the reply
        /// to T; a string reply loses one leading and one trailing quote.
        /// </summary>
        public T CallSpecialFunction<T>(string format, params object[] args)
        {
            string command = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            string reply = SendRtpCommand(command);
            if (typeof(T) == typeof(string))
            {
                if (reply.StartsWith("\"", StringComparison.Ordinal) && reply.EndsWith("\"", StringComparison.Ordinal) && reply.Length > 1)
                {
                    reply = reply.Substring(1, reply.Length - 2);
                }

                return (T)(object)reply;
            }

            return (T)Convert.ChangeType(reply.Trim('"'), typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
