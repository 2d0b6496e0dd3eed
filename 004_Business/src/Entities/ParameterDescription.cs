/*
 * XML-mapped parameter value: PNU is read from an attribute, while Index and Value are child
 * elements.
 */
using System.Xml.Serialization;

namespace Business.Entities
{
    public class ParameterDescription
    {
        [XmlAttribute("PNU")]
        public ushort PNU { get; set; }

        [XmlElement("Index")]
        public ushort Index { get; set; }

        [XmlElement("Value")]
        public double Value { get; set; }
    }
}
