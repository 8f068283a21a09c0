/*
 * Round-trips text and bytes through the compre deflate helpers and the ZipAndUnzipFile BZip2
 * helpers. The input mixes Chinese and ASCII text and ends in a long repeated run, so compression
 * must make it shorter.
 */
using System;
using System.Text;
using socket_Test.Gzip;
using Xunit;

namespace Ublockly.Tests
{
    public class CompressionTests
    {
        [Fact]
        public void DeflateRoundTripThroughCompre()
        {
            string text = "积木 blocks " + new string('a', 500);
            byte[] packed = compre.Compress(text);
            Assert.True(packed.Length < Encoding.UTF8.GetByteCount(text));
            Assert.Equal(text, compre.DeCompressString(packed));
            byte[] raw = Encoding.UTF8.GetBytes(text);
            Assert.Equal(raw, compre.DeCompress(compre.Compress(raw)));
            // Bytes that do not form a valid stream decode to an empty string instead of throwing.
            Assert.Equal(string.Empty, compre.DeCompressString(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void BZip2RoundTripThroughZipAndUnzipFile()
        {
            string text = "地图 map " + new string('b', 500);
            string packed = ZipAndUnzipFile.Compress(text);
            Assert.Equal(text, ZipAndUnzipFile.DeCompress(Convert.FromBase64String(packed)));
        }
    }
}
