/*
 * Keeps blobs as files in a Blobs folder under a rooted store directory, each named by the hash of
 * its contents. Adding writes a file only when no file of that name exists yet; reading checks the
 * name length and rehashes the contents before returning them.
 */
using System;
using System.IO;

namespace RpgMakerPatcher {

	public class HashedDataStore_Directory : HashedDataStore {
		private readonly string storeDirectory;
		private readonly String blobsDirectory;

		public HashedDataStore_Directory(string storeDirectory) {
			this.storeDirectory = storeDirectory;
			this.blobsDirectory = Path.Combine(storeDirectory, "Blobs");

			// The directory must be an absolute path.
			if (!Path.IsPathRooted(storeDirectory))
				throw new NotImplementedException("Internal Error #21");

			if (!Directory.Exists(storeDirectory))
				Directory.CreateDirectory(storeDirectory);

			if (!Directory.Exists(blobsDirectory))
				Directory.CreateDirectory(blobsDirectory);
		}

		public string AddBlobToStore(byte[] data) {
			string hash = Hasher.Hash(data);
			string f = Path.Combine(blobsDirectory, hash);
			// A file with the same hash name is taken to hold the same bytes, so duplicate content
			// is written once.
			if (!File.Exists(f))
				File.WriteAllBytes(f, data);
			return hash;
		}

		public byte[] GetBlob(string hash) {
			if (hash.Length != 40)
				throw new NotImplementedException("Invalid hash");

			string f = Path.Combine(blobsDirectory, hash);
			if (!File.Exists(f))
				throw new NotImplementedException("Internal Error #22");
			byte[] res = File.ReadAllBytes(f);
			// Rehashing on every read catches a file whose contents no longer match its name.
			if (Hasher.Hash(res) != hash)
				throw new NotImplementedException("HashedDataStore detected altered file");
			return res;
		}

		/// <summary>
		/// Returns the file size without checking the hash length or the contents.
		/// </summary>
		public long GetBlobLength(string hash) {
			string f = Path.Combine(blobsDirectory, hash);
			if (!File.Exists(f))
				throw new NotImplementedException("Internal Error #22");
			using (FileStream fs = File.OpenRead(f))
				return fs.Length;
		}

	}
}
