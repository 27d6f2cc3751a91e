/*
 * Small extension helpers for string formatting, dictionary get-or-create, signed decimal or hex
 * parsing, exact-length reads from a Stream, and the last element of a List.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Melbetro {
	public static class Exts {
		public static string F(this string format, params object[] args) {
			return string.Format(format, args);
		}

		public static V GetOrAdd<K, V>(this Dictionary<K, V> d, K key, Func<K, V> createFn) {
			V ret;
			// createFn runs only when the key is absent, and its result is stored before it is
			// returned.
			if (!d.TryGetValue(key, out ret))
				d.Add(key, ret = createFn(key));
			return ret;
		}

		public static V GetOrAddNew<K, V>(this Dictionary<K, V> d, K key) where V : new() {
			return d.GetOrAdd(key, _ => new V());
		}

		/// <summary>"12", "-5", "0x1f", "-0x1f"</summary>
		public static long ParseLongDecOrHex(this string s) {
			var negative = s.StartsWith("-");
			var digits = negative ? s.Substring(1) : s;
			// The sign is removed first so that both parse branches see digits only. For example,
			// "-0x1f" parses "1f" as 31 and returns -31.
			var value = digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
				? long.Parse(digits.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture)
				: long.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);
			return negative ? -value : value;
		}

		public static byte[] ReadBytes(this Stream s, uint count) {
			var ret = new byte[count];
			var pos = 0;
			// Stream.Read may return fewer bytes than requested, so this loops until all bytes
			// arrive. A read of zero before count bytes means the stream ended, which throws
			// EndOfStreamException.
			while (pos < count) {
				var n = s.Read(ret, pos, (int)count - pos);
				if (n == 0) throw new EndOfStreamException();
				pos += n;
			}
			return ret;
		}
	}
}

namespace Melbetro.Extensions {
	public static class Exts_List {
		public static T Last<T>(this List<T> list) {
			// On an empty list the index is -1, and the indexer throws.
			return list[list.Count - 1];
		}
	}
}
