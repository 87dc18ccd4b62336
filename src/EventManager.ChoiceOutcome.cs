/*
 * Turns the outcome a player chose for the active event into all of its effects: which scene plays
 * next, sounds, stat or love feedback effects, changes to love interest, plotline and narrator
 * penalties, continuity events queued for later turns, and tag rules that steer which events come
 * next. ManageEventChoiceSelected first copies every option-specific field of
 * EventsToUseRuntime[mEventIndexActive] into locals. It then hands them out to GameManager,
 * GeneralManager, StatsManager and AudioController, branching on event type, game mode and current
 * turn. The method updates state that EventManager keeps between calls: mEventSceneCounter,
 * mLastEventChoiceEnum, mLastLoveNpc, mLastCafeteriaNpcForChangingLock, mActiveContinuities,
 * mBannedTags and mMoreTags. mEventIndexActive must point at the event being resolved before the
 * call. PerformPenaltyReductions handles the end of a session, and ManageEndTurnWithoutEvent
 * applies the interest lock on turns that finish without a choice.
 */
using NGameConstants;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class EventManager : MonoBehaviour
{
    #region EventChoice

    /// <summary>
    /// Resolves one of the four option outcomes for the active event. The first switch gathers
    /// every option-dependent value once, so the rest of the method treats Option1 and Option2,
    /// success and failure, the same way and branches only on event type, game mode and turn. An
    /// enum value outside the four cases keeps the defaults: scene index -1, Boldness, negative
    /// feedback, no loves, no continuity and no tag rules.
    /// </summary>
    private void ManageEventChoiceSelected(EEventChoiceSelected aChoiceSelected)
    {
        // We log the result of the choice on the console, and try to add some metrics on how successful players are with their chosen strategies
        if (GeneralManager.Instance.Debug_EnabledLog)
        {
            GeneralManager.Instance.LogToFileOrConsole("- Output chosen: " + aChoiceSelected + " for " + EventsToUseRuntime[mEventIndexActive].EventName, false, false);
            // Cafeteria, Interactive_A and Interactive_B choices are left out of the per-turn
            // success metric. Further down, their Option1/Option2 split picks a target player or
            // help versus harm, not a pass or fail of the current player.
            if (GeneralManager.Instance.Debug_LogSuccessPerTurn && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Cafeteria
                && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_A_ChoosePlayer
                && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_B_HelpOrHarm)
            {
                // The turn is logged one-based, so a choice on CurrentTurn 0 is recorded as turn
                // 1. The flag is true for either Success outcome, whichever option was picked.
                GeneralManager.Instance.Debug_ChoiceSuccess_Log(GameManager.Instance.CurrentTurn + 1, (aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option2Success));
            }
        }

        // Kept as the enum's integer value, so reordering EEventChoiceSelected changes what is
        // stored here.
        mLastEventChoiceEnum = (int)aChoiceSelected;

        // Helper variables to process correctly the logic of this screen

        int tNextSceneIndex = -1;
        // Boldness is only a placeholder; each handled case replaces it with the stat the picked
        // option required.
        EStat tStatFeedback = EStat.Boldness;
        // True only for the two Success outcomes. It selects the success or failure sound, the
        // direction of the stat feedback and the positive flag passed to several love modifier
        // calls.
        bool tToggleStatFeedbackPositive = false;
        // NPC names whose love values this outcome changes; element zero is treated as the primary
        // NPC everywhere below.
        string[] tLoveFeedback = null;

        // Index into EventsToUseRuntime of the continuity event to queue, or -1 when the outcome
        // queues none.
        int tContinuityToActivate = -1;
        bool tContinuityToActivateIsSelfContinuity = false;

        // Tag lists copied from the outcome and merged into mBannedTags and mMoreTags at the end
        // of the method; null is allowed for both.
        string[] tTagsToBan = null;
        string[] tTagsToSuggest = null;

        switch (aChoiceSelected)
        {
            case EEventChoiceSelected.Option1Success:
                tToggleStatFeedbackPositive = true;
                tNextSceneIndex = EventsToUseRuntime[mEventIndexActive].IndexSceneOfOption1Success;
                tStatFeedback = EventsToUseRuntime[mEventIndexActive].StatRequired_Option1;
                tLoveFeedback = EventsToUseRuntime[mEventIndexActive].Option1Success_Loves;
                // Continuity fields are read only from initialized ContinuityData. Otherwise the
                // -1 default stands, and that later counts as "no continuity", which can end a
                // BigPlotline or Item chain.
                if (EventsToUseRuntime[mEventIndexActive].ContinuityData != null && EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized)
                {
                    tContinuityToActivate = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option1Success_ContinuityIndex;    // may be -1 if none
                    tContinuityToActivateIsSelfContinuity = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option1Success_IsSelfContinuity;
                }
                tTagsToBan = EventsToUseRuntime[mEventIndexActive].Option1Success_RuleNoMoreTags;
                tTagsToSuggest = EventsToUseRuntime[mEventIndexActive].Option1Success_RuleMoreTags;
                break;
            // Failure cases mirror the success ones but read the Failure fields; the stat shown
            // stays the one Option1 required.
            case EEventChoiceSelected.Option1Failure:
                tToggleStatFeedbackPositive = false;
                tNextSceneIndex = EventsToUseRuntime[mEventIndexActive].IndexSceneOfOption1Failure;
                tStatFeedback = EventsToUseRuntime[mEventIndexActive].StatRequired_Option1;
                tLoveFeedback = EventsToUseRuntime[mEventIndexActive].Option1Failure_Loves;
                if (EventsToUseRuntime[mEventIndexActive].ContinuityData != null && EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized)
                {
                    tContinuityToActivate = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option1Failure_ContinuityIndex;    // may be -1 if none
                    tContinuityToActivateIsSelfContinuity = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option1Failure_IsSelfContinuity;
                }
                tTagsToBan = EventsToUseRuntime[mEventIndexActive].Option1Failure_RuleNoMoreTags;
                tTagsToSuggest = EventsToUseRuntime[mEventIndexActive].Option1Failure_RuleMoreTags;
                break;
            // Option2 outcomes read the Option2 fields and StatRequired_Option2, with the same
            // success and failure split as Option1.
            case EEventChoiceSelected.Option2Success:
                tToggleStatFeedbackPositive = true;
                tNextSceneIndex = EventsToUseRuntime[mEventIndexActive].IndexSceneOfOption2Success;
                tStatFeedback = EventsToUseRuntime[mEventIndexActive].StatRequired_Option2;
                tLoveFeedback = EventsToUseRuntime[mEventIndexActive].Option2Success_Loves;
                if (EventsToUseRuntime[mEventIndexActive].ContinuityData != null && EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized)
                {
                    tContinuityToActivate = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option2Success_ContinuityIndex;    // may be -1 if none
                    tContinuityToActivateIsSelfContinuity = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option2Success_IsSelfContinuity;
                }
                tTagsToBan = EventsToUseRuntime[mEventIndexActive].Option2Success_RuleNoMoreTags;
                tTagsToSuggest = EventsToUseRuntime[mEventIndexActive].Option2Success_RuleMoreTags;
                break;
            case EEventChoiceSelected.Option2Failure:
                tToggleStatFeedbackPositive = false;
                tNextSceneIndex = EventsToUseRuntime[mEventIndexActive].IndexSceneOfOption2Failure;
                tStatFeedback = EventsToUseRuntime[mEventIndexActive].StatRequired_Option2;
                tLoveFeedback = EventsToUseRuntime[mEventIndexActive].Option2Failure_Loves;
                if (EventsToUseRuntime[mEventIndexActive].ContinuityData != null && EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized)
                {
                    tContinuityToActivate = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option2Failure_ContinuityIndex;    // may be -1 if none
                    tContinuityToActivateIsSelfContinuity = EventsToUseRuntime[mEventIndexActive].ContinuityData.Option2Failure_IsSelfContinuity;
                }
                tTagsToBan = EventsToUseRuntime[mEventIndexActive].Option2Failure_RuleNoMoreTags;
                tTagsToSuggest = EventsToUseRuntime[mEventIndexActive].Option2Failure_RuleMoreTags;
                break;
        }

        // Interactive_B skips the generic cue here because it plays its own sound below, chosen by
        // option rather than by outcome.
        if (EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_B_HelpOrHarm)
        {
            if (tToggleStatFeedbackPositive)
            {
                AudioController.Play("Event_SuccessChoice");
            }
            else
            {
                AudioController.Play("Event_FailureChoice");
            }
        }

        // This is for debugging via ConsoleBehaviour
        if (GameManager.Instance != null)
        {
            // Records the event index and outcome for the current player on GameManager. This is
            // skipped when no GameManager instance exists.
            GameManager.Instance.SetEventPlayedForCurrentPlayer(mEventIndexActive, aChoiceSelected);
        }

        // From here on, mEventSceneCounter indexes EventScenes for the outcome's scene. The
        // outcome must therefore be one of the four handled cases, because the next lines index
        // with this value.
        mEventSceneCounter = tNextSceneIndex;

        // Cancel BG anim if set
        if (mEnabledBgAnim)
        {
            // Clearing the flag and the sprite array ends the background animation. The two
            // looping creepy sounds are stopped and normal in-game music is started in their
            // place.
            mEnabledBgAnim = false;

            mBgAnimSprites = null;

            AudioController.Stop("HOPE_GROUP_CREEPY");
            AudioController.Stop("HOPE_DEATH_CREEPY");

            GeneralManager.Instance.PlayRandomInGameMusicSong();
        }

        // A null or empty SfxId means the outcome scene has no sound effect of its own.
        if (EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != null && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != string.Empty)
        {
            AudioController.Play(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId);
        }

        // Feedback depends on event type. Interactive_A shows love feedback on the chosen player,
        // Interactive_B on the first player, and Interactive_C and ordinary events show stat
        // feedback. Cafeteria shows love feedback only for a single named NPC.
        if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Interactive_A_ChoosePlayer)
        {
            // Option1 (either outcome) selects mInteractive_Player1 and Option2 selects
            // mInteractive_Player2. The player value is upper-cased as a string, and the feedback
            // is always positive.
            ActivateLoveFeedbackFx((aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure) ? mInteractive_Player1.ToString().ToUpper() : mInteractive_Player2.ToString().ToUpper(), true);
        }
        else if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Interactive_B_HelpOrHarm)
        {
            // The positive flag and the cue follow the option, not the outcome. Option1 gives
            // positive feedback and the success sound; Option2 gives negative feedback and the
            // failure sound.
            ActivateLoveFeedbackFx(mInteractive_Player1.ToString().ToUpper(), (aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure));
            if (aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure)
            {
                AudioController.Play("Event_SuccessChoice");
            }
            else
            {
                AudioController.Play("Event_FailureChoice");
            }
        }
        else if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Interactive_C_OtherPlayersStats)
        {
            ActivateStatFeedbackFx(tStatFeedback, tToggleStatFeedbackPositive);
            // Once the stat comparison is resolved, the interactive locked sprite is hidden on
            // StatsManager.
            StatsManager.Instance.HideInteractiveLockedSprite();
        }
        else if (EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Cafeteria)
        {
            bool tAllowStatScreenFeedback = true;

            // The first six characters of EventName are skipped before comparing, so the check
            // matches the remaining suffix. The Special event whose suffix is Narrator1 shows no
            // stat feedback.
            if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Special && EventsToUseRuntime[mEventIndexActive].EventName.Substring(6) == "Narrator1")
            {
                tAllowStatScreenFeedback = false;
            }

            if (tAllowStatScreenFeedback)
            {
                ActivateStatFeedbackFx(tStatFeedback, tToggleStatFeedbackPositive);
            }
        }
        else
        {
            // Cafeteria outcomes show love feedback only when exactly one NPC is listed; an empty,
            // null or multi-NPC list shows nothing.
            if (tLoveFeedback != null && tLoveFeedback.Length == 1)
            {
                ActivateLoveFeedbackFx(tLoveFeedback[0], true);
            }
        }

        // The previous primary NPC is saved before it is overwritten. The SingleRegular turn-2
        // logic below compares the new primary against it to detect the same NPC being picked
        // again.
        string tPreviousLoveNpc = mLastLoveNpc;
        // mLastLoveNpc becomes the first listed NPC, or empty when the outcome lists none. A
        // choice without love mods therefore breaks any run of repeated picks.
        if (tLoveFeedback != null && tLoveFeedback.Length > 0)
        {
            mLastLoveNpc = tLoveFeedback[0];
        }
        else
        {
            mLastLoveNpc = string.Empty;
        }

        // Applying love according to chosen option is considered only depending on the type of event being played.
        // It is not handled on button press, as that will not work for Option C with stat comparison as rule
        // It is not handled on button press, as that will not work for cafeteria events (some of them)
        switch (GeneralManager.Instance.CurrentGameMode)
        {
            case EGameMode.SingleRegular:

                // Only SingleRegular, from turn index 4 onward and in cafeteria turns, with at
                // least one love mod. Example with consecutive calls: picking A then A locks max
                // interest to A and clears the memory; picking A then B only remembers B.
                if (GameManager.Instance.CurrentTurn >= 4 && GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria && tLoveFeedback != null && tLoveFeedback.Length > 0)
                {
                    // @NOTE: First time we put it in memory. Second time turn it to the lowest. This is then cleared on turn change
                    if (mLastCafeteriaNpcForChangingLock == tLoveFeedback[0])
                    {
                        GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, mLastCafeteriaNpcForChangingLock);
                        // Clearing the memory after a lock means a third pick of the same NPC
                        // starts the count over instead of locking again.
                        mLastCafeteriaNpcForChangingLock = string.Empty;
                    }
                    else
                    {
                        mLastCafeteriaNpcForChangingLock = tLoveFeedback[0];
                    }
                }

                break;
        }

        /* -- DLC related Narrator. If you help or harm a player via psychic narrator power it will cause a penalty -- */

        // If we are playing DLC ST and we are here, we already did verifications to receive the code
        // We check if we are on an event that picks good options (Option1) and later chooses that option and gives problems to other players.
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST &&
            mEventIndexActive > LastModEvent &&
            EventsToUseRuntime[mEventIndexActive].EventName.Contains("Narrator"))
        {
            // Only the suffixes Narrator2, Narrator3 and Narrator4 count, after the same
            // six-character skip. For these, either Failure outcome registers a narrator penalty
            // of 2; Success outcomes and Narrator1 register nothing.
            if (EventsToUseRuntime[mEventIndexActive].EventName.Substring(6) == "Narrator2" ||
                EventsToUseRuntime[mEventIndexActive].EventName.Substring(6) == "Narrator3" ||
                EventsToUseRuntime[mEventIndexActive].EventName.Substring(6) == "Narrator4")
            {
                if (aChoiceSelected == EEventChoiceSelected.Option1Failure || aChoiceSelected == EEventChoiceSelected.Option2Failure)
                {
                    GeneralManager.Instance.RegisterProgress_NarratorPenalty(2);
                }
            }
        }

        /* -- Checking if we are about to use some continuity data (from the current event played) -- */

        // If we are not using a continuity (e.g. it is -1), we should check for other cases before setting this to null
        // Case when Big Plotline should "end" prematurely, and case when Item should "end" prematurely
        // Basically we check which option was picked and determine if we should end the BigPlotline with that choice, without that choice being bound to options that have continuities in them
        if ((EventsToUseRuntime[mEventIndexActive].EventType == EEventType.BigPlotline && tContinuityToActivate == -1) ||
            (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Item && tContinuityToActivate == -1))
        {
            // Doing checks for penalty
            if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.BigPlotline)
            {
                // The penalty applies only to BigPlotline events ending without a continuity. This
                // finds the index of the current player's plotline start event. -1 means no active
                // plotline, so no penalty is added, but the plotline is still ended below.
                int tIndexBigPlotlineStart = GameManager.Instance.TryGetActiveBigPlotlineStartingEventIndexForPlayer(GameManager.Instance.CurrentPlayerColor);

                if (tIndexBigPlotlineStart != -1)
                {
                    int tPenaltyToAdd = 0;
                    // Missing or uninitialized ContinuityData counts as a chain length of 1 for
                    // both the start node and the finishing node.
                    int tActiveEventLength = 1;
                    if (EventsToUseRuntime[tIndexBigPlotlineStart].ContinuityData != null && EventsToUseRuntime[tIndexBigPlotlineStart].ContinuityData.Initialized)
                    {
                        tActiveEventLength = EventsToUseRuntime[tIndexBigPlotlineStart].ContinuityData.ContinuityEventLengthFromThisNode;
                    }
                    tActiveEventLength--;   // We need the last node to be 'included', else we would be grabbing the next node after the end of this branch
                    int tFinishingEventLength = 1;
                    if (EventsToUseRuntime[mEventIndexActive].ContinuityData != null && EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized)
                    {
                        tFinishingEventLength = EventsToUseRuntime[mEventIndexActive].ContinuityData.ContinuityEventLengthFromThisNode;
                    }
                    tFinishingEventLength--;
                    // The result is the start node's length minus one, less the finishing node's
                    // length minus one: the number of nodes skipped by ending here. Example: start
                    // length 4 and finishing length 2 give 3 - 1 = 2; finishing length 4 at the
                    // start node gives 3 - 3 = 0.
                    tActiveEventLength -= tFinishingEventLength;

                    // A difference of 0 maps to penalty 1 and 1 maps to 2. Anything else,
                    // including negative differences, maps to 3. Start 4 and finishing 1 give 3,
                    // so the penalty is 3.
                    switch (tActiveEventLength)
                    {
                        case 0:
                            tPenaltyToAdd = 1;
                            break;
                        case 1:
                            tPenaltyToAdd = 2;
                            break;
                        default:
                            tPenaltyToAdd = 3;
                            break;
                    }

                    // Every branch of the switch sets a positive value, so a penalty is registered
                    // whenever a start index was found.
                    if (tPenaltyToAdd > 0)
                    {
                        // The penalty is keyed by the start event's name with its first six
                        // characters removed, not by the finishing event's name.
                        GeneralManager.Instance.RegisterProgress_BigPlotlinePenalty(EventsToUseRuntime[tIndexBigPlotlineStart].EventName.Substring(6), tPenaltyToAdd);
                    }
                }
            }

            if (GameManager.Instance != null)
            {
                // This runs for Item events too, and for BigPlotline events whether or not a start
                // index was found.
                GameManager.Instance.EndBigPlotlineForPlayer(GameManager.Instance.CurrentPlayerColor);
            }
        }

        if (GameManager.Instance != null)
        {
            if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Interactive_A_ChoosePlayer)
            {
                // The chosen player gets the love mods with the positive flag. The next call gives
                // the other player the same list with the negative flag.
                GameManager.Instance.ApplyLoveModificatorsForPlayer((aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure) ? mInteractive_Player1 : mInteractive_Player2, tLoveFeedback, true, EventsToUseRuntime[mEventIndexActive].EventType);
                GameManager.Instance.ApplyLoveModificatorsForPlayer((aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure) ? mInteractive_Player2 : mInteractive_Player1, tLoveFeedback, false, EventsToUseRuntime[mEventIndexActive].EventType);
            }
            else if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Interactive_B_HelpOrHarm)
            {
                // A single call for the first player, with the flag following the option: Option1
                // is positive and Option2 negative, regardless of the stat check.
                GameManager.Instance.ApplyLoveModificatorsForPlayer(mInteractive_Player1, tLoveFeedback, (aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure), EventsToUseRuntime[mEventIndexActive].EventType);
            }
            else if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Interactive_C_OtherPlayersStats)
            {
                // Check if player passed his stat check (in the option he chose, no the one of the player he is affecting)
                GameManager.Instance.ApplyLoveModificatorsForPlayer((aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure) ? mInteractive_Player1 : mInteractive_Player2, tLoveFeedback, tToggleStatFeedbackPositive, EventsToUseRuntime[mEventIndexActive].EventType);
                // The current player also gets the same love mods, with the flag set by their own
                // stat check outcome.
                GameManager.Instance.ApplyLoveModificatorsForCurrentPlayer(tLoveFeedback, tToggleStatFeedbackPositive, EventsToUseRuntime[mEventIndexActive].EventType);
                // Keeps the chosen player's stat box visible until a new global turn starts.
                StatsManager.Instance.ForceShowBoxUntilNewGlobalTurnForPlayer((aChoiceSelected == EEventChoiceSelected.Option1Success || aChoiceSelected == EEventChoiceSelected.Option1Failure) ? mInteractive_Player1 : mInteractive_Player2);
            }
            else
            {
                // Every remaining event type, including Cafeteria, applies love mods only to the
                // current player, with the flag from the outcome.
                GameManager.Instance.ApplyLoveModificatorsForCurrentPlayer(tLoveFeedback, tToggleStatFeedbackPositive, EventsToUseRuntime[mEventIndexActive].EventType);
            }
        }

        /* -- Mode-specific activation of continuity data -- */

        if (GameManager.Instance != null)
        {
            switch (GeneralManager.Instance.CurrentGameMode)
            {
                case EGameMode.MultiRegular:
                case EGameMode.SingleShort:
                    // In MultiRegular and SingleShort, the first three turn indices shape the
                    // current player's interest toward the event's lovers before any continuity is
                    // queued. Later turns skip straight to queuing.
                    switch (GameManager.Instance.CurrentTurn)
                    {
                        // First turn, just make sure the two target lovers are ordered (and locked if possible)
                        case 0:
                            if (tLoveFeedback.Length <= 0)
                            {
                                GeneralManager.Instance.LogToFileOrConsole("ERROR with love mods count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                            }
                            else
                            {
                                // The event needs at least two lovers; with fewer, only an error
                                // is logged and interest is left unchanged.
                                List<string> tAllLoversForEvent = GetAllLoversForEvent(mEventIndexActive);
                                if (tAllLoversForEvent.Count < 2)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                                }
                                else
                                {
                                    // The other lover is whichever of the first two listed lovers
                                    // is not the primary. If the primary matches neither, the
                                    // first listed lover is used as the other.
                                    string tOtherLoverForEvent = (tAllLoversForEvent[0] == tLoveFeedback[0]) ? tAllLoversForEvent[1] : tAllLoversForEvent[0];
                                    // If the primary already has the highest interest (checked
                                    // with the false argument), it is passed 1 with the true flag
                                    // and the other lover is passed 0. Otherwise the primary is
                                    // passed the current highest value, so it ties the leader, and
                                    // the other lover is passed 0.
                                    if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], false))
                                    {
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], 1, true);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tOtherLoverForEvent, 0, false);
                                    }
                                    else
                                    {
                                        // Second lover has to be lesser than whatever is set, and then we need to ensure that the first lover will be higher than that
                                        int tHighestInterestPoints = 0;
                                        // Only the highest value is used here; the NPC name this
                                        // call returns is discarded.
                                        GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], tHighestInterestPoints, false);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tOtherLoverForEvent, 0, false);
                                    }
                                }
                            }
                            break;
                        // Second turn, we need to lock the user into the first target lover
                        case 1:
                            if (tLoveFeedback != null && tLoveFeedback.Length > 0)
                            {
                                // On turn 1, a primary that already leads is locked at once.
                                // Otherwise it ties the leader and every other lovable NPC is
                                // zeroed, leaving a two-way tie.
                                if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], false))
                                {
                                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0]);
                                }
                                else
                                {
                                    int tHighestInterestPoints = 0;
                                    // Example: leader X at 3, primary Y at 1, Z at 2. Y is passed
                                    // 3 and Z is passed 0, while X is left untouched.
                                    string tHighestInterestNamePrev = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints);
                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], tHighestInterestPoints, false);
                                    for (int i = 0; i < GameConstants.GetLovableNpcs().Length; i++)
                                    {
                                        if (GameConstants.GetLovableNpcs()[i] != tHighestInterestNamePrev
                                            && GameConstants.GetLovableNpcs()[i] != tLoveFeedback[0])
                                        {
                                            GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, GameConstants.GetLovableNpcs()[i], 0, false);
                                        }
                                    }
                                }
                            }
                            break;
                        case 2:
                            // An empty locked interest means no lock exists yet. In that case the
                            // primary NPC of this choice is locked; an existing lock is kept.
                            if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                            {
                                if (tLoveFeedback.Length <= 0)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love mods count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                                }
                                else
                                {
                                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0]);
                                }
                            }
                            break;
                    }
                    // Any continuity from this outcome is queued with a target turn index; the
                    // queue entry is made after the interest shaping above.
                    if (tContinuityToActivate != -1)
                    {
                        int tFutureTurnIndexToUseContinuity = 0;

                        // Big Plotline or Item or Special events use the lowest tier of allowed future continuities
                        if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.BigPlotline || EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Item || EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Special)
                        {
                            // Depending on the later turns, we need to figure out what tier to choose since the player will be penalized for going preemptively

                            int tCounterTurnTypesBesideTalk = 0;
                            // Counts future School turns, the ones beside the cafeteria talks.
                            // Those are the turns a continuity could be played on.
                            for (int i = GameManager.Instance.CurrentTurn + 1; i < GameManager.Instance.TurnsCount; i++)
                            {
                                // Only School turns after the current one are counted; cafeteria
                                // and other turn types are skipped.
                                if (GameManager.Instance.TurnRoadmap[i] == ETurnType.School)
                                {
                                    tCounterTurnTypesBesideTalk++;
                                }
                            }

                            // We are at the last turn
                            if (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode == 1)
                            {
                                // A continuity with a single node left is pinned to the final turn
                                // index, TurnsCount - 1, whatever the current turn.
                                tFutureTurnIndexToUseContinuity = GameManager.Instance.TurnsCount - 1;
                            }
                            // Used only in X turns to play, starts immediately in this case, not on next turn
                            else if (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode >= tCounterTurnTypesBesideTalk ||
                                (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode * 2) > tCounterTurnTypesBesideTalk)
                            {
                                // A chain that is at least as long as the remaining School turns,
                                // or more than half of them, starts next turn. Example: length 3
                                // with 5 School turns left gives 3 >= 5 false but 6 > 5 true, so
                                // CurrentTurn + 1. With 6 School turns left, 6 > 6 fails, so the
                                // next branch applies.
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 1);
                            }
                            // Used with some spread in X turns to play, starts on next turn
                            else
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 2);
                            }
                        }
                        // Regular events use this criteria to choose the earliest tier of allowed continuities
                        else
                        {
                            // Regular events wait two turns unless fewer than four turns remain.
                            // Example with TurnsCount 10: turns 0 to 5 queue for CurrentTurn + 2,
                            // and turns 6 to 9 queue for CurrentTurn + 1.
                            if (GameManager.Instance.CurrentTurn < GameManager.Instance.TurnsCount - 4)
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 2);
                            }
                            else
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 1);
                            }
                        }

                        // Each entry holds the continuity index, its self flag, the owning player
                        // and the target turn. This method only appends; it neither removes nor
                        // deduplicates entries.
                        mActiveContinuities.Add(new SActiveContinuity(tContinuityToActivate, tContinuityToActivateIsSelfContinuity, GameManager.Instance.CurrentPlayerColor, tFutureTurnIndexToUseContinuity));
                    }
                    break;

                case EGameMode.MultiShort:
                    // MultiShort does no per-turn interest shaping here. It only queues
                    // continuities, using the same turn rules as MultiRegular and SingleShort.
                    if (tContinuityToActivate != -1)
                    {
                        int tFutureTurnIndexToUseContinuity = 0;

                        // Big Plotline or Item or Special events use all allowed future continuities
                        if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.BigPlotline || EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Item || EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Special)
                        {
                            int tCounterTurnTypesBesideTalk = 0;
                            // The same count of future School turns as above, used against the
                            // continuity's remaining chain length.
                            for (int i = GameManager.Instance.CurrentTurn + 1; i < GameManager.Instance.TurnsCount; i++)
                            {
                                if (GameManager.Instance.TurnRoadmap[i] == ETurnType.School)
                                {
                                    tCounterTurnTypesBesideTalk++;
                                }
                            }

                            // We are at the last turn
                            if (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode == 1)
                            {
                                tFutureTurnIndexToUseContinuity = GameManager.Instance.TurnsCount - 1;
                            }
                            // Used only in X turns to play, starts immediately in this case, not on next turn
                            else if (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode >= tCounterTurnTypesBesideTalk ||
                                (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode * 2) > tCounterTurnTypesBesideTalk)
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 1);
                            }
                            // Used with some spread in X turns to play, starts on next turn
                            else
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 2);
                            }
                        }
                        // Regular events add delayed continuity events, to allow more content through the turns
                        else
                        {
                            if (GameManager.Instance.CurrentTurn < GameManager.Instance.TurnsCount - 4)
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 2);
                            }
                            else
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 1);
                            }
                        }

                        mActiveContinuities.Add(new SActiveContinuity(tContinuityToActivate, tContinuityToActivateIsSelfContinuity, GameManager.Instance.CurrentPlayerColor, tFutureTurnIndexToUseContinuity));
                    }
                    break;

                case EGameMode.SingleRegular:
                    // SingleRegular shapes interest over four turn indices, not three, and locks
                    // on turn 2 only under a strict highest check.
                    switch (GameManager.Instance.CurrentTurn)
                    {
                        // First turn, just make sure the two target lovers are ordered
                        case 0:
                            // Turn 0 matches the other modes: a leading primary is passed 1 with
                            // the true flag, otherwise it ties the leader, and the other lover is
                            // passed 0.
                            if (tLoveFeedback.Length <= 0)
                            {
                                GeneralManager.Instance.LogToFileOrConsole("ERROR with love mods count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                            }
                            else
                            {
                                List<string> tAllLoversForEvent = GetAllLoversForEvent(mEventIndexActive);
                                if (tAllLoversForEvent.Count < 2)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                                }
                                else
                                {
                                    string tOtherLoverForEvent = (tAllLoversForEvent[0] == tLoveFeedback[0]) ? tAllLoversForEvent[1] : tAllLoversForEvent[0];
                                    if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], false))
                                    {
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], 1, true);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tOtherLoverForEvent, 0, false);
                                    }
                                    else
                                    {
                                        // Second lover has to be lesser than whatever is set, and then we need to ensure that the first lover will be higher than that
                                        int tHighestInterestPoints = 0;
                                        GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], tHighestInterestPoints, false);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tOtherLoverForEvent, 0, false);
                                    }
                                }
                            }
                            break;
                        // Second turn, we need to force one of the two targeted lovers to be higher, if they are not already
                        case 1:
                            if (tLoveFeedback != null && tLoveFeedback.Length > 0)
                            {
                                List<string> tAllLoversForEvent = GetAllLoversForEvent(mEventIndexActive);
                                if (tAllLoversForEvent.Count < 2)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                                }
                                else
                                {
                                    // The other lover is picked the same way as on turn 0, from
                                    // the first two listed lovers.
                                    string tOtherLoverForEvent = (tAllLoversForEvent[0] == tLoveFeedback[0]) ? tAllLoversForEvent[1] : tAllLoversForEvent[0];
                                    if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], false))
                                    {
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], 1, true);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tOtherLoverForEvent, 0, false);
                                    }
                                    else
                                    {
                                        // Second lover has to be lesser than whatever is set, and then we need to ensure that the first lover will be higher than that
                                        int tHighestInterestPoints = 0;
                                        // Unlike the other modes, turn 1 here does not lock. A
                                        // non-leading primary and the previous leader are both
                                        // passed the highest value plus one, so they share a lead
                                        // above everyone else. Example: leader X at 3 and primary
                                        // Y both get 4.
                                        string tHighestInterestNamePrev = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], tHighestInterestPoints + 1, false);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tHighestInterestNamePrev, tHighestInterestPoints + 1, false);
                                    }
                                }
                            }
                            break;
                        // Third turn, we need to force one of the two targeted lovers to be higher ALWAYS, unless a checkmate happens
                        case 2:
                            if (tLoveFeedback.Length <= 0)
                            {
                                GeneralManager.Instance.LogToFileOrConsole("ERROR with love mods count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                            }
                            else
                            {
                                List<string> tAllLoversForEvent = GetAllLoversForEvent(mEventIndexActive);
                                if (tAllLoversForEvent.Count < 2)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                                }
                                else
                                {
                                    string tOtherLoverForEvent = (tAllLoversForEvent[0] == tLoveFeedback[0]) ? tAllLoversForEvent[1] : tAllLoversForEvent[0];
                                    // On turn 2 the strict check (true argument) locks a primary
                                    // that leads on its own. A primary that only ties for the lead
                                    // falls through to the branch below.
                                    if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], true))
                                    {
                                        GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0]);
                                    }
                                    else if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], false))
                                    {
                                        // Checkmate case, we force him to the same character as last turn
                                        if (tLoveFeedback[0] == tPreviousLoveNpc)
                                        {
                                            // The primary was also picked on the previous choice,
                                            // so it is passed 1 with the true flag and the event's
                                            // other lover is passed 0, as on turn 0.
                                            GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], 1, true);
                                            GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tOtherLoverForEvent, 0, false);
                                        }
                                        // Other case, in some instances it won't lock and give say 'Omori(2) Hel(1)' instead of 'Omori(2) Hel(2)' similar to before
                                        else
                                        {
                                            // Second lover has to be lesser than whatever is set, and then we need to ensure that the first lover will be higher than that
                                            int tHighestInterestPoints = 0;
                                            // The NPC kept beside the primary is the previous
                                            // choice's NPC, not the current leader. So the
                                            // resulting tie is between this pick and the last one,
                                            // and every other lovable NPC is passed 0.
                                            GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints);
                                            GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], tHighestInterestPoints, false);
                                            for (int i = 0; i < GameConstants.GetLovableNpcs().Length; i++)
                                            {
                                                if (GameConstants.GetLovableNpcs()[i] != tPreviousLoveNpc
                                                    && GameConstants.GetLovableNpcs()[i] != tLoveFeedback[0])
                                                {
                                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, GameConstants.GetLovableNpcs()[i], 0, false);
                                                }
                                            }
                                            GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], true);
                                        }
                                    }
                                    else
                                    {
                                        // Second lover has to be lesser than whatever is set, and then we need to ensure that the first lover will be higher than that
                                        int tHighestInterestPoints = 0;
                                        // A primary that does not lead ties with the current
                                        // leader, and every other lovable NPC is passed 0, leaving
                                        // a two-way tie. This is the same as turn 1 in the other
                                        // modes.
                                        string tHighestInterestNamePrev = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints);
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0], tHighestInterestPoints, false);
                                        for (int i = 0; i < GameConstants.GetLovableNpcs().Length; i++)
                                        {
                                            if (GameConstants.GetLovableNpcs()[i] != tHighestInterestNamePrev
                                                && GameConstants.GetLovableNpcs()[i] != tLoveFeedback[0])
                                            {
                                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, GameConstants.GetLovableNpcs()[i], 0, false);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        // From this point on, we need to lock the first love the player get, to the very end of the game
                        case 3:
                            // From turn 3 on in SingleRegular, the first primary NPC seen without
                            // an existing lock is locked. Later turn indices have no case, so
                            // nothing further changes here.
                            if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                            {
                                if (tLoveFeedback.Length <= 0)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love mods count: " + EventsToUseRuntime[mEventIndexActive].EventName, true, false);
                                }
                                else
                                {
                                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, tLoveFeedback[0]);
                                }
                            }
                            break;
                    }
                    if (tContinuityToActivate != -1)
                    {
                        int tFutureTurnIndexToUseContinuity = 0;

                        // Big Plotline or Item or Special events use all allowed future continuities
                        if (EventsToUseRuntime[mEventIndexActive].EventType == EEventType.BigPlotline || EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Item || EventsToUseRuntime[mEventIndexActive].EventType == EEventType.Special)
                        {
                            int tCounterTurnTypesBesideTalk = 0;
                            for (int i = GameManager.Instance.CurrentTurn + 1; i < GameManager.Instance.TurnsCount; i++)
                            {
                                if (GameManager.Instance.TurnRoadmap[i] == ETurnType.School)
                                {
                                    tCounterTurnTypesBesideTalk++;
                                }
                            }

                            // We are at the last turn
                            if (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode == 1)
                            {
                                tFutureTurnIndexToUseContinuity = GameManager.Instance.TurnsCount - 1;
                            }
                            // Used only in X turns to play, starts immediately in this case, not on next turn
                            else if (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode >= tCounterTurnTypesBesideTalk ||
                                (EventsToUseRuntime[tContinuityToActivate].ContinuityData.ContinuityEventLengthFromThisNode * 2) > tCounterTurnTypesBesideTalk)
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 1);
                            }
                            // Used with some spread in X turns to play, starts two turns later
                            else
                            {
                                // In SingleRegular the spread case waits three turns instead of
                                // two.
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 3);
                            }
                        }
                        // Regular events add delayed continuity events, to allow more content through the turns
                        else
                        {
                            // A fixed threshold of turn 12 is used here instead of TurnsCount - 4.
                            // Turns 0 to 11 queue for CurrentTurn + 2, and turn 12 onward queues
                            // for CurrentTurn + 1.
                            if (GameManager.Instance.CurrentTurn < 12)
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 2);
                            }
                            else
                            {
                                tFutureTurnIndexToUseContinuity = (GameManager.Instance.CurrentTurn + 1);
                            }
                        }

                        mActiveContinuities.Add(new SActiveContinuity(tContinuityToActivate, tContinuityToActivateIsSelfContinuity, GameManager.Instance.CurrentPlayerColor, tFutureTurnIndexToUseContinuity));
                    }

                    break;
            }
        }

        // Used for suggesting upcoming events
        if (tTagsToBan != null && tTagsToBan.Length > 0)
        {
            // Banned tags build up across choices without duplicates; this method never removes
            // entries from mBannedTags.
            for (int i = 0; i < tTagsToBan.Length; i++)
            {
                if (!mBannedTags.Contains(tTagsToBan[i]))
                {
                    mBannedTags.Add(tTagsToBan[i]);
                }
            }
        }

        // Used for suggesting upcoming events
        if (tTagsToSuggest != null && tTagsToSuggest.Length > 0)
        {
            // Suggested tags build up the same way in mMoreTags, each added once however many
            // outcomes list it.
            for (int i = 0; i < tTagsToSuggest.Length; i++)
            {
                if (!mMoreTags.Contains(tTagsToSuggest[i]))
                {
                    mMoreTags.Add(tTagsToSuggest[i]);
                }
            }
        }
    }

    // Called at the end of the game, to check progress of the previous session and assign regression scores for next session
    public void PerformPenaltyReductions()
    {
        // The dictionary keys are used as EventsToUseRuntime indices. Each plotline is named by
        // its event name without the first six characters, and a null dictionary skips the
        // plotline step.
        if (mBigPlotlinePenalties != null)
        {
            var enumerator = mBigPlotlinePenalties.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Only positive stored penalties trigger a reduction; zero and negative values are
                // skipped.
                if (enumerator.Current.Value > 0)
                {
                    GeneralManager.Instance.RegisterProgress_ReduceBigPlotlinePenalty(EventsToUseRuntime[enumerator.Current.Key].EventName.Substring(6));
                }
            }
        }
        
        // The narrator reduction runs on every call, with or without plotline penalties.
        GeneralManager.Instance.RegisterProgress_ReduceNarratorPenalty();
    }
    #endregion
    
    #region General/Other

    /// <summary>
    /// Locks the current player onto whichever NPC GetAnyHighestInterestNpcFromPlayer returns, on
    /// the same turns where a choice would lock: turn 2 in MultiRegular and SingleShort, turn 3 in
    /// SingleRegular, and any turn in MultiShort. Each branch first requires an empty locked
    /// interest, so an existing lock is never replaced.
    /// </summary>
    public void ManageEndTurnWithoutEvent()
    {
        // Without a GameManager instance there is no player state to update, so the method returns
        // at once.
        if (GameManager.Instance == null)
        {
            return;
        }

        switch (GeneralManager.Instance.CurrentGameMode)
        {
            case EGameMode.MultiRegular:
            case EGameMode.SingleShort:
                if (GameManager.Instance.CurrentTurn == 2 && GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                {
                    int tHighestInterestPoints = 0;
                    // The highest value returned through the out parameter is not used; only the
                    // returned NPC name is locked. Ties are resolved by whichever NPC that call
                    // returns.
                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints));
                }
                break;
            case EGameMode.MultiShort:
                if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                {
                    int tHighestInterestPoints = 0;
                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints));
                }
                break;
            case EGameMode.SingleRegular:
                if (GameManager.Instance.CurrentTurn == 3 && GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                {
                    int tHighestInterestPoints = 0;
                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out tHighestInterestPoints));
                }
                break;
        }
    }
    #endregion
}
