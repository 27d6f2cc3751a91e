/*
 * Resource set for a game directory whose data files use the rvdata2 extension. The constructor
 * reads each such file directly under Data into memory, keyed by its lower-cased name without
 * extension, and creates a RubyObjectBindingMap. GetMapIDs derives map numbers from those keys,
 * GetTileSet wraps a tileset id in a TileSet_RpgMakerVXAce, and ReadFile passes straight through
 * to the game file source.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Melbetro.Reflection;
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    class ResourceSet_RpgMakerVXAce : ResourceSet
    {
        readonly IGameFileSource gameDirectory;

        public override string DataFileExtension => "rvdata2";

        readonly Dictionary<string, byte[]> dataFileBytes = new Dictionary<string, byte[]>();

        public ResourceSet_RpgMakerVXAce(IGameFileSource gameDirectory)
        {
            this.gameDirectory = gameDirectory;

            this.ObjectBindingMap = new RubyObjectBindingMap();

            var datafiles = gameDirectory.EnumerateFiles("Data", SearchOption.TopDirectoryOnly);

            foreach (var filename in datafiles)
            {
                if (filename.EndsWith(".rvdata2"))
                {
                    // Keys are lower-cased, so Map001 and map001 land on the same key. Two files
                    // differing only in case make Add throw, and the constructor fails.
                    var shortname = Path.GetFileNameWithoutExtension(RpgMakerPatcher._PathUtils.ToSystemPath(filename)).ToLowerInvariant();
                    dataFileBytes.Add(shortname, ReadFile(filename));
                }
            }
        }

        public override TileSet GetTileSet(Data tileSet)
        {
            var id = tileSet.ToInteger();
            return new TileSet_RpgMakerVXAce(this, id);
        }

        public override IEnumerable<long> GetMapIDs()
        {
            foreach (var kvp in dataFileBytes)
            {
                if (kvp.Key.Length == 6)
                {
                    if (kvp.Key.StartsWith("map"))
                    {
                        // Only keys that are map followed by exactly three digits count: map007
                        // yields 7, while map1000 or mapinfos fail the length check. Results come
                        // in dictionary enumeration order, which is not sorted.
                        if (char.IsDigit(kvp.Key[3]) && char.IsDigit(kvp.Key[4]) && char.IsDigit(kvp.Key[5]))
                        {
                            yield return long.Parse(kvp.Key.Substring(3, 3));
                        }
                    }
                }
            }
        }

        public override byte[] ReadFile(string filename)
        {
            return gameDirectory.ReadAllBytes(filename, true);
        }
    }
}
