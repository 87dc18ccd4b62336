// Stand-in for Unity's Resources and AssetBundle. A prefab path gives what the host registered
// (EngineLoop.RegisterPrefab); a text asset is read from <path>.txt in the Resources folder beside
// the running program; the art is not shipped, so art types give a blank placeholder of that type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject>	sPrefabs	= new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Object>		sLoaded		= new Dictionary<string, Object>();

		static string Folder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

		public static Object Load(string aPath) { return Load(aPath, typeof(Object)); }
		public static T Load<T>(string aPath) where T : Object { return (T)Load(aPath, typeof(T)); }

		public static Object Load(string aPath, Type aType)
		{
			if (sPrefabs.TryGetValue(aPath, out GameObject tPrefab) && tPrefab)
			{
				return aType.IsInstanceOfType(tPrefab) ? tPrefab : tPrefab.mComponents.Find(aType.IsInstanceOfType);
			}
			string tKey = aType.FullName + ":" + aPath;
			if (!sLoaded.TryGetValue(tKey, out Object tAsset))
			{
				if (aType.IsAssignableFrom(typeof(TextAsset)))
				{
					string tFile = Path.Combine(Folder, aPath + ".txt");
					if (File.Exists(tFile))
					{
						tAsset = new TextAsset(File.ReadAllText(tFile));
					}
				}
				else if (!typeof(GameObject).IsAssignableFrom(aType) && !typeof(Component).IsAssignableFrom(aType))
				{
					tAsset = Placeholder(aType);
				}
				if (tAsset != null)
				{
					tAsset.mName	= Path.GetFileName(aPath);
					sLoaded[tKey]	= tAsset;
				}
			}
			return tAsset;
		}

		internal static Object Placeholder(Type aType)
		{
			try
			{
				return (Object)Activator.CreateInstance(aType, true);
			}
			catch (MissingMethodException)
			{
				return ((Object)FormatterServices.GetUninitializedObject(aType)).ShallowCopy();
			}
		}

		// Everything loadable directly in a folder: registered prefabs, and files by their name.
		public static T[] LoadAll<T>(string aFolder) where T : Object
		{
			List<string> tPaths = new List<string>();
			foreach (string tPath in sPrefabs.Keys)
			{
				if (Path.GetDirectoryName(tPath).Replace('\\', '/') == aFolder)
				{
					tPaths.Add(tPath);
				}
			}
			if (Directory.Exists(Path.Combine(Folder, aFolder)))
			{
				foreach (string tFile in Directory.GetFiles(Path.Combine(Folder, aFolder)))
				{
					tPaths.Add(aFolder + "/" + Path.GetFileNameWithoutExtension(tFile));
				}
			}
			List<T> tList = new List<T>();
			foreach (string tPath in tPaths)
			{
				if (Load(tPath, typeof(T)) is T tAsset && !tList.Contains(tAsset))
				{
					tList.Add(tAsset);
				}
			}
			return tList.ToArray();
		}

		// Also inactive objects, prefabs and their parts.
		public static Object[] FindObjectsOfTypeAll(Type aType) { return EngineLoop.Collect(aType, true); }
	}

	// A bundle file cannot be read here: a bundle that exists yields placeholders for art and no text.
	// As in Unity, a file loaded as a bundle cannot be loaded again until that bundle is unloaded.
	public class AssetBundle : Object
	{
		internal static readonly HashSet<string> sOpen = new HashSet<string>();
		string mPath;

		public static AssetBundle LoadFromFile(string aPath)
		{
			if (!File.Exists(aPath)) { return null; }
			if (!sOpen.Add(Path.GetFullPath(aPath)))
			{
				Debug.LogError("The AssetBundle '" + aPath + "' can't be loaded because it is already loaded.");
				return null;
			}
			return new AssetBundle { mName = Path.GetFileName(aPath), mPath = Path.GetFullPath(aPath) };
		}

		public Object LoadAsset(string aName, Type aType)
		{
			if (typeof(TextAsset).IsAssignableFrom(aType) || typeof(GameObject).IsAssignableFrom(aType) || typeof(Component).IsAssignableFrom(aType))
			{
				return null;
			}
			Object tBlank	= Resources.Placeholder(aType);
			tBlank.mName	= aName;
			return tBlank;
		}

		public T LoadAsset<T>(string aName) where T : Object { return (T)LoadAsset(aName, typeof(T)); }

		public void Unload(bool aUnloadAllLoadedObjects) { sOpen.Remove(mPath); }
	}
}
