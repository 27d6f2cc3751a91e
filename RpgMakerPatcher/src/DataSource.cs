/*
 * Provides the length and the full bytes of some data.
 */
namespace RpgMakerPatcher {
	public interface DataSource {
		int Length { get; }
		byte[] GetData();
	}
}
