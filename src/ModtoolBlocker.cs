/*
 * Limits the mod tool to Steam accounts whose 64-bit ID appears in a tab-separated text resource.
 * When the check fails at Start, it sets a PlayerPrefs flag and loads the Logo scene.
 */
using UnityEngine;

public class ModtoolBlocker : MonoBehaviour
{
	//-------------------------------------
	// MonoBehaviour
	//-------------------------------------
	void Start()
	{
		if(!CheckIfModtoolAllowed())
		{
			PlayerPrefs.SetInt("modtoolnotallowed",1);
			GeneralManager.Instance.LoadSceneWithLoading("Logo");
		}
	}

	//-------------------------------------
	// Methods
	//-------------------------------------
	public static bool CheckIfModtoolAllowed()
	{
		string steamName=SteamWrapper.Instance.GetSteamPersonaName();
		string steamID64=SteamWrapper.Instance.GetSteamID64_string();
		// An empty name or ID means the Steam user could not be read, and that counts as not
		// allowed.
		if(steamName==string.Empty || steamID64==string.Empty)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR Modtool: Could not get Steam user",true,false);
			return false;
		}
		TextAsset modtoolStrings=Resources.Load("ModtoolSettings/ModtoolAllowed") as TextAsset;
		string modtoolStringsText=modtoolStrings.text;
		// Each line is split on tabs, and only lines with at least two fields are considered. Only
		// the first field is compared with the ID, after newline, carriage return and tab
		// characters are stripped, so a trailing \r from Windows line endings does not block a
		// match.
		string[] lines=modtoolStringsText.Split('\n');
		for(int i=0;i<lines.Length;i++)
		{
			string[] vals=lines[i].Split('\t');
			if(vals.Length>=2)
			{
				vals[0]=vals[0].Replace("\n",string.Empty);vals[0]=vals[0].Replace("\r",string.Empty);vals[0]=vals[0].Replace("\t",string.Empty);
				vals[1]=vals[1].Replace("\n",string.Empty);vals[1]=vals[1].Replace("\r",string.Empty);vals[1]=vals[1].Replace("\t",string.Empty);

				if(steamID64==vals[0])
				{
					return true;
				}
			}
		}
		GeneralManager.Instance.LogToFileOrConsole("ERROR Modtool: Steam user not allowed: "+steamName,false,true);
		return false;
	}
}
