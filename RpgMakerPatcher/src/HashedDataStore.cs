namespace RpgMakerPatcher {
	/// <summary>
	/// A content-addressed store: each blob is kept under the hash of its bytes.
	/// </summary>
	public interface HashedDataStore {
		/// <summary>
		/// Returns the hash under which GetBlob later returns these bytes.
		/// </summary>
		string AddBlobToStore(byte[] data);
		byte[] GetBlob(string hash);
	}
}
