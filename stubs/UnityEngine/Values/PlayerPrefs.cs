// Stand-in for Unity's PlayerPrefs: ints and strings by key, kept in the file PlayerPrefs.txt in
// the data folder (the parent of Application.persistentDataPath). The file is read on first use
// and written again on each change, one entry a line: type letter, key and value, tab separated,
// with backslash, tab and line breaks escaped.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> mEntries;
		private static string mPath;

		private static Dictionary<string, object> Entries
		{
			get
			{
				// Unity keeps prefs per company and product in platform storage. Here the place
				// follows Application.persistentDataPath instead, and the cached entries are
				// dropped and read again whenever that path changes.
				string tPath = Path.Combine(Path.GetFullPath(Path.Combine(Application.persistentDataPath, "..")), "PlayerPrefs.txt");
				if (mEntries == null || tPath != mPath)
				{
					mPath = tPath;
					mEntries = new Dictionary<string, object>();
					if (File.Exists(tPath))
					{
						foreach (string tLine in File.ReadAllLines(tPath))
						{
							string[] tParts = tLine.Split('\t');
							if (tParts.Length == 3)
							{
								string tValue = Unescape(tParts[2]);
								mEntries[Unescape(tParts[1])] = tParts[0] == "i" ? (object)int.Parse(tValue) : tValue;
							}
						}
					}
				}
				return mEntries;
			}
		}

		public static int GetInt(string aKey, int aDefault = 0)
		{
			object tValue;
			return Entries.TryGetValue(aKey, out tValue) && tValue is int ? (int)tValue : aDefault;
		}

		public static string GetString(string aKey, string aDefault = "")
		{
			object tValue;
			return Entries.TryGetValue(aKey, out tValue) && tValue is string ? (string)tValue : aDefault;
		}

		public static bool HasKey(string aKey)				{ return Entries.ContainsKey(aKey); }
		public static void SetInt(string aKey, int aValue)			{ Set(aKey, aValue); }
		public static void SetString(string aKey, string aValue)	{ Set(aKey, aValue ?? ""); }

		public static void DeleteKey(string aKey)
		{
			if (Entries.Remove(aKey))
			{
				Write();
			}
		}

		public static void DeleteAll()
		{
			Entries.Clear();
			Write();
		}

		private static void Set(string aKey, object aValue)
		{
			Entries[aKey] = aValue;
			Write();
		}

		private static void Write()
		{
			StringBuilder tText = new StringBuilder();
			foreach (KeyValuePair<string, object> tEntry in mEntries)
			{
				tText.Append(tEntry.Value is int ? "i\t" : "s\t").Append(Escape(tEntry.Key)).Append('\t').Append(Escape(tEntry.Value.ToString())).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(mPath));
			File.WriteAllText(mPath, tText.ToString());
		}

		private static string Escape(string aText)
		{
			return aText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string aText)
		{
			StringBuilder tText = new StringBuilder();
			for (int i = 0; i < aText.Length; i++)
			{
				char tC = aText[i];
				if (tC == '\\' && i + 1 < aText.Length)
				{
					tC = aText[++i];
					tC = tC == 't' ? '\t' : tC == 'n' ? '\n' : tC == 'r' ? '\r' : tC;
				}
				tText.Append(tC);
			}
			return tText.ToString();
		}
	}
}
