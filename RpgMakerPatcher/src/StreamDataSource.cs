/*
 * Exposes a whole stream as data; GetData rewinds to the start and reads Length bytes, so the
 * stream must support seeking.
 */
using System.IO;

namespace RpgMakerPatcher {
	public class StreamDataSource : DataSource {
		private readonly Stream s;

		public int Length {
			get { return (int) s.Length; }
		}

		public StreamDataSource(Stream s) {
			this.s = s;
		}

		public byte[] GetData() {
			s.Position = 0;
			return s.ReadBytes(Length);
		}
	}
}
