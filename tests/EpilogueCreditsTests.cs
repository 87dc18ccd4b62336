/*
 * Drives the end of a run in two steps. The first test sets two players' money, their ending NPCs
 * and the success order, then runs the results page and SetGameEndingVars. It checks the thanks
 * image stored in PlayerPrefs, an achievement and the chosen credits scene. The second test loads
 * a credits scene, stores the image key and runs 6600 frames. By then the achievement is set, the
 * image is shown, the key is gone and the game is in LoadingScene with Logo to load next.
 */
using System.Collections.Generic;
using NGameConstants;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A17: the results page's hand-off to the credits; A18: the credits, up to the main menu.
public class EpilogueCreditsTests
{
	// The managers on an inactive holder, and Steam for the achievements.
	static GameObject NewManagers(string aScene)
	{
		// The scene is loaded and a frame run so it is active. The managers are then added to an
		// inactive holder, so Unity calls none of their Awake methods yet.
		TestSupport.NewEngine();
		SceneManager.LoadScene(aScene);
		EngineLoop.RunFrame();
		new GameObject("Steam").AddComponent<SteamWrapper>();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance	= tHolder.AddComponent<GeneralManager>();
		FaderManager.Instance	= tHolder.AddComponent<FaderManager>();
		EventManager.Instance	= tHolder.AddComponent<EventManager>();
		GeneralManager.Instance.ClearOnlineInfo();
		return tHolder;
	}

	[Fact]
	public void ResultsPickTheThanksImageAndTheCreditsScene()
	{
		GameObject tHolder = NewManagers("InGame_School");
		StatsManager.Instance	= tHolder.AddComponent<StatsManager>();
		GameManager tGame = GameManager.Instance = tHolder.AddComponent<GameManager>();
		MapNavigation.Instance	= tHolder.AddComponent<MapNavigation>();
		tGame.ActivePlayers		= new List<EPlayerColor> { EPlayerColor.Blue, EPlayerColor.Red };
		TestSupport.Set(StatsManager.Instance, "mStatsDictionary_Blue", new Dictionary<EStat, int> { { EStat.Money, 25 } });
		TestSupport.Set(StatsManager.Instance, "mStatsDictionary_Red", new Dictionary<EStat, int> { { EStat.Money, 3 } });
		TestSupport.Set(tGame, "mPlayersWithSuccesOrSecretEnding", new List<EPlayerColor> { EPlayerColor.Red, EPlayerColor.Blue });
		TestSupport.Set(tGame, "mPlayersEndingNpcChosen", new Dictionary<EPlayerColor, string> { { EPlayerColor.Red, "Polly" }, { EPlayerColor.Blue, "Vera" } });
		TestSupport.Set(tGame, "mPlayersEventsPlayed_Event", new List<int>());
		// Achievements are cleared so that the one checked below can only come from this results
		// page.
		SteamWrapper.Instance.ResetAllAchievementsAndStats();

		MapNavigation.Instance.StartResultsPage();
		GeneralManager.Instance.SetGameEndingVars();

		// Blue won Vera, a friend of Blue's own: that picture comes first.
		Assert.Equal("blue_vera", PlayerPrefs.GetString("ThanksForPlayingImage"));
		Assert.Contains("blue_vera", GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen);
		Steamworks.SteamUserStats.GetAchievement("TIGER_MILLIONAIRE", out bool tRich);
		Assert.True(tRich);
		Assert.True(GeneralManager.Instance.GameEnding);
		Assert.Equal("Credits", GeneralManager.Instance.GetCorrectCreditsScene());
	}

	[Fact]
	public void CreditsShowTheThanksImageAndReturnToTheMainMenu()
	{
		InputManager.Instance = NewManagers("Credits_PrankMasterz").AddComponent<InputManager>();
		EventManager.Instance.EventsToUseRuntime	= new EventManager.CEventFlow[0];
		EventManager.Instance.LastVanillaEvent		= -1;
		TestSupport.Link(EventManager.Instance, "EventContainer");
		PlayerPrefs.SetString("ThanksForPlayingImage", "blue_vera");
		SteamWrapper.Instance.ResetAllAchievementsAndStats();
		GameObject tCreditsGo = new GameObject("Credits");
		tCreditsGo.SetActive(false);
		CreditsManager tCredits = tCreditsGo.AddComponent<CreditsManager>();
		TestSupport.Link(tCredits, "ThanksForPlayingContainer", "LogoSmallSprite", "LogoBigSprite", "ThanksForPlayingSprite", "myAnimator");
		tCreditsGo.SetActive(true);

		// 60 × 110 = 6600 frames, the run the credits need to finish and hand over to the loading
		// scene.
		EngineLoop.Run(60 * 110);

		Steamworks.SteamUserStats.GetAchievement("PRANK_MASTERZ", out bool tPranked);
		Assert.True(tPranked);
		Assert.Equal("blue_vera", tCredits.ThanksForPlayingSprite.sprite2D.name);
		Assert.True(tCredits.LogoSmallSprite.activeSelf);
		// The credits delete the stored image key once they have used it.
		Assert.False(PlayerPrefs.HasKey("ThanksForPlayingImage"));
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Equal("Logo", LoadingSceneManager.SceneToLoad);
	}
}
