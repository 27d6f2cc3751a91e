/*
 * Compresses a byte array with zlib deflate by calling the native zlib1.dll. Compress sets up a
 * stream with default compression and points it at the pinned input. It then calls deflate with
 * Z_FINISH repeatedly, copying each filled 64 KiB output chunk into a MemoryStream until the
 * stream ends, and finally releases the native state.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Melbetro.RpgMaker
{
	public static class Zlib
	{
		const string zlibVersion = "1.2.8";
		const int Z_DEFAULT_COMPRESSION = -1;

		const int Z_NO_FLUSH = 0;
		const int Z_PARTIAL_FLUSH = 1;
		const int Z_SYNC_FLUSH = 2;
		const int Z_FULL_FLUSH = 3;
		const int Z_FINISH = 4;

		enum Error
		{
			Z_OK = 0,
			Z_STREAM_END = 1,
			Z_NEED_DICT = 2,
			Z_ERRNO = (-1),
			Z_STREAM_ERROR = (-2),
			Z_DATA_ERROR = (-3),
			Z_MEM_ERROR = (-4),
			Z_BUF_ERROR = (-5),
			Z_VERSION_ERROR = (-6),
		}

		/// <summary>
		/// Mirrors the leading fields of zlib's z_stream; the eight pointer fields cover its
		/// remaining members so that sizeof matches the native struct, which deflateInit_ checks
		/// through its size argument.
		/// </summary>
		struct zstream
		{
			public unsafe byte* next_in; /* next input byte */
			public uint avail_in;  /* number of bytes available at next_in */
			public uint total_in;  /* total number of input bytes read so far */

			public unsafe byte* next_out; /* next output byte will go here */
			public uint avail_out; /* remaining free space at next_out */
			public uint total_out; /* total number of bytes output so far */

			public unsafe void* other_field_A, other_field_B, other_field_C, other_field_D, other_field_E, other_field_F, other_field_G, other_field_H;
		};

		[DllImport("zlib1.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		unsafe private static extern Error deflateInit_(zstream* strm, int level, string zlibVersion, int sizeofStrmStruct);
		[DllImport("zlib1.dll", CallingConvention = CallingConvention.StdCall)]
		unsafe private static extern Error deflate(zstream* strm, int flush);
		[DllImport("zlib1.dll", CallingConvention = CallingConvention.StdCall)]
		unsafe private static extern Error deflateEnd(zstream* strm);

		public static unsafe byte[] Compress(byte[] source)
		{
			var result = new MemoryStream();

			var stream = new zstream();
			var s = &stream;

			var outBuffer = new byte[65536];
			// An empty source still needs one element to take a fixed address; avail_in stays 0,
			// so that byte is never read.
			var inBuffer = (source.Length == 0) ? new byte[1] : source;

			fixed (byte* sourcePointer = &inBuffer[0])
			fixed (byte* outBuf = &outBuffer[0])
			{
				{
					// Returns null if initialization fails.
					var status = deflateInit_(s, Z_DEFAULT_COMPRESSION, zlibVersion, sizeof(zstream));
					if (status != Error.Z_OK)
						return null;
				}

				s->next_in = sourcePointer;
				s->avail_in = (uint)source.Length;
				s->total_in = 0;
				s->total_out = 0;

				for (;;)
				{
					s->next_out = outBuf;
					s->avail_out = (uint)outBuffer.Length;

					// With Z_FINISH, Z_OK means the output buffer filled and more output remains,
					// so the loop resets the buffer and calls again; Z_STREAM_END means all output
					// has been written.
					var status = deflate(s, Z_FINISH);
					if (status != Error.Z_OK && status != Error.Z_STREAM_END)
						throw new NotImplementedException("compression failed: {0}".F(status));

					{
						var len = (uint)outBuffer.Length - s->avail_out;
						if (len != 0)
						{
							result.Write(outBuffer, 0, (int)len);
						}
					}

					if (status == Error.Z_STREAM_END) break;
				}

				deflateEnd(s);
			}

			return result.ToArray();
		}
	}
}
