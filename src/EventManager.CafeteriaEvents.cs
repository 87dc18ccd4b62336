/*
 * Chooses events for two kinds of turn: one interactive C event together with the three players it
 * involves, and the cafeteria tables with an event and a speaker list for each. The interactive C
 * choice groups active players by their locked interest, picks the most shared NPC, keeps the
 * candidate events that feature that NPC, narrows them by other players' interests, applies the
 * more-tags rule and then draws from the first non-empty priority list. The cafeteria choice sorts
 * suitable cafeteria events into three buckets, fills lover tables first with no NPC seated twice,
 * and then fills one more table from a minor NPC who is still free. Failure paths return or store
 * LastStandardEvent + 1 as the default event. Online table results are stored by table number, and
 * the weekend choice is sent online or computed offline.
 */
using NGameConstants;
using System.Collections.Generic;
using UnityEngine;

public partial class EventManager : MonoBehaviour
{
    //========================================
    // OTHER METHODS
    //========================================

    private int GetInteractive_C_Event(List<int>[] aSuitableEvents, ref EPlayerColor aPlayerToPlay, ref EPlayerColor aPlayerTarget1, ref EPlayerColor aPlayerTarget2)
    {
        // Active players and their locked interests come from GameManager, so without it the
        // default event is returned and the three ref players keep the values passed in.
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. GetInteractive_C_Event Function not supported if no GameManager", true, false);
            return this.LastStandardEvent + 1;
        }
        // aSuitableEvents is read below as four priority lists indexed 0 to 3, but only the array
        // and its first list are checked here.
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            return this.LastStandardEvent + 1;
        }
        // Keeps the candidates that feature the chosen NPC in the same four priority slots as
        // aSuitableEvents, so tier order survives each narrowing step.
        List<int>[] loversEvents = new List<int>[4] { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
        // Now we choose the npc whose interest is locked
        List<string> loversLocked = new List<string>();
        // lovers, loversLocked and playersPerLover are parallel lists: index n holds an NPC name,
        // how many active players locked that NPC, and which players they are.
        List<int> lovers = new List<int>();
        List<List<EPlayerColor>> playersPerLover = new List<List<EPlayerColor>>();
        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
        {
            string lover = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
            // A player with no locked interest is logged and skipped, so that player is counted
            // for no NPC and appears in no playersPerLover list.
            if (lover == string.Empty)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.");
                continue;
            }
            // The first player to lock an NPC adds a new entry with count 1, and later players
            // increment it. Locks A, A, B, C give loversLocked [A, B, C] and lovers [2, 1, 1].
            if (loversLocked.Contains(lover))
            {
                lovers[loversLocked.IndexOf(lover)] = lovers[loversLocked.IndexOf(lover)] + 1;
            }
            else
            {
                loversLocked.Add(lover);
                lovers.Add(1);
                playersPerLover.Add(new List<EPlayerColor>());
            }
            playersPerLover[loversLocked.IndexOf(lover)].Add(GameManager.Instance.ActivePlayers[i]);
        }
        // Find the most frequent one
        int maxFrequency = 0;
        List<string> npcsForBestFrequency = new List<string>();
        // Counts are scanned from 4 down, so the first hit is the highest count. With lovers [2,
        // 1, 1] maxFrequency becomes 2 and only A is collected; with [1, 1, 1, 1] all four NPCs
        // tie and all are collected.
        for (int i = 4; i >= 1; i--)
        {
            if (lovers.Contains(i))
            {
                maxFrequency = i;
                for (int j = 0; j < lovers.Count; j++)
                {
                    if (lovers[j] == i && !npcsForBestFrequency.Contains(loversLocked[j]))
                    {
                        npcsForBestFrequency.Add(loversLocked[j]);
                    }
                }
                break;
            }
        }
        // This list is empty only when no player had a locked interest; the first active player
        // then fills all three roles.
        if (npcsForBestFrequency.Count <= 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.", true, false);
            aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
            return this.LastStandardEvent + 1;
        }
        // A tie at the top count is broken uniformly at random.
        string lockedNpc = npcsForBestFrequency[Random.Range(0, npcsForBestFrequency.Count)];
        // With the locked npc, we find the suitable event
        for (int i = 0; i < 4; i++)
        {
            // Keeps only Interactive_C_OtherPlayersStats events whose lover list contains the
            // chosen NPC, each in its original priority slot.
            for (int j = 0; j < aSuitableEvents[i].Count; j++)
            {
                if (this.EventsToUseRuntime[aSuitableEvents[i][j]].EventType == EEventType.Interactive_C_OtherPlayersStats)
                {
                    List<string> lovers2 = GetAllLoversForEvent(aSuitableEvents[i][j]);
                    if (lovers2.Contains(lockedNpc))
                    {
                        loversEvents[i].Add(aSuitableEvents[i][j]);
                    }
                }
            }
        }
        // No event features the chosen NPC, so the first active player fills all three roles and
        // the default event is returned.
        if (loversEvents[0].Count == 0 && loversEvents[1].Count == 0 && loversEvents[2].Count == 0 && loversEvents[3].Count == 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("Interactive C event " + GameManager.Instance.CurrentTurn.ToString() + ": No suitable event found!!! Npc chosen: " + lockedNpc + ".");
            aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
            return this.LastStandardEvent + 1;
        }
        // Then, the 'more tags' rule, if it is active.
        int nextEvent = this.LastStandardEvent + 1;
        // Three or more players share the NPC, so all three roles come from that group. Players
        // are drawn without replacement, so no player fills two roles; with exactly three players
        // in the group the last draw has one choice.
        if (maxFrequency >= 3)
        {
            // CheckMoreTagsRule may cut each priority list down to its more-tags events before the
            // final pick.
            CheckMoreTagsRule(ref loversEvents);
            nextEvent = GetSuitableEventFromPriorities(loversEvents, EEventType.Interactive_C_OtherPlayersStats);
            // We choose the player to play
            List<EPlayerColor> playersList = playersPerLover[loversLocked.IndexOf(lockedNpc)];
            aPlayerToPlay = playersList[Random.Range(0, playersList.Count)];
            // Removing the chosen player from the group means the next draw cannot return that
            // player again.
            playersList.Remove(aPlayerToPlay);
            // We choose the player that will generate the effect
            aPlayerTarget1 = playersList[Random.Range(0, playersList.Count)];
            playersList.Remove(aPlayerTarget1);
            // We choose the player that will make the history happen.
            aPlayerTarget2 = playersList[Random.Range(0, playersList.Count)];
        }
        else if (maxFrequency == 2)
        {
            // This is the mixed case.
            // We choose the players first so we can filter by the leftover npcs
            List<EPlayerColor> playersList = playersPerLover[loversLocked.IndexOf(lockedNpc)];
            // Exactly two players share the NPC: both become targets, and the player to play is
            // the first active player who is neither of them.
            aPlayerTarget1 = playersList[Random.Range(0, playersList.Count)];
            playersList.Remove(aPlayerTarget1);
            aPlayerTarget2 = playersList[Random.Range(0, playersList.Count)];
            // If every active player is one of the two targets, aPlayerToPlay keeps the value
            // passed in.
            for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
            {
                if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget1 && GameManager.Instance.ActivePlayers[i] != aPlayerTarget2)
                {
                    aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
                    break;
                }
            }
            // Now we filter
            string interestToLock = GameManager.Instance.GetPlayerLockedInterest(aPlayerToPlay);
            // The NPC locked by the player to play is used to narrow the events further, so its
            // absence is handled like the other missing-interest cases.
            if (interestToLock == string.Empty)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.");
                aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
                aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
                aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
                return this.LastStandardEvent + 1;
            }
            List<int>[] loversEvents3 = new List<int>[4] { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
            // Keeps the events that also feature the player to play's interest; if none remain,
            // the list filtered only by the chosen NPC is used instead.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < loversEvents[i].Count; j++)
                {
                    List<string> lovers2 = GetAllLoversForEvent(loversEvents[i][j]);
                    if (lovers2.Contains(interestToLock))
                    {
                        loversEvents3[i].Add(loversEvents[i][j]);
                    }
                }
            }
            if (loversEvents3[0].Count == 0 && loversEvents3[1].Count == 0 && loversEvents3[2].Count == 0 && loversEvents3[3].Count == 0)
            {
                CheckMoreTagsRule(ref loversEvents);
                nextEvent = GetSuitableEventFromPriorities(loversEvents, EEventType.Interactive_C_OtherPlayersStats);
            }
            else
            {
                CheckMoreTagsRule(ref loversEvents3);
                nextEvent = GetSuitableEventFromPriorities(loversEvents3, EEventType.Interactive_C_OtherPlayersStats);
            }
        }
        else
        {
            // Each NPC has exactly one player here. The chosen NPC's player becomes target 1, and
            // the first other player in ActivePlayers order becomes target 2.
            aPlayerTarget1 = playersPerLover[loversLocked.IndexOf(lockedNpc)][0];
            for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
            {
                if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget1)
                {
                    aPlayerTarget2 = GameManager.Instance.ActivePlayers[i];
                    break;
                }
            }
            // Narrowing takes two steps, first by target 2's interest and then by the player to
            // play's interest. Whenever a step leaves all four lists empty, the result of the step
            // before it is used.
            string interestToLock = GameManager.Instance.GetPlayerLockedInterest(aPlayerTarget2);
            if (interestToLock == string.Empty)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.");
                aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
                aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
                aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
                return this.LastStandardEvent + 1;
            }
            List<int>[] loversEvents2 = new List<int>[4] { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < loversEvents[i].Count; j++)
                {
                    List<string> lovers2 = GetAllLoversForEvent(loversEvents[i][j]);
                    if (lovers2.Contains(interestToLock))
                    {
                        loversEvents2[i].Add(loversEvents[i][j]);
                    }
                }
            }
            // The player to play is the first active player who is neither target; with only two
            // active players it keeps its incoming value.
            for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
            {
                if (GameManager.Instance.ActivePlayers[i] != aPlayerTarget1 && GameManager.Instance.ActivePlayers[i] != aPlayerTarget2)
                {
                    aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
                    break;
                }
            }
            if (loversEvents2[0].Count == 0 && loversEvents2[1].Count == 0 && loversEvents2[2].Count == 0 && loversEvents2[3].Count == 0)
            {
                CheckMoreTagsRule(ref loversEvents);
                nextEvent = GetSuitableEventFromPriorities(loversEvents, EEventType.Interactive_C_OtherPlayersStats);
            }
            else
            {
                // The second narrowing step needs the player to play's interest, so a missing
                // interest here also returns the default event.
                string interestToLock2 = GameManager.Instance.GetPlayerLockedInterest(aPlayerToPlay);
                if (interestToLock2 == string.Empty)
                {
                    GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.");
                    aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
                    aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
                    aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
                    return this.LastStandardEvent + 1;
                }
                List<int>[] loversEvents3 = new List<int>[4] { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < loversEvents2[i].Count; j++)
                    {
                        List<string> lovers2 = GetAllLoversForEvent(loversEvents2[i][j]);
                        if (lovers2.Contains(interestToLock2))
                        {
                            loversEvents3[i].Add(loversEvents2[i][j]);
                        }
                    }
                }
                // If the second step empties every list, the lists from the first step, filtered
                // by target 2's interest, are used.
                if (loversEvents3[0].Count == 0 && loversEvents3[1].Count == 0 && loversEvents3[2].Count == 0 && loversEvents3[3].Count == 0)
                {
                    CheckMoreTagsRule(ref loversEvents2);
                    nextEvent = GetSuitableEventFromPriorities(loversEvents2, EEventType.Interactive_C_OtherPlayersStats);
                }
                else
                {
                    CheckMoreTagsRule(ref loversEvents3);
                    nextEvent = GetSuitableEventFromPriorities(loversEvents3, EEventType.Interactive_C_OtherPlayersStats);
                }
            }
        }
        // Debug-only trace of the chosen event name, printed only when both debug flags are on.
        if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Interactive C: " + this.EventsToUseRuntime[nextEvent].EventName, false, false);
        }
        return nextEvent;
    }

    /// <summary>
    /// Choose, in descending order regarding their priority lists, an event based on the
    /// possibility that the aCurrentPlayer thinks they can NOT have that event.
    /// </summary>
    private int GetSuitableEventFromPriorities(List<int>[] aPrioritiesLists, EEventType aEventTypeToChoose)
    {
        if (aPrioritiesLists == null || aPrioritiesLists.Length <= 0)
        {
            return this.LastStandardEvent + 1;
        }
        // Lists are checked in order 0 to 3, and the first non-empty list decides the result.
        // Later lists are reached only when every earlier list is empty.
        for (int i = 0; i < 4; i++)
        {
            if (aPrioritiesLists[i].Count > 0)
            {
                // The three interactive types and Item draw uniformly from the tier. Other types
                // prefer events where the current player meets at least one of the two required
                // stats, and draw from the whole tier only when no event qualifies.
                if (aEventTypeToChoose != EEventType.Interactive_A_ChoosePlayer && aEventTypeToChoose != EEventType.Interactive_B_HelpOrHarm && aEventTypeToChoose != EEventType.Interactive_C_OtherPlayersStats && aEventTypeToChoose != EEventType.Item)
                {
                    List<int> eventsPlayerFulfills = new List<int>();
                    for (int j = 0; j < aPrioritiesLists[i].Count; j++)
                    {
                        if (DoesPlayerFulfilAnyStatChoice(GameManager.Instance.CurrentPlayerColor, aPrioritiesLists[i][j]))
                        {
                            eventsPlayerFulfills.Add(aPrioritiesLists[i][j]);
                        }
                    }
                    if (eventsPlayerFulfills.Count > 0)
                    {
                        return eventsPlayerFulfills[Random.Range(0, eventsPlayerFulfills.Count)];
                    }
                    else
                    {
                        return aPrioritiesLists[i][Random.Range(0, aPrioritiesLists[i].Count)];
                    }
                }
                else
                {
                    return aPrioritiesLists[i][Random.Range(0, aPrioritiesLists[i].Count)];
                }
            }
        }
        // All four lists are empty, so the default event is returned.
        return this.LastStandardEvent + 1;
    }

    /// <summary>
    /// Checks a player against both stat options of an event at the threshold for the current turn.
    /// </summary>
    private bool DoesPlayerFulfilAnyStatChoice(EPlayerColor aPlayer, int aEventIndex)
    {
        // The threshold is looked up by the current turn number, so StatThresholds needs an entry
        // for each turn reached.
        int threshold = GameManager.Instance.StatThresholds[GameManager.Instance.CurrentTurn];
        // Meeting either option is enough: with threshold 5 and stats 3 and 6, the result is true.
        return StatsManager.Instance.GetStatInt(aPlayer, this.EventsToUseRuntime[aEventIndex].StatRequired_Option1) >= threshold || StatsManager.Instance.GetStatInt(aPlayer, this.EventsToUseRuntime[aEventIndex].StatRequired_Option2) >= threshold;
    }

    /// <summary>
    /// We assume it is the case a room is in the more tags condition.
    /// </summary>
    private void CheckMoreTagsRule(ref List<int>[] aIndicesToCheck)
    {
        // A null or zero-length array leaves the caller's lists unchanged.
        if (aIndicesToCheck == null || aIndicesToCheck.Length <= 0)
        {
            return;
        }
        // The rule runs only when some more-tags are set, and then only with probability
        // GameConstants.MoreTagsChance, because Random.value is drawn between 0 and 1 on each
        // call.
        if (this.mMoreTags != null && this.mMoreTags.Count > 0 && Random.value < GameConstants.MoreTagsChance)
        {
            List<int>[] eventsWithMoreTags = new List<int>[4] { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
            // Find events that satisfy More Tags
            for (int i = 0; i < 4; i++)
            {
                // Character, topic and argument tags are all checked. An event is added once for
                // each matching tag, so an event with two matching tags appears twice and is twice
                // as likely to win the later uniform pick.
                for (int j = 0; j < aIndicesToCheck[i].Count; j++)
                {
                    if (this.EventsToUseRuntime[aIndicesToCheck[i][j]].CharacterTags != null)
                    {
                        for (int k = 0; k < this.EventsToUseRuntime[aIndicesToCheck[i][j]].CharacterTags.Length; k++)
                        {
                            if (this.mMoreTags.Contains(this.EventsToUseRuntime[aIndicesToCheck[i][j]].CharacterTags[k]))
                            {
                                eventsWithMoreTags[i].Add(aIndicesToCheck[i][j]);
                            }
                        }
                    }
                    if (this.EventsToUseRuntime[aIndicesToCheck[i][j]].TopicTags != null)
                    {
                        for (int k = 0; k < this.EventsToUseRuntime[aIndicesToCheck[i][j]].TopicTags.Length; k++)
                        {
                            if (this.mMoreTags.Contains(this.EventsToUseRuntime[aIndicesToCheck[i][j]].TopicTags[k]))
                            {
                                eventsWithMoreTags[i].Add(aIndicesToCheck[i][j]);
                            }
                        }
                    }
                    if (this.EventsToUseRuntime[aIndicesToCheck[i][j]].ArgumentTags != null)
                    {
                        for (int k = 0; k < this.EventsToUseRuntime[aIndicesToCheck[i][j]].ArgumentTags.Length; k++)
                        {
                            if (this.mMoreTags.Contains(this.EventsToUseRuntime[aIndicesToCheck[i][j]].ArgumentTags[k]))
                            {
                                eventsWithMoreTags[i].Add(aIndicesToCheck[i][j]);
                            }
                        }
                    }
                }
            }
            // Set the indices lists only to those events
            for (int i = 0; i < 4; i++)
            {
                // A priority list is replaced only when at least one of its events matched, so
                // this rule never empties a list. The replacement uses Clear and Add on the
                // existing list objects, so the caller sees the change.
                if (eventsWithMoreTags[i].Count > 0)
                {
                    aIndicesToCheck[i].Clear();
                    for (int j = 0; j < eventsWithMoreTags[i].Count; j++)
                    {
                        aIndicesToCheck[i].Add(eventsWithMoreTags[i][j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills aTablesEvents, which has four slots, and aSpeakersPerTable, which gets one entry per
    /// table with null for a table left empty. aIgnoreUnpopularNpcs skips the exclusion of
    /// unpopular NPCs from lover tables.
    /// </summary>
    public void CalculateCafeteriaEventsForThisTurn(out int[] aTablesEvents, out List<List<string>> aSpeakersPerTable, bool aIgnoreUnpopularNpcs = false)
    {
        // All four tables start on the default event, so an early return leaves each unfilled
        // table on that value.
        aTablesEvents = new int[4] { this.LastStandardEvent + 1, this.LastStandardEvent + 1, this.LastStandardEvent + 1, this.LastStandardEvent + 1 };
        aSpeakersPerTable = new List<List<string>>();
        // The buckets are in priority order: 0 holds mod events not yet seen or failed, 1 other
        // unseen events, and 2 events already seen or failed. Every later pick takes from the
        // lowest-numbered non-empty bucket.
        List<List<int>> possibleEvents = new List<List<int>>() { new List<int>(), new List<int>(), new List<int>() };
        // Only indices after the standard events and below GetEventIndexLimitToCheck are scanned,
        // and only cafeteria events that pass IsEventSuitableForPlaying are kept.
        for (int i = this.LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
        {
            if (this.EventsToUseRuntime[i].EventType == EEventType.Cafeteria && IsEventSuitableForPlaying(i, true))
            {
                if (this.mPastProgressEventsSeen.Contains(i) || this.mPastProgressEventsFailed.Contains(i))
                {
                    possibleEvents[2].Add(i);
                }
                else
                {
                    if (IsIndexModEvent(i))
                    {
                        possibleEvents[0].Add(i);
                    }
                    else
                    {
                        possibleEvents[1].Add(i);
                    }
                }
            }
        }
        // With no candidates, four null speaker entries are added so callers can still index all
        // four tables.
        if (possibleEvents[0].Count == 0 && possibleEvents[1].Count == 0 && possibleEvents[2].Count == 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("Cafeteria turn: No suitable cafeteria event found!!!");
            aSpeakersPerTable.Add(null);
            aSpeakersPerTable.Add(null);
            aSpeakersPerTable.Add(null);
            aSpeakersPerTable.Add(null);
            return;
        }
        List<List<int>> eventsWithLessThanFour = new List<List<int>>() { new List<int>(), new List<int>(), new List<int>() };
        List<List<List<string>>> speakersForEventsWithLessThanFour = new List<List<List<string>>>() { new List<List<string>>(), new List<List<string>>(), new List<List<string>>() };
        for (int i = 0; i < 3; i++)
        {
            // The loop runs backwards so that RemoveAt(j) does not shift entries it has not
            // visited yet. Events with at least one lover move to the lover pools with their
            // speakers at the same index, and the rest stay in possibleEvents for the minor-NPC
            // table.
            for (int j = possibleEvents[i].Count - 1; j >= 0; j--)
            {
                List<string> lovers = GetAllLoversForEvent(possibleEvents[i][j]);
                // Find events with at least one lover.
                if (lovers.Count > 0)
                {
                    eventsWithLessThanFour[i].Add(possibleEvents[i][j]);
                    speakersForEventsWithLessThanFour[i].Add(GetAllSpeakersForEvent(possibleEvents[i][j], true)); // true because we fill it with speakers rather than lovers.
                    possibleEvents[i].RemoveAt(j);
                }
            }
        }
        // ECC part #1: choose npcs with lover events
        int cafeteriaLoversTables = GameConstants.GetCafeteriaLoversTables();
        // In ST, if there are 3 cafeteria lover events, the two most unpopular npcs must not have cafeteria time
        if (!aIgnoreUnpopularNpcs && GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST && cafeteriaLoversTables == 3)
        {
            // In the ST expansion with three lover tables, lover events whose speakers include
            // either of two excluded NPCs are dropped. The two names are fixed when the banned tag
            // is present and otherwise come from Get2MostUnpopularNpcs. Events and speakers are
            // removed at the same index so the two lists stay aligned.
            if (this.mBannedTags.Count > 0 && this.mBannedTags.Contains("FOURTHWALL_BAN"))
            {
                string[] unpopularNpcs2 = new string[2] { "CALCULESTER", "ZOE" };
                for (int i = 0; i < 3; i++)
                {
                    for (int j = speakersForEventsWithLessThanFour[i].Count - 1; j >= 0; j--)
                    {
                        for (int k = 0; k < unpopularNpcs2.Length; k++)
                        {
                            if (speakersForEventsWithLessThanFour[i][j].Contains(unpopularNpcs2[k]))
                            {
                                eventsWithLessThanFour[i].RemoveAt(j);
                                speakersForEventsWithLessThanFour[i].RemoveAt(j);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                string[] unpopularNpcs2 = GameManager.Instance.Get2MostUnpopularNpcs();
                // A null result from Get2MostUnpopularNpcs skips the exclusion.
                if (unpopularNpcs2 != null)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = speakersForEventsWithLessThanFour[i].Count - 1; j >= 0; j--)
                        {
                            for (int k = 0; k < unpopularNpcs2.Length; k++)
                            {
                                if (speakersForEventsWithLessThanFour[i][j].Contains(unpopularNpcs2[k]))
                                {
                                    eventsWithLessThanFour[i].RemoveAt(j);
                                    speakersForEventsWithLessThanFour[i].RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        int currentTable = 0;
        // With that banned tag, each of the two named tags fills one table with the default event
        // and a fixed speaker pair before any lover table. These tables advance currentTable, and
        // their speakers block repeats in the pick loop below.
        if (this.mBannedTags.Count > 0 && this.mBannedTags.Contains("FOURTHWALL_BAN"))
        {
            if (this.mBannedTags.Contains("POLLY"))
            {
                aTablesEvents[currentTable] = this.LastStandardEvent + 1;
                currentTable++;
                List<string> pollySpeakers = new List<string>();
                pollySpeakers.Add("POLLY");
                pollySpeakers.Add("SCOTT");
                aSpeakersPerTable.Add(pollySpeakers);
            }
            if (this.mBannedTags.Contains("LIAM"))
            {
                aTablesEvents[currentTable] = this.LastStandardEvent + 1;
                currentTable++;
                List<string> liamSpeakers = new List<string>();
                liamSpeakers.Add("LIAM");
                liamSpeakers.Add("VERA");
                aSpeakersPerTable.Add(liamSpeakers);
            }
        }
        // Each pass fills the next table with one lover event until cafeteriaLoversTables tables
        // are filled or the pools run out. Because this is a do-while, it runs at least once.
        do
        {
            // Before each pick, lover events with four or more speakers, or with a speaker already
            // seated, are dropped. While no table has speakers yet, this cleaning is skipped.
            if (aSpeakersPerTable.Count > 0)
            {
                // Clean from four or more speakers and from repeated speakers
                for (int i = 0; i < 3; i++)
                {
                    for (int j = speakersForEventsWithLessThanFour[i].Count - 1; j >= 0; j--)
                    {
                        if (speakersForEventsWithLessThanFour[i][j].Count >= 4)
                        {
                            GeneralManager.Instance.LogToFileOrConsole("Cafeteria event with +4 speakers! " + this.EventsToUseRuntime[eventsWithLessThanFour[i][j]].EventName);
                            eventsWithLessThanFour[i].RemoveAt(j);
                            speakersForEventsWithLessThanFour[i].RemoveAt(j);
                            continue;
                        }
                        for (int k = 0; k < aSpeakersPerTable.Count; k++)
                        {
                            bool repeated = false;
                            // A null speaker entry seats nobody, so it blocks no event.
                            if (aSpeakersPerTable[k] != null)
                            {
                                for (int l = 0; l < aSpeakersPerTable[k].Count; l++)
                                {
                                    if (speakersForEventsWithLessThanFour[i][j].Contains(aSpeakersPerTable[k][l]))
                                    {
                                        eventsWithLessThanFour[i].RemoveAt(j);
                                        speakersForEventsWithLessThanFour[i].RemoveAt(j);
                                        repeated = true;
                                        break;
                                    }
                                }
                                if (repeated)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // When the pools run dry, the speaker list is padded with null up to four entries, and
            // each unfilled table keeps the default event.
            if (eventsWithLessThanFour[0].Count == 0 && eventsWithLessThanFour[1].Count == 0 && eventsWithLessThanFour[2].Count == 0)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR! No suitable cafeteria event found!!!");
                while (aSpeakersPerTable.Count < 4)
                {
                    aSpeakersPerTable.Add(null);
                }
                return;
            }
            int randomVariety = -1;
            int randomIndex = -1;
            int chosenEvent = this.LastStandardEvent + 1;
            // The pick is uniform within the lowest-numbered non-empty pool: with pool sizes 0, 3
            // and 5, one of the three events in pool 1 is chosen.
            for (int i = 0; i < 3; i++)
            {
                if (eventsWithLessThanFour[i].Count > 0)
                {
                    randomVariety = i;
                    randomIndex = Random.Range(0, eventsWithLessThanFour[i].Count);
                    chosenEvent = eventsWithLessThanFour[i][randomIndex];
                    break;
                }
            }
            // This guard only logs the problem. Reaching it would need every pool to be empty, and
            // the check above returns before that.
            if (chosenEvent == this.LastStandardEvent + 1 || randomVariety == -1 || randomIndex == -1)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR! No suitable cafeteria event found!!!");
            }
            aTablesEvents[currentTable] = chosenEvent;
            currentTable++;
            aSpeakersPerTable.Add(speakersForEventsWithLessThanFour[randomVariety][randomIndex]);
            // The loop stops as soon as the lover-table quota is reached, before the chosen event
            // is removed from the pools.
            if (currentTable >= cafeteriaLoversTables)
            {
                break;
            }
            // The chosen event leaves the pools so it cannot be picked again, and its speakers are
            // now seated, which the next cleaning pass checks.
            eventsWithLessThanFour[randomVariety].RemoveAt(randomIndex);
            speakersForEventsWithLessThanFour[randomVariety].RemoveAt(randomIndex);
        }
        while (currentTable < cafeteriaLoversTables && (eventsWithLessThanFour[0].Count > 0 || eventsWithLessThanFour[1].Count > 0 || eventsWithLessThanFour[2].Count > 0));
        // All four tables are filled, so no minor-NPC table is added.
        if (currentTable >= 4)
        {
            return;
        }
        // ECC part #2: remove events with repeated npcs
        for (int i = 0; i < 3; i++)
        {
            // Drops non-lover events that share any speaker with a seated table. Events with no
            // speakers are kept. The loop runs backwards so RemoveAt stays safe.
            for (int j = possibleEvents[i].Count - 1; j >= 0; j--)
            {
                List<string> speakers = GetAllSpeakersForEvent(possibleEvents[i][j], true);
                if (speakers.Count > 0)
                {
                    for (int k = 0; k < aSpeakersPerTable.Count; k++)
                    {
                        bool repeated = false;
                        for (int l = 0; l < aSpeakersPerTable[k].Count; l++)
                        {
                            if (speakers.Contains(aSpeakersPerTable[k][l]))
                            {
                                possibleEvents[i].RemoveAt(j);
                                repeated = true;
                                break;
                            }
                        }
                        if (repeated)
                        {
                            break;
                        }
                    }
                }
            }
        }// ECC
        // The seated speakers are passed in so that GetRemainingMinorNpcs can work out which minor
        // NPCs are still free.
        List<string> minorNpcsLeft = GetRemainingMinorNpcs(aSpeakersPerTable);
        if (minorNpcsLeft == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Minor npc event not found.", true, false);
            aTablesEvents[currentTable] = this.LastStandardEvent + 1;
            aSpeakersPerTable.Add(null);
            return;
        }
        // Shuffle minor npcs
        int npcsAmount = minorNpcsLeft.Count;
        // This is a Fisher–Yates shuffle: each step swaps the last unshuffled slot with a random
        // slot at or before it. With three names, slot 2 is first swapped with one of slots 0 to
        // 2, then slot 1 with slot 0 or 1.
        while (npcsAmount > 1)
        {
            npcsAmount--;
            int k = UnityEngine.Random.Range(0, npcsAmount + 1);
            string value = minorNpcsLeft[k];
            minorNpcsLeft[k] = minorNpcsLeft[npcsAmount];
            minorNpcsLeft[npcsAmount] = value;
        }
        // Shuffle events
        for (int i = 0; i < 3; i++)
        {
            // Each bucket is shuffled the same way, so the first-match search below does not
            // favour the scan order within a bucket.
            if (possibleEvents[i].Count > 0)
            {
                npcsAmount = possibleEvents[i].Count;
                while (npcsAmount > 1)
                {
                    npcsAmount--;
                    int k = Random.Range(0, npcsAmount + 1);
                    int value = possibleEvents[i][k];
                    possibleEvents[i][k] = possibleEvents[i][npcsAmount];
                    possibleEvents[i][npcsAmount] = value;
                }
            }
        }
        // With mod events on, the speakers of bucket 0 events move to the front of the NPC list.
        // New names are inserted at slot 0, and names already present are swapped into slot 0, so
        // the speaker handled last ends up tried first.
        if (this.mUseModEvents && possibleEvents[0].Count > 0)
        {
            for (int i = 0; i < possibleEvents[0].Count; i++)
            {
                List<string> speakers2 = GetAllSpeakersForEvent(possibleEvents[0][i], false);
                for (int j = 0; j < speakers2.Count; j++)
                {
                    if (!minorNpcsLeft.Contains(speakers2[j]))
                    {
                        minorNpcsLeft.Insert(0, speakers2[j]);
                    }
                    else
                    {
                        string value = minorNpcsLeft[0];
                        int insertedAmount = minorNpcsLeft.IndexOf(speakers2[j]);
                        minorNpcsLeft[0] = speakers2[j];
                        minorNpcsLeft[insertedAmount] = value;
                    }
                }
            }
        }
        // Take one minor npc and look in which type of NormalEvent they are it
        int indexAsCafeteriaEvent = -1;
        List<string> eventSpeakers = null;
        // Each NPC is tried in list order, and the first event in bucket order 0, 1, 2 that
        // features that NPC wins. On exit eventSpeakers holds that event's speakers.
        for (int i = 0; i < minorNpcsLeft.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                for (int k = 0; k < possibleEvents[j].Count; k++)
                {
                    eventSpeakers = GetAllSpeakersForEvent(possibleEvents[j][k], true);
                    if (eventSpeakers.Count > 0 && eventSpeakers.Contains(minorNpcsLeft[i]))
                    {
                        indexAsCafeteriaEvent = possibleEvents[j][k];
                        break;
                    }
                }
                if (indexAsCafeteriaEvent != -1)
                {
                    break;
                }
            }
            if (indexAsCafeteriaEvent != -1)
            {
                break;
            }
        }
        // No free NPC appears in any remaining event, so the current table gets the default event
        // and a null speaker entry.
        if (indexAsCafeteriaEvent == -1)
        {
            GeneralManager.Instance.LogToFileOrConsole("Cafeteria turn: No suitable cafeteria event found!!!");
            aTablesEvents[currentTable] = this.LastStandardEvent + 1;
            aSpeakersPerTable.Add(null);
            return;
        }
        else if (indexAsCafeteriaEvent == this.LastStandardEvent + 1)
        {
            // The scan starts at this index, so it can be a real match; the error is only logged,
            // and the event is still assigned below.
            GeneralManager.Instance.LogToFileOrConsole("ERROR! No suitable cafeteria event found!!!");
        }
        // eventSpeakers is set whenever a match was found, so the minor-NPC table is filled here
        // with its speakers.
        if (eventSpeakers != null)
        {
            aTablesEvents[currentTable] = indexAsCafeteriaEvent;
            aSpeakersPerTable.Add(eventSpeakers);
        }
    }

    /// <summary>
    /// Stores the event for each table under keys 1 to 5, and a value of -1 leaves that table out.
    /// The collection is cleared first, so no key from an earlier turn remains before the new ones
    /// are added.
    /// </summary>
    public void OnlineSetCafeteriaEventsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event)
    {
        this.mCafeteriaEventsChosenForThisTurn.Clear();
        if (aTable1Event != -1) { this.mCafeteriaEventsChosenForThisTurn.Add(1, aTable1Event); }
        if (aTable2Event != -1) { this.mCafeteriaEventsChosenForThisTurn.Add(2, aTable2Event); }
        if (aTable3Event != -1) { this.mCafeteriaEventsChosenForThisTurn.Add(3, aTable3Event); }
        if (aTable4Event != -1) { this.mCafeteriaEventsChosenForThisTurn.Add(4, aTable4Event); }
        if (aTable5Event != -1) { this.mCafeteriaEventsChosenForThisTurn.Add(5, aTable5Event); }
    }

    /// <summary>
    /// Online play sends the request through LocalOnlinePlayer with the local network player's
    /// guid; offline play computes and sets the weekend event directly.
    /// </summary>
    public void ChooseInteractiveWeekend()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseInteractiveWeekend(Network.player.guid);
        }
        else
        {
            OfflineCalculateAndSetInteractiveWeekend();
        }
    }
}
