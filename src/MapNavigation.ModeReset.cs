/*
 * Drives the map screen's mode switching: SetNavigationMode stores a mode and ResetMode rebuilds
 * the UI for it by hiding every other panel, showing the mode's own, and choosing the default
 * controller-navigation target. Map-based modes (School, Cafeteria) also restore the map sprite,
 * location signs and player positions through ResetLocation and SetPlayersInTheirPositions.
 * Overlay modes fade and optionally blur the background, then hand off to coroutines that poll
 * each frame for an asynchronous result: a chosen challenge, or a player order set through
 * OnlineSetChosenPlayerOrderRandom. That setter raises mOnlineSetChallengeOrderFlag, and
 * CoWaitAndGetPlayerOrderRandom consumes it by clearing it and starting the slot animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MapNavigation : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the screen for whatever mNavigationMode currently holds, so it must run after the
	/// field is set. Each case hides the other mode containers before activating its own, so only
	/// one overlay panel is visible afterwards.
	/// </summary>
	private void ResetMode()
	{
		// Map modes reset their sign and table state and move player tokens back. Every other mode
		// only drops the current hover and selection, leaving the map underneath as it was.
		if (mNavigationMode == ENavigationMode.Cafeteria || mNavigationMode == ENavigationMode.School)
		{
			ResetLocation();
			SetPlayersInTheirPositions();
		}
		else
		{
			UICamera.SetHoveredObjectToNull();
			UICamera.selectedObject = null;
		}
		
		switch (mNavigationMode)
		{
		case ENavigationMode.School:
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			LocationsContainer.SetActive(true);
			TimeContainer.SetActive(true);
			
			UpdateShopLocationIcon();
			
			// The default navigation object is where keyboard or gamepad focus lands when nothing
			// is selected; each mode points it at one of its own buttons.
			UICamera.defaultNavigationObject = mAuditoriumSign.gameObject;
			break;
		case ENavigationMode.Cafeteria:
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			
			ShopContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			// Cafeteria always shows the empty cafeteria map here, regardless of time of day,
			// unlike the School map chosen in ResetLocation.
			mMapSprite.sprite2D = MapCafeteria_Empty;
			CafeteriaTablesContainer.SetActive(true);
			TimeContainer.SetActive(true);
			mCafeteriaLocationsContainer.SetActive(true);
			
			UICamera.defaultNavigationObject = mTable1Button.gameObject;
			break;
		case ENavigationMode.Shop:
			// The shop uses its own fade constants, picking a different alpha and speed depending
			// on whether blur mode is on, while the other overlays use a fixed 0.75 alpha over 1.5
			// seconds.
			GeneralManager.Instance.PlayMusicSong("DoktorFaibsMessage");
			if (GeneralManager.Instance.UseBlurMode)
			{
				FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_BlurBg, NGameConstants.GameConstants.FaderSpeed_BlurBg, 0.0f);
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			else
			{
				FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_NoBlurBg, NGameConstants.GameConstants.FaderSpeed_NoBlurBg, 0.0f);
			}
			// Location buttons and the time display are turned off so the map cannot be clicked
			// through while the shop overlay is up.
			DisableAllLocationButtons();
			TimeContainer.SetActive(false);
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			// The ready flag is cleared before ShopManager picks items, and the coroutine starts
			// only afterwards, so it waits for the new selection rather than acting on a leftover
			// flag from a previous shop visit.
			mShopReadyFlag = false;
			ShopManager.Instance.ChooseItemsAvailable();
			
			StartCoroutine(CoWaitForShopItemsAvailable());
			break;
		case ENavigationMode.PlayerOrder:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f);
			if (GeneralManager.Instance.UseBlurMode)
			{
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			PlayerOrderContainer.SetActive(true);
			
			// The order list is reset each time this panel opens, so a new turn starts from an
			// empty player order.
			ResetPlayerOrderList();
			
			// Each assignment goes through UICamera's hoveredObject setter, so hover changes pass
			// through the challenge and random buttons in turn. The sequence ends with the
			// challenge button as the hovered object.
			UICamera.hoveredObject = PlayerOrder_ChallengeButtonGO;
			UICamera.hoveredObject = null;
			UICamera.hoveredObject = PlayerOrder_RandomButtonGO;
			UICamera.hoveredObject = null;
			UICamera.hoveredObject = PlayerOrder_ChallengeButtonGO;
			
			UICamera.defaultNavigationObject = PlayerOrder_ChallengeButtonGO.gameObject;
			
			// In online mode the local player reports reaching this start point, taking part in
			// the input-lock wait with the other players.
			if (GeneralManager.Instance.IsInOnlineMode)
			{
				GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
			}
			break;
		case ENavigationMode.Challenge:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f);
			if (GeneralManager.Instance.UseBlurMode)
			{
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			ChallengeContainer.SetActive(true);
			
			// The answer buttons stay hidden and the label empty until CoWaitAndGetChallengeText
			// has text to show. The typewriter component is cached here because that coroutine
			// calls it without a null check.
			ChallengeButtonsContainer.SetActive(false);
			if (mChallengeTextTypewriter == null)
			{
				mChallengeTextTypewriter = ChallengeTextLabel.GetComponent<TypewriterEffect>();
			}
			ChallengeTextLabel.text = string.Empty;
			
			// Clearing the strings and raising mChallengeWaitingToStart marks the panel as
			// waiting. The coroutine lowers the flag once EventManager reports a chosen challenge.
			mChallengeTextStrings = null;
			
			mChallengeWaitingToStart = true;
			
			EventManager.Instance.ChooseChallenge();
			
			StartCoroutine(CoWaitAndGetChallengeText());
			break;
		case ENavigationMode.PlayerOrderRandom:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f);
			if (GeneralManager.Instance.UseBlurMode)
			{
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			PlayerOrderRandomContainer.SetActive(true);
			
			// All four result sprites and the OK button start hidden.
			// CoWaitAndGetPlayerOrderRandom re-enables only as many sprites as there are active
			// players once the order arrives.
			RandomPlayer1Sprite.gameObject.SetActive(false);
			RandomPlayer2Sprite.gameObject.SetActive(false);
			RandomPlayer3Sprite.gameObject.SetActive(false);
			RandomPlayer4Sprite.gameObject.SetActive(false);
			PlayerOrderRandom_OkButtonGO.SetActive(false);
			
			StartCoroutine(CoWaitAndGetPlayerOrderRandom());
			
			UICamera.hoveredObject = PlayerOrderRandom_OkButtonGO.gameObject;
			UICamera.hoveredObject = null;
			UICamera.hoveredObject = PlayerOrderRandom_OkButtonGO.gameObject;
			UICamera.selectedObject = PlayerOrderRandom_OkButtonGO.gameObject;
			UICamera.defaultNavigationObject = PlayerOrderRandom_OkButtonGO.gameObject;
			break;
		// Unlike the other overlays, this mode applies no blur and leaves TimeContainer and
		// LocationsContainer as they were.
		case ENavigationMode.WeekendInteractiveSlots:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f);
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			WeekendInteractiveSlotsContainer.SetActive(true);
			
			// The slots animation receives the player EventManager picked for the interactive
			// event, so the choice is made before the panel animates.
			WeekendInteractiveSlotsContainer.GetComponent<WeekendInteractiveSlots>().StartSlotsAnimation(EventManager.Instance.GetPlayerToPlayInteractiveEvent());
			
			WeekendInteractiveSlots_OkButtonGO.SetActive(false);
			
			UICamera.hoveredObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			UICamera.hoveredObject = null;
			UICamera.hoveredObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			UICamera.selectedObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			UICamera.defaultNavigationObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			break;
		case ENavigationMode.EndingChooseNpc:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f);
			if (GeneralManager.Instance.UseBlurMode)
			{
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			TimeContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			EndingChooseNpcContainer.SetActive(true);
			// Both NPC sets are hidden first and then exactly one is shown for the active
			// expansion. An unsupported expansion leaves both hidden and only logs the error.
			EndingChooseNpc_VanillaNpcsContainer.SetActive(false);
			EndingChooseNpc_DlcSTNpcsContainer.SetActive(false);
			
			if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
			{
				EndingChooseNpc_DlcSTNpcsContainer.SetActive(true);
			}
			else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
			{
				EndingChooseNpc_VanillaNpcsContainer.SetActive(true);
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR! Unsupported expansion! " + GeneralManager.Instance.ActiveExpansion, true);
			}
			
			// Reset runs before the default navigation object is taken from element 0 of the
			// expansion's prom-button list, so focus starts on the first NPC button.
			EndingChooseNpcManager.Instance.ResetEndingChooseNpc();
			
			if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
			{
				UICamera.defaultNavigationObject = EndingChooseNpcManager.Instance.NpcPromButtons_DlcST[0].gameObject;
			}
			else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
			{
				UICamera.defaultNavigationObject = EndingChooseNpcManager.Instance.NpcPromButtons[0].gameObject;
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR! Unsupported expansion! " + GeneralManager.Instance.ActiveExpansion, true);
			}
			
			EndingBgContainer.SetActive(true);
			
			// The sliding ending backgrounds copy their size from the reference widgets, then
			// tween from 1.5 reference widths beyond the reference position back onto it. For
			// example, with an upper reference 400 wide, the upper band starts 600 units above its
			// reference and slides down; the lower band mirrors this from below.
			EndingBg_UpSprite.width = EndingBg_UpReference.width;
			EndingBg_UpSprite.height = EndingBg_UpReference.height;
			EndingBg_UpTweenP.from = EndingBg_UpReference.transform.localPosition + Vector3.up * EndingBg_UpReference.width * 1.5f;
			EndingBg_UpTweenP.to = EndingBg_UpReference.transform.localPosition;
			EndingBg_UpTweenP.ResetAndPlayForward();
			
			
			EndingBg_DownSprite.width = EndingBg_DownReference.width;
			EndingBg_DownSprite.height = EndingBg_DownReference.height;
			EndingBg_DownTweenP.from = EndingBg_DownReference.transform.localPosition - Vector3.up * EndingBg_DownReference.width * 1.5f;
			EndingBg_DownTweenP.to = EndingBg_DownReference.transform.localPosition;
			EndingBg_DownTweenP.ResetAndPlayForward();
			
			if (GeneralManager.Instance.IsInOnlineMode)
			{
				GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
			}
			break;
		case ENavigationMode.ResultsPage:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f);
			if (GeneralManager.Instance.UseBlurMode)
			{
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			TimeContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			
			ResultsPageContainer.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Shows the shopkeeper icon at this turn's shop location and hides it when GameManager reports
	/// None. The icon's height is matched to the shared character icon reference so it lines up
	/// with the player icons.
	/// </summary>
	public void UpdateShopLocationIcon()
	{
		NGameConstants.ESchoolLocation lShopLocationForThisTurn = GameManager.Instance.GetShopLocationForThisTurn();
		if (lShopLocationForThisTurn != NGameConstants.ESchoolLocation.None)
		{
			ShopkeeperShopIcon.gameObject.SetActive(true);
			ShopkeeperShopIcon.height = GameManager.Instance.CharIconReference.height;
			ShopkeeperShopIcon.transform.position = GetShopIconPositionByEnum(lShopLocationForThisTurn);
		}
		else
		{
			ShopkeeperShopIcon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Polls once per frame until EventManager's chosen challenge is no longer -1, which is the
	/// value it reports while no challenge is chosen. It then shows the first text page with the
	/// typewriter effect; mChallengeTextStringsIndex starts at 0, and the raised
	/// mChallengeWaitingForText flag marks that page as on screen.
	/// </summary>
	private IEnumerator CoWaitAndGetChallengeText()
	{
		while (EventManager.Instance.GetChosenChallenge() == -1)
		{
			yield return null;
		}
		
		// The online start-point report happens only after the challenge is known, so online
		// players stay locked until the text can actually be shown.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}
		
		mChallengeWaitingToStart = false;
		
		mChallengeTextStrings = EventManager.Instance.GetChosenChallengeText();
		mChallengeTextStringsIndex = 0;
		
		ChallengeTextLabel.text = mChallengeTextStrings[mChallengeTextStringsIndex];
		
		mChallengeTextTypewriter.ResetToBeginningAndPlay();
		
		mChallengeWaitingForText = true;
	}
	
	/// <summary>
	/// Computes the random order locally and feeds it through OnlineSetChosenPlayerOrderRandom. The
	/// offline path therefore ends the same way as the online one, with the flag that
	/// CoWaitAndGetPlayerOrderRandom is waiting for.
	/// </summary>
	private void OfflineGetPlayerOrderRandom()
	{
		int lRandomPlayerNumber;
		int lRandomColor1;
		int lRandomColor2;
		int lRandomColor3;
		int lRandomColor4;
		
		CalculateAndGetPlayerOrderRandom(out lRandomPlayerNumber, out lRandomColor1, out lRandomColor2, out lRandomColor3, out lRandomColor4);
		
		OnlineSetChosenPlayerOrderRandom(lRandomPlayerNumber, (NGameConstants.EPlayerColor)lRandomColor1, (NGameConstants.EPlayerColor)lRandomColor2, (NGameConstants.EPlayerColor)lRandomColor3, (NGameConstants.EPlayerColor)lRandomColor4);
	}
	
	/// <summary>
	/// Shuffles a copy of the active players in place with a Fisher-Yates pass, leaving
	/// GameManager's list untouched. With three players, the pass first swaps index 2 with a random
	/// index from 0 to 2, then index 1 with one from 0 to 1. Slots past the player count are
	/// reported as 0.
	/// </summary>
	public void CalculateAndGetPlayerOrderRandom(out int aPlayerNumber, out int aEnumPlayerColor1,
												out int aEnumPlayerColor2, out int aEnumPlayerColor3, out int aEnumPlayerColor4)
	{
		List<NGameConstants.EPlayerColor> lActivePlayersCopy = new List<NGameConstants.EPlayerColor>(GameManager.Instance.ActivePlayers);
		
		//our algorithm for shuffling to keep it simple
		int lActivePlayersCount = lActivePlayersCopy.Count;
		while (lActivePlayersCount > 1)
		{
			lActivePlayersCount--;
			// Random.Range with int arguments excludes the upper bound, hence the +1 so index k
			// can equal the current position and an element may stay in place.
			int k = UnityEngine.Random.Range(0, lActivePlayersCount + 1);
			NGameConstants.EPlayerColor lTempPlayerColor = lActivePlayersCopy[k];
			lActivePlayersCopy[k] = lActivePlayersCopy[lActivePlayersCount];
			lActivePlayersCopy[lActivePlayersCount] = lTempPlayerColor;
		}
		
		aEnumPlayerColor2 = 0;
		aEnumPlayerColor3 = 0;
		aEnumPlayerColor4 = 0;
		
		aPlayerNumber = lActivePlayersCopy.Count;
		aEnumPlayerColor1 = (int)lActivePlayersCopy[0];
		if (aPlayerNumber >= 2)
		{
			aEnumPlayerColor2 = (int)lActivePlayersCopy[1];
		}
		if (aPlayerNumber >= 3)
		{
			aEnumPlayerColor3 = (int)lActivePlayersCopy[2];
		}
		if (aPlayerNumber >= 4)
		{
			aEnumPlayerColor4 = (int)lActivePlayersCopy[3];
		}
	}
	
	/// <summary>
	/// Rebuilds mChallengePlayerOrder from up to four colours, taking only as many as aPlayerNumber
	/// says. When that count differs from the local active player count, it logs and returns
	/// without raising the flag, so CoWaitAndGetPlayerOrderRandom keeps waiting.
	/// </summary>
	public void OnlineSetChosenPlayerOrderRandom(int aPlayerNumber, NGameConstants.EPlayerColor aPlayerColor1,
												NGameConstants.EPlayerColor aPlayerColor2, NGameConstants.EPlayerColor aPlayerColor3, NGameConstants.EPlayerColor aPlayerColor4)
	{
		if (GameManager.Instance.ActivePlayers.Count != aPlayerNumber)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Player number mismatch in OnlineSetChosenPlayerOrderRandom! Got: " + aPlayerNumber +
				", Had: " + GameManager.Instance.ActivePlayers.Count, true);
			return;
		}
		
		// A list that already holds entries goes through ResetPlayerOrderList before the new order
		// is appended, so an order received twice does not stack up.
		if (mChallengePlayerOrder != null && mChallengePlayerOrder.Count > 0)
		{
			ResetPlayerOrderList();
		}
		
		mChallengePlayerOrder.Add(aPlayerColor1);
		if (aPlayerNumber >= 2)
		{
			mChallengePlayerOrder.Add(aPlayerColor2);
		}
		if (aPlayerNumber >= 3)
		{
			mChallengePlayerOrder.Add(aPlayerColor3);
		}
		if (aPlayerNumber >= 4)
		{
			mChallengePlayerOrder.Add(aPlayerColor4);
		}
		
		mOnlineSetChallengeOrderFlag = true;
	}
	
	/// <summary>
	/// Waits for mOnlineSetChallengeOrderFlag and clears it right away, so the next round's wait
	/// needs a fresh order. It then lays out the slot sprites for two, three or four players
	/// against that count's container widgets before starting the animation.
	/// </summary>
	private IEnumerator CoWaitAndGetPlayerOrderRandom()
	{
		while (!mOnlineSetChallengeOrderFlag)
		{
			yield return null;
		}
		mOnlineSetChallengeOrderFlag = false;
		
		RandomPlayer1Sprite.gameObject.SetActive(false);
		RandomPlayer2Sprite.gameObject.SetActive(false);
		RandomPlayer3Sprite.gameObject.SetActive(false);
		RandomPlayer4Sprite.gameObject.SetActive(false);
		
		PlayerOrderRandomSlots lSlots = PlayerOrderRandomContainer.GetComponent<PlayerOrderRandomSlots>();
		switch (GameManager.Instance.ActivePlayers.Count)
		{
		case 2:
			RandomPlayer1Darker.enabled = true;
			RandomPlayer2Darker.enabled = true;
			
			RandomPlayer1Sprite.gameObject.SetActive(true);
			RandomPlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_2Players_Player1Container);
			
			RandomPlayer2Sprite.gameObject.SetActive(true);
			RandomPlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_2Players_Player2Container);
			
			// Unused slots are passed as null, so PlayerOrderRandomSlots receives exactly as many
			// sprites, darkeners and labels as there are players.
			lSlots.SetSlotSprites(RandomPlayer1Sprite, RandomPlayer2Sprite, null, null);
			lSlots.SetDarkerSprites(RandomPlayer1Darker, RandomPlayer2Darker, null, null);
			lSlots.SetLabels(RandomPlayer1NameLabel, RandomPlayer2NameLabel, null, null);
			lSlots.StartSlotsAnimation(mChallengePlayerOrder);
			break;
		case 3:
			RandomPlayer1Darker.enabled = true;
			RandomPlayer2Darker.enabled = true;
			RandomPlayer3Darker.enabled = true;
			
			RandomPlayer1Sprite.gameObject.SetActive(true);
			RandomPlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_3Players_Player1Container);
			
			RandomPlayer2Sprite.gameObject.SetActive(true);
			RandomPlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_3Players_Player2Container);
			
			RandomPlayer3Sprite.gameObject.SetActive(true);
			RandomPlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_3Players_Player3Container);
			
			lSlots.SetSlotSprites(RandomPlayer1Sprite, RandomPlayer2Sprite, RandomPlayer3Sprite, null);
			lSlots.SetDarkerSprites(RandomPlayer1Darker, RandomPlayer2Darker, RandomPlayer3Darker, null);
			lSlots.SetLabels(RandomPlayer1NameLabel, RandomPlayer2NameLabel, RandomPlayer3NameLabel, null);
			lSlots.StartSlotsAnimation(mChallengePlayerOrder);
			break;
		case 4:
			RandomPlayer1Darker.enabled = true;
			RandomPlayer2Darker.enabled = true;
			RandomPlayer3Darker.enabled = true;
			RandomPlayer4Darker.enabled = true;
			
			RandomPlayer1Sprite.gameObject.SetActive(true);
			RandomPlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player1Container);
			
			RandomPlayer2Sprite.gameObject.SetActive(true);
			RandomPlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player2Container);
			
			RandomPlayer3Sprite.gameObject.SetActive(true);
			RandomPlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player3Container);
			
			RandomPlayer4Sprite.gameObject.SetActive(true);
			RandomPlayer4Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player4Container);
			
			lSlots.SetSlotSprites(RandomPlayer1Sprite, RandomPlayer2Sprite, RandomPlayer3Sprite, RandomPlayer4Sprite);
			lSlots.SetDarkerSprites(RandomPlayer1Darker, RandomPlayer2Darker, RandomPlayer3Darker, RandomPlayer4Darker);
			lSlots.SetLabels(RandomPlayer1NameLabel, RandomPlayer2NameLabel, RandomPlayer3NameLabel, RandomPlayer4NameLabel);
			lSlots.StartSlotsAnimation(mChallengePlayerOrder);
			break;
		// Player counts outside 2 to 4 only log, leaving every slot sprite hidden and the
		// animation not started.
		default:
			GeneralManager.Instance.LogToFileOrConsole("Invalid number of players! " + GameManager.Instance.ActivePlayers.Count, true);
			break;
		}
	}
	
	/// <summary>
	/// Applies the border sprite matching a player colour, and to the button's normal state too
	/// when a button is given. Colours other than the four listed leave both unchanged.
	/// </summary>
	private void SetPlayerBorderSprite(NGameConstants.EPlayerColor aPlayerColor, UI2DSprite aSpriteToSet, UIButton aButton)
	{
		switch (aPlayerColor)
		{
		case NGameConstants.EPlayerColor.Blue:
			aSpriteToSet.sprite2D = PlayerIconBorderBlue;
			if (aButton != null)
			{
				aButton.normalSprite2D = PlayerIconBorderBlue;
			}
			break;
		case NGameConstants.EPlayerColor.Green:
			aSpriteToSet.sprite2D = PlayerIconBorderGreen;
			if (aButton != null)
			{
				aButton.normalSprite2D = PlayerIconBorderGreen;
			}
			break;
		case NGameConstants.EPlayerColor.Red:
			aSpriteToSet.sprite2D = PlayerIconBorderRed;
			if (aButton != null)
			{
				aButton.normalSprite2D = PlayerIconBorderRed;
			}
			break;
		case NGameConstants.EPlayerColor.Yellow:
			aSpriteToSet.sprite2D = PlayerIconBorderYellow;
			if (aButton != null)
			{
				aButton.normalSprite2D = PlayerIconBorderYellow;
			}
			break;
		}
	}
	
	/// <summary>
	/// The field must be assigned before ResetMode, because ResetMode and ResetLocation both read
	/// mNavigationMode to decide what to show.
	/// </summary>
	public void SetNavigationMode(ENavigationMode aNavigationMode)
	{
		mNavigationMode = aNavigationMode;
		ResetMode();
	}
	
	public ENavigationMode GetNavigationMode()
	{
		return mNavigationMode;
	}
	
	/// <summary>
	/// Turn types other than School and Cafeteria leave the map and tables as they are. For School,
	/// a time of day of 0 picks the normal empty map and any other value picks the evening one.
	/// </summary>
	public void TemporarySetMapToNone()
	{
		switch (GameManager.Instance.GetCurrentTurnType())
		{
		case NGameConstants.ETurnType.School:
			mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == 0 ? MapNone : MapEveningNone;
			CafeteriaTablesContainer.SetActive(false);
			break;
		case NGameConstants.ETurnType.Cafeteria:
			mMapSprite.sprite2D = MapCafeteria_Empty;
			CafeteriaTablesContainer.SetActive(true);
			break;
		}
	}
	
	public void SetMapToCity()
	{
		mMapSprite.sprite2D = MapCity;
		CafeteriaTablesContainer.SetActive(false);
	}
	
	
	/// <summary>
	/// Restores the map background for the current turn type and re-enables interactive elements,
	/// but only when the navigation mode matches that turn. Signs for occupied locations are not
	/// touched here and keep whatever enabled state they already had.
	/// </summary>
	private void ResetLocation()
	{
		switch (GameManager.Instance.GetCurrentTurnType())
		{
		case NGameConstants.ETurnType.School:
			mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == 0 ? MapNone : MapEveningNone;
			CafeteriaTablesContainer.SetActive(false);
			
			if (mNavigationMode == ENavigationMode.School)
			{
				// Clearing the hover and disabled sprites leaves each sign showing only its normal
				// sprite, which is set to the location's None variant right after.
				mBathroomsSign.hoverSprite2D = null;
				mBathroomsSign.disabledSprite2D = null;
				mClassSign.hoverSprite2D = null;
				mClassSign.disabledSprite2D = null;
				mGymSign.hoverSprite2D = null;
				mGymSign.disabledSprite2D = null;
				mAuditoriumSign.hoverSprite2D = null;
				mAuditoriumSign.disabledSprite2D = null;
				mOutdoorsSign.hoverSprite2D = null;
				mOutdoorsSign.disabledSprite2D = null;
				mLibrarySign.hoverSprite2D = null;
				mLibrarySign.disabledSprite2D = null;
				
				mBathroomsSign.normalSprite2D = BathroomsNone;
				mClassSign.normalSprite2D = ClassNone;
				mGymSign.normalSprite2D = GymNone;
				mAuditoriumSign.normalSprite2D = AuditoriumNone;
				mOutdoorsSign.normalSprite2D = OutdoorsNone;
				mLibrarySign.normalSprite2D = LibraryNone;
				
				if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
				{
					mBathroomsSign.isEnabled = true;
					mBathroomsTrigger.enabled = true;
				}
				
				if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
				{
					mClassSign.isEnabled = true;
					mClassTrigger.enabled = true;
				}
				
				if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
				{
					mGymSign.isEnabled = true;
					mGymTrigger.enabled = true;
				}
				
				if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
				{
					mAuditoriumSign.isEnabled = true;
					mAuditoriumTrigger.enabled = true;
				}
				
				if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
				{
					mOutdoorsSign.isEnabled = true;
					mOutdoorsTrigger.enabled = true;
				}
				
				if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
				{
					mLibrarySign.isEnabled = true;
					mLibraryTrigger.enabled = true;
				}
			}
			break;
		case NGameConstants.ETurnType.Cafeteria:
			mMapSprite.sprite2D = MapCafeteria_Empty;
			CafeteriaTablesContainer.SetActive(true);
			
			if (mNavigationMode == ENavigationMode.Cafeteria)
			{
				mTable1Button.isEnabled = true;
				mTable2Button.isEnabled = true;
				mTable3Button.isEnabled = true;
				mTable4Button.isEnabled = true;
				mTable5Button.isEnabled = true;
				
				// The narrator table and the backdoor button become usable only while the
				// cafeteria backdoor background is active in the hierarchy.
				if (GameManager.Instance.BG_CafeteriaBackdoor.activeInHierarchy)
				{
					mTableNarratorButton.isEnabled = true;
				}
				if (GameManager.Instance.BG_CafeteriaBackdoor.activeInHierarchy)
				{
					mBackdoorButton.isEnabled = true;
				}
			}
			break;
		}
		
		// Hover and selection are cleared last, so no sign or table keeps focus from before the
		// reset.
		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;
	}
	
	/// <summary>
	/// Places all four player tokens on the single starting transform for the current turn type.
	/// Other turn types move nobody.
	/// </summary>
	private void SetPlayersLocationStart()
	{
		switch (GameManager.Instance.GetCurrentTurnType())
		{
		case NGameConstants.ETurnType.School:
			SetPlayersInLocations(mStartingPosition.position, mStartingPosition.position, mStartingPosition.position, mStartingPosition.position);
			break;
		case NGameConstants.ETurnType.Cafeteria:
			SetPlayersInLocations(mStartingPosition_Cafe.position, mStartingPosition_Cafe.position, mStartingPosition_Cafe.position, mStartingPosition_Cafe.position);
			break;
		}
	}
}
