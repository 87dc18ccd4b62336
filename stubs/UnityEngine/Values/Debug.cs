// Stand-in for Unity's Debug: messages go to standard output, warnings and errors to standard
// error. There is no editor to pause and no console window to clear.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object aMessage)			{ Console.Out.WriteLine(aMessage); }
		public static void LogWarning(object aMessage)	{ Console.Error.WriteLine(aMessage); }
		public static void LogError(object aMessage)	{ Console.Error.WriteLine(aMessage); }

		public static void LogFormat(string aFormat, params object[] aArgs)			{ Log(string.Format(aFormat, aArgs)); }
		public static void LogErrorFormat(string aFormat, params object[] aArgs)	{ LogError(string.Format(aFormat, aArgs)); }

		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}
}
