/*
 * Compares the build_info text in an asset bundle beside the game data with the build_info in
 * Resources, and returns true only when both load and their trimmed texts are equal.
 */
using UnityEngine;

public class BundleChecker 
{
	private const string AssetBundleRelPath = "globalgamemanagerd";
	
	public static bool CheckBundle()
	{
		AssetBundle bundle		= null;
		
		bool bundled			= false;
		bool match				= false;
		
		// Each stage reached overwrites this marker, so the logged code shows where a failed check
		// stopped.
		string path				= "b00";
		
		if(System.IO.File.Exists(System.IO.Path.Combine(Application.dataPath, AssetBundleRelPath))) 
		{
			bundle				= AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.dataPath, AssetBundleRelPath));
			bundled				= bundle != null;
			path				= "b01";
		}
		
		if (bundled && bundle != null) 
		{
			path				= "b02";
			
			// We find the original.
			TextAsset buildInfo	= bundle.LoadAsset<TextAsset>("build_info");
			if (buildInfo != null)
			{
				path			= "b03";
				try
				{
					TextAsset localInfo	= Resources.Load("AppInfo/build_info") as TextAsset;
					// A missing Resources asset leaves localInfo null, and the catch below turns
					// that into a mismatch.
					match			= (localInfo.text.Trim() == buildInfo.text.Trim());
					path			= "b04";
				}
				catch {
					path			= "b05";
					Debug.Log("build_info missing!");
				}
			}   
		}
		
		if (!match)	{ Debug.Log("BError path: " + path); }
		
		return match;
	}
}
