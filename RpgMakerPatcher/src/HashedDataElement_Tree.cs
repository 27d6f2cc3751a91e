/*
 * Represents a directory-like mapping from paths to elements, serialized as one text blob whose
 * hash names the tree. Building a tree needs each child already stored so its hash is known;
 * loading one reads the blob and recreates each child through LoadHashedDataElement, recursively
 * for nested trees and archives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RpgMakerPatcher {

	public class HashedDataElement_Tree : HashedDataElement {
		public readonly Dictionary<Q_Filename, HashedDataElement> contents;

		public string Type {
			get { return "TREE"; }
		}

		public string Hash { get; private set; }

		public void Visit(HashedDataElementVisitor visitor) {
			visitor.Visit(this);
		}

		public HashedDataElement_Tree(HashedDataStore dataStore, Dictionary<Q_Filename, HashedDataElement> contents) {
			this.contents = contents;
			// Sorting by name, ignoring case, makes the text, and so the hash, the same whatever
			// order the dictionary holds its entries.
			List<KeyValuePair<Q_Filename, HashedDataElement>> l = contents.OrderBy(x => x.Key.OriginalFilename, StringComparer.OrdinalIgnoreCase).ToList();

			// Serialize form:
			// TYPE:hash:path:TYPE:hash:path:
			StringBuilder bd = new StringBuilder();
			foreach (KeyValuePair<Q_Filename, HashedDataElement> kvp in l) {
				bd.Append(kvp.Value.Type);
				bd.Append(':');
				// Every child hash must be exactly 40 characters; the parser splits only on
				// colons, so paths must not contain one.
				if (kvp.Value.Hash.Length != 40)
					throw new NotImplementedException("invalid hash");
				bd.Append(kvp.Value.Hash);
				bd.Append(':');
				bd.Append(kvp.Key.OriginalFilename);
				bd.Append(':');
			}
			string ser = bd.ToString();
			byte[] serD = Encoding.UTF8.GetBytes(ser);

			this.Hash = dataStore.AddBlobToStore(serD);
		}

		public HashedDataElement_Tree(HashedDataStore dataStore, string treeHash) {
			this.Hash = treeHash;
			this.contents = new Dictionary<Q_Filename, HashedDataElement>();
			string ser = Encoding.UTF8.GetString(dataStore.GetBlob(treeHash));

			int p = 0;
			// Each entry ends with a colon, so a well-formed text is used up exactly; an empty
			// tree is stored as empty text.
			while (p != ser.Length) {
				int idx;
				idx = ser.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
				string type = ser.Substring(p, idx - p); p = idx + 1;
				idx = ser.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
				string cHash = ser.Substring(p, idx - p); p = idx + 1;
				idx = ser.IndexOf(':', p); if (idx == -1) throw new NotImplementedException("Internal Error #22");
				string path = ser.Substring(p, idx - p); p = idx + 1;

				// Dictionary.Add throws if the text repeats a path.
				contents.Add(new Q_Filename(path), dataStore.LoadHashedDataElement(type, cHash));
			}
		}

	}
}
