/*
 * Serves game files from a HashedDataStore, starting at the tree element named by rootHash. If
 * that tree holds a game.rgss3a entry, the files inside the archive are searched before the
 * top-level tree, so an archived file wins over a loose one with the same name. Names are compared
 * by InvariantFilename, and file contents are fetched from the store by hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RpgMakerPatcher;
using Melbetro.Extensions;

namespace Melbetro.RpgMaker
{
    public class GameFileSource_HashedDataStore : IGameFileSource_Hashed
    {
        private readonly RpgMakerPatcher.HashedDataStore dataStore;
        private readonly RpgMakerPatcher.HashedDataElement_Tree root;
        private readonly RpgMakerPatcher.HashedDataElement_Rgss3a rgss3a;

        public GameFileSource_HashedDataStore(RpgMakerPatcher.HashedDataStore dataStore, string rootHash)
        {
            this.dataStore = dataStore;
            root = new RpgMakerPatcher.HashedDataElement_Tree(dataStore, rootHash);
            // SingleOrDefault leaves rgss3a null when no entry has that name and throws if more
            // than one does; the cast assumes such an entry is an archive element.
            rgss3a = root.contents.Where(x => x.Key.InvariantFilename == "game.rgss3a").Select(x => (RpgMakerPatcher.HashedDataElement_Rgss3a)x.Value).SingleOrDefault();
        }

        public string GetHashOfFile(string filename)
        {
            var file = new Q_Filename(filename);
            if (rgss3a != null)
                foreach (var x in rgss3a.Inner.contents)
                    if (x.Key.InvariantFilename == file.InvariantFilename)
                    {
                        // For an archived file, the result is the hash of the element wrapped
                        // inside the XorBlob, which is the same blob ReadAllBytes fetches.
                        return ((HashedDataElement_XorBlob)x.Value).Inner.Hash;
                    }
            foreach (var x in root.contents)
                if (x.Key.InvariantFilename == file.InvariantFilename)
                    return x.Value.Hash;
            // Unlike ReadAllBytes, a missing name always throws here.
            throw new NotImplementedException("file doesn't exist: {0}".F(file.OriginalFilename));
        }

        public byte[] ReadAllBytes(string filename, bool throwOnFailure)
        {
            var file = new Q_Filename(filename);
            if (rgss3a != null)
                foreach (var x in rgss3a.Inner.contents)
                    if (x.Key.InvariantFilename == file.InvariantFilename)
                    {
                        return dataStore.GetBlob(((HashedDataElement_XorBlob)x.Value).Inner.Hash);
                    }
            foreach (var x in root.contents)
                if (x.Key.InvariantFilename == file.InvariantFilename)
                    return dataStore.GetBlob(x.Value.Hash);
            if (!throwOnFailure)
                return null;
            // A missing file throws NotImplementedException rather than FileNotFoundException.
            throw new NotImplementedException("file doesn't exist: {0}".F(file.OriginalFilename));
        }

        public List<string> EnumerateFiles(string subDirectory, SearchOption searchOptions)
        {
            if (Path.IsPathRooted(subDirectory))
                throw new NotImplementedException("invalid path");

            // Listings match against the lowercased prefix and report each entry's
            // InvariantFilename; the set removes names found both inside and outside the archive.
            var prefix = subDirectory?.ToLowerInvariant() ?? "";
            var set = new HashSet<string>();

            if (rgss3a != null)
                foreach (var x in rgss3a.Inner.contents)
                    if (x.Key.InvariantFilename.IsInDirectory(prefix, searchOptions))
                        set.Add(x.Key.InvariantFilename);

            foreach (var x in root.contents)
                if (x.Key.InvariantFilename.IsInDirectory(prefix, searchOptions))
                    set.Add(x.Key.InvariantFilename);

            return new List<string>(set);
        }
    }
}
