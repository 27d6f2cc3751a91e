/*
 * Works out which RPG Maker version a game directory holds from its file extensions, then serves
 * that game's files, cached images, tilesets and map IDs through a ResourceSet. Make scans the top
 * level and the Data folder and builds the matching subclass. The XP subclass reads every .rxdata
 * file into memory when constructed and answers map-ID queries from those file names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Melbetro.RpgMaker
{
    public abstract class ResourceSet
    {
        public RubyObjectBindingMap ObjectBindingMap { get; protected set; }

        readonly Dictionary<string, Image> imageCache =
            new Dictionary<string, Image>();

        public abstract TileSet GetTileSet(Data tileSet);

        public abstract IEnumerable<long> GetMapIDs();

        /// <summary>
        /// The file is read on every call, but its bytes are decoded only the first time a name is
        /// seen; the lowercased key makes "Tiles.png" and "tiles.png" share one Image.
        /// </summary>
        public Image LoadImage(string filename)
        {
            var bytes = ReadFile(filename);
            return imageCache.GetOrAdd(filename.ToLowerInvariant(),
                f => Image.FromStream(new MemoryStream(bytes)));
        }

        public abstract byte[] ReadFile(string filename);

        public abstract string DataFileExtension { get; }

        public static ResourceSet Make(IGameFileSource gameDirectory)
        {
            // Each archive or data extension adds a version tag, and exactly one tag must remain,
            // so a folder holding both .rxdata and .rvdata2 files, or neither, throws.
            var versions = new HashSet<string>();
            foreach (string gd in gameDirectory.EnumerateFiles(null, SearchOption.TopDirectoryOnly))
            {
                var lower = gd.ToLowerInvariant();
                if (lower.EndsWith(".rgssad")) versions.Add("XP");
                if (lower.EndsWith(".rgss2a")) versions.Add("VX");
                if (lower.EndsWith(".rgss3a")) versions.Add("VXAce");
            }
            foreach (string gd in gameDirectory.EnumerateFiles("Data", SearchOption.TopDirectoryOnly))
            {
                var lower = gd.ToLowerInvariant();
                if (lower.EndsWith(".rxdata")) versions.Add("XP");
                if (lower.EndsWith(".rvdata")) versions.Add("VX");
                if (lower.EndsWith(".rvdata2")) versions.Add("VXAce");
            }
            if (versions.Count != 1)
                throw new NotImplementedException("unable to determine rpgmaker version");
            // Only XP and VXAce have subclasses here; a folder detected as VX alone reaches the
            // default branch and throws.
            switch (versions.Single())
            {
                case "XP": return new ResourceSet_RpgMakerXP(gameDirectory);
                case "VXAce": return new ResourceSet_RpgMakerVXAce(gameDirectory);
                default: throw new NotImplementedException();
            }
        }
    }

    public class ResourceSet_RpgMakerXP : ResourceSet
    {
        readonly Dictionary<string, byte[]> dataFileBytes = new Dictionary<string, byte[]>();
        readonly IGameFileSource gameDirectory;

        public ResourceSet_RpgMakerXP(IGameFileSource gameDirectory)
        {
            this.gameDirectory = gameDirectory;
            ObjectBindingMap = new RubyObjectBindingMap();
            // Each .rxdata file is loaded up front, keyed by its lowercased base name, so
            // Data/Map001.rxdata becomes "map001". The extension match is case-sensitive here,
            // unlike in Make, and two names differing only in case make Add throw.
            foreach (string f in gameDirectory.EnumerateFiles("Data", SearchOption.TopDirectoryOnly))
                if (f.EndsWith(".rxdata"))
                    dataFileBytes.Add(Path.GetFileNameWithoutExtension(RpgMakerPatcher._PathUtils.ToSystemPath(f)).ToLowerInvariant(), ReadFile(f));
        }

        public override TileSet GetTileSet(Data tileSet)
        {
            return new TileSet_RpgMakerXP(this, tileSet.ToInteger());
        }

        /// <summary>
        /// Keeps only keys made of "map" plus exactly three digits and parses those digits, so
        /// "map012" yields 12 while "map1234" and "mapinfos" are skipped.
        /// </summary>
        public override IEnumerable<long> GetMapIDs()
        {
            return from x in dataFileBytes
                where x.Key.Length == 6 && x.Key.StartsWith("map") && char.IsDigit(x.Key[3]) &&
                      char.IsDigit(x.Key[4]) && char.IsDigit(x.Key[5])
                select long.Parse(x.Key.Substring(3, 3));
        }

        public override byte[] ReadFile(string filename)
        {
            return gameDirectory.ReadAllBytes(filename, true);
        }

        public override string DataFileExtension
        {
            get { return "rxdata"; }
        }
    }
}
