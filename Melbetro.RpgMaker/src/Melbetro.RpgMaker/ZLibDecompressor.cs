/*
 * Unwraps a zlib stream. It reads compressedSize bytes, checks the 2-byte header, and inflates the
 * body with DeflateStream into outputStream in 4096-byte chunks while computing Adler-32. It then
 * compares that sum with the big-endian 4-byte trailer. Each Slice call consumes bytes from the
 * front of the ByteSlice, so only the trailer remains once the body is taken. Output is written
 * before the checksum is compared, so a failed check throws after data has already reached
 * outputStream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Melbetro.RpgMaker
{
    public static class ZLibDecompressor
    {
        public static void Run(uint compressedSize, Stream compressedDataStream, Stream outputStream)
        {
            var compressedData = new ByteSlice(compressedDataStream.ReadBytes(compressedSize));

            //The layout of the zlib data stream is:
            //2-byte header
            //compressed data
            //4-byte checksum

            //2-byte header
            var computed_header = compressedData.SliceU8() * 256 +
                                 compressedData.SliceU8();
            // The two header bytes, read big-endian, must be a multiple of 31: 0x78 0x9C gives
            // 30876, which is 31 × 996, so it passes.
            if ((computed_header % 31) != 0)
                throw new NotImplementedException("bad zlib header");

            //compressed data
            using (var inflateSourceStream = new MemoryStream(compressedData.SliceBytes(compressedData.Length - 4).ToArray()))
            {
                // DeflateStream reads raw deflate data, which is why the header and trailer are
                // removed beforehand.
                using (var inflateStream = new DeflateStream(inflateSourceStream, CompressionMode.Decompress))
                {
                    //4-byte checksum
                    uint computed_adler32 = 1;

                    var buffer = new byte[4096];
                    int n;
                    while ((n = inflateStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        computed_adler32 = Adler32.update_adler32(computed_adler32, buffer, (uint)n);
                        outputStream.Write(buffer, 0, n);
                    }

                    Debug.Assert(compressedData.Length == 4, "data.Length == 4");

                    var read_adler32 = compressedData.SliceU32BigEndian();

                    if (computed_adler32 != read_adler32)
                        throw new NotImplementedException("checksum failed");
                }
            }
        }
        static public class Adler32
        {
            const int BASE = 65521;

            static public uint update_adler32(uint adler, byte[] buf, uint len)
            {
                uint s1 = adler & 0xFFFF;
                uint s2 = (adler >> 16) & 0xFFFF;

                for (uint i = 0; i < len; i++)
                {
                    // Both sums stay below 65521. Starting from 1, the single byte 97 gives s1 =
                    // 98 and s2 = 98, for a result of 0x00620062.
                    s1 = ((s1 + buf[i]) % BASE);
                    s2 = (s2 + s1) % BASE;
                }

                return (s2 << 16) + s1;
            }

            static public uint adler32(byte[] buf, uint len)
            {
                return update_adler32(1, buf, len);
            }
        }
    }
}
