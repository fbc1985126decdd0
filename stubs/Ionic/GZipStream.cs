// Stand-in for DotNetZip's Ionic.Zlib.GZipStream: the one static helper the callers use, handing on to System.IO.Compression.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Ionic.Zlib
{
    public static class GZipStream
    {
        public static string UncompressString(byte[] compressed)
        {
            using (var input = new System.IO.Compression.GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
            using (var reader = new StreamReader(input, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
