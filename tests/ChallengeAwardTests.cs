/*
 * Writes small challenge and award scripts beside the data folder and parses them with the editor
 * helper as vanilla and as DLC content. It then checks what a game on the vanilla expansion picks.
 * The managers sit on an inactive holder and GameManager.Instance is cleared, so the picks run
 * with no game in progress. The challenge pick skips the one seen in an earlier run, and the alone
 * award comes from the vanilla file.
 */
using System.Collections.Generic;
using System.IO;
using NGameConstants;
using UnityEngine;
using Xunit;

// A14 and A17: the challenge and the results awards; a vanilla game picks only vanilla lines.
[Collection("Game")]
public class ChallengeAwardTests
{
	[Fact]
	public void VanillaGamePicksEveryVanillaLineAndNoDlcLine()
	{
		TestSupport.NewEngine();
		string tDir = Path.Combine(Application.dataPath, "..");
		// Each ">>>" row starts a challenge: two vanilla and one DLC make the three challenges
		// counted below.
		File.WriteAllText(Path.Combine(tDir, "challenges.tsv"), ">>>\n\t\tfirst\n>>>\n\t\tsecond\n");
		File.WriteAllText(Path.Combine(tDir, "challenges_st.tsv"), ">>>\n\t\tstorm\n");
		File.WriteAllText(Path.Combine(tDir, "awards.tsv"), ">PlayerAward\tRANDOM\tlucky\n>PlayerAward\tPROM_ALONE\talone\n");
		File.WriteAllText(Path.Combine(tDir, "awards_st.tsv"), ">PlayerAward\tPROM_ALONE\tstorm alone\n");

		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance	= tHolder.AddComponent<GeneralManager>();
		EventManager tEvents	= EventManager.Instance = tHolder.AddComponent<EventManager>();
		GameManager.Instance	= null;
		EventManagerEditor_Helper tHelper = tHolder.AddComponent<EventManagerEditor_Helper>();
		tHelper.ParseChallenges(tEvents, "challenges", EExpansionActive.Vanilla);
		tHelper.ParseChallenges(tEvents, "challenges_st", EExpansionActive.DlcST);
		tHelper.ParseAwards(tEvents, "awards", EExpansionActive.Vanilla);
		tHelper.ParseAwards(tEvents, "awards_st", EExpansionActive.DlcST);
		Assert.Equal(3, tEvents.Challenges.Length);

		// The first challenge was seen in an earlier run: the second one is left.
		GeneralManager.Instance.Progress_ChallengesSeenAllTime = new List<int> { 0 };
		TestSupport.Set(tEvents, "mChallengesOccurredInThisRun", new List<int>());
		tEvents.ChooseChallenge();
		Assert.Equal(new[] { "Second." }, tEvents.GetChosenChallengeText());

		MapNavigation tMap = tHolder.AddComponent<MapNavigation>();
		// The private award method is reached by reflection. The vanilla "alone" line comes back
		// capitalised, and the DLC's "storm alone" line is not the one returned.
		Assert.Equal("Alone", TestSupport.Call(tMap, "GetAlonePlayerAwardLine", EPlayerColor.Blue));
	}
}
