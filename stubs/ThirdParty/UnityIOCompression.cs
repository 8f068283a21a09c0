// Stand-in for the Unity.IO.Compression library (a Deflate port): own replacement of the members this project
// calls; DeflateStream hands on to System.IO.Compression, DeflateInput and OutputBuffer serve CopyEncoder.
using System;
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1,
    }

    /// <summary>原始 Deflate 数据流 (没有 GZip/zlib 头), 交给 System.IO.Compression 做.</summary>
    public class DeflateStream : System.IO.Compression.DeflateStream
    {
        public DeflateStream(Stream stream, CompressionMode mode)
            : base(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress)
        {
        }

        public DeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
            : base(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress, leaveOpen)
        {
        }
    }

    /// <summary>待压缩的输入: 一段缓冲区里还没用掉的字节.</summary>
    internal class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int StartIndex { get; set; }
        public int Count { get; set; }

        public void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }

    /// <summary>Deflate 的输出: 按位从低位写起, 满一个字节落一个字节.</summary>
    internal class OutputBuffer
    {
        byte[] buffer;
        int pos;
        uint bitBuf;
        int bitCount;

        public void UpdateBuffer(byte[] output)
        {
            buffer = output;
            pos = 0;
        }

        public int FreeBytes { get { return buffer.Length - pos; } }
        public int BitsInBuffer { get { return (bitCount / 8) + 1; } }

        public void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                buffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        public void FlushBits()
        {
            while (bitCount > 0)
            {
                buffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount = Math.Max(0, bitCount - 8);
            }
            bitBuf = 0;
        }

        public void WriteUInt16(ushort value)
        {
            buffer[pos++] = (byte)value;
            buffer[pos++] = (byte)(value >> 8);
        }

        public void WriteBytes(byte[] bytes, int offset, int count)
        {
            // Any pending bits are flushed first, padding the output to a whole byte before the
            // copy. The library's output buffer instead copies directly when no bits are pending,
            // and otherwise writes the bytes unaligned behind them.
            FlushBits();
            Array.Copy(bytes, offset, buffer, pos, count);
            pos += count;
        }
    }
}
