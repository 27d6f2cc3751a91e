/*
 * Stores blobs in a new, uniquely named folder under the system temp path. Close deletes that
 * folder and everything in it, which is why MakePatch calls it in a finally block.
 */
using System;
using System.IO;

namespace RpgMakerPatcher {

	/// <summary>
	/// A HashedDataStore_Directory in a new temporary folder, removed by Close.
	/// </summary>
	public class HashedDataStore_TempFile : HashedDataStore_Directory {
		private readonly string tempDirectory;

		public HashedDataStore_TempFile() : this(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))) {
		}

		private HashedDataStore_TempFile(string tempDirectory) : base(tempDirectory) {
			this.tempDirectory = tempDirectory;
		}

		public bool ContainsBlob(string hash) {
			return File.Exists(Path.Combine(tempDirectory, "Blobs", hash));
		}

		public void Close() {
			if (Directory.Exists(tempDirectory))
				Directory.Delete(tempDirectory, true);
		}

	}
}
