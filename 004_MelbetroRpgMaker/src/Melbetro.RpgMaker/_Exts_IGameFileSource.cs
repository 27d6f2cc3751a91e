using System.Collections.Generic;
using System.IO;

namespace Melbetro.RpgMaker
{
    public static class _Exts_IGameFileSource
    {
        public static List<string> ReadAllLines(this IGameFileSource source, string filename, bool throwOnFailure)
        {
            var dest = new List<string>();

            var blob = source.ReadAllBytes(filename, throwOnFailure);
            if (blob == null)
                return null;

            using (var reader = new StreamReader(new MemoryStream(blob), System.Text.Encoding.UTF8))
                while (true)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        return dest;
                    dest.Add(line);
                }
        }
    }
}
