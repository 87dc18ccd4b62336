using UnityEngine;
using System.IO;

public static class AppInfo {
	// String identifiers. Please do not use spaces or unusual characters.
	// Change these strings in your synced copy.
	public static string companyName { get { return "TalsaDex"; } }
	public static string longName { get { return "Monster Prom"; } }
	public static string shortName { get { return "MonsterProm"; } }

	private static int _majorVersion;            // XX.
	private static int _minorVersion;            // .XX
	private static string _buildDate;            // Build date
	private static int _buildCount;              // Order of build on that day
	/// <summary>
	/// Loads the build record lazily on first read. The flag is set only after a full load, so a
	/// load that throws is retried on the next read.
	/// </summary>
	public static int majorVersion { get { if (!updatedFromFile) { UpdateFromFile(); } return _majorVersion; } private set { _majorVersion = value; } }
	public static int minorVersion {
		get {
			if (!updatedFromFile) { UpdateFromFile(); }
			return _minorVersion;
		}
		private set { _minorVersion = value; }
	}
	public static string buildDate { get { if (!updatedFromFile) { UpdateFromFile(); } return _buildDate; } private set { _buildDate = value; } }
	public static int buildCount { get { if (!updatedFromFile) { UpdateFromFile(); } return _buildCount; } private set { _buildCount = value; } }

	public static string baseVersion { get { return string.Format("v{0}.{1}",majorVersion,minorVersion); } }
	/// <summary>
	/// Build count is not included: major 1, minor 2, date "000000" gives "v1.2.000000".
	/// </summary>
	public static string fullVersion { get { return string.Format("{0}.{1}", baseVersion, buildDate); } }

	/// <summary>
	/// Runs once, on first access to any AppInfo member.
	/// </summary>
	static AppInfo() {
		// Check configuration
		CheckForDefaults();
	}

	// The app ID of the app
	public static string appleAppId { get { return "";} }

	// The bundle ID of the app: Tells Apple the name of the app
	public static string appleBundleId { get { return "com.talsadex." + shortName; } }

	// Steam Id
	public static string steamAppId { get { return "STEAM_APP_ID"; } }

	private static string currentDateString { get { return string.Format("{0:dd-MM-yy}", System.DateTime.Now); } }


	private static string buildInfoPath {
		get {
			return "";
		}
	}

	public static void IncrementBuildNumber() { }

	public static void IncrementMinorVersion() { }

	public static void IncrementMajorVersion() { }

	private static void UpdateFromFile() {
		if (!File.Exists(buildInfoPath)) {
			// Launching without writing to a build file. Load defaults.
			buildDate = "000000";
			buildCount = 0;
			majorVersion = 0;
			minorVersion = 1;
		} else {
			// Read from build file
			TextAsset infoTextAsset = Resources.Load ("AppInfo/build_info") as TextAsset;
			string infoText = infoTextAsset.text;
			string[] components = infoText.Split(',');
			// The record is comma-separated as date,count,major.minor. Empty or absent fields
			// leave the unset defaults (null, 0).
			if (components.Length >= 2) {
				if (!string.IsNullOrEmpty(components[0])) {
					buildDate = components[0];
				}
				if (!string.IsNullOrEmpty(components[1])) {
					// A non-numeric count throws here uncaught.
					buildCount = int.Parse(components[1]);
				}
			}
			if (components.Length >= 3) {
				if (!string.IsNullOrEmpty(components[2])) {
					// Split version string (e.g., XX.XX)
					string[] versionComponents = components[2].Split('.');
					// A version with no '.' throws on index 1 and is caught. The major part may
					// already be set by then.
					try {
						majorVersion = int.Parse(versionComponents[0]);
						minorVersion = int.Parse(versionComponents[1]);
					} catch {
						Debug.LogWarning("Invalid version number: " + components[2]);
					}
				}
			}
		}
		updatedFromFile = true;
	}

	private static void WriteToInfoFile(string date, int count, int aMajorVersion, int aMinorVersion) {
	}

	private static bool updatedFromFile = false;

	public static void CheckForDefaults() {
		if (longName == "GAMENAME") {
			Debug.LogError("[APPINFO] Defaults Still Set.");
		}
	}


}
