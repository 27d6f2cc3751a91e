/*
 * Serves game files from a folder. When loadRgss3a is set and Game.rgss3a exists, the archive is
 * searched before the disk. Archive entries are looked up and listed by lowercased name, and their
 * bytes go through Archive.ProcessFileData with the entry's XorBase before they are returned. The
 * archive stream stays open for the life of the object and is closed by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RpgMakerPatcher;

namespace Melbetro.RpgMaker
{
	public class GameFileSource_Directory : IGameFileSource, IDisposable
	{
		private readonly string gameDirectory;
		private readonly Stream rgss3aStream;
		private readonly RpgMakerPatcher.Archive rgss3aContents;

		public GameFileSource_Directory(string gameDirectory, bool loadRgss3a)
		{
			this.gameDirectory = gameDirectory;
			if (loadRgss3a && File.Exists(Path.Combine(gameDirectory, "Game.rgss3a")))
			{
				rgss3aStream = File.OpenRead(Path.Combine(gameDirectory, "Game.rgss3a"));
				rgss3aContents = new RpgMakerPatcher.Archive(rgss3aStream);
			}
		}

		public byte[] ReadAllBytes(string filename, bool throwOnFailure)
		{
			// Names must be relative and separated by backslashes; a '/' anywhere throws.
			if (Path.IsPathRooted(filename))
				throw new NotImplementedException("invalid filename");
			if (filename.IndexOf('/') != -1)
				throw new NotImplementedException("invalid filename");

			if (rgss3aContents != null)
			{
				RpgMakerPatcher.Archive.File archiveInner;
				if (rgss3aContents.Contents.TryGetValue(filename.ToLowerInvariant(), out archiveInner))
				{
					var data = archiveInner.GetFileData();
					RpgMakerPatcher.Archive.ProcessFileData(data, archiveInner.XorBase);
					return data;
				}
			}

			// The disk lookup converts the name with ToSystemPath before combining it with the
			// game folder.
			if (File.Exists(Path.Combine(gameDirectory, filename.ToSystemPath())))
				return File.ReadAllBytes(Path.Combine(gameDirectory, filename.ToSystemPath()));

			// A file found in neither place throws FileNotFoundException, or returns null when
			// throwOnFailure is false.
			if (throwOnFailure)
				throw new FileNotFoundException(filename);
			return null;
		}

		public List<string> EnumerateFiles(string subDirectory, SearchOption searchOptions)
		{
			if (Path.IsPathRooted(subDirectory))
				throw new NotImplementedException("invalid path");

			// The set merges the archive and disk listings, so a name that appears in both with
			// the same spelling is listed once.
			var set = new HashSet<string>();

			if (rgss3aContents != null)
			{
				var realFrom = subDirectory?.ToLowerInvariant() ?? "";
				foreach (var entry in rgss3aContents.Contents.Keys)
				{
					if (entry.IsInDirectory(realFrom, searchOptions))
						set.Add(entry);
				}
			}

			foreach (var file in RpgMakerPatcher._PathUtils.GetFiles(gameDirectory, subDirectory, "*", searchOptions))
			{
				set.Add(file);
			}
			return new List<string>(set);
		}

		public void Dispose()
		{
			rgss3aStream?.Dispose();
		}
	}
}
