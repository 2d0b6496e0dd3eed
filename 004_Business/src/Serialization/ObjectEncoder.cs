using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Business.Serialization
{
    /// <summary>
    /// Turns objects into text that a settings file can hold, and back. The text is base64 of the
    /// object's type name and its data contract XML, so an object comes back as the same type (an
    /// ObservableCollection stays one).
    /// </summary>
    public class ObjectEncoder
    {
        private const char Separator = '\n';

        /// <summary>
        /// Encodes the object.
        /// </summary>
        public string Base64Encode(object value)
        {
            Type type = value.GetType();
            using (var stream = new MemoryStream())
            {
                var name = Encoding.UTF8.GetBytes(type.AssemblyQualifiedName + Separator);
                stream.Write(name, 0, name.Length);
                new DataContractSerializer(type).WriteObject(stream, value);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Decodes text made by Base64Encode.
        /// </summary>
        public T Base64Decode<T>(string text)
        {
            byte[] bytes = Convert.FromBase64String(text);
            int end = Array.IndexOf(bytes, (byte)Separator);
            Type type = Type.GetType(Encoding.UTF8.GetString(bytes, 0, end), true);
            using (var stream = new MemoryStream(bytes, end + 1, bytes.Length - end - 1))
            {
                return (T)new DataContractSerializer(type).ReadObject(stream);
            }
        }
    }
}
