using System;
using System.IO;
using System.Xml.Serialization;

namespace Business.Managers
{
    /// <summary>
    /// Writes objects to XML files.
    /// </summary>
    public static class XmlManager
    {
        /// <summary>
        /// Writes the object, as the given type, to the file (replacing it).
        /// </summary>
        public static void SerializeAsXmlFile(object value, Type type, string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(type).Serialize(stream, value);
            }
        }
    }
}
