/*
 * Runs the school game's turn logic on managers built by PlayerStage, after creating the objects
 * those managers look up by name. School and Stats give a bare GameManager and StatsManager for
 * tests that call private steps through reflection. Scene builds the whole school scene in
 * MultiShort for two players, parses an event script into the EventManager, and runs 240 frames so
 * the managers start. Event and Cafe produce script text for a help event and for a cafeteria
 * table. The tests cover taking over saved players, standard and suitable events, stat and love
 * changes, and cafeteria seating.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;

// A9-A12: the school game: its start and turns, a place's events, a choice's love and stats, the cafeteria.
public class GameLoopTests
{
	/// <summary>
	/// Makes the current GameManager, gives it an empty interest-points map so the take-over can
	/// fill it, and builds the StatsManager.
	/// </summary>
	static GameManager School()
	{
		PlayerStage.Managers();
		GameManager tGame = GameManager.Instance = PlayerStage.Make<GameManager>(null, false);
		TestSupport.Set(tGame, "mPlayersInterestPoints", new Dictionary<EPlayerColor, Dictionary<string, int>>());
		Stats();
		return tGame;
	}

	/// <summary>
	/// Fills the StatsManager's fields. For each colour it also finds the stat box at
	/// StatsPanel_&lt;colour&gt;_StatBox, adds a TweenPosition and fills the box's fields.
	/// </summary>
	static void Stats()
	{
		StatsManager.Instance = PlayerStage.Make<StatsManager>(s =>
		{
			PlayerStage.Fill(s);
			foreach (string tColor in new[] { "Blue", "Green", "Red", "Yellow" })
			{
				StatBoxManager tBox = TestSupport.Get<StatBoxManager>(s, "StatsPanel_" + tColor + "_StatBox");
				tBox.gameObject.AddComponent<TweenPosition>();
				PlayerStage.Fill(tBox);
			}
		});
	}

	[Fact]
	public void TheSchoolTakesThePlayersLovePointsAndStatsLeftBeforeIt()
	{
		GameManager tGame = School();
		// Two players as an earlier scene saved them, Red first, then Blue. Red has a name, a
		// pronoun, 3 love for VERA and 9 Smarts.
		PlayerPrefs.SetInt("Players", 2);
		PlayerPrefs.SetString("Player1", "Red");
		PlayerPrefs.SetString("Player2", "Blue");
		PlayerPrefs.SetString("Red_Name", "Ruby");
		PlayerPrefs.SetString("Red_Pronoun", "They");
		PlayerPrefs.SetInt("Red_LoveInt_VERA", 3);
		PlayerPrefs.SetInt("RedSmarts", 9);

		// TryGetPersistentSavedPrefs fills ActivePlayers from these keys, and InitStats is then
		// given that list.
		Assert.True((bool)TestSupport.Call(tGame, "TryGetPersistentSavedPrefs"));
		TestSupport.Call(tGame, "InitializeInterestPoints");
		StatsManager.Instance.InitStats(tGame.ActivePlayers);

		Assert.Equal(new[] { EPlayerColor.Red, EPlayerColor.Blue }, tGame.ActivePlayers.ToArray());
		Assert.Equal("Ruby", tGame.PlayerNames[EPlayerColor.Red]);
		// The pronoun is stored upper-case. Green has nothing saved and gets HE.
		Assert.Equal("THEY", tGame.PlayerPronouns[EPlayerColor.Red]);
		Assert.Equal("HE", tGame.PlayerPronouns[EPlayerColor.Green]);
		Dictionary<EPlayerColor, Dictionary<string, int>> tLove = TestSupport.Get<Dictionary<EPlayerColor, Dictionary<string, int>>>(tGame, "mPlayersInterestPoints");
		Assert.Equal(3, tLove[EPlayerColor.Red]["VERA"]);
		Assert.Empty(tLove[EPlayerColor.Blue]);
		Assert.Equal(9, StatsManager.Instance.GetStatInt(EPlayerColor.Red, EStat.Smarts));
		// Blue saved no Smarts and keeps the starting 5.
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
		// Blue has two standard events for a class visit, 3 and 4; 3 is the one returned here.
		tEvents.Standard_Class_Blue = new[] { 3, 4 };
		Assert.Equal(3, tEvents.CalculateAndGetStandardEvent(ESchoolLocation.Class));

		// The changes a text names are made when the next text comes.
		TestSupport.Call(tEvents, "TransferEventTextToLabel", "You study: +2 SMARTS but -1 FUN and roll +3.", tEvents.EventTextLabel);
		Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));
		// The first text named +2 SMARTS, -1 FUN and a bare +3. On this second text, Smarts
		// becomes 5 + 2 = 7 and Fun 5 − 1 = 4, while Boldness, which no text names, stays 5.
		TestSupport.Call(tEvents, "TransferEventTextToLabel", "Done.", tEvents.EventTextLabel);
		Assert.Equal(7, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Smarts));
		Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Fun));
		Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Boldness));
	}

	// The school scene in MultiShort, Red then Blue, as the setup leaves them: the objects its
	// managers find by name, and events from aScript read by the editor helper as the game's
	// database is built. Event 1 is the standard event of a class visit; 2 the default event.
	internal static EventManager Scene(string aScript)
	{
		PlayerStage.Managers("InGame_School");
		PlayerStage.Ui();
		GeneralManager.Instance.LockedEvents	= new List<string>();
		GeneralManager.Instance.CurrentGameMode	= EGameMode.MultiShort;
		PlayerPrefs.SetInt("IsBlurDisabled", 1);
		PlayerPrefs.SetInt("Players", 2);
		PlayerPrefs.SetString("Player1", "Red");
		PlayerPrefs.SetString("Player2", "Blue");
		PlayerPrefs.SetInt("Red_LoveInt_VERA", 3);
		PlayerPrefs.SetInt("Blue_LoveInt_LIAM", 3);
		// The HUD parts, six places with a sign, trigger and position each, and five tables with a
		// button and four seats each. Every one gets all the widgets any manager may ask it for.
		List<string> tNames = new List<string>("CurrentPlayerLabel PlayerTurn PlayerTurnLabel GlobalTurnEnd GlobalTurn EndingTurn WeekendTurn TimeContainer BG_Map CafeteriaLocationsContainer StartingPosition StartingPosition_Cafe PlayerIconBlue PlayerIconGreen PlayerIconRed PlayerIconYellow".Split(' '));
		foreach (string tPlace in new[] { "Bathrooms", "Class", "Gym", "Auditorium", "Outdoors", "Library" })
		{
			tNames.AddRange(new[] { tPlace + "Sign", tPlace + "Trigger", tPlace + "Position" });
		}
		for (int t = 1; t <= 5; t++)
		{
			tNames.Add("Table" + t + "Button");
			for (int s = 1; s <= 4; s++)
			{
				tNames.Add("Table" + t + "_" + s + "Position");
			}
		}
		foreach (string tName in tNames)
		{
			GameObject tGo = new GameObject(tName);
			tGo.AddComponent<UI2DSprite>();
			tGo.AddComponent<UILabel>();
			tGo.AddComponent<UIButton>();
			tGo.AddComponent<UIKeyNavigation>();
			tGo.AddComponent<Collider>();
			tGo.AddComponent<TweenPosition>();
		}
		Stats();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "events.tsv"), aScript);
		EventManager tEvents = PlayerStage.Make<EventManager>(e =>
		{
			// Event 0 has no scenes. Event 1 has one English scene and is Red's standard class
			// event. The script's events follow from index 2.
			EventManager.CEventFlow.CEventScene tScene = new EventManager.CEventFlow.CEventScene();
			tScene.Text[ELanguage.English] = "You sit down.";
			e.Events = new[] { new EventManager.CEventFlow { EventName = "0000__None", EventScenes = new EventManager.CEventFlow.CEventScene[0] }, new EventManager.CEventFlow { EventName = "0001__Class", EventScenes = new[] { tScene } } };
			e.LastStandardEvent = 1;
			e.Standard_Class_Red = new[] { 1 };
			// The event illustrations by the names the editor helper links them by.
			foreach (System.Reflection.FieldInfo tField in typeof(EventManager).GetFields())
			{
				// Each non-array UISprite_ field is reset, to null for a UI2DSprite and to a new
				// CNPCSprite otherwise. It also gets an object named EventIllustration plus the
				// same suffix, for the helper to find.
				if (tField.Name.StartsWith("UISprite_") && !tField.FieldType.IsArray)
				{
					tField.SetValue(e, tField.FieldType == typeof(UI2DSprite) ? null : new EventManager.CNPCSprite());
					Illustration(tField.Name.Replace("UISprite_", "EventIllustration"));
				}
			}
			for (int i = 0; i < 4; i++)
			{
				Illustration("EventIllustrationNPC_Transition" + i);
			}
			EventManagerEditor_Helper tHelper = new GameObject("Helper").AddComponent<EventManagerEditor_Helper>();
			tHelper.SetEventManagerSpritesTweens(e);
			PlayerStage.Fill(e);
			PlayerStage.Child<UI2DSprite>("heart", e.StatFeedbackSprite.transform);
			PlayerStage.Child<UI2DSprite>("heartbreak", e.StatFeedbackSprite.transform);
			e.StatFeedbackSprite.gameObject.AddComponent<TweenScale>();
			e.StatFeedbackSprite.gameObject.AddComponent<TweenAlpha>();
			e.EventTextLabel.gameObject.AddComponent<TypewriterEffect>().NextIcon = PlayerStage.Child<UI2DSprite>("Next");
			e.BoxOption1.gameObject.AddComponent<UIButton>();
			e.BoxOption2.gameObject.AddComponent<UIButton>();
			// The script is written once the sprites and fields are in place, and LastVanillaEvent
			// then points at the last parsed event.
			tHelper.Safe_CheckAndWriteEvents(e, "events", false, true);
			e.LastVanillaEvent = e.Events.Length - 1;
			// The engine loads strings the scene leaves unset as empty.
			foreach (EventManager.CEventFlow tEvent in e.Events)
			{
				foreach (EventManager.CEventFlow.CEventScene tEventScene in tEvent.EventScenes)
				{
					tEventScene.WhoSpeaksNPC = tEventScene.WhoSpeaksNPC ?? string.Empty;
				}
			}
		});
		// Prefab for the NPC icons on the map.
		EngineLoop.RegisterPrefab("Prefabs/NpcMapIcon", new GameObject()).AddComponent<UI2DSprite>();
		PlayerStage.Make<AlternateOutfitsLoader>(a => a.AlternateOutfitsSprites = new Sprite[0]);
		ShopManager.Instance = PlayerStage.Make<ShopManager>(s => PlayerStage.Fill(s), false);
		PlayerStage.Make<MapNavigation>(m =>
		{
			m.ShopLargeItemTweenH = PlayerStage.Child<UI2DSprite>("LargeItem").gameObject.AddComponent<TweenHeight>();
			PlayerStage.Fill(m);
			PlayerStage.Child<Transform>("LargeItemSprite", m.ShopLargeItem.transform);
			// The shop starts closed.
			m.ShopContainer.SetActive(false);
		});
		PlayerStage.Make<GameManager>(g => PlayerStage.Fill(g));
		// 240 frames let the managers start and the first turn begin before the test acts.
		EngineLoop.Run(240);
		return tEvents;
	}

	static void Illustration(string aName)
	{
		GameObject tGo = new GameObject(aName);
		tGo.AddComponent<UI2DSprite>();
		tGo.AddComponent<TweenWidth>();
		tGo.AddComponent<TweenColorNoAlpha>();
		tGo.AddComponent<TweenPosition>();
	}

	// An event where aNpc asks for help: Smarts or Fun decide, and aNpc's love follows the outcome.
	static string Event(string aName, string aType, string aLocation, string aNpc, string aExtra = "")
	{
		// Option 1 rests on Smarts and option 2 on Fun. Option 1's success text names +2 CHARM and
		// its failure text -1 CHARM.
		return ">>>\t" + aName + "\n>EVENT_TYPE\t" + aType + "\n>LOCATION\t" + aLocation + "\n" + aExtra + ">LAYOUT\tSolo:" + aNpc + "\n" + aNpc + "\t\tHi.\n"
			+ "CHOICE_OPTION1\tSmarts\tHelp.\nCHOICE_OPTION2\tFun\tLeave.\nOPTION1_SUCCESS\t\n" + aNpc + "\t\tThanks! +2 CHARM\nNARRATOR\t\tBye.\n"
			+ "OPTION1_FAILURE\t\n" + aNpc + "\t\tOh no. -1 CHARM\nNARRATOR\t\tBye.\nOPTION2_SUCCESS\t\nNARRATOR\t\tBye.\nOPTION2_FAILURE\t\nNARRATOR\t\tBye.\n";
	}

	// A table where aNpc talks; sitting with them gives aLove love, if any.
	static string Cafe(string aName, string aNpc, string aLove)
	{
		// With aLove null, the success branch has no >LOVE line, as for a minor NPC.
		return ">>>\t" + aName + "\n>EVENT_TYPE\tCafeteria\n>LOCATION\tANY\n>LAYOUT\tSolo:" + aNpc + "\n" + aNpc + "\t\tHi.\nCHOICE_OPTION1\t\tSit.\nCHOICE_OPTION2\t\tLeave.\nOPTION1_SUCCESS\t\n"
			+ (aLove == null ? "" : ">LOVE\t" + aLove + "\n") + "NARRATOR\t\tNice.\nOPTION2_SUCCESS\t\nNARRATOR\t\tBye.\n";
	}

	/// <summary>
	/// The default event, Special at ANY location with the narrator, which sits at index 2 in every
	/// Scene.
	/// </summary>
	static readonly string sDefault = Event("0002__Default", "Special", "ANY", "NARRATOR");

	[Fact]
	public void TheSchoolStartsOnItsModesRoadmapAndPassesTheTurnToTheNextPlayer()
	{
		Scene(sDefault);
		GameManager tGame = GameManager.Instance;

		// MultiShort gives six turns. The roadmap icons show two school days of morning, cafeteria
		// and evening, a weekend night between them, and prom at the end.
		Assert.Equal(6, tGame.TurnsCount);
		Assert.Equal(new[] { ETurnRoadmapType.SchoolMorning, ETurnRoadmapType.CafeteriaNoon, ETurnRoadmapType.SchoolEvening, ETurnRoadmapType.WeekendNight,
			ETurnRoadmapType.SchoolMorning, ETurnRoadmapType.CafeteriaNoon, ETurnRoadmapType.SchoolEvening, ETurnRoadmapType.Prom },
			TestSupport.Get<List<ETurnRoadmapType>>(tGame, "mTurnRoadmapForIcons").ToArray());
		Assert.Equal(ETurnType.School, tGame.GetCurrentTurnType());
		Assert.Equal(EPlayerColor.Red, tGame.CurrentPlayerColor);
		// The short game locks each player on the love interest the pop quiz left highest.
		Assert.Equal("VERA", tGame.GetPlayerLockedInterest(EPlayerColor.Red));
		Assert.Equal("LIAM", tGame.GetPlayerLockedInterest(EPlayerColor.Blue));

		// The turn passes from Red to Blue while the turn counter stays at 0.
		tGame.AdvanceTurn();
		EngineLoop.Run(240);
		Assert.Equal(EPlayerColor.Blue, tGame.CurrentPlayerColor);
		Assert.Equal(0, tGame.CurrentTurn);
	}

	[Fact]
	public void AClassVisitPlaysItsStandardEventThenAnEventForThePlaceAndTheLockedInterest()
	{
		EventManager tEvents = Scene(sDefault + Event("0003__Help", "Normal", "Class", "VERA") + Event("0004__Gym", "Normal", "Gym", "VERA")
			+ Event("0005__Liam", "Normal", "Class", "LIAM") + Event("0006__Crowd", "Normal", "ANY", "VERA", ">RESTRICTION\tPlayer_count:3\n>RESTRICTION\tLocation:Class\n"));
		TestSupport.Set(GameManager.Instance, "iCurrentTurn", 3);

		// Visiting Class starts Red's standard event 1. Advancing past its one scene leads, once
		// the frames run, to event 3: the Class event with Red's locked interest VERA, rather than
		// Gym's 4 or LIAM's 5.
		MapNavigation.Instance.ConfirmLocationClass();
		Assert.Equal(1, TestSupport.Get<int>(tEvents, "mEventIndexActive"));
		tEvents.AdvanceStepCurrentEvent(true);
		EngineLoop.Run(200);
		Assert.Equal(3, TestSupport.Get<int>(tEvents, "mEventIndexActive"));

		// An event plays once a run; all its restrictions must pass: the player count opens with a third player.
		Assert.Equal(2, tEvents.CalculateAndGetSuitableEvent());
		// Event 3 has played, 4 is for the Gym and 5 for LIAM, so only the default 2 is left.
		// Event 6 is restricted to Class and opens once a third player joins.
		GameManager.Instance.ActivePlayers.Add(EPlayerColor.Yellow);
		Assert.Equal(6, tEvents.CalculateAndGetSuitableEvent());
	}

	[Fact]
	public void AnOptionWonOrLostChangesLoveAtOnceAndTheStatsItsTextNamesOnTheNextText()
	{
		EventManager tEvents = Scene(sDefault + Event("0003__Help", "Normal", "Class", "VERA"));
		GameManager tGame = GameManager.Instance;
		List<EEventChoiceSelected> tChoices = TestSupport.Get<List<EEventChoiceSelected>>(tGame, "mPlayersEventsPlayed_Choice");

		// Red's 5 smarts reach the first turn's 5, even against 6 fun.
		StatsManager.Instance.IncreaseStat(EPlayerColor.Red, EStat.Fun, 1);
		// With Fun raised to 6, Red's Smarts of 5 still wins option 1.
		tEvents.StartEvent(3);
		tEvents.AdvanceStepCurrentEvent(true);
		Assert.True(tEvents.OptionsEventContainer.activeSelf);
		EngineLoop.Run(60);
		// Winning option 1 gives Red 2 love for VERA at once. The +2 CHARM in the success text
		// waits for the next advance, which takes Charm from 5 to 7.
		tEvents.ConfirmEventOption1();
		Assert.Equal(EEventChoiceSelected.Option1Success, tChoices[0]);
		Assert.Equal(2, tGame.GetLovePointsFromPlayerToNpc(EPlayerColor.Red, "VERA"));
		Assert.Equal(5, StatsManager.Instance.GetStatInt(EPlayerColor.Red, EStat.Charm));
		tEvents.AdvanceStepCurrentEvent(true);
		Assert.Equal(7, StatsManager.Instance.GetStatInt(EPlayerColor.Red, EStat.Charm));

		// The event ends: seen in progress, and Blue's turn. Blue's 3 smarts lose to the 5 fun.
		tEvents.AdvanceStepCurrentEvent(true);
		Assert.Contains("Help", GeneralManager.Instance.Progress_EventsSeenAllTime_EventName);
		EngineLoop.Run(240);
		Assert.Equal(EPlayerColor.Blue, tGame.CurrentPlayerColor);
		// Blue's Smarts drop from 5 to 3. The failure text's -1 CHARM then takes Blue's Charm from
		// 5 to 4 on the following advance.
		StatsManager.Instance.DecreaseStat(EPlayerColor.Blue, EStat.Smarts, 2);
		tEvents.StartEvent(3);
		tEvents.AdvanceStepCurrentEvent(true);
		EngineLoop.Run(60);
		tEvents.ConfirmEventOption1();
		tEvents.AdvanceStepCurrentEvent(true);
		Assert.Equal(EEventChoiceSelected.Option1Failure, tChoices[1]);
		Assert.Equal(4, StatsManager.Instance.GetStatInt(EPlayerColor.Blue, EStat.Charm));
	}

	[Fact]
	public void TheCafeteriaSeatsNpcsOnePerTableAndTheChosenTableStartsItsEvent()
	{
		EventManager tEvents = Scene(sDefault + Cafe("0003__Vera", "VERA", "VERA") + Cafe("0004__Liam", "LIAM", "LIAM") + Cafe("0005__Polly", "POLLY", "POLLY")
			+ Cafe("0006__Vera2", "VERA", "VERA") + Cafe("0007__Coach", "COACH", null) + Cafe("0008__Damien", "DAMIEN", "DAMIEN"));
		GameManager tGame = GameManager.Instance;
		// Damien's table was seen in an earlier run: it waits for the unseen ones to run out.
		TestSupport.Get<List<int>>(tEvents, "mPastProgressEventsSeen").Add(8);

		// Four tables get an event, no two with the same NPC: three with lovers (the unseen first),
		// then one with a minor NPC. The fifth is the shop's.
		for (int i = 0; i < 20; i++)
		{
			// Repeated twenty times, and every pass must hold. tShop is a 1-based table number
			// whose slot is -1. The other four tables hold 4, 5 and 7 plus exactly one of the two
			// VERA events, 3 or 6, so Damien's 8 never appears.
			tGame.CalculateCafeteriaEventsAndNpcsForThisTurn(out int t1, out int t2, out int t3, out int t4, out int t5, out _, out _, out int tShop, out _, out _, out _, out _, out _, out _);
			List<int> tTables = new List<int> { t1, t2, t3, t4, t5 };
			Assert.Equal(-1, tTables[tShop - 1]);
			Assert.Equal(new[] { -1, 4, 5, 7 }, tTables.Where(e => e != 3 && e != 6).OrderBy(e => e));
			Assert.Single(tTables.Where(e => e == 3 || e == 6));
		}

		// The turn changes to the cafeteria: the tables are laid and Red sits with Liam.
		typeof(GameManager).GetProperty("mCurrentTurn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tGame, 1);
		// Finds the table whose event is Liam's 4. Its free seat must hold LIAM, and invoking the
		// matching ConfirmCafeteriaLocationTable<n> seats Red there and starts event 4.
		int tLiam = Enumerable.Range(1, 5).First(t => tEvents.TryGetCafeteriaEventForTable(t) == 4);
		string tSeat = tGame.GetCafeteriaFreeLocationForTableForThisTurn(tLiam);
		Assert.True(tGame.IsCafeteriaLocationFree(tSeat) && tGame.IsNpcInCafeteriaTable("LIAM", tSeat));
		typeof(MapNavigation).GetMethod("ConfirmCafeteriaLocationTable" + tLiam).Invoke(MapNavigation.Instance, null);
		Assert.Equal(tSeat, tGame.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Red));
		Assert.Equal(4, TestSupport.Get<int>(tEvents, "mEventIndexActive"));
	}
}
