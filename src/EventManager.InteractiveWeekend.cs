/*
 * Chooses and starts the special events for interactive weekends, shopkeeper visits and character
 * endings, and decides whether an event may play right now. CalculateInteractiveWeekend sorts the
 * eligible events into pools and picks an event and the players for it. It passes only the ref
 * parameters back to the caller. OnlineSetChosenInteractiveWeekend stores that choice in fields
 * and raises a flag, and StartChosenInteractiveEvent or ConfirmWeekendInteractiveEventSlots then
 * act on the stored choice. Throughout, the index LastStandardEvent + 1 is both the default event
 * and the "nothing found" result. mEventsOccurredInThisRun is shared state: starting an event adds
 * its index, and IsEventSuitableForPlaying rejects any index already in it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class EventManager : MonoBehaviour
{
    #region public methods

    /// <summary>
    /// This method calculates which event (and player) should be chosen for an interactive weekend.
    /// But it does not set them into the object, that's done with the next method, SetChosenInteractiveWeekend()
    /// </summary>
    public void CalculateInteractiveWeekend(
        ref int aEventChosen,
        ref int aEnumPlayerToPlay,
        ref int aEnumInteractivePreviousPlayerToPlay2P,
        ref int aEnumInteractivePlayer1,
        ref int aEnumInteractivePlayer2)
    {
        // We first choose between seen, unseen or previously-lost events:
        aEventChosen = LastStandardEvent + 1;

        // Every player output starts at -1, meaning "no player". A branch that never assigns one
        // leaves it at -1, and OnlineSetChosenInteractiveWeekend then keeps the old stored value
        // for that slot.
        aEnumPlayerToPlay = -1;
        aEnumInteractivePlayer1 = -1;
        aEnumInteractivePlayer2 = -1;
        aEnumInteractivePreviousPlayerToPlay2P = -1;

        // Nothing in this method adds to pool 3, so it stays empty. The helper methods receive all
        // four pools.
        List<int>[] aCurrentEventPool = new List<int>[4]; // 0: mod, 1: not seen, previously unsuccesful, 2: seen previously, 3: no use for this possibility, it's overriden later depending on number of active players.
        aCurrentEventPool[0] = new List<int>();
        aCurrentEventPool[1] = new List<int>();
        aCurrentEventPool[2] = new List<int>();
        aCurrentEventPool[3] = new List<int>();

        // 1. Assessing top-level event restriction (from turn X, location, etc).
        // 2. Assessing event tags (Bans from economy mechanics, special characters who have appeared, lost past events, etc).
        // 3. Assessing subevent restrictions (player_count, prerequisite events, locations, ...)
        for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
        {
            // Passing false skips the continuation check, so events that belong to a larger chain
            // can still fill the pools here.
            if (IsEventSuitableForPlaying(i, false) == false)
            {
                continue;
            }

            // The order of these checks decides the pool when an index matches more than one. A
            // seen mod event goes to pool 2, and a failed mod event goes to pool 1. Only mod
            // events that are neither seen nor failed reach pool 0.
            if (mPastProgressEventsSeen.Contains(i))
            {
                aCurrentEventPool[2].Add(i); // These are cuts to players that have already been played, they could be doable now. 
                continue;
            }
            else if (mPastProgressEventsFailed.Contains(i))
            {
                aCurrentEventPool[1].Add(i); // Previously failed cuts. They have input in the design of gameplay.
                continue;
            }
            else if (IsIndexModEvent(i))
            {
                aCurrentEventPool[0].Add(i); // Mod cuts can be played at any time.
                continue;
            }
            else
            {
                aCurrentEventPool[1].Add(i); // New cuts can be played.
                continue;
            }
        }

        // When every pool is empty, the method returns the default event. All player outputs stay
        // at -1.
        if ((aCurrentEventPool[0].Count == 0) &&
            (aCurrentEventPool[1].Count == 0) &&
            (aCurrentEventPool[2].Count == 0) &&
            (aCurrentEventPool[3].Count == 0))
        {
            GeneralManager.Instance.LogToFileOrConsole("No suitable event found!!! Playing default", false, true);
            aEventChosen = LastStandardEvent + 1;
            return;
        }
        else
        {
            // Only counts 1 to 4 have a case. With any other count, including 0, no case runs: the
            // event stays at the default index and all players stay at -1.
            switch (GameManager.Instance.ActivePlayers.Count)
            {
                case 1:
                    GeneralManager.Instance.LogToFileOrConsole("ERROR! Interactive events not supported for 1 player!", false, true);
                    aEventChosen = LastStandardEvent + 1;
                    break;
                // Two players: only a B-type event is tried. The final bool passed to
                // GetInteractive_B_Event is false on the first weekend turn and true on later
                // turns.
                case 2:
                    int tEventToPlay = LastStandardEvent + 1;

                    if (GameManager.Instance.CurrentTurn == GameManager.Instance.FirstWeekendTurnIndex)
                    {
                        // Both ref players start as the first active player. If the helper leaves
                        // them unchanged, that player is the result.
                        NGameConstants.EPlayerColor aPlayerParameter = GameManager.Instance.ActivePlayers[0];
                        NGameConstants.EPlayerColor aPlayer1 = GameManager.Instance.ActivePlayers[0];
                        tEventToPlay = GetInteractive_B_Event(aCurrentEventPool, ref aPlayerParameter, ref aPlayer1, false);
                        aEventChosen = tEventToPlay;
                        aEnumPlayerToPlay = (int)aPlayerParameter;
                        aEnumInteractivePlayer1 = (int)aPlayer1;
                        // The previous-player output is set only on the first weekend turn. Later
                        // weekends leave it at -1, so the stored field keeps its earlier value.
                        aEnumInteractivePreviousPlayerToPlay2P = aEnumPlayerToPlay;
                    }
                    else
                    {
                        NGameConstants.EPlayerColor aPlayerParameter = GameManager.Instance.ActivePlayers[0];
                        NGameConstants.EPlayerColor aPlayer1 = GameManager.Instance.ActivePlayers[0];
                        tEventToPlay = GetInteractive_B_Event(aCurrentEventPool, ref aPlayerParameter, ref aPlayer1, true);
                        aEventChosen = tEventToPlay;
                        aEnumPlayerToPlay = (int)aPlayerParameter;
                        aEnumInteractivePlayer1 = (int)aPlayer1;

                    }
                    // The helper returned the sentinel, so a fixed HelpOrHarm event is looked up
                    // by type and name instead. The name is compared from its seventh character
                    // on, upper-cased. A name shorter than six characters would make Substring
                    // throw.
                    if (tEventToPlay == LastStandardEvent + 1)
                    {
                        GeneralManager.Instance.LogToFileOrConsole("...NOT FOUND INTERACTIVE EVENT, PLAYING FIXED (TEMPORARY!)", false, true);
                        
                        bool aFoundEvent = false;
                        // This search starts at index 0, not at LastStandardEvent + 1 like the
                        // pool loop, and stops at the first match.
                        for (int j = 0; j < GetEventIndexLimitToCheck(); j++)
                        {
                            if (EventsToUseRuntime[j].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm &&
                                EventsToUseRuntime[j].EventName.Substring(6).ToUpper() == "PLAYERORABSURDTHING")
                            {
                                aFoundEvent = true;
                                aEventChosen = j;
                                break;
                            }
                        }
                        if (aFoundEvent)
                        {
                            // Interactive_B_HelpOrHarm
                            aEnumPlayerToPlay = (int)GameManager.Instance.ActivePlayers[1];
                            // In the fixed event the second active player plays and the first is
                            // the interactive target. The previous-player output is not set here.
                            aEnumInteractivePlayer1 = (int)GameManager.Instance.ActivePlayers[0];
                        }
                        else
                        {
                            GeneralManager.Instance.LogToFileOrConsole("Event not found!!! Playing default", false, true);
                            aEventChosen = LastStandardEvent + 1;
                        }

                    }
                    break;
                // Three and four players share one section. The fallback below reads
                // ActivePlayers[2], which exists for both counts.
                case 3:
                case 4:
                    // On the first weekend turn only a C-type event is tried, with one player to
                    // play and two other players.
                    if (GameManager.Instance.CurrentTurn == GameManager.Instance.FirstWeekendTurnIndex)
                    {
                        NGameConstants.EPlayerColor aPlayer = GameManager.Instance.ActivePlayers[0];
                        NGameConstants.EPlayerColor aPlayer1 = GameManager.Instance.ActivePlayers[0];
                        NGameConstants.EPlayerColor aPlayer2 = GameManager.Instance.ActivePlayers[0];

                        tEventToPlay = GetInteractive_C_Event(aCurrentEventPool, ref aPlayer, ref aPlayer1, ref aPlayer2);
                        aEventChosen = tEventToPlay;
                        aEnumPlayerToPlay = (int)aPlayer;
                        aEnumInteractivePlayer1 = (int)aPlayer1;
                        aEnumInteractivePlayer2 = (int)aPlayer2;

                        // No C event was found, so the fixed SEDUCETHEBOUNCER event of type
                        // OtherPlayersStats is looked up. The first three active players fill its
                        // three slots in order.
                        if (tEventToPlay == LastStandardEvent + 1)
                        {
                            GeneralManager.Instance.LogToFileOrConsole("...NOT FOUND INTERACTIVE EVENT, PLAYING FIXED (TEMPORARY!)", false, true);

                            bool aFoundEvent = false;
                            for (int j = 0; j < GetEventIndexLimitToCheck(); j++)
                            {
                                if (EventsToUseRuntime[j].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats &&
                                    EventsToUseRuntime[j].EventName.Substring(6).ToUpper() == "SEDUCETHEBOUNCER")
                                {
                                    aFoundEvent = true;
                                    aEventChosen = j;
                                    break;
                                }
                            }
                            if (aFoundEvent)
                            {
                                aEnumPlayerToPlay = (int)GameManager.Instance.ActivePlayers[0];
                                aEnumInteractivePlayer1 = (int)GameManager.Instance.ActivePlayers[1];
                                aEnumInteractivePlayer2 = (int)GameManager.Instance.ActivePlayers[2];
                            }
                            else
                            {
                                GeneralManager.Instance.LogToFileOrConsole("Event not found!!! Playing default", false, true);
                                aEventChosen = LastStandardEvent + 1;
                            }
                        }
                    }
                    else
                    {
                        // Later weekends try the types in order A, then B, then C. The first
                        // result that is not the sentinel is used, and the method returns at once.
                        NGameConstants.EPlayerColor aPlayer = GameManager.Instance.ActivePlayers[0];
                        NGameConstants.EPlayerColor aPlayer1 = GameManager.Instance.ActivePlayers[0];
                        NGameConstants.EPlayerColor aPlayer2 = GameManager.Instance.ActivePlayers[0];

                        // First, we try one A, 4P event
                        tEventToPlay = GetInteractive_A_Event(aCurrentEventPool, ref aPlayer, ref aPlayer1, ref aPlayer2);
                        if (tEventToPlay != LastStandardEvent + 1)
                        {
                            aEventChosen = tEventToPlay;
                            aEnumPlayerToPlay = (int)aPlayer;
                            aEnumInteractivePlayer1 = (int)aPlayer1;
                            aEnumInteractivePlayer2 = (int)aPlayer2;
                            return;
                        }
                        // The players are still the ones set before the A attempt. A and B share
                        // the same ref variables. A B result sets only the player to play and
                        // player 1, so player 2 stays at -1.
                        tEventToPlay = GetInteractive_B_Event(aCurrentEventPool, ref aPlayer, ref aPlayer1, false);
                        if (tEventToPlay != LastStandardEvent + 1)
                        {
                            aEventChosen = tEventToPlay;
                            aEnumPlayerToPlay = (int)aPlayer;
                            aEnumInteractivePlayer1 = (int)aPlayer1;
                            return;
                        }
                        // C is the last type to try. Its result is written out even if it is the
                        // sentinel, and the fixed-event search below then replaces it.
                        tEventToPlay = GetInteractive_C_Event(aCurrentEventPool, ref aPlayer, ref aPlayer1, ref aPlayer2);
                        aEventChosen = tEventToPlay;
                        aEnumPlayerToPlay = (int)aPlayer;
                        aEnumInteractivePlayer1 = (int)aPlayer1;
                        aEnumInteractivePlayer2 = (int)aPlayer2;

                        if (tEventToPlay == LastStandardEvent + 1)
                        {
                            GeneralManager.Instance.LogToFileOrConsole("...NOT FOUND INTERACTIVE EVENT, PLAYING FIXED (TEMPORARY!)", false, true);

                            bool aFoundEvent = false;
                            for (int j = 0; j < GetEventIndexLimitToCheck(); j++)
                            {
                                if (EventsToUseRuntime[j].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats &&
                                    EventsToUseRuntime[j].EventName.Substring(6).ToUpper() == "SEDUCETHEBOUNCER")
                                {
                                    aFoundEvent = true;
                                    aEventChosen = j;
                                    break;
                                }
                            }
                            if (aFoundEvent)
                            {
                                aEnumPlayerToPlay = (int)GameManager.Instance.ActivePlayers[0];
                                aEnumInteractivePlayer1 = (int)GameManager.Instance.ActivePlayers[1];
                                aEnumInteractivePlayer2 = (int)GameManager.Instance.ActivePlayers[2];
                            }
                            else
                            {
                                GeneralManager.Instance.LogToFileOrConsole("Event not found!!! Playing default", false, true);
                                aEventChosen = LastStandardEvent + 1;
                            }
                        }
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Applies a choice made by CalculateInteractiveWeekend, or any values given in the same -1
    /// convention, to the state that the start methods read. When the event is the default index,
    /// none of the player fields change.
    /// </summary>
    public void OnlineSetChosenInteractiveWeekend(int aEventChosen,
                                    int aEnumPlayerToPlay,
                                    int aEnumInteractivePreviousPlayerToPlay2P,
                                    int aEnumInteractivePlayer1,
                                    int aEnumInteractivePlayer2)
    {
        mInteractiveEventIndexChosen = aEventChosen;

        if (mInteractiveEventIndexChosen != LastStandardEvent + 1)
        {
            // A real event with no player to play gets the first active player, so the start
            // methods always have someone to run it.
            if (aEnumPlayerToPlay == -1)
            {
                // Some grave error
                GeneralManager.Instance.LogToFileOrConsole("ERROR! Invalid player to play interactive event. Setting default player.", true);
                aEnumPlayerToPlay = (int)GameManager.Instance.ActivePlayers[0];
            }
            mInteractive_PlayerToPlay = (NGameConstants.EPlayerColor)aEnumPlayerToPlay;
            // For each slot, -1 means "leave the stored player as it is", not "clear it".
            if (aEnumInteractivePlayer1 != -1)
            {
                mInteractive_Player1 = (NGameConstants.EPlayerColor)aEnumInteractivePlayer1;
            }
            if (aEnumInteractivePlayer2 != -1)
            {
                mInteractive_Player2 = (NGameConstants.EPlayerColor)aEnumInteractivePlayer2;
            }
            if (aEnumInteractivePreviousPlayerToPlay2P != -1)
            {
                mInteractive_PreviousPlayerToPlay2P = (NGameConstants.EPlayerColor)aEnumInteractivePreviousPlayerToPlay2P;
            }
        }

        // The flag is set even for the default event. It stays set until
        // ResetInteractiveWeekendChosenFlag clears it.
        mInteractiveWeekendSetFlag = true;
    }
    public bool IsChosenInteractiveWeekend()
    {
        return mInteractiveWeekendSetFlag;
    }
    public void ResetInteractiveWeekendChosenFlag()
    {
        mInteractiveWeekendSetFlag = false;
    }
    /// <summary>
    /// Runs the calculate and store steps one after the other in this process. The locals start
    /// with the same sentinel and -1 values the calculation itself assigns.
    /// </summary>
    private void OfflineCalculateAndSetInteractiveWeekend()
    {
        int aEventChosen = LastStandardEvent + 1;
        int aEnumPlayerToPlay = -1;
        int aEnumInteractivePreviousPlayerToPlay2P = -1;
        int aEnumInteractivePlayer1 = -1;
        int aEnumInteractivePlayer2 = -1;
        CalculateInteractiveWeekend(ref aEventChosen, ref aEnumPlayerToPlay, ref aEnumInteractivePreviousPlayerToPlay2P, ref aEnumInteractivePlayer1, ref aEnumInteractivePlayer2);
        OnlineSetChosenInteractiveWeekend(aEventChosen, aEnumPlayerToPlay, aEnumInteractivePreviousPlayerToPlay2P, aEnumInteractivePlayer1, aEnumInteractivePlayer2);
    }
    public NGameConstants.EPlayerColor GetPlayerToPlayInteractiveEvent()
    {
        return mInteractive_PlayerToPlay;
    }
    /// <summary>
    /// Hides the slot container before handing the chosen player to GameManager. That player is
    /// whatever the last store step left in mInteractive_PlayerToPlay.
    /// </summary>
    public void ConfirmWeekendInteractiveEventSlots()
    {
        MapNavigation.Instance.WeekendInteractiveSlotsContainer.SetActive(false);
        GameManager.Instance.StartWeekendInteractiveEvent(mInteractive_PlayerToPlay);
    }
    public void StartChosenInteractiveEvent()
    {
        // The index is recorded before starting, so IsEventSuitableForPlaying rejects it for the
        // rest of the run.
        mEventsOccurredInThisRun.Add(mInteractiveEventIndexChosen);
        StartEvent(mInteractiveEventIndexChosen);
    }
    public void StartShopkeeperEvent()
    {
        // Scans all loaded events up to the array length, not up to GetEventIndexLimitToCheck. The
        // first Special event carrying the SHOPKEEPER_SECRET_EVENT argument tag (exact,
        // case-sensitive match) is started. This event is not added to mEventsOccurredInThisRun.
        for(int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if ((EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special) &&
                (EventsToUseRuntime[i].ArgumentTags != null) &&
                (EventsToUseRuntime[i].ArgumentTags.Length > 0))
            {
                for(int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                {
                    if (EventsToUseRuntime[i].ArgumentTags[j] == "SHOPKEEPER_SECRET_EVENT")
                    {
                        StartEvent(i);
                        return;
                    }
                }
            }
        }
        // ERROR default secret shopkeeper event not found!
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Shopkeeper secret event not found", true);
        // When no tagged event exists, the default event plays so that the game still has
        // something to start.
        StartEvent(LastStandardEvent + 1);
    }
    public void CancelBigPlotlinesForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        // Cannot use foreach because we modify the list during iteration, we need a C/C++ for!
        for (int i = mActiveContinuities.Count-1; i >= 0; i--)
        {
            // Only self-continuities of BigPlotline type owned by this player are ended. Each one
            // is reported to GameManager before it leaves the list.
            if (EventsToUseRuntime[mActiveContinuities[i].EventIndexContinuation].EventType == NGameConstants.EEventType.BigPlotline)
            {
                if (mActiveContinuities[i].IsSelfContinuity)
                {
                    if (mActiveContinuities[i].PlayerForSelfContinuity == aPlayer)
                    {
                        GameManager.Instance.EndBigPlotlineForPlayer(aPlayer);
                        mActiveContinuities.RemoveAt(i);
                    }
                }
            }
        }
    }
    #endregion

    #region helper methods

    /// <summary>
    /// Helper function that tells us if an event is fulfilling all requirements to play.
    /// </summary>
    private bool IsEventSuitableForPlaying(int aEventIndex, bool aCheckContinuity)
    {
        // Returns false when there is no GameManager instance. Every check below reads player
        // location or state from it.
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. IsEventSuitableForPlaying Function not supported if no GameManager", true);
            return false;
        }
        // 0. Essential first step, we don't play events that are already part of a bigger event:
        if (aCheckContinuity && mContinuationEvents.Contains(aEventIndex))
        {
            return false;
        }
        // An event runs at most once per run, and locked events never pass.
        if (mEventsOccurredInThisRun.Contains(aEventIndex))
        {
            return false;
        }
        if(mLockedEventsIndices.Contains(aEventIndex))
        {
            return false;
        }
        // Optimization. Don't continue if event can't be played for this character by location.
        if (EventsToUseRuntime[aEventIndex].Location != NGameConstants.ESchoolLocation.None &&
            EventsToUseRuntime[aEventIndex].Location != GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor))
        {
            return false;
        }

        // 2. Assessing event tags.
        if (mBannedTags.Count > 0)
        {
            if (mBannedTags.Contains("FOURTHWALL_BAN") && !IsIndexModEvent(aEventIndex) && EventsToUseRuntime[aEventIndex].EventName.ToUpper().Contains("FOURTHWALL"))
            {
                return true;
            }
            // The COVEN ban does not stop the AngelBlood scenes from playing.
            # region character and topic bans
            if (EventsToUseRuntime[aEventIndex].CharacterTags != null)
            {
                for (int i = 0; i < EventsToUseRuntime[aEventIndex].CharacterTags.Length; i++)
                {
                    if (mBannedTags.Contains(EventsToUseRuntime[aEventIndex].CharacterTags[i]))
                    {
                        if(EventsToUseRuntime[aEventIndex].CharacterTags[i] == "COVEN")
                        {
                            string currentEventName = EventsToUseRuntime[aEventIndex].EventName.Substring(6);
                            if (!IsIndexModEvent(aEventIndex) && (currentEventName == "AngelBlood1" || currentEventName == "AngelBlood2" || currentEventName == "AngelBlood3"))
                            {
                                continue;
                            }
                        }
                        return false;
                    }
                }
            }
            // Topic tags follow the same rule as character tags, including the same COVEN
            // exception.
            if (EventsToUseRuntime[aEventIndex].TopicTags != null)
            {
                for (int i = 0; i < EventsToUseRuntime[aEventIndex].TopicTags.Length; i++)
                {
                    if (mBannedTags.Contains(EventsToUseRuntime[aEventIndex].TopicTags[i]))
                    {
                        if (EventsToUseRuntime[aEventIndex].TopicTags[i] == "COVEN")
                        {
                            string currentEventName = EventsToUseRuntime[aEventIndex].EventName.Substring(6);
                            if (!IsIndexModEvent(aEventIndex) && (currentEventName == "AngelBlood1" || currentEventName == "AngelBlood2" || currentEventName == "AngelBlood3"))
                            {
                                continue;
                            }
                        }
                        return false;
                    }
                }
            }
            // Argument tags have no exceptions: any banned one rejects the event.
            if (EventsToUseRuntime[aEventIndex].ArgumentTags != null)
            {
                for (int i = 0; i < EventsToUseRuntime[aEventIndex].ArgumentTags.Length; i++)
                {
                    if (mBannedTags.Contains(EventsToUseRuntime[aEventIndex].ArgumentTags[i]))
                    {
                        return false;
                    }
                }
            }
            # endregion
        }

        // 3. Assessing subevent restrictions (player_count, prerequsisite events, locations, ...)

        bool aReturn = true;

        // Restrictions are checked in array order. aReturn is reset by each restriction, and the
        // loop stops at the first false result. The final aReturn is therefore false only when
        // some restriction failed.
        if (EventsToUseRuntime[aEventIndex].EventRestrictions != null && EventsToUseRuntime[aEventIndex].EventRestrictions.Length > 0)
        {

            for (int i = 0; i < EventsToUseRuntime[aEventIndex].EventRestrictions.Length; i++)
            {
                // Every restriction must pass; the first that fails ends the check. TrueOrFalse
                // says whether the condition must hold (true) or must not hold (false).
                switch (EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionType)
                {
                    case NGameConstants.EEventRestrictionType.Location:

                        // RestrictionData is parsed as a location name, ignoring case. The result
                        // is true when "player is at that location" equals TrueOrFalse. For
                        // example, TrueOrFalse false means the event plays anywhere except that
                        // location.
                        aReturn = (((NGameConstants.ESchoolLocation)System.Enum.Parse(typeof(NGameConstants.ESchoolLocation), EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData, true)) ==
                            GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor)) == EventsToUseRuntime[aEventIndex].EventRestrictions[i].TrueOrFalse;

                        break;
                    case NGameConstants.EEventRestrictionType.Player_count:

                        // Passes when "active player count equals the number" matches TrueOrFalse.
                        // For example, data "3" with false allows any count except 3.
                        aReturn = (int.Parse(EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData) ==
                        GameManager.Instance.ActivePlayers.Count) == EventsToUseRuntime[aEventIndex].EventRestrictions[i].TrueOrFalse;
                        break;

                    case NGameConstants.EEventRestrictionType.Tag:
                        // Searches through CharacterTags and TopicTags arrays of the event.
                        bool aFoundTag = false;
                        // The tag is searched in topic tags, then argument tags, then character
                        // tags, ignoring case. Each later array is searched only while no match
                        // has been found.
                        if (EventsToUseRuntime[aEventIndex].TopicTags != null && EventsToUseRuntime[aEventIndex].TopicTags.Length > 0)
                        {
                            for (int j = 0; j < EventsToUseRuntime[aEventIndex].TopicTags.Length; j++)
                            {
                                if (EventsToUseRuntime[aEventIndex].TopicTags[j].ToUpper() == EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData.ToUpper())
                                {
                                    aFoundTag = true;
                                }
                            }
                        }
                        if (!aFoundTag && EventsToUseRuntime[aEventIndex].ArgumentTags != null && EventsToUseRuntime[aEventIndex].ArgumentTags.Length > 0)
                        {
                            for (int j = 0; j < EventsToUseRuntime[aEventIndex].ArgumentTags.Length; j++)
                            {
                                if (EventsToUseRuntime[aEventIndex].ArgumentTags[j].ToUpper() == EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData.ToUpper())
                                {
                                    aFoundTag = true;
                                }
                            }
                        }
                        if (!aFoundTag && EventsToUseRuntime[aEventIndex].CharacterTags != null && EventsToUseRuntime[aEventIndex].CharacterTags.Length > 0)
                        {
                            for (int j = 0; j < EventsToUseRuntime[aEventIndex].CharacterTags.Length; j++)
                            {
                                if (EventsToUseRuntime[aEventIndex].CharacterTags[j].ToUpper() == EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData.ToUpper())
                                {
                                    aFoundTag = true;
                                }
                            }
                        }


                        aReturn = aFoundTag == EventsToUseRuntime[aEventIndex].EventRestrictions[i].TrueOrFalse;

                        break;

                    case NGameConstants.EEventRestrictionType.Item:

                        // The item name is upper-cased before GameManager checks whether the
                        // current player holds it.
                        aReturn = GameManager.Instance.DoesPlayerHaveItem(GameManager.Instance.CurrentPlayerColor,
                            EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData.ToUpper()) == EventsToUseRuntime[aEventIndex].EventRestrictions[i].TrueOrFalse;

                        break;

                    case NGameConstants.EEventRestrictionType.Event:

                        // Finds the referenced event by name, from the seventh character on,
                        // ignoring case. The first match is used.
                        int aIndexOfEvent = -1;
                        for (int j = 0; j < EventsToUseRuntime.Length; j++)
                        {
                            if (EventsToUseRuntime[j].EventName.Substring(6).ToUpper() == EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData.ToUpper())
                            {
                                aIndexOfEvent = j;
                                break;
                            }

                        }
                        // When no event has that name, only an error is logged. aReturn keeps the
                        // true it held from earlier, so this restriction counts as passed.
                        if (aIndexOfEvent == -1)
                        {
                            GeneralManager.Instance.LogToFileOrConsole("ERROR! Restriction event not found! -> " + EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData + " present in event " + EventsToUseRuntime[aEventIndex].EventName, true);
                        }
                        else
                        {
                            // Passes when "that event has occurred in this run" matches
                            // TrueOrFalse.
                            aReturn = mEventsOccurredInThisRun.Contains(aIndexOfEvent) == EventsToUseRuntime[aEventIndex].EventRestrictions[i].TrueOrFalse;
                        }
                        break;

                    case NGameConstants.EEventRestrictionType.Love:
                        // We temporarily change the <> codifications by the _ because if not the XML libraries freak out.
                        string testString = EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData.ToUpper().Replace("<", "_");
                        testString = testString.Replace(">", "_");
                        char[] lineSplittingChars = { '_' };

                        // The data holds an NPC name and a threshold separated by < or >. For
                        // example, "npc<5" becomes "NPC_5", which splits into "NPC" and threshold
                        // 5.
                        string[] stringSplit = testString.Split(lineSplittingChars);

                        int aLoveLevel = 0;
                        try
                        {
                            aLoveLevel = int.Parse(stringSplit[1]);
                        }
                        catch
                        {
                            // When the threshold is not a number, the restriction is left without
                            // setting aReturn, so it counts as passed.
                            GeneralManager.Instance.LogToFileOrConsole("Error! Can't parse Love restriction threshold: " + stringSplit[1], true);
                            break;
                        }
                        int prognosedLove = GameManager.Instance.GetLovePointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, stringSplit[0].ToUpper());
                        // With TrueOrFalse true the player needs at least the threshold in love
                        // points for that NPC. With false the player must be strictly below it.
                        if (EventsToUseRuntime[aEventIndex].EventRestrictions[i].TrueOrFalse)
                        {
                            aReturn = (prognosedLove >= aLoveLevel);
                        }
                        else
                        {
                            aReturn = (prognosedLove < aLoveLevel);
                        }
                        break;

                    case NGameConstants.EEventRestrictionType.From_Turn:
                        // In MultiShort and SingleRegular modes, thresholds of 4 or more are
                        // counted back from the end of the game. For example, with TurnsCount 12,
                        // data "5" becomes 12 - (9 - 5) = 8. Data "3" stays 3.
                        int aTranslatedTurn = int.Parse(EventsToUseRuntime[aEventIndex].EventRestrictions[i].RestrictionData);
                        if ((GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.MultiShort) || (GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleRegular))
                        {
                            if (aTranslatedTurn >= 4)
                            {
                                aTranslatedTurn = GameManager.Instance.TurnsCount - (9 - aTranslatedTurn);
                            }
                        }
                        // CurrentTurn is compared plus one. With threshold 8, the event passes
                        // from CurrentTurn 7 onward.
                        aReturn = (GameManager.Instance.CurrentTurn + 1) >= aTranslatedTurn;
                        break;
                }
                if (!aReturn)
                {
                    break;
                }
            }
        }

        // Optimization, events after the mod events not included in play if no expansion.
        if (aEventIndex > LastModEvent && GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
        {
            return false;
        }

        return aReturn;
    }

    /// <summary>
    /// Starts the coroutine only when a GameManager exists. Otherwise it logs an error and starts
    /// nothing.
    /// </summary>
    public void StartSuitableEvent()
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. StartSuitableEvent Function not supported if no GameManager", true);
            return;
        }

        StartCoroutine(CoStartSuitableEvent());
    }
    private IEnumerator CoStartSuitableEvent()
    {
        // ChooseSuitableEvent is called first. The coroutine then checks mThisChosenEvent once per
        // frame until it differs from -1.
        ChooseSuitableEvent();

        // Waiting for an event to be chosen. 
        while (mThisChosenEvent == -1)
        {
            yield return null;
        }

        // The chosen index is recorded, then started. Setting mThisChosenEvent back to -1 makes
        // the next call wait for a fresh choice.
        mEventsOccurredInThisRun.Add(mThisChosenEvent);
        StartEvent(mThisChosenEvent);
        mThisChosenEvent = -1;
    }

    /// <summary>
    /// Looks for Special events tagged ENDING_FAILURE_ plus the NPC string, an exact case-sensitive
    /// match, and returns a random one. The result, even the default, is added to the occurred set,
    /// so a later call prefers a different match.
    /// </summary>
    public int GetEndingFailureEventForNpc(string aNpc)
    {
        int aEndingFailureEventFound = LastStandardEvent + 1; // As a default, play default first weekend, if no match found. 

        List<int> aPossibilities = new List<int>();

        // The first pass skips events already played in this run.
        for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (mEventsOccurredInThisRun.Contains(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "ENDING_FAILURE_" + aNpc)
                        {
                            aPossibilities.Add(i);
                        }
                    }
                }
            }
        }

        if(aPossibilities.Count > 0)
        {
            // Random.Range with int bounds excludes the upper bound. For example, with 3
            // candidates the pick is 0, 1 or 2.
            aEndingFailureEventFound = aPossibilities[Random.Range(0, aPossibilities.Count)];
        }
        else
        {
            // If every match has already played, the search runs again including played events. An
            // ending is repeated rather than lost.
            for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
            {
                if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
                {
                    if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                    {
                        for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                        {
                            if (EventsToUseRuntime[i].ArgumentTags[j] == "ENDING_FAILURE_" + aNpc)
                            {
                                aPossibilities.Add(i);
                            }
                        }
                    }
                }
            }
            if (aPossibilities.Count > 0)
            {
                aEndingFailureEventFound = aPossibilities[Random.Range(0, aPossibilities.Count)];
            }
            else
            {
                // With no match at all, the default event is returned and still recorded as
                // occurred.
                GeneralManager.Instance.LogToFileOrConsole("ERROR not found failure ending for " + aNpc, true);
            }
        }

        mEventsOccurredInThisRun.Add(aEndingFailureEventFound);
        return aEndingFailureEventFound;
    }
    /// <summary>
    /// Same two-pass search as the failure method, using the ENDING_SUCCESS_ tag. It also records
    /// the result and falls back to the default event.
    /// </summary>
    public int GetEndingSuccessEventForNpc(string aNpc)
    {
        int aEndingSuccessEventFound = LastStandardEvent + 1; // As a default, play default first weekend, if no match found. 

        List<int> aPossibilities = new List<int>();

        for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (mEventsOccurredInThisRun.Contains(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "ENDING_SUCCESS_" + aNpc)
                        {
                            aPossibilities.Add(i);
                        }
                    }
                }
            }
        }

        if (aPossibilities.Count > 0)
        {
            aEndingSuccessEventFound = aPossibilities[Random.Range(0, aPossibilities.Count)];
        }
        else
        {
            for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
            {
                if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
                {
                    if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                    {
                        for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                        {
                            if (EventsToUseRuntime[i].ArgumentTags[j] == "ENDING_SUCCESS_" + aNpc)
                            {
                                aPossibilities.Add(i);
                            }
                        }
                    }
                }
            }
            if (aPossibilities.Count > 0)
            {
                aEndingSuccessEventFound = aPossibilities[Random.Range(0, aPossibilities.Count)];
            }
            else
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR not found success ending for " + aNpc, true);
            }
        }

        mEventsOccurredInThisRun.Add(aEndingSuccessEventFound);
        return aEndingSuccessEventFound;
    }

    /// <summary>
    /// Returns the first non-mod Special event tagged SECRETENDING_GHOST_ plus the NPC string,
    /// scanning all loaded events. The first match is returned, not a random one, and it is not
    /// recorded as occurred. When there is no match, it falls back to the regular success ending,
    /// which does record its result.
    /// </summary>
    public int GetGhostSpecialEndingSuccessEventForNpc(string aNpc)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "SECRETENDING_GHOST_" + aNpc)
                        {
                            return i;
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true);
        return GetEndingSuccessEventForNpc(aNpc);
    }
    /// <summary>
    /// The failure tag puts _FAILURE after the NPC string. The orgy failure tag puts FAILURE_
    /// before it.
    /// </summary>
    public int GetGhostSpecialEndingFailureEventForNpc(string aNpc)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == ("SECRETENDING_GHOST_" + aNpc + "_FAILURE"))
                        {
                            return i;
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true);
        return GetEndingFailureEventForNpc(aNpc);
    }



    /// <summary>
    /// Looks for the SUCCESS_GHOST_ tag for this NPC. When there is no match, it falls back to
    /// CalculateAndGetSuccessFinalEnding.
    /// </summary>
    public int GetGhostSpecialEndingSuccessFinalEndingEventForNpc(string aNpc)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "SUCCESS_GHOST_" + aNpc)
                        {
                            return i;
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true);
        return CalculateAndGetSuccessFinalEnding(aNpc);
    }
    /// <summary>
    /// aIsNone chooses which of two fixed tags is searched: FAILURE_GHOST_NONE when true,
    /// FAILURE_GHOST when false. No NPC string is involved. The first matching non-mod Special
    /// event wins.
    /// </summary>
    public int GetGhostSpecialEndingFailureFinalEndingEvent(bool aIsNone)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (aIsNone == false)
                        {
                            if (EventsToUseRuntime[i].ArgumentTags[j] == "FAILURE_GHOST")
                            {
                                return i;
                            }
                        }
                        else
                        {
                            if (EventsToUseRuntime[i].ArgumentTags[j] == "FAILURE_GHOST_NONE")
                            {
                                return i;
                            }
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true);
        // With no match, the general failure final ending is calculated instead.
        return CalculateAndGetFailureFinalEnding();
    }

    /// <summary>
    /// Same first-match search with the SECRETENDING_ORGY_ tag. When there is no match, it falls
    /// back to the regular success ending for the NPC.
    /// </summary>
    public int GetOrgySpecialEndingSuccessEventForNpc(string aNpc)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "SECRETENDING_ORGY_" + aNpc)
                        {
                            return i;
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special orgy ending not found.", true);
        return GetEndingSuccessEventForNpc(aNpc);
    }
    public int GetOrgySpecialEndingFailureEventForNpc(string aNpc)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        // The NPC string comes after the FAILURE_ part of this tag.
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "SECRETENDING_ORGY_FAILURE_" + aNpc)
                        {
                            return i;
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special orgy ending not found.", true);
        return GetEndingFailureEventForNpc(aNpc);
    }



    /// <summary>
    /// The searched tag SECRETENDING_SUCCESSORGY is fixed. aNpc is used only by the fallback when
    /// no tagged event exists.
    /// </summary>
    public int GetOrgySpecialEndingSuccessFinalEndingEventForNpc(string aNpc)
    {
        for (int i = LastStandardEvent + 1; i < EventsToUseRuntime.Length; i++)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special)
            {
                if (IsIndexModEvent(i))
                {
                    continue;
                }
                if (EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
                {
                    for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                    {
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "SECRETENDING_SUCCESSORGY")
                        {
                            return i;
                        }
                    }
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR. Special Orgy ending not found.", true);
        return CalculateAndGetSuccessFinalEnding(aNpc);
    }
    #endregion
}
