/*
 * Byte array comparisons: ArraysAreEqual requires equal lengths, then compares the whole arrays
 * through ArrayCompare.
 */
namespace Melbetro.RpgMaker
{
    public static class Exts_Array
    {
        public static bool ArraysAreEqual(this byte[] a, byte[] b)
        {
            return a.Length == b.Length && ArrayCompare(a, 0, b, 0, a.Length);
        }
        public static bool ArrayCompare(this byte[] a, int aOffset, byte[] b, int bOffset, int length)
        {
            // A range running past either array's end returns false instead of throwing. For
            // example, with an array of length 3, aOffset 1 and length 3, index 3 would be needed,
            // so the result is false. A zero length compares as equal.
            if (aOffset + length > a.Length)
                return false;

            if (bOffset + length > b.Length)
                return false;

            for (int i = 0; i < length; i++)
                if (a[aOffset + i] != b[bOffset + i])
                    return false;

            return true;
        }
    }
}
