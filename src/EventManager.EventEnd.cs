/*
 * Handles the last steps of an event: showing the two-choice panel, turning the picked choice into
 * one of four success or failure outcomes, closing the event, and picking the next one. Each
 * action follows the same pattern. A private wrapper forwards the request to an N_ method on the
 * local online player when one exists. Otherwise it runs the matching public L_ method directly,
 * and the L_ methods hold the state changes. L_OnEventEnd records progress and achievements, then
 * either returns early to start another sequence or applies fourth-wall bans and advances the
 * turn. State shared across these methods includes mEventIndexActive, mLastEventChoiceEnum,
 * mEventSceneCounter, mBannedTags and the pending stat-change lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class EventManager : MonoBehaviour {

    /// <summary>
    /// With a local online player, the request goes out through N_ShowEventChoiceOptions, tagged
    /// with this machine's network guid. Without one, the local L_ version runs at once.
    /// </summary>
    private void ShowEventChoiceOptions(int aOptionSceneIndex) {
        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ShowEventChoiceOptions(
                Network.player.guid,
                aOptionSceneIndex
            );
        } else {
            L_ShowEventChoiceOptions(aOptionSceneIndex);
        }
    }

    /// <summary>
    /// Swaps the normal text box for the two-option panel and fills both option labels from the
    /// given scene of the active event. aOptionSceneIndex must be a valid index into that event's
    /// EventScenes, and mEventIndexActive must point at a valid runtime event.
    /// </summary>
    public void L_ShowEventChoiceOptions(int aOptionSceneIndex) {
        NormalEventContainer.SetActive(false);
        OptionsEventContainer.SetActive(true);

        // Resetting the timer here gives each showing of the panel its own count from zero.
        mChoicesShownTimer = 0f;

        // The scene's GetText fills the first option label and GetTextOption2 fills the second, so
        // both options come from one scene entry.
        TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[aOptionSceneIndex].GetText(), EventTextOption1Label);
        TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[aOptionSceneIndex].GetTextOption2(), EventTextOption2Label);

        InitOptionArrow();
        
        // This relies on LocalOnlinePlayer being set whenever IsInOnlineMode is true. The
        // input-lock start point is reported before the event steps on below.
        if (GeneralManager.Instance.IsInOnlineMode) {
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}

        // Advances the event from the same scene index that supplied the two option texts.
        L_AdvanceStepCurrentEvent(false, aOptionSceneIndex);
    }

    /// <summary>
    /// The online path sends the choice with this machine's guid. The offline path leaves
    /// aServerCoinFlip at its default of false.
    /// </summary>
    private void ConfirmEventChoice(int aChoiceSelected) {
        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmEventChoice(
                Network.player.guid,
                aChoiceSelected
            );
        } else {
            L_ConfirmEventChoice(aChoiceSelected);
        }
    }
    
	/// <summary>
	/// Index 0 means the first option, and any other value, such as 1 or even -1, is treated as the
	/// second. CheckIfSucceedOption decides success for that option given aServerCoinFlip, and
	/// ManageEventChoiceSelected receives one of the four outcome values. The text shown afterwards
	/// comes from the scene at mEventSceneCounter as it stands after ManageEventChoiceSelected has
	/// run.
	/// </summary>
	public void L_ConfirmEventChoice(int aChoiceSelected, bool aServerCoinFlip = false) {
		if (aChoiceSelected == 0) { // first option
            if (CheckIfSucceedOption(aChoiceSelected, aServerCoinFlip)) {
                ManageEventChoiceSelected(NGameConstants.EEventChoiceSelected.Option1Success);
            } else {
                ManageEventChoiceSelected(NGameConstants.EEventChoiceSelected.Option1Failure);
            }
        } else { // second option
            if (CheckIfSucceedOption(aChoiceSelected, aServerCoinFlip)) {
                ManageEventChoiceSelected(NGameConstants.EEventChoiceSelected.Option2Success);
            } else {
                ManageEventChoiceSelected(NGameConstants.EEventChoiceSelected.Option2Failure);
            }
        }

        // Reverses the container swap done when the options were shown.
        NormalEventContainer.SetActive(true);
		OptionsEventContainer.SetActive(false);
        
        TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextLabel);

        // Purge events before they can be delayed causing their triggerings to be passed through an eventual snapshot
        mPendingStatChanges_PlayerToChange.Clear();
        // All six pending stat-change lists are cleared together, so no entry from before the
        // choice survives in any of them.
        mPendingStatChanges_IncreaseOrDecrease.Clear();
        mPendingStatChanges_StatString.Clear();
        mPendingStatChanges_HowMuch.Clear();
        mPendingStatChanges_AlsoInteractive.Clear();
        mPendingStatChanges_InteractivePlayer.Clear();

        // Restarts the typewriter from the beginning for the outcome text just placed in
        // EventTextLabel.
        mEventTypewriterText.OverrideCurrentAndResetToBeginningAndPlay();

        // The same rule applies as for the option panel: online mode needs LocalOnlinePlayer set,
        // and the wait point is reported before the step advance.
        if (GeneralManager.Instance.IsInOnlineMode) {
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}

        // Steps the event on from mEventSceneCounter, the same scene whose text was just shown.
        L_AdvanceStepCurrentEvent(false, mEventSceneCounter);
    }
    
	/// <summary>
	/// Online, only the network request is sent from here. Offline, the whole end-of-event handling
	/// runs at once.
	/// </summary>
	private void OnEventEnd(int aEventEnded) {
        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_OnEventEnd(
                Network.player.guid,
                aEventEnded
            );
        } else {
            L_OnEventEnd(aEventEnded);
        }
    }

    /// <summary>
    /// The steps run in a fixed order: tear down the background animation state, grant name-based
    /// achievements, record progress, then either return early or apply fourth-wall bans and
    /// finally call AdvanceTurn(false). aEventEnded must index EventsToUseRuntime. Its EventName
    /// must be at least six characters long, since Substring(6) is taken from it many times.
    /// </summary>
    public void L_OnEventEnd(int aEventEnded) {
        // Storing the index first means every later read of mEventIndexActive in this method
        // refers to the event that just ended.
        mEventIndexActive = aEventEnded;
		mEventActive = false;

        // The teardown runs only if the background animation was switched on. The sprites are
        // dropped, the two cues are stopped, and a random in-game song starts in their place.
        if (mEnabledBgAnim) {
            mEnabledBgAnim = false;
            mBgAnimSprites = null;

            AudioController.Stop("HOPE_GROUP_CREEPY");
            AudioController.Stop("HOPE_DEATH_CREEPY");

            GeneralManager.Instance.PlayRandomInGameMusicSong();
        }

        // The three watch flags are cleared on every event end, whether or not an animation was
        // enabled.
        mCheckingBgAnim_HopeGroup = false;
        mCheckingBgAnim_HopeDeaths = false;
        mCheckingBg_FourthWallBlackout = false;

        // Stays false when mod events are off, so only the mod path can mark an ended event as a
        // mod event.
        bool sForModEvent = false;
        if (mUseModEvents) {
            sForModEvent = IsIndexModEvent(aEventEnded);
        }

        // Substring(6) drops the first six characters of the name, and ToUpper makes the match
        // ignore case. The achievement also needs mLastEventChoiceEnum, an EEventChoiceSelected
        // value per the cast further down, to equal 1.
        if (EventsToUseRuntime[aEventEnded].EventName.Substring(6).ToUpper() == "FOURTHWALL2" && mLastEventChoiceEnum == 1) {
            AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.HANDS_UP);
        }
        // The same test for another event name, here needing choice value 2.
        if (EventsToUseRuntime[aEventEnded].EventName.Substring(6).ToUpper() == "HOPE2" && mLastEventChoiceEnum == 2) {
            AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.ULTIMATE_LORE);
        }

        // Special and Standard events are never recorded as seen. The coven and hunter records
        // below do not check this type test, so they only skip mod events.
        if (EventsToUseRuntime[aEventEnded].EventType != NGameConstants.EEventType.Special && EventsToUseRuntime[aEventEnded].EventType != NGameConstants.EEventType.Standard) {
            // register events as seen in progress
            if (!mUseModEvents) {
                // Without mod events, indices up to LastVanillaEvent count as vanilla and anything
                // above counts as the DLC. For example, with LastVanillaEvent at 100, event 101 is
                // registered under DlcST.
                NGameConstants.EExpansionActive sEventRegisteredExpansion = NGameConstants.EExpansionActive.Vanilla;
                if (aEventEnded > LastVanillaEvent) {
                    sEventRegisteredExpansion = NGameConstants.EExpansionActive.DlcST;
                }
                GeneralManager.Instance.RegisterProgress_SeenEvent(EventsToUseRuntime[aEventEnded].EventName.Substring(6), mLastEventChoiceEnum, sEventRegisteredExpansion);
            } else {
                // With mod events, indices fall into three bands: up to LastVanillaEvent is
                // vanilla, above LastModEvent is the DLC, and the band between is mod content.
                if (aEventEnded <= LastVanillaEvent) {
                    GeneralManager.Instance.RegisterProgress_SeenEvent(EventsToUseRuntime[aEventEnded].EventName.Substring(6), mLastEventChoiceEnum, NGameConstants.EExpansionActive.Vanilla);
                } else if (aEventEnded > LastModEvent) {
                    GeneralManager.Instance.RegisterProgress_SeenEvent(EventsToUseRuntime[aEventEnded].EventName.Substring(6), mLastEventChoiceEnum, NGameConstants.EExpansionActive.DlcST);
                } else {
                    // The third argument is the name text from index 6 up to the first underscore.
                    // For a name whose part after the six-character prefix is ModA_Intro, IndexOf
                    // finds the underscore at 10, the length is 10 - 6 = 4, and the result is
                    // ModA. The first underscore must sit at index 6 or later, or the length turns
                    // negative and Substring throws.
                    GeneralManager.Instance.RegisterProgress_SeenModEvent(EventsToUseRuntime[aEventEnded].EventName.Substring(6), mLastEventChoiceEnum, EventsToUseRuntime[aEventEnded].EventName.Substring(6, EventsToUseRuntime[aEventEnded].EventName.IndexOf('_') - 6));
                }
            }
        }
        if (!sForModEvent) {
            // The coven and hunter flags are tested separately, so one event can be recorded under
            // both.
            if (mLastEventHadCoven) {
                GeneralManager.Instance.RegisterProgress_SeenEventWithCoven(EventsToUseRuntime[aEventEnded].EventName.Substring(6));
            }
            if (mLastEventHadHunter) {
                GeneralManager.Instance.RegisterProgress_SeenEventWithHunter(EventsToUseRuntime[aEventEnded].EventName.Substring(6));
            }
        }

        if (GameManager.Instance != null) {
            // The weekend check also resets itself when it reports true. The turn then advances
            // with true and the method returns, skipping the index 0 test, all special handling,
            // the fourth-wall bans and the AdvanceTurn(false) at the end.
            if (GameManager.Instance.CheckWeekendInteractivePlayingAndResetIfTrue()) {
                GameManager.Instance.AdvanceTurn(true);
                return;
            }
        }

        // Event index 0 ends here, with no turn advance and no further handling.
        if (mEventIndexActive == 0) {
            return;
        }

        if (IsCurrentEvent_StandardEvent()) {
            // remove the text from the textbox for the next time
            EventTextLabel.text = string.Empty;
            mEventTypewriterText.NextIcon.enabled = false;

            // Stopping the coroutine by name before starting it by name keeps a single running
            // copy. The return means standard events never reach the turn advance below.
            StopCoroutine("CoFadeOutPlayerSpriteAndStartEvent");
            StartCoroutine("CoFadeOutPlayerSpriteAndStartEvent");
            return;
            
        } else if (EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.Special) {

            // Tags are scanned in array order, and the first tag matching a branch that returns
            // decides the outcome. Branches test with Contains, so their order matters: a tag is
            // caught by the first pattern it contains. The exact EPILOGUE_INTRO and EPILOGUE_OUTRO
            // tests sit ahead of the looser EPILOGUE_ test, so those two tags are never counted as
            // custom lines.
            if (EventsToUseRuntime[mEventIndexActive].ArgumentTags != null && EventsToUseRuntime[mEventIndexActive].ArgumentTags.Length > 0) {
                for (int i = 0; i < EventsToUseRuntime[mEventIndexActive].ArgumentTags.Length; i++) {
                    if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("ENDING_FAILURE_")) {
                        // The ending key is the text after the last underscore, upper-cased, so
                        // ENDING_FAILURE_vera gives VERA. Success endings below derive their key
                        // the same way.
                        StartCoroutine(CoStartFailureFinalEndingEventForPlayer(
                            GameManager.Instance.CurrentPlayerColor,
                            EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Substring(EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1).ToUpper()
                            ));
                        return;
                    }
                    else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("ENDING_SUCCESS_")) {
                        StartCoroutine(CoStartSuccessFinalEndingEventForPlayer(
                            GameManager.Instance.CurrentPlayerColor,
                            EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Substring(EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1).ToUpper()
                            ));
                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("SECRETENDING_GHOST")) {
                        // Removing _FAILURE before taking the last segment yields the character
                        // name whether _FAILURE sits before or after it in the tag.
                        if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("FAILURE")) {
                            string sTag = EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Replace("_FAILURE", string.Empty); // GhostFailCharacter
                            StartCoroutine(CoStartFailureFinalEndingEventForPlayer(
                                GameManager.Instance.CurrentPlayerColor,
                                sTag.Substring(sTag.LastIndexOf("_") + 1).ToUpper()
                            ));
                        } else {
                            // A successful ghost ending grants its achievement before the success
                            // ending coroutine starts.
                            AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.BOO);

                            StartCoroutine(CoStartSuccessFinalEndingEventForPlayer(
                                GameManager.Instance.CurrentPlayerColor,
                                EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Substring(EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1).ToUpper()
                            ));
                        }

                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("SECRETENDING_PRANKMASTERZ")) {
                        
                        // Success needs both a Prankmasterz ending and the current player's color
                        // as its winner. Any other result starts the failure event. The NPC
                        // segment is passed with its case unchanged, unlike the ending coroutines
                        // above.
                        NGameConstants.EPlayerColor sPrankmasterzPlayerWon;
                        if (GameManager.Instance.CheckSpecialEnding_Prankmasterz(out sPrankmasterzPlayerWon) && sPrankmasterzPlayerWon == GameManager.Instance.CurrentPlayerColor) {
                            StartEvent(GetPrankmasterzSpecialEndingSuccessFinalEndingEventForNpc(
                                EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Substring(EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)
                            ));
                        } else {
                            StartEvent(GetPrankmasterzSpecialEndingFailureFinalEndingEventForNpc(
                                EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Substring(EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)
                            ));
                        }

                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("SECRETENDING_ORGY")) {
                        // The failure event takes no NPC argument, while the success event takes
                        // the tag's last segment.
                        if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("FAILURE")) {
                            StartEvent(GetOrgySpecialEndingFailureFinalEndingEvent());
                        } else {
                            AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.ORGY_MANAGER);

                            AudioController.Play("SECRETENDING_EVERYONE_ORGY");
                            StartEvent(GetOrgySpecialEndingSuccessFinalEndingEventForNpc(
                                EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Substring(EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)
                            ));
                        }

                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "SECRETENDING_FOURTHWALL") {
                        // These three exact-match tags only grant an achievement and do not
                        // return. The scan then goes on to later tags, and the method can still
                        // reach the prologue checks and the final turn advance.
                        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.ULTIMATE_TRIP);
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "SECRETENDING_CAGANER") {
                        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.CAGANER);
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "SECRETENDING_VALERIEWINTER") {
                        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.CHRISTMAS_DINNER);
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("ENDING_SPECIALPROM_")) {
                        // Starts at the event just past LastStandardEvent. An unrecognized prom
                        // tag keeps this value, logs an error, and that event is still started.
                        int sEndingEventIndex = LastStandardEvent + 1;

                        switch (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i]) {
                            case "ENDING_SPECIALPROM_SHOPKEEPER":
                                sEndingEventIndex = Shopkeeper_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.I_WANNA_BUY_YOUR_HEART);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("SECRETENDING_SHOPKEEPER");
                                AudioController.Play("SK_stranger");

                                // Of all the prom endings, only the shopkeeper and blobert cases
                                // run this unlockable check.
                                GeneralManager.Instance.CheckSpecialUnlockable_PresentValerie();
                                break;
                            case "ENDING_SPECIALPROM_COVEN":
                                sEndingEventIndex = Coven_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.ENTER_THE_COVEN);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("J_bestepisode");
                                break;
                            case "ENDING_SPECIALPROM_BLOBERT":
                                sEndingEventIndex = Blobert_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.GO_BLOBERT);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("B_yay");

                                GeneralManager.Instance.CheckSpecialUnlockable_PresentValerie();
                                break;
                            case "ENDING_SPECIALPROM_ZGORD":
                                sEndingEventIndex = Zgord_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.LOVE_FROM_THE_DEPTHS);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("Zex_chaos");
                                break;
                            case "ENDING_SPECIALPROM_FIRSTCALCULESTER":
                                sEndingEventIndex = FirstCalculester_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.CALCULESTER);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("CLex_happy");
                                break;
                            case "ENDING_SPECIALPROM_DAHLIA":
                                sEndingEventIndex = Dahlia_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.GREAT_COMMANDER);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("SECRETENDING_DAHLIA");
                                break;
                            case "ENDING_SPECIALPROM_HUNTER":
                                sEndingEventIndex = Hunter_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.HEY_LISTEN);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("SECRETENDING_HUNTER");
                                break;
                            case "ENDING_SPECIALPROM_HOPE":
                                sEndingEventIndex = Hope_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.BIG_REVEAL);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("SECRETENDING_HOPE");
                                break;
                            case "ENDING_SPECIALPROM_FAITH":
                                sEndingEventIndex = Faith_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.EVIL_TWIN);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("SECRETENDING_FAITH");
                                break;
                            case "ENDING_SPECIALPROM_NARRATOR":
                                sEndingEventIndex = Narrator_Ending;
                                AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.WELL_DONE_PLAYER);

                                AudioController.Play("Game_SuccessEnding");
                                AudioController.Play("SECRETENDING_NARRATOR");

                                // The narrator ending is the only prom case that also registers a
                                // narrator penalty, here with the value 2.
                                GeneralManager.Instance.RegisterProgress_NarratorPenalty(2);
                                break;
                            default:
                                GeneralManager.Instance.LogToFileOrConsole("ERROR. Special prom ending not recognized: " + EventsToUseRuntime[mEventIndexActive].ArgumentTags[i], true, false);
                                break;
                        }

                        // The special-prom check runs for the current player before the chosen
                        // ending event starts.
                        CheckSpecialEnding_SpecialProm(GameManager.Instance.CurrentPlayerColor, sEndingEventIndex);

                        StartEvent(sEndingEventIndex);

                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "EPILOGUE_INTRO" || EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "EPILOGUE_INTRO_ST") {

                        // The intro resets the custom-line counter to 1, and every later EPILOGUE_
                        // tag counts up from there.
                        mEpilogueCustomLineCount = 1;

                        SetEventContainerActive(false, true);
                        StartCoroutine(CoStartEpilogueCustomLine(mEpilogueCustomLineCount));

                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "EPILOGUE_OUTRO" || EventsToUseRuntime[mEventIndexActive].ArgumentTags[i] == "EPILOGUE_OUTRO_ST") {

                        SetEventContainerActive(false, true);

                        // Without a CreditsManager, the outro only hides the container and
                        // returns.
                        if (CreditsManager.Instance != null) {
                            CreditsManager.Instance.FinishEpilogueEventAndPlayVideo();
                        }

                        return;
                    } else if (EventsToUseRuntime[mEventIndexActive].ArgumentTags[i].Contains("EPILOGUE_")) {
                        // Each further epilogue tag raises the count. Values 2 and 3 play custom
                        // lines and 4 starts the outro, so after the intro exactly two custom
                        // lines play before it.
                        mEpilogueCustomLineCount++;

                        SetEventContainerActive(false, true);

                        if (mEpilogueCustomLineCount <= 3) {
                            StartCoroutine(CoStartEpilogueCustomLine(mEpilogueCustomLineCount));
                        } else {
                            StartCoroutine(CoStartEpilogueEventOutro());
                        }

                        return;
                    }
                }
            }

            // Reached only by special events whose tags started nothing. In the prologue setup,
            // the event name after the six-character prefix selects which PrepareGameManager
            // callback follows, and every listed case hides the event container first. Names that
            // are not listed do nothing.
            if (PrepareGameManager.Instance != null) {
                switch (EventsToUseRuntime[mEventIndexActive].EventName.Substring(6)) {
                    case "Prologue_1":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackChoosePlayers();
                        // The skip check runs only in the first prologue case and the two end
                        // cases.
                        SkipPrologueHelper.Instance.CheckHideSkip();
                        break;
                    case "Prologue_2":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackStartLoveInterests();
                        break;
                    case "Prologue_3":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterestMiranda();
                        break;
                    case "Prologue_Miranda":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterestDamien();
                        break;
                    case "Prologue_Damien":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterestScott();
                        break;
                    case "Prologue_Scott":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterestLiam();
                        break;
                    case "Prologue_Liam":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterestPolly();
                        break;
                    case "Prologue_Polly":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterestVera();
                        break;
                    case "Prologue_Vera":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackEndLoveInterests();
                        break;
                    case "Prologue_End":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackEndPrologue();
                        SkipPrologueHelper.Instance.CheckHideSkip();
                        break;
                    
                    // The _ST names form a second prologue path. Its end case calls the same
                    // CallbackEndPrologue as the vanilla end.
                    case "Prologue_2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Curtains();
                        break;
                    case "Prologue_3_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Stage();
                        break;
                    case "Prologue_Vera1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Vera1();
                        break;
                    case "Prologue_Vera2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Vera2();
                        break;
                    case "Prologue_Zoe1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Zoe1();
                        break;
                    case "Prologue_Zoe2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Zoe2();
                        break;
                    case "Prologue_Damien1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Damien1();
                        break;
                    case "Prologue_Damien2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Damien2();
                        break;
                    case "Prologue_Miranda1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Miranda1();
                        break;
                    case "Prologue_Miranda2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Miranda2();
                        break;
                    case "Prologue_Scott1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Scott1();
                        break;
                    case "Prologue_Scott2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Scott2();
                        break;
                    case "Prologue_Polly1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Polly1();
                        break;
                    case "Prologue_Polly2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Polly2();
                        break;
                    case "Prologue_Liam1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Liam1();
                        break;
                    case "Prologue_Liam2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Liam2();
                        break;
                    case "Prologue_Calculester1_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Calculester1();
                        break;
                    case "Prologue_Calculester2_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackLoveInterest_DlcST_Calculester2();
                        break;
                    case "Prologue_End_ST":
                        SetEventContainerActive(false, true);
                        PrepareGameManager.Instance.CallbackEndPrologue();
                        SkipPrologueHelper.Instance.CheckHideSkip();
                        break;
                }
            } else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PopQuiz_IntroScene") {
                // Without a prologue setup, a special event ending in the pop quiz intro scene
                // loads the PopQuiz scene directly.
                GeneralManager.Instance.LoadSceneDirectly("PopQuiz");
            }
        }

        // special change banning characters on fourth wall item event
        if (!sForModEvent) {
            // Applies only outside mod events, with the DlcST expansion active, to Item events
            // whose name contains Fourthwall with that exact casing.
            if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST && EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.Item && EventsToUseRuntime[mEventIndexActive].EventName.Contains("Fourthwall")) {
                // mLastEventChoiceEnum is read back as the outcome chosen earlier. Either success
                // adds bans, and either failure removes them.
                NGameConstants.EEventChoiceSelected sChoiceSelected = (NGameConstants.EEventChoiceSelected)mLastEventChoiceEnum;
                if (sChoiceSelected == NGameConstants.EEventChoiceSelected.Option2Success || sChoiceSelected == NGameConstants.EEventChoiceSelected.Option1Success) {
                    if (EventsToUseRuntime[mEventIndexActive].EventName.Contains("Fourthwall1")) {
                        // Each Contains test keeps a tag from being added twice.
                        if (!mBannedTags.Contains("FOURTHWALL_BAN")) {
                            mBannedTags.Add("FOURTHWALL_BAN");
                        }
                        if (!mBannedTags.Contains("POLLY")) {
                            mBannedTags.Add("POLLY");
                        }
                        if (!mBannedTags.Contains("SCOTT")) {
                            mBannedTags.Add("SCOTT");
                        }

                        // check player banned interests and cancel
                        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++) {
                            if (GameManager.Instance.HasPlayerAnActiveBigPlotline(GameManager.Instance.ActivePlayers[i])) {
                                int sActiveBigPlotlineEventIndex = GameManager.Instance.TryGetActiveBigPlotlineStartingEventIndexForPlayer(GameManager.Instance.ActivePlayers[i]);

                                // do not terminate starting big plotlines (e.g. Valerie/Scott) but prematurely terminate log plotlines (e.g. Valerie/Narrator)
                                if (sActiveBigPlotlineEventIndex == -1 || sActiveBigPlotlineEventIndex != FourthWall_BigPlotlineStart) {
                                    GameManager.Instance.EndBigPlotlineForPlayer(GameManager.Instance.ActivePlayers[i]);
                                }
                            }

                            string sLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
                            // POLLY moves to VERA and SCOTT moves to DAMIEN. Any other locked
                            // interest is left as it is.
                            if (sLockedInterest == "POLLY") {
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.ActivePlayers[i], "VERA");
                            } else if (sLockedInterest == "SCOTT") {
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.ActivePlayers[i], "DAMIEN");
                            }
                        }
                    } else if (EventsToUseRuntime[mEventIndexActive].EventName.Contains("Fourthwall2")) {
                        // The second fourth-wall event bans LIAM alone, and a player locked onto
                        // LIAM is moved to MIRANDA.
                        if (!mBannedTags.Contains("FOURTHWALL_BAN")) {
                            mBannedTags.Add("FOURTHWALL_BAN");
                        }
                        if (!mBannedTags.Contains("LIAM")) {
                            mBannedTags.Add("LIAM");
                        }
                        
                        // check player banned interests and cancel
                        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++) {
                            if (GameManager.Instance.HasPlayerAnActiveBigPlotline(GameManager.Instance.ActivePlayers[i])) {
                                int sActiveBigPlotlineEventIndex = GameManager.Instance.TryGetActiveBigPlotlineStartingEventIndexForPlayer(GameManager.Instance.ActivePlayers[i]);

                                // do not terminate starting big plotlines (e.g. Valerie/Scott) but prematurely terminate log plotlines (e.g. Valerie/Narrator)
                                if (sActiveBigPlotlineEventIndex == -1 || sActiveBigPlotlineEventIndex != FourthWall_BigPlotlineStart) {
                                    GameManager.Instance.EndBigPlotlineForPlayer(GameManager.Instance.ActivePlayers[i]);
                                }
                            }

                            string sLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
                            if (sLockedInterest == "LIAM") {
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.ActivePlayers[i], "MIRANDA");
                            }
                        }
                    }
                } else {
                    // On failure, all four tags are removed, whichever of the two fourth-wall
                    // events this was.
                    if (mBannedTags.Contains("FOURTHWALL_BAN")) {
                        mBannedTags.Remove("FOURTHWALL_BAN");
                    }
                    if (mBannedTags.Contains("POLLY")) {
                        mBannedTags.Remove("POLLY");
                    }
                    if (mBannedTags.Contains("SCOTT")) {
                        mBannedTags.Remove("SCOTT");
                    }
                    if (mBannedTags.Contains("LIAM")) {
                        mBannedTags.Remove("LIAM");
                    }
                }
            }
        }
		
		if (GameManager.Instance != null) { // coded that way so the mod doesn't go to the next turn automatically
			// Only endings that did not return earlier get here. Weekend, index 0, standard and
			// tag-started endings never make this call.
			GameManager.Instance.AdvanceTurn(false);
		}
	}
	
	/// <summary>
	/// Offline, the pick is computed here and stored in mThisChosenEvent. Online, only the request
	/// is sent, and mThisChosenEvent keeps its old value until OnlineSetChosenEvent writes the
	/// server's pick.
	/// </summary>
	private void ChooseSuitableEvent() {
        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseSuitableEvent(
                Network.player.guid
            );
        } else {
            mThisChosenEvent = CalculateAndGetSuitableEvent();
        }
	}

    /// <summary>
    /// Stores the index as given, with no range check here, so it must already be valid for
    /// EventsToUseRuntime.
    /// </summary>
    public void OnlineSetChosenEvent(int aEventChosenByServer) {
        mThisChosenEvent = aEventChosenByServer;
    }
}
