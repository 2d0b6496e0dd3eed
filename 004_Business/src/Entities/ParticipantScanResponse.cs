/*
 * XmlSerializer models for scan answers. Three classes share the root element name answer, so the
 * class a caller deserializes into decides what is read. Refresh answers add a list of scb
 * entries, update answers add mainState and subState elements, and start answers carry only the
 * type and code attributes.
 */
#region

using System.Xml.Serialization;
using Business.Enums;

#endregion

namespace Business.Entities
{
    /// <summary>
    /// One scb entry of a refresh answer, with id, type and serial read from attributes.
    /// </summary>
    [XmlRoot(Namespace = "", ElementName = "scb", IsNullable = false)]
    public class ParticipantScanSCBSection
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("serial")]
        public string Serial { get; set; }
    }

    [XmlRoot(Namespace = "", ElementName = "answer", IsNullable = false)]
    public class ParticipantScanRefreshResponse
    {
        [XmlElement("scb")]
        public System.Collections.Generic.List<ParticipantScanSCBSection> SCBs { get; set; }

        /// <summary>
        /// Deserialization fails if the type attribute text matches no ParticipantScanResponseType
        /// member.
        /// </summary>
        [XmlAttribute("type")]
        public ParticipantScanResponseType Type { get; set; }

        [XmlAttribute("code")]
        public short Code { get; set; }
    }

    [XmlRoot(Namespace = "", ElementName = "answer", IsNullable = false)]
    public class ParticipantScanStartResponse
    {
        [XmlAttribute("type")]
        public ParticipantScanResponseType Type { get; set; }

        [XmlAttribute("code")]
        public short Code { get; set; }
    }

    [XmlRoot(Namespace = "", ElementName = "answer", IsNullable = false)]
    public class ParticipantScanUpdateResponse
    {
        [XmlElement("mainState")]
        public ParticipantScanUpdateState MainState { get; set; }

        [XmlElement("subState")]
        public ParticipantScanUpdateState SubState { get; set; }

        [XmlAttribute("type")]
        public ParticipantScanResponseType Type { get; set; }

        [XmlAttribute("code")]
        public short Code { get; set; }
    }
}
