/*
 * Swaps the speaker sprites of an event scene into the NPC slots, animates the change of layout
 * between scenes, and moves speakers in and out of focus. SetAllNPCSpritesToCurrentScene fills
 * every slot through SetSpeakerUiSprite, which records each speaker and, when asked, each slot
 * that needs a layout check. If the ordered speaker list changed, the new slots stay hidden while
 * the transition sprites slide speakers who remain into their new places, and CoTransitionWait
 * slides the other transition sprites down. EndLayoutTransition then reveals the waiting slots and
 * resets the shared state. While mIsTransitioning is set, CheckFocusNPCSprite keeps each slot and
 * its paired transition sprite in the same focus state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using NGameConstants;
using UnityEngine;

public partial class EventManager : MonoBehaviour
{
	/// <summary>
	/// Loads the current scene's speakers into all 28 slots and decides whether a layout transition
	/// runs. With aHasToTransitionLayout false, no slot is queued for checking, so a changed
	/// speaker list still starts the wait coroutine but moves nothing.
	/// </summary>
	private void SetAllNPCSpritesToCurrentScene(bool aHasToTransitionLayout)
	{
		// Emptied first so the list holds only slots queued by this call's SetSpeakerUiSprite
		// calls.
		mSpritesToCheckTransition.Clear();

		// The last scene's speakers are copied before the current list is rebuilt, so the two can
		// be compared after the slots are filled.
		mPreviousSceneSpeakers.Clear();
		for (int i = 0; i < mSpeakersInThisScene.Count; i++)
		{
			mPreviousSceneSpeakers.Add(mSpeakersInThisScene[i]);
		}
		mSpeakersInThisScene.Clear();

		// Runs before the slots are overwritten, while they still show the previous scene's
		// layout.
		CopyLayoutToTransitionSprites(mPreviousSceneLayout);

		// Each call appends one speaker for each non-null illustration, in this fixed slot order.
		// A scene with only Duo_1 and Duo_2 filled yields a two-entry speaker list in that order,
		// so the order of these calls affects the comparison below.
		SetSpeakerUiSprite(UISprite_NPC_Solo_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Solo_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Solo_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Duo_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Duo_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Duo_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Duo_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Duo_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Duo_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Trio_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Trio_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Trio_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Trio_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Trio_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Trio_3, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Quartet_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Quartet_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Quartet_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_3, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Quartet_4, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_4, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_4, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to2_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to2_T1_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to2_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to2_T2_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to2_T2_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T2_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to2_T2_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to1_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to1_T1_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to1_T1_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T1_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to1_T1_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to1_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to1_T2_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to2_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T1_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to2_T1_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T1_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T1_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to2_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T2_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team2to2_T2_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T2_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T2_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to3_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T1_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to3_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T2_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to3_T2_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T2_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team1to3_T2_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T2_3, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team3to1_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T1_1, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team3to1_T1_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_2, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T1_2, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team3to1_T1_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_3, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T1_3, aHasToTransitionLayout);
		SetSpeakerUiSprite(UISprite_NPC_Team3to1_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T2_1, EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T2_1, aHasToTransitionLayout);

		// Transition
		bool lDifferentSpeakerList = false;
		// The comparison is by position, so the same speakers in a different slot order also count
		// as a change.
		if (mPreviousSceneSpeakers.Count != mSpeakersInThisScene.Count)
		{
			lDifferentSpeakerList = true;
		}
		else
		{
			// Counts are equal here, so indexing both lists by i stays in range.
			for (int i = 0; i < mSpeakersInThisScene.Count; i++)
			{
				if (mSpeakersInThisScene[i] != mPreviousSceneSpeakers[i])
				{
					lDifferentSpeakerList = true;
					break;
				}
			}
		}

		// This is because TweenColor makes some characters appear before the tween actually starts.
		//	It has to be turned off
		if (lDifferentSpeakerList)
		{
			// A transition still running is ended at once, so the sprites it held hidden are shown
			// before a new set is hidden. StopCoroutine by name only stops coroutines started with
			// the string overload, which is why StartCoroutine below also uses the name.
			if (mIsTransitioning)
			{
				// End previous transition
				StopCoroutine("CoTransitionWait");
				EndLayoutTransition();
			}

			// Index i is used in both mSpritesToCheckTransition and mSpeakersInThisScene. They
			// line up because, when transitions are checked, SetSpeakerUiSprite adds to both lists
			// for exactly the same non-null sprites, in the same order.
			for (int i = 0; i < mSpritesToCheckTransition.Count; i++)
			{
				mSpritesWaitingForLayoutTransition.Add(mSpritesToCheckTransition[i]);
				// The real slot stays hidden until EndLayoutTransition, so only the transition
				// sprite is seen moving.
				mSpritesToCheckTransition[i].uiSprite.enabled = false;

				bool lFoundSameSpeaker = false;
				// Searches for a visible transition sprite that still shows the same NPC, so a
				// speaker who stays on screen slides to the new slot instead of reappearing.
				for (int j = 0; j < UISprite_NPC_Transitions.Length; j++)
				{
					if (UISprite_NPC_Transitions[j].uiSprite.enabled &&
						UISprite_NPC_Transitions[j].uiSprite.sprite2D != null &&
						GetNpcFromSpriteName(UISprite_NPC_Transitions[j].uiSprite.sprite2D.name) == mSpeakersInThisScene[i])
					{
						// Existing sprite
						lFoundSameSpeaker = true;

						// The tween starts from where the sprite is now and ends at the local
						// position of the new slot.
						UISprite_NPC_Transitions[j].tweenP.from = UISprite_NPC_Transitions[j].uiSprite.transform.localPosition;
						UISprite_NPC_Transitions[j].tweenP.to = mSpritesToCheckTransition[i].uiSprite.transform.localPosition;
						UISprite_NPC_Transitions[j].tweenP.ResetAndPlayForward();

						// The pairing lets CheckFocusNPCSprite change focus on the moving copy
						// during the transition. The key check keeps a repeat from throwing,
						// because Dictionary.Add rejects duplicate keys.
						if (!mTransitionSpritesCorrespondency.ContainsKey(mSpritesToCheckTransition[i]))
						{
							mTransitionSpritesCorrespondency.Add(mSpritesToCheckTransition[i], UISprite_NPC_Transitions[j]);
						}

						break;
					}
				}

				// The speaker was not on screen before, so a transition sprite is set up for it by
				// FillTransitionWithNewSpeaker.
				if (!lFoundSameSpeaker)
				{
					// No such existing npc
					FillTransitionWithNewSpeaker(mSpritesToCheckTransition[i]);
				}
			}

			// Started by name so that the StopCoroutine call above can interrupt it.
			StartCoroutine("CoTransitionWait");
		}
		else
		{
			// Same speakers in the same order means no animation. This call still clears any
			// running transition and shows any hidden slots at once.
			EndLayoutTransition();
		}
		

		// Cleared again so no queued slot is left over for the next call.
		mSpritesToCheckTransition.Clear();
	}

	/// <summary>
	/// Puts one scene illustration into one slot and sizes it. A null illustration empties the slot
	/// and adds no speaker and no transition entry.
	/// </summary>
	private void SetSpeakerUiSprite(CNPCSprite aNpcSprite, Sprite aEventSprite, bool aIsLargeEventSprite, bool aHasToCheckTransitionLayout)
	{
		// The NPC is taken from the sprite's name, so two slots showing the same NPC add two equal
		// entries.
		if (aEventSprite != null)
		{
			mSpeakersInThisScene.Add(GetNpcFromSpriteName(aEventSprite.name));
		}

		aNpcSprite.uiSprite.sprite2D = aEventSprite;

		if (aNpcSprite.uiSprite.sprite2D != null)
		{
			// Large and normal sprites use their own aspect and width pairs. The width tween
			// always runs from the focused width to the unfocused one, so playing it forward
			// shrinks the sprite and playing it in reverse enlarges it.
			if (aIsLargeEventSprite)
			{
				aNpcSprite.uiSprite.aspectRatio = mLargeSpeakerSpriteAspect;
				// tweenFlag true marks the slot as unfocused, as set by CheckFocusNPCSprite. The
				// new sprite starts at the width that matches the focus state the slot already
				// had.
				aNpcSprite.uiSprite.width = (aNpcSprite.tweenFlag) ? mLargeSpeakerSpriteWidth_Unfocused : mLargeSpeakerSpriteWidth_Focused;
				aNpcSprite.tweenW.from = mLargeSpeakerSpriteWidth_Focused;
				aNpcSprite.tweenW.to = mLargeSpeakerSpriteWidth_Unfocused;
			}
			else
			{
				aNpcSprite.uiSprite.aspectRatio = mSpeakerSpriteAspect;
				aNpcSprite.uiSprite.width = (aNpcSprite.tweenFlag) ? mSpeakerSpriteWidth_Unfocused : mSpeakerSpriteWidth_Focused;
				aNpcSprite.tweenW.from = mSpeakerSpriteWidth_Focused;
				aNpcSprite.tweenW.to = mSpeakerSpriteWidth_Unfocused;
			}

			GameConstants.AssureAnchorPositionY(aNpcSprite.uiSprite);
		}

		// Only slots that end up with a sprite are queued, which keeps this list aligned with
		// mSpeakersInThisScene.
		if (aHasToCheckTransitionLayout &&
			aEventSprite != null)
		{
			mSpritesToCheckTransition.Add(aNpcSprite);
		}
	}

	/// <summary>
	/// Hides the transition sprites that were not matched to a staying speaker, waits one tween
	/// length, then finishes the transition.
	/// </summary>
	private IEnumerator CoTransitionWait()
	{
		// Set at the start so CheckFocusNPCSprite and the next scene change can tell that a
		// transition is running.
		mIsTransitioning = true;

		bool lCheckHide = false;
		for (int i = 0; i < UISprite_NPC_Transitions.Length; i++)
		{
			// Transition sprites whose position tween is already enabled, such as those moving
			// toward a new slot, are skipped here.
			if (UISprite_NPC_Transitions[i].uiSprite.enabled &&
				UISprite_NPC_Transitions[i].uiSprite.sprite2D != null &&
				!UISprite_NPC_Transitions[i].tweenP.enabled)
			{
				lCheckHide = true;

				UISprite_NPC_Transitions[i].tweenP.from = UISprite_NPC_Transitions[i].uiSprite.transform.localPosition;
				// The target is one sprite height lower. A sprite at local y 100 that is 400 high
				// slides to y -300.
				UISprite_NPC_Transitions[i].tweenP.to = UISprite_NPC_Transitions[i].uiSprite.transform.localPosition - (Vector3.up * UISprite_NPC_Transitions[i].uiSprite.height);
				UISprite_NPC_Transitions[i].tweenP.ResetAndPlayForward();
			}
		}

		// The sound plays once, however many sprites slide away, and not at all if none do.
		if (lCheckHide)
		{
			AudioController.Play("Event_NpcDisappears");
		}

		// The wait uses the duration of the first transition sprite only. The array must not be
		// empty, and other tweens longer than this one are cut off by EndLayoutTransition.
		yield return new WaitForSeconds(UISprite_NPC_Transitions[0].tweenP.duration);

		EndLayoutTransition();
	}

	/// <summary>
	/// Finishes a transition, whether it ran to the end or was interrupted. It hides every
	/// transition sprite and shows the real slots that were held back.
	/// </summary>
	private void EndLayoutTransition()
	{
		mIsTransitioning = false;

		// Disabling the position tweens as well keeps the check in CoTransitionWait correct for
		// the next transition.
		for (int i = 0; i < UISprite_NPC_Transitions.Length; i++)
		{
			UISprite_NPC_Transitions[i].tweenP.enabled = false;
			UISprite_NPC_Transitions[i].uiSprite.enabled = false;
		}

		// These slots were hidden in SetAllNPCSpritesToCurrentScene. Without this loop they would
		// stay invisible.
		for (int i = 0; i < mSpritesWaitingForLayoutTransition.Count; i++)
		{
			mSpritesWaitingForLayoutTransition[i].uiSprite.enabled = true;
		}
		// Clearing the pairs means that later focus changes affect only the real slots.
		mSpritesWaitingForLayoutTransition.Clear();
		mTransitionSpritesCorrespondency.Clear();
	}

	/// <summary>
	/// Empties the sprite of every NPC slot, and of the player and foreground layers when asked.
	/// The speaker lists, transition sprites and tween states are not touched.
	/// </summary>
	private void SetAllSpritesToNull(bool aIncludePlayer, bool aIncludeForeground)
	{
		if (aIncludePlayer)
		{
			UISprite_Player.sprite2D = null;
		}

		if (aIncludeForeground)
		{
			UISprite_FG.sprite2D = null;
		}

		// The same 28 slots are filled in SetAllNPCSpritesToCurrentScene. A slot added there also
		// needs a line here.
		UISprite_NPC_Solo_1.uiSprite.sprite2D = null;
		UISprite_NPC_Duo_1.uiSprite.sprite2D = null;
		UISprite_NPC_Duo_2.uiSprite.sprite2D = null;
		UISprite_NPC_Trio_1.uiSprite.sprite2D = null;
		UISprite_NPC_Trio_2.uiSprite.sprite2D = null;
		UISprite_NPC_Trio_3.uiSprite.sprite2D = null;
		UISprite_NPC_Quartet_1.uiSprite.sprite2D = null;
		UISprite_NPC_Quartet_2.uiSprite.sprite2D = null;
		UISprite_NPC_Quartet_3.uiSprite.sprite2D = null;
		UISprite_NPC_Quartet_4.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to2_T1_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to2_T2_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to2_T2_2.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to1_T1_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to1_T1_2.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to1_T2_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to2_T1_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to2_T1_2.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to2_T2_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team2to2_T2_2.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to3_T1_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to3_T2_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to3_T2_2.uiSprite.sprite2D = null;
		UISprite_NPC_Team1to3_T2_3.uiSprite.sprite2D = null;
		UISprite_NPC_Team3to1_T1_1.uiSprite.sprite2D = null;
		UISprite_NPC_Team3to1_T1_2.uiSprite.sprite2D = null;
		UISprite_NPC_Team3to1_T1_3.uiSprite.sprite2D = null;
		UISprite_NPC_Team3to1_T2_1.uiSprite.sprite2D = null;
	}

	/// <summary>
	/// Puts one slot into the focused or unfocused state through its width and color tweens and its
	/// draw depth.
	/// </summary>
	private void CheckFocusNPCSprite(bool aFocus, CNPCSprite aNPCSprite)
	{
		CTransitionSprite lTransitionSprite = null;
		// The pairing is looked up only while a transition runs. At other times the dictionary has
		// been cleared by EndLayoutTransition.
		if (mIsTransitioning)
		{
			mTransitionSpritesCorrespondency.TryGetValue(aNPCSprite, out lTransitionSprite);
		}

		// During a transition the hidden real slot jumps straight to its end state, while the
		// visible transition copy is the one that animates.
		if (lTransitionSprite != null)
		{
			// Transition
			if (aFocus)
			{
				aNPCSprite.tweenFlag = false;
				aNPCSprite.tweenW.enabled = false;
				aNPCSprite.uiSprite.width = aNPCSprite.tweenW.from;

				aNPCSprite.tweenC.enabled = false;
				aNPCSprite.uiSprite.color = aNPCSprite.tweenC.from;

				// The transition copy is only tweened back if it is narrower than the focused
				// width, so a copy that is already focused does not restart the tween.
				if (lTransitionSprite.uiSprite.width < lTransitionSprite.tweenW.from)
				{
					lTransitionSprite.tweenW.ResetAndPlayReverse();
				}

				if (lTransitionSprite.uiSprite.color != lTransitionSprite.tweenC.from)
				{
					lTransitionSprite.tweenC.ResetAndPlayReverse();
				}

				// Both sprites get the same depth, so the copy draws in the right order now and
				// the slot keeps it after it appears.
				aNPCSprite.uiSprite.depth = mSpriteOrderForFocused;
				lTransitionSprite.uiSprite.depth = mSpriteOrderForFocused;
			}
			else
			{
				aNPCSprite.tweenFlag = true;
				aNPCSprite.tweenW.enabled = false;
				aNPCSprite.uiSprite.width = aNPCSprite.tweenW.to;

				aNPCSprite.tweenC.enabled = false;
				aNPCSprite.uiSprite.color = aNPCSprite.tweenC.to;

				// Mirrors the focus case. The copy is shrunk only while it is wider than the
				// unfocused width.
				if (lTransitionSprite.uiSprite.width > lTransitionSprite.tweenW.to)
				{
					lTransitionSprite.tweenW.ResetAndPlayForward();
				}

				if (lTransitionSprite.uiSprite.color != lTransitionSprite.tweenC.to)
				{
					lTransitionSprite.tweenC.ResetAndPlayForward();
				}

				aNPCSprite.uiSprite.depth = mSpriteOrderForUnfocused;
				lTransitionSprite.uiSprite.depth = mSpriteOrderForUnfocused;
			}
		}
		else
		{
			// No transition are taking place, only one sprite visible
			if (aFocus)
			{
				// The tweens run only when the focus state really changes. A repeated focus call
				// does not restart the animation, but it still sets the depth.
				if (aNPCSprite.tweenFlag)
				{
					aNPCSprite.tweenFlag = false;
					aNPCSprite.tweenW.ResetAndPlayReverse();
					aNPCSprite.tweenC.ResetAndPlayReverse();
				}

				aNPCSprite.uiSprite.depth = mSpriteOrderForFocused;
			}
			else
			{
				// tweenFlag records the state after the tweens start, so SetSpeakerUiSprite can
				// size the next sprite in this slot to match.
				if (!aNPCSprite.tweenFlag)
				{
					aNPCSprite.tweenFlag = true;
					aNPCSprite.tweenW.ResetAndPlayForward();
					aNPCSprite.tweenC.ResetAndPlayForward();
				}

				aNPCSprite.uiSprite.depth = mSpriteOrderForUnfocused;
			}
		}
	}

	/// <summary>
	/// Passes the illustration of every slot, in every scene of event aEventIndex, to
	/// CheckChangeSpriteOutfit for outfit aOutfit of NPC aNPC.
	/// </summary>
	private void ChangeOutfitsForEvent_NPC(string aNPC, int aOutfit, int aEventIndex)
	{
		if (IsCurrentEvent_StandardEvent()) // Forced outfits are only for main characters
		{
			return;
		}

		// The scene data itself is changed, so later calls to SetAllNPCSpritesToCurrentScene for
		// this event show the changed sprites.
		for (int i = 0; i < EventsToUseRuntime[aEventIndex].EventScenes.Length; i++)
		{
			// Each field is passed by ref so that CheckChangeSpriteOutfit can replace the sprite
			// stored in the scene. That scene's ForcedOutfitForCharacters is passed along with it.
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Solo_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Duo_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Duo_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Trio_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Trio_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Trio_3, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_3, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_4, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T1_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T2_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T2_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T1_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T1_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T2_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T1_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T1_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T2_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T2_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T1_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_3, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_2, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_3, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
			CheckChangeSpriteOutfit(ref EventsToUseRuntime[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T2_1, aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
		}
	}
}
