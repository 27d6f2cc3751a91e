/*
 * Tests for reading game folders. They cover resource sets over plain folders and hashed stores,
 * fallback to a test RTP registered through the registry, file listing and hashing in a hashed
 * store, script decompression and zlib, map rendering checked by exact pixel colours, and the
 * output of Initialize.Init.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Melbetro.RpgMaker;
using Microsoft.Win32;
using RpgMakerPatcher;
using Xunit;

namespace Melbetro.Tests
{
    public class GameFolderTests
    {
        static IGameFileSource WithRtp(string game)
        {
            // Under Mono, this variable places the registry in a folder inside the test data. The
            // key written next records the RTP folder under the name RPGVXAce, which is the name
            // Game.ini's RTP line refers to.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(GameData.Dir("rtp"), "registry"));
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Enterbrain\RGSS3\RTP"))
                key.SetValue("RPGVXAce", GameData.Dir("rtp"));
            // The source looks in the game folder first and in the RTP second, as the next test
            // checks.
            return new GameFileSource_DirectoryPlusRTP(GameData.Dir(game));
        }

        [Fact]
        public void ResourceSetsOnEachKindOfSource()
        {
            var store = new HashedDataStore_Directory(GameData.NewTempDirectory());
            // Three sources over the same game: the v1 folder, the "packed" folder, and a hashed
            // store built from the packed folder. Each one must give the same results in the loop
            // below.
            var sources = new IGameFileSource[]
            {
                new GameFileSource_Directory(GameData.Dir("v1"), true),
                new GameFileSource_Directory(GameData.Dir("packed"), true),
                new GameFileSource_HashedDataStore(store, store.AddDirectory(GameData.Dir("packed"))),
            };
            foreach (var source in sources)
            {
                var resources = ResourceSet.Make(source);
                Assert.Equal("rvdata2", resources.DataFileExtension);
                // Map ids are sorted before comparing, because the source's order is not relied
                // on.
                Assert.Equal(new long[] { 1, 2 }, resources.GetMapIDs().OrderBy(x => x));
                // Paths are written with backslashes even when the source is a folder on disk.
                Assert.Equal(GameData.Read("v1", "Data/MapInfos.rvdata2"), resources.ReadFile(@"Data\MapInfos.rvdata2"));
                Assert.Equal(512, resources.LoadImage(@"Graphics\Tilesets\B.png").Height);
                // DataFixnum.Make(1) makes the raw integer 1 that serves as the tileset id.
                var tileSet = Assert.IsType<TileSet_RpgMakerVXAce>(resources.GetTileSet(DataFixnum.Make(1)));
                Assert.Equal(384, tileSet.tileSetBitmaps[1].Height);
            }

            // A folder of .rxdata files is read as a different format, with its own map ids and
            // its own tileset type.
            var xp = ResourceSet.Make(new GameFileSource_Directory(GameData.Dir("xp"), true));
            Assert.Equal("rxdata", xp.DataFileExtension);
            Assert.Equal(new long[] { 3, 7 }, xp.GetMapIDs().OrderBy(x => x));
            Assert.IsType<TileSet_RpgMakerXP>(xp.GetTileSet(DataFixnum.Make(1)));
        }

        [Fact]
        public void DirectoryPlusRtpReadsWhatTheGameLacksFromTheRtp()
        {
            var source = WithRtp("packed");
            Assert.Equal(GameData.Read("rtp", "Graphics/Characters/Actor1.png"), source.ReadAllBytes(@"Graphics\Characters\Actor1.png", true));
            // This file exists in the game folder, so it is read from there and not from the RTP.
            Assert.Equal(GameData.Read("v1", "Data/System.rvdata2"), source.ReadAllBytes(@"Data\System.rvdata2", true));
            // With false, a missing file gives null; with true, the same lookup throws
            // FileNotFoundException naming both places it searched.
            Assert.Null(source.ReadAllBytes(@"Graphics\Faces\None.png", false));
            var ex = Assert.Throws<FileNotFoundException>(() => source.ReadAllBytes(@"Graphics\Faces\None.png", true));
            Assert.Contains("game directory or in the RTP", ex.Message);
        }

        [Fact]
        public void HashedDataStoreSourceReadsFilesAndHashes()
        {
            var store = new HashedDataStore_Directory(GameData.NewTempDirectory());
            var source = new GameFileSource_HashedDataStore(store, store.AddDirectory(GameData.Dir("packed")));
            // GetHashOfFile must equal Hasher.Hash of the file's bytes.
            Assert.Equal(Hasher.Hash(GameData.Read("v1", "Data/Map002.rvdata2")), source.GetHashOfFile(@"Data\Map002.rvdata2"));
            Assert.Equal(Hasher.Hash(GameData.Read("packed", "Game.ini")), source.GetHashOfFile("Game.ini"));
            // Listings are lowercased backslash paths. TopDirectoryOnly lists only the files
            // directly in Data, and a folder name with a trailing separator is accepted.
            Assert.Contains(@"data\map002.rvdata2", source.EnumerateFiles("Data", SearchOption.TopDirectoryOnly));
            Assert.Equal(new[] { @"audio\se\bell.txt" }, source.EnumerateFiles(@"Audio\", SearchOption.AllDirectories));
            Assert.Equal(new[] { "[Game]", "RTP=RPGVXAce", "Title=Tiny Quest" }, source.ReadAllLines("Game.ini", true));
            Assert.Null(source.ReadAllLines("Missing.txt", false));
        }

        [Fact]
        public void ScriptsInflateAndZlibCompressDeflates()
        {
            var objectMap = new RubyObjectBindingMap();
            var scripts = objectMap.Get<RubyArrayBinder<Script>>(DataReader.Read(new ByteSlice(GameData.Read("v1", "Data/Scripts.rvdata2"))));
            Assert.Equal("Vocab", (string)scripts[0].Name);
            // GetUncompressedSource inflates the compressed script body stored in the file.
            Assert.Equal("module Vocab\n  Level = \"Level\"\nend\n", Encoding.UTF8.GetString(scripts[0].GetUncompressedSource()));

            var source = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("rgss_main { SceneManager.run }\n", 5000)));
            var compressed = Zlib.Compress(source);
            // 5000 copies of one line must shrink below a tenth of their size, which shows that
            // Compress really deflates.
            Assert.True(compressed.Length < source.Length / 10);
            var out1 = new MemoryStream();
            Melbetro.RpgMaker.ZLibDecompressor.Run((uint)compressed.Length, new MemoryStream(compressed), out1);
            Assert.Equal(source, out1.ToArray());
            var out2 = new MemoryStream();
            // Both decompressors, one in each namespace, must inflate the same stream to the same
            // bytes.
            Melbetro.ZLibDecompressor.Run((uint)compressed.Length, new MemoryStream(compressed), out2);
            Assert.Equal(source, out2.ToArray());
            // Flipping a bit in the last byte changes the Adler-32 trailer of the zlib stream, and
            // this decompressor then throws NotImplementedException.
            compressed[compressed.Length - 1] ^= 1;
            Assert.Throws<NotImplementedException>(() => Melbetro.ZLibDecompressor.Run((uint)compressed.Length, new MemoryStream(compressed), new MemoryStream()));
        }

        [Fact]
        public void MapRendererDrawsTilesSpritesAndTeleports()
        {
            var resources = ResourceSet.Make(WithRtp("v1"));
            var map = resources.ObjectBindingMap.Get<Map>(DataReader.Read(new ByteSlice(resources.ReadFile(@"Data\Map001.rvdata2"))));
            var renderer = new MapRenderer(resources, map, 1);
            // 128 by 96 pixels is 4 by 3 cells of 32 pixels, which covers every point sampled
            // below.
            var bitmap = new Bitmap(128, 96);
            var canvas = new Canvas();
            using (var g = Graphics.FromImage(bitmap))
            {
                canvas.SetGraphics(g);
                renderer.Render(canvas);
            }
            // Each sample falls inside a 32-pixel cell; for example, (80, 8) is column 2, row 0.
            Assert.Equal(Color.FromArgb(64, 160, 64), bitmap.GetPixel(80, 8));     // A2 tile, layer 0
            Assert.Equal(Color.FromArgb(160, 96, 48), bitmap.GetPixel(8, 80));     // B tile at x 0, layer 2
            Assert.Equal(Color.FromArgb(224, 192, 0), bitmap.GetPixel(48, 48));    // event 1's character (RTP)
            Assert.Equal(Color.FromArgb(160, 96, 48), bitmap.GetPixel(100, 68));   // event 2's tile graphic
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(48, 32).ToArgb());    // teleport to another map
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(64, 48).ToArgb());    // teleport within the map (a line)

            // (40, 40) lies in cell (1, 1), which holds a teleport to map 2. (112, 80) lies in
            // cell (3, 2), which holds none, so the result is null.
            Assert.Equal(2L, renderer.GetTeleporterTargetUnderMouse(new Point(40, 40)));
            Assert.Null(renderer.GetTeleporterTargetUnderMouse(new Point(112, 80)));
        }

        [Fact]
        public void InitRunsTheBodyAndReportsItsError()
        {
            // Console output is captured and restored in finally, so later tests get their console
            // back even if Init throws.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Initialize.Init(new string[0], () => Console.WriteLine(1.5));
                // Init must catch the body's exception and print it, because the test goes on past
                // this call.
                Initialize.Init(new string[0], () => { throw new InvalidOperationException("boom"); });
            }
            finally
            {
                Console.SetOut(console);
            }
            // The first call prints its body's line and then an "Elapsed:" line; the second call's
            // first line is "ERROR: " followed by the message. TrimEnd removes any carriage return
            // left by Windows line endings.
            var lines = output.ToString().Split('\n');
            Assert.Equal("1.5", lines[0].TrimEnd());
            Assert.StartsWith("Elapsed: ", lines[1]);
            Assert.Equal("ERROR: boom", lines[2].TrimEnd());
        }
    }
}
