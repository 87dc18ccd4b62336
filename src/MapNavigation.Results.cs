/*
 * Chooses the present item a player gets from the shop pool, and builds the end-of-run results
 * page. StartResultsPage sets money achievements and starts CoStartResultsPage. That coroutine
 * tallies all-time secret endings, events and outcomes against totals taken from EventManager,
 * sets achievements from those counts, fills the labels, empties the bar graphs and picks the
 * result awards. It then slides the four result boxes in on a timer while CoWaitAndAnimateResults
 * gets the counts. CalculatePresentItemToGet narrows the pool by run progress, unlock flags and
 * HasToForceNarrativePresentItem before picking at random.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;

public partial class MapNavigation : MonoBehaviour
{
	/// <summary>
	/// Picks a random present from ShopChristmasPresentItems. Left out are items already given this
	/// run, valeriedate, drawing, caganer and mindcontrol near the end of the game, items whose
	/// unlock flag is false, and valeriedate while any player holds lorecoupon.
	/// </summary>
	public string CalculatePresentItemToGet(bool aIsBonestormUnlocked, bool aIsValerieDateUnlocked)
	{
		// Works on a copy, so removing entries never changes
		// GameConstants.ShopChristmasPresentItems itself.
		List<string> lPresentItemList = new List<string>(GameConstants.ShopChristmasPresentItems);
		// List.Remove drops only the first match, so each entry of mPresentItemsGotThisRun takes
		// out one copy of its item.
		for (int p = 0; p < mPresentItemsGotThisRun.Count; p++)
		{
			if (lPresentItemList.Contains(mPresentItemsGotThisRun[p])) lPresentItemList.Remove(mPresentItemsGotThisRun[p]);
		}
		// The cutoffs are relative to the run length: with TurnsCount 20, valeriedate is dropped
		// from turn 14 on, and drawing, caganer and mindcontrol from turn 16 on.
		if (GameManager.Instance.CurrentTurn >= GameManager.Instance.TurnsCount - 6)
		{
			if (lPresentItemList.Contains("valeriedate")) lPresentItemList.Remove("valeriedate");
		}
		if (GameManager.Instance.CurrentTurn >= GameManager.Instance.TurnsCount - 4)
		{
			if (lPresentItemList.Contains("drawing")) lPresentItemList.Remove("drawing");
			if (lPresentItemList.Contains("caganer")) lPresentItemList.Remove("caganer");
			if (lPresentItemList.Contains("mindcontrol")) lPresentItemList.Remove("mindcontrol");
		}
		// bonestorm can only be picked when its unlock flag is passed as true.
		if (!aIsBonestormUnlocked)
		{
			if (lPresentItemList.Contains("bonestorm")) lPresentItemList.Remove("bonestorm");
		}
		if (!aIsValerieDateUnlocked)
		{
			if (lPresentItemList.Contains("valeriedate")) lPresentItemList.Remove("valeriedate");
		}
		// valeriedate can be removed by any of three checks, and each is guarded by Contains, so a
		// later check that finds it already gone does nothing.
		if (GameManager.Instance.SomeoneHasItem("lorecoupon"))
		{
			if (lPresentItemList.Contains("valeriedate")) lPresentItemList.Remove("valeriedate");
		}
		// When forcing applies and at least one of the four narrative items survived the filters
		// above, the pool is cut down to just those items; if none survived, the whole filtered
		// pool stays.
		if (HasToForceNarrativePresentItem())
		{
			if (lPresentItemList.Contains("drawing") || lPresentItemList.Contains("caganer") || lPresentItemList.Contains("mindcontrol") || lPresentItemList.Contains("valeriedate"))
			{
				// Walks backwards so RemoveAt does not shift the indexes still to be visited.
				for (int p = lPresentItemList.Count - 1; p >= 0; p--)
				{
					if (lPresentItemList[p] != "drawing" && lPresentItemList[p] != "caganer" && lPresentItemList[p] != "mindcontrol" && lPresentItemList[p] != "valeriedate")
					{
						lPresentItemList.RemoveAt(p);
					}
				}
			}
		}
		// The int overload of Random.Range excludes its upper bound, so each remaining item is
		// equally likely; at least one item must survive the filters.
		return lPresentItemList[Random.Range(0, lPresentItemList.Count)];
	}

	/// <summary>
	/// Only records the name in mOnlineSetPresentShopItemToGet; it does not pick or grant anything
	/// itself.
	/// </summary>
	public void OnlineSetPresentShopItemToGet(string aPresentItem)
	{
		mOnlineSetPresentShopItemToGet = aPresentItem;
	}

	/// <summary>
	/// Returns true only when exactly one item bought so far is a present item and that item is not
	/// drawing, caganer, mindcontrol or valeriedate. Example: bought ["Bonestorm"] gives a count of
	/// 1 with no narrative match, so true; ["drawing"] returns false at once; a second present
	/// purchase returns false. A null purchase list, or no present purchases, gives false.
	/// </summary>
	bool HasToForceNarrativePresentItem()
	{
		if (GeneralManager.Instance.Progress_ItemsBought_ItemName == null) return false;
		int lTotalNoPropertyItems = 0;
		for (int p = 0; p < GeneralManager.Instance.Progress_ItemsBought_ItemName.Count; p++)
		{
			for (int i = 0; i < GameConstants.ShopChristmasPresentItems.Length; i++)
			{
				// Only the bought name is lowercased, so the constants are matched as stored;
				// break stops at the first matching constant, so one purchase counts once.
				if (GeneralManager.Instance.Progress_ItemsBought_ItemName[p].ToLower() == GameConstants.ShopChristmasPresentItems[i])
				{
					lTotalNoPropertyItems++;
					if (lTotalNoPropertyItems >= 2)
					{
						return false;
					}
					else if (GameConstants.ShopChristmasPresentItems[i] == "drawing" || GameConstants.ShopChristmasPresentItems[i] == "caganer" || GameConstants.ShopChristmasPresentItems[i] == "mindcontrol" || GameConstants.ShopChristmasPresentItems[i] == "valeriedate")
					{
						return false;
					}
					break;
				}
			}
		}
		if (lTotalNoPropertyItems == 1) return true;
		return false;
	}

	public void StartResultsPage()
	{
		// With both debug flags set, the results page is skipped entirely and the school scene
		// reloads, so no achievements are set.
		if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_LoopGameCycle)
		{
			GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
			return;
		}
		// Calculate and if applies, set achievements related to Money
		for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
		{
			// Thresholds per player: 20 or more sets TIGER_MILLIONAIRE, 99 or more also sets
			// TIGER_BILLIONAIRE, below 0 sets BROKE, and 0 to 19 sets nothing.
			int lSeenMoney = StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], EStat.Money);
			if (lSeenMoney >= 20)
			{
				AchievementsWrapper.SetAchievement(EAchievement.TIGER_MILLIONAIRE);
				if (lSeenMoney >= 99)
				{
					AchievementsWrapper.SetAchievement(EAchievement.TIGER_BILLIONAIRE);
				}
			}
			else if (lSeenMoney < 0)
			{
				AchievementsWrapper.SetAchievement(EAchievement.BROKE);
			}
		}
		GameManager.Instance.ChooseThanksForPlayingNextImage();
		// The coroutine's steps up to its first yield run immediately inside this call.
		StartCoroutine(CoStartResultsPage());
	}

	IEnumerator CoStartResultsPage()
	{
		// Cleared here and not set again anywhere in this coroutine.
		mResultsReadyToSkip = false;
		SetNavigationMode(MapNavigation.ENavigationMode.ResultsPage);
		StatsManager.Instance.FullyLockShowAllStatsBoxes();
		GameManager.Instance.ForceSetCurrentPlayerLabelText(string.Empty);
		// Counts endings from EventManager's conditions, skipping any name containing _EXTRA; if
		// the expansion is neither Vanilla nor DlcST, only the four fixed endings below are
		// counted.
		int lTotalSecretEndings = 0;
		for (int i = 0; i < EventManager.Instance.SecretEndingsConditions.Length; i++)
		{
			if (!EventManager.Instance.SecretEndingsConditions[i].cSecretEndingName.Contains("_EXTRA"))
			{
				// The base game counts only endings tagged Vanilla, while DlcST counts every
				// non-extra ending.
				if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
				{
					if (EventManager.Instance.SecretEndingsConditions[i].cExpansion == EExpansionActive.Vanilla)
					{
						lTotalSecretEndings++;
					}
				}
				else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
				{
					lTotalSecretEndings++;
				}
			}
		}
		// These four endings are added to the total by hand instead of coming from the conditions
		// list.
		lTotalSecretEndings++; // Ghost
		lTotalSecretEndings++; // PrankMasterz
		lTotalSecretEndings++; // Orgy
		lTotalSecretEndings++; // POFU
		int lSeenSecretEndings = 0;
		// These flags let each of the four fixed endings raise the seen count at most once,
		// however often its name appears in the history.
		bool lGhostAdded = false;
		bool lPrankMasterzAdded = false;
		bool lOrgyAdded = false;
		bool lPheelFailureAdded = false;
		if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
		{
			// Progress_SecretEndingsSeenAllTime_Expansion is read with the same index, so it must
			// be at least as long as the name list.
			for (int i = 0; i < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
			{
				if (!GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("_EXTRA"))
				{
					// Matching uses Contains, so any stored name that holds the text as a
					// substring counts as that ending.
					if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_ghost"))
					{
						if (!lGhostAdded)
						{
							lGhostAdded = true;
							lSeenSecretEndings++;
						}
					}
					else if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_prankmasterz"))
					{
						if (!lPrankMasterzAdded)
						{
							lPrankMasterzAdded = true;
							lSeenSecretEndings++;
						}
					}
					else if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_orgy"))
					{
						if (!lOrgyAdded)
						{
							lOrgyAdded = true;
							lSeenSecretEndings++;
						}
					}
					else if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_eelfail"))
					{
						if (!lPheelFailureAdded)
						{
							lPheelFailureAdded = true;
							lSeenSecretEndings++;
						}
					}
					else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
					{
						// Any other ending counts once per list entry: in Vanilla only when tagged
						// Vanilla, in DlcST always.
						if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion[i] == EExpansionActive.Vanilla)
						{
							lSeenSecretEndings++;
						}
					}
					else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
					{
						lSeenSecretEndings++;
					}
				}
			}
		}
		// Calculate and if applies, set achievements related to Secret Endings
		if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
		{
			// The half tier uses integer division, so with 15 endings, 7 seen earns
			// ENDING_EXPLORER; the full tier is checked first and takes precedence.
			if (lSeenSecretEndings >= lTotalSecretEndings)
			{
				AchievementsWrapper.SetAchievement(EAchievement.ENDING_CONNOISSEUR);
			}
			else if (lSeenSecretEndings >= (lTotalSecretEndings / 2))
			{
				AchievementsWrapper.SetAchievement(EAchievement.ENDING_EXPLORER);
			}
		}
		else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
		{
			if (lSeenSecretEndings >= lTotalSecretEndings)
			{
				AchievementsWrapper.SetAchievement(EAchievement.ENDING_FLOOD);
			}
			else if (lSeenSecretEndings >= (lTotalSecretEndings / 2))
			{
				AchievementsWrapper.SetAchievement(EAchievement.ENDING_EXPLORER);
			}
		}
		// ////////////////////////////////////////////////////////////
		int lTotalEvents = 0;
		// Counts events from LastStandardEvent + 1 up to, but not including,
		// GetEventIndexLimitToCheck(). Mod events and the Special and Standard types are left
		// out. The outcome total below walks the same range with the same filters.
		for (int i = EventManager.Instance.LastStandardEvent + 1; i < EventManager.Instance.GetEventIndexLimitToCheck(); i++)
		{
			if (!EventManager.Instance.IsIndexModEvent(i))
			{
				if (EventManager.Instance.EventsToUseRuntime[i].EventType != EEventType.Special && EventManager.Instance.EventsToUseRuntime[i].EventType != EEventType.Standard)
				{
					lTotalEvents++;
				}
			}
		}
		// In Vanilla only entries tagged Vanilla count; in DlcST every entry counts whatever its
		// tag; a null list leaves 0.
		int lSeenEvents = 0;
		if (GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion != null)
		{
			if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
			{
				for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion.Count; i++)
				{
					if (GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion[i] == EExpansionActive.Vanilla)
					{
						lSeenEvents++;
					}
				}
			}
			else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
			{
				lSeenEvents = GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion.Count;
			}
		}
		// Calculate and if applies, set achievements related to Events
		if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
		{
			// Example: with 40 events, 20 seen sets WOAH_YOU_REALLY_LIKE_THIS_GAME, and 40 seen
			// sets GO_PLAY_OUTSIDE instead.
			if (lSeenEvents >= lTotalEvents)
			{
				AchievementsWrapper.SetAchievement(EAchievement.GO_PLAY_OUTSIDE);
			}
			else if (lSeenEvents >= (lTotalEvents / 2))
			{
				AchievementsWrapper.SetAchievement(EAchievement.WOAH_YOU_REALLY_LIKE_THIS_GAME);
			}
		}
		else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
		{
			if (lSeenEvents >= lTotalEvents)
			{
				AchievementsWrapper.SetAchievement(EAchievement.EVENT_STORM);
			}
			else if (lSeenEvents >= (lTotalEvents / 2))
			{
				AchievementsWrapper.SetAchievement(EAchievement.WOAH_YOU_REALLY_LIKE_THIS_GAME);
			}
		}
		// ////////////////////////////////////////////////////////////
		int lTotalOutcomes = 0;
		for (int i = EventManager.Instance.LastStandardEvent + 1; i < EventManager.Instance.GetEventIndexLimitToCheck(); i++)
		{
			if (!EventManager.Instance.IsIndexModEvent(i))
			{
				if (EventManager.Instance.EventsToUseRuntime[i].EventType != EEventType.Special && EventManager.Instance.EventsToUseRuntime[i].EventType != EEventType.Standard)
				{
					// Cafeteria and the two interactive types are worth two outcomes and every
					// other counted type four: 3 cafeteria events and 5 others give 6 + 20 = 26.
					if (EventManager.Instance.EventsToUseRuntime[i].EventType == EEventType.Cafeteria || EventManager.Instance.EventsToUseRuntime[i].EventType == EEventType.Interactive_A_ChoosePlayer || EventManager.Instance.EventsToUseRuntime[i].EventType == EEventType.Interactive_B_HelpOrHarm)
					{
						lTotalOutcomes += 2;
					}
					else
					{
						lTotalOutcomes += 4;
					}
				}
			}
		}
		int lSeenOutcomes = 0;
		if (GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion != null)
		{
			for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion.Count; i++)
			{
				// lContinue picks which seen entries contribute, using the same expansion rule as
				// the seen event count.
				bool lContinue = false;
				if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
				{
					if (GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion[i] == EExpansionActive.Vanilla)
					{
						lContinue = true;
					}
				}
				else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST) // If is ST, include all events/outcomes seen
				{
					lContinue = true;
				}
				if (lContinue)
				{
					// Progress_EventsSeenAllTime_Choices is indexed in parallel with the expansion
					// list; each true flag in an entry's array is one seen outcome.
					for (int j = 0; j < GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i].Length; j++)
					{
						if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][j])
						{
							lSeenOutcomes++;
						}
					}
				}
			}
		}
		// Calculate and if applies, set achievements related to Outcomes
		if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
		{
			// Outcomes have only a full-completion tier, with no half-way achievement.
			if (lSeenOutcomes >= lTotalOutcomes)
			{
				AchievementsWrapper.SetAchievement(EAchievement.HONEY_THIS_ISNT_HEALTHY);
			}
		}
		else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
		{
			if (lSeenOutcomes >= lTotalOutcomes)
			{
				AchievementsWrapper.SetAchievement(EAchievement.OUTCOME_TSUNAMI);
			}
		}
		// /////////////////////////
		Results_ThisRun_NewSecretEndingsLabel.text = "0";
		Results_ThisRun_NewEventsLabel.text = "0";
		Results_ThisRun_NewOutcomesLabel.text = "0";
		Results_TotalRuns_SecretEndingsLabel.text = "0" + Results_TotalRuns_SecretEndingsLabel.text.Replace("0", string.Empty) + lTotalSecretEndings.ToString();
		Results_TotalRuns_EventsLabel.text = "0" + Results_TotalRuns_EventsLabel.text.Replace("0", string.Empty) + lTotalEvents.ToString();
		Results_TotalRuns_OutcomesLabel.text = "0" + Results_TotalRuns_OutcomesLabel.text.Replace("0", string.Empty) + lTotalOutcomes.ToString();
		// /////////////////////////
		// Set bar graphs empty
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_SecretEndingsBarFiller.width = Results_TotalRuns_SecretEndingsBarReference.width;
		Results_TotalRuns_SecretEndingsBarFiller.height = Results_TotalRuns_SecretEndingsBarReference.height;
		Results_TotalRuns_SecretEndingsBarFiller.transform.position = Results_TotalRuns_SecretEndingsBarReference.transform.position;
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_EventsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_EventsBarFiller.width = Results_TotalRuns_EventsBarReference.width;
		Results_TotalRuns_EventsBarFiller.height = Results_TotalRuns_EventsBarReference.height;
		Results_TotalRuns_EventsBarFiller.transform.position = Results_TotalRuns_EventsBarReference.transform.position;
		Results_TotalRuns_EventsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_OutcomesBarFiller.width = Results_TotalRuns_OutcomesBarReference.width;
		Results_TotalRuns_OutcomesBarFiller.height = Results_TotalRuns_OutcomesBarReference.height;
		Results_TotalRuns_OutcomesBarFiller.transform.position = Results_TotalRuns_OutcomesBarReference.transform.position;
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		// Set and randomize fav player and npc for results page
		if (GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer)
		{
			// Online, the local player's networked object is asked to choose the awards, passing
			// this client's guid; offline, the awards are computed here and applied right away.
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseResultAwards(Network.player.guid);
		}
		else
		{
			EPlayerColor lPlayer;
			string lPlayerAward;
			string lNpc;
			string lNpcAward;
			CalculateAndGetResultAwards(out lPlayer, out lPlayerAward, out lNpc, out lNpcAward);
			OnlineSetChosenResultAwards(lPlayer, lPlayerAward, lNpc, lNpcAward);
		}
		// Setup initial position
		Results_ThisRunBox.width = Results_ThisRunBoxReference.width;
		Results_ThisRunBox.height = Results_ThisRunBoxReference.height;
		Results_TotalRunsBox.width = Results_TotalRunsBoxReference.width;
		Results_TotalRunsBox.height = Results_TotalRunsBoxReference.height;
		Results_PlayerAwardBox.width = Results_PlayerAwardBoxReference.width;
		Results_PlayerAwardBox.height = Results_PlayerAwardBoxReference.height;
		Results_NpcAwardBox.width = Results_NpcAwardBoxReference.width;
		Results_NpcAwardBox.height = Results_NpcAwardBoxReference.height;
		// The two top boxes start 700 units above their reference spots and the two award boxes
		// 700 below; the tweens later slide each one back to its reference.
		Results_ThisRunBox.transform.localPosition = Results_ThisRunBoxReference.transform.localPosition + Vector3.up * 700;
		Results_TotalRunsBox.transform.localPosition = Results_TotalRunsBoxReference.transform.localPosition + Vector3.up * 700;
		Results_PlayerAwardBox.transform.localPosition = Results_PlayerAwardBoxReference.transform.localPosition - Vector3.up * 700;
		Results_NpcAwardBox.transform.localPosition = Results_NpcAwardBoxReference.transform.localPosition - Vector3.up * 700;
		// Start in place animations
		yield return new WaitForSeconds(0.5f);
		Results_ThisRunBox.width = Results_ThisRunBoxReference.width; // Redundant reset
		Results_ThisRunBox.height = Results_ThisRunBoxReference.height;
		Results_TotalRunsBox.width = Results_TotalRunsBoxReference.width;
		Results_TotalRunsBox.height = Results_TotalRunsBoxReference.height;
		Results_PlayerAwardBox.width = Results_PlayerAwardBoxReference.width;
		Results_PlayerAwardBox.height = Results_PlayerAwardBoxReference.height;
		Results_NpcAwardBox.width = Results_NpcAwardBoxReference.width;
		Results_NpcAwardBox.height = Results_NpcAwardBoxReference.height;
		Results_ThisRunBox.transform.localPosition = Results_ThisRunBoxReference.transform.localPosition + Vector3.up * 700;
		Results_TotalRunsBox.transform.localPosition = Results_TotalRunsBoxReference.transform.localPosition + Vector3.up * 700;
		Results_PlayerAwardBox.transform.localPosition = Results_PlayerAwardBoxReference.transform.localPosition - Vector3.up * 700;
		Results_NpcAwardBox.transform.localPosition = Results_NpcAwardBoxReference.transform.localPosition - Vector3.up * 700;
		// Set bar graphs empty
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_SecretEndingsBarFiller.width = Results_TotalRuns_SecretEndingsBarReference.width;
		Results_TotalRuns_SecretEndingsBarFiller.height = Results_TotalRuns_SecretEndingsBarReference.height;
		Results_TotalRuns_SecretEndingsBarFiller.transform.position = Results_TotalRuns_SecretEndingsBarReference.transform.position;
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_EventsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_EventsBarFiller.width = Results_TotalRuns_EventsBarReference.width;
		Results_TotalRuns_EventsBarFiller.height = Results_TotalRuns_EventsBarReference.height;
		Results_TotalRuns_EventsBarFiller.transform.position = Results_TotalRuns_EventsBarReference.transform.position;
		Results_TotalRuns_EventsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_OutcomesBarFiller.width = Results_TotalRuns_OutcomesBarReference.width;
		Results_TotalRuns_OutcomesBarFiller.height = Results_TotalRuns_OutcomesBarReference.height;
		Results_TotalRuns_OutcomesBarFiller.transform.position = Results_TotalRuns_OutcomesBarReference.transform.position;
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		// /////
		float lWait1 = PositionTime;
		float lWait2 = 0.3f;
		// CoWaitAndAnimateResults runs alongside this coroutine with the seen and total counts;
		// this coroutine does not wait for it.
		StartCoroutine(CoWaitAndAnimateResults(lWait1, lSeenSecretEndings, lTotalSecretEndings, lSeenEvents, lTotalEvents, lSeenOutcomes, lTotalOutcomes));
		// from is read from the current position, which is still the offset start set above, so
		// the box slides in from 700 units away.
		Results_ThisRunBoxTween.from = Results_ThisRunBox.transform.localPosition;
		Results_ThisRunBoxTween.to = Results_ThisRunBoxReference.transform.localPosition;
		Results_ThisRunBoxTween.ResetAndPlayForward();
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_SecretEndingsBarFiller.width = Results_TotalRuns_SecretEndingsBarReference.width;
		Results_TotalRuns_SecretEndingsBarFiller.height = Results_TotalRuns_SecretEndingsBarReference.height;
		Results_TotalRuns_SecretEndingsBarFiller.transform.position = Results_TotalRuns_SecretEndingsBarReference.transform.position;
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_EventsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_EventsBarFiller.width = Results_TotalRuns_EventsBarReference.width;
		Results_TotalRuns_EventsBarFiller.height = Results_TotalRuns_EventsBarReference.height;
		Results_TotalRuns_EventsBarFiller.transform.position = Results_TotalRuns_EventsBarReference.transform.position;
		Results_TotalRuns_EventsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_OutcomesBarFiller.width = Results_TotalRuns_OutcomesBarReference.width;
		Results_TotalRuns_OutcomesBarFiller.height = Results_TotalRuns_OutcomesBarReference.height;
		Results_TotalRuns_OutcomesBarFiller.transform.position = Results_TotalRuns_OutcomesBarReference.transform.position;
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		// Timeline after the 0.5 s wait: the this-run box starts at once, the total-runs box after
		// PositionTime, the player award 0.3 s later, and the npc award after another
		// PositionTime.
		yield return new WaitForSeconds(lWait1);
		Results_TotalRunsBoxTween.from = Results_TotalRunsBox.transform.localPosition;
		Results_TotalRunsBoxTween.to = Results_TotalRunsBoxReference.transform.localPosition;
		Results_TotalRunsBoxTween.ResetAndPlayForward();
		// The bars are emptied again at each step of the timeline, keeping them at zero height
		// while the boxes move.
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_SecretEndingsBarFiller.width = Results_TotalRuns_SecretEndingsBarReference.width;
		Results_TotalRuns_SecretEndingsBarFiller.height = Results_TotalRuns_SecretEndingsBarReference.height;
		Results_TotalRuns_SecretEndingsBarFiller.transform.position = Results_TotalRuns_SecretEndingsBarReference.transform.position;
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_EventsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_EventsBarFiller.width = Results_TotalRuns_EventsBarReference.width;
		Results_TotalRuns_EventsBarFiller.height = Results_TotalRuns_EventsBarReference.height;
		Results_TotalRuns_EventsBarFiller.transform.position = Results_TotalRuns_EventsBarReference.transform.position;
		Results_TotalRuns_EventsBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_OutcomesBarFiller.width = Results_TotalRuns_OutcomesBarReference.width;
		Results_TotalRuns_OutcomesBarFiller.height = Results_TotalRuns_OutcomesBarReference.height;
		Results_TotalRuns_OutcomesBarFiller.transform.position = Results_TotalRuns_OutcomesBarReference.transform.position;
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = new Vector3(1f, 0f, 1f);
		yield return new WaitForSeconds(lWait2);
		Results_PlayerAwardBoxTween.from = Results_PlayerAwardBox.transform.localPosition;
		Results_PlayerAwardBoxTween.to = Results_PlayerAwardBoxReference.transform.localPosition;
		Results_PlayerAwardBoxTween.ResetAndPlayForward();
		yield return new WaitForSeconds(lWait1);
		Results_NpcAwardBoxTween.from = Results_NpcAwardBox.transform.localPosition;
		Results_NpcAwardBoxTween.to = Results_NpcAwardBoxReference.transform.localPosition;
		// Nothing follows this tween, so the coroutine ends as soon as the npc box starts moving.
		Results_NpcAwardBoxTween.ResetAndPlayForward();
	}

	/// <summary>
	/// The player is a random active player, so at least one must exist. With three or more
	/// players, the max-stat line is used when HasPlayerMaxStat holds for that player's highest
	/// stat; otherwise the line depends on whether the player's ending npc is "NONE". The npc comes
	/// first from shuffled locked interests that are also ending npcs, then from any ending npc,
	/// then from any lovable npc.
	/// </summary>
	public void CalculateAndGetResultAwards(out EPlayerColor aPlayer, out string aPlayerAward, out string aNpc, out string aNpcAward)
	{
		// Player
		aPlayer = GameManager.Instance.ActivePlayers[Random.Range(0, GameManager.Instance.ActivePlayers.Count)];
		aPlayerAward = string.Empty;
		if (GameManager.Instance.ActivePlayers.Count >= 3)
		{
			EStat lPlayerHighestStat = GetPlayerHighestStat(aPlayer);
			if (HasPlayerMaxStat(aPlayer, lPlayerHighestStat))
			{
				aPlayerAward = GetMaxStatPlayerAwardLine(aPlayer, lPlayerHighestStat);
			}
		}
		// Also reached with fewer than three players, because aPlayerAward is still empty.
		if (aPlayerAward == string.Empty)
		{
			if (GameManager.Instance.GetNpcChosenForEndingForPlayer(aPlayer) == "NONE")
			{
				aPlayerAward = GetAlonePlayerAwardLine(aPlayer);
			}
			else
			{
				aPlayerAward = GetRandomPlayerAwardLine(aPlayer);
			}
		}
		// Npc
		aNpc = string.Empty;
		aNpcAward = string.Empty;
		List<string> lInterestsNpcsPriority = GameManager.Instance.GetAllLockedInterests();
		int lShuffleIndex = lInterestsNpcsPriority.Count;
		// Fisher-Yates shuffle: the int Random.Range excludes its max, so lRand2 lies in
		// 0..lShuffleIndex and each order is equally likely. Example with 3 names: index 2 swaps
		// with one of 0..2, then index 1 swaps with 0 or 1.
		while (lShuffleIndex > 1) // Shuffle npcs
		{
			lShuffleIndex--;
			int lRand2 = Random.Range(0, lShuffleIndex + 1);
			string lTempString = lInterestsNpcsPriority[lRand2];
			lInterestsNpcsPriority[lRand2] = lInterestsNpcsPriority[lShuffleIndex];
			lInterestsNpcsPriority[lShuffleIndex] = lTempString;
		}
		List<string> lNpcEndings = GameManager.Instance.GetNpcsChosenForEnding();
		// There is no break, so the last shuffled interest found among the ending npcs wins; since
		// the order was shuffled, that is a random match.
		for (int i = 0; i < lInterestsNpcsPriority.Count; i++)
		{
			for (int p = 0; p < lNpcEndings.Count; p++)
			{
				if (lInterestsNpcsPriority[i] == lNpcEndings[p])
				{
					aNpc = lInterestsNpcsPriority[i];
				}
			}
		}
		if (aNpc == string.Empty)
		{
			if (lNpcEndings.Count > 0) aNpc = lNpcEndings[Random.Range(0, lNpcEndings.Count)];
		}
		if (aNpc == string.Empty)
		{
			// Last fallback, used when no npc was chosen for any ending.
			aNpc = GameConstants.GetLovableNpcs()[Random.Range(0, GameConstants.GetLovableNpcs().Length)];
		}
		// The npc name is uppercased before the award line is looked up, while aNpc keeps its
		// original case.
		aNpcAward = GetNpcAwardLine(aNpc.ToUpper());
	}
}
