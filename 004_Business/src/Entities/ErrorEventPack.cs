/*
 * Models an XML error report for XmlSerializer: the ErrorMessageReport root carries the device's
 * serial number, type and firmware package as attributes, and each repeated ErrorEvent child
 * element becomes one ErrorEventPack in ErrorEvents.
 */
#region

using System.Xml.Serialization;

#endregion

namespace Business.Entities
{
    [XmlRoot("ErrorMessageReport")]
    public class ErrorMessageReport
    {
        [XmlAttribute("SerialNumber")]
        public string SerialNumber { get; set; }

        [XmlAttribute("Type")]
        public string DeviceType { get; set; }

        [XmlAttribute("Fwp")]
        public string FirmwarePackageVersion { get; set; }

        /// <summary>
        /// XmlElement on a list means the ErrorEvent elements sit directly under the root element,
        /// with no wrapping element around them.
        /// </summary>
        [XmlElement("ErrorEvent")]
        public System.Collections.Generic.List<ErrorEventPack> ErrorEvents { get; set; } 
    }

    public class ErrorEventPack
    {
        [XmlElement("Timestamp")]
        public string Timestamp { get; set; }

        [XmlElement("ErrorCode")]
        public string ErrorCode { get; set; }

        [XmlElement("ErrorText")]
        public string ErrorText { get; set; }    

        [XmlElement("State")]
        public string State { get; set; }

        [XmlElement("ShortValue")]
        public int ShortValue { get; set; }

        [XmlElement("LongValue")]
        public long LongValue { get; set; }
    }
}
