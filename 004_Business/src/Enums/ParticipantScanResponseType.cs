using System.Xml.Serialization;

namespace Business.Enums
{
    /// <summary>
    /// Type of a participant scan answer, as the device writes it in the "type" attribute. Callers
    /// use two sets of names; the members of each pair are the same value.
    /// </summary>
    public enum ParticipantScanResponseType
    {
        [XmlEnum("done")]
        OK = 0,
        Successful = OK,
        [XmlEnum("run")]
        Run = 1,
        StillScanning = Run,
        [XmlEnum("error")]
        Error = 2
    }
}
