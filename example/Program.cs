/*
 * A command-line example with two modes chosen by argument count. Two arguments render every map
 * of a game folder to a PNG and dump its event commands as text. Three arguments build a patch
 * executable from an old and a new folder. Both modes run inside Initialize.Init, which, as the
 * tests show, prints the elapsed time and reports exceptions as "ERROR:" lines.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Melbetro;
using Melbetro.RpgMaker;
using RpgMakerPatcher;

namespace Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            Initialize.Init(args, () =>
            {
                if (args.Length == 2)
                    ExportMaps(args[0], args[1]);
                else if (args.Length == 3)
                    MakePatch(args[0], args[1], args[2]);
                else
                    Console.WriteLine("usage: Example GAMEDIR OUTDIR | Example OLDDIR NEWDIR OUTDIR");
            });
        }

        /// <summary>Prints each map with its name, and writes it as MapNNN.png and its events' commands as MapNNN.txt.</summary>
        static void ExportMaps(string gameDirectory, string outDirectory)
        {
            var resources = ResourceSet.Make(new GameFileSource_DirectoryPlusRTP(gameDirectory));
            var objectMap = resources.ObjectBindingMap;
            // MapInfos is read once and then looked up with each map id to get the name that is
            // printed.
            var mapInfos = DataReader.Read(new ByteSlice(resources.ReadFile(@"Data\MapInfos.rvdata2")));
            Directory.CreateDirectory(outDirectory);

            foreach (var id in resources.GetMapIDs().OrderBy(x => x))
            {
                Console.WriteLine("{0:000} {1}", id, objectMap.Get<MapInfo>(mapInfos.Get(id)).name);
                var map = objectMap.Get<Map>(DataReader.Read(new ByteSlice(resources.ReadFile(@"Data\Map{0:000}.rvdata2".F(id)))));

                // Each map cell is 32 pixels square, so a 20 by 15 map gives a 640 by 480 image.
                using (var bitmap = new Bitmap((int)map.width * 32, (int)map.height * 32))
                {
                    var canvas = new Canvas();
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        // The canvas must have its Graphics before Render draws. The Graphics is
                        // disposed before Save, so all drawing is done when the bitmap is written.
                        canvas.SetGraphics(g);
                        new MapRenderer(resources, map, id).Render(canvas);
                    }
                    bitmap.Save(Path.Combine(outDirectory, "Map{0:000}.png".F(id)), ImageFormat.Png);
                }

                // A new writer is made for each map, so each text file holds only that map's
                // commands.
                var writer = new CommandTextWriter(objectMap);
                foreach (var e in map.events)
                    for (var page = 0; page < e.pages.Count; page++)
                    {
                        // Pages are numbered from 1 in the header, although the list is indexed
                        // from 0.
                        writer.AddLine("// event {0} ({1},{2}) page {3}", e.id, e.x, e.y, page + 1);
                        foreach (var command in e.pages[page].list.AllCommands())
                        {
                            // The StartLine, WriteScript, EndLine order is the same one the tests
                            // use to produce lines that CommandTextReader reads back.
                            writer.StartLine();
                            writer.WriteScript(command);
                            writer.EndLine();
                        }
                    }
                File.WriteAllLines(Path.Combine(outDirectory, "Map{0:000}.txt".F(id)), writer.lines);
            }
        }

        /// <summary>Writes OUTDIR/Patch.exe, which turns a copy of OLDDIR into NEWDIR.</summary>
        static void MakePatch(string oldDirectory, string newDirectory, string outDirectory)
        {
            var store = new HashedDataStore_TempFile();
            try
            {
                // Both folders are made absolute before the working folder changes below;
                // otherwise relative paths would resolve against the new folder.
                oldDirectory = Path.GetFullPath(oldDirectory);
                var oldTree = store.AddDirectory(oldDirectory);
                var newTree = store.AddDirectory(Path.GetFullPath(newDirectory));
                outDirectory = Path.GetFullPath(outDirectory);
                // MakePatch copies RpgMakerPatcher.dll from the current folder
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                // The description uses the old folder's last name. Trailing separators are trimmed
                // first, so "C:\Game\" gives "Game" instead of an empty string.
                Patcher.MakePatch(store, oldTree, newTree, "Updates {0} to the new version.".F(Path.GetFileName(oldDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))), outDirectory, "Patch");
                Console.WriteLine("wrote {0}", Path.Combine(outDirectory, "Patch.exe"));
            }
            finally
            {
                // Deletes the temporary blob folder whether or not the patch was made.
                store.Close();
            }
        }
    }
}
