/*
 * Adds line reading and folder-membership tests to the game file sources.
 */
using System.Collections.Generic;
using System.IO;

namespace Melbetro.RpgMaker
{
    public static class _Exts_IGameFileSource
    {
        public static List<string> ReadAllLines(this IGameFileSource source, string filename, bool throwOnFailure)
        {
            var dest = new List<string>();

            // Returns null when the source returns null, which the sources here do only when
            // throwOnFailure is false.
            var blob = source.ReadAllBytes(filename, throwOnFailure);
            if (blob == null)
                return null;

            // Decodes as UTF-8 and splits with ReadLine, which accepts \n, \r\n and \r endings and
            // drops them from each line.
            using (var reader = new StreamReader(new MemoryStream(blob), System.Text.Encoding.UTF8))
                while (true)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        return dest;
                    dest.Add(line);
                }
        }

        /// <summary>Whether a name (\-separated) under the prefix stands in that folder's tree, or for TopDirectoryOnly in the folder itself.</summary>
        internal static bool IsInDirectory(this string name, string prefix, SearchOption searchOptions)
        {
            // For example, with prefix data, the name data\a.rvdata2 leaves a.rvdata2 after
            // trimming and passes TopDirectoryOnly, while data\sub\b leaves sub\b and fails it.
            return name.StartsWith(prefix) && (searchOptions == SearchOption.AllDirectories || name.Substring(prefix.Length).TrimStart('\\').IndexOf('\\') == -1);
        }
    }
}
