// Stand-in for Unity's Application. All data lies under one folder, named by the environment
// variable GAME_DATA_DIR (default: "data" in the current directory); the folders are made on use.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool sQuitting;

		static string Folder(string aPath)
		{
			Directory.CreateDirectory(aPath);
			return aPath;
		}

		static string Data
		{
			get
			{
				string tDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return Path.GetFullPath(string.IsNullOrEmpty(tDir) ? "data" : tDir);
			}
		}

		public static string dataPath { get { return Folder(Path.Combine(Data, "Game_Data")); } }
		public static string streamingAssetsPath { get { return Folder(Path.Combine(dataPath, "StreamingAssets")); } }
		public static string persistentDataPath { get { return Folder(Path.Combine(Data, "persistent")); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// Ends the frame loop after the current frame.
		public static void Quit() { sQuitting = true; }

		// No browser here: the address is only logged.
		public static void OpenURL(string aUrl) { Debug.Log("OpenURL: " + aUrl); }
	}
}
