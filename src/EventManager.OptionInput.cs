/*
 * Handles the choice and text-advance phase of an event scene, and turns stat notations in event
 * text into colored markup and stat changes. Each frame, Update reads directional and confirm
 * input for option scenes, moves the selection through SetEventOption1 and SetEventOption2,
 * advances the event and cycles an animated background. TransferEventTextToLabel runs a
 * language-specific stat parser over a scene's text before it reaches a label. The English parser
 * queues changes in six parallel lists, which CheckPendingStatChanges applies and clears on the
 * next transfer; the Chinese parsers apply their changes at once. The stat and love feedback
 * methods share one sprite and restart its tweens each time it is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class EventManager : MonoBehaviour
{
	/// <summary>
	/// Returns true when the current speaker's illustration in the active scene has an asset name
	/// containing "host"; the match is case-sensitive. Solo layouts always check the single solo
	/// illustration. Other layouts choose the illustration from the WhoSpeaksSprite key, and any
	/// key not listed here, null included, matches no case and falls through to false.
	/// </summary>
	private bool IsCoupleStickerFromHost()
	{
		if(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout == NGameConstants.EEventLayoutType.Solo)
		{
			return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Solo_1.name.Contains("host");
		}
		else
		{
			switch(EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
			{
				case "Duo_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Duo_1.name.Contains("host");
				case "Duo_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Duo_2.name.Contains("host");
				case "Trio_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_1.name.Contains("host");
				case "Trio_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_2.name.Contains("host");
				case "Trio_3":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_3.name.Contains("host");
				case "Quartet_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_1.name.Contains("host");
				case "Quartet_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_2.name.Contains("host");
				case "Quartet_3":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_3.name.Contains("host");
				case "Quartet_4":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_4.name.Contains("host");
				case "Team1to2_T1_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T1_1.name.Contains("host");
				case "Team1to2_T2_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T2_1.name.Contains("host");
				case "Team1to2_T2_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T2_2.name.Contains("host");
				case "Team2to1_T1_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T1_1.name.Contains("host");
				case "Team2to1_T1_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T1_2.name.Contains("host");
				case "Team2to1_T2_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T2_1.name.Contains("host");
				case "Team2to2_T1_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T1_1.name.Contains("host");
				case "Team2to2_T1_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T1_2.name.Contains("host");
				case "Team2to2_T2_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T2_1.name.Contains("host");
				case "Team2to2_T2_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T2_2.name.Contains("host");
				case "Team1to3_T1_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T1_1.name.Contains("host");
				case "Team1to3_T2_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_1.name.Contains("host");
				case "Team1to3_T2_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_2.name.Contains("host");
				case "Team1to3_T2_3":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_3.name.Contains("host");
				case "Team3to1_T1_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_1.name.Contains("host");
				case "Team3to1_T1_2":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_2.name.Contains("host");
				case "Team3to1_T1_3":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_3.name.Contains("host");
				case "Team3to1_T2_1":
					return EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T2_1.name.Contains("host");
			}
		}
		
		return false;
	}

	/// <summary>
	/// Shows the sticker for aStat in its good or bad variant. Both heart overlays are switched off
	/// first because the same sprite also carries love feedback. A stat missing from the switch
	/// keeps whatever sprite was assigned last.
	/// </summary>
	private void ActivateStatFeedbackFx(NGameConstants.EStat aStat, bool aSuccess)
	{
		StatFeedbackHeart.enabled = false;
		StatFeedbackHeartBreak.enabled = false;

		switch(aStat)
		{
			case NGameConstants.EStat.Smarts:
				if(aSuccess)
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Smarts_Good;
				else
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Smarts_Bad;
				break;
			case NGameConstants.EStat.Boldness:
				if(aSuccess)
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Boldness_Good;
				else
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Boldness_Bad;
				break;
			case NGameConstants.EStat.Creativity:
				if(aSuccess)
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Creativity_Good;
				else
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Creativity_Bad;
				break;
			case NGameConstants.EStat.Charm:
				if(aSuccess)
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Charm_Good;
				else
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Charm_Bad;
				break;
			case NGameConstants.EStat.Fun:
				if(aSuccess)
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Fun_Good;
				else
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Fun_Bad;
				break;
			case NGameConstants.EStat.Money:
				if(aSuccess)
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Money_Good;
				else
					StatFeedbackSprite.sprite2D = SpriteStatFeedback_Money_Bad;
				break;
		}

		// Size and position are copied from the reference widget every time, so the sticker
		// appears in the same place whichever sprite was chosen.
		StatFeedbackSprite.width = StatFeedbackReference.width;
		StatFeedbackSprite.height = StatFeedbackReference.height;
		StatFeedbackSprite.transform.position = StatFeedbackReference.transform.position;
		// Deactivating and then reactivating the object restarts it even when it is already
		// visible; both tweens are then reset and replayed from their start.
		StatFeedbackSprite.gameObject.SetActive(false);
		StatFeedbackSprite.gameObject.SetActive(true);
		StatFeedbackSprite.GetComponent<TweenScale>().ResetAndPlayForward();
		StatFeedbackSprite.GetComponent<TweenAlpha>().ResetAndPlayForward();
	}

	/// <summary>
	/// Shows a character or player-color sticker with the heart overlay, or with the broken-heart
	/// overlay when aGoodHeart is false. The name is matched through ToUpper, so "red" and "Red"
	/// select the same sticker. An unknown name leaves the previous sprite in place with the new
	/// overlay.
	/// </summary>
	private void ActivateLoveFeedbackFx(string aLover, bool aGoodHeart = true)
	{
		if(aGoodHeart)
		{
			StatFeedbackHeart.enabled = true;
			StatFeedbackHeartBreak.enabled = false;
		}
		else
		{
			StatFeedbackHeart.enabled = false;
			StatFeedbackHeartBreak.enabled = true;
		}

		switch(aLover.ToUpper())
		{
			case "POLLY":
				StatFeedbackSprite.sprite2D = SpriteSticker_Polly;
				break;
			case "VERA":
				StatFeedbackSprite.sprite2D = SpriteSticker_Vera;
				break;
			case "LIAM":
				StatFeedbackSprite.sprite2D = SpriteSticker_Liam;
				break;
			case "DAMIEN":
				StatFeedbackSprite.sprite2D = SpriteSticker_Damien;
				break;
			case "SCOTT":
				StatFeedbackSprite.sprite2D = SpriteSticker_Scott;
				break;
			case "MIRANDA":
				StatFeedbackSprite.sprite2D = SpriteSticker_Miranda;
				break;
			case "BLUE":
				StatFeedbackSprite.sprite2D = SpriteSticker_Blue;
				break;
			case "GREEN":
				StatFeedbackSprite.sprite2D = SpriteSticker_Green;
				break;
			case "RED":
				StatFeedbackSprite.sprite2D = SpriteSticker_Red;
				break;
			case "YELLOW":
				StatFeedbackSprite.sprite2D = SpriteSticker_Yellow;
				break;
			case "ZOE":
				StatFeedbackSprite.sprite2D = SpriteSticker_Zoe;
				break;
			case "CALCULESTER":
				StatFeedbackSprite.sprite2D = SpriteSticker_Calculester;
				break;
		}

		// Uses the same placement and restart sequence as the stat feedback, so both kinds of
		// sticker share one sprite and one animation.
		StatFeedbackSprite.width = StatFeedbackReference.width;
		StatFeedbackSprite.height = StatFeedbackReference.height;
		StatFeedbackSprite.transform.position = StatFeedbackReference.transform.position;
		StatFeedbackSprite.gameObject.SetActive(false);
		StatFeedbackSprite.gameObject.SetActive(true);
		StatFeedbackSprite.GetComponent<TweenScale>().ResetAndPlayForward();
		StatFeedbackSprite.GetComponent<TweenAlpha>().ResetAndPlayForward();
	}

	/// <summary>
	/// Prepares the option UI when choices appear. It tints the arrow with the current player's
	/// color, places it beside the first box and resets the selection to option 0. Without a
	/// GameManager the arrow keeps its previous sprite.
	/// </summary>
	private void InitOptionArrow()
	{
		if(GameManager.Instance != null)
		{
			switch(GameManager.Instance.CurrentPlayerColor)
			{
				case NGameConstants.EPlayerColor.Blue:
					OptionArrow.sprite2D = SpriteOptionArrow_Blue;
					break;
				case NGameConstants.EPlayerColor.Green:
					OptionArrow.sprite2D = SpriteOptionArrow_Green;
					break;
				case NGameConstants.EPlayerColor.Red:
					OptionArrow.sprite2D = SpriteOptionArrow_Red;
					break;
				case NGameConstants.EPlayerColor.Yellow:
					OptionArrow.sprite2D = SpriteOptionArrow_Yellow;
					break;
			}
		}

        OptionArrow.enabled = true;
        // The arrow's x comes from a reference widget and its y from the target box, so only the
        // vertical position follows the selection.
        OptionArrow.transform.localPosition = new Vector3(OptionArrowReference.transform.localPosition.x, BoxOption1.transform.localPosition.y, 0.0F);
        mSelectedEventOption = 0;

		// Box 1 starts colored. Box 2 starts black but still turns colored on hover.
		mBoxOption1Button.normalSprite2D = GetColoredOptionBox();
		mBoxOption1Button.hoverSprite2D = GetColoredOptionBox();
		mBoxOption2Button.normalSprite2D = SpriteOptionDialogBox_Black;
		mBoxOption2Button.hoverSprite2D = GetColoredOptionBox();
		BoxOption1UiSprite.sprite2D = GetColoredOptionBox();
		BoxOption2UiSprite.sprite2D = SpriteOptionDialogBox_Black;
		
		// Forcing the hover onto box 1 keeps the UI camera's hovered object in step with the reset
		// selection.
		if(UICamera.hoveredObject != BoxOption1.gameObject)
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(BoxOption1.gameObject);
		}
	}

	/// <summary>
	/// Acts only when option 1 is selected, so the hover sound plays once per change and repeated
	/// calls do nothing. Unlike InitOptionArrow, it leaves the hover sprites as they are.
	/// </summary>
	public void SetEventOption1()
	{
		if(mSelectedEventOption == 1)
		{
			OptionArrow.transform.localPosition = new Vector3(OptionArrowReference.transform.localPosition.x, BoxOption1.transform.localPosition.y, 0.0F);
			mSelectedEventOption = 0;

			mBoxOption1Button.normalSprite2D = GetColoredOptionBox();
			mBoxOption2Button.normalSprite2D = SpriteOptionDialogBox_Black;
			BoxOption1UiSprite.sprite2D = GetColoredOptionBox();
			BoxOption2UiSprite.sprite2D = SpriteOptionDialogBox_Black;

			AudioController.Play("Event_HoverChoice");
		}
	}

	/// <summary>
	/// Mirror of SetEventOption1 that moves the selection from option 0 to option 1. It recolors
	/// both boxes and plays the hover sound, and does nothing when option 1 is already selected.
	/// </summary>
	public void SetEventOption2()
	{
		if(mSelectedEventOption == 0)
		{
			OptionArrow.transform.localPosition = new Vector3(OptionArrowReference.transform.localPosition.x, BoxOption2.transform.localPosition.y, 0.0F);
			mSelectedEventOption = 1;
			
			mBoxOption1Button.normalSprite2D = SpriteOptionDialogBox_Black;
			mBoxOption2Button.normalSprite2D = GetColoredOptionBox();
			BoxOption1UiSprite.sprite2D = SpriteOptionDialogBox_Black;
			BoxOption2UiSprite.sprite2D = GetColoredOptionBox();

			AudioController.Play("Event_HoverChoice");
		}
	}

	void Update()
	{
		// Runs only while an event is active and both the event index and the scene counter fall
		// inside their arrays, so an out-of-range index never reaches the scene lookups below.
		if( mEventActive && 
			mEventIndexActive >= 0 && 
			mEventIndexActive < EventsToUseRuntime.Length && 
			mEventSceneCounter >= 0 && 
			mEventSceneCounter < EventsToUseRuntime[mEventIndexActive].EventScenes.Length)
		{
			if( EventsToUseRuntime[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
			{
				// The timer stops growing once it passes 0.5 seconds, since it only has to tell
				// whether the delay has elapsed.
				if(mChoicesShownTimer <= 0.5F) //In this case is just for the 0.5f of delay before being able to goto next scene
				{
					mChoicesShownTimer += Time.deltaTime;
				}

				// Up is checked first. When up and down both arrive in one frame, only option 1 is
				// selected and the confirm key is not read that frame.
				bool tMouseUp = InputManager.Instance.IsDirectionPressedUp(true);
				if(tMouseUp)
				{
					SetEventOption1();
					if(UICamera.hoveredObject != BoxOption1.gameObject)
					{
						NGameConstants.GameConstants.ForceHoverSelectGO(BoxOption1.gameObject);
					}
				}
				else
				{
					bool tMouseDown = InputManager.Instance.IsDirectionPressedDown(true);
					if(tMouseDown)
					{
						SetEventOption2();
						if(UICamera.hoveredObject != BoxOption2.gameObject)
						{
							NGameConstants.GameConstants.ForceHoverSelectGO(BoxOption2.gameObject);
						}
					}
					else
					{
						//For offline mode, before confirming option, we need the 0.5f of delay
						//to go to the next scene.
						if(GeneralManager.Instance.IsInOnlineMode || mChoicesShownTimer >= 0.5f)
						{
							// The confirm key is read only in frames without up or down input, and
							// it is ignored while the pause helper reports a pause.
							if(InputManager.Instance.IsConfirmKeyDown(false))
							{
								if(PauseHelper.Instance == null || !PauseHelper.Instance.IsPaused())
								{
									AdvanceStepCurrentEvent(true);
								}
							}
						}
					}
				}
			}
			else
			{
				// Scenes without choices advance on the text-advance key and pass false rather
				// than true to AdvanceStepCurrentEvent.
				if(InputManager.Instance.IsAdvanceTextKeyDown())
				{
					AdvanceStepCurrentEvent(false);
				}
			}

			// The timer subtracts one step instead of resetting, so leftover time carries forward.
			// With a 0.1 s step and a 0.25 s frame, the index moves by one and 0.15 s remains,
			// which lets it catch up on later frames.
			if(mEnabledBgAnim)
			{
				mBgAnimTimer += Time.deltaTime;
				if(mBgAnimTimer >= mBgAnimTimeStep)
				{
					mBgAnimTimer -= mBgAnimTimeStep;
					mBgAnimSpritesIndex++;
				}

				// The index wraps to the first sprite after the last one. The background is
				// reassigned only when the chosen sprite differs from the current one.
				if(mBgAnimSpritesIndex >= mBgAnimSprites.Count)
					mBgAnimSpritesIndex = 0;

				if(UISprite_BG.sprite2D != mBgAnimSprites[mBgAnimSpritesIndex])
				{
					UISprite_BG.sprite2D = mBgAnimSprites[mBgAnimSpritesIndex];
				}
			}
		}
	}

	/// <summary>
	/// Ends the active event, if any, through OnEventEnd. Calling it with no event active does
	/// nothing.
	/// </summary>
	public void SafeCheckAndEndAnyActiveEvent()
	{
		if(mEventActive)
		{
			OnEventEnd(mEventIndexActive);
		}
	}

	/// <summary>
	/// Ends the first event whose name, with its first six characters skipped, equals aEventName
	/// ignoring case. For example, "ABCDEFParty" matches "party". Every event name must have at
	/// least six characters, since Substring(6) throws on shorter ones.
	/// </summary>
	public void EndForcedEventByName(string aEventName)
	{
		int tEventIndexToEnd = -1;
		for(int i = 0; i < EventsToUseRuntime.Length; i++)
		{
			if(EventsToUseRuntime[i].EventName.Substring(6).ToUpper() == aEventName.ToUpper())
			{
				tEventIndexToEnd = i;
				break;
			}
		}

		// An unknown name is only logged, and no event is ended.
		if(tEventIndexToEnd == -1)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Event by name not found! -> " + aEventName, true, false);
			return;
		}
		else
		{
			OnEventEnd(tEventIndexToEnd);
		}
	}

	/// <summary>
	/// Click path for the first option. It selects the option at once and then confirms through
	/// L_AdvanceStepCurrentEvent. In offline play within the half-second delay, the click only
	/// selects.
	/// </summary>
	public void ConfirmEventOption1()
	{
        SetEventOption1();

		//For offline mode, before confirming option, we need the 0.5f of delay
		//to go to the next scene.
		if(GeneralManager.Instance.IsInOnlineMode == false && mChoicesShownTimer < 0.5f)
		{
			return;
		}

		L_AdvanceStepCurrentEvent(true, -1);
    }

    /// <summary>
    /// Same as ConfirmEventOption1 but for the second option: select first, then confirm unless
    /// offline play is still inside the delay.
    /// </summary>
    public void ConfirmEventOption2()
	{
        SetEventOption2();
		
		//For offline mode, before confirming option, we need the 0.5f of delay
		//to go to the next scene.
		if(GeneralManager.Instance.IsInOnlineMode == false && mChoicesShownTimer < 0.5f)
		{
			return;
		}

		L_AdvanceStepCurrentEvent(true, -1);
    }

	/// <summary>
	/// Applies queued stat changes in queue order and then empties the queue. The six lists are
	/// parallel, so entry i in each describes one change. When the interactive flag is true, the
	/// same stat and amount are also applied to the listed interactive player; otherwise that
	/// player entry is never read.
	/// </summary>
	public void CheckPendingStatChanges()
	{
		if(mPendingStatChanges_PlayerToChange.Count > 0)
		{
			for(int i = 0; i < mPendingStatChanges_PlayerToChange.Count; i++)
			{
				if(mPendingStatChanges_IncreaseOrDecrease[i])
				{
					StatsManager.Instance.IncreaseStat(
						mPendingStatChanges_PlayerToChange[i],
						mPendingStatChanges_StatString[i],
						mPendingStatChanges_HowMuch[i]);

					if(mPendingStatChanges_AlsoInteractive[i])
					{
						StatsManager.Instance.IncreaseStat(
							mPendingStatChanges_InteractivePlayer[i],
							mPendingStatChanges_StatString[i],
							mPendingStatChanges_HowMuch[i]);
					}
				}
				else
				{
					StatsManager.Instance.DecreaseStat(
						mPendingStatChanges_PlayerToChange[i],
						mPendingStatChanges_StatString[i],
						mPendingStatChanges_HowMuch[i],
						false);
						
					if(mPendingStatChanges_AlsoInteractive[i])
					{
						StatsManager.Instance.DecreaseStat(
							mPendingStatChanges_InteractivePlayer[i],
							mPendingStatChanges_StatString[i],
							mPendingStatChanges_HowMuch[i],
							false);
					}
				}
			}

			// All six lists are cleared together so their indices stay aligned for the next parse.
			mPendingStatChanges_PlayerToChange.Clear();
			mPendingStatChanges_IncreaseOrDecrease.Clear();
			mPendingStatChanges_StatString.Clear();
			mPendingStatChanges_HowMuch.Clear();
			mPendingStatChanges_AlsoInteractive.Clear();
			mPendingStatChanges_InteractivePlayer.Clear();
		}
	}

	private void TransferEventTextToLabel(string aEventText, UILabel aTargetLabel)
	{
		string tNew = aEventText;

		// Changes queued by the previous text are applied before the new text is parsed. A text's
		// own stat changes therefore take effect on the next transfer, or when
		// CheckPendingStatChanges is called directly.
		CheckPendingStatChanges();

		// Languages other than English and Chinese skip stat parsing and only get the text tag
		// pass.
		switch(GeneralManager.Instance.GameLanguage)
		{
			case NGameConstants.ELanguage.English:
				ProcessStatPatterns(ref tNew, true); //For Positive Stats IncreaseValue Pattern
        		ProcessStatPatterns(ref tNew, false); //For Negative Stats DecreaseValue Pattern
				break;
			case NGameConstants.ELanguage.Chinese:
				ProcessStatPatterns_PositiveChinese(ref tNew); //For Positive Stats IncreaseValue Pattern
				ProcessStatPatterns_NegativeChinese(ref tNew); //For Negative Stats DecreaseValue Pattern
				break;
		}

		ProcessTextTagsPatterns(ref tNew, false, NGameConstants.EPlayerColor.Blue);
		aTargetLabel.text = tNew;
	}

    /// <summary>
    /// English parser. It finds each "+" or "-" that is followed by digits, one space and one or
    /// more all-uppercase words. It wraps each match in the player's color tag and "[-]" and queues
    /// a stat change. Example: in "Gain +2 SMARTS now" the sign is at 5, the digit at 6, the space
    /// at 7 and SMARTS at 8 to 13. tCount ends at 9, so the span covers indices 5 to 13.
    /// </summary>
    private void ProcessStatPatterns(ref string aText, bool aPositiveOrNegative)
	{
		if(GameManager.Instance == null)
			return;
		
		//indices list is to mark the lenght of the parsed matched patterns.
		List<int> tIndices = new List<int>();

		//tMarkIndices list is to mark the start of any matched pattern to be colorized later.
		List<int> tMarkIndices = new List<int>();
		
		int tStart = 0;
		int tFoundIndex = -1;
		string tPattern = aPositiveOrNegative ? "+" : "-";
		do
		{
			// The search resumes one character past the last sign found, whether or not that sign
			// produced a match.
			tFoundIndex = aText.IndexOf(tPattern, tStart);
			if(tFoundIndex != -1)
			{
				//Check For Number
				bool tFound = false;
				int tCount = 1;
				string tNumbers = string.Empty;
				while(	tFoundIndex + tCount < aText.Length &&
						char.IsNumber(aText[tFoundIndex + tCount]))
				{
					tNumbers += aText[tFoundIndex + tCount].ToString();
					tFound = true;
					tCount++;
				}

				if(tFound)
				{
					if( tFoundIndex + tCount >= aText.Length ||
						aText[tFoundIndex + tCount] != ' ')
					{
						//Such number is actually not a stat number.
						//It's maybe a dice number or anything else.
						tFound = false;
					}
				}

				//Check For Stat Name
				string tStatType = string.Empty;
				// tCount steps over the single space. The first word must begin right after it and
				// contain only uppercase letters, and only this first word is queued as the stat
				// name.
				if(tFound)
				{
					//Additional for whitespace
					tCount++;

					tFound = false;
					while(	tFoundIndex + tCount < aText.Length &&
							char.IsUpper(aText[tFoundIndex + tCount]))
					{
						tStatType += aText[tFoundIndex + tCount].ToString();
						tFound = true;
						tCount++;
					}
				}

				// Extends the colored span over further uppercase words separated by single
				// spaces. A word is accepted when it ends at a space or at a character
				// IsPunctuationCharacter accepts. Any other following character rolls tCount back
				// to the last accepted end. For "+1 FUN TIME now" the span covers "FUN TIME" and
				// stops before "now".
				if(tFound)
				{
					int tLastSuccessfulPosition = tCount;
					bool tEndWords = false;
					while(tEndWords == false)
					{
						//Check If Another Stat Name Is There?
						if( tFoundIndex + tCount < aText.Length && 
							aText[tFoundIndex + tCount] == ' ')
						{
							tCount++;

							if( tFoundIndex + tCount >= aText.Length || 
								char.IsUpper(aText[tFoundIndex + tCount]) == false)
							{
								tCount = tLastSuccessfulPosition;
								tEndWords = true;
								break;
							}
							
							while(	tFoundIndex + tCount < aText.Length &&
									char.IsUpper(aText[tFoundIndex + tCount]))
							{
								tCount++;
							}

							if( tFoundIndex + tCount >= aText.Length)
							{
								tCount--; //Reducing -1 Because End Of String
								tLastSuccessfulPosition = tCount;
								tEndWords = true;
								break;
							}
							
							if( NGameConstants.GameConstants.IsPunctuationCharacter(aText[tFoundIndex + tCount]))
							{
								tLastSuccessfulPosition = tCount;
								tEndWords = true;
								break;
							}
							
							if(aText[tFoundIndex + tCount] != ' ')
							{
								tCount = tLastSuccessfulPosition;
								tEndWords = true;
								break;
							}

							tLastSuccessfulPosition = tCount;
						}
						else
						{
							tCount = tLastSuccessfulPosition;
							tEndWords = true;
						}
					}
				}
				
				if(tFound)
				{
					tMarkIndices.Add(tFoundIndex);
					tIndices.Add(tCount - 1);

					//Only Works For Stat Increase Or Decrease Of 2 Digits If Less
					if(tNumbers.Length <= 2)
					{
						mPendingStatChanges_PlayerToChange.Add(GameManager.Instance.CurrentPlayerColor);
						mPendingStatChanges_IncreaseOrDecrease.Add(aPositiveOrNegative);
						mPendingStatChanges_StatString.Add(tStatType);
						mPendingStatChanges_HowMuch.Add(int.Parse(tNumbers));

						// For events that change other players' stats, the same change is also
						// queued for the interactive player picked by the current selection:
						// option 0 maps to mInteractive_Player1 and option 1 to
						// mInteractive_Player2. Otherwise Blue fills the slot only to keep the
						// lists aligned.
						if(EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
						{
							mPendingStatChanges_AlsoInteractive.Add(true);
							mPendingStatChanges_InteractivePlayer.Add(mSelectedEventOption == 0 ? mInteractive_Player1 : mInteractive_Player2);
						}
						else
						{
							mPendingStatChanges_AlsoInteractive.Add(false);
							mPendingStatChanges_InteractivePlayer.Add(NGameConstants.EPlayerColor.Blue);
						}
					}
				}

				tStart = tFoundIndex + 1;
				if(tStart >= aText.Length)
				{
					break;
				}
			}
		}
		while(tFoundIndex != -1);

		// Tags are inserted from the last match backward so earlier start indices stay valid.
		// Within a match the closing tag goes in first, so the start index is still correct when
		// the color tag is prepended.
		for(int i = tIndices.Count - 1; i >= 0; i--)
		{
			aText = aText.Substring(0, tMarkIndices[i] + tIndices[i] + 1) + "[-]" + aText.Substring(tMarkIndices[i] + tIndices[i] + 1);
		    aText = aText.Substring(0, tMarkIndices[i]) + NGameConstants.GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + aText.Substring(tMarkIndices[i]);
		}
	}

	/// <summary>
	/// Chinese positive parser. A "+" followed by digits counts only when the two characters before
	/// it form one of the six stat words, which the switch maps to stat names. The increase is
	/// applied to the current player immediately through StatsManager, passing the digit string,
	/// rather than queued.
	/// </summary>
	private void ProcessStatPatterns_PositiveChinese(ref string aText)
	{
		if(GameManager.Instance == null)
			return;
		
		//indices list is to mark the lenght of the parsed matched patterns.
		List<int> tIndices = new List<int>();

		//tMarkIndices list is to mark the start of any matched pattern to be colorized later.
		List<int> tMarkIndices = new List<int>();
		
		int tStart = 0;
		int tFoundIndex = -1;
		do
		{
			tFoundIndex = aText.IndexOf("+", tStart);
			if(tFoundIndex != -1)
			{
				//Check For Number
				bool tFound = false;
				int tCount = 1;
				string tNumbers = string.Empty;
				while(	tFoundIndex + tCount < aText.Length &&
						char.IsNumber(aText[tFoundIndex + tCount]))
				{
					tNumbers += aText[tFoundIndex + tCount].ToString();
					tFound = true;
					tCount++;
				}

				//Check For Stat Name
				string tStatType = string.Empty;

				// A sign at index 2 or earlier is rejected outright. Otherwise the two characters
				// before the sign are looked up.
				if(tFound && (tFoundIndex - 2) > 0)
				{
					tFound = false;
					
					tStatType = aText.Substring(tFoundIndex - 2, 2);

					switch(tStatType)
					{
						case "机智":
							tFound = true;
							tStatType = "SMARTS";
							break;
						case "大胆":
							tFound = true;
							tStatType = "BOLDNESS";
							break;
						case "魅力":
							tFound = true;
							tStatType = "CHARM";
							break;
						case "有趣":
							tFound = true;
							tStatType = "FUN";
							break;
						case "创意":
							tFound = true;
							tStatType = "CREATIVITY";
							break;
						case "金钱":
							tFound = true;
							tStatType = "MONEY";
							break;
					}
				}
				else
				{
					tFound = false;
				}

				if(tFound)
				{
					// The span starts at the stat word. With the word at p-2 and p-1, "+" at p and
					// one digit, tCount is 2 and the offset is 3, so "[-]" lands after index p+1,
					// right behind the digit.
					tMarkIndices.Add(tFoundIndex - 2);
					tIndices.Add(tCount + 1);
					StatsManager.Instance.IncreaseStat(GameManager.Instance.CurrentPlayerColor, tStatType, tNumbers);
				}

				tStart = tFoundIndex + 1;
				if(tStart >= aText.Length)
				{
					break;
				}
			}
		}
		while(tFoundIndex != -1);

		// Inserts tags backward, exactly as the English parser does, so the stored indices stay
		// valid.
		for(int i = tIndices.Count - 1; i >= 0; i--)
		{
			aText = aText.Substring(0, tMarkIndices[i] + tIndices[i] + 1) + "[-]" + aText.Substring(tMarkIndices[i] + tIndices[i] + 1);
		    aText = aText.Substring(0, tMarkIndices[i]) + NGameConstants.GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + aText.Substring(tMarkIndices[i]);
		}
	}

	/// <summary>
	/// Mirror of the positive Chinese parser for "-". It decreases the matched stat for the current
	/// player immediately, passing the digit string, and colors the stat word, sign and digits.
	/// </summary>
	private void ProcessStatPatterns_NegativeChinese(ref string aText)
	{
		if(GameManager.Instance == null)
			return;
		
		//indices list is to mark the lenght of the parsed matched patterns.
		List<int> tIndices = new List<int>();

		//tMarkIndices list is to mark the start of any matched pattern to be colorized later.
		List<int> tMarkIndices = new List<int>();
		
		int tStart = 0;
		int tFoundIndex = -1;
		do
		{
			tFoundIndex = aText.IndexOf("-", tStart);
			if(tFoundIndex != -1)
			{
				//Check For Number
				bool tFound = false;
				int tCount = 1;
				string tNumbers = string.Empty;
				while(	tFoundIndex + tCount < aText.Length &&
						char.IsNumber(aText[tFoundIndex + tCount]))
				{
					tNumbers += aText[tFoundIndex + tCount].ToString();
					tFound = true;
					tCount++;
				}

				//Check For Stat Name
				string tStatType = string.Empty;

				if(tFound && (tFoundIndex - 2) > 0)
				{
					tFound = false;
					
					tStatType = aText.Substring(tFoundIndex - 2, 2);

					switch(tStatType)
					{
						case "机智":
							tFound = true;
							tStatType = "SMARTS";
							break;
						case "大胆":
							tFound = true;
							tStatType = "BOLDNESS";
							break;
						case "魅力":
							tFound = true;
							tStatType = "CHARM";
							break;
						case "有趣":
							tFound = true;
							tStatType = "FUN";
							break;
						case "创意":
							tFound = true;
							tStatType = "CREATIVITY";
							break;
						case "金钱":
							tFound = true;
							tStatType = "MONEY";
							break;
					}
				}
				else
				{
					tFound = false;
				}

				if(tFound)
				{
					tMarkIndices.Add(tFoundIndex - 2);
					tIndices.Add(tCount + 1);
					StatsManager.Instance.DecreaseStat(GameManager.Instance.CurrentPlayerColor, tStatType, tNumbers);
				}

				tStart = tFoundIndex + 1;
				if(tStart >= aText.Length)
				{
					break;
				}
			}
		}
		while(tFoundIndex != -1);

		for(int i = tIndices.Count - 1; i >= 0; i--)
		{
			aText = aText.Substring(0, tMarkIndices[i] + tIndices[i] + 1) + "[-]" + aText.Substring(tMarkIndices[i] + tIndices[i] + 1);
		    aText = aText.Substring(0, tMarkIndices[i]) + NGameConstants.GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + aText.Substring(tMarkIndices[i]);
		}
	}
}
