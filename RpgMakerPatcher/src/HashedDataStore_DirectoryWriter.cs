/*
 * Recreates a folder from a tree stored in a HashedDataStore. Each top-level entry becomes a file
 * under the target folder. An ordinary entry is written straight from its blob. An archive entry
 * is rebuilt with Archive.WriteArchive from its inner files' blobs, XOR keys and header values.
 * Progress is reported after each entry.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RpgMakerPatcher {

	/// <summary>
	/// Writes the files of a tree from a store into a folder.
	/// </summary>
	public class HashedDataStore_DirectoryWriter {
		private readonly HashedDataStore dataStore;
		private readonly string directory;

		public HashedDataStore_DirectoryWriter(HashedDataStore dataStore, string directory) {
			this.dataStore = dataStore;
			this.directory = directory;
		}

		public void WriteTree(HashedDataElement_Tree tree, Action<int, int> progress) {
			int pos = 0;
			foreach (KeyValuePair<Q_Filename, HashedDataElement> kvp in tree.contents) {
				string path = Path.Combine(directory, kvp.Key.OriginalFilename.ToSystemPath());
				string parent = Path.GetDirectoryName(path);
				// Parent folders are created as needed, because an entry's path can include
				// subfolders.
				if (!Directory.Exists(parent))
					Directory.CreateDirectory(parent);

				HashedDataElement_Rgss3a rgss3a = kvp.Value as HashedDataElement_Rgss3a;
				if (rgss3a != null) {
					List<Archive.WriteArchive_File> files = new List<Archive.WriteArchive_File>();
					foreach (KeyValuePair<Q_Filename, HashedDataElement> file in rgss3a.Inner.contents) {
						// The cast requires every entry inside an archive to be an XOR blob; any
						// other element kind throws InvalidCastException.
						HashedDataElement_XorBlob xorBlob = (HashedDataElement_XorBlob)file.Value;
						files.Add(new Archive.WriteArchive_File {
							Filename = file.Key.OriginalFilename,
							Key = xorBlob.XorBase,
							FileData = new StreamDataSource(new MemoryStream(dataStore.GetBlob(xorBlob.Inner.Hash)))
						});
					}
					using (FileStream fileStream = File.Create(path))
						Archive.WriteArchive(fileStream, rgss3a.headerXor, rgss3a.headerExtra3, files);
				} else {
					File.WriteAllBytes(path, dataStore.GetBlob(kvp.Value.Hash));
				}
				// Reports (done, total), so the last call has done equal to total. PatchForm
				// treats a full progress bar as success.
				progress(++pos, tree.contents.Count);
			}
		}

	}
}
