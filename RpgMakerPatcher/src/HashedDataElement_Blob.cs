/*
 * Wraps raw bytes as a store element known only by its content hash; one constructor writes the
 * bytes to the store, the other adopts an existing hash.
 */
using System;

namespace RpgMakerPatcher {

	public class HashedDataElement_Blob : HashedDataElement {

		public string Type {
			get { return "BLOB"; }
		}

		public string Hash { get; private set; }

		public void Visit(HashedDataElementVisitor visitor) {
			visitor.Visit(this);
		}

		public HashedDataElement_Blob(HashedDataStore dataStore, byte[] data) {
			this.Hash = dataStore.AddBlobToStore(data);
		}

		/// <summary>
		/// Only the hash is kept, so nothing is read from the store here and the blob's existence
		/// is not checked.
		/// </summary>
		public HashedDataElement_Blob(string hash) {
			Hash = hash;
		}

	}
}
