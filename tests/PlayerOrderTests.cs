/*
 * Checks that confirming a random player order shuffles the three active players into
 * MapNavigation's private order list and switches the screen to that mode. NewMap wires each
 * singleton by hand on an inactive holder and sets only the fields the test relies on. The test
 * then links the scene containers by name before calling the confirm.
 */
using System.Collections.Generic;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;

// A14: the next turn's player order, drawn at random or picked in the challenge menu.
public class PlayerOrderTests
{
	/// <summary>
	/// A sorted copy of any draw is compared against this array, so it lists the players in the
	/// order OrderBy gives them.
	/// </summary>
	static readonly EPlayerColor[] sPlayers = { EPlayerColor.Blue, EPlayerColor.Red, EPlayerColor.Yellow };

	// The school scene's map with three players; the managers sit on an inactive holder, blur off.
	static MapNavigation NewMap()
	{
		TestSupport.NewEngine();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance					= tHolder.AddComponent<GeneralManager>();
		GeneralManager.Instance.UseBlurMode		= false;
		FaderManager.Instance					= tHolder.AddComponent<FaderManager>();
		GameManager.Instance					= tHolder.AddComponent<GameManager>();
		GameManager.Instance.ActivePlayers		= new List<EPlayerColor>(sPlayers);
		MapNavigation tMap = MapNavigation.Instance = tHolder.AddComponent<MapNavigation>();
		// The private order list starts empty, so its contents after the draw come only from
		// ConfirmGoToPlayerOrderRandom.
		TestSupport.Set(tMap, "mChallengePlayerOrder", new List<EPlayerColor>());
		return tMap;
	}

	[Fact]
	public void RandomOrderHoldsEveryPlayerOnceAndOpensItsScreen()
	{
		MapNavigation tMap = NewMap();
		// Link fills the named scene references, including four player sprites, so the screen
		// switch has real objects to show and hide.
		TestSupport.Link(tMap, "ShopContainer", "mCafeteriaLocationsContainer", "PlayerOrderContainer", "ChallengeContainer", "EndingChooseNpcContainer",
			"WeekendInteractiveSlotsContainer", "ResultsPageContainer", "PlayerOrderRandomContainer", "PlayerOrderRandom_OkButtonGO",
			"RandomPlayer1Sprite", "RandomPlayer2Sprite", "RandomPlayer3Sprite", "RandomPlayer4Sprite");
		// Starting hidden means the later activeSelf check proves that the confirm opened this
		// screen.
		tMap.PlayerOrderRandomContainer.SetActive(false);

		tMap.ConfirmGoToPlayerOrderRandom();

		List<EPlayerColor> tOrder = TestSupport.Get<List<EPlayerColor>>(tMap, "mChallengePlayerOrder");
		// Sorting first checks that every player appears exactly once, whatever the draw. For
		// example, a draw of Yellow, Blue, Red sorts back to sPlayers.
		Assert.Equal(sPlayers, tOrder.OrderBy(c => c).ToArray());
		Assert.Equal(MapNavigation.ENavigationMode.PlayerOrderRandom, tMap.GetNavigationMode());
		Assert.True(tMap.PlayerOrderRandomContainer.activeSelf);
		Assert.False(tMap.ChallengeContainer.activeSelf);
	}
}
