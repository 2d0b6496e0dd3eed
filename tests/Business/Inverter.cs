using System;
using Business;
using InverterSimulator;
using Xunit;

namespace Tests.Business
{
    /// <summary>
    /// A simulated inverter on 127.0.0.1 and a program connection to it. Tests that use it share a
    /// collection, as the connection and the firmware flags are program-wide.
    /// </summary>
    public sealed class Inverter : IDisposable
    {
        public Inverter()
        {
            Simulator = new Simulator(0).Start();
            Connection = new Connection { IPAddress = "127.0.0.1", TcpPort = (ushort)Simulator.Port };
        }

        public Simulator Simulator { get; }

        public Connection Connection { get; }

        public Connection Connect()
        {
            Connection.Connect();
            return Connection;
        }

        public void Dispose()
        {
            Connection.Inverter?.Disconnect();
            Simulator.Dispose();
        }
    }

    [CollectionDefinition("Inverter", DisableParallelization = true)]
    public class InverterCollection
    {
    }
}
