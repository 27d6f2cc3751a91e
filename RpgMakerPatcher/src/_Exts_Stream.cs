/*
 * Stream helpers that keep reading until the requested byte count is filled, since a single Read
 * call may return fewer bytes.
 */
using System;
using System.IO;

namespace RpgMakerPatcher
{
    static class _Exts_Stream
    {
        /// <summary>
        /// Loops over Stream.Read, advancing by the count each call returns, until length bytes are
        /// filled.
        /// </summary>
        public static byte[] ReadBytes(this Stream s, int length)
        {
            int pos = 0;
            var outBytes = new byte[length];
            while (pos < length)
                pos += s.Read(outBytes, pos, length - pos);

            return outBytes;
        }
        public static void WriteBytes(this Stream s, byte[] bytes)
        {
            s.Write(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Throws when the reader reaches its end before length bytes arrive, rather than returning
        /// a short array.
        /// </summary>
        public static byte[] ReadBytes_That_Works_Correctly(this BinaryReader reader, uint length)
        {
            var result = new byte[length];
            var totalRead = 0;
            while (totalRead < length)
            {
                var read = reader.Read(result, totalRead, (int)length - totalRead);
                if (read == 0) throw new NotImplementedException("Unable to read more bytes");
                totalRead += read;
            }
            return result;
        }
    }
}
