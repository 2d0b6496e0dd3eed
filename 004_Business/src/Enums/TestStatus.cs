using System.Xml.Serialization;

namespace Business.Enums
{
    /// <summary>
    /// Status of one self-test, as the device writes it in the "status" attribute. Callers use two
    /// sets of names; the members of each pair are the same value.
    /// </summary>
    public enum TestStatus
    {
        [XmlEnum("processing")]
        Processing = 0,
        InProgress = Processing,
        [XmlEnum("passed")]
        Pass = 1,
        Passed = Pass,
        [XmlEnum("failed")]
        Fail = 2,
        Failure = Fail
    }
}
