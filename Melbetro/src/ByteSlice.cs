/*
 * Reads integers and sub-ranges from a byte array by moving an offset forward. Because ByteSlice
 * is a struct, a copy taken before a read keeps its own position, and SliceBytes relies on this to
 * return the consumed range.
 */
using System;

namespace Melbetro {
	/// <summary>
	/// A read cursor over a byte array; every Slice* call consumes what it returns.
	/// </summary>
	public struct ByteSlice {
		readonly byte[] data;
		uint offset;
		uint end;

		public ByteSlice(byte[] data) {
			this.data = data;
			offset = 0;
			end = (uint)data.Length;
		}

		public uint Length {
			get { return end - offset; }
		}

		public ByteSlice SliceBytes(uint count) {
			if (count > Length) throw new IndexOutOfRangeException("read past the end of the ByteSlice");
			// The copy keeps the old offset and ends at offset + count, while this cursor skips
			// past those bytes. For example, at offset 10, SliceBytes(4) returns the range [10,
			// 14) and leaves this cursor at 14.
			var ret = this;
			ret.end = offset + count;
			offset += count;
			return ret;
		}

		public ByteSlice SliceRest() {
			return SliceBytes(Length);
		}

		public byte SliceU8() {
			// The returned slice's offset is where the consumed byte begins.
			return data[SliceBytes(1).offset];
		}

		public ushort SliceU16() {
			var p = SliceBytes(2).offset;
			// Little-endian: the bytes 0x34, 0x12 give 0x1234.
			return (ushort)(data[p] | data[p + 1] << 8);
		}

		public uint SliceU32() {
			var p = SliceBytes(4).offset;
			return (uint)(data[p] | data[p + 1] << 8 | data[p + 2] << 16 | data[p + 3] << 24);
		}

		public uint SliceU32BigEndian() {
			var p = SliceBytes(4).offset;
			return (uint)(data[p] << 24 | data[p + 1] << 16 | data[p + 2] << 8 | data[p + 3]);
		}

		public byte[] ToArray() {
			var ret = new byte[Length];
			Array.Copy(data, offset, ret, 0, Length);
			return ret;
		}
	}
}
