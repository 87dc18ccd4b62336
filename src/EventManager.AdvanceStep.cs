/*
 * Advances the active event by one step when the player presses advance or a specific scene is
 * requested. A press while text is still typing only completes the text. Otherwise the step ends
 * the event, confirms a choice, or moves mEventSceneCounter to the next or the requested scene.
 * After a move it redraws that scene: sprites, NPC focus for the layout, speaker sticker, text and
 * typewriter, sound effects, and a few background animations and stings. mEventIndexActive picks
 * the entry in EventsToUseRuntime, mEventSceneCounter indexes its EventScenes, and
 * mPreviousSceneLayout carries the shown layout from one call into the next.
 */
using UnityEngine;

using NGameConstants;

public partial class EventManager : MonoBehaviour
{
	// Event logic functions
    // *********************
    public void L_AdvanceStepCurrentEvent(bool aForceNextScene, int aNewSceneIndex = -1)
    {
		// A negative scene counter is treated as "before the first scene": tween state is cleared
		// once so the first scene starts from a neutral visual state. Later the counter is
		// incremented, so -1 becomes scene 0.
		if (mEventSceneCounter < 0) {
			ResetAllTweenW () ;
			ResetAllTweenC () ;
			ResetAllTweenFlags () ;
		}

        // Guards every later EventScenes[mEventSceneCounter] access. A negative event index, or a
        // counter already past the last scene, is invalid. For example, with 5 scenes a counter of
        // 5 fails here.
        if ((mEventIndexActive < 0) || (mEventSceneCounter >= EventsToUseRuntime[mEventIndexActive].EventScenes.Length))
        {
			// In online mode the invalid state is only logged as a warning and the event is left
			// running. Offline, the error is logged and the event is ended through OnEventEnd.
			if (GeneralManager.Instance.IsInOnlineMode) {
				GeneralManager.Instance.LogToFileOrConsole("COMM WARNING, Event invalid: " + mEventIndexActive + ", " + mEventSceneCounter, false, true);
				return;
			}

            GeneralManager.Instance.LogToFileOrConsole("ERROR, Event invalid, ending it: " + mEventIndexActive + ", " + mEventSceneCounter, true, false);
            OnEventEnd (mEventIndexActive) ;
            return ;
        }

		if (GeneralManager.Instance.IsInOnlineMode )
		{
			if (mEventIndexActive >= EventsToUseRuntime.Length) {
				GeneralManager.Instance.LogToFileOrConsole("COMM WARNING, Event invalid: " + mEventIndexActive + ", " + mEventSceneCounter, false, true);
				return;
			}

			// Online only: keeps the visible container in step with the current scene type before
			// any advance logic runs. An option scene shown in the normal container is switched to
			// the options container, and both option texts are loaded into their labels.
			if( (mEventSceneCounter >= 0 ) && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene && !OptionsEventContainer.activeInHierarchy )
			{
				NormalEventContainer.SetActive(false);
				OptionsEventContainer.SetActive(true);
				TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextOption1Label) ;
				TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].GetTextOption2(), EventTextOption2Label) ;
				// Resets the choice arrow after the option labels are filled, so the selection
				// starts fresh for this scene.
				InitOptionArrow () ;
			}
			else if( (mEventSceneCounter >= 0 ) && !EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene && OptionsEventContainer.activeInHierarchy )
			{
				// The reverse case: a non-option scene still showing the options container is
				// moved back to the normal container, and its text is reloaded into
				// EventTextLabel.
				NormalEventContainer.SetActive(true) ;
				OptionsEventContainer.SetActive(false);
				TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextLabel) ;
			}
		}

		// Finish the text first if it is still being typed
		if( !aForceNextScene && !mEventTypewriterText.IsTextFinished() && (aNewSceneIndex == -1) &&
			(mEventSceneCounter >= 0) && ! EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
		{
			// The first press while the typewriter is still running only completes the text and
			// keeps the current scene. This happens only for an unforced press with no target
			// index (-1), a started scene, and a non-option scene. The next press then advances.
			mEventTypewriterText.Finish();
		}
		// Advance button has been pressed ...
		else
		{
			// Check If we are at a final scene, if so end the event directly !
			if( (mEventSceneCounter >= 0) && (mEventSceneCounter != aNewSceneIndex) && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsFinalScene )
			{
				// A final scene ends the event here and plays the advance sound. The exception is
				// a target index equal to the current counter. For example, with counter 4 on a
				// final scene and aNewSceneIndex 4, this branch is skipped, the counter is set to
				// 4 again, and the scene is redrawn.
				OnEventEnd( mEventIndexActive ) ;
				AudioController.Play("Event_AdvanceText") ;
				return ;
			}
			else if( (mEventSceneCounter >= 0 ) && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
			{
				// On an option scene the counter never moves here. A forced advance with the
				// options visible confirms mSelectedEventOption and returns. Any other call falls
				// through and redraws the same scene.
				if( aForceNextScene && OptionsEventContainer.activeInHierarchy )
				{
					ConfirmEventChoice( mSelectedEventOption ) ;
					return ;
				}
			}
			else
			{
				// Select next scene
				if (aNewSceneIndex != -1)
				{
					// An explicit target index replaces the counter directly, so scenes can jump
					// forward or back. With -1 the counter moves to the next scene.
					mEventSceneCounter = aNewSceneIndex ;
				}
				else
				{
					mEventSceneCounter++;
				}

				if (mEnabledBgAnim)
				{
					// Leaving any scene ends a running background animation. Clearing
					// mBgAnimSprites makes the next trigger reload its frames. The two looped
					// creepy clips stop and normal in-game music resumes.
					mEnabledBgAnim = false ;
					mBgAnimSprites = null ;
					// Resume normal music
					AudioController.Stop("HOPE_GROUP_CREEPY");
					AudioController.Stop("HOPE_DEATH_CREEPY");
					GeneralManager.Instance.PlayRandomInGameMusicSong();
				}
				// The advance sound plays only on a real scene change, not when text is finished
				// early or a choice is confirmed.
				AudioController.Play("Event_AdvanceText") ;
			}

			// If we have finished, stop this event
			if (mEventSceneCounter >= EventsToUseRuntime[mEventIndexActive].EventScenes.Length)
			{
				// Moving past the last scene ends the event. For example, with 5 scenes, advancing
				// from counter 4 to 5 lands here. A target index beyond the end ends it too.
				OnEventEnd (mEventIndexActive) ;
				return ;
			}

            if (EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.Special)
            {
                // For Special events whose lowercased name contains "secretending", a sting plays
                // on the first scene whose background is not "generic_bg_bright". This is either
                // scene 0 or a scene right after a bright one. For example, with backgrounds
                // [bright, bright, X, Y], it fires at counter 2 but not at 3.
                bool isFinalScene = false;
                string name = EventsToUseRuntime[mEventIndexActive].EventName.ToLower();
                if (name.Contains("secretending") && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG.name != "generic_bg_bright")
                {
                    if (mEventSceneCounter == 0 || (mEventSceneCounter > 0 && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter - 1].Illustration_BG.name == "generic_bg_bright"))
                    {
                        isFinalScene = true;
                    }
                }

                if (isFinalScene)
                {
                    // The tests run in order, and the first matching substring wins.
                    // "secretending_eelfail" must stay before "secretending_eel" because the
                    // shorter text is also found inside the longer name. Swapping them would play
                    // the eel clip for eelfail events.
                    if (name.Contains("secretending_damien_fight"))
                        AudioController.Play("SECRETENDING_DAMIEN_FIGHT");
                    else if (name.Contains("secretending_damien_hairstylist"))
                        AudioController.Play("SECRETENDING_DAMIEN_HAIR");
                    else if (name.Contains("secretending_vera_cultring"))
                        AudioController.Play("SECRETENDING_ITEM_RING");
                    else if (name.Contains("secretending_liam_promking"))
                        AudioController.Play("SECRETENDING_LIAM_PROMKING");
                    else if (name.Contains("secretending_liam_yaoiartist"))
                        AudioController.Play("SECRETENDING_LIAM_YAOI");
                    else if (name.Contains("secretending_miranda_promqueen"))
                        AudioController.Play("SECRETENDING_MIRANDA_THRONE");
                    else if (name.Contains("secretending_miranda_secretagenda"))
                        AudioController.Play("SECRETENDING_MIRANDA_VENDETTA");
                    else if (name.Contains("secretending_polly_bestparty"))
                        AudioController.Play("SECRETENDING_POLLY_PARTY");
                    else if (name.Contains("secretending_polly_reverseromanianwilkinson"))
                        AudioController.Play("SECRETENDING_POLLY_WILKINSON");
                    else if (name.Contains("secretending_scott_cocaine"))
                        AudioController.Play("SECRETENDING_SCOTT_COKE");
                    else if (name.Contains("secretending_scott_furryking"))
                        AudioController.Play("SECRETENDING_SCOTT_FURRYKING");
                    else if (name.Contains("secretending_vera_bloodritual"))
                        AudioController.Play("SECRETENDING_VERA_BLOOD");
                    else if (name.Contains("secretending_vera_crimequeen"))
                        AudioController.Play("SECRETENDING_VERA_CRIME");
                    else if (name.Contains("secretending_caganer"))
                        AudioController.Play("D_metal");
                    else if (name.Contains("secretending_scottfamily"))
                        AudioController.Play("SECRETENDING_SCOTTFAMILY");
                    else if (name.Contains("secretending_valeriewinter"))
                        AudioController.Play("SECRETENDING_VALERIEWINTER");
                    else if (name.Contains("secretending_eelfail"))
                        AudioController.Play("MP_glorytomerstotzka");
                    else if (name.Contains("secretending_eel"))
                        AudioController.Play("MP_revolutioncake");
                    else if (name.Contains("secretending_prophet"))
                        AudioController.Play("SECRETENDING_PROPHET");
                    else if (name.Contains("secretending_zoeidentity"))
                        AudioController.Play("SECRETENDING_ZOEIDENTITY");
                    else if (name.Contains("secretending_vr"))
                        AudioController.Play("SECRETENDING_VR");
                    else if (name.Contains("secretending_calcareers"))
                        AudioController.Play("SECRETENDING_CALCAREERS");
                    else if (name.Contains("secretending_fellowstudent"))
                        AudioController.Play("SECRETENDING_FELLOWSTUDENT");
                    else if (name.Contains("secretending_bellandafamily"))
                        AudioController.Play("M_miranda");
                    else if (name.Contains("secretending_fourthwall"))
                        AudioController.Play("SECRETENDING_FOURTHWALL");
                }
            }
            
			if (EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != null && EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != string.Empty)
			{
				// The per-scene sound effect plays only when SfxId is neither null nor empty.
				AudioController.Play(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId);
			}

			if (EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.LoveChoice)
			{
				if( mLastLoveNpc != string.Empty )
				{
					// For LoveChoice events with a recorded mLastLoveNpc, the love feedback effect
					// plays on the last scene or on a scene flagged final. For example, with 6
					// scenes, counter 5 gives 5+1 >= 6.
					if( (mEventSceneCounter+1 >= EventsToUseRuntime[mEventIndexActive].EventScenes.Length) || EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsFinalScene )
					{
						ActivateLoveFeedbackFx( mLastLoveNpc, true) ;
					}
				}
			}
			
			// **********
			// Set the new visuals .. 
			// *************************************************************************************************
			
			bool lHadPreviousLayout = false;
			// lHadPreviousLayout is true only for non-Normal events where either the previous or
			// the new scene uses a layout other than None. It is passed to
			// SetAllNPCSpritesToCurrentScene, so a move between two layout-less scenes reports no
			// previous layout.
			if( EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Normal )
			{
				if( ( mPreviousSceneLayout != EEventLayoutType.None ) ||
					( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout != EEventLayoutType.None ) )
				{
					lHadPreviousLayout = true ;
				}
			}
			
			// The three illustrations are assigned straight from the scene data. A null sprite in
			// the data is assigned as is.
			UISprite_BG.sprite2D = EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG;
			UISprite_FG.sprite2D = EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_FG;
			UISprite_Player.sprite2D = EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_Player;

			// CheckLocalizationBG and the NPC sprite setup run only after the new illustrations
			// are in place.
			CheckLocalizationBG() ;			
			SetAllNPCSpritesToCurrentScene(lHadPreviousLayout);

			if( mEventSceneCounter == 0 && IsCurrentEvent_NPCEvent() )
			{
				// Only on scene 0 of an NPC event. The coroutine is stopped by name before it is
				// started by name, so at most one fade-in instance started this way runs at a
				// time.
				StopCoroutine("CoFadeInNpcSprite") ;
				StartCoroutine("CoFadeInNpcSprite") ;
			}

			// Restart Label and text ... 
			if( ! EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
			{
				NormalEventContainer.SetActive(true);
				OptionsEventContainer.SetActive(false);
				TransferEventTextToLabel(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextLabel) ;
				// Non-option scenes always show the normal container with fresh text, and the
				// typewriter restarts from the first character. The early-finish branch above
				// depends on this restarted typing state.
				mEventTypewriterText.OverrideCurrentAndResetToBeginningAndPlay() ;
			}
			// Prepare for the choice - do not change the text ... 
			else if( ! OptionsEventContainer.activeInHierarchy )
			{
				// An option scene whose options are not yet visible hands off to
				// ShowEventChoiceOptions and returns. Focus, sticker, background animations and
				// mPreviousSceneLayout are left untouched for this call. If the options are
				// already visible, the text is kept and drawing continues below.
				ShowEventChoiceOptions(mEventSceneCounter) ;
				return ;
			}

			// Invalidated scene check
			if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].GetText() == string.Empty )
			{
				// A scene whose text resolves to an empty string is not shown. The method calls
				// itself with no force and no target index, so a run of empty scenes is passed
				// through one call per scene. If it runs past the end, the event ends.
				L_AdvanceStepCurrentEvent( false ) ;
				return ;
			}

			// NPC focus follows the scene layout. Option scenes focus every slot of the layout.
			// Otherwise only the slot named by WhoSpeaksSprite is focused, and an unmatched name
			// unfocuses all. A layout value without a case here, such as None, changes no focus.
			switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout )
			{
			case EEventLayoutType.Solo :
				// Solo differs from the other layouts. Its single slot is focused when
				// IsSpeakerNPC accepts WhoSpeaksNPC, or on an option scene, and WhoSpeaksSprite is
				// not read.
				if( IsSpeakerNPC( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksNPC) ||
					EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
					CheckFocusNPCSprite( true, UISprite_NPC_Solo_1 ) ;
				else
					CheckFocusNPCSprite( false, UISprite_NPC_Solo_1 ) ;			
				break ;
			case EEventLayoutType.Duo :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Duo_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Duo_2 ) ;

				}
				else
				{
					// WhoSpeaksSprite must match the slot name exactly; the string switch is
					// case-sensitive. For example, "duo_1" falls to the default and leaves both
					// Duo slots unfocused.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Duo_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Duo_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Duo_2 ) ;
						break ;
					case "Duo_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Duo_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Duo_2 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Duo_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Duo_2 ) ;
						break ;
					}
				}
				break ;
			case EEventLayoutType.Trio :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Trio_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Trio_2 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Trio_3 ) ;
				}
				else
				{
					// Same pattern with three slots. Each case sets every slot explicitly, so
					// focus from the previous scene never carries over.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Trio_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Trio_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_3 ) ;
						break ;
					case "Trio_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Trio_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_3 ) ;
						break ;
					case "Trio_3" :
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_2 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Trio_3 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Trio_3 ) ;
						break ;
					}
				}
				
				break ;
			case EEventLayoutType.Quartet :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Quartet_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Quartet_2 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Quartet_3 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Quartet_4 ) ;
				}
				else
				{
					// Four slots. The default branch unfocuses all four, for example when the
					// narrator speaks.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Quartet_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Quartet_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_4 ) ;
						break ;
					case "Quartet_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Quartet_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_4 ) ;
						break ;
					case "Quartet_3" :
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_2 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Quartet_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_4 ) ;
						break ;
					case "Quartet_4" :
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_3 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Quartet_4 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Quartet_4 ) ;
						break ;
					}
				}
				break ;
			case EEventLayoutType.Team1to2 :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to2_T1_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to2_T2_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to2_T2_2 ) ;
				}
				else
				{
					// Team layouts name slots by team and position, with T1 for the first team and
					// T2 for the second. Team1to2 therefore has one T1 slot and two T2 slots.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Team1to2_T1_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T2_2 ) ;
						break ;
					case "Team1to2_T2_1" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T1_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T2_2 ) ;
						break ;
					case "Team1to2_T2_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T2_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to2_T2_2 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to2_T2_2 ) ;
						break ;
					}
				}
				break ;
			case EEventLayoutType.Team2to1 :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to1_T1_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to1_T1_2 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to1_T2_1 ) ;
				}
				else
				{
					// Team2to1 mirrors Team1to2: two T1 slots and one T2 slot, with the same focus
					// rules.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Team2to1_T1_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T2_1 ) ;
						break ;
					case "Team2to1_T1_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T1_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T2_1 ) ;
						break ;
					case "Team2to1_T2_1" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T1_2 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to1_T2_1 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to1_T2_1 ) ;
						break ;
					}
				}
				break ;
			case EEventLayoutType.Team2to2 :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T1_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T1_2 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T2_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T2_2 ) ;
				}
				else
				{
					// Team2to2 has two slots per team. Option scenes focus all four.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Team2to2_T1_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_2 ) ;
						break ;
					case "Team2to2_T1_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_2 ) ;
						break ;
					case "Team2to2_T2_1" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_2 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_2 ) ;
						break ;
					case "Team2to2_T2_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team2to2_T2_2 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team2to2_T2_2 ) ;
						break ;
					}
				}
				break ;
			case EEventLayoutType.Team1to3 :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T1_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T2_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T2_2 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T2_3 ) ;
				}
				else
				{
					// Team1to3 has one T1 slot and three T2 slots.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Team1to3_T1_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_3 ) ;
						break ;
					case "Team1to3_T2_1" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T1_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_3 ) ;
						break ;
					case "Team1to3_T2_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T2_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_3 ) ;
						break ;
					case "Team1to3_T2_3" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_2 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team1to3_T2_3 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team1to3_T2_3 ) ;
						break ;
					}
				}
				break ;
			case EEventLayoutType.Team3to1 :
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
				{
					CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T1_1 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T1_2 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T1_3 ) ;
					CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T2_1 ) ;
				}
				else
				{
					// Team3to1 has three T1 slots and one T2 slot. This is the last layout
					// handled; other values leave focus unchanged.
					switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite )
					{
					case "Team3to1_T1_1" :
						CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T2_1 ) ;
						break ;
					case "Team3to1_T1_2" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_1 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T2_1 ) ;
						break ;
					case "Team3to1_T1_3" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_2 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T1_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T2_1 ) ;
						break ;
					case "Team3to1_T2_1" :
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_3 ) ;
						CheckFocusNPCSprite( true, UISprite_NPC_Team3to1_T2_1 ) ;
						break ;
					default :
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_1 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_2 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T1_3 ) ;
						CheckFocusNPCSprite( false, UISprite_NPC_Team3to1_T2_1 ) ;
						break ;
					}
				}
				break ;
			}
			
			
			// The sticker is cleared first. Option scenes, and speakers not listed below in
			// non-mod events, end up with no sticker.
			WhoSpeaksSticker.sprite2D = null ;
			if( ! EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene )
			{	
				switch( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksNPC )
				{
				case "NARRATOR":
					WhoSpeaksSticker.sprite2D = SpriteSticker_Narrator ;
					break ;
				case "POLLY":
					WhoSpeaksSticker.sprite2D = SpriteSticker_Polly ;
					break ;
				case "VERA":
					WhoSpeaksSticker.sprite2D = SpriteSticker_Vera ;
					break ;
				case "LIAM":
					WhoSpeaksSticker.sprite2D = SpriteSticker_Liam ;
					break ;
				case "DAMIEN":
					WhoSpeaksSticker.sprite2D = SpriteSticker_Damien ;
					break ;
				case "SCOTT":
					WhoSpeaksSticker.sprite2D = SpriteSticker_Scott ;
					break ;
				case "MIRANDA" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Miranda ;
					break ;
					
				// Other NPCs
				case "SHOPKEEPER" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Shopkeeper ;
					break ;
				case "COACH" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Coach ;
					break ;
				case "COVEN" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Coven ;
					// Besides choosing the sticker, a COVEN speaker sets mLastEventHadCoven. This
					// method only ever sets the flag and never clears it.
					mLastEventHadCoven = true ;
					break ;
				case "HUNTER" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Hunter ;
					// A HUNTER speaker likewise sets mLastEventHadHunter, with the same set-only
					// behaviour here.
					mLastEventHadHunter = true ;
					break ;
				case "PRINCE" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Prince ;
					break ;
				case "WOLFPACK" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_WolfPack ;
					break ;
				case "BLOBERT" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Blobert ;
					break ;
				case "FIRSTCALCULESTER" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_FirstCalculester ;
					break ;
				case "FAITH" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Faith ;
					break ;
				case "HOPE" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Hope ;
					break ;
				case "JOY" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Coven ;
					break ;
				case "PHEEL" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Pheel ;
					break ;
				case "ZOE" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Zoe ;
					break ;
				case "CALCULESTER" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Calculester ;
					break ;
				case "LEONARD" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Leonard ;
					break ;
				case "DAHLIA" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Dahlia ;
					break ;
				case "DMITRI" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Dmitri ;
					break ;
				case "CULT" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Cult ;
					break ;
				case "FELLOWSTUDENT" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_FellowStudent ;
					break ;
				case "BELLANDA" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Bellanda ;
					break ;
				case "NORAH" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_Norah ;
					break ;
					
				// Special characters
				case "EVILFAITH" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_EvilFaith ;
					break ;
				case "OLDHOPE1" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_OldHope1 ;
					break ;
				case "OLDHOPE2" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_OldHope2 ;
					break ;
				case "OLDHOPE3" :
					WhoSpeaksSticker.sprite2D = SpriteSticker_OldHope3 ;
					break ;

				// Narrator body, if needed
				case "NARRATORBODY" :
					// NARRATORBODY reuses the narrator sticker.
					WhoSpeaksSticker.sprite2D = SpriteSticker_Narrator ;
					break ;

				// Couple stickers
				case "COUPLE" :
					// COUPLE picks one of two stickers according to IsCoupleStickerFromHost.
					if( IsCoupleStickerFromHost() )
					{
						WhoSpeaksSticker.sprite2D = SpriteSticker_CoupleT ;
					}
					else
					{
						WhoSpeaksSticker.sprite2D = SpriteSticker_CoupleV ;
					}
					break ;

				default :
					// Unknown speakers get a sticker only in mod events. The key is built from
					// part of the event name plus "_" plus the speaker id and looked up through
					// ModEventManager.
					if( Instance.IsIndexModEvent( mEventIndexActive ) )
					{
						// Takes the text from index 6 up to the first underscore. For
						// "XXXXXXtest_3", IndexOf('_') is 10, so Substring(6, 4) gives "test" and
						// the key becomes "test_" plus the speaker. If the first underscore lies
						// before index 6, the length is negative and Substring throws.
						string lEventName = EventsToUseRuntime[mEventIndexActive].EventName.Substring(6, EventsToUseRuntime[mEventIndexActive].EventName.IndexOf('_')-6) ;
						WhoSpeaksSticker.sprite2D = ModEventManager.Instance.GetIconSpriteForSpeaker(lEventName + "_" + EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksNPC) ;
					}
					break ; 				
				}
			}

			// Special events handle
			if( mCheckingBgAnim_HopeGroup && ! mEnabledBgAnim &&
				( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG.name.Contains("HopeGroup") ) )
			{
				// Starts the HopeGroup background animation when this check is armed, no animation
				// runs yet, and the background name contains "HopeGroup". Frames, timer and index
				// are loaded and reset only when no frames are held. Music is stopped with a 0.5
				// argument and the looped clip is stopped again on the next advance.
				mEnabledBgAnim = true ;
				if( mBgAnimSprites == null )
				{
					mBgAnimSpritesIndex = 0 ;
					mBgAnimTimer = 0f;
					NGameConstants.GameConstants.LoadBgAnimSprites_HopeGroup( ref mBgAnimTimeStep, ref mBgAnimSprites );
				}
				AudioController.StopMusic(0.5f);
				AudioController.Play("HOPE_GROUP_CREEPY");
			}

			// Special events handle
			if( mCheckingBgAnim_HopeDeaths && ! mEnabledBgAnim &&
				( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG.name.Contains("HopeDeaths") ) )
			{
				// Same for HopeDeaths. Because both checks require !mEnabledBgAnim and HopeGroup
				// is tested first, a background whose name contains both texts runs only the
				// HopeGroup animation.
				mEnabledBgAnim = true ;
				if( mBgAnimSprites == null )
				{
					mBgAnimSpritesIndex = 0 ;
					mBgAnimTimer = 0f ;
					NGameConstants.GameConstants.LoadBgAnimSprites_HopeDeaths( ref mBgAnimTimeStep, ref mBgAnimSprites );
				}
				AudioController.StopMusic(0.5f);
				AudioController.Play("HOPE_DEATH_CREEPY");
			}
			
			// Special events handle
			if( mCheckingBg_FourthWallBlackout && ( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG != null ) &&
				( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG.name == "fourthwall_blackout" ) )
			{
				// The check flag is cleared before the coroutine starts, so the blackout runs once
				// and does not run again until something sets the flag again. After this,
				// mPreviousSceneLayout stores the layout just drawn for the next call's
				// lHadPreviousLayout test.
				mCheckingBg_FourthWallBlackout = false ;
				StartCoroutine( CoFourthWallBlackout() ) ;
			}
			// ******
			mPreviousSceneLayout = EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout ;
		}
	}
}
