/*
 * Records an archive as a store element: the inner tree of its entries plus the header values,
 * serialized as colon-separated text and stored as a blob. The second constructor reads that blob
 * back and rebuilds the inner tree from the store.
 */
using System;
using System.Text;

namespace RpgMakerPatcher {
	public class HashedDataElement_Rgss3a : HashedDataElement {
		public HashedDataElement_Tree Inner;
		public readonly uint headerXor;
		public readonly uint[] headerExtra3;

		public string Type {
			get { return "RGSS3A"; }
		}

		public string Hash { get; private set; }

		public void Visit(HashedDataElementVisitor visitor) {
			visitor.Visit(this);
		}

		public HashedDataElement_Rgss3a(HashedDataStore dataStore, HashedDataElement_Tree inner, uint headerXor, uint[] headerExtra3) {
			this.Inner = inner;
			this.headerXor = headerXor;
			this.headerExtra3 = headerExtra3;

			// Example: inner hash H, headerXor 5 and extras 1, 2, 3 store the text "H:5:1:2:3";
			// headerExtra3 must have at least three items.
			this.Hash = dataStore.AddBlobToStore(Encoding.UTF8.GetBytes(
				String.Format("{0}:{1}:{2}:{3}:{4}", inner.Hash, headerXor, headerExtra3[0], headerExtra3[1], headerExtra3[2])
			));
		}

		public HashedDataElement_Rgss3a(HashedDataStore dataStore, string hash) {
			Hash = hash;
			headerExtra3 = new uint[3];

			string data = Encoding.UTF8.GetString(dataStore.GetBlob(hash));

			int idx;
			// Each step takes the text from p up to the next colon, then moves p past that colon.
			int p = 0; // (output data was initial HashedDataElement_Tree hash)
			idx = data.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
			string iHash = data.Substring(p, idx - p); p = idx + 1;

			idx = data.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
			headerXor = uint.Parse(data.Substring(p, idx - p)); p = idx + 1;

			idx = data.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
			headerExtra3[0] = uint.Parse(data.Substring(p, idx - p)); p = idx + 1;

			idx = data.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
			headerExtra3[1] = uint.Parse(data.Substring(p, idx - p)); p = idx + 1;

			// The last field must end the text, so a further colon means the blob has the wrong
			// shape.
			idx = data.IndexOf(':', p); if (idx != -1) throw new NotImplementedException("Internal Error #22");
			headerExtra3[2] = uint.Parse(data.Substring(p)); p = idx + 1;

			// Loading the tree reads its blob and, through it, every nested element from the
			// store.
			Inner = new HashedDataElement_Tree(dataStore, iHash);
		}

	}
}
