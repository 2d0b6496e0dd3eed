/*
 * One self-test result for XML serialization: the limits and status become attributes of the
 * element, while the finished and actual values and the finished time become child elements.
 */
using System.Xml.Serialization;
using Business.Enums;

namespace Business.Entities
{
    public class Selftest
    {
        [XmlAttribute("testtype")]
        public string TestType { get; set; }

        [XmlAttribute("valueLimit")]
        public double ValueLimit { get; set; }

        [XmlElement("finishedValue")]
        public double FinishedValue { get; set; }

        [XmlElement("actualValue")]
        public double ActualValue { get; set; }

        [XmlAttribute("timeLimit")]
        public float TimeLimit { get; set; }

        [XmlElement("finishedTime")]
        public float FinishedTime { get; set; }

        [XmlAttribute("status")]
        public TestStatus Status { get; set; }
    }
}
