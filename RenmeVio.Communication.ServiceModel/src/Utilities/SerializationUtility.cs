/*
 * Converts an object graph to gzip-compressed DataContract XML in memory and back. Serialize
 * writes the XML into a temporary stream and compresses it into a new stream rewound to the start,
 * and Deserialize decompresses into memory and then reads the XML. Both sides need the same
 * known-types list so that derived types in the graph can be written and read.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Collections.Generic;
using System.IO.Compression;

namespace RenmeVio.Communication.ServiceModel.Utilities
{
    public static class SerializationUtility
    {
        /// <summary>
        /// The returned stream is positioned at zero and the caller owns it; objTree must be
        /// non-null because its runtime type picks the root contract.
        /// </summary>
        public static Stream Serialize(object objTree, List<Type> knownTypes)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                DataContractSerializer outSer = new DataContractSerializer(objTree.GetType(), knownTypes);
                outSer.WriteObject(outStream, objTree);

                MemoryStream rtStream = new MemoryStream();
                outStream.Position = 0;
                Compress(outStream, rtStream);

                return rtStream;
            }
        }

        public static T Deserialize<T>(Stream aStream, List<Type> knownTypes) where T : class
        {
            // Only the Stream.Null instance short-circuits to null. The source stream is disposed
            // inside DeCompress, because its GZipStream is created without leaveOpen.
            if (aStream.Equals(Stream.Null))
                return (default(T));
            try
            {
                Type typeObj = typeof(T);
                // T needs a public parameterless constructor, otherwise Activator.CreateInstance
                // throws before anything is read.
                object obj = Activator.CreateInstance(typeObj);

                XmlDictionaryReaderQuotas MyReaderQuotas = new XmlDictionaryReaderQuotas();
                // Arrays in the XML longer than 65536 exceed this reader quota and make ReadObject
                // throw.
                MyReaderQuotas.MaxArrayLength = 65536;
                using (MemoryStream decompressedStream = new MemoryStream())
                {
                    DeCompress(aStream, decompressedStream);

                    if (decompressedStream.Length == 0)
                        return (default(T));

                    XmlDictionaryReader inReader = XmlDictionaryReader.CreateTextReader(decompressedStream, MyReaderQuotas);
                    DataContractSerializer inSer = new DataContractSerializer(obj.GetType(), knownTypes);
                    object retObj = inSer.ReadObject(inReader, true);

                    return ((T)retObj);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void Compress(Stream aStream_Source, Stream aStream_Destination)
        {
            // leaveOpen is true, so disposing the GZipStream writes out the remaining compressed
            // data and still leaves the destination usable for the rewind below.
            using (GZipStream compressionStream = new GZipStream(aStream_Destination, CompressionMode.Compress, true))
            {
                byte[] buffer = new byte[aStream_Source.Length];
                aStream_Source.Read(buffer, 0, buffer.Length);
                // Write compressed data
                compressionStream.Write(buffer, 0, buffer.Length);
            }

            aStream_Destination.Position = 0;
        }

        public static void DeCompress(Stream aStream_Source, Stream aStream_Destination)
        {
            // Decompress the byte array.
            using (GZipStream decompressionStream = new GZipStream(aStream_Source, CompressionMode.Decompress))
            {
                int b = 0;
                while ((b = decompressionStream.ReadByte()) != -1)
                {
                    aStream_Destination.WriteByte((byte)b);
                }
            }

            aStream_Destination.Position = 0;
        }
    }
}
