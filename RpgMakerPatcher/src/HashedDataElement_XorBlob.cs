/*
 * Pairs a stored blob with the XOR base it was decoded with, stored as the text "blobhash:xorbase"
 * in its own blob.
 */
using System;
using System.Text;

namespace RpgMakerPatcher {
	public class HashedDataElement_XorBlob : HashedDataElement {
		public readonly HashedDataElement_Blob Inner;
		public readonly uint XorBase;

		public string Type {
			get { return "XORBLOB"; }
		}

		public string Hash { get; private set; }

		public void Visit(HashedDataElementVisitor visitor) {
			visitor.Visit(this);
		}

		public HashedDataElement_XorBlob(HashedDataStore dataStore, HashedDataElement_Blob inner, uint xorBase) {
			this.Inner = inner;
			this.XorBase = xorBase;
			this.Hash = dataStore.AddBlobToStore(Encoding.UTF8.GetBytes(String.Format("{0}:{1}", inner.Hash, xorBase)));
		}

		public HashedDataElement_XorBlob(HashedDataStore dataStore, string hash) {
			Hash = hash;

			string data = Encoding.UTF8.GetString(dataStore.GetBlob(hash));

			int idx = data.IndexOf(':');
			// The text must hold exactly one colon, splitting the blob hash from the number.
			if (idx == -1 || idx != data.LastIndexOf(':'))
				throw new NotImplementedException("Internal Error #24");

			// The inner blob is rebuilt from its hash alone, without reading its bytes.
			Inner = new HashedDataElement_Blob(data.Substring(0, idx));
			XorBase = uint.Parse(data.Substring(idx + 1));
		}

	}

}
