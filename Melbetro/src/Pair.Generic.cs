/*
 * A mutable two-member pair with value equality. Equals and GetHashCode use both members through
 * their default comparers, and the hash is the first member's hash times 31 plus the second
 * member's hash.
 */
using System.Collections.Generic;

namespace Melbetro {
	public class Pair<X, Y> {
		public X First;
		public Y Second;

		public Pair(X first, Y second) {
			First = first;
			Second = second;
		}

		public override bool Equals(object obj) {
			var other = obj as Pair<X, Y>;
			return other != null && EqualityComparer<X>.Default.Equals(First, other.First) && EqualityComparer<Y>.Default.Equals(Second, other.Second);
		}

		public override int GetHashCode() {
			return EqualityComparer<X>.Default.GetHashCode(First) * 31 + EqualityComparer<Y>.Default.GetHashCode(Second);
		}
	}
}
