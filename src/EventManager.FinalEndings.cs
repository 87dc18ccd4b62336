using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

public partial class EventManager : MonoBehaviour
{
	#region final endings
	/// <summary>
	/// The first non-mod Special event after the standard ones that carries aTag, as the ghost and
	/// orgy selectors read theirs. Without one the error is logged and aFallback picks the event.
	/// </summary>
	private int GetSpecialEndingEvent(string aTag, Func<int> aFallback)
	{
		for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
		{
			if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special && !IsIndexModEvent(i)
				&& EventsToUseRuntime[i].ArgumentTags != null && Array.IndexOf(EventsToUseRuntime[i].ArgumentTags, aTag) != -1)
			{
				return i;
			}
		}
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ending not found: " + aTag, true);
		return aFallback();
	}

	/// <summary>
	/// Every player gets the prank ending of the NPC chosen. Whether it ends in success or failure
	/// is decided when it ends (L_OnEventEnd), by the player who won PRANKMASTERZBIG3.
	/// </summary>
	public int GetPrankmasterzSpecialEndingEventForNpc(string aNpc)
	{
		return GetSpecialEndingEvent("SECRETENDING_PRANKMASTERZ_" + aNpc, () => GetEndingFailureEventForNpc(aNpc));
	}

	/// <summary>
	/// Like SECRETENDING_SUCCESSORGY, the final prank tags name no NPC; aNpc only goes on to the
	/// fallback.
	/// </summary>
	public int GetPrankmasterzSpecialEndingSuccessFinalEndingEventForNpc(string aNpc)
	{
		return GetSpecialEndingEvent("SECRETENDING_SUCCESSPRANKMASTERZ", () => CalculateAndGetSuccessFinalEnding(aNpc));
	}

	public int GetPrankmasterzSpecialEndingFailureFinalEndingEventForNpc(string aNpc)
	{
		return GetSpecialEndingEvent("SECRETENDING_FAILUREPRANKMASTERZ", CalculateAndGetFailureFinalEnding);
	}

	/// <summary>
	/// The failure counterpart of SECRETENDING_SUCCESSORGY; like it, the tag names no NPC.
	/// </summary>
	public int GetOrgySpecialEndingFailureFinalEndingEvent()
	{
		return GetSpecialEndingEvent("SECRETENDING_FAILUREORGY", CalculateAndGetFailureFinalEnding);
	}

	/// <summary>
	/// The ending of the player whose EEL3 nobody could turn into the eel secret ending.
	/// </summary>
	public int GetMrPheelFailureSpecialEndingEvent(string aNpc)
	{
		return GetSpecialEndingEvent("SECRETENDING_EELFAIL_" + aNpc, () => GetEndingFailureEventForNpc(aNpc));
	}

	/// <summary>
	/// The ending of every other player who chose the NPC that the Mr Pheel ending took.
	/// </summary>
	public int GetMrPheelFailureSpecialEndingEventForOtherPlayer(string aNpc)
	{
		return GetSpecialEndingEvent("SECRETENDING_EELFAIL_OTHER_" + aNpc, () => GetEndingFailureEventForNpc(aNpc));
	}

	/// <summary>
	/// The rejection of a POLLY, SCOTT or LIAM chooser after Fourthwall3.
	/// </summary>
	public int GetFourthWallFailureSpecialEndingEvent(string aNpc)
	{
		return GetSpecialEndingEvent("SECRETENDING_FOURTHWALL_FAILURE_" + aNpc, () => GetEndingFailureEventForNpc(aNpc));
	}

	/// <summary>
	/// Picks at random among the Special events carrying aTag that have not occurred this run, then
	/// among all that carry it. The caller marks the one started as occurred.
	/// </summary>
	private int CalculateAndGetFinalEnding(string aTag)
	{
		List<int> tPossibilities = new List<int>();
		for (int tPass = 0; tPass < 2 && tPossibilities.Count == 0; tPass++)
		{
			for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
			{
				if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special && (tPass == 1 || !mEventsOccurredInThisRun.Contains(i))
					&& EventsToUseRuntime[i].ArgumentTags != null && Array.IndexOf(EventsToUseRuntime[i].ArgumentTags, aTag) != -1)
				{
					tPossibilities.Add(i);
				}
			}
		}
		if (tPossibilities.Count > 0)
		{
			return tPossibilities[Random.Range(0, tPossibilities.Count)];
		}
		GeneralManager.Instance.LogToFileOrConsole("ERROR not found final ending " + aTag, true);
		return LastStandardEvent + 1;
	}

	public int CalculateAndGetSuccessFinalEnding(string aNpc)
	{
		return CalculateAndGetFinalEnding("ENDING_FINALSUCCESS_" + aNpc);
	}

	/// <summary>
	/// Takes no NPC, as the online command carries none: the current player's choice for the prom
	/// tells the lonely failure (ENDING_FINALFAILURE_NONE) from the rejected one.
	/// </summary>
	public int CalculateAndGetFailureFinalEnding()
	{
		return CalculateAndGetFinalEnding(GameManager.Instance.GetNpcChosenForEndingForPlayer(GameManager.Instance.CurrentPlayerColor) == "NONE" ? "ENDING_FINALFAILURE_NONE" : "ENDING_FINALFAILURE");
	}

	private void ChooseFailureFinalEnding()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseFailureFinalEndingEvent(Network.player.guid);
		}
		else
		{
			mThisChosenFinalEnding = CalculateAndGetFailureFinalEnding();
		}
	}

	private void ChooseSuccessFinalEnding(string aNpc)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseSuccessFinalEndingEvent(Network.player.guid, aNpc);
		}
		else
		{
			mThisChosenFinalEnding = CalculateAndGetSuccessFinalEnding(aNpc);
		}
	}

	public void OnlineSetChosenFailureFinalEnding(int aEventChosenByServer)
	{
		mThisChosenFinalEnding = aEventChosenByServer;
	}

	public void OnlineSetChosenSuccessFinalEnding(int aEventChosenByServer)
	{
		mThisChosenFinalEnding = aEventChosenByServer;
	}

	/// <summary>
	/// Runs when a player's failure ending ends: records the failure with aNpc and starts the final
	/// failure event, the ghost one for a player with the ghost prom.
	/// </summary>
	private IEnumerator CoStartFailureFinalEndingEventForPlayer(NGameConstants.EPlayerColor aPlayer, string aNpc)
	{
		GeneralManager.Instance.RegisterProgress_FailureEnding(aNpc);
		if (GameManager.Instance.CheckSpecialEnding_GhostProm(aPlayer))
		{
			StartEvent(GetGhostSpecialEndingFailureFinalEndingEvent(aNpc == "NONE"));
			yield break;
		}
		ChooseFailureFinalEnding();
		yield return CoStartChosenFinalEnding();
	}

	private IEnumerator CoStartSuccessFinalEndingEventForPlayer(NGameConstants.EPlayerColor aPlayer, string aNpc)
	{
		GeneralManager.Instance.RegisterProgress_SuccessEnding(aNpc);
		if (GameManager.Instance.CheckSpecialEnding_GhostProm(aPlayer))
		{
			StartEvent(GetGhostSpecialEndingSuccessFinalEndingEventForNpc(aNpc));
			yield break;
		}
		ChooseSuccessFinalEnding(aNpc);
		yield return CoStartChosenFinalEnding();
	}

	/// <summary>
	/// Waits, as CoStartSuitableEvent does, until the choice is set (online on a later frame).
	/// </summary>
	private IEnumerator CoStartChosenFinalEnding()
	{
		while (mThisChosenFinalEnding == -1)
		{
			yield return null;
		}
		mEventsOccurredInThisRun.Add(mThisChosenFinalEnding);
		StartEvent(mThisChosenFinalEnding);
		mThisChosenFinalEnding = -1;
	}

	/// <summary>
	/// A special prom takes the place of the player's final success ending, so it is recorded as
	/// that success with the NPC the player chose, and marked as occurred.
	/// </summary>
	public void CheckSpecialEnding_SpecialProm(NGameConstants.EPlayerColor aPlayer, int aEndingEventIndex)
	{
		if (aEndingEventIndex <= LastStandardEvent || aEndingEventIndex >= EventsToUseRuntime.Length || EventsToUseRuntime[aEndingEventIndex].EventType != NGameConstants.EEventType.Special)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Special prom ending event not found: " + aEndingEventIndex, true);
			return;
		}
		GeneralManager.Instance.RegisterProgress_SuccessEnding(GameManager.Instance.GetNpcChosenForEndingForPlayer(aPlayer));
		mEventsOccurredInThisRun.Add(aEndingEventIndex);
	}
	#endregion
}
