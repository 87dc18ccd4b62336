/*
 * Starts, ends and sets up scripted events, and picks which standard event plays when a player
 * reaches a school location. StartEvent checks an index into EventsToUseRuntime and clears the
 * per-event flags. It then toggles the frame and sticker sprites by event type, shows the
 * container through SetEventContainerActive, registers root plotline events with GameManager, and
 * runs PrepareNewEvent before the first scene step. Standard events go through a coroutine that
 * waits until mThisChosenStandardEvent leaves its -1 sentinel, whether the value is computed
 * locally or set from the server. Per-location occurrence lists and visited flags keep a
 * location's lines from repeating until all of them have played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////
//////Changes standard events animations colors
//////

public partial class EventManager : MonoBehaviour
{	
	#region Front-End

	/// <summary>
	/// Hides the event container and marks the event inactive. It rewinds the typewriter text,
	/// clears tween state and every transition and speaker collection, and destroys any
	/// standard-location animation. mEventIndexActive is left as it was.
	/// </summary>
	public void ResetEvent(bool aSkipBackgroundReset=false)
	{
		// SetEventContainerActive only fades when the container's active state actually changes,
		// so calling this on an already hidden container leaves the fader and blur alone.
		SetEventContainerActive(false, aSkipBackgroundReset);

		mEventActive = false;			
		mEventTypewriterText.ResetToBeginning();

		ResetAllTweenFlags();
		ResetAllTweenW();
		ResetAllTweenC();
		// This is the same reset StartEvent performs, so both entry points leave the layout and
		// transition state identical.
		mPreviousSceneLayout = NGameConstants.EEventLayoutType.None;
		mIsTransitioning = false;
		mSpritesWaitingForLayoutTransition.Clear();
		mSpritesToCheckTransition.Clear();
		mTransitionSpritesCorrespondency.Clear();
		mSpeakersInThisScene.Clear();

		//Destroy standard animation between rooms
		if (mCurrentStandardAnimationGO != null)
		{
			// Unity's Destroy is deferred to the end of the frame. Nulling the field at once stops
			// StartEvent from trying to destroy the same object again.
			Destroy(mCurrentStandardAnimationGO);
			mCurrentStandardAnimationGO = null;
		}
	}

	/// <summary>
	/// Linear search that compares each stored name, minus its first six characters, with the
	/// argument, ignoring case through ToUpper. For example, a stored name "abcdefHope1" matches
	/// "hope1". Every EventName checked must be at least six characters long, or Substring throws
	/// ArgumentOutOfRangeException. Returns true only when a match was started.
	/// </summary>
	public bool StartEventByName(string aEventName)
	{
		int foundEventIndex = -1;

		// The bound is GetEventIndexLimitToCheck rather than the array length, so events past that
		// limit can never be found by name.
		for (int i = 0; i < GetEventIndexLimitToCheck(); i++)
		{
			if (EventsToUseRuntime[i].EventName.Substring(6).ToUpper() == aEventName.ToUpper())
			{
				foundEventIndex = i;
				break;
			}
		}

		if (foundEventIndex == -1)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Event by name not found! -> " + aEventName, true, false);
			// On a miss the caller still gets false, but StartEvent(0) is called anyway;
			// StartEvent logs again and redirects index 0 to LastStandardEvent + 1.
			StartEvent(0);
			return false;
		}

		StartEvent(foundEventIndex);
		return true;
	}
	
	//SkipBackgroundReset -> Used by online players falling asleep
	private void SetEventContainerActive(bool aActive, bool aSkipBackgroundReset)
	{
		// With no GameManager the container is toggled directly, with no fade or blur.
		if (GameManager.Instance == null)
		{
			EventContainer.SetActive(aActive);
			return;
		}

		// Nothing happens unless the state really changes, so repeated calls with the same value
		// are no-ops.
		if (EventContainer.activeSelf != aActive)
		{
			// aSkipBackgroundReset only skips the fader and blur; the container is still shown or
			// hidden below.
			if (!aSkipBackgroundReset)
			{
				if (GeneralManager.Instance.UseBlurMode)
				{
					if (aActive)
					{
						// Showing in blur mode fades to the blur alpha and builds a blur texture;
						// hiding fades to zero and removes that texture again.
						FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_BlurBg,NGameConstants.GameConstants.FaderSpeed_BlurBg,0f);
						//Create blur texture background
						BlurBackground.Instance.BuildAndActivateBlurTexture();
					}
					else
					{
						FaderManager.Instance.FadeToAlpha(0.0f,1.5f,0f);
						BlurBackground.Instance.DeactivateBlurTexture();
					}
				}
				else
				{
					if (aActive)
					{
						// Without blur mode only the fader changes, to a separate alpha and speed
						// pair.
						FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_NoBlurBg,NGameConstants.GameConstants.FaderSpeed_NoBlurBg,0f);
					}
					else
					{
						FaderManager.Instance.FadeToAlpha(0.0f,1.5f,0f);
					}
				}
			}

			EventContainer.SetActive(aActive);
		}
	}
	
	/// <summary>
	/// Builds and starts the event at aEventIndex. It checks the range, clears per-event flags,
	/// sets background-animation flags, chooses frame or sticker sprites, resets tweens, shows the
	/// container, resets the scene counters and registers root plotlines. Then it calls
	/// PrepareNewEvent and the first advance step, in that order.
	/// </summary>
	public void StartEvent (int aEventIndex)
	{
		// The valid range is 0 up to GetEventIndexLimitToCheck, exclusive. Out-of-range indices
		// are logged and ignored, so the state of the current event stays untouched.
		if (aEventIndex < 0 || aEventIndex >= GetEventIndexLimitToCheck())
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to start invalid event!! " + aEventIndex, true, false);
			return;
		}
		
		//Choose standard event based on player location
		if (aEventIndex == 0)
		{
			// Index 0 is logged and redirected to LastStandardEvent + 1. For example, with
			// LastStandardEvent at 40 this becomes StartEvent(41), which goes through the range
			// check again.
			GeneralManager.Instance.LogToFileOrConsole("ERROR, trying to start event 0", true, false);
			StartEvent(LastStandardEvent + 1);
			return;
		}
		//Use standard event if event derived from map node has come out in this run already
		if (aEventIndex == (LastStandardEvent+1) && GameManager.Instance != null)
		{
			// This only logs when a GameManager exists; the event at LastStandardEvent + 1 still
			// starts normally.
			GeneralManager.Instance.LogToFileOrConsole("StartEvent default: Something went wrong...", true, false);
		}
		
		// The last choice and the coven and hunter flags are cleared before anything in this event
		// can set them.
		mLastEventChoiceEnum = -1;
		mLastEventHadCoven = false;
		mLastEventHadHunter = false;

		if (MapNavigation.Instance != null)
		{
			MapNavigation.Instance.SafeCheckAndCloseShop();
		}

		//Prepare event
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			// In online mode the local player is moved to its input-lock start point before the
			// event is built.
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}

		//Check if event has background animation
		if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST && aEventIndex > LastModEvent)
		{
			// These checks apply only under the DlcST expansion and for indices past LastModEvent.
			// The outer Contains looks at the whole name, while the inner checks compare the exact
			// text after the six-character prefix, such as "Hope1", "Hope2" or "Fourthwall1".
			if (EventsToUseRuntime[aEventIndex].EventName.Contains("Hope"))
			{
				if (EventsToUseRuntime[aEventIndex].EventName.Substring(6) == "Hope1")
				{
					mCheckingBgAnim_HopeGroup = true;
				}
				else if (EventsToUseRuntime[aEventIndex].EventName.Substring(6) == "Hope2")
				{
					mCheckingBgAnim_HopeDeaths = true;
				}
			}
			else if (EventsToUseRuntime[aEventIndex].EventName.Substring(6) == "Fourthwall1")
			{
				mCheckingBg_FourthWallBlackout = true;
			}
		}

		//Stop background animation if playing
		if (mEnabledBgAnim)
		{
			// Stops a background animation left from the previous event by clearing its flags and
			// sprites, stopping both creepy loops and restarting in-game music. This runs after
			// the flag checks above, so a blackout flag just set for Fourthwall1 is cleared here
			// when an animation was still enabled, while the Hope flags survive.
			mEnabledBgAnim = false;
			mBgAnimSprites = null;
			mCheckingBg_FourthWallBlackout = false;
			AudioController.Stop("HOPE_GROUP_CREEPY");
			AudioController.Stop("HOPE_DEATH_CREEPY");
			GeneralManager.Instance.PlayRandomInGameMusicSong();
		}

		//Destroy standard animation between rooms
		if (EventsToUseRuntime[aEventIndex].EventType != NGameConstants.EEventType.Standard && mCurrentStandardAnimationGO != null)
		{
			// A running standard animation survives only when the new event is also of type
			// Standard.
			Destroy(mCurrentStandardAnimationGO);
			mCurrentStandardAnimationGO = null;
		}
			
		//End of the chapter panels
		UISprite_Frame.enabled = true;
		// The frame, background and foreground sprites default to shown for every event type and
		// are hidden again just below for interactive types.
		UISprite_BG.enabled = true;
		UISprite_FG.enabled = true;
		if (BorderStickersContainer != null)
		{
			BorderStickersContainer.SetActive(false);
		}

		// Only the three interactive types hide the frame, background and foreground sprites and
		// show the border stickers instead.
		if (EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
			EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm ||
			EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats
		)
		{
			UISprite_Frame.enabled = false;
			UISprite_BG.enabled = false;
			UISprite_FG.enabled = false;
			if (BorderStickersContainer != null)
			{
				BorderStickersContainer.SetActive(true);
			}
		}

		//Load data and prepare event
		ResetAllTweenFlags();
		ResetAllTweenW();
		ResetAllTweenC();
		mPreviousSceneLayout = NGameConstants.EEventLayoutType.None;
			
		// The container is shown only after the tween state is reset. If the container was already
		// visible, for example when one event starts straight after another, no new fade begins.
		SetEventContainerActive(true, false);
		mEventActive = true;

		if (EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
			EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm ||
			EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats
		)
		{
			// For interactive events, the fade just started by showing the container is followed
			// by a fade to zero, and any blur texture is removed, so these events get no dimmed
			// backdrop.
			if (GeneralManager.Instance.UseBlurMode)
			{
				FaderManager.Instance.FadeToAlpha(0.0f,1.5f,0f);
				BlurBackground.Instance.DeactivateBlurTexture();
			}
			else
			{
				FaderManager.Instance.FadeToAlpha(0.0f,1.5f,0f);
			}
		}

		mIsTransitioning = false;
		for (int i = 0; i < UISprite_NPC_Transitions.Length; i++)
		{
			// Every NPC transition sprite starts hidden, matching mIsTransitioning being false.
			UISprite_NPC_Transitions[i].uiSprite.enabled = false;
		}
		
		StatFeedbackSprite.gameObject.SetActive(false);

		// The active index must be set before PrepareNewEvent, CheckChangeOutfits and the advance
		// step, because all three read it.
		mEventIndexActive = aEventIndex;
		// Both scene counters start at -1, before any scene; the L_AdvanceStepCurrentEvent(true)
		// call below makes the first step.
		mEventSceneCounter = -1;
		mLastEventSceneAdvanced = -1;

		// Because && binds tighter than ||, the first group needs no parentheses. Big plotline,
		// item, or love-choice events whose first argument tag is "LOVECHOICE_BIGPLOTLINE" (any
		// case) register only when their ContinuityData exists, is initialized and is the
		// continuity root.
		if (EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.BigPlotline &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData != null &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData.IsContinuityRoot
			||
			(EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.Item &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData != null &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData.IsContinuityRoot)
			||
			(EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.LoveChoice &&
			EventsToUseRuntime[mEventIndexActive].ArgumentTags != null &&
			EventsToUseRuntime[mEventIndexActive].ArgumentTags.Length > 0 &&
			EventsToUseRuntime[mEventIndexActive].ArgumentTags[0].ToUpper() == "LOVECHOICE_BIGPLOTLINE" &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData != null &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData.Initialized &&
			EventsToUseRuntime[mEventIndexActive].ContinuityData.IsContinuityRoot)
			)
		{
			if (GameManager.Instance != null)
			{
				GameManager.Instance.RegisterNewBigPlotlineActiveForCurrentPlayer(mEventIndexActive);
			}
		}

		// PrepareNewEvent has to run before the first advance so that outfits, the fallback
		// location and ambient sound are in place for scene one.
		PrepareNewEvent();
		L_AdvanceStepCurrentEvent(true);

		if (mEventSceneCounter >= EventsToUseRuntime[mEventIndexActive].EventScenes.Length)
		{
			return;
		}
	}
	#endregion //Front-End
	
	
	
	#region MapNavigation integration

    //Called from inside this class, looks for online input lock
    private void ChooseStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
    {
        // Online, the choice is requested with this player's guid and the location as an int.
        // OnlineSetChosenStandardEvent stores the server's pick, which ends the wait in
        // CoStartStandardEvent.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseStandardEvent(Network.player.guid, (int)aPlayerLocation);
        }
        else
        {
            // Offline, the pick is stored at once, so the coroutine's wait loop passes on its
            // first check.
            mThisChosenStandardEvent = CalculateAndGetStandardEvent(aPlayerLocation);
        }
    }

    /// <summary>
    /// Stores the value unchecked. Any value other than -1 releases the waiting coroutine, which
    /// passes it to StartEvent, where the range check applies.
    /// </summary>
    public void OnlineSetChosenStandardEvent(int aStandardEventChosenByServer)
    {
        mThisChosenStandardEvent = aStandardEventChosenByServer;
    }

    /// <summary>
    /// Returns an event index from the table for the location and the current player color. Before
    /// a location is visited, element 0 is used. After that an unplayed slot is chosen at random,
    /// while the library picks one of four lines and then a random entry in it. An unmatched
    /// location or color returns 0, which StartEvent redirects. GameManager.Instance must exist.
    /// </summary>
    public int CalculateAndGetStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
    {
        int newStandardEvent = 0;

        switch (aPlayerLocation)
        {
            case NGameConstants.ESchoolLocation.Bathrooms:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        // Example: a blue player has visited the bathrooms,
                        // Standard_Bathrooms_Blue holds {12,13,14} and the occurrences are {0}.
                        // The selectable slots are {1,2}; if slot 2 is drawn, this returns 14 and
                        // the occurrences become {0,2}.
                        newStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Blue[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Blue, aPlayerLocation)] : Standard_Bathrooms_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        newStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Green[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Green, aPlayerLocation)] : Standard_Bathrooms_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        newStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Red[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Red, aPlayerLocation)] : Standard_Bathrooms_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        newStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Yellow[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Yellow, aPlayerLocation)] : Standard_Bathrooms_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Class:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        newStandardEvent = mVisitedClass ? Standard_Class_Blue[GetSuitableStandardEventLineIndex(Standard_Class_Blue, aPlayerLocation)] : Standard_Class_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        newStandardEvent = mVisitedClass ? Standard_Class_Green[GetSuitableStandardEventLineIndex(Standard_Class_Green, aPlayerLocation)] : Standard_Class_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        newStandardEvent = mVisitedClass ? Standard_Class_Red[GetSuitableStandardEventLineIndex(Standard_Class_Red, aPlayerLocation)] : Standard_Class_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        newStandardEvent = mVisitedClass ? Standard_Class_Yellow[GetSuitableStandardEventLineIndex(Standard_Class_Yellow, aPlayerLocation)] : Standard_Class_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Gym:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        newStandardEvent = mVisitedGym ? Standard_Gym_Blue[GetSuitableStandardEventLineIndex(Standard_Gym_Blue, aPlayerLocation)] : Standard_Gym_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        newStandardEvent = mVisitedGym ? Standard_Gym_Green[GetSuitableStandardEventLineIndex(Standard_Gym_Green, aPlayerLocation)] : Standard_Gym_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        newStandardEvent = mVisitedGym ? Standard_Gym_Red[GetSuitableStandardEventLineIndex(Standard_Gym_Red, aPlayerLocation)] : Standard_Gym_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        newStandardEvent = mVisitedGym ? Standard_Gym_Yellow[GetSuitableStandardEventLineIndex(Standard_Gym_Yellow, aPlayerLocation)] : Standard_Gym_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Auditorium:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        newStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Blue[GetSuitableStandardEventLineIndex(Standard_Auditorium_Blue, aPlayerLocation)] : Standard_Auditorium_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        newStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Green[GetSuitableStandardEventLineIndex(Standard_Auditorium_Green, aPlayerLocation)] : Standard_Auditorium_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        newStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Red[GetSuitableStandardEventLineIndex(Standard_Auditorium_Red, aPlayerLocation)] : Standard_Auditorium_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        newStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Yellow[GetSuitableStandardEventLineIndex(Standard_Auditorium_Yellow, aPlayerLocation)] : Standard_Auditorium_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Outdoors:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        newStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Blue[GetSuitableStandardEventLineIndex(Standard_Outdoors_Blue, aPlayerLocation)] : Standard_Outdoors_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        newStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Green[GetSuitableStandardEventLineIndex(Standard_Outdoors_Green, aPlayerLocation)] : Standard_Outdoors_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        newStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Red[GetSuitableStandardEventLineIndex(Standard_Outdoors_Red, aPlayerLocation)] : Standard_Outdoors_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        newStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Yellow[GetSuitableStandardEventLineIndex(Standard_Outdoors_Yellow, aPlayerLocation)] : Standard_Outdoors_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Library:
                //default: random from 0 to 3
                int standardEventLineIndex = GetSuitableStandardEventLineIndexForLibrary();

                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        switch (standardEventLineIndex)
                        {
                            case 0:
                                // UnityEngine.Random.Range with int arguments excludes the
                                // maximum, so this covers every element, and each table must be
                                // non-empty.
                                newStandardEvent = Standard_Library_KS_Blue[UnityEngine.Random.Range(0, Standard_Library_KS_Blue.Length)];
                                break;
                            case 1:
                                newStandardEvent = Standard_Library_Bitcoin_Blue[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Blue.Length)];
                                break;
                            case 2:
                                newStandardEvent = Standard_Library_Poker_Blue[UnityEngine.Random.Range(0, Standard_Library_Poker_Blue.Length)];
                                break;
                            case 3:
                                newStandardEvent = Standard_Library_Scam_Blue[UnityEngine.Random.Range(0, Standard_Library_Scam_Blue.Length)];
                                break;
                        }
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        switch (standardEventLineIndex)
                        {
                            case 0:
                                newStandardEvent = Standard_Library_KS_Green[UnityEngine.Random.Range(0, Standard_Library_KS_Green.Length)];
                                break;
                            case 1:
                                newStandardEvent = Standard_Library_Bitcoin_Green[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Green.Length)];
                                break;
                            case 2:
                                newStandardEvent = Standard_Library_Poker_Green[UnityEngine.Random.Range(0, Standard_Library_Poker_Green.Length)];
                                break;
                            case 3:
                                newStandardEvent = Standard_Library_Scam_Green[UnityEngine.Random.Range(0, Standard_Library_Scam_Green.Length)];
                                break;
                        }
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        switch (standardEventLineIndex)
                        {
                            case 0:
                                newStandardEvent = Standard_Library_KS_Red[UnityEngine.Random.Range(0, Standard_Library_KS_Red.Length)];
                                break;
                            case 1:
                                newStandardEvent = Standard_Library_Bitcoin_Red[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Red.Length)];
                                break;
                            case 2:
                                newStandardEvent = Standard_Library_Poker_Red[UnityEngine.Random.Range(0, Standard_Library_Poker_Red.Length)];
                                break;
                            case 3:
                                newStandardEvent = Standard_Library_Scam_Red[UnityEngine.Random.Range(0, Standard_Library_Scam_Red.Length)];
                                break;
                        }
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        switch (standardEventLineIndex)
                        {
                            case 0:
                                newStandardEvent = Standard_Library_KS_Yellow[UnityEngine.Random.Range(0, Standard_Library_KS_Yellow.Length)];
                                break;
                            case 1:
                                newStandardEvent = Standard_Library_Bitcoin_Yellow[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Yellow.Length)];
                                break;
                            case 2:
                                newStandardEvent = Standard_Library_Poker_Yellow[UnityEngine.Random.Range(0, Standard_Library_Poker_Yellow.Length)];
                                break;
                            case 3:
                                newStandardEvent = Standard_Library_Scam_Yellow[UnityEngine.Random.Range(0, Standard_Library_Scam_Yellow.Length)];
                                break;
                        }
                        break;
                }
                break;
        }

        return newStandardEvent;
    }

    /// <summary>
    /// Routes each location to its own occurrence list. Library and any other value return slot 0,
    /// though library picks use GetSuitableStandardEventLineIndexForLibrary instead.
    /// </summary>
    private int GetSuitableStandardEventLineIndex(int[] aStandardEvents, NGameConstants.ESchoolLocation aPlayerLocation)
    {
        switch (aPlayerLocation)
        {
            case NGameConstants.ESchoolLocation.Bathrooms:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Bathrooms);
            case NGameConstants.ESchoolLocation.Class:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Class);
            case NGameConstants.ESchoolLocation.Gym:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Gym);
            case NGameConstants.ESchoolLocation.Auditorium:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Auditorium);
            case NGameConstants.ESchoolLocation.Outdoors:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Outdoors);
            default:
                //Shouldn't happen
                break;
        }
        return 0;
    }

    /// <summary>
    /// Draws one of the four library lines not yet used in this run and records it. Once all four
    /// are used, it returns a uniform 0–3 without recording anything.
    /// </summary>
    private int GetSuitableStandardEventLineIndexForLibrary()
    {
        List<int> selectableStandardEvents = new List<int>();

        for (int i = 0; i < 4; i++)
        {
            if (!mStandardEventsOccurredInThisRun_Library.Contains(i))
            {
                selectableStandardEvents.Add(i);
            }
        }

        if (selectableStandardEvents.Count > 0)
        {
            // The int overload of Range excludes the maximum, so the draw is always a valid
            // position in the list.
            int suitableStandardEventIndex = selectableStandardEvents[UnityEngine.Random.Range(0, selectableStandardEvents.Count)];
            mStandardEventsOccurredInThisRun_Library.Add(suitableStandardEventIndex);  //Add to occurred so we can exclude on further calculations
            return suitableStandardEventIndex;
        }
        else
        {
            return UnityEngine.Random.Range(0, 4);
        }
    }

    /// <summary>
    /// Collects the slot indices of aStandardEvents that are not in aOccurences, draws one
    /// uniformly, records it and returns it. Example: with a length of 4 and occurrences {0,3}, the
    /// selectable slots are {1,2}. aStandardEvents must be non-empty, because the caller indexes
    /// the table with the result.
    /// </summary>
    private int CalculateSuitableStandardEventLineIndex(int[] aStandardEvents, ref List<int> aOccurences)
    {
        List<int> selectableStandardEvents = new List<int>();

        for  (int i = 0; i < aStandardEvents.Length; i++)
        {
            if (!aOccurences.Contains(i))
            {
                selectableStandardEvents.Add(i);
            }
        }

        if (selectableStandardEvents.Count > 0)
        {
            int suitableStandardEventIndex = selectableStandardEvents[UnityEngine.Random.Range(0, selectableStandardEvents.Count)];
            aOccurences.Add(suitableStandardEventIndex);  //Add to occurred so we can exclude on further calculations
            return suitableStandardEventIndex;
        }
        else
        {
            // Once all slots have played, any slot can repeat and nothing is recorded, so the list
            // stays exhausted for the rest of the run.
            return UnityEngine.Random.Range(0, aStandardEvents.Length);
        }
    }

	/// <summary>
	/// Standard events need a GameManager for the player color and location tables; without one the
	/// call logs and starts nothing.
	/// </summary>
	public void StartStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
	{
		if (GameManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Starting standard event without GameManager.", true, false);
			return;
		}

		StartCoroutine(CoStartStandardEvent(aPlayerLocation));
	}

	/// <summary>
	/// Gets a choice, waits for it, sets the avatar, marks the location as visited and then starts
	/// the chosen event.
	/// </summary>
	private IEnumerator CoStartStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
	{
		ChooseStandardEvent(aPlayerLocation);

		// Waits one frame at a time while the -1 sentinel is in place; that sentinel is restored
		// after the event starts.
		while(mThisChosenStandardEvent == -1)
		{
			yield return null;
		}

		//Player avatar starts disabled, enabled if not using animations
		if (GeneralManager.Instance.UseStandardEventsAnimations)
		{
			// When standard animations are on, the avatar is hidden, and any Green animation below
			// is parented to it.
			UISprite_Player.enabled = false;
		}
		else
		{
			UISprite_Player.enabled = true;	
		}

		switch(aPlayerLocation)
		{
			case NGameConstants.ESchoolLocation.Bathrooms:
				// The visited flag and slot 0 are recorded after the choice is made. This makes
				// the first visit to a location use element 0, and later visits never draw slot 0
				// until every other slot has played. Library has no case here because its picks
				// record themselves.
				mVisitedBathrooms = true;
				if (!mStandardEventsOccurredInThisRun_Bathrooms.Contains(0))
				{
					mStandardEventsOccurredInThisRun_Bathrooms.Add(0);
				}
				break;
			case NGameConstants.ESchoolLocation.Class:
				switch (GameManager.Instance.CurrentPlayerColor)
				{
					case NGameConstants.EPlayerColor.Green:
						if (GeneralManager.Instance.UseStandardEventsAnimations)
						{
							// Only a green player gets a prefab animation, and only in Class or
							// Gym. It is centered on the avatar and stays alive until StartEvent
							// or ResetEvent destroys it.
							mCurrentStandardAnimationGO = Instantiate(Resources.Load("Illustrations/Locations/Class/StandardAnimations/Green/GreenClassAnim"), UISprite_Player.transform) as GameObject;
							mCurrentStandardAnimationGO.transform.localPosition = Vector3.zero;
						}
						break;
				}
				mVisitedClass = true;
				if (!mStandardEventsOccurredInThisRun_Class.Contains(0))
				{
					mStandardEventsOccurredInThisRun_Class.Add(0);
				}
				break;
			case NGameConstants.ESchoolLocation.Gym:
				switch (GameManager.Instance.CurrentPlayerColor)
				{
					case NGameConstants.EPlayerColor.Green:
						if (GeneralManager.Instance.UseStandardEventsAnimations)
						{
							mCurrentStandardAnimationGO = Instantiate(Resources.Load("Illustrations/Locations/Gym/StandardAnimations/Green/GreenGymAnim"), UISprite_Player.transform) as GameObject;
							mCurrentStandardAnimationGO.transform.localPosition = Vector3.zero;
						}
						break;
				}
				mVisitedGym = true;
				if (!mStandardEventsOccurredInThisRun_Gym.Contains(0))
				{
					mStandardEventsOccurredInThisRun_Gym.Add(0);
				}
				break;
			case NGameConstants.ESchoolLocation.Auditorium:
				mVisitedAuditorium = true;
				if (!mStandardEventsOccurredInThisRun_Auditorium.Contains(0))
				{
					mStandardEventsOccurredInThisRun_Auditorium.Add(0);
				}
				break;
			case NGameConstants.ESchoolLocation.Outdoors:
				mVisitedOutdoors = true;
				if (!mStandardEventsOccurredInThisRun_Outdoors.Contains(0))
				{
					mStandardEventsOccurredInThisRun_Outdoors.Add(0);
				}
				break;
		}
				
		// Starts the chosen event, then restores the sentinel so the next standard event waits for
		// a fresh choice.
		StartEvent(mThisChosenStandardEvent);
		mThisChosenStandardEvent = -1;
	}
	#endregion //MapNavigation integration
		
	
	
	#region Back-End

	/// <summary>
	/// Picks outfits for the active event. For non-interactive events, Gym (by player location or
	/// event location) gives every character outfit 2, and Class gives outfit 3. Otherwise a roll
	/// of Random.value at 0.8 or below (about 80%) gives everyone outfit 4. In the remaining cases
	/// each NPC that GetAllLoversForEvent returns is handled on its own.
	/// </summary>
	private void CheckChangeOutfits( )
	{
		if (GameManager.Instance == null)
		{
			return;
		}

		//Set default player outfit
		if (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor) == NGameConstants.ESchoolLocation.Gym
			|| EventsToUseRuntime[mEventIndexActive].Location == NGameConstants.ESchoolLocation.Gym)
		{
			if (EventsToUseRuntime[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer &&
				EventsToUseRuntime[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm &&
				EventsToUseRuntime[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
			{
				ChangeOutfitsForEvent_All(2, mEventIndexActive); //0 - Casual, 1 - Uniform, 2 - PE
				return;
			}
		}

		if (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor) == NGameConstants.ESchoolLocation.Class
			|| EventsToUseRuntime[mEventIndexActive].Location == NGameConstants.ESchoolLocation.Class)
		{
			if (EventsToUseRuntime[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer &&
				EventsToUseRuntime[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm &&
				EventsToUseRuntime[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
			{
				ChangeOutfitsForEvent_All(3, mEventIndexActive); //0 - Casual, 1 - Uniform, 2 - PE, 3 - Uniform Season 2
				return;
			}
		}

		if (Random.value <= 0.8f)
		{
			ChangeOutfitsForEvent_All(4, mEventIndexActive); //0 - Casual, 1 - Uniform, 2 - PE, 3 - Uniform Season 2, 4 - Formal
			return;
		}

		//Get displayed NPCs to check outfit
		List<string> talkingNPCs = GetAllLoversForEvent(mEventIndexActive);
		// NPC keys are upper case. The first time an NPC is seen it is only added with false and
		// keeps its outfit. The next time, it gets outfit 7 under DlcST or outfit 1 otherwise, and
		// is marked true. After that it is rolled: under DlcST below 0.33 gives 1, below 0.66
		// gives 7 and the rest keep their outfit; otherwise below 0.5 gives 1.
		for (int j = 0; j < talkingNPCs.Count; j++)
		{
			if (mNpcShowedDefaultOutfit.ContainsKey(talkingNPCs[j].ToUpper()))
			{
				if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
				{
					if (!mNpcShowedDefaultOutfit[talkingNPCs[j].ToUpper()])
					{
						mNpcShowedDefaultOutfit[talkingNPCs[j].ToUpper()] = true;
						ChangeOutfitsForEvent_NPC(talkingNPCs[j].ToUpper(), 7, mEventIndexActive); //Any other outfit - Special Edition
					}
					else
					{
						//Make them synced in online multiplayer
						float randomValue = UnityEngine.Random.value;
						if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
						{
							// Online, GetSyncedRandom replaces the local roll so that every client
							// makes the same choice. The 0.8 roll above still uses the local
							// UnityEngine.Random.
							randomValue = GetSyncedRandom();
						}

						if (randomValue < 0.33f)
						{
							ChangeOutfitsForEvent_NPC(talkingNPCs[j].ToUpper(), 1, mEventIndexActive); //Uniform 1
						}
						else if (randomValue < 0.66f)
						{
							ChangeOutfitsForEvent_NPC(talkingNPCs[j].ToUpper(), 7, mEventIndexActive); //Any other outfit - Special Edition
						}
					}
				}
				else
				{
					if (!mNpcShowedDefaultOutfit[talkingNPCs[j].ToUpper()])
					{
						mNpcShowedDefaultOutfit[talkingNPCs[j].ToUpper()] = true;
						ChangeOutfitsForEvent_NPC(talkingNPCs[j].ToUpper(), 1, mEventIndexActive); //Uniform 1
					}
					else
					{
						//Make them synced in online multiplayer
						float randomValue = UnityEngine.Random.value;
						if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
						{
							randomValue = GetSyncedRandom();
						}

						if (randomValue < 0.5f)
						{
							ChangeOutfitsForEvent_NPC(talkingNPCs[j].ToUpper(), 1, mEventIndexActive); //Uniform 1
						}
					}
				}
			}
			else
			{
				mNpcShowedDefaultOutfit.Add(talkingNPCs[j].ToUpper(), false);
			}
		}
	}
		
	/// <summary>
	/// Sets up outfits first, then fills in the location only if the event has none, then starts
	/// ambient sound and, for Interactive_C_OtherPlayersStats, shows the locked sprite for the
	/// current player's color. Scene flow is left to later calls.
	/// </summary>
	private void PrepareNewEvent()
	{
		CheckChangeOutfits();
				
		// CheckChangeOutfits has already run by this point, so for a location-less event it
		// compared against None rather than the location set here.
		if (EventsToUseRuntime[mEventIndexActive].Location == NGameConstants.ESchoolLocation.None)
		{
			SetCurrentLocationForCurrentEvent();
		}

		//Play ambient sound for interactive events
		switch (EventsToUseRuntime[mEventIndexActive].EventType)
		{
			case NGameConstants.EEventType.Interactive_C_OtherPlayersStats:
				StatsManager.Instance.ShowInteractiveLockedSprite(GameManager.Instance.CurrentPlayerColor);
				AudioController.Play("Ambient_City");
				break;
			case NGameConstants.EEventType.Interactive_A_ChoosePlayer:
			case NGameConstants.EEventType.Interactive_B_HelpOrHarm:
				AudioController.Play("Ambient_City");
				break;
		}

		//Events Flow
		//Next step happens on outside call
    }
	#endregion //Back-End
			
}
