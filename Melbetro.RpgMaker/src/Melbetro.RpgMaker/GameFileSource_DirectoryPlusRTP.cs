/*
 * Adds an RTP folder as a fallback for files that the game folder and its Game.rgss3a lack. The
 * RTP path is read once, from the RPGVXAce value under the local-machine Enterbrain\RGSS3\RTP
 * registry key, with the WOW6432Node view tried second. If neither key exists or the value is not
 * a string, only the game folder is used. Listing covers the game folder alone.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Melbetro.Extensions;
using RpgMakerPatcher;

namespace Melbetro.RpgMaker
{
    public class GameFileSource_DirectoryPlusRTP : IGameFileSource, System.IDisposable
    {
        private readonly GameFileSource_Directory inner;
        private readonly string rtpPath;

        public GameFileSource_DirectoryPlusRTP(string gameDirectory)
        {
            inner = new GameFileSource_Directory(gameDirectory, true);
            var value = ReadRegistryKey(Registry.LocalMachine, "SOFTWARE", "Enterbrain", "RGSS3", "RTP", "RPGVXAce")
                ?? ReadRegistryKey(Registry.LocalMachine, "SOFTWARE", "WOW6432Node", "Enterbrain", "RGSS3", "RTP", "RPGVXAce");
            rtpPath = value as string;
        }

        public byte[] ReadAllBytes(string filename, bool throwOnFailure)
        {
            // The inner source is asked not to throw, so a miss there falls through to the RTP
            // folder.
            var b = inner.ReadAllBytes(filename, throwOnFailure: false);
            if (b != null)
                return b;

            // The RTP lookup applies the same ToSystemPath conversion as the game folder.
            if (rtpPath != null && File.Exists(Path.Combine(rtpPath, filename.ToSystemPath())))
                return File.ReadAllBytes(Path.Combine(rtpPath, filename.ToSystemPath()));

            if (throwOnFailure)
            {
                if (rtpPath != null)
                    throw new FileNotFoundException("file \"{0}\" does not exist in the game directory or in the RTP".F(filename));
                else
                    throw new FileNotFoundException(filename);
            }

            return null;
        }

        public List<string> EnumerateFiles(string subDirectory, SearchOption searchOptions)
        {
            return inner.EnumerateFiles(subDirectory, searchOptions);
        }

        public void Dispose()
        {
            inner.Dispose();
        }

        /// <summary>
        /// Opens each element of path except the last as a nested subkey and reads the last element
        /// as a value name. Each intermediate key is disposed but baseKey never is, and the method
        /// returns null as soon as a subkey is missing.
        /// </summary>
        private static object ReadRegistryKey(RegistryKey baseKey, params string[] path)
        {
            var r = baseKey;

            for (int i = 0; i < path.Length - 1; i++)
            {
                var parent = r;
                r = r.OpenSubKey(path[i]);
                if (parent != baseKey)
                    parent.Dispose();
                if (r == null)
                    return null;

            }

            using (r)
                return r.GetValue(path.Last());
        }
    }
}
