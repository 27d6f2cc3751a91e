/*
 * A path key whose equality and hash code use the original name, case-sensitive; the lowercase
 * InvariantFilename serves case-insensitive checks elsewhere.
 */
using System;

namespace RpgMakerPatcher {
	public struct Q_Filename : IEquatable<Q_Filename> {
		public readonly string InvariantFilename;
		public readonly string OriginalFilename;

		public Q_Filename(string originalFilename) {
			this.OriginalFilename = originalFilename;
			this.InvariantFilename = originalFilename.ToLowerInvariant();
		}

		public override string ToString() {
			throw new NotImplementedException();
		}

		public override int GetHashCode() {
			return OriginalFilename.GetHashCode();
		}

		public override bool Equals(object obj) {
			throw new NotImplementedException();
		}

		public bool Equals(Q_Filename other) {
			return this.OriginalFilename == other.OriginalFilename;
		}
	}
}
