namespace FirmwareUpdateCore
{
    /// <summary>
    /// The Modbus RTU CRC-16 lookup tables (polynomial 0xA001): auchCRCHi holds the low and
    /// auchCRCLo the high byte of each table entry, as in the Modbus specification.
    /// </summary>
    public static class Binaries
    {
        /// <summary>
        /// The first table of the Modbus specification (0x00, 0xC1, 0x81, 0x40, ...).
        /// </summary>
        public static readonly byte[] auchCRCHi = new byte[256];

        /// <summary>
        /// The second table of the Modbus specification (0x00, 0xC0, 0xC1, 0x01, ...).
        /// </summary>
        public static readonly byte[] auchCRCLo = new byte[256];

        static Binaries()
        {
            for (int i = 0; i < 256; i++)
            {
                int crc = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
                auchCRCHi[i] = (byte)crc;
                auchCRCLo[i] = (byte)(crc >> 8);
            }
        }
    }
}
