/*
 * Builds a Pair<X,Y> from two values, with the compiler inferring both type arguments.
 */
namespace Melbetro {
	public static class Pair {
		public static Pair<X,Y> New<X,Y>(X x, Y y) {
			return new Pair<X,Y>(x, y);
		}
	}
}
