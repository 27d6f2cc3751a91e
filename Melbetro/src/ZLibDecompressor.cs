using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Melbetro {

	public static class ZLibDecompressor {

		/// <summary>
		/// Optimized code for narrow use case: Using Fiddler's SAZ format,
		/// the zlib-blobs have known sizes, and fit in memory without streaming,
		/// and are dumped out in full.
		///
		/// Inputs: compressedSize: the exact blob size
		///         compressedDataStream: the stream with the relevant zlib-compressed data
		///         outputStream: the stream to output the decompressed-data
		/// </summary>
		public static void Run(uint compressedSize, Stream compressedDataStream, Stream outputStream) {
			var compressedData = new ByteSlice(compressedDataStream.ReadBytes(compressedSize));
			// ZLIB has: 256*CMF + FLG then 4-byte adler32 checksum at end
			var header = (uint)(compressedData.SliceU8() * 256) + compressedData.SliceU8();
			// zlib requires 256*CMF + FLG to be a multiple of 31.
			if ((header % 31) != 0) { throw new NotImplementedException("bad zlib header"); }
			// Holds back the last four bytes, the Adler-32 trailer, from the deflate input.
			var deflateDataStream = new MemoryStream(compressedData.SliceBytes(compressedData.Length - 4).ToArray());

			uint checksum;
			// Adler-32 starts from 1, not 0.
			uint adler32 = 1;
			using (var deflateReader = new DeflateStream(deflateDataStream, CompressionMode.Decompress)) {
				var buf = new byte[4096];
				while (true) {
					var n = deflateReader.Read(buf, 0, buf.Length);
					if (n == 0) { break; }
					adler32 = Adler32.update_adler32(adler32, buf, (uint)n);
					outputStream.Write(buf, 0, n);
				}
			}
			// The trailer is big-endian and is read only after the deflate body is consumed.
			checksum = compressedData.SliceU32BigEndian();
			if (adler32 != checksum) {
				throw new NotImplementedException("checksum failed");
			}
		}

		public static class Adler32 {
			const int BASE = 65521;

			public static uint update_adler32(uint adler, byte[] buf, uint len) {
				uint s1 = (adler & 0xffff);
				uint s2 = ((adler >> 16) & 0xffff);
				for (uint n = 0; n < len; n++) {
					// Reducing modulo 65521 every byte keeps s1 and s2 small enough that uint
					// never overflows.
					s1 = (s1 + buf[n]) % BASE;
					s2 = (s2 + s1) % BASE;
				}
				return (s2 << 16) + s1;
			}

			static public uint adler32(byte[] buf, uint len) {
				return update_adler32(1, buf, len);
			}
		}
	}
}
