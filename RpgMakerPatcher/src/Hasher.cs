/*
 * Computes SHA-1 digests of streams or byte arrays and renders them as 40-character lowercase hex
 * strings, the form used for the content hashes elsewhere. All calls share one static SHA1
 * instance.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;


namespace RpgMakerPatcher
{
    public static class Hasher
    {
        static readonly SHA1 hasher = SHA1.Create();
        public static byte[] GetHashBytes(Stream stream)
        {
            return hasher.ComputeHash(stream);
        }
        public static byte[] GetHashBytes(byte[] bytes)
        {
            return hasher.ComputeHash(bytes);
        }
        public static string Hash(Stream stream)
        {
            return HashToString(GetHashBytes(stream));
        }
        public static string Hash(byte[] bytes)
        {
            return HashToString(GetHashBytes(bytes));
        }
        /// <summary>
        /// Each byte becomes two lowercase hex digits; for example, 0x0A becomes "0a".
        /// </summary>
        static string HashToString(byte[] hash)
        {
            var hashTxt = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
                hashTxt.Append(hash[i].ToString("x2"));
            return hashTxt.ToString();
        }
    }
}
