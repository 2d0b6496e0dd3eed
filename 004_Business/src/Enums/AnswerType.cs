using System.Xml.Serialization;

namespace Business.Enums
{
    /// <summary>
    /// Type of a self-test answer, as the device writes it in the "type" attribute. Callers use two
    /// sets of names; the members of each pair are the same value.
    /// </summary>
    public enum AnswerType
    {
        [XmlEnum("done")]
        Done = 0,
        SelfTestComplete = Done,
        [XmlEnum("run")]
        Run = 1,
        DataPacket = Run,
        [XmlEnum("error")]
        Error = 2
    }
}
