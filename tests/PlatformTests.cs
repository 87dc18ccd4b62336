/*
 * Checks the Steam-backed platform services: the save-file prefix, the DLC gate and achievement
 * storage. Each test resets the engine and builds a SteamWrapper through NewSteamWrapper before it
 * checks one service.
 */
using System;
using NGameConstants;
using Steamworks;
using UnityEngine;
using Xunit;

// A26: platform services: the Steam user's save prefix, the DLC check, achievements.
public class PlatformTests
{
	static SteamWrapper NewSteamWrapper()
	{
		SteamWrapper tSteam = new GameObject("SteamWrapper").AddComponent<SteamWrapper>();
		// One frame lets the new component wake before callers use it.
		EngineLoop.RunFrame();
		return tSteam;
	}

	[Fact]
	public void SaveFilesArePrefixedWithTheSignedInUsersId()
	{
		TestSupport.NewEngine();
		// The previous value is kept so the finally block can put it back, and later tests do not
		// see this id.
		string tOld = Environment.GetEnvironmentVariable("STEAM_USER_ID");
		Environment.SetEnvironmentVariable("STEAM_USER_ID", "76561198000000042");
		try
		{
			NewSteamWrapper();
			Assert.Equal("76561198000000042_", SaveDataManager.GetFilePrefix());
		}
		finally
		{
			Environment.SetEnvironmentVariable("STEAM_USER_ID", tOld);
		}
	}

	// Owning the DLC on Steam is not enough: the game's own bundle must match its build info.
	[Fact]
	public void DlcStaysLockedWithoutTheGamesBundleEvenWhenOwned()
	{
		TestSupport.NewEngine();
		NewSteamWrapper();
		// AppId 0 is marked installed on the Steam side only, so the assertion tests the bundle
		// check alone. The finally block unmarks it so later tests start unowned.
		SteamApps.SetDlcInstalled(new AppId_t(0), true);
		try
		{
			Assert.False(CheckDlcWrapper.HasDlcInstalled_ST());
		}
		finally
		{
			SteamApps.SetDlcInstalled(new AppId_t(0), false);
		}
	}

	[Fact]
	public void AnAchievementSetInGameIsStoredAndReadBackOnTheNextLaunch()
	{
		TestSupport.NewEngine();
		// Clearing achievements first stops a HANDS_UP left over from another test from passing
		// this one.
		NewSteamWrapper().ResetAllAchievementsAndStats();

		AchievementsWrapper.SetAchievement(EAchievement.HANDS_UP);
		EngineLoop.RunFrame();

		// A second NewEngine acts as a relaunch, so HANDS_UP must come back from storage, while
		// ULTIMATE_LORE, never set, must stay false.
		TestSupport.NewEngine();
		SteamWrapper tNext = NewSteamWrapper();
		EngineLoop.RunFrame();
		Assert.True(tNext.GetAchievement(EAchievement.HANDS_UP));
		Assert.False(tNext.GetAchievement(EAchievement.ULTIMATE_LORE));
	}
}
