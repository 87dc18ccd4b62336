/*
 * Builds a small event script and one secret-ending condition and writes them into an EventManager
 * through the editor helper. It then drives GameManager.CalculateEndingsForPlayers and the
 * final-ending lookups. Prepare sets up four players with equal stats and the NPC each one chose,
 * and empties the per-run records through reflection. Played appends one played event across three
 * parallel lists, which must stay the same length. The tests read the private results back by
 * field name, so renaming those fields breaks them.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NGameConstants;
using UnityEngine;
using Xunit;

// A16: the prom endings. Events and secret endings come from a small script parsed by the
// editor helper; GameManager.CalculateEndingsForPlayers then picks every player's ending.
[Collection("Game")]
public class EndingsTests
{
	/// <summary>
	/// Every event is Special at ANY location. The ending events carry the ARGUMENT_TAGS they are
	/// matched by, for example SECRETENDING_PRANKMASTERZ_VERA for the prank ending with Vera.
	/// </summary>
	const string cEvents =
		">>>\t0001__Fourthwall3\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\nNARRATOR\t\tThe wall breaks.\n" +
		">>>\t0002__Detention\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\nNARRATOR\t\tYou stay after class.\n" +
		">>>\t0003__PrankmasterzBig3\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\nNARRATOR\t\tThe prank works.\n" +
		">>>\t0004__Ending_Success_None\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tENDING_SUCCESS_NONE\nNARRATOR\t\tYou dance alone.\n" +
		">>>\t0005__Ending_Failure_Vera\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tENDING_FAILURE_VERA\nNARRATOR\t\tVera says no.\n" +
		">>>\t0006__FourthWall_Failure_Polly\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tSECRETENDING_FOURTHWALL_FAILURE_POLLY\nNARRATOR\t\tPolly is gone.\n" +
		">>>\t0007__SecretEnding_Detention\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tSECRETENDING_DETENTION\nNARRATOR\t\tDetention forever.\n" +
		">>>\t0008__Prank_Vera\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tSECRETENDING_PRANKMASTERZ_VERA\nNARRATOR\t\tPranked.\n" +
		">>>\t0009__Prank_None\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tSECRETENDING_PRANKMASTERZ_NONE\nNARRATOR\t\tPranked.\n" +
		">>>\t0010__Final_Success_None\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tENDING_FINALSUCCESS_NONE\nNARRATOR\t\tA good night.\n" +
		">>>\t0011__Final_Failure_None\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tENDING_FINALFAILURE_NONE\nNARRATOR\t\tA lonely night.\n" +
		">>>\t0012__Final_Failure\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>ARGUMENT_TAGS\tENDING_FINALFAILURE\nNARRATOR\t\tA sad night.\n";

	/// <summary>
	/// The single condition: Detention played with Option1Success leads to SecretEnding_Detention.
	/// </summary>
	const string cSecretEndings = ">>>\tSecretEnding_Detention\n>EVENT\tDetention\tOption1Success\n";

	/// <summary>
	/// Player order for ActivePlayers. Prepare pairs it, index by index, with the NPC names it is
	/// given.
	/// </summary>
	static readonly EPlayerColor[] sPlayers = { EPlayerColor.Blue, EPlayerColor.Green, EPlayerColor.Red, EPlayerColor.Yellow };

	EventManager	mEvents;
	GameManager		mGame;

	/// <summary>
	/// Reads an instance field by name, public or not. GetField returns null for an unknown name,
	/// so a misspelt name ends in a NullReferenceException.
	/// </summary>
	static T Get<T>(object aOwner, string aField)
	{
		return (T)aOwner.GetType().GetField(aField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(aOwner);
	}

	/// <summary>
	/// Writes an instance field the same way, so private state can be set without running the
	/// managers' start-up.
	/// </summary>
	static void Set(object aOwner, string aField, object aValue)
	{
		aOwner.GetType().GetField(aField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(aOwner, aValue);
	}

	// The managers sit on inactive objects, so no Awake asks for the scene's UI; the script is read
	// and written into EventManager by the helper as the editor does.
	void Prepare(string[] aNpcs)
	{
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "events.tsv"), cEvents);
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "secret_endings_conditions.tsv"), cSecretEndings);

		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance		= tHolder.AddComponent<GeneralManager>();
		StatsManager.Instance		= tHolder.AddComponent<StatsManager>();
		mGame = GameManager.Instance	= tHolder.AddComponent<GameManager>();
		mEvents = EventManager.Instance	= tHolder.AddComponent<EventManager>();

		EventManager.CEventFlow tStandard	= new EventManager.CEventFlow();
		tStandard.EventName					= "0000__Standard";
		tStandard.EventScenes				= new EventManager.CEventFlow.CEventScene[0];
		mEvents.Events						= new[] { tStandard };
		mEvents.LastStandardEvent			= 0;

		EventManagerEditor_Helper tHelper = new GameObject("Helper").AddComponent<EventManagerEditor_Helper>();
		// The script's twelve events are appended after the standard event, so 0000__Standard
		// stays at index 0 and the script events take 1 to 12.
		tHelper.Safe_CheckAndWriteEvents(mEvents, "events", false, true);
		tHelper.Safe_CheckAndWriteSecretEndingsConditions(mEvents);
		Assert.Equal(13, mEvents.Events.Length);
		Assert.Single(mEvents.SecretEndingsConditions);

		// With no mod events, the last vanilla index and the last mod index both point at the
		// final parsed event.
		mEvents.LastVanillaEvent						= mEvents.Events.Length - 1;
		mEvents.LastModEvent							= mEvents.LastVanillaEvent;
		mEvents.EventsToUseRuntime						= mEvents.Events;
		mEvents.SecretEndingsConditionsToUseRuntime		= mEvents.SecretEndingsConditions;
		Set(mEvents, "mEventsOccurredInThisRun", new List<int>());

		foreach (string tStats in new[] { "mStatsDictionary_Blue", "mStatsDictionary_Green", "mStatsDictionary_Red", "mStatsDictionary_Yellow" })
		{
			Dictionary<EStat, int> tValues = new Dictionary<EStat, int>();
			foreach (EStat tStat in System.Enum.GetValues(typeof(EStat)))
			{
				// Every stat of every player starts at 5, so no player's stats differ from
				// another's.
				tValues[tStat] = 5;
			}
			Set(StatsManager.Instance, tStats, tValues);
		}

		mGame.ActivePlayers								= new List<EPlayerColor>(sPlayers);
		mGame.StatsSumPointsNeededForSuccessEndingNone	= 30;
		Dictionary<EPlayerColor, string> tChosen		= new Dictionary<EPlayerColor, string>();
		for (int i = 0; i < sPlayers.Length; i++)
		{
			tChosen[sPlayers[i]] = aNpcs[i];
		}
		// The NPC each player chose; "NONE" stands for choosing no one.
		Set(mGame, "mPlayersEndingNpcChosen", tChosen);
		Set(mGame, "mPlayersLovePoints", new Dictionary<EPlayerColor, Dictionary<string, int>>());
		Set(mGame, "mPlayersItems", new Dictionary<EPlayerColor, List<string>>());
		Set(mGame, "mPlayersEventsPlayed_Player", new List<EPlayerColor>());
		Set(mGame, "mPlayersEventsPlayed_Event", new List<int>());
		Set(mGame, "mPlayersEventsPlayed_Choice", new List<EEventChoiceSelected>());
	}

	/// <summary>
	/// Stores the event by its index at the same position in all three lists, which is how one
	/// played choice is recorded.
	/// </summary>
	void Played(EPlayerColor aPlayer, string aEventName, EEventChoiceSelected aChoice)
	{
		Get<List<EPlayerColor>>(mGame, "mPlayersEventsPlayed_Player").Add(aPlayer);
		Get<List<int>>(mGame, "mPlayersEventsPlayed_Event").Add(IndexOf(aEventName));
		Get<List<EEventChoiceSelected>>(mGame, "mPlayersEventsPlayed_Choice").Add(aChoice);
	}

	/// <summary>
	/// Index of the event named aEventName in the parsed database, or -1 when no event has that
	/// name.
	/// </summary>
	int IndexOf(string aEventName)
	{
		return System.Array.FindIndex(mEvents.Events, e => e.EventName == aEventName);
	}

	[Fact]
	public void SuccessFailureSpecialAndSecretEndingsComeFromTheScript()
	{
		// Blue and Yellow chose no one, Green chose Polly, Red chose Vera. Red fails the
		// fourth-wall event, and Yellow wins Detention, which meets the secret condition.
		Prepare(new[] { "NONE", "POLLY", "VERA", "NONE" });
		Played(EPlayerColor.Red, "0001__Fourthwall3", EEventChoiceSelected.Option1Failure);
		Played(EPlayerColor.Yellow, "0002__Detention", EEventChoiceSelected.Option1Success);

		mGame.CalculateEndingsForPlayers();

		Dictionary<EPlayerColor, int> tEndings = Get<Dictionary<EPlayerColor, int>>(mGame, "mPlayersEndings");
		Assert.Equal(IndexOf("0004__Ending_Success_None"), tEndings[EPlayerColor.Blue]);
		Assert.Equal(IndexOf("0006__FourthWall_Failure_Polly"), tEndings[EPlayerColor.Green]);
		Assert.Equal(IndexOf("0005__Ending_Failure_Vera"), tEndings[EPlayerColor.Red]);
		Assert.Equal(IndexOf("0007__SecretEnding_Detention"), tEndings[EPlayerColor.Yellow]);
		// The two failure endings, Green and Red, come first. Blue and Yellow, the players with a
		// success or secret ending, come after them in player order.
		Assert.Equal(new[] { EPlayerColor.Green, EPlayerColor.Red, EPlayerColor.Blue, EPlayerColor.Yellow }, Get<List<EPlayerColor>>(mGame, "mEndingPlayerOrder").ToArray());
		Assert.Equal(new[] { EPlayerColor.Blue, EPlayerColor.Yellow }, Get<List<EPlayerColor>>(mGame, "mPlayersWithSuccesOrSecretEnding").ToArray());
	}

	[Fact]
	public void PrankOverridesEveryEndingAndFinalEndingsFollowTheChoice()
	{
		Prepare(new[] { "NONE", "VERA", "VERA", "NONE" });
		// Green's Option2Success on the big prank gives prank endings: Vera's for the two who
		// chose Vera, the NONE one for Blue, and Green, who played the prank, goes last in the
		// order.
		Played(EPlayerColor.Green, "0003__PrankmasterzBig3", EEventChoiceSelected.Option2Success);

		mGame.CalculateEndingsForPlayers();

		Dictionary<EPlayerColor, int> tEndings = Get<Dictionary<EPlayerColor, int>>(mGame, "mPlayersEndings");
		Assert.Equal(IndexOf("0009__Prank_None"), tEndings[EPlayerColor.Blue]);
		Assert.Equal(IndexOf("0008__Prank_Vera"), tEndings[EPlayerColor.Green]);
		Assert.Equal(IndexOf("0008__Prank_Vera"), tEndings[EPlayerColor.Red]);
		Assert.Equal(EPlayerColor.Green, Get<List<EPlayerColor>>(mGame, "mEndingPlayerOrder")[3]);

		// The current player (Blue, the first) chose no one: the lonely final failure.
		Assert.Equal(IndexOf("0010__Final_Success_None"), mEvents.CalculateAndGetSuccessFinalEnding("NONE"));
		Assert.Equal(IndexOf("0011__Final_Failure_None"), mEvents.CalculateAndGetFailureFinalEnding());
		// Once Blue has chosen Vera, the failure final ending is no longer the NONE-tagged one but
		// the plain ENDING_FINALFAILURE.
		Get<Dictionary<EPlayerColor, string>>(mGame, "mPlayersEndingNpcChosen")[EPlayerColor.Blue] = "VERA";
		Assert.Equal(IndexOf("0012__Final_Failure"), mEvents.CalculateAndGetFailureFinalEnding());
	}
}
