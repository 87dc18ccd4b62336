using System.Collections.Generic;
using NGameConstants;
using UnityEngine;
using Xunit;

// A9, A10, A11: the school game takes over the players, love points and stats that the setup and
// the pop quiz left; a location gives its standard event; an event's text changes the stats.
public class GameLoopTests
{
	static GameManager School()
	{
		PlayerStage.Managers();
		GameManager tGame = GameManager.Instance = PlayerStage.Make<GameManager>(null, false);
		TestSupport.Set(tGame, "mPlayersInterestPoints", new Dictionary<EPlayerColor, Dictionary<string, int>>());
		StatsManager.Instance = PlayerStage.Make<StatsManager>(s =>
		{
			PlayerStage.Fill(s);
			foreach (string tColor in new[] { "Blue", "Green", "Red", "Yellow" })
			{
				TestSupport.Get<StatBoxManager>(s, "StatsPanel_" + tColor + "_StatBox").gameObject.AddComponent<TweenPosition>();
			}
		});
		return tGame;
	}

	[Fact]
	public void TheSchoolTakesThePlayersLovePointsAndStatsLeftBeforeIt()
	{
		GameManager tGame = School();
		PlayerPrefs.SetInt("Players", 2);
		PlayerPrefs.SetString("Player1", "Red");
		PlayerPrefs.SetString("Player2", "Blue");
		PlayerPrefs.SetString("Red_Name", "Ruby");
		PlayerPrefs.SetString("Red_Pronoun", "They");
		PlayerPrefs.SetInt("Red_LoveInt_VERA", 3);
		PlayerPrefs.SetInt("RedSmarts", 9);

		Assert.True((bool)TestSupport.Call(tGame, "TryGetPersistentSavedPrefs"));
		TestSupport.Call(tGame, "InitializeInterestPoints");
		StatsManager.Instance.InitStats(tGame.ActivePlayers);

		Assert.Equal(new[] { EPlayerColor.Red, EPlayerColor.Blue }, tGame.ActivePlayers.ToArray());
		Assert.Equal("Ruby", tGame.PlayerNames[EPlayerColor.Red]);
		Assert.Equal("THEY", tGame.PlayerPronouns[EPlayerColor.Red]);
		Assert.Equal("HE", tGame.PlayerPronouns[EPlayerColor.Green]);
		Dictionary<EPlayerColor, Dictionary<string, int>> tLove = TestSupport.Get<Dictionary<EPlayerColor, Dictionary<string, int>>>(tGame, "mPlayersInterestPoints");
		Assert.Equal(3, tLove[EPlayerColor.Red]["VERA"]);
		Assert.Empty(tLove[EPlayerColor.Blue]);
		Assert.Equal(9, StatsManager.Instance.GetStatInt(EPlayerColor.Red, EStat.Smarts));
		Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));

		// A player whose colour is unknown stops the take-over.
		PlayerPrefs.SetString("Player2", "Purple");
		Assert.False((bool)TestSupport.Call(tGame, "TryGetPersistentSavedPrefs"));
	}

	[Fact]
	public void ALocationGivesItsStandardEventAndEventTextChangesTheStats()
	{
		GameManager tGame = School();
		tGame.ActivePlayers = new List<EPlayerColor> { EPlayerColor.Blue };
		StatsManager.Instance.InitStats(tGame.ActivePlayers);
		EventManager tEvents = PlayerStage.Make<EventManager>(e =>
		{
			e.Events = new[] { new EventManager.CEventFlow { EventName = "0000__Study" } };
			PlayerStage.Fill(e);
			PlayerStage.Child<UI2DSprite>("heart", e.StatFeedbackSprite.transform);
			PlayerStage.Child<UI2DSprite>("heartbreak", e.StatFeedbackSprite.transform);
			e.EventTextLabel.gameObject.AddComponent<TypewriterEffect>();
		});
		tEvents.Standard_Class_Blue = new[] { 3, 4 };
		Assert.Equal(3, tEvents.CalculateAndGetStandardEvent(ESchoolLocation.Class));

		// The changes a text names are made when the next text comes.
		TestSupport.Call(tEvents, "TransferEventTextToLabel", "You study: +2 SMARTS but -1 FUN and roll +3.", tEvents.EventTextLabel);
		Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));
		TestSupport.Call(tEvents, "TransferEventTextToLabel", "Done.", tEvents.EventTextLabel);
		Assert.Equal(7, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));
		Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Fun));
		Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Boldness));
	}
}
