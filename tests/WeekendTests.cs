/*
 * Puts the game, event and map managers for three players on an inactive holder and links the
 * map's containers. It then stores the weekend choice through the online setter, switches to the
 * slots mode, and runs frames until the slots stop. It checks that the OK button appears, that the
 * label names Red, and that Red becomes the current player; confirming then hides the slots.
 */
using System.Collections.Generic;
using NGameConstants;
using UnityEngine;
using Xunit;

// A15: the weekend's interactive event: the slots reveal who plays it, then the event starts.
public class WeekendTests
{
	[Fact]
	public void SlotsStopOnTheChosenPlayerWhoThenTakesTheTurn()
	{
		TestSupport.NewEngine();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance				= tHolder.AddComponent<GeneralManager>();
		FaderManager.Instance				= tHolder.AddComponent<FaderManager>();
		GameManager tGame = GameManager.Instance = tHolder.AddComponent<GameManager>();
		tGame.ActivePlayers					= new List<EPlayerColor> { EPlayerColor.Blue, EPlayerColor.Red, EPlayerColor.Yellow };
		// Only Red has a name, and the label is expected to contain it.
		tGame.PlayerNames					= new Dictionary<EPlayerColor, string> { { EPlayerColor.Red, "Ruby" } };
		EventManager tEvents = EventManager.Instance = tHolder.AddComponent<EventManager>();
		MapNavigation tMap = MapNavigation.Instance = tHolder.AddComponent<MapNavigation>();
		TestSupport.Link(tMap, "ShopContainer", "mCafeteriaLocationsContainer", "PlayerOrderContainer", "ChallengeContainer", "EndingChooseNpcContainer",
			"ResultsPageContainer", "WeekendInteractiveSlotsContainer", "WeekendInteractiveSlots_OkButtonGO");
		WeekendInteractiveSlots tSlots = tMap.WeekendInteractiveSlotsContainer.AddComponent<WeekendInteractiveSlots>();
		// A short time per slot, so the 100 frames below are enough for the slots to stop.
		tSlots.TimeToSetSlot = 1f;
		TestSupport.Link(tSlots, "SlotsUiSprite", "SlotsDarkerUiSprite", "SlotsLabel");
		// The weekend's event (index 2, past the standard ones) and its player, as calculated.
		tEvents.OnlineSetChosenInteractiveWeekend(2, (int)EPlayerColor.Red, -1, (int)EPlayerColor.Blue, -1);

		tMap.SetNavigationMode(MapNavigation.ENavigationMode.WeekendInteractiveSlots);
		// The OK button stays hidden until the slots have stopped.
		Assert.False(tMap.WeekendInteractiveSlots_OkButtonGO.activeSelf);
		EngineLoop.Run(100);

		Assert.True(tMap.WeekendInteractiveSlots_OkButtonGO.activeSelf);
		Assert.Contains("Ruby", tSlots.SlotsLabel.text);
		Assert.Equal(EPlayerColor.Red, tGame.CurrentPlayerColor);

		// Confirming closes the slots container.
		tEvents.ConfirmWeekendInteractiveEventSlots();
		Assert.False(tMap.WeekendInteractiveSlotsContainer.activeSelf);
	}
}
