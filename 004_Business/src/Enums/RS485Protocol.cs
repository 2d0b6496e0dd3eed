namespace Business.Enums
{
    /// <summary>
    /// The protocols the device's RS485 port can run, as the device numbers them.
    /// </summary>
    public enum RS485Protocol
    {
        UsskModBusRtu,
        MeteocontrolSlave,
        ModBusRtumaster
    }
}
