/*
 * Lists files under a folder as names relative to a base directory in backslash-separated form,
 * and converts such names back to the system separator.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RpgMakerPatcher {
	/// <summary>
	/// Path utilities
	/// </summary>
	public static class _PathUtils {

		/// <summary>
		/// Lazy: nothing is read until the result is enumerated, and a missing folder yields no
		/// names.
		/// </summary>
		public static IEnumerable<string> GetFiles(string baseDirectory, string subDirectory, string pattern, SearchOption searchOption) {
			string dir = baseDirectory;
			if (!string.IsNullOrEmpty(subDirectory))
				dir = Path.Combine(baseDirectory, subDirectory.ToSystemPath());
			if (Directory.Exists(dir)) {
				foreach (string v in Directory.GetFiles(dir, pattern, searchOption))
					yield return v.TrimBaseDirectory(baseDirectory).Replace(Path.DirectorySeparatorChar, '\\');
			}
		}

		public static string TrimBaseDirectory(this string filename, string baseDirectory) {
			// The name must start with the base text; for base "C:\g", "C:\g\Data\a.txt" becomes
			// "Data\a.txt" once the leading separators are stripped.
			if (!filename.StartsWith(baseDirectory))
				throw new NotImplementedException("Internal Error #12");

			filename = filename.Substring(baseDirectory.Length);
			while (filename.StartsWith("\\") || filename.StartsWith("/"))
				filename = filename.Substring(1);

			return filename;
		}

		/// <summary>
		/// A relative name in the code's form (\-separated) in the file system's form.
		/// </summary>
		public static string ToSystemPath(this string relativeName) {
			return relativeName.Replace('\\', Path.DirectorySeparatorChar);
		}

	}
}
