/*
 * Builds the managers through PlayerStage, feeds progress either through the RegisterProgress
 * calls or by setting the lists, then runs CheckUnlockables. It checks which items and events stay
 * locked, which unlock ids are recorded and in what order, the notice's label, and the
 * achievements Steam reports. Make is shared with UnlockablesTests.
 */
using System.Collections.Generic;
using NGameConstants;
using Steamworks;
using UnityEngine;
using Xunit;
using Unlockable = GeneralManager.CUnlockableConditions;
using Requirement = GeneralManager.CUnlockableRequirement;

// A6: unlockables checked against the progress, the unlock notice, and achievements sent to Steam.
public class UnlockablesAchievementsTests
{
	/// <summary>
	/// Wraps a single requirement. The notice text is "You got " plus the unlock data, and the two
	/// empty strings fill the other text slots.
	/// </summary>
	internal static Unlockable Make(string aId, EUnlockableType aType, string aData, EUnlockableRequirementType aRequirement, string aRequirementData, int aCount)
	{
		return new Unlockable(aId, aType, aData, new[] { new Requirement(aRequirement, aRequirementData, aCount) }, string.Empty, "You got " + aData, string.Empty);
	}

	[Fact]
	public void ProgressUnlocksWhatItMeetsShowsTheNoticeAndAchievementsReachSteam()
	{
		GeneralManager tGeneral = PlayerStage.Managers();
		// Clears the stats and, with true, the achievements too, so an earlier test's achievements
		// can't pass the final check.
		SteamUserStats.ResetAllStats(true);
		PlayerStage.Make<SteamWrapper>();
		new GameObject("UI Root").AddComponent<UIRoot>();
		// The notice prefab with its label and sprite children, registered so the notice can be
		// instantiated.
		GameObject tNotice = EngineLoop.RegisterPrefab("Prefabs/UI/UnlockUI", new GameObject("UnlockUI"));
		tNotice.AddComponent<UnlockScreenManager>().labelToChange = PlayerStage.Child<UILabel>("Label", tNotice.transform);
		tNotice.GetComponent<UnlockScreenManager>().spriteToChange = PlayerStage.Child<UI2DSprite>("Sprite", tNotice.transform);
		tGeneral.UnlockablesConditions = new[]
		{
			Make("UNLOCK_ITEM_HAT", EUnlockableType.Item, "Hat", EUnlockableRequirementType.BuyShopItems, "", 2),
			Make("UNLOCK_EVENT_BALL", EUnlockableType.Event, "0009__Ball", EUnlockableRequirementType.SpecificEventSeen, "0001__intro", 0),
		};
		// One item bought against the hat's need of 2, so the hat stays locked for now.
		tGeneral.RegisterProgress_ItemBought("Cake");
		// The requirement names this event in lower case, and the test expects it to count anyway.
		tGeneral.RegisterProgress_SeenEvent("0001__Intro", 0, EExpansionActive.Vanilla);

		tGeneral.CheckUnlockables();
		// Private, so it is called by reflection to show the notice straight away.
		TestSupport.Call(tGeneral, "CheckShowUnlockUI");

		// Locked names are held in lower case, "hat" for the data "Hat".
		Assert.Equal(new[] { "hat" }, tGeneral.LockedItems);
		Assert.Empty(tGeneral.LockedEvents);
		Assert.Equal(new[] { "UNLOCK_EVENT_BALL" }, tGeneral.Progress_UnlockablesUnlocked);
		// The notice label is the unlock text in upper case.
		Assert.Equal("YOU GOT 0009__BALL", Object.FindObjectOfType<UnlockScreenManager>().labelToChange.text);

		// A second purchase reaches the count of 2; the hat's id is appended after the ball's.
		tGeneral.RegisterProgress_ItemBought("Hat");
		tGeneral.CheckUnlockables();
		Assert.Empty(tGeneral.LockedItems);
		Assert.Equal(new[] { "UNLOCK_EVENT_BALL", "UNLOCK_ITEM_HAT" }, tGeneral.Progress_UnlockablesUnlocked);

		tGeneral.RegisterProgress_SuccessEnding("NONE");
		tGeneral.RegisterProgress_FailureEnding("VERA");
		// After one success ending with "NONE" and one failure ending, the first and third
		// achievements are expected set and CASANOVA not.
		bool tAlone, tCasanova, tLoser;
		SteamUserStats.GetAchievement("GOOD_ON_MY_OWN", out tAlone);
		SteamUserStats.GetAchievement("CASANOVA", out tCasanova);
		SteamUserStats.GetAchievement("EPIC_LOSER", out tLoser);
		Assert.Equal(new[] { true, false, true }, new[] { tAlone, tCasanova, tLoser });
	}

	// Each requirement counts only what it names: vanilla events as a share of all of them, every
	// lovable NPC over success and secret endings together, and any orgy ending but a failed one.
	[Fact]
	public void RequirementsCountOnlyWhatTheyName()
	{
		GeneralManager tGeneral = PlayerStage.Managers();
		// With 4 vanilla events, 50% needs 2. At first only A counts, because B is DLC, giving
		// 25%; after C it is 50%.
		tGeneral.EventsTotalCountForUnlockables_Vanilla = 4;
		tGeneral.UnlockablesConditions = new[]
		{
			Make("HALF", EUnlockableType.Event, "E1", EUnlockableRequirementType.EventsSeen_Vanilla, "", 50),
			Make("ALL", EUnlockableType.Event, "E2", EUnlockableRequirementType.SuccessOrSecretEndingWithNpc, "allnpcs", 0),
			Make("ORGY", EUnlockableType.Event, "E3", EUnlockableRequirementType.SpecificSecretEndingSeen, "secretending_orgy", 0),
		};
		tGeneral.RegisterProgress_SeenEvent("A", 0, EExpansionActive.Vanilla);
		tGeneral.RegisterProgress_SeenEvent("B", 0, EExpansionActive.DlcST);
		// "NONE" is listed with the NPCs; E2 unlocks only once MIRANDA is added below.
		tGeneral.Progress_SuccessEndingsSeenAllTime_Npc = new List<string> { "POLLY", "VERA", "LIAM", "NONE" };
		tGeneral.Progress_SecretEndingsSeenAllTime_Npc = new List<string> { "DAMIEN", "SCOTT" };
		// A failed orgy ending does not count; the "secretending_orgy_vera" added later does.
		tGeneral.Progress_SecretEndingsSeenAllTime_EventName = new List<string> { "secretending_orgy_fail" };

		tGeneral.CheckUnlockables();
		// All three stay locked, listed in the order of the conditions.
		Assert.Equal(new[] { "E1", "E2", "E3" }, tGeneral.LockedEvents);

		tGeneral.RegisterProgress_SeenEvent("C", 0, EExpansionActive.Vanilla);
		tGeneral.Progress_SecretEndingsSeenAllTime_Npc.Add("MIRANDA");
		tGeneral.Progress_SecretEndingsSeenAllTime_EventName.Add("secretending_orgy_vera");
		tGeneral.CheckUnlockables();
		Assert.Empty(tGeneral.LockedEvents);
	}
}
