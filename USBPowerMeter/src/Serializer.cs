/*
 * Converts objects of type T to JSON text and reads them back from a JSON file using
 * DataContractJsonSerializer. T's members must therefore be ones that serializer can handle.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;

namespace USBPowerMeter
{
    public class Serializer<T>
    {
        public string SerializeToJson(T obj)
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
                    ser.WriteObject(memoryStream, obj);

                    // Rewinds the stream so the reader starts at the written JSON and not at its
                    // end.
                    memoryStream.Position = 0;
                    using (StreamReader streamReader = new StreamReader(memoryStream))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }
            catch (Exception exp)
            {
            }
            // Any serialization failure yields an empty string instead of an exception.
            return string.Empty;
        }

        public T DeSerializeFromJson(string filePath)
        {
            // A missing or unreadable file gives an empty string, which is still passed to
            // ReadObject; parse errors reach the caller.
            string dumpedString = ReadJsonFile(filePath);

            // ASCIIEncoding.UTF8 is the inherited Encoding.UTF8, so the text is encoded as UTF-8.
            using (MemoryStream memoryStream = new MemoryStream(ASCIIEncoding.UTF8.GetBytes(dumpedString)))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
                return (T)ser.ReadObject(memoryStream);
            }        
        }

        public string ReadJsonFile(string filePath)
        {
            try
            {
                using (StreamReader streamReader = new StreamReader(filePath))
                {
                    return streamReader.ReadToEnd();
                }
            }
            catch (Exception exp)
            {
            }
            return string.Empty;
        }
    }
}
