/*
 * Builds the test games once per run by running a Ruby script that writes them into a new
 * temporary folder, then provides paths and file bytes under that folder. Test parallelization is
 * turned off for the whole assembly, so tests never run at the same time while they share these
 * folders and process-wide state such as the console and environment variables.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melbetro.Tests
{
    /// <summary>The games that data/make_game.rb writes with Ruby's Marshal, made once per run.</summary>
    static class GameData
    {
        /// <summary>
        /// Lazy runs the script only on the first Dir call, and only once. If it fails, the
        /// exception is cached and thrown again on every later access.
        /// </summary>
        static readonly Lazy<string> root = new Lazy<string>(() =>
        {
            var dir = NewTempDirectory();
            var script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "make_game.rb");
            // Both paths are quoted so that spaces in them survive, and "ruby" is looked up on the
            // PATH.
            using (var ruby = Process.Start(new ProcessStartInfo("ruby", "\"" + script + "\" \"" + dir + "\"") { UseShellExecute = false }))
            {
                ruby.WaitForExit();
                if (ruby.ExitCode != 0) throw new Exception("make_game.rb failed");
            }
            return dir;
        });

        public static string Dir(string name) => Path.Combine(root.Value, name);

        public static byte[] Read(string game, string relativePath) => File.ReadAllBytes(Path.Combine(Dir(game), relativePath));

        public static string NewTempDirectory()
        {
            var dir = Path.Combine(Path.GetTempPath(), "melbetro-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Copies every file of a game, including subfolders, into a new temp folder, so a test can
        /// change the copy without touching the shared game.
        /// </summary>
        public static string CopyOf(string game)
        {
            var dest = NewTempDirectory();
            foreach (var file in Directory.GetFiles(Dir(game), "*", SearchOption.AllDirectories))
            {
                // Adding 1 to the length also drops the separator, so "<root>/v1/Data/x" becomes
                // "Data/x".
                var target = Path.Combine(dest, file.Substring(Dir(game).Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return dest;
        }
    }
}
