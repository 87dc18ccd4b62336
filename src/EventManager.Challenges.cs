/*
 * Chooses the next challenge and turns it into localized text lines, builds frame lists for two
 * background animations, and runs a timed blackout-and-logos coroutine. It also reports index
 * limits that depend on the active expansion, swaps some backgrounds for Chinese versions, and
 * keeps a separate seeded random stream. It builds the runtime event array with mod events spliced
 * in after the vanilla ones. ChooseChallenge or OnlineSetChosenChallenge stores a pending index in
 * mThisChosenChallenge. GetChosenChallengeText consumes it once and resets it to -1. UseModEvents
 * shifts stored event indexes to match the spliced layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

public partial class EventManager : MonoBehaviour
{
	/// <summary>
	/// Copies the sprite, aspect ratio, width, color, width-tween range and local position from an
	/// NPC sprite to a transition sprite; a null target is only logged and nothing is copied.
	/// </summary>
	private void CopySpriteValues(CNPCSprite aFrom, CTransitionSprite aTo)
	{
		if (aTo == null)
		{ GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough transition sprites.", false, true); return; }

		aTo.uiSprite.sprite2D	= aFrom.uiSprite.sprite2D;
		aTo.uiSprite.aspectRatio= aFrom.uiSprite.aspectRatio;
		aTo.uiSprite.width		= aFrom.uiSprite.width;
		aTo.uiSprite.color		= aFrom.uiSprite.color;
		aTo.tweenW.from			= aFrom.tweenW.from;
		aTo.tweenW.to			= aFrom.tweenW.to;
		aTo.uiSprite.transform.localPosition = aFrom.uiSprite.transform.localPosition;
	}

	/// <summary>
	/// Fills at most one transition slot per call: the first slot that is disabled or has no sprite
	/// gets the NPC's look and slides up into place. When no slot is free, nothing changes and no
	/// sound plays.
	/// </summary>
	private void FillTransitionWithNewSpeaker(CNPCSprite aNpcSprite)
	{
		bool lPlayAppearSound = false;
		
		for (int a = 0; a < UISprite_NPC_Transitions.Length; a++)
		{
			if (!UISprite_NPC_Transitions[a].uiSprite.enabled || UISprite_NPC_Transitions[a].uiSprite.sprite2D == null)
			{
				lPlayAppearSound = true;
				
				UISprite_NPC_Transitions[a].uiSprite.enabled = true;
				
				CopySpriteValues(aNpcSprite, UISprite_NPC_Transitions[a]);
				
				// The slide starts one slot height below the NPC's position; e.g. NPC at (100,0,0)
				// and slot height 300 gives a tween from (100,-300,0) to (100,0,0).
				UISprite_NPC_Transitions[a].tweenP.from = aNpcSprite.uiSprite.transform.localPosition - Vector3.up * UISprite_NPC_Transitions[a].uiSprite.height;
				UISprite_NPC_Transitions[a].tweenP.to = aNpcSprite.uiSprite.transform.localPosition;
				
				UISprite_NPC_Transitions[a].tweenP.ResetAndPlayForward();
				
				// Add would throw on an existing key, so an NPC sprite already mapped keeps its
				// earlier slot in the mapping even though a new slot was filled.
				if(!mTransitionSpritesCorrespondency.ContainsKey(aNpcSprite))
				{
					mTransitionSpritesCorrespondency.Add(aNpcSprite, UISprite_NPC_Transitions[a]);
				}
				
				break;
			}
		}
		
		if(lPlayAppearSound)
		{
			AudioController.Play("Event_NpcAppears");
		}
	}
	
	//------------------

	public void ChooseChallenge()
	{
		// Online, the server makes the choice and delivers it later through
		// OnlineSetChosenChallenge, so mThisChosenChallenge is not set by this call; offline it is
		// computed at once.
		if(GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			//Choose challenge now on server.
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseChallenge(Network.player.guid);
		}
		else
		{
			mThisChosenChallenge = CalculateAndGetChallenge();
		}
	}
	/// <summary>
	/// Stores the index the server picked so GetChosenChallengeText can consume it.
	/// </summary>
	public void OnlineSetChosenChallenge(int aChallengeChosenByServer)
	{
		mThisChosenChallenge = aChallengeChosenByServer;
	}

	/// <summary>
	/// Returns -1 when nothing is pending, including right after GetChosenChallengeText has
	/// consumed a choice.
	/// </summary>
	public int GetChosenChallenge()
	{
		return mThisChosenChallenge;
	}

	/// <summary>
	/// Candidates are 0..limit-1 minus every challenge seen in all-time progress, refilled to the
	/// full range if none remain, then shuffled; the first shuffled one not yet used this run wins.
	/// Example: limit 5, seen {0,2} leaves {1,3,4}; after a shuffle to {4,1,3} with 4 used this
	/// run, 1 is returned.
	/// </summary>
	public int CalculateAndGetChallenge()
	{
		List<int> lChallengesLeft = new List<int>();
		for (int a = 0; a < this.GetChallengeIndexLimitToCheck(); a++)
		{
			lChallengesLeft.Add(a);
		}

		// Only counts are compared: with limit 5 and five seen entries, no candidate is removed,
		// whatever those entries are.
		if(GeneralManager.Instance.Progress_ChallengesSeenAllTime != null && lChallengesLeft.Count != GeneralManager.Instance.Progress_ChallengesSeenAllTime.Count)
		{
			// Walking backwards lets RemoveAt shift only entries already visited, so no candidate
			// is skipped.
			for (int a = lChallengesLeft.Count - 1; a >= 0; a--)
			{
				for (int b = 0; b < GeneralManager.Instance.Progress_ChallengesSeenAllTime.Count; b++)
				{
					if (lChallengesLeft[a] == GeneralManager.Instance.Progress_ChallengesSeenAllTime[b])
					{
						lChallengesLeft.RemoveAt(a);
						break;
					}
				}
			}
		}

		// Every candidate had been seen, so the whole range becomes eligible again.
		if(lChallengesLeft.Count == 0)
		{
			lChallengesLeft.Clear();
			for (int a = 0; a < this.GetChallengeIndexLimitToCheck(); a++)
			{
				lChallengesLeft.Add(a);
			}
		}

		int n = lChallengesLeft.Count;
		// Fisher–Yates shuffle on UnityEngine.Random's global state; Random.Range with int
		// arguments excludes its maximum, so n+1 lets position n swap with itself.
		while (n > 1) 
		{
			n--;
			int k = Random.Range(0, n+1);
			int value = lChallengesLeft[k];
			lChallengesLeft[k] = lChallengesLeft[n];
			lChallengesLeft[n] = value;
		}

		int lChosenChallenge = -1;
		for (int a = 0; a < lChallengesLeft.Count; a++)
		{
			if (!mChallengesOccurredInThisRun.Contains(lChallengesLeft[a]))
			{
				lChosenChallenge = lChallengesLeft[a];
				break;
			}
		}

		// Every candidate already occurred this run, so any index in the full range may be picked,
		// including a repeat.
		if (lChosenChallenge == -1)
		{
			lChosenChallenge = Random.Range(0, this.GetChallengeIndexLimitToCheck());
		}

		return lChosenChallenge;
	}

	/// <summary>
	/// Consumes the pending choice: it is marked as occurred in this run and recorded in all-time
	/// progress, and its lines are returned in the game language after tag processing. A second
	/// call without a new choice logs and returns null.
	/// </summary>
	public string[] GetChosenChallengeText()
	{
		if(mThisChosenChallenge == -1)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to get uninitialized challenge!", true, false);
			return null;
		}

		mChallengesOccurredInThisRun.Add(mThisChosenChallenge);
		GeneralManager.Instance.RegisterProgress_ChallengeSeen(mThisChosenChallenge);

		// For multi-line challenges, every challenge whose first English line matches is also
		// marked as occurred, so those challenges are not picked again this run.
		if (this.Challenges[mThisChosenChallenge].TextLines.Length > 1)
		{
			string lChallengeEngTextFull = this.Challenges[mThisChosenChallenge].TextLines[0][NGameConstants.ELanguage.English];
			for (int a = 0; a < this.Challenges.Length; a++)
			{
				if (this.Challenges[a].TextLines[0][NGameConstants.ELanguage.English] == lChallengeEngTextFull)
				{
					mChallengesOccurredInThisRun.Add(a);
				}
			}
		}

		string[] lReturnArray = new string[this.Challenges[mThisChosenChallenge].TextLines.Length];
		for (int a = 0; a < this.Challenges[mThisChosenChallenge].TextLines.Length; a++)
		{
			// Lines are taken in the current game language, while the match above always uses
			// English text.
			lReturnArray[a] = this.Challenges[mThisChosenChallenge].TextLines[a][GeneralManager.Instance.GameLanguage];
			// Each line is rewritten in place through ref, with the blue player color passed for
			// tag substitution.
			ProcessTextTagsPatterns(ref lReturnArray[a], false, NGameConstants.EPlayerColor.Blue);
		}

		// Resetting marks the choice as consumed, so a new ChooseChallenge is required before the
		// next call.
		mThisChosenChallenge = -1;

		return lReturnArray;
	}

	public bool IsAnyEventActive()
	{
		return mEventActive;
	}

	/// <summary>
	/// Looks the name up in EventsToUseRuntime, so the index refers to the spliced layout built by
	/// UseModEvents; returns an empty string when no event is active.
	/// </summary>
	public string GetCurrentActiveEventName()
	{
		if (mEventActive)
		{
			return this.EventsToUseRuntime[mEventIndexActive].EventName;
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Returns -1 when no event is active, otherwise the scene counter.
	/// </summary>
	public int GetCurrentActiveEventScene()
	{
		if (mEventActive)
		{
			return mEventSceneCounter;
		}
		
		return -1;
	}
	
	//-----------------------------------
	//Background Animations.
	
	private void LoadBgAnimSprites_HopeGroup()
	{
		// Resets playback to the first entry with a 0.1 step and replaces the frame list. A frame
		// added several times fills several consecutive entries: frame 1 fills 4, frames 2–6 fill
		// one each, frame 1 then fills 7, and frames 7–15 fill one each, 25 entries in all.
		mBgAnimSpritesIndex = 0;
		mBgAnimTimer = 0.0f;
		mBgAnimTimeStep = 0.1f;
		mBgAnimSprites = new List<Sprite>();
		
		
		Sprite lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup1"); 	mBgAnimSprites.Add(lCurSprite);
		mBgAnimSprites.Add(lCurSprite); mBgAnimSprites.Add(lCurSprite); mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup2");			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup3"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup4"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup5"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup6"); 			mBgAnimSprites.Add(lCurSprite);
		
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup1"); 	mBgAnimSprites.Add(lCurSprite);
		mBgAnimSprites.Add(lCurSprite); mBgAnimSprites.Add(lCurSprite); mBgAnimSprites.Add(lCurSprite);
		mBgAnimSprites.Add(lCurSprite); mBgAnimSprites.Add(lCurSprite); mBgAnimSprites.Add(lCurSprite);
		
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup7"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup8"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup9"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup10"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup11"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup12"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup13"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup14"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup15"); 			mBgAnimSprites.Add(lCurSprite);
	}

	private void LoadBgAnimSprites_HopeDeaths()
	{
		// Same reset as the other loader; frames 1, 4 and 7 are added twice and the rest once,
		// giving 12 entries.
		mBgAnimSpritesIndex = 0;
		mBgAnimTimer = 0.0f;
		mBgAnimTimeStep = 0.1f;
		mBgAnimSprites = new List<Sprite>();
		
		
		Sprite lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths1"); 	mBgAnimSprites.Add(lCurSprite);
		mBgAnimSprites.Add(lCurSprite);
		
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths2"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths3"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths4"); 			mBgAnimSprites.Add(lCurSprite);
		mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths5"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths6"); 			mBgAnimSprites.Add(lCurSprite);
		
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths7"); 	mBgAnimSprites.Add(lCurSprite);
		mBgAnimSprites.Add(lCurSprite);
		
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths8"); 			mBgAnimSprites.Add(lCurSprite);
		lCurSprite = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths9"); 			mBgAnimSprites.Add(lCurSprite);
	}
	
	
	/// <summary>
	/// Must be run with StartCoroutine; calling it directly runs nothing. The flag stays true for
	/// the whole sequence. All audio stops, the screen stays black for 6 seconds with the cursor
	/// hidden, then the two logos fade in, hold for 2 seconds and fade out. After another 0.5
	/// seconds the overlay is hidden and in-game music restarts.
	/// </summary>
	private IEnumerator CoFourthWallBlackout()
	{
		mEnabled_FourthWallBlackout = true;
		
		AudioController.StopAll();
		
		FourthwallBlackoutParent.SetActive(true);
		
		// The children are found by name, so these three objects must exist under the overlay
		// parent.
		UI2DSprite lBlackoutFader 	= FourthwallBlackoutParent.transform.Find("BlackoutFader")	.GetComponent<UI2DSprite>();
		UI2DSprite lBlackoutLogos1 	= FourthwallBlackoutParent.transform.Find("BlackoutLogos1")	.GetComponent<UI2DSprite>();
		UI2DSprite lBlackoutLogos2 	= FourthwallBlackoutParent.transform.Find("BlackoutLogos2")	.GetComponent<UI2DSprite>();
		
		// Clearing the logos keeps them from showing during the black phase.
		lBlackoutLogos1.sprite2D 		= null;
		lBlackoutLogos2.sprite2D 		= null;
		
		lBlackoutFader.color 			= Color.black;
		GeneralManager.Instance.mForceHideCursor = true;
		yield return new WaitForSeconds(6f);
		lBlackoutFader.color 			= Color.white;
		
		lBlackoutLogos1.sprite2D = Resources.Load<Sprite>("DevLogo");
		lBlackoutLogos2.sprite2D = Resources.Load<Sprite>("MadeWithUnityLogo");
		
		lBlackoutLogos1.alpha = 0.0f;
		lBlackoutLogos2.alpha = 0.0f;
		
		// Alpha rises by 2.5 per second, so each fade takes about 0.4 seconds whatever the frame
		// rate.
		while(lBlackoutLogos1.alpha < 1.0f)
		{
			lBlackoutLogos1.alpha += Time.deltaTime * 2.5f;
			lBlackoutLogos2.alpha += Time.deltaTime * 2.5f;
			yield return null;
		}
		
		// Sets the exact end value in case the last step overshot past 1.
		lBlackoutLogos1.alpha = 1.0f;
		lBlackoutLogos2.alpha = 1.0f;

		yield return new WaitForSeconds(2.0f);

		// Same rate as the fade-in; the value set afterwards covers any step below zero.
		while (lBlackoutLogos1.alpha > 0.0f)
		{
			lBlackoutLogos1.alpha -= Time.deltaTime * 2.5f;
			lBlackoutLogos2.alpha -= Time.deltaTime * 2.5f;
			yield return null;
		}

		// The cursor is released before the final half-second wait, while the overlay is still
		// active.
		GeneralManager.Instance.mForceHideCursor = false;

		lBlackoutLogos1.alpha = 0.0f;
		lBlackoutLogos2.alpha = 0.0f;

		yield return new WaitForSeconds(0.5f);
		FourthwallBlackoutParent.SetActive(false);
		GeneralManager.Instance.PlayRandomInGameMusicSong();
		
		mEnabled_FourthWallBlackout = false;
	}
	
	//------------------------------
	//Mods

	public bool HasBannedTag(string aTag)
	{
		return mBannedTags.Contains(aTag);
	}
	
	/// <summary>
	/// Exclusive upper bound for event indexes. With DlcST active, the whole runtime array counts.
	/// Otherwise only vanilla events count, or, with mods, vanilla plus mods; e.g. LastVanillaEvent
	/// 99 and 3 mods give LastModEvent 102 and a limit of 103, leaving the shifted later vanilla
	/// events out.
	/// </summary>
	public int GetEventIndexLimitToCheck()
	{
		if (!mUseModEvents)
		{
			return GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST ? EventsToUseRuntime.Length : LastVanillaEvent + 1;
		}
		else
		{
			return GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST ? EventsToUseRuntime.Length : LastModEvent + 1;
		}
	}

	/// <summary>
	/// Exclusive bound for challenge indexes: all challenges with DlcST, otherwise up to
	/// LastVanillaChallenge inclusive.
	/// </summary>
	public int GetChallengeIndexLimitToCheck()
	{
		return GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST ? Challenges.Length : LastVanillaChallenge + 1;
	}

	/// <summary>
	/// Exclusive bound for award indexes, following the same rule as challenges.
	/// </summary>
	public int GetAwardIndexLimitToCheck()
	{
		return GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST ? Awards.Length : LastVanillaAward + 1;
	}

	/// <summary>
	/// Replaces the background sprite with a Chinese version, matched by sprite asset name.
	/// Languages other than English and Chinese, and unlisted names, leave the sprite unchanged.
	/// </summary>
	private void CheckLocalizationBG()
	{
		if(GameManager.Instance == null || UISprite_BG == null)
		{
			return;
		}
		
		if (GeneralManager.Instance.GameLanguage != NGameConstants.ELanguage.English)
		{
			// Matches on the asset name, so renaming a background asset stops its replacement.
			switch (UISprite_BG.sprite2D.name)
			{
			case "bathroom_blank":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Bathroom_BG_CH; break;
				}
				break;
			
			case "cafeteria_blank":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Cafeteria_BG_CH; break;
				}
				break;
			
			case "ending_success_blank":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Ending_Success_BG_CH; break;
				}
				break;
			
			case "library_bitcoins_blue":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Bitcoins_Blue_BG_CH; break;
				}
				break;
			
			case "library_bitcoins_green":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Bitcoins_Green_BG_CH; break;
				}
				break;
			
			case "library_bitcoins_red":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Bitcoins_Red_BG_CH; break;
				}
				break;
			
			case "library_bitcoins_yellow":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Bitcoins_Yellow_BG_CH; break;
				}
				break;
			
			case "library_kickstarter_blue":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Kickstarter_Blue_BG_CH; break;
				}
				break;
			
			case "library_kickstarter_green":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Kickstarter_Green_BG_CH; break;
				}
				break;
			
			case "library_kickstarter_red":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Kickstarter_Red_BG_CH; break;
				}
				break;
			
			case "library_kickstarter_yellow":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Kickstarter_Yellow_BG_CH; break;
				}
				break;
			
			case "library_poker_blue":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Poker_Blue_BG_CH; break;
				}
				break;
			
			case "library_poker_green":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Poker_Green_BG_CH; break;
				}
				break;
			
			case "library_poker_red":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Poker_Red_BG_CH; break;
				}
				break;
			
			case "library_poker_yellow":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Poker_Yellow_BG_CH; break;
				}
				break;
			
			case "library_scam_blue":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Scam_Blue_BG_CH; break;
				}
				break;
			
			case "library_scam_green":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Scam_Green_BG_CH; break;
				}
				break;
			
			case "library_scam_red":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Scam_Red_BG_CH; break;
				}
				break;
			
			case "library_scam_yellow":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_Library_Scam_Yellow_BG_CH; break;
				}
				break;
			
			case "secretending_liam_promking":
				switch (GeneralManager.Instance.GameLanguage)
				{
				case NGameConstants.ELanguage.Chinese: UISprite_BG.sprite2D = GameManager.Instance.Loc_secretending_liam_promking_CH; break;
				}
				break;
			}
		}
	}
	
	//---------------------
	//Mods and vanilla
	
	public float GetSyncedRandom()
	{
		// Swaps the synced state into UnityEngine.Random, draws one value in [0,1] and saves the
		// advanced state, then restores the global state. The synced sequence therefore depends
		// only on its seed and the number of calls here, and other Random users neither affect it
		// nor are affected.
		Random.State lCurState = Random.state;
		Random.state = mSyncedState;
		var n = Random.value;
		// Saving the advanced state is what moves the sequence on; without it every call would
		// return the same value.
		mSyncedState = Random.state;
		
		Random.state = lCurState;
		
		return n;
	}
	
	public void SetSyncedState(int seed)
	{
		// InitState overwrites the global generator, so the previous state is saved first and
		// restored afterwards; equal seeds yield equal synced sequences.
		Random.State lCurState = Random.state;
		
		Random.InitState(seed);
		mSyncedState = Random.state;

		Random.state = lCurState;
	}
	
	public void UseModEvents()
	{
		// In online mode mods are switched off and the vanilla array is used unchanged.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			mUseModEvents = false;
			EventsToUseRuntime = Events;
			return;
		}
		
		if (ModEventManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR, ModEventManager not present!", true, false);
			mUseModEvents = false;
			EventsToUseRuntime = Events;
			return;
		}
		
		mUseModEvents = true;
		
		// Layout: vanilla 0..LastVanillaEvent, then the mods, then the remaining vanilla events
		// moved up by the mod count. E.g. 120 events, LastVanillaEvent 99 and 3 mods give 0–99
		// vanilla, 100–102 mods, and 103–122 holding vanilla 100–119.
		EventsToUseRuntime = new CEventFlow[Events.Length + ModEventManager.Instance.ModEvents.Length];
		
		//copy vanilla
		for (int a = 0; a <= LastVanillaEvent; a++)
		{
			EventsToUseRuntime[a] = Events[a];
		}
		
		//copy mods after the last vanilla event
		for (int a = 0; a < ModEventManager.Instance.ModEvents.Length; a++)
		{
			EventsToUseRuntime[LastVanillaEvent + 1 + a] = ModEventManager.Instance.ModEvents[a];
			
			// Continuity indexes of a mod are relative to the mod list, so adding
			// LastVanillaEvent+1 makes them runtime indexes; e.g. 2 becomes 102. Keeping -1
			// preserves "no continuation".
			if(EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData != null && EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Initialized)
			{
				ModEvent lEvent = (ModEvent)EventsToUseRuntime[LastVanillaEvent + 1 + a];
				if (lEvent == null)
				{
					GeneralManager.Instance.LogToFileOrConsole("ERROR, mod event is not ModEvent.", true, false);
				}

				//correct indexes
				if (lEvent != null && !lEvent.IsContinuityCorrected())
				{
					if (EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option1Failure_ContinuityIndex != -1)
					{
						EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option1Failure_ContinuityIndex += (LastVanillaEvent+1);
					}
					
					if (EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option1Success_ContinuityIndex != -1)
					{
						EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option1Success_ContinuityIndex += (LastVanillaEvent+1);
					}
					
					if (EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option2Failure_ContinuityIndex != -1)
					{
						EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option2Failure_ContinuityIndex += (LastVanillaEvent+1);
					}
					
					if (EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option2Success_ContinuityIndex != -1)
					{
						EventsToUseRuntime[LastVanillaEvent + 1 + a].ContinuityData.Option2Success_ContinuityIndex += (LastVanillaEvent+1);
					}

					lEvent.SetContinuityCorrected(true);
				}
			}
		}
		
		//copy rest of vanilla +modslength, 
		for (int a = LastVanillaEvent + 1; a < Events.Length; a++)
		{
			// Vanilla events after LastVanillaEvent move up by the mod count to make room for the
			// mods.
			EventsToUseRuntime[a + ModEventManager.Instance.ModEvents.Length] = Events[a];
		}

		// Index of the last mod slot, e.g. 99 + 3 = 102; with no mods it equals LastVanillaEvent.
		LastModEvent = LastVanillaEvent + 1 + ModEventManager.Instance.ModEvents.Length - 1;

		//correct index var
		FourthWall_BigPlotlineStart += ModEventManager.Instance.ModEvents.Length;
		// Each named index is moved by the mod count, the same shift applied to vanilla events
		// placed after the mods.
		FourthWall_PollyScott_SpecialCafeteria += ModEventManager.Instance.ModEvents.Length;
		FourthWall_Liam_SpecialCafeteria += ModEventManager.Instance.ModEvents.Length;
		
		NarratorPlotline_BigPlotlineStart += ModEventManager.Instance.ModEvents.Length;
		
		//Ending
		Dahlia_Ending 	+= ModEventManager.Instance.ModEvents.Length;
		Hunter_Ending 	+= ModEventManager.Instance.ModEvents.Length;
		Faith_Ending 	+= ModEventManager.Instance.ModEvents.Length;
		Hope_Ending 	+= ModEventManager.Instance.ModEvents.Length;
		Narrator_Ending	+= ModEventManager.Instance.ModEvents.Length;
		
		//Update mods continuation indexes
		if(mContinuationEvents != null)
		{
			// The mod list and the runtime array share the same event objects, so these are the
			// already-shifted indexes. Each index other than -1 is added once to
			// mContinuationEvents.
			for (int a = 0; a < ModEventManager.Instance.ModEvents.Length; a++)
			{
				if(ModEventManager.Instance.ModEvents[a].ContinuityData != null && ModEventManager.Instance.ModEvents[a].ContinuityData.Initialized)
				{
					if(ModEventManager.Instance.ModEvents[a].ContinuityData.Option1Success_ContinuityIndex != -1 && !mContinuationEvents.Contains(ModEventManager.Instance.ModEvents[a].ContinuityData.Option1Success_ContinuityIndex))
					{
						mContinuationEvents.Add(ModEventManager.Instance.ModEvents[a].ContinuityData.Option1Success_ContinuityIndex);
					}
					
					if(ModEventManager.Instance.ModEvents[a].ContinuityData.Option1Failure_ContinuityIndex != -1 && !mContinuationEvents.Contains(ModEventManager.Instance.ModEvents[a].ContinuityData.Option1Failure_ContinuityIndex))
					{
						mContinuationEvents.Add(ModEventManager.Instance.ModEvents[a].ContinuityData.Option1Failure_ContinuityIndex);
					}
					
					if(ModEventManager.Instance.ModEvents[a].ContinuityData.Option2Success_ContinuityIndex != -1 && !mContinuationEvents.Contains(ModEventManager.Instance.ModEvents[a].ContinuityData.Option2Success_ContinuityIndex))
					{
						mContinuationEvents.Add(ModEventManager.Instance.ModEvents[a].ContinuityData.Option2Success_ContinuityIndex);
					}
					
					if(ModEventManager.Instance.ModEvents[a].ContinuityData.Option2Failure_ContinuityIndex != -1 && !mContinuationEvents.Contains(ModEventManager.Instance.ModEvents[a].ContinuityData.Option2Failure_ContinuityIndex))
					{
						mContinuationEvents.Add(ModEventManager.Instance.ModEvents[a].ContinuityData.Option2Failure_ContinuityIndex);
					}
				}
			}
		}
		else
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR, mContinuationEvents not initialized.", false, true);
		}
		
		// Rebuilt from scratch on each call from the all-time progress records.
		mPastProgressEventsFailed = new List<int>();
		mPastProgressEventsSeen = new List<int>();
		
		//DLC-Vanilla
		if(GeneralManager.Instance.Progress_EventsSeenAllTime_EventName != null)
		{
			// Each recorded name is matched against runtime event names without their first six
			// characters, so every name searched must be at least six characters long. Names with
			// no match are skipped.
			for (int a = 0; a < GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Count; a++)
			{
				int lIndexInEvents = -1;
				for (int b = (this.LastStandardEvent + 1); b < EventsToUseRuntime.Length; b++)
				{
					if (this.EventsToUseRuntime[b].EventName.Substring(6) == GeneralManager.Instance.Progress_EventsSeenAllTime_EventName[a])
					{
						lIndexInEvents = b;
						break;
					}
				}
				if (lIndexInEvents != -1)
				{
					// A match counts as seen when entry 0 or entry 2 of its recorded choice flags
					// is set, otherwise as failed.
					if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[a][0] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[a][2])
					{
						mPastProgressEventsSeen.Add(lIndexInEvents);
					}
					else
					{
						mPastProgressEventsFailed.Add(lIndexInEvents);
					}
				}
			}
		}

		//DLC-Mod
		if(GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName != null)
		{
			// Recorded mod names are searched only in the mod slots, LastVanillaEvent+1 through
			// LastModEvent inclusive, e.g. 100–102.
			for (int a = 0; a < GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName.Count; a++)
			{
				int lIndexInEvents = -1;
				for (int b = (this.LastVanillaEvent + 1); b <= LastModEvent; b++)
				{
					if (this.EventsToUseRuntime[b].EventName.Substring(6) == GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName[a])
					{
						lIndexInEvents = b;
						break;
					}
				}
				if (lIndexInEvents != -1)
				{
					if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[a][0] || GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[a][2])
					{
						mPastProgressEventsSeen.Add(lIndexInEvents);
					}
					else
					{
						mPastProgressEventsFailed.Add(lIndexInEvents);
					}
				}
			}
		}
	}
}
