using System.IO.Compression;
using System.IO;

namespace RenmeVio.Tools.CommonUtilities
{
    public class CompressionUtility
    {
        public static void Compress(Stream aStream_Source, Stream aStream_Destination)
        {

            // leaveOpen is true, so the destination stays usable. Disposing the GZip stream
            // flushes the gzip footer and must happen before the destination is read.
            using (GZipStream sourceGZipStream = new GZipStream(aStream_Destination, System.IO.Compression.CompressionMode.Compress, true))
            {
                // The whole source is read from its current position in one buffer. It must be
                // seekable; Read is called until the buffer is full or the source ends.
                byte[] myBuffer = new byte[aStream_Source.Length];
                int myRead = 0, myCount;
                while (myRead < myBuffer.Length && (myCount = aStream_Source.Read(myBuffer, myRead, myBuffer.Length - myRead)) > 0)
                    myRead += myCount;
                sourceGZipStream.Write(myBuffer, 0, myRead);
            }
        }
        public static void DeCompress(Stream aStream_Source, Stream aStream_Destination)
        {

            using (GZipStream sourceGZipStream = new GZipStream(aStream_Source, System.IO.Compression.CompressionMode.Decompress))
            {
                int b;
                // Copies byte by byte until the end of the stream. Disposing the GZip stream also
                // closes the source stream.
                while ((b = sourceGZipStream.ReadByte()) != -1)
                {
                    aStream_Destination.WriteByte((byte)b);

                }
            }
        }
    }
}
