/*
 * Reports the Steam wrapper's DLC-installed answer to static callers without changing it.
 */
using UnityEngine;

public class CheckDlcWrapper : MonoBehaviour 
{
	public static bool HasDlcInstalled_ST()
	{
		return SteamWrapper.Instance.HasDlcInstalled_ST();
	}
}
