using System.Linq;
using System.IO;
using Melbetro;

namespace Melbetro.RpgMaker
{
    public static class Exts_Script
    {
        #region Methods                                                        //

        /// <summary>
        /// Takes the script's compressed byte contents and runs ZLibDecompressor over all of them.
        /// The output is returned as a new byte array with no text decoding.
        /// </summary>
        public static byte[] GetUncompressedSource(this Script s)
        {
            var inStream = new MemoryStream(s.CompressedSource.Contents);
            var outStream = new MemoryStream();

            // The input length is passed as the full buffer size, so the whole compressed payload
            // is consumed.
            ZLibDecompressor.Run(
                (uint)inStream.Length,
                inStream,
                outStream);

            return outStream.ToArray();
        }

        #endregion                                                             //
    }
}
