// Stand-in for the standalone file dialog library: no dialog opens. The files the user would pick
// come from the setting SFB_OPEN_PATHS (paths joined by the system's path separator); without it
// nothing is picked. As in the dialog, only existing files that match a filter can be picked.
using System;
using System.IO;
using System.Linq;

namespace SFB
{
	public struct ExtensionFilter
	{
		public string[] Extensions;

		public ExtensionFilter(string aName, params string[] aExtensions)
		{
			Extensions = aExtensions;
		}
	}

	public static class StandaloneFileBrowser
	{
		public static string[] OpenFilePanel(string aTitle, string aDirectory, ExtensionFilter[] aExtensions, bool aMultiselect)
		{
			string[] tPaths = (Environment.GetEnvironmentVariable("SFB_OPEN_PATHS") ?? "").Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries)
				.Where(x => File.Exists(x) && aExtensions.Any(f => f.Extensions.Any(e => string.Equals("." + e, Path.GetExtension(x), StringComparison.OrdinalIgnoreCase))))
				.ToArray();
			return aMultiselect ? tPaths : tPaths.Take(1).ToArray();
		}
	}
}
