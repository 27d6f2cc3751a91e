using System;
using System.Collections.Generic;
using System.IO;

namespace RpgMakerPatcher {
	/// <summary>
	/// Path utilities
	/// </summary>
	public static class _PathUtils {

		public static IEnumerable<string> GetFiles(string baseDirectory, string subDirectory, string pattern, SearchOption searchOption) {
			string dir = baseDirectory;
			if (!string.IsNullOrEmpty(subDirectory))
				dir = Path.Combine(baseDirectory, subDirectory);
			if (Directory.Exists(dir)) {
				foreach (string v in Directory.GetFiles(dir, pattern, searchOption))
					yield return v.TrimBaseDirectory(baseDirectory);
			}
		}

		public static string TrimBaseDirectory(this string filename, string baseDirectory) {
			if (!filename.StartsWith(baseDirectory))
				throw new NotImplementedException("Internal Error #12");

			filename = filename.Substring(baseDirectory.Length);
			while (filename.StartsWith("\\") || filename.StartsWith("/"))
				filename = filename.Substring(1);

			return filename;
		}

	}
}
