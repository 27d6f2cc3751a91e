/*
 * Tests for the archive packer and the patch builder. An rgss3a archive made by another tool must
 * decrypt to the loose files and re-encrypt to identical bytes. A directory must hash into a tree
 * that descends into its archive. A patch built from two hashed versions must turn an old game
 * copy into the new one. HashedDataStore_Directory keeps blobs by hash, and the root hashes
 * returned by AddDirectory are the version identifiers that MakePatch and Run take.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RpgMakerPatcher;
using Xunit;

namespace Melbetro.Tests
{
    public class PatcherTests
    {
        [Fact]
        public void ArchiveReadsAnotherPackersArchiveAndWritesItBack()
        {
            var original = GameData.Read("packed", "Game.rgss3a");
            var archive = new Archive(new MemoryStream(original));
            var map = archive.Contents[@"data\map001.rvdata2"];
            Assert.Equal(@"Data\Map001.rvdata2", map.Filename);
            var data = map.GetFileData();
            // ProcessFileData decrypts the buffer in place with the entry's XorBase key.
            Archive.ProcessFileData(data, map.XorBase);
            Assert.Equal(GameData.Read("v1", "Data/Map001.rvdata2"), data);

            var files = archive.Contents.Values.Select(f =>
            {
                var bytes = f.GetFileData();
                Archive.ProcessFileData(bytes, f.XorBase);
                // Each entry is re-emitted with its plaintext and its original key, so the writer
                // can reproduce the original encryption.
                return new Archive.WriteArchive_File { Filename = f.Filename, Key = f.XorBase, FileData = new StreamDataSource(new MemoryStream(bytes)) };
            }).ToList();
            var written = new MemoryStream();
            // Passing back the header key and extra header value from the read archive lets the
            // written header match byte for byte.
            Archive.WriteArchive(written, archive.HeaderXorBase, archive.HeaderExtra3, files);
            Assert.Equal(original, written.ToArray());
        }

        [Fact]
        public void AddDirectoryTakesSubFoldersAndTheArchive()
        {
            var store = new HashedDataStore_Directory(GameData.NewTempDirectory());
            var hash = store.AddDirectory(GameData.Dir("packed"));
            var tree = new HashedDataElement_Tree(store, hash);
            // Keys are Q_Filename values whose OriginalFilename keeps the relative path, including
            // the subfolder.
            Assert.Equal(new[] { @"Audio\SE\Bell.txt", "Game.ini", "Game.rgss3a" }, tree.contents.Keys.Select(k => k.OriginalFilename).OrderBy(x => x));
            Assert.Equal("ding\n", System.Text.Encoding.UTF8.GetString(store.GetBlob(tree.contents[new Q_Filename(@"Audio\SE\Bell.txt")].Hash)));
            // The archive becomes its own element type whose Inner tree lists the packed files.
            // Each file is an XorBlob whose Inner hash names the decrypted content in the store.
            var archive = (HashedDataElement_Rgss3a)tree.contents[new Q_Filename("Game.rgss3a")];
            var actors = (HashedDataElement_XorBlob)archive.Inner.contents[new Q_Filename(@"Data\Actors.rvdata2")];
            Assert.Equal(GameData.Read("v1", "Data/Actors.rvdata2"), store.GetBlob(actors.Inner.Hash));
            // Adding the same directory again yields the same root hash.
            Assert.Equal(hash, store.AddDirectory(GameData.Dir("packed")));
        }

        /// <summary>
        /// The resource holds a uint32 count, then for each item a uint32 length followed by that
        /// many bytes.
        /// </summary>
        static List<byte[]> PatchData(Assembly patchExe)
        {
            var reader = new BinaryReader(patchExe.GetManifestResourceStream("PatchData"));
            return Enumerable.Range(0, (int)reader.ReadUInt32()).Select(_ => reader.ReadBytes((int)reader.ReadUInt32())).ToList();
        }

        [Fact]
        public void PatchMadeFromTwoVersionsTurnsTheOldIntoTheNew()
        {
            var store = new HashedDataStore_Directory(GameData.NewTempDirectory());
            var oldHash = store.AddDirectory(GameData.Dir("v1"));
            var newHash = store.AddDirectory(GameData.Dir("packed2"));
            var outDir = GameData.NewTempDirectory();
            var previous = Directory.GetCurrentDirectory();
            // MakePatch runs with the patcher assembly's folder as the current directory. The
            // previous directory is restored in finally, so a failure does not leave later code in
            // the wrong place.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Patcher).Assembly.Location));
            try
            {
                Patcher.MakePatch(store, oldHash, newHash, "Tiny Quest v2", outDir, "Patch");
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
            // The output folder must hold the patcher library, a config file and Patch.exe, whose
            // entry point lives in a type named Program.
            Assert.True(File.Exists(Path.Combine(outDir, "RpgMakerPatcher.dll")));
            Assert.Contains("<configuration>", File.ReadAllText(Path.Combine(outDir, "Patch.exe.config")));
            var patchExe = Assembly.LoadFile(Path.Combine(outDir, "Patch.exe"));
            Assert.Equal("Program", patchExe.EntryPoint.DeclaringType.Name);

            var game = GameData.CopyOf("v1");
            string error;
            var progress = new List<int>();
            // Run applies the data embedded in Patch.exe to a v1 copy. The callback records every
            // progress number, and error comes back empty on success.
            Assert.True(Patcher.Run(game, oldHash, newHash, PatchData(patchExe), out error, (num, total) => progress.Add(num)));
            Assert.Equal("", error);
            Assert.NotEmpty(progress);
            Assert.Equal(GameData.Read("packed2", "Game.ini"), File.ReadAllBytes(Path.Combine(game, "Game.ini")));
            Assert.Equal("ding\n", File.ReadAllText(Path.Combine(game, "Audio", "SE", "Bell.txt")));
            var archive = new Archive(File.OpenRead(Path.Combine(game, "Game.rgss3a")));
            var expected = new Archive(new MemoryStream(GameData.Read("packed2", "Game.rgss3a")));
            Assert.Equal(expected.Contents.Keys.OrderBy(x => x), archive.Contents.Keys.OrderBy(x => x));
            foreach (var file in archive.Contents.Values)
            {
                var data = file.GetFileData();
                Archive.ProcessFileData(data, file.XorBase);
                // Each rebuilt entry must keep the key the new archive uses, and its decrypted
                // data must equal the v2 loose file, looked up with slashes.
                Assert.Equal(expected.Contents[file.Filename.ToLowerInvariant()].XorBase, file.XorBase);
                Assert.Equal(GameData.Read("v2", file.Filename.Replace('\\', '/')), data);
            }

            // RunInCurrentDirectory is generic over the patch program type. It is closed over
            // Program from the loaded Patch.exe and invoked with only the two hashes.
            var runInCurrentDirectory = typeof(Patcher).GetMethod("RunInCurrentDirectory").MakeGenericMethod(patchExe.GetType("Program"));
            var second = GameData.CopyOf("v1");
            Directory.SetCurrentDirectory(second);
            try
            {
                runInCurrentDirectory.Invoke(null, new object[] { oldHash, newHash });
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
            // Patching through the current directory must give the same archive bytes as calling
            // Run directly.
            Assert.Equal(File.ReadAllBytes(Path.Combine(game, "Game.rgss3a")), File.ReadAllBytes(Path.Combine(second, "Game.rgss3a")));

            var wrong = GameData.CopyOf("v2");
            // Run refuses a copy that is already v2, returning false with "wrong version"; a null
            // progress callback is accepted here.
            Assert.False(Patcher.Run(wrong, oldHash, newHash, PatchData(patchExe), out error, null));
            Assert.Equal("wrong version", error);
        }
    }
}
