// Stand-in for the inverter: its flash ("ffs:") as the folder that its FTP server serves.
using System.IO;

namespace InverterSimulator
{
    /// <summary>
    /// The inverter's flash as a folder: packages put there by FTP can be burnt from "ffs:".
    /// </summary>
    public partial class Simulator
    {
        /// <summary>
        /// Makes the burn command take "ffs:" packages from the folder (the root of the inverter's FTP
        /// server) and returns this simulator.
        /// </summary>
        public Simulator ServeFlashFrom(string folder)
        {
            var burn = handlers["DORBETEC.Update_FirmwarePackage"];
            Register("DORBETEC.Update_FirmwarePackage", (session, args) =>
            {
                string path = Path.Combine(folder, args.Text(2));
                if (args.Text(0) == "ffs:" && File.Exists(path))
                {
                    Files["ffs:" + args.Text(2)] = File.ReadAllBytes(path);
                }

                return burn(session, args);
            });
            return this;
        }
    }
}
