// Stand-in for the inverter: the TCP server and the command dispatch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace InverterSimulator
{
    /// <summary>
    /// A simulated inverter on 127.0.0.1. Each request is one line "[@ussAddress ]COMMAND args"; each
    /// reply is one line "OK payload", "ERR message" or "NOREPLY". Handlers are the methods marked
    /// [Command] in the partial class files (one file per area); all run under one lock, so the state
    /// they keep is consistent.
    /// </summary>
    public partial class Simulator : IDisposable
    {
        private readonly Dictionary<string, Func<Session, Arguments, string>> handlers = new Dictionary<string, Func<Session, Arguments, string>>(StringComparer.Ordinal);
        private readonly object sync = new object();
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        /// <summary>
        /// Initializes a simulator for 127.0.0.1:port (0 = any free port) with the data file (null = the
        /// inverter.txt beside the assembly).
        /// </summary>
        public Simulator(int port = 0, string dataFile = null)
        {
            Data = InverterData.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "inverter.txt"));
            listener = new TcpListener(IPAddress.Loopback, port);
            foreach (var method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (var command in method.GetCustomAttributes<CommandAttribute>())
                {
                    Register(command.Name, (Func<Session, Arguments, string>)method.CreateDelegate(typeof(Func<Session, Arguments, string>), this));
                }
            }
        }

        /// <summary>
        /// Gets the inverter's state (parameters, strings, logs).
        /// </summary>
        public InverterData Data { get; }

        /// <summary>
        /// Gets the port listened on (known after Start).
        /// </summary>
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>
        /// Adds or replaces the handler of a command.
        /// </summary>
        public void Register(string name, Func<Session, Arguments, string> handler)
        {
            handlers[name] = handler;
        }

        /// <summary>
        /// Starts listening and returns this simulator.
        /// </summary>
        public Simulator Start()
        {
            listener.Start();
            Task.Run(AcceptLoop);
            return this;
        }

        private string Answer(Session session, string line)
        {
            if (line.StartsWith("@", StringComparison.Ordinal))
            {
                int blank = line.IndexOf(' ');
                if (blank < 0 || line.Substring(1, blank - 1) != Data.UssAddress.ToString())
                {
                    return "NOREPLY";
                }

                line = line.Substring(blank + 1);
            }

            int space = line.IndexOf(' ');
            string name = space < 0 ? line : line.Substring(0, space);
            if (!handlers.TryGetValue(name, out var handler))
            {
                return "ERR Unknown command " + name;
            }

            try
            {
                lock (sync)
                {
                    return "OK " + handler(session, new Arguments(space < 0 ? string.Empty : line.Substring(space + 1))).Replace("\r", string.Empty).Replace("\n", string.Empty);
                }
            }
            catch (CommandException ex)
            {
                return "ERR " + ex.Message;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                return "ERR Bad argument: " + ex.Message;
            }
        }

        /// <summary>
        /// Stops listening and drops the open connections.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
            lock (clients)
            {
                clients.ForEach(c => c.Dispose());
            }
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is SocketException || ex is InvalidOperationException)
                {
                    return;
                }

                lock (clients)
                {
                    clients.Add(client);
                }

                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                Serve(client.GetStream());
            }

            lock (clients)
            {
                clients.Remove(client);
            }
        }

        /// <summary>
        /// Answers each request line read from the stream until it ends or is closed.
        /// </summary>
        private void Serve(Stream stream)
        {
            var session = new Session();
            try
            {
                var reader = new StreamReader(stream, new UTF8Encoding(false));
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    writer.WriteLine(Answer(session, line));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
            }
        }
    }
}
