/*
 * Root "answer" element of a self-test reply: type and code as attributes, then one "selfTest"
 * element per test.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Business.Enums;

namespace Business.Entities
{
    [XmlRootAttribute("answer")]
    public class SelftestAnswer
    {
        [XmlAttribute("type")]
        public AnswerType Type { get; set; }

        [XmlAttribute("code")]
        public int Code { get; set; }

        [XmlElement("selfTest")]
        public List<Selftest> Selftests { get; set; }
    }
}
