/*
 * Decides which ending event each active player gets and the order in which those endings are
 * shown, then converts the results to and from semicolon-separated strings for online play.
 * CalculateEndingsForPlayers reads each player's pick from mPlayersEndingNpcChosen, which needs an
 * entry for every active player, and fills mEndingPlayerOrder, mPlayersEndings (player to event
 * index), mSecretEndingsNpcs and mPlayersWithSuccesOrSecretEnding. The ConvertToOnlineString_
 * methods read those fields, so they belong after the calculation, and the ParseOnlineString_
 * methods rebuild the same list and dictionary shapes from the strings. The last methods pass a
 * new turn order either through the online player object, on the server only, or straight into the
 * CoNewGlobalTurnCallback coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Follows one of three paths. If the Prankmasterz check passes, or else the Orgy check passes,
    /// that path fills the results and returns early. Otherwise the general path collects
    /// secret-ending players and then success players, removes players who lose a shared NPC to a
    /// rival with more love points, and may promote the best near-miss player. It then writes
    /// failures first, successes next and secret endings last, so mEndingPlayerOrder runs from
    /// worst to best outcome.
    /// </summary>
    public void CalculateEndingsForPlayers()
    {
        // Rebuilt on every call. mSecretEndingsNpcs, by contrast, is only created when it is null
        // and otherwise keeps the entries it already holds.
        mPlayersWithSuccesOrSecretEnding = new List<NGameConstants.EPlayerColor>();
        // Players bound for a secret ending on the general path. The EelFail player is put in
        // first, before any secret-ending check runs.
        List<NGameConstants.EPlayerColor> secretEndingPlayers = new List<NGameConstants.EPlayerColor>();
        NGameConstants.EPlayerColor aPrankActivationPlayer;
        // In the Prankmasterz ending, every other player gets the Prankmasterz event for the NPC
        // they chose and the activating player is appended last. mPlayersWithSuccesOrSecretEnding
        // stays empty on this path, and no other ending check runs.
        if (CheckSpecialEnding_Prankmasterz(out aPrankActivationPlayer))
        {
            if (mSecretEndingsNpcs == null)
            {
                mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
            }
            // The activating player is recorded as a secret ending with "NONE" as the NPC name.
            mSecretEndingsNpcs.Add(aPrankActivationPlayer, "NONE");
            mEndingPlayerOrder = new List<NGameConstants.EPlayerColor>();
            mPlayersEndings = new Dictionary<NGameConstants.EPlayerColor, int>();
            // Skipping the activating player here is what makes it come last in the order. The
            // other players keep their ActivePlayers order.
            for (int i = 0; i < ActivePlayers.Count; i++)
            {
                if (ActivePlayers[i] != aPrankActivationPlayer)
                {
                    mEndingPlayerOrder.Add(ActivePlayers[i]);
                    // The dictionary indexer throws KeyNotFoundException if this player has no
                    // chosen-NPC entry.
                    mPlayersEndings.Add(ActivePlayers[i], EventManager.Instance.GetPrankmasterzSpecialEndingEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[i]]));
                }
            }
            mEndingPlayerOrder.Add(aPrankActivationPlayer);
            mPlayersEndings.Add(aPrankActivationPlayer, EventManager.Instance.GetPrankmasterzSpecialEndingEventForNpc(mPlayersEndingNpcChosen[aPrankActivationPlayer]));
            return;
        }
        bool eelFail = false;
        NGameConstants.EPlayerColor aMrPheelAndTheRejectedPlayer;
        // Runs before the Orgy check. Its rewrite of the chosen NPC below stays in the shared
        // dictionary even when the Orgy branch then takes over.
        eelFail = CheckSpecialEnding_EelFail(out aMrPheelAndTheRejectedPlayer);
        if (eelFail)
        {
            secretEndingPlayers.Add(aMrPheelAndTheRejectedPlayer);
            // Overwrites the shared pick, so from here on every lookup for this player sees
            // "MIRANDA". That covers the secret-ending lookup, the failure event chosen later and
            // the string sent by ConvertToOnlineString_PlayersEndingNpcChosen.
            mPlayersEndingNpcChosen[aMrPheelAndTheRejectedPlayer] = "MIRANDA";
        }
        NGameConstants.EPlayerColor aPlayerMakingTheOrgyHappened;
        // In the Orgy ending, only players who chose "NONE" are judged normally. The resulting
        // order is "NONE" failures, then "NONE" successes, then "NONE" secrets, then every player
        // who chose an NPC with the Orgy failure event, and the triggering player last with the
        // Orgy success event.
        if (CheckSpecialEnding_Orgy(out aPlayerMakingTheOrgyHappened))
        {
            if (mSecretEndingsNpcs == null)
            {
                mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
            }
            mSecretEndingsNpcs.Add(aPlayerMakingTheOrgyHappened, "NONE");
            mEndingPlayerOrder = new List<NGameConstants.EPlayerColor>();
            mPlayersEndings = new Dictionary<NGameConstants.EPlayerColor, int>();
            List<NGameConstants.EPlayerColor> orgySecretPlayers = null;
            List<NGameConstants.EPlayerColor> orgySuccessPlayers = null;
            for (int j = 0; j < ActivePlayers.Count; j++)
            {
                // Players who chose an NPC are skipped here and handled by the loop at the end of
                // this branch. Because of the EelFail rewrite, that includes a player whose pick
                // was just changed to "MIRANDA".
                if (ActivePlayers[j] == aPlayerMakingTheOrgyHappened || !(mPlayersEndingNpcChosen[ActivePlayers[j]] == "NONE"))
                {
                    continue;
                }
                // A secret ending takes precedence over success, so a player with any secret
                // ending is not tested for success.
                List<int> orgySecretEndings = CheckSecretEndingForPlayer(ActivePlayers[j], mPlayersEndingNpcChosen[ActivePlayers[j]]);
                if (orgySecretEndings != null && orgySecretEndings.Count > 0)
                {
                    if (orgySecretPlayers == null)
                    {
                        orgySecretPlayers = new List<NGameConstants.EPlayerColor>();
                    }
                    orgySecretPlayers.Add(ActivePlayers[j]);
                    continue;
                }
                float deltaLovePoints;
                if (CheckSuccessEndingConditionsPerNpc(ActivePlayers[j], mPlayersEndingNpcChosen[ActivePlayers[j]], out deltaLovePoints))
                {
                    if (orgySuccessPlayers == null)
                    {
                        orgySuccessPlayers = new List<NGameConstants.EPlayerColor>();
                    }
                    orgySuccessPlayers.Add(ActivePlayers[j]);
                }
            }
            // Any "NONE" player who is neither a secret nor a success candidate fails. These
            // players are added first, so their endings come before the others.
            for (int k = 0; k < ActivePlayers.Count; k++)
            {
                if (ActivePlayers[k] == aPlayerMakingTheOrgyHappened || !(mPlayersEndingNpcChosen[ActivePlayers[k]] == "NONE") || (orgySecretPlayers != null && orgySecretPlayers.Contains(ActivePlayers[k])) || (orgySuccessPlayers != null && orgySuccessPlayers.Contains(ActivePlayers[k])))
                {
                    continue;
                }
                mEndingPlayerOrder.Add(ActivePlayers[k]);
                // A player who passes the GhostProm check gets the ghost variant of the failure
                // event instead of the plain one.
                if (CheckSpecialEnding_GhostProm(ActivePlayers[k]))
                {
                    mPlayersEndings.Add(ActivePlayers[k], EventManager.Instance.GetGhostSpecialEndingFailureEventForNpc("NONE"));
                }
                else
                {
                    mPlayersEndings.Add(ActivePlayers[k], EventManager.Instance.GetEndingFailureEventForNpc("NONE"));
                }
            }
            if (orgySuccessPlayers != null)
            {
                for (int l = 0; l < orgySuccessPlayers.Count; l++)
                {
                    mEndingPlayerOrder.Add(orgySuccessPlayers[l]);
                    // A ghost success is also recorded in mSecretEndingsNpcs under "NONE". Both
                    // success variants count toward mPlayersWithSuccesOrSecretEnding.
                    if (CheckSpecialEnding_GhostProm(orgySuccessPlayers[l]))
                    {
                        if (mSecretEndingsNpcs == null)
                        {
                            mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                        }
                        mSecretEndingsNpcs.Add(orgySuccessPlayers[l], "NONE");
                        mPlayersEndings.Add(orgySuccessPlayers[l], EventManager.Instance.GetGhostSpecialEndingSuccessEventForNpc("NONE"));
                        mPlayersWithSuccesOrSecretEnding.Add(orgySuccessPlayers[l]);
                    }
                    else
                    {
                        mPlayersEndings.Add(orgySuccessPlayers[l], EventManager.Instance.GetEndingSuccessEventForNpc("NONE"));
                        mPlayersWithSuccesOrSecretEnding.Add(orgySuccessPlayers[l]);
                    }
                }
            }
            if (orgySecretPlayers != null)
            {
                for (int m = 0; m < orgySecretPlayers.Count; m++)
                {
                    // Asked again with "NONE", which equals the pick of every player in this list.
                    // Only the first entry of the returned list is used.
                    List<int> secretEndings = CheckSecretEndingForPlayer(orgySecretPlayers[m], "NONE");
                    int secretEndingIndex = -1;
                    if (secretEndings != null && secretEndings.Count > 0)
                    {
                        secretEndingIndex = secretEndings[0];
                    }
                    if (secretEndingIndex != -1)
                    {
                        if (mSecretEndingsNpcs == null)
                        {
                            mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                        }
                        mSecretEndingsNpcs.Add(orgySecretPlayers[m], "NONE");
                        mEndingPlayerOrder.Add(orgySecretPlayers[m]);
                        // The list entry is an index into SecretEndingsConditionsToUseRuntime. The
                        // stored ending is that condition's cSecretEndingIndex, not the list entry
                        // itself.
                        mPlayersEndings.Add(orgySecretPlayers[m], EventManager.Instance.SecretEndingsConditionsToUseRuntime[secretEndingIndex].cSecretEndingIndex);
                        mPlayersWithSuccesOrSecretEnding.Add(orgySecretPlayers[m]);
                    }
                    else
                    {
                        // Fallback if the second lookup finds nothing. The player gets the plain
                        // failure event but is still listed in mPlayersWithSuccesOrSecretEnding.
                        GeneralManager.Instance.LogToFileOrConsole("This should be a secret ending! " + orgySecretPlayers[m], false, true);
                        mEndingPlayerOrder.Add(orgySecretPlayers[m]);
                        mPlayersEndings.Add(orgySecretPlayers[m], EventManager.Instance.GetEndingFailureEventForNpc("NONE"));
                        mPlayersWithSuccesOrSecretEnding.Add(orgySecretPlayers[m]);
                    }
                }
            }
            // Every player who chose an NPC, other than the trigger, fails with the Orgy failure
            // event for that NPC.
            for (int n = 0; n < ActivePlayers.Count; n++)
            {
                if (ActivePlayers[n] != aPlayerMakingTheOrgyHappened && !(mPlayersEndingNpcChosen[ActivePlayers[n]] == "NONE"))
                {
                    mEndingPlayerOrder.Add(ActivePlayers[n]);
                    mPlayersEndings.Add(ActivePlayers[n], EventManager.Instance.GetOrgySpecialEndingFailureEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[n]]));
                }
            }
            mEndingPlayerOrder.Add(aPlayerMakingTheOrgyHappened);
            mPlayersEndings.Add(aPlayerMakingTheOrgyHappened, EventManager.Instance.GetOrgySpecialEndingSuccessEventForNpc(mPlayersEndingNpcChosen[aPlayerMakingTheOrgyHappened]));
            return;
        }
        // General path. A player joins once if at least one secret ending applies, unless already
        // listed (the EelFail player). While eelFail holds, a player whose pick is "MIRANDA" is
        // also kept out.
        for (int playerIndex = 0; playerIndex < ActivePlayers.Count; playerIndex++)
        {
            List<int> playerSecretEndings = CheckSecretEndingForPlayer(ActivePlayers[playerIndex], mPlayersEndingNpcChosen[ActivePlayers[playerIndex]]);
            if (playerSecretEndings != null && playerSecretEndings.Count > 0 && !secretEndingPlayers.Contains(ActivePlayers[playerIndex]) && (!eelFail || !(mPlayersEndingNpcChosen[ActivePlayers[playerIndex]] == "MIRANDA")))
            {
                secretEndingPlayers.Add(ActivePlayers[playerIndex]);
            }
        }
        // Resolves secret players who share an NPC. The loop runs backwards, so Remove at the
        // current index only shifts entries that were already visited.
        if (secretEndingPlayers.Count > 1)
        {
            for (int secretIndex = secretEndingPlayers.Count - 1; secretIndex >= 0; secretIndex--)
            {
                string activeNpc = mPlayersEndingNpcChosen[secretEndingPlayers[secretIndex]];
                List<NGameConstants.EPlayerColor> rivals = null;
                // "NONE" never counts as a shared NPC, so those players always keep their secret
                // ending.
                if (activeNpc != "NONE")
                {
                    // Rivals come from the current list, so a player removed earlier in this loop
                    // no longer competes.
                    for (int otherIndex = 0; otherIndex < secretEndingPlayers.Count; otherIndex++)
                    {
                        if (secretIndex != otherIndex && activeNpc == mPlayersEndingNpcChosen[secretEndingPlayers[otherIndex]])
                        {
                            if (rivals == null)
                            {
                                rivals = new List<NGameConstants.EPlayerColor>();
                            }
                            rivals.Add(secretEndingPlayers[otherIndex]);
                        }
                    }
                }
                if (rivals == null)
                {
                    continue;
                }
                bool keepsNpc = true;
                // Starts at 0, so rivals with negative points never raise it. If own points are
                // also 0, that still counts as a tie below.
                int highestRivalPoints = 0;
                int ownPoints = GetLovePointsFromPlayerToNpc(secretEndingPlayers[secretIndex], activeNpc);
                for (int rivalIndex = 0; rivalIndex < rivals.Count; rivalIndex++)
                {
                    int rivalPoints = GetLovePointsFromPlayerToNpc(rivals[rivalIndex], activeNpc);
                    // One rival with more points is enough to lose. For example, own 5 against
                    // rivals 3 and 7: the rival with 7 breaks the loop and this player is removed.
                    if (rivalPoints > ownPoints)
                    {
                        keepsNpc = false;
                        highestRivalPoints = rivalPoints;
                        break;
                    }
                    if (rivalPoints > highestRivalPoints)
                    {
                        highestRivalPoints = rivalPoints;
                    }
                }
                // A tie keeps the NPC and applies the success love modifiers. For example, A and B
                // both at 5: B ties when visited and stays, then A ties with B and also stays, so
                // both keep the secret ending.
                if (highestRivalPoints == ownPoints)
                {
                    keepsNpc = true;
                    ApplyLoveModificatorsForPlayer(secretEndingPlayers[secretIndex], new string[1] { activeNpc }, aIsSuccess: true, NGameConstants.EEventType.LoveChoice);
                }
                if (!keepsNpc)
                {
                    // Remove matches by value. Each player appears once, so this drops exactly the
                    // entry at secretIndex.
                    secretEndingPlayers.Remove(secretEndingPlayers[secretIndex]);
                }
            }
        }
        // Success candidates exclude secret players, "MIRANDA" pickers while eelFail holds, and
        // anyone whose NPC is already held by a secret player.
        List<NGameConstants.EPlayerColor> successPlayers = new List<NGameConstants.EPlayerColor>();
        List<NGameConstants.EPlayerColor> nearSuccessPlayers = null;
        List<float> nearSuccessDeltas = null;
        for (int candidateIndex = 0; candidateIndex < ActivePlayers.Count; candidateIndex++)
        {
            if (secretEndingPlayers.Contains(ActivePlayers[candidateIndex]) || (eelFail && mPlayersEndingNpcChosen[ActivePlayers[candidateIndex]] == "MIRANDA"))
            {
                continue;
            }
            bool npcTakenBySecret = false;
            if (secretEndingPlayers.Count > 0)
            {
                string chosenNpc = mPlayersEndingNpcChosen[ActivePlayers[candidateIndex]];
                if (chosenNpc != "NONE")
                {
                    for (int otherSecretIndex = 0; otherSecretIndex < secretEndingPlayers.Count; otherSecretIndex++)
                    {
                        string secretNpc = mPlayersEndingNpcChosen[secretEndingPlayers[otherSecretIndex]];
                        if (secretNpc != "NONE" && chosenNpc == secretNpc)
                        {
                            npcTakenBySecret = true;
                            break;
                        }
                    }
                }
            }
            if (npcTakenBySecret)
            {
                continue;
            }
            float candidateDelta;
            // Even on failure, the delta reports how the player stood. A positive delta makes the
            // player a near-success candidate for the fallback below.
            bool isSuccess = CheckSuccessEndingConditionsPerNpc(ActivePlayers[candidateIndex], mPlayersEndingNpcChosen[ActivePlayers[candidateIndex]], out candidateDelta);
            if (isSuccess)
            {
                successPlayers.Add(ActivePlayers[candidateIndex]);
            }
            else if (candidateDelta > 0f)
            {
                if (nearSuccessPlayers == null)
                {
                    nearSuccessPlayers = new List<NGameConstants.EPlayerColor>();
                    // The two near-success lists are created together and stay parallel, one delta
                    // per player at the same index.
                    nearSuccessDeltas = new List<float>();
                }
                nearSuccessPlayers.Add(ActivePlayers[candidateIndex]);
                nearSuccessDeltas.Add(candidateDelta);
            }
        }
        // Same conflict rule as for secret players: a higher rival removes the player, and a tie
        // keeps the NPC and applies the success love modifiers.
        if (successPlayers.Count > 1)
        {
            for (int successIndex = successPlayers.Count - 1; successIndex >= 0; successIndex--)
            {
                string activeNpc2 = mPlayersEndingNpcChosen[successPlayers[successIndex]];
                List<NGameConstants.EPlayerColor> successRivals = null;
                if (activeNpc2 != "NONE")
                {
                    for (int otherSuccessIndex = 0; otherSuccessIndex < successPlayers.Count; otherSuccessIndex++)
                    {
                        if (successIndex != otherSuccessIndex && activeNpc2 == mPlayersEndingNpcChosen[successPlayers[otherSuccessIndex]])
                        {
                            if (successRivals == null)
                            {
                                successRivals = new List<NGameConstants.EPlayerColor>();
                            }
                            successRivals.Add(successPlayers[otherSuccessIndex]);
                        }
                    }
                }
                if (successRivals == null)
                {
                    continue;
                }
                bool keepsSuccessNpc = true;
                int highestSuccessRivalPoints = 0;
                int ownSuccessPoints = GetLovePointsFromPlayerToNpc(successPlayers[successIndex], activeNpc2);
                for (int successRivalIndex = 0; successRivalIndex < successRivals.Count; successRivalIndex++)
                {
                    int successRivalPoints = GetLovePointsFromPlayerToNpc(successRivals[successRivalIndex], activeNpc2);
                    if (successRivalPoints > ownSuccessPoints)
                    {
                        keepsSuccessNpc = false;
                        highestSuccessRivalPoints = successRivalPoints;
                        break;
                    }
                    if (successRivalPoints > highestSuccessRivalPoints)
                    {
                        highestSuccessRivalPoints = successRivalPoints;
                    }
                }
                if (highestSuccessRivalPoints == ownSuccessPoints)
                {
                    keepsSuccessNpc = true;
                    ApplyLoveModificatorsForPlayer(successPlayers[successIndex], new string[1] { activeNpc2 }, aIsSuccess: true, NGameConstants.EEventType.LoveChoice);
                }
                if (!keepsSuccessNpc)
                {
                    successPlayers.Remove(successPlayers[successIndex]);
                }
            }
        }
        // Applies only when nobody has a success or a secret ending. The near-success player with
        // the largest delta is promoted. For deltas 0.5, 2.0 and 2.0, the first player at 2.0
        // wins, because the comparison is strict.
        if (nearSuccessPlayers != null && successPlayers.Count == 0 && secretEndingPlayers.Count == 0)
        {
            NGameConstants.EPlayerColor bestPlayer = nearSuccessPlayers[0];
            // Starts below any delta, since only positive deltas were recorded, so the first entry
            // always replaces it.
            float bestDelta = -1f;
            for (int nearIndex = 0; nearIndex < nearSuccessPlayers.Count; nearIndex++)
            {
                if (nearSuccessDeltas[nearIndex] > bestDelta)
                {
                    bestDelta = nearSuccessDeltas[nearIndex];
                    bestPlayer = nearSuccessPlayers[nearIndex];
                }
            }
            successPlayers.Add(bestPlayer);
        }
        // Recreated here because the two branches above return before reaching this point.
        // Failures are appended first.
        mEndingPlayerOrder = new List<NGameConstants.EPlayerColor>();
        mPlayersEndings = new Dictionary<NGameConstants.EPlayerColor, int>();
        for (int failIndex = 0; failIndex < ActivePlayers.Count; failIndex++)
        {
            if (secretEndingPlayers.Contains(ActivePlayers[failIndex]) || successPlayers.Contains(ActivePlayers[failIndex]))
            {
                continue;
            }
            mEndingPlayerOrder.Add(ActivePlayers[failIndex]);
            // Checks in priority order: GhostProm, then another player who chose "MIRANDA" while
            // eelFail holds, then FourthWallRejection, then the plain failure.
            if (CheckSpecialEnding_GhostProm(ActivePlayers[failIndex]))
            {
                mPlayersEndings.Add(ActivePlayers[failIndex], EventManager.Instance.GetGhostSpecialEndingFailureEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[failIndex]]));
            }
            else if (eelFail && mPlayersEndingNpcChosen[ActivePlayers[failIndex]] == "MIRANDA" && ActivePlayers[failIndex] != aMrPheelAndTheRejectedPlayer)
            {
                mPlayersEndings.Add(ActivePlayers[failIndex], EventManager.Instance.GetMrPheelFailureSpecialEndingEventForOtherPlayer(mPlayersEndingNpcChosen[ActivePlayers[failIndex]]));
            }
            else if (CheckSpecialEnding_FourthWallRejection(ActivePlayers[failIndex]))
            {
                // Either branch leaves the fourth-wall failure event as this player's only entry.
                if (mPlayersEndings.ContainsKey(ActivePlayers[failIndex]))
                {
                    mPlayersEndings[ActivePlayers[failIndex]] = EventManager.Instance.GetFourthWallFailureSpecialEndingEvent(mPlayersEndingNpcChosen[ActivePlayers[failIndex]]);
                }
                else
                {
                    mPlayersEndings.Add(ActivePlayers[failIndex], EventManager.Instance.GetFourthWallFailureSpecialEndingEvent(mPlayersEndingNpcChosen[ActivePlayers[failIndex]]));
                }
            }
            else
            {
                mPlayersEndings.Add(ActivePlayers[failIndex], EventManager.Instance.GetEndingFailureEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[failIndex]]));
            }
        }
        // Successes come after all failures. Only the ghost and plain success branches add the
        // player to mPlayersWithSuccesOrSecretEnding. The MrPheel and fourth-wall branches give a
        // failure event and leave the player out.
        for (int successOrderIndex = 0; successOrderIndex < successPlayers.Count; successOrderIndex++)
        {
            mEndingPlayerOrder.Add(successPlayers[successOrderIndex]);
            if (CheckSpecialEnding_GhostProm(successPlayers[successOrderIndex]))
            {
                if (mSecretEndingsNpcs == null)
                {
                    mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                }
                // A ghost success is recorded as a secret ending with the player's chosen NPC.
                mSecretEndingsNpcs.Add(successPlayers[successOrderIndex], mPlayersEndingNpcChosen[successPlayers[successOrderIndex]]);
                mPlayersEndings.Add(successPlayers[successOrderIndex], EventManager.Instance.GetGhostSpecialEndingSuccessEventForNpc(mPlayersEndingNpcChosen[successPlayers[successOrderIndex]]));
                mPlayersWithSuccesOrSecretEnding.Add(successPlayers[successOrderIndex]);
            }
            else if (eelFail && mPlayersEndingNpcChosen[successPlayers[successOrderIndex]] == "MIRANDA" && successPlayers[successOrderIndex] != aMrPheelAndTheRejectedPlayer)
            {
                mPlayersEndings.Add(successPlayers[successOrderIndex], EventManager.Instance.GetMrPheelFailureSpecialEndingEventForOtherPlayer(mPlayersEndingNpcChosen[successPlayers[successOrderIndex]]));
            }
            else if (CheckSpecialEnding_FourthWallRejection(successPlayers[successOrderIndex]))
            {
                if (mPlayersEndings.ContainsKey(successPlayers[successOrderIndex]))
                {
                    mPlayersEndings[successPlayers[successOrderIndex]] = EventManager.Instance.GetFourthWallFailureSpecialEndingEvent(mPlayersEndingNpcChosen[successPlayers[successOrderIndex]]);
                }
                else
                {
                    mPlayersEndings.Add(successPlayers[successOrderIndex], EventManager.Instance.GetFourthWallFailureSpecialEndingEvent(mPlayersEndingNpcChosen[successPlayers[successOrderIndex]]));
                }
            }
            else
            {
                mPlayersEndings.Add(successPlayers[successOrderIndex], EventManager.Instance.GetEndingSuccessEventForNpc(mPlayersEndingNpcChosen[successPlayers[successOrderIndex]]));
                mPlayersWithSuccesOrSecretEnding.Add(successPlayers[successOrderIndex]);
            }
        }
        // Secret endings come last. The EelFail player and fourth-wall players get failure-type
        // events here but are still recorded in mSecretEndingsNpcs and counted in
        // mPlayersWithSuccesOrSecretEnding.
        for (int secretOrderIndex = 0; secretOrderIndex < secretEndingPlayers.Count; secretOrderIndex++)
        {
            if (eelFail && secretEndingPlayers[secretOrderIndex] == aMrPheelAndTheRejectedPlayer)
            {
                mEndingPlayerOrder.Add(secretEndingPlayers[secretOrderIndex]);
                // The NPC looked up here is "MIRANDA", because of the rewrite near the top of this
                // method.
                mPlayersEndings.Add(secretEndingPlayers[secretOrderIndex], EventManager.Instance.GetMrPheelFailureSpecialEndingEvent(mPlayersEndingNpcChosen[aMrPheelAndTheRejectedPlayer]));
                if (mSecretEndingsNpcs == null)
                {
                    mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                }
                mSecretEndingsNpcs.Add(secretEndingPlayers[secretOrderIndex], "MIRANDA");
                mPlayersWithSuccesOrSecretEnding.Add(secretEndingPlayers[secretOrderIndex]);
            }
            else if (CheckSpecialEnding_FourthWallRejection(secretEndingPlayers[secretOrderIndex]))
            {
                mEndingPlayerOrder.Add(secretEndingPlayers[secretOrderIndex]);
                mPlayersEndings.Add(secretEndingPlayers[secretOrderIndex], EventManager.Instance.GetFourthWallFailureSpecialEndingEvent(mPlayersEndingNpcChosen[secretEndingPlayers[secretOrderIndex]]));
                if (mSecretEndingsNpcs == null)
                {
                    mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                }
                mSecretEndingsNpcs.Add(secretEndingPlayers[secretOrderIndex], mPlayersEndingNpcChosen[secretEndingPlayers[secretOrderIndex]]);
                mPlayersWithSuccesOrSecretEnding.Add(secretEndingPlayers[secretOrderIndex]);
            }
            else
            {
                // Only the first matching secret ending is used, through its cSecretEndingIndex
                // below.
                List<int> chosenSecretEndings = CheckSecretEndingForPlayer(secretEndingPlayers[secretOrderIndex], mPlayersEndingNpcChosen[secretEndingPlayers[secretOrderIndex]]);
                int chosenSecretIndex = -1;
                if (chosenSecretEndings != null && chosenSecretEndings.Count > 0)
                {
                    chosenSecretIndex = chosenSecretEndings[0];
                }
                if (chosenSecretIndex != -1)
                {
                    if (mSecretEndingsNpcs == null)
                    {
                        mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                    }
                    mSecretEndingsNpcs.Add(secretEndingPlayers[secretOrderIndex], mPlayersEndingNpcChosen[secretEndingPlayers[secretOrderIndex]]);
                    mEndingPlayerOrder.Add(secretEndingPlayers[secretOrderIndex]);
                    mPlayersEndings.Add(secretEndingPlayers[secretOrderIndex], EventManager.Instance.SecretEndingsConditionsToUseRuntime[chosenSecretIndex].cSecretEndingIndex);
                    mPlayersWithSuccesOrSecretEnding.Add(secretEndingPlayers[secretOrderIndex]);
                    // After a secret ending is assigned, penalties are checked for each registered
                    // plotline event name. With no names registered, the player is done.
                    if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName == null || GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count <= 0)
                    {
                        continue;
                    }
                    for (int penaltyIndex = 0; penaltyIndex < GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count; penaltyIndex++)
                    {
                        int penaltyEventIndex = -1;
                        // Searches only events after LastStandardEvent. Substring(6) drops the
                        // first six characters of each event name before comparing it with the
                        // penalty name.
                        for (int eventIndex = EventManager.Instance.LastStandardEvent + 1; eventIndex < EventManager.Instance.EventsToUseRuntime.Length; eventIndex++)
                        {
                            if (EventManager.Instance.EventsToUseRuntime[eventIndex].EventName.Substring(6) == GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[penaltyIndex])
                            {
                                penaltyEventIndex = eventIndex;
                                break;
                            }
                        }
                        // A penalty is registered only when the event was found and this player
                        // played it. Each penalty name is checked on its own.
                        if (penaltyEventIndex != -1 && WasEventPlayedByPlayer(secretEndingPlayers[secretOrderIndex], penaltyEventIndex))
                        {
                            GeneralManager.Instance.RegisterProgress_BigPlotlinePenalty(GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[penaltyIndex], 8);
                        }
                    }
                    // Skips the fallback below, which only runs when no secret ending index was
                    // found.
                    continue;
                }
                // Same fallback as in the Orgy branch: the player gets the plain failure event but
                // is still counted in mPlayersWithSuccesOrSecretEnding.
                GeneralManager.Instance.LogToFileOrConsole("This should be a secret ending! " + secretEndingPlayers[secretOrderIndex], false, true);
                mEndingPlayerOrder.Add(secretEndingPlayers[secretOrderIndex]);
                mPlayersEndings.Add(secretEndingPlayers[secretOrderIndex], EventManager.Instance.GetEndingFailureEventForNpc(mPlayersEndingNpcChosen[secretEndingPlayers[secretOrderIndex]]));
                mPlayersWithSuccesOrSecretEnding.Add(secretEndingPlayers[secretOrderIndex]);
            }
        }
        // Each active player should be placed exactly once. A count mismatch is only logged, and
        // the results computed so far are kept.
        if (mEndingPlayerOrder.Count != ActivePlayers.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR calculating player endings", true, false);
        }
    }

    /// <summary>
    /// Joins the enum names of the ending order with ";" and no trailing separator, so two entries
    /// become "First;Second". It reads mEndingPlayerOrder without a null check, so
    /// CalculateEndingsForPlayers must have run first.
    /// </summary>
    public string ConvertToOnlineString_EndingPlayerOrder()
    {
        string result = string.Empty;
        for (int i = 0; i < mEndingPlayerOrder.Count; i++)
        {
            result += mEndingPlayerOrder[i].ToString();
            if (i < mEndingPlayerOrder.Count - 1)
            {
                result += ";";
            }
        }
        return result;
    }

    public string ConvertToOnlineString_PlayersWithSuccesOrSecretEnding()
    {
        // An empty string stands for null, and the parser turns it back into null.
        if (mPlayersWithSuccesOrSecretEnding == null)
        {
            return string.Empty;
        }
        string result = string.Empty;
        for (int i = 0; i < mPlayersWithSuccesOrSecretEnding.Count; i++)
        {
            result += mPlayersWithSuccesOrSecretEnding[i].ToString();
            if (i < mPlayersWithSuccesOrSecretEnding.Count - 1)
            {
                result += ";";
            }
        }
        return result;
    }

    /// <summary>
    /// Splits the dictionary into two strings built from one enumeration, so the player at each
    /// position lines up with the name at the same position. For that alignment to survive parsing,
    /// names must not contain ";".
    /// </summary>
    public void ConvertToOnlineString_SecretEndingsNpcs(out string aSecretEndingsPlayers, out string aSecretEndingsNames)
    {
        if (mSecretEndingsNpcs == null)
        {
            aSecretEndingsPlayers = string.Empty;
            aSecretEndingsNames = string.Empty;
            return;
        }
        List<NGameConstants.EPlayerColor> players = new List<NGameConstants.EPlayerColor>();
        List<string> names = new List<string>();
        foreach (KeyValuePair<NGameConstants.EPlayerColor, string> entry in mSecretEndingsNpcs)
        {
            players.Add(entry.Key);
            names.Add(entry.Value);
        }
        aSecretEndingsPlayers = string.Empty;
        for (int i = 0; i < players.Count; i++)
        {
            aSecretEndingsPlayers += players[i].ToString();
            if (i < players.Count - 1)
            {
                aSecretEndingsPlayers += ";";
            }
        }
        aSecretEndingsNames = string.Empty;
        for (int j = 0; j < names.Count; j++)
        {
            aSecretEndingsNames += names[j].ToString();
            if (j < names.Count - 1)
            {
                aSecretEndingsNames += ";";
            }
        }
    }

    /// <summary>
    /// Same two-string layout, with event indices written as decimal integers.
    /// ParseOnlineString_PlayersEndings reverses it.
    /// </summary>
    public void ConvertToOnlineString_PlayersEndings(out string aEndingsPlayers, out string aEndingsEvents)
    {
        if (mPlayersEndings == null)
        {
            aEndingsPlayers = string.Empty;
            aEndingsEvents = string.Empty;
            return;
        }
        List<NGameConstants.EPlayerColor> players = new List<NGameConstants.EPlayerColor>();
        List<int> events = new List<int>();
        foreach (KeyValuePair<NGameConstants.EPlayerColor, int> entry in mPlayersEndings)
        {
            players.Add(entry.Key);
            events.Add(entry.Value);
        }
        aEndingsPlayers = string.Empty;
        for (int i = 0; i < players.Count; i++)
        {
            aEndingsPlayers += players[i].ToString();
            if (i < players.Count - 1)
            {
                aEndingsPlayers += ";";
            }
        }
        aEndingsEvents = string.Empty;
        for (int j = 0; j < events.Count; j++)
        {
            aEndingsEvents += events[j].ToString();
            if (j < events.Count - 1)
            {
                aEndingsEvents += ";";
            }
        }
    }

    /// <summary>
    /// Same layout for the chosen NPCs. A "MIRANDA" value set by the EelFail rewrite is sent as it
    /// stands.
    /// </summary>
    public void ConvertToOnlineString_PlayersEndingNpcChosen(out string aEndingsPlayers, out string aEndingsNpcs)
    {
        if (mPlayersEndingNpcChosen == null)
        {
            aEndingsPlayers = string.Empty;
            aEndingsNpcs = string.Empty;
            return;
        }
        List<NGameConstants.EPlayerColor> players = new List<NGameConstants.EPlayerColor>();
        List<string> npcs = new List<string>();
        foreach (KeyValuePair<NGameConstants.EPlayerColor, string> entry in mPlayersEndingNpcChosen)
        {
            players.Add(entry.Key);
            npcs.Add(entry.Value);
        }
        aEndingsPlayers = string.Empty;
        for (int i = 0; i < players.Count; i++)
        {
            aEndingsPlayers += players[i].ToString();
            if (i < players.Count - 1)
            {
                aEndingsPlayers += ";";
            }
        }
        aEndingsNpcs = string.Empty;
        for (int j = 0; j < npcs.Count; j++)
        {
            aEndingsNpcs += npcs[j].ToString();
            if (j < npcs.Count - 1)
            {
                aEndingsNpcs += ";";
            }
        }
    }

    /// <summary>
    /// Used for both the ending order and the success-or-secret list. Empty input returns null
    /// rather than an empty list, and empty segments are skipped.
    /// </summary>
    public List<NGameConstants.EPlayerColor> ParseOnlineString_EndingPlayerOrder_PlayersWithSuccesOrSecretEnding(string aStringList)
    {
        if (aStringList == string.Empty)
        {
            return null;
        }
        List<NGameConstants.EPlayerColor> players = new List<NGameConstants.EPlayerColor>();
        char[] separator = new char[1] { ';' };
        string[] parts = aStringList.Split(separator);
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] != string.Empty && parts[i] != null)
            {
                // Enum.Parse throws on a name that is not an EPlayerColor member.
                players.Add((NGameConstants.EPlayerColor)Enum.Parse(typeof(NGameConstants.EPlayerColor), parts[i]));
            }
        }
        return players;
    }

    /// <summary>
    /// Only the player string is checked for empty. Values are matched by position, so the value
    /// string needs at least as many segments, and int.Parse throws on a non-numeric segment.
    /// </summary>
    public Dictionary<NGameConstants.EPlayerColor, int> ParseOnlineString_PlayersEndings(string aStringList1, string aStringList2)
    {
        if (aStringList1 == string.Empty)
        {
            return null;
        }
        Dictionary<NGameConstants.EPlayerColor, int> dictionary = new Dictionary<NGameConstants.EPlayerColor, int>();
        char[] separator = new char[1] { ';' };
        string[] playerParts = aStringList1.Split(separator);
        string[] valueParts = aStringList2.Split(separator);
        for (int i = 0; i < playerParts.Length; i++)
        {
            if (playerParts[i] != string.Empty && playerParts[i] != null)
            {
                // Add throws if the same player appears twice in the string.
                dictionary.Add((NGameConstants.EPlayerColor)Enum.Parse(typeof(NGameConstants.EPlayerColor), playerParts[i]), int.Parse(valueParts[i]));
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Used for both mSecretEndingsNpcs and mPlayersEndingNpcChosen. The values stay strings, and
    /// the same positional matching applies as in the method above.
    /// </summary>
    public Dictionary<NGameConstants.EPlayerColor, string> ParseOnlineString_SecretEndingsNpcs_PlayersEndingNpcChosen(string aStringList1, string aStringList2)
    {
        if (aStringList1 == string.Empty)
        {
            return null;
        }
        Dictionary<NGameConstants.EPlayerColor, string> dictionary = new Dictionary<NGameConstants.EPlayerColor, string>();
        char[] separator = new char[1] { ';' };
        string[] playerParts = aStringList1.Split(separator);
        string[] valueParts = aStringList2.Split(separator);
        for (int i = 0; i < playerParts.Length; i++)
        {
            if (playerParts[i] != string.Empty && playerParts[i] != null)
            {
                dictionary.Add((NGameConstants.EPlayerColor)Enum.Parse(typeof(NGameConstants.EPlayerColor), playerParts[i]), valueParts[i]);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// One entry per active player, in ActivePlayers order. The indexer throws if a player has no
    /// chosen-NPC entry.
    /// </summary>
    public List<string> GetNpcsChosenForEnding()
    {
        List<string> npcs = new List<string>();
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            npcs.Add(mPlayersEndingNpcChosen[ActivePlayers[i]]);
        }
        return npcs;
    }

    /// <summary>
    /// Returns string.Empty for an unknown player, which callers can tell apart from a "NONE" pick.
    /// </summary>
    public string GetNpcChosenForEndingForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        string value;
        if (mPlayersEndingNpcChosen.TryGetValue(aPlayer, out value))
        {
            return value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Reads and clears the flag in one call, so after the flag is set only the first caller sees
    /// true.
    /// </summary>
    public bool CheckWeekendInteractivePlayingAndResetIfTrue()
    {
        if (mWeekendInteractivePlaying)
        {
            mWeekendInteractivePlaying = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// When an online player object exists, the order is sent over the network. Otherwise the turn
    /// coroutine starts at once on this instance.
    /// </summary>
    public void StartNewGlobalTurnCallback(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            OnlineSendNewPlayerOrder(aPlayerNewOrder);
        }
        else
        {
            StartCoroutine(CoNewGlobalTurnCallback(aPlayerNewOrder));
        }
    }

    private void OnlineSendNewPlayerOrder(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        // Only the server sends the order. On a client this call does nothing.
        if (!GeneralManager.Instance.IsOnlineServer)
        {
            return;
        }
        // The network call takes exactly four player slots, so unused slots are filled with Blue
        // and the real count travels alongside. For example, two players X and Y are sent as X, Y,
        // Blue, Blue with count 2. Index 0 is read unconditionally, so the list needs at least one
        // player. Entries beyond the fourth are not sent, although the count still gives the full
        // length.
        List<NGameConstants.EPlayerColor> paddedOrder = new List<NGameConstants.EPlayerColor>();
        paddedOrder.Add(aPlayerNewOrder[0]);
        paddedOrder.Add(NGameConstants.EPlayerColor.Blue);
        paddedOrder.Add(NGameConstants.EPlayerColor.Blue);
        paddedOrder.Add(NGameConstants.EPlayerColor.Blue);
        if (aPlayerNewOrder.Count >= 2)
        {
            paddedOrder[1] = aPlayerNewOrder[1];
        }
        if (aPlayerNewOrder.Count >= 3)
        {
            paddedOrder[2] = aPlayerNewOrder[2];
        }
        if (aPlayerNewOrder.Count >= 4)
        {
            paddedOrder[3] = aPlayerNewOrder[3];
        }
        GeneralManager.Instance.LocalOnlinePlayer.N_OnlineChangePlayerOrder(Network.player.guid, aPlayerNewOrder.Count, paddedOrder[0], paddedOrder[1], paddedOrder[2], paddedOrder[3]);
    }

    /// <summary>
    /// Accepts the same count-plus-four-slots shape. The order is used only if the count matches
    /// this instance's ActivePlayers.Count. On a mismatch the error is logged and the turn
    /// coroutine is not started.
    /// </summary>
    public void OnlineSetNewPlayerOrder(int aPlayerNumber, NGameConstants.EPlayerColor aPlayer1, NGameConstants.EPlayerColor aPlayer2, NGameConstants.EPlayerColor aPlayer3, NGameConstants.EPlayerColor aPlayer4)
    {
        if (aPlayerNumber != ActivePlayers.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Player number mismatch for new player order! Got: " + aPlayerNumber + " ; Had: " + ActivePlayers.Count, true, false);
            return;
        }
        List<NGameConstants.EPlayerColor> newOrder = new List<NGameConstants.EPlayerColor>();
        // Takes only the first aPlayerNumber slots, so the Blue padding is dropped. For example, a
        // count of 3 keeps slots one to three.
        newOrder.Add(aPlayer1);
        if (aPlayerNumber >= 2)
        {
            newOrder.Add(aPlayer2);
        }
        if (aPlayerNumber >= 3)
        {
            newOrder.Add(aPlayer3);
        }
        if (aPlayerNumber >= 4)
        {
            newOrder.Add(aPlayer4);
        }
        StartCoroutine(CoNewGlobalTurnCallback(newOrder));
    }
}
