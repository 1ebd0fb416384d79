using System;
using System.Text;
using System.IO;

namespace TMA.Provider.Project.Export.XML
{
    /// <summary>
    /// Serializes objects into XML without namespace declarations.
    /// </summary>
    public static class XmlSerializer
    {
        /// <summary>
        /// Serialize argument into the XML file format and write to output as binary.
        /// </summary>
        /// <typeparam name="T">Type of the serialized argument.</typeparam>
        /// <param name="toSerialize">Argument to serialize.</param>
        /// <param name="output">Resulting output of type Byte[] (+ one 0 byte at the end).</param>
        public static void Serialize<T>(T toSerialize, out byte[] output)
        {
            using (Stream stream = SerializeInner<T>(toSerialize))
            {
                stream.Seek(0, SeekOrigin.End);
                stream.WriteByte(0);
                output = new byte[stream.Length];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(output, 0, (int)stream.Length);
            }
        }

        /// <summary>
        /// Serialize argument into the XML file format.
        /// </summary>
        /// <typeparam name="T">Type of the serialized argument.</typeparam>
        /// <param name="toSerialize">Argument to serialize.</param>
        /// <returns>Resulting output string.</returns>
        public static string Serialize<T>(T toSerialize)
        {
            string result;
            using (StreamReader output = new StreamReader(SerializeInner<T>(toSerialize), Encoding.UTF8))
            {
                result = output.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// Serialize the argument into the XML file format.
        /// </summary>
        /// <typeparam name="T">Type of the serialized argument.</typeparam>
        /// <param name="toSerialize">Argument to serialize.</param>
        /// <param name="output">Resulting output of type System.IO.Stream.</param>
        public static void Serialize<T>(T toSerialize, out Stream output)
        {
            output = SerializeInner<T>(toSerialize);
        }

        /// <summary>
        /// Serialize argument into the XML file format and write to output.
        /// </summary>
        /// <typeparam name="T">Type of the serialized argument.</typeparam>
        /// <param name="toSerialize">Argument to serialize.</param>
        /// <returns>Resulting output stream.</returns>
        public static Stream SerializeInner<T>(T toSerialize)
        {
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(toSerialize.GetType());
            var output = new MemoryStream();
            var streamWriter = new StreamWriter(output, Encoding.UTF8);
            var namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            xmlSerializer.Serialize(streamWriter, toSerialize, namespaces);
            output.Seek(0, SeekOrigin.Begin);

            return output;
        }
    }
}
