// Stand-in for the Steam client API's user, friends, apps, utils and user stats interfaces: one
// signed-in user whose id and name come from the settings STEAM_USER_ID and STEAM_PERSONA_NAME,
// achievements kept in memory, and no DLC owned unless a test says so.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			ulong tId;
			return new CSteamID(ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out tId) ? tId : 76561190000000001UL);
		}
	}

	public static class SteamUtils
	{
		// An app id used only on this machine.
		internal const uint kAppId = 100;

		public static AppId_t GetAppID() { return new AppId_t(kAppId); }
	}

	public static class SteamApps
	{
		// Only a test's own call adds to it.
		static HashSet<uint> mOwnedDlc = new HashSet<uint>();

		internal static void SetDlcInstalled(AppId_t aDlc, bool aOwned)
		{
			if (aOwned)
				mOwnedDlc.Add(aDlc.m_AppId);
			else
				mOwnedDlc.Remove(aDlc.m_AppId);
		}

		public static bool BIsDlcInstalled(AppId_t aDlc) { return mOwnedDlc.Contains(aDlc.m_AppId); }

		public static string GetCurrentGameLanguage()
		{
			return Environment.GetEnvironmentVariable("STEAM_LANGUAGE") ?? "english";
		}
	}

	public static class SteamFriends
	{
		internal static Dictionary<string, string> mRichPresence = new Dictionary<string, string>();

		public static string GetPersonaName()
		{
			return Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME") ?? "Player";
		}

		public static bool SetRichPresence(string aKey, string aValue)
		{
			mRichPresence[aKey] = aValue;
			return true;
		}

		public static void ClearRichPresence() { mRichPresence.Clear(); }

		// There is no overlay: what it would show is logged.
		public static void ActivateGameOverlayToWebPage(string aUrl)
		{
			UnityEngine.Debug.Log("[Steam overlay] web page: " + aUrl);
		}

		public static void ActivateGameOverlayInviteDialog(CSteamID aLobby)
		{
			UnityEngine.Debug.Log("[Steam overlay] invite dialog: " + aLobby);
		}
	}

	public static class SteamUserStats
	{
		static HashSet<string> mAchieved = new HashSet<string>();
		// Set since the last StoreStats.
		static List<string> mToStore = new List<string>();

		static ulong GameId() { return (ulong)new CGameID(SteamUtils.GetAppID()); }

		public static bool RequestCurrentStats()
		{
			SteamAPI.Raise(new UserStatsReceived_t { m_nGameID = GameId(), m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool SetAchievement(string aName)
		{
			if (mAchieved.Add(aName))
				mToStore.Add(aName);
			return true;
		}

		public static bool GetAchievement(string aName, out bool aAchieved)
		{
			aAchieved = mAchieved.Contains(aName);
			return true;
		}

		public static bool StoreStats()
		{
			foreach (string tName in mToStore)
				SteamAPI.Raise(new UserAchievementStored_t { m_nGameID = GameId(), m_rgchAchievementName = tName });
			mToStore.Clear();
			SteamAPI.Raise(new UserStatsStored_t { m_nGameID = GameId(), m_eResult = EResult.k_EResultOK });
			return true;
		}

		// The game keeps no stats of its own here, so only achievements are cleared.
		public static bool ResetAllStats(bool aAchievementsToo)
		{
			if (aAchievementsToo)
			{
				mAchieved.Clear();
				mToStore.Clear();
			}
			return true;
		}
	}
}
