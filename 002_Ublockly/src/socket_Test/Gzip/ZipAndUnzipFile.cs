/*
 * Compresses and decompresses files, strings and byte arrays in several formats: GZip,
 * single-entry ZIP, BZip2 and zlib-framed deflate through SharpZipLib, and GZip through
 * System.IO.Compression. The string methods turn text into UTF-8 bytes, compress them and
 * Base64-encode the result, and their decompressing counterparts undo these steps in reverse
 * order, so output must be read by the method for the same format. The file methods stream between
 * paths on disk and report failure with a console message. Methods share no state, and the two
 * Compress overloads produce different formats: BZip2 for string input, GZip for byte array input.
 */
using System.IO;
using System;
using ICSharpCode.SharpZipLib.BZip2;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace socket_Test.Gzip
{
    public class ZipAndUnzipFile
    {
        /// <summary>

        /// GZip压缩文件

        /// </summary>

        /// <param name="sourcefilename">需要压缩的文件地址</param>

        /// <param name="zipfilename">压缩之后的文件地址</param>

        /// <returns>返回一个byte[]</returns>

        public static byte[] GZipFile1(string sourcefilename, string zipfilename)
        {
            // Starts as an empty array, so the caller gets zero bytes if reading or compressing
            // throws inside the try block.
            byte[] strArr = new byte[0];

            bool result;
            // Both files are opened before the try block, so a missing source or an unwritable
            // target throws to the caller instead of being caught.
            Stream infile = File.OpenRead(sourcefilename);
            Stream outFile = File.Open(zipfilename, FileMode.Create);
            GZipOutputStream zipoutfile = new GZipOutputStream(outFile);
            try
            {
                // The whole source is loaded into one buffer sized from its length, and the int
                // casts limit this to files below 2 GB.
                Byte[] buffer = new byte[infile.Length];
                infile.Read(buffer, 0, (int)infile.Length);
                zipoutfile.Write(buffer, 0, buffer.Length);
                // Finish writes the remaining compressed data and the GZip trailer into outFile
                // without closing it, so the finished file can still be read back below.
                zipoutfile.Finish();
                // FileMode.Create opens the target for both reading and writing, so rewinding here
                // lets the finished .gz content be returned as well as saved.
                outFile.Position = 0;

                Byte[] buffer2 = new Byte[(int)outFile.Length];
                outFile.Read(buffer2, 0, (int)outFile.Length);
                strArr = buffer2;

                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                result = false;
            }
            infile.Close();
            zipoutfile.Close();
            return strArr;

        }
        /// <summary>
        /// Works like GZipFile1 but without an explicit Finish; closing zipoutfile finishes the
        /// GZip data, and only a success flag is returned instead of the compressed bytes.
        /// </summary>
        public static bool GZipFile(string sourcefilename, string zipfilename)

        {
            bool result;
            Stream infile = File.OpenRead(sourcefilename);
            Stream outFile = File.Open(zipfilename, FileMode.Create);
            GZipOutputStream zipoutfile = new GZipOutputStream(outFile);
            try
            {
                Byte[] buffer = new byte[infile.Length];
                infile.Read(buffer, 0, (int)infile.Length);

                zipoutfile.Write(buffer, 0, buffer.Length);
                result = true;

            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                result = false;
            }

            infile.Close();
            zipoutfile.Close();
            return result;
        }
        /// <summary>
        /// GZip解压文件
        /// </summary>
        /// <param name="zipfilename">压缩文件地址</param>
        /// <param name="unzipfilename">解压到指定的文件地址</param>
        /// <returns></returns>
        public static bool UnGzipFile(string zipfilename, string unzipfilename)
        {
            bool result;
            // The archive and target are opened before the try block, so a missing archive throws
            // to the caller.
            Stream inziptfile = File.OpenRead(zipfilename);
            GZipInputStream readzipfile = new GZipInputStream(inziptfile);
            Stream unzipfile = File.Open(unzipfilename, FileMode.Create);
            try
            {
                // size is both the request length and the loop condition: it starts at 2048 and
                // then holds each read count, so when Read returns 0 at the end of the data a
                // zero-length write follows and the loop exits.
                int size = 2048;
                byte[] buffer = new byte[size];
                while (size > 0)
                {
                    size = readzipfile.Read(buffer, 0, size);
                    unzipfile.Write(buffer, 0, size);
                }

                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                result = false;
            }

            unzipfile.Close();
            readzipfile.Close();
            return result;
        }


        #region ZIP压缩方法

        /// <summary>
        /// ZIP压缩方法
        /// </summary>
        /// <param name="param">压缩字符串</param>
        /// <returns>返回压缩字符串</returns>
        public static string GZipFile(string param)
        {
            // Writes the UTF-8 text as one ZIP entry named "data", then Base64-encodes the whole
            // archive; on an exception the message is printed and an empty string is returned.
            string result = string.Empty;
            byte[] beforeData = Encoding.UTF8.GetBytes(param);
            MemoryStream ms = new MemoryStream();
            ZipOutputStream outFile = new ZipOutputStream(ms);

            try
            {
                outFile.PutNextEntry(new ZipEntry("data"));
                outFile.Write(beforeData, 0, beforeData.Length);
                // Finish completes the entry and writes the ZIP central directory into ms, so
                // ToArray then holds a complete archive.
                outFile.Finish();
                result = Convert.ToBase64String(ms.ToArray());

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                ms.Close();
            }
            return result;
        }

        #endregion

        #region ZIP解压方法

        /// <summary>
        /// ZIP解压方法
        /// </summary>
        /// <param name="param">解压字符串</param>
        /// <returns>返回解压字符串</returns>
        public static string UnGzipFile(string param)
        {
            // Base64-decodes the input and reads the first ZIP entry as UTF-8 text, whatever its
            // name; exceptions inside the try block yield an empty string, but invalid Base64
            // throws before it.
            string result = string.Empty;
            byte[] beforeData = Convert.FromBase64String(param);
            MemoryStream ms = new MemoryStream(beforeData);
            ZipInputStream readzipfile = new ZipInputStream(ms);
            System.IO.StreamReader reader = new System.IO.StreamReader(readzipfile, Encoding.UTF8);
            try
            {
                // Moves the ZIP stream to the first entry's data before the reader pulls text from
                // it.
                readzipfile.GetNextEntry();
                result = reader.ReadToEnd();

            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
            return result;
        }
        #endregion

        #region 压缩--BZip2压缩方法

        /// <summary>
        /// 压缩方法
        /// </summary>
        /// <param name="param">源字符串</param>
        /// <returns>压缩字符串</returns>
        public static string Compress(string param)
        {
            // BZip2-compresses the UTF-8 bytes of param and returns them Base64-encoded;
            // DeCompress takes raw bytes, so callers must Base64-decode this output first.
            string result = string.Empty;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(param);

            using (var msi = new MemoryStream())
            {
                using (Stream gs = new BZip2OutputStream(msi))
                {
                    gs.Write(bytes, 0, bytes.Length);
                }
                // The inner using disposes the BZip2 stream first, which writes its final block,
                // so ToArray here sees the complete compressed data.
                result = Convert.ToBase64String(msi.ToArray());
            }
            return result;
        }
        #endregion

        #region 解压--BZip2解压方法

        /// <summary>
        /// 解压方法
        /// </summary>
        /// <param name="Consure">源字节数组</param>
        /// <returns>解压字符串</returns>
        public static string DeCompress(byte[] Consure)
        {
            // Expects raw BZip2 bytes, such as the Base64-decoded output of Compress, and reads
            // them back as UTF-8 text; errors propagate to the caller.
            string result = string.Empty;
            MemoryStream msi = new MemoryStream(Consure);
            Stream gzipstream = new BZip2InputStream(msi);
            ZipInputStream readzipfile = new ZipInputStream(msi);

            using (System.IO.StreamReader reader = new System.IO.StreamReader(gzipstream, Encoding.UTF8))
            {
                try
                {
                    result = reader.ReadToEnd();

                }
                catch (Exception ex)
                {
                    throw;

                }
            }
            return result;
        }
        #endregion

        #region 压缩和解压

        /// <summary>
        /// string压缩为string
        /// </summary>
        /// <param name="toCompress"></param>
        /// <returns></returns>
        public static string CompressStringToString(string toCompress)
        {
            // Layout before Base64: a 4-byte original length from BitConverter, then the GZip
            // data. For example "abc" gives 3 UTF-8 bytes, so on a little-endian machine the
            // prefix is 03 00 00 00 and the array is the GZip length plus 4. Null or empty input
            // returns an empty string.
            if (!String.IsNullOrEmpty(toCompress))
            {
                var toBytes = Encoding.UTF8.GetBytes(toCompress); //以UTF8格式转换为字节数组
                using (var stream = new MemoryStream())
                {
                    // leaveOpen is true so stream stays usable after gzStream is disposed, and
                    // disposing it at the end of this block flushes the GZip trailer before the
                    // bytes are copied.
                    using (var gzStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Compress, true)) // GZipStream压缩
                    {
                        gzStream.Write(toBytes, 0, toBytes.Length); //压缩指定数组中的字节。 
                    }
                    stream.Position = 0;
                    var compressedBytes = new Byte[stream.Length + 4]; //建立这次压缩需要的字节数=压缩后字节数+4位（存放压缩前字节数）
                    Buffer.BlockCopy(stream.ToArray(), 0, compressedBytes, 4, Convert.ToInt32(stream.Length)); //把第0-stream.ToArray().Length个字节复制到第4个字节之后
                    Buffer.BlockCopy(BitConverter.GetBytes(toBytes.Length), 0, compressedBytes, 0, 4); //在0-4个字节记录原字符串长度
                    return Convert.ToBase64String(compressedBytes);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 解压缩string到string
        /// </summary>
        /// <param name="toDecompress"></param>
        /// <returns></returns>
        public static string DecompressStringToString(string toDecompress)
        {
            // Needs input in the layout CompressStringToString writes: the first 4 bytes give the
            // decompressed size used for the output buffer. Null or empty input returns an empty
            // string.
            if (!String.IsNullOrEmpty(toDecompress))
            {
                var toBytes = System.Convert.FromBase64String(toDecompress); //将二进制编码的 Base64 数字字符串转换为其等效的 8 位无符号整数数组。
                using (var stream = new MemoryStream())
                {
                    var len = BitConverter.ToInt32(toBytes, 0); //首先读取出原文的长度
                    stream.Write(toBytes, 4, toBytes.Length - 4);  //修剪掉最开始4位表明长度的字节之后，把剩下的字节复制到stream中。
                    var decompressedBytes = new Byte[len]; //创建解压后的byte[]
                    stream.Position = 0;  //记得务必把读取位置重置为0，否则进行下面解压操作的时候会以stream的当前位置作为起点，则会解压出错！
                    using (var gzStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Decompress))
                    {
                        int offset = 0;
                        int read;
                        // Read may return fewer bytes than requested, so the loop keeps reading
                        // until the buffer is full or the stream ends; if the data ends early, the
                        // remaining bytes stay zero and decode as NUL characters.
                        while (offset < decompressedBytes.Length && (read = gzStream.Read(decompressedBytes, offset, decompressedBytes.Length - offset)) > 0)
                        {
                            offset += read;
                        }
                    }
                    return Encoding.UTF8.GetString(decompressedBytes);
                }
            }
            return String.Empty;
        }
        public static string J_Decompress(string param)
        {
            // Base64-decodes param and inflates it with InflaterInputStream, which expects
            // zlib-framed deflate data, then decodes the text with Encoding.Default; the finally
            // block closes both streams even if reading throws.
            string result = string.Empty;
            byte[] all = System.Convert.FromBase64String(param);
            MemoryStream ms = new MemoryStream(all);
            Stream s = new InflaterInputStream(ms);
            StreamReader read = new StreamReader(s, Encoding.Default);
            try
            {
                result = read.ReadToEnd();
            }
            finally
            {
                s.Close();
                ms.Close();
            }
            return result;
        }
        #endregion


        #region 压缩解压
        public static string Y_compress(string param)
        {
            // Deflates the UTF-8 bytes with DeflaterOutputStream, which wraps the deflate data in
            // a zlib header and checksum, and returns the result Base64-encoded; exceptions are
            // rethrown after the finally block closes the streams.
            string result = string.Empty;
            byte[] b1 = Encoding.UTF8.GetBytes(param);
            MemoryStream ms = new MemoryStream();
            DeflaterOutputStream stream = new DeflaterOutputStream(ms);

            try
            {
                byte[] DeflateInput = new Byte[stream.Length];
                stream.Write(b1, 0, b1.Length);
                // Finish flushes all pending compressed output into ms before ToArray reads it.
                stream.Finish();

                Byte[] buffer2 = ms.ToArray();
                result = Convert.ToBase64String(buffer2);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                stream.Close();
                ms.Close();
            }

            return result;
        }

        #endregion


        #region ----------
        ///压缩       
        public static string CompressString(string str)
        {
            // UTF-8-encodes str, GZips it through Compress(byte[]) and Base64-encodes the result;
            // DecompressString undoes these three steps in reverse order.
            string compressString = "";
            byte[] compressBeforeByte = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(str);
            byte[] compressAfterByte = Compress(compressBeforeByte);
            compressString = Convert.ToBase64String(compressAfterByte);
            return compressString;
        }
        ///解压
        public static string DecompressString(string str)
        {
            string compressString = "";
            byte[] compressBeforeByte = Convert.FromBase64String(str);
            byte[] compressAfterByte = Decompress(compressBeforeByte);
            compressString = System.Text.Encoding.GetEncoding("UTF-8").GetString(compressAfterByte);
            return compressString;
        }
        /// <summary>
        /// leaveOpen true keeps ms open after zip.Close writes the GZip trailer; ms is then rewound
        /// and copied into a buffer of exactly its length. Failures are rethrown as a plain
        /// Exception carrying only the original message.
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
                zip.Write(data, 0, data.Length);
                zip.Close();
                byte[] buffer = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(buffer, 0, buffer.Length);
                ms.Close();
                return buffer;
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Inflates in 4096-byte chunks into msreader until Read returns 0, so the output size need
        /// not be known beforehand; errors are rethrown as a plain Exception with the original
        /// message.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream(data);
                System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress, true);
                MemoryStream msreader = new MemoryStream();
                byte[] buffer = new byte[0x1000];
                while (true)
                {
                    int reader = zip.Read(buffer, 0, buffer.Length);
                    if (reader <= 0)
                    {
                        break;
                    }
                    msreader.Write(buffer, 0, reader);
                }
                zip.Close();
                ms.Close();
                msreader.Position = 0;
                buffer = msreader.ToArray();
                msreader.Close();
                return buffer;
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }
        #endregion

        public static string yasuo(string compression)
        {
            // GZips the UTF-8 bytes with SharpZipLib and Base64-encodes them; Close writes the
            // GZip trailer, so the bytes are taken from ms only afterwards.
            MemoryStream ms = new MemoryStream();
            GZipOutputStream gzipOut = new GZipOutputStream(ms);
            byte[] yue = System.Text.Encoding.UTF8.GetBytes(compression);
            gzipOut.Write(yue, 0, yue.Length);
            gzipOut.Close();
            byte[] result = ms.ToArray();
            string compressionResult = System.Convert.ToBase64String(result);
            return compressionResult;
        }
        /// <summary>
        /// GZip解压Base64字符串
        /// </summary>
        /// <param name="Uncompression"></param>
        /// <returns></returns>
        public static string jieya(string Uncompression)
        {
            // Base64-decodes and un-GZips the input in 4096-byte chunks until Read returns 0, then
            // decodes the collected bytes as UTF-8.
            byte[] b = System.Convert.FromBase64String(Uncompression);
            GZipInputStream gzipStream = new GZipInputStream(new MemoryStream(b));
            MemoryStream msreader = new MemoryStream();
            int count = 0;
            byte[] buffer = new byte[4096];
            while ((count = gzipStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                msreader.Write(buffer, 0, count);
            }
            byte[] re = msreader.ToArray();
            string result = System.Text.Encoding.UTF8.GetString(re);
            return result;
        }

    }
}
