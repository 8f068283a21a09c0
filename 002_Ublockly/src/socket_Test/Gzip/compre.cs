/*
 * Compresses and decompresses byte arrays and strings with the DeflateStream from
 * Unity.IO.Compression, producing raw deflate data with no GZip or zlib header. Output of either
 * Compress overload is read back by DeCompress as bytes or by DeCompressString as text. Every
 * method catches all exceptions and reports failure only through its return value: null from
 * Compress and DeCompress, an empty string from DeCompressString.
 */
using System;
using System.IO;
using Unity.IO.Compression;

namespace socket_Test.Gzip
{
    public class compre
    {
        /// <summary>
        /// Deflate压缩字节数组
        /// </summary>
        /// <param name="surceFile">需压缩的字节数组</param>
        public static Byte[] Compress(Byte[] surceFile)
        {
            try
            {
                MemoryStream stream = new MemoryStream();
                MemoryStream stream2 = new MemoryStream(surceFile);
                // buffer holds the bytes of surceFile, copied out of stream2, while the new
                // MemoryStream created below receives the compressed output.
                Byte[] buffer = stream2.ToArray();
                stream.Close();
                stream.Dispose();
                stream = new MemoryStream();
                stream.Position = 0;
                DeflateStream stream3 = new DeflateStream(stream, CompressionMode.Compress);
                stream3.Write(buffer, 0, buffer.Length);
                // Closing stream3 flushes the last compressed block into stream, so ToArray is
                // read only after that.
                stream3.Close();
                stream3.Dispose();
                return stream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Deflate压缩字符串
        /// </summary>
        /// <param name="str">需压缩的字符串</param>
        public static Byte[] Compress(string str)
        {
            try
            {
                MemoryStream stream = new MemoryStream();
                // A StreamWriter created without an encoding writes UTF-8 with no byte-order mark,
                // and closing it flushes the text into stream before ToArray.
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(str);
                writer.Close();
                Byte[] buffer = stream.ToArray();
                stream.Close();
                stream.Dispose();
                stream = new MemoryStream();
                stream.Position = 0;
                DeflateStream stream3 = new DeflateStream(stream, CompressionMode.Compress);
                stream3.Write(buffer, 0, buffer.Length);
                stream3.Close();
                stream3.Dispose();
                return stream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Deflate解压字节数组
        /// </summary>
        /// <param name="arrbts">源字节数组</param>
        /// <returns>解压之后的字节数组</returns>
        public static byte[] DeCompress(byte[] arrbts)
        {
            // Copies the input into a MemoryStream and rewinds it so decompression starts at byte
            // 0, then inflates in 128-byte reads until Read returns 0; any exception gives null.
            byte[] strArr = new byte[0];
            try
            {
                MemoryStream stream = new MemoryStream();
                stream.Write(arrbts, 0, arrbts.Length);
                stream.Position = 0;
                DeflateStream stream3 = new DeflateStream(stream, CompressionMode.Decompress);
                MemoryStream stream4 = new MemoryStream();
                Byte[] buffer = new Byte[128];
                while (true)
                {
                    int count = stream3.Read(buffer, 0, 128);
                    if (count == 0)
                    {
                        break;
                    }
                    stream4.Write(buffer, 0, count);
                }
                stream3.Close();
                stream.Close();
                stream4.Position = 0;
                // The collected output is copied into an array sized exactly to the length of
                // stream4.
                Byte[] buffer2 = new Byte[(int)stream4.Length];
                stream4.Read(buffer2, 0, (int)stream4.Length);
                strArr = buffer2;
                return strArr;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Deflate解压字符串
        /// </summary>
        /// <param name="arrbts">源字节数组</param>
        /// <returns>解压之后的字符串</returns>
        public static string DeCompressString(byte[] arrbts)
        {
            // Runs the same inflate loop as DeCompress, then rewinds stream4 and reads it as text;
            // StreamReader honours a byte-order mark and otherwise decodes UTF-8, which matches
            // Compress(string). An empty result can mean either empty data or a failure.
            try
            {
                MemoryStream stream = new MemoryStream();
                stream.Write(arrbts, 0, arrbts.Length);
                stream.Position = 0;
                DeflateStream stream3 = new DeflateStream(stream, CompressionMode.Decompress);
                MemoryStream stream4 = new MemoryStream();
                Byte[] buffer = new Byte[128];
                while (true)
                {
                    int count = stream3.Read(buffer, 0, 128);
                    if (count == 0)
                    {
                        break;
                    }
                    stream4.Write(buffer, 0, count);
                }
                stream3.Close();
                stream.Close();
                stream4.Position = 0;
                StreamReader reader = new StreamReader(stream4);
                return reader.ReadToEnd();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
