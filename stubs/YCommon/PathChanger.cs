// Replacement of YCommon.PathChanger from the author's shared library (not in the repository):
// written from the editor's calls only.
using System;
using System.IO;

namespace YCommon
{
	public class PathChanger
	{
		/// <summary>path resolved against the folder basePath; an absolute path stays, an empty one gives the folder.</summary>
		public static string Relative2Absolute(string basePath, string path)
		{
			if (string.IsNullOrEmpty(path)) path = ".";
			return Path.GetFullPath(Path.Combine(basePath, path.Replace('\\', Path.DirectorySeparatorChar)));
		}

		/// <summary>path made relative to the folder of the file basePath.</summary>
		public static string Absolute2Relative(string basePath, string path)
		{
			Uri folder = new Uri(Path.GetDirectoryName(Path.GetFullPath(basePath)) + Path.DirectorySeparatorChar);
			string rel = Uri.UnescapeDataString(folder.MakeRelativeUri(new Uri(Path.GetFullPath(path))).ToString());
			return rel.Replace('/', Path.DirectorySeparatorChar);
		}
	}
}
