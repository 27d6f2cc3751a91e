/*
 * Elements of a hashed tree expose a type and a hash, and Visit dispatches to a visitor with one
 * method per element kind.
 */
namespace RpgMakerPatcher {
	public interface HashedDataElement {
		string Type { get; }
		string Hash { get; }
		void Visit(HashedDataElementVisitor visitor);
	}

	public interface HashedDataElementVisitor {
		void Visit(HashedDataElement_Blob blob);
		void Visit(HashedDataElement_XorBlob blob);
		void Visit(HashedDataElement_Tree tree);
		void Visit(HashedDataElement_Rgss3a rgss3a);
	}
}
