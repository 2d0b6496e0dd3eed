// Stand-in for ComDLL: a link that carries one text line per request and per reply.
using System;

namespace ComDLL.Connection
{
    /// <summary>
    /// A link to a device that carries one text line per request and per reply; the reply starts
    /// with "OK ", "ERR " or "NOREPLY".
    /// </summary>
    internal abstract class LineConnection : IConnection
    {
        /// <inheritdoc />
        public abstract void Connect();

        /// <inheritdoc />
        public abstract void Disconnect();

        /// <summary>
        /// Sends one request and returns the reply. Throws <see cref="DeviceReplyException"/> when the
        /// device refuses it and <see cref="TimeoutException"/> when it does not answer in time.
        /// </summary>
        public abstract string Request(string request, int timeoutMs);

        /// <summary>
        /// The payload of a reply line "OK payload"; "ERR message" throws <see cref="DeviceReplyException"/>,
        /// anything else (NOREPLY) <see cref="TimeoutException"/>.
        /// </summary>
        protected static string Payload(string line, string request)
        {
            if (line.StartsWith("OK ", StringComparison.Ordinal) || line == "OK")
            {
                return line.Length > 3 ? line.Substring(3) : string.Empty;
            }

            if (line.StartsWith("ERR ", StringComparison.Ordinal))
            {
                throw new DeviceReplyException(line.Substring(4));
            }

            throw new TimeoutException("No reply to " + request);
        }
    }
}
