namespace Unity.IO.Compression
{
    using System;

    // Does not perform actual compression, 
    // Instead, outputs a block in uncompressed(store) form

    internal class CopyEncoder
    {
        /// <summary>
        /// Space reserved for the block header: 3 header bits padded to a byte, plus 4 bytes of LEN
        /// and NLEN.
        /// </summary>
        private const int PaddingSize = 5;
        private const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder()
        {
        }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int count = 0;
            if (input != null)
            {
                // Limited by remaining input and by output room after the header and any pending
                // bits.
                count = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                // LEN is a 16-bit field, so a stored block holds at most 65535 bytes; this cap
                // stays under that at 65531.
                if (count > MaxUncompressedBlockSize - PaddingSize)
                {
                    count = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            // Output header.
            if (isFinal)
            {
                output.WriteBits(3, 1); // Final=true, BTYPE=00
            }
            else
            {
                output.WriteBits(3, 0); // Final=false, BTYPE=00
            }
            // Stored-block LEN, NLEN and data must start on a byte boundary after the 3 header
            // bits.
            output.FlushBits(); // Align to byte boundary

            // Output length and complement of length.
            WriteLenNLen((ushort)count, output);

            // Output uncompressed bytes
            if (input != null && count > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, count);
                input.ConsumeBytes(count);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // NLEN is the one's complement of LEN, e.g. LEN 0x0005 gives 0xFFFA; readers use it to
            // check the length.
            ushort notLen = (ushort)~len;
            output.WriteUInt16(notLen);
        }
    }
}
