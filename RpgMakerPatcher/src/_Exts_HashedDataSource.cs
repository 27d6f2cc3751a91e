/*
 * Stores a game directory and reads stored elements back. AddDirectory walks every file under a
 * folder, stores plain files as blobs and unpacks game.rgss3a into a tree of decoded entries, then
 * stores a root tree over all of them and returns its hash. LoadHashedDataElement maps a type tag
 * and hash to the matching element class for tree loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RpgMakerPatcher {
	public static class _Exts_HashedDataSource {

		/// <summary>
		/// The type tags match each class's Type property; an unknown tag throws.
		/// </summary>
		internal static HashedDataElement LoadHashedDataElement(this HashedDataStore dataStore, string type, string hash) {
			switch (type) {
				case "BLOB":
					return new HashedDataElement_Blob(hash);
				case "XORBLOB":
					return new HashedDataElement_XorBlob(dataStore, hash);
				case "TREE":
					return new HashedDataElement_Tree(dataStore, hash);
				case "RGSS3A":
					return new HashedDataElement_Rgss3a(dataStore, hash);
				default:
					throw new NotImplementedException("Internal Error #23");
			}
		}

		public static string AddDirectory(this HashedDataStore dataStore, string path) {
			// Uses a progress callback that does nothing.
			return AddDirectory(dataStore, path, (_1, _2) => { });
		}

		public static string AddDirectory(this HashedDataStore dataStore, string path, Action<int, int> progress) {
			List<Q_Filename> fileList = _PathUtils.GetFiles(path, null, "*", SearchOption.AllDirectories).Select(x => new Q_Filename(x)).ToList();

			int pos = 0;
			Dictionary<Q_Filename, HashedDataElement> fromHashTree = new Dictionary<Q_Filename, HashedDataElement>();
			foreach (Q_Filename file in fileList) {
				// Names must be relative, backslash-separated and free of colons, since a colon
				// separates fields in the tree text.
				if (Path.IsPathRooted(file.OriginalFilename) || file.OriginalFilename.IndexOf('/') != -1 || file.OriginalFilename.IndexOf(':') != -1)
					throw new NotImplementedException("Internal Error #23");

				// Matched in lowercase, so any casing of game.rgss3a is unpacked; each entry's
				// bytes after ProcessFileData are stored as a blob, wrapped with the entry's XOR
				// base.
				if (file.InvariantFilename == "game.rgss3a") {
					using (FileStream fileStream = File.OpenRead(Path.Combine(path, file.OriginalFilename.ToSystemPath()))) {
						Archive arch = new Archive(fileStream);
						Dictionary<Q_Filename, HashedDataElement> rgFromHashTree = new Dictionary<Q_Filename, HashedDataElement>();
						foreach (KeyValuePair<string, Archive.File> archFile in arch.Contents) {
							byte[] filedata = archFile.Value.GetFileData();
							Archive.ProcessFileData(filedata, archFile.Value.XorBase);
							rgFromHashTree.Add(new Q_Filename(archFile.Value.Filename), new HashedDataElement_XorBlob(dataStore, new HashedDataElement_Blob(dataStore, filedata), archFile.Value.XorBase));
						}
						fromHashTree.Add(file, new HashedDataElement_Rgss3a(dataStore, new HashedDataElement_Tree(dataStore, rgFromHashTree), arch.HeaderXorBase, arch.HeaderExtra3));
					}
				} else {
					fromHashTree.Add(file, new HashedDataElement_Blob(dataStore, File.ReadAllBytes(Path.Combine(path, file.OriginalFilename.ToSystemPath()))));
				}
				// Reports the count done and the total after each file, for example 3 of 10.
				progress(++pos, fileList.Count);
			}
			HashedDataElement_Tree res = new HashedDataElement_Tree(dataStore, fromHashTree);
			// The root tree's hash alone identifies the whole directory in the store.
			return res.Hash;
		}

	}
}
