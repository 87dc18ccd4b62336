/*
 * Passes an achievement unlock straight through to the shared Steam wrapper instance.
 */
using UnityEngine;

public class AchievementsWrapper : MonoBehaviour 
{
	public static void SetAchievement(NGameConstants.EAchievement aAchievement)
	{
		SteamWrapper.Instance.SetAchievement(aAchievement);
	}
}
