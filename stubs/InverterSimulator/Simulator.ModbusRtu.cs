// Stand-in for the inverter: its RS485 port, answering the Modbus RTU frames of the firmware update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace InverterSimulator
{
    public partial class Simulator
    {
        /// <summary>
        /// Serves the inverter's RS485 port for the firmware update over Modbus RTU on a serial device
        /// (e.g. one end of a pseudo-terminal pair) until the result is disposed. Function 21 writes file records of 200 bytes (10000 records per
        /// file number) into the package; function 0x10 writing 42 to register 0x9D12 stores the package
        /// as "ram:name" (name = the text before its first 0 byte) and starts the burn; function 0x03 on
        /// register 0x9D13 reads the burn's progress (its error code, negated, when it failed). Frames for
        /// another address or with a bad CRC get no answer.
        /// </summary>
        public IDisposable ServeModbusRtu(string device, byte address)
        {
            return new ModbusRtuPort(this, device, address);
        }

        private sealed class ModbusRtuPort : IDisposable
        {
            private const int RecordSize = 200;
            private readonly Simulator simulator;
            private readonly byte address;
            private readonly FileStream line;
            private readonly Session session = new Session();
            private readonly List<byte> package = new List<byte>();

            /// <summary>
            /// Starts answering frames for the address on the serial device.
            /// </summary>
            public ModbusRtuPort(Simulator simulator, string device, byte address)
            {
                this.simulator = simulator;
                this.address = address;
                line = new FileStream(device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                new Thread(Run) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Closes the serial device.
            /// </summary>
            public void Dispose()
            {
                line.Dispose();
            }

            private void Run()
            {
                var received = new List<byte>();
                var buffer = new byte[512];
                try
                {
                    int count;
                    while ((count = line.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        received.AddRange(buffer.Take(count));
                        int length;
                        while ((length = FrameLength(received)) != 0 && received.Count >= length)
                        {
                            if (length < 0)
                            {
                                received.Clear();
                                break;
                            }

                            byte[] frame = received.Take(length).ToArray();
                            received.RemoveRange(0, length);
                            byte[] reply = Answer(frame);
                            if (reply != null)
                            {
                                ushort crc = Crc(reply, reply.Length);
                                line.Write(reply.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray(), 0, reply.Length + 2);
                                line.Flush();
                            }
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                }
            }

            /// <summary>
            /// The length of the frame that starts the buffer: 0 while too little is known, -1 for an
            /// unknown function.
            /// </summary>
            private static int FrameLength(List<byte> frame)
            {
                if (frame.Count < 7)
                {
                    return 0;
                }

                switch (frame[1])
                {
                    case 3:
                        return 8;
                    case 0x10:
                        return 9 + frame[6];
                    case 21:
                        return 5 + frame[2];
                    default:
                        return -1;
                }
            }

            private byte[] Answer(byte[] frame)
            {
                int length = frame.Length - 2;
                if (frame[0] != address || Crc(frame, length) != (frame[length] | frame[length + 1] << 8))
                {
                    return null;
                }

                int register = frame[2] << 8 | frame[3];
                switch (frame[1])
                {
                    case 21:
                        int offset = ((frame[4] << 8 | frame[5]) * 10000 + (frame[6] << 8 | frame[7])) * RecordSize;
                        while (package.Count < offset)
                        {
                            package.Add(0);
                        }

                        package.RemoveRange(offset, Math.Min(package.Count - offset, length - 10));
                        package.InsertRange(offset, frame.Skip(10).Take(length - 10));
                        return frame.Take(length).ToArray();
                    case 0x10 when register == 0x9D12 && frame[7] == 0 && frame[8] == 42:
                        int nameEnd = package.IndexOf(0);
                        string name = Encoding.ASCII.GetString(package.Take(nameEnd).ToArray());
                        simulator.Files["ram:" + name] = package.Skip(nameEnd + 1).ToArray();
                        package.Clear();
                        simulator.Answer(session, "DORBETEC.Update_FirmwarePackage \"ram:\", \"/\", \"" + name + "\"");
                        return frame.Take(6).ToArray();
                    case 3 when register == 0x9D13:
                        string status = simulator.Answer(session, "DORBETEC.Update_FirmwarePackage_Status");
                        XElement root = XElement.Parse(status.Substring(3).Trim('"'));
                        XAttribute error = root.Descendants().Attributes("errorcode").FirstOrDefault();
                        short progress = (string)root.Attribute("state") == "error" ? (short)-(int)error : (short)(int)root.Attribute("prog");
                        return new byte[] { address, 3, 2, (byte)(progress >> 8), (byte)progress };
                    default:
                        return null;
                }
            }

            private static ushort Crc(byte[] data, int length)
            {
                int crc = 0xFFFF;
                for (int i = 0; i < length; i++)
                {
                    crc ^= data[i];
                    for (int bit = 0; bit < 8; bit++)
                    {
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                    }
                }

                return (ushort)crc;
            }
        }
    }
}
