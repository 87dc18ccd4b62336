using System.Collections.Generic;
#if UNITY_STANDALONE_WIN
using System.Windows.Forms;
#endif
using UnityEngine;

using NGameConstants;

public partial class MapNavigation : MonoBehaviour {

  public void ConfirmChallengePlayer4() {
    if( GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer ) {
      return;
    }
    if( GeneralManager.Instance.LocalOnlinePlayer != null ) {
      GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer( 3 );
    }
    else {
      SetChallengePlayer4();
      mChallengePlayerOrder.Add( GameManager.Instance.ActivePlayers[ 3 ] );
      ChallengePlayer4NumeralTag.GetComponent<TweenScale>().enabled = false;
      ChallengePlayer4NumeralTag.transform.localScale = Vector3.one;
      ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled = false;
      mChallengeNumeralCounter++;
      if( mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count ) {
        ChallengeRandomButton.isEnabled = false;
        GameManager.Instance.StartNewGlobalTurnCallback( mChallengePlayerOrder );
      }
      else if( mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1 ) {
        if( ChallengePlayer1Sprite.gameObject.activeInHierarchy && ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled ) {
          StartCoroutine( CoAutoConfirmChallengePlayer1() );
        }
        else if( ChallengePlayer2Sprite.gameObject.activeInHierarchy && ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled ) {
          StartCoroutine( CoAutoConfirmChallengePlayer2() );
        }
        else if( ChallengePlayer3Sprite.gameObject.activeInHierarchy && ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled ) {
          StartCoroutine( CoAutoConfirmChallengePlayer3() );
        }
        else if( ChallengePlayer4Sprite.gameObject.activeInHierarchy && ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled ) {
          StartCoroutine( CoAutoConfirmChallengePlayer4() );
        }
      }
      if( ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer1Sprite.gameObject;
        SetChallengePlayer1();
      }
      else if( ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer2Sprite.gameObject;
        SetChallengePlayer2();
      }
      else if( ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
        SetChallengePlayer3();
      }
    }
  }

  private System.Collections.IEnumerator CoAutoConfirmChallengePlayer1() {
    yield return new WaitForSeconds( 0.2f );
    if( ChallengePlayer1Sprite.gameObject.activeInHierarchy && ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled ) {
      SetChallengePlayer1();
      ConfirmChallengePlayer1();
    }
  }

  private System.Collections.IEnumerator CoAutoConfirmChallengePlayer2() {
    yield return new WaitForSeconds( 0.2f );
    if( ChallengePlayer2Sprite.gameObject.activeInHierarchy && ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled ) {
      SetChallengePlayer2();
      ConfirmChallengePlayer2();
    }
  }

  private System.Collections.IEnumerator CoAutoConfirmChallengePlayer3() {
    yield return new WaitForSeconds( 0.2f );
    if( ChallengePlayer3Sprite.gameObject.activeInHierarchy && ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled ) {
      SetChallengePlayer3();
      ConfirmChallengePlayer3();
    }
  }

  private System.Collections.IEnumerator CoAutoConfirmChallengePlayer4() {
    yield return new WaitForSeconds( 0.2f );
    if( ChallengePlayer4Sprite.gameObject.activeInHierarchy && ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled ) {
      SetChallengePlayer4();
      ConfirmChallengePlayer4();
    }
  }

  public void L_ConfirmChallengePlayer( int aPlayerIndex ) {
    mChallengePlayerOrder.Add( GameManager.Instance.ActivePlayers[ aPlayerIndex ] );
    switch( aPlayerIndex ) {
      case 0:
        SetChallengePlayer1();
        ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer1NumeralTag.transform.localScale = Vector3.one;
        ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled = false;
        break;
      case 1:
        SetChallengePlayer2();
        ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer2NumeralTag.transform.localScale = Vector3.one;
        ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled = false;
        break;
      case 2:
        SetChallengePlayer3();
        ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer3NumeralTag.transform.localScale = Vector3.one;
        ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled = false;
        break;
      case 3:
        SetChallengePlayer4();
        ChallengePlayer4NumeralTag.GetComponent<TweenScale>().enabled = false;
        ChallengePlayer4NumeralTag.transform.localScale = Vector3.one;
        ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled = false;
        break;
    }
    mChallengeNumeralCounter++;
    if( mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count ) {
      ChallengeRandomButton.isEnabled = false;
      if( GeneralManager.Instance.IsInOnlineMode ) {
        if( GeneralManager.Instance.IsOnlineServer ) {
          var lPlayersToChallengeCount = mChallengePlayerOrder.Count;
          var lPlayerToChallenge_1 = mChallengePlayerOrder[ 0 ];
          var lPlayerToChallenge_2 = ( mChallengePlayerOrder.Count > 1 ? mChallengePlayerOrder[ 1 ] : EPlayerColor.Blue );
          var lPlayerToChallenge_3 = ( mChallengePlayerOrder.Count > 2 ? mChallengePlayerOrder[ 2 ] : EPlayerColor.Blue );
          var lPlayerToChallenge_4 = ( mChallengePlayerOrder.Count > 3 ? mChallengePlayerOrder[ 3 ] : EPlayerColor.Blue );
          GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmFinishPlayerOrderChallenge( lPlayersToChallengeCount,
                                                                                         (int)lPlayerToChallenge_1,
                                                                                         (int)lPlayerToChallenge_2,
                                                                                         (int)lPlayerToChallenge_3,
                                                                                         (int)lPlayerToChallenge_4
                                                                                       );
        }
      }
      else {
        L_ConfirmFinishPlayerOrderChallenge();
      }
    }
    else {
      if( ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer1Sprite.gameObject;
        SetChallengePlayer1();
      }
      else if( ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer2Sprite.gameObject;
        SetChallengePlayer2();
      }
      else if( ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
        SetChallengePlayer3();
      }
      else if( ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled ) {
        UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
        UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
        SetChallengePlayer4();
      }
    }
  }

  private void SetNumeralTagSprite( UI2DSprite aSpriteToSet ) {
    switch( mChallengeNumeralCounter ) {
      case 0:
        aSpriteToSet.sprite2D = ChallengeNumeralFirst;
        break;
      case 1:
        aSpriteToSet.sprite2D = ChallengeNumeralSecond;
        break;
      case 2:
        aSpriteToSet.sprite2D = ChallengeNumeralThird;
        break;
      case 3:
        aSpriteToSet.sprite2D = ChallengeNumeralFourth;
        break;
    }
  }

  public void L_ConfirmFinishPlayerOrderChallenge() {
    mOnlineSetChallengeOrderFlag = false;
    GameManager.Instance.StartNewGlobalTurnCallback( mChallengePlayerOrder );
  }

  private void ResetCurrentLocationButton() {
    switch( GameManager.Instance.GetPlayerCurrentLocation( GameManager.Instance.CurrentPlayerColor ) ) {
      case ESchoolLocation.Bathrooms:
        mBathroomsSign.disabledSprite2D = BathroomsNone;
        mBathroomsSign.isEnabled = true;
        mBathroomsTrigger.enabled = true;
        break;
      case ESchoolLocation.Class:
        mClassSign.disabledSprite2D = ClassNone;
        mClassSign.isEnabled = true;
        mClassTrigger.enabled = true;
        break;
      case ESchoolLocation.Gym:
        mGymSign.disabledSprite2D = GymNone;
        mGymSign.isEnabled = true;
        mGymTrigger.enabled = true;
        break;
      case ESchoolLocation.Auditorium:
        mAuditoriumSign.disabledSprite2D = AuditoriumNone;
        mAuditoriumSign.isEnabled = true;
        mAuditoriumTrigger.enabled = true;
        break;
      case ESchoolLocation.Outdoors:
        mOutdoorsSign.disabledSprite2D = OutdoorsNone;
        mOutdoorsSign.isEnabled = true;
        mOutdoorsTrigger.enabled = true;
        break;
      case ESchoolLocation.Library:
        mLibrarySign.disabledSprite2D = LibraryNone;
        mLibrarySign.isEnabled = true;
        mLibraryTrigger.enabled = true;
        break;
    }
  }

  public void DisableAllLocationButtons() {
    mBathroomsSign.isEnabled = false;
    mClassSign.isEnabled = false;
    mGymSign.isEnabled = false;
    mAuditoriumSign.isEnabled = false;
    mOutdoorsSign.isEnabled = false;
    mLibrarySign.isEnabled = false;
    mBathroomsTrigger.enabled = false;
    mClassTrigger.enabled = false;
    mGymTrigger.enabled = false;
    mAuditoriumTrigger.enabled = false;
    mOutdoorsTrigger.enabled = false;
    mLibraryTrigger.enabled = false;
    mTable1Button.isEnabled = false;
    mTable2Button.isEnabled = false;
    mTable3Button.isEnabled = false;
    mTable4Button.isEnabled = false;
    mTable5Button.isEnabled = false;
    mTableNarratorButton.isEnabled = false;
    mBackdoorButton.isEnabled = false;
  }

  public void EnableOrDisableAllShopButtons( bool aEnableOrDisable ) {
    if( mNavigationMode != ENavigationMode.Shop ) {
      return;
    }
    if( !aEnableOrDisable ) {
      for( int i = 0; i < ItemsButtons.Length; i++ ) {
        ItemsButtons[ i ].isEnabled = false;
      }
    }
    else {
      ShopManager.Instance.EnableActiveItemsButtons();
    }
    ShopExitButton.isEnabled = aEnableOrDisable;
  }

  public bool IsAnyLocationButtonEnabled() {
    return
      ( mBathroomsSign.isEnabled && mBathroomsSignCollider.enabled ) ||
      ( mClassSign.isEnabled && mClassSignCollider.enabled ) ||
      ( mGymSign.isEnabled && mGymSignCollider.enabled ) ||
      ( mAuditoriumSign.isEnabled && mAuditoriumSignCollider.enabled ) ||
      ( mOutdoorsSign.isEnabled && mOutdoorsSignCollider.enabled ) ||
      ( mLibrarySign.isEnabled && mLibrarySignCollider.enabled );
  }

  public bool IsAnyCafeteriaLocationButtonEnabled() {
    return
      ( mTable1Button.isEnabled && mTable1ButtonCollider.enabled ) ||
      ( mTable2Button.isEnabled && mTable2ButtonCollider.enabled ) ||
      ( mTable3Button.isEnabled && mTable3ButtonCollider.enabled ) ||
      ( mTable4Button.isEnabled && mTable4ButtonCollider.enabled ) ||
      ( mTable5Button.isEnabled && mTable5ButtonCollider.enabled );
  }

  private System.Collections.IEnumerator CoWaitForShopItemsAvailable() {
    while( !ShopManager.Instance.AreShopItemsSet() ) {
      yield return null;
    }
    ShopManager.Instance.ResetShopItemsSetFlag();
    ShopContainer.SetActive( true );
    GameConstants.AssureAnchorPositionY( ShopShopkeeperReference );
    ShopManager.Instance.SetSelectedItemNone();
    SetShopWaitingForAction( true, false );
    ShopManager.Instance.SetShopkeeperDialogue(
        ShopManager.Instance.GetGreetingDialogue(),
        "hello",
        EShopDialogueType.Greeting, true );
    SetCurrentPlayerShopCash();
    switch( GameManager.Instance.CurrentPlayerColor ) {
      case EPlayerColor.Blue:
        ShopCashBoxUiSprite.sprite2D = ShopCashBoxBlue;
        ShopExitButtonUiSprite.sprite2D = ShopExitBlue;
        break;
      case EPlayerColor.Green:
        ShopCashBoxUiSprite.sprite2D = ShopCashBoxGreen;
        ShopExitButtonUiSprite.sprite2D = ShopExitGreen;
        break;
      case EPlayerColor.Red:
        ShopCashBoxUiSprite.sprite2D = ShopCashBoxRed;
        ShopExitButtonUiSprite.sprite2D = ShopExitRed;
        break;
      case EPlayerColor.Yellow:
        ShopCashBoxUiSprite.sprite2D = ShopCashBoxYellow;
        ShopExitButtonUiSprite.sprite2D = ShopExitYellow;
        break;
    }
    ShopShopkeeperAdjuster.SetReferenceWidget( ShopShopkeeperReference, true, false );
    ShopItemInfoAdjuster.SetReferenceWidget( ShopItemInfoReference, true, false );
    ShopShopkeeperTween.from = ShopShopkeeperReference.transform.localPosition - Vector3.up * ShopShopkeeperReference.height * 1.1f;
    ShopShopkeeperTween.to = ShopShopkeeperReference.transform.localPosition;
    ShopItemInfoTween.from = ShopItemInfoReference.transform.localPosition - Vector3.up * ShopItemInfoReference.height * 1.1f;
    ShopItemInfoTween.to = ShopItemInfoReference.transform.localPosition;
    ShopShopkeeperTween.ResetAndPlayForward();
    ShopItemInfoTween.ResetAndPlayForward();
    UICamera.defaultNavigationObject = ShopManager.Instance.GetFirstItemButtonGO();
    AudioController.Play( "Game_EnterShop" );
    yield return new WaitForSeconds( 0.651f );

    float lDice = Random.value;
    if( lDice < 0.25f ) {
      AudioController.Play( "SK_stranger" );
    }
    else if( lDice < 0.5f ) {
      AudioController.Play( "SK_gimmemoney" );
    }
    else if( lDice < 0.75f ) {
      AudioController.Play( "SK_showmoney" );
    }
    else {
      AudioController.Play( "SK_wassup" );
    }
    mShopReadyFlag = true;
    ShopShopkeeperAdjuster.SetReferenceWidget( ShopShopkeeperReference, false, false );
    ShopItemInfoAdjuster.SetReferenceWidget( ShopItemInfoReference, false, false );

    if( GeneralManager.Instance.IsInOnlineMode ) {
      GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
    }
  }

  public void SetCurrentPlayerShopCash() {
    ShopCashLabel.text = GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) +
                         "$" + StatsManager.Instance.GetStatInt( GameManager.Instance.CurrentPlayerColor, EStat.Money ) +
                         "[-]";
  }

  public void SetShopWaitingForAction( bool aSetWaiting, bool aFinalShopAction ) {
    if( mShopOpeningPresent && !mShopPresentOpened ) {
      mShopWaitingForAction = false;
      StartCoroutine( CoShopOpenChristmasPresent() );
    }
    else {
      if( !aSetWaiting && mShopFinalAction ) {
        StartCoroutine( CoExitShop() );
        mShopOpeningPresent = false;
        mShopPresentOpened = false;
      }
      else {
        EnableOrDisableAllShopButtons( !aSetWaiting );
        mShopWaitingForAction = aSetWaiting;
        ShopItemsContainer.SetActive( !aSetWaiting );
        ShopExitButtonUiSprite.gameObject.SetActive( !aSetWaiting );
        ShopCashBoxUiSprite.gameObject.SetActive( !aSetWaiting );
        if( !aSetWaiting ) {
          ShopManager.Instance.ItemInfoDescriptionLabel.text = string.Empty;
          var lFirstItemButton = ShopManager.Instance.GetFirstItemButtonGO();
          UICamera.hoveredObject = lFirstItemButton;
          UICamera.hoveredObject = null;
          UICamera.SetHoveredObjectToNull();
          UICamera.defaultNavigationObject = lFirstItemButton;
        }
        if( aFinalShopAction && ShopManager.Instance.HasAnItemSelected() ) {
          ShopLargeItem.SetActive( true );
          ShopLargeItemAdjuster.SetReferenceWidget( null, true, false );
          ShopLargeItemTweenP.from = ShopLargeItemTweenP.transform.localPosition;
          ShopLargeItemTweenP.to = ShopLargeItemBuyReference.transform.localPosition;
          ShopLargeItemTweenP.ResetAndPlayForward();
          ShopLargeItemTweenH.from = ShopLargeItemShopReference.height;
          ShopLargeItemTweenH.to = ShopLargeItemBuyReference.height;
          ShopLargeItemTweenH.ResetAndPlayForward();
        }
        else {
          ShopLargeItem.SetActive( aSetWaiting == aFinalShopAction );
          ShopLargeItemTweenP.enabled = false;
          ShopLargeItemTweenH.enabled = false;
          ShopLargeItemAdjuster.SetReferenceWidget( ShopLargeItemShopReference, false, false );
        }
        mShopFinalAction = aFinalShopAction;
      }
    }
  }

  public void SetShopWaitingForPresent() {
    mShopFinalAction = false;
    mShopOpeningPresent = true;
    if( !mPlayersThatOpenedPresent.Contains( GameManager.Instance.CurrentPlayerColor ) ) {
      mPlayersThatOpenedPresent.Add( GameManager.Instance.CurrentPlayerColor );
    }
    StartCoroutine( CoVibratePresentSprite() );
  }

  public bool DidPlayerOpenedPresent( EPlayerColor aPlayer ) {
    return mPlayersThatOpenedPresent.Contains( aPlayer );
  }

  private System.Collections.IEnumerator CoVibratePresentSprite() {
    yield return new WaitUntil( () => !ShopLargeItemTweenP.enabled && !ShopLargeItemTweenH.enabled );
    if( mAnimatedPresentSprite != null ) {
      DestroyImmediate( mAnimatedPresentSprite );
      mAnimatedPresentSprite = null;
    }
    var lLargeSprite = ShopLargeItem.transform.Find( "LargeItemSprite" ).gameObject;
    mAnimatedPresentSprite = Instantiate( Resources.Load( "Prefabs/Present_LargeItemSprite" ) ) as GameObject;
    mAnimatedPresentSprite.transform.parent = lLargeSprite.transform.parent;
    mAnimatedPresentSprite.transform.localScale = lLargeSprite.transform.localScale;
    mAnimatedPresentSprite.transform.position = lLargeSprite.transform.position;
    var lPresentSprite = mAnimatedPresentSprite.GetComponent<UI2DSprite>();
    var lItemSprite = lLargeSprite.GetComponent<UI2DSprite>();
    lPresentSprite.width = lItemSprite.width;
    lPresentSprite.height = lItemSprite.height;

    var lPresentTweenP = mAnimatedPresentSprite.GetComponent<TweenPosition>();
    lPresentTweenP.from = mAnimatedPresentSprite.transform.localPosition;
    lPresentTweenP.to = new Vector3( mAnimatedPresentSprite.transform.localPosition.x,
                                     mAnimatedPresentSprite.transform.localPosition.y + lPresentSprite.height * 0.2f,
                                     0.0f );
    lPresentTweenP.enabled = true;
    mAnimatedPresentSprite.GetComponent<TweenRotation>().enabled = true;
    yield return null;
    lLargeSprite.SetActive( false );
  }

  private System.Collections.IEnumerator CoExitShop() {
    GeneralManager.Instance.PlayLastRandomInGameMusicSongChosen();
    if( GeneralManager.Instance.UseBlurMode ) {
      BlurBackground.Instance.DeactivateBlurTexture();
    }
    mShopReadyFlag = false;
    ShopShopkeeperAdjuster.SetReferenceWidget( ShopShopkeeperReference, true, false );
    ShopItemInfoAdjuster.SetReferenceWidget( ShopItemInfoReference, true, false );
    ShopShopkeeperTween.from = ShopShopkeeperTween.transform.localPosition;
    ShopShopkeeperTween.to = ShopShopkeeperReference.transform.localPosition - ( Vector3.up * ShopShopkeeperReference.height * 1.1f );
    ShopItemInfoTween.from = ShopItemInfoTween.transform.localPosition;
    ShopItemInfoTween.to = ShopItemInfoReference.transform.localPosition - ( Vector3.up * ShopItemInfoReference.height * 1.1f );
    ShopShopkeeperTween.ResetAndPlayForward();
    ShopItemInfoTween.ResetAndPlayForward();

    ShopLargeItemAdjuster.SetReferenceWidget( null, true, false );
    ShopLargeItemTweenP.from = ShopLargeItemTweenP.transform.localPosition;
    ShopLargeItemTweenP.to = ShopLargeItemTweenP.transform.localPosition + Vector3.up * ShopLargeItemBuyReference.height * 2;
    ShopLargeItemTweenP.ResetAndPlayForward();

    AudioController.Play( "Game_ExitShop" );
    yield return new WaitForSeconds( ShopItemInfoTween.delay + ShopItemInfoTween.duration + 0.1f );

    if( !GameManager.Instance.IsCurrentPlayerLast() ) {
      if( GameManager.Instance.GetCurrentTurnType() == ETurnType.School ) {
        SetNavigationMode( ENavigationMode.School );
      }
      else if( GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria ) {
        SetNavigationMode( ENavigationMode.Cafeteria );
      }
    }
    EventManager.Instance.ManageEndTurnWithoutEvent();
    GameManager.Instance.AdvanceTurn( false );
  }

  public void SafeCheckAndCloseShop() {
    if( mNavigationMode == ENavigationMode.Shop || ShopContainer.activeInHierarchy ) {
      if( GameManager.Instance.GetCurrentTurnType() == ETurnType.School ) {
        SetNavigationMode( ENavigationMode.School );
      }
      else if( GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria ) {
        SetNavigationMode( ENavigationMode.Cafeteria );
      }
    }
  }

  private System.Collections.IEnumerator CoShopOpenChristmasPresent() {
    if( mShopPresentOpened ) {
      mShopWaitingForAction = true;
      mShopFinalAction = true;
      yield break;
    }

    if( GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer ) {
      GeneralManager.Instance.LocalOnlinePlayer.N_SetPresentShopItemToGet( Network.player.guid,
                                                                           GeneralManager.Instance.IsPresentBonestormUnlocked,
                                                                           GeneralManager.Instance.IsPresentValerieUnlocked
                                                                         );
    }

    //wait until animated present sprite exists
    while( mAnimatedPresentSprite == null ) {
      yield return null;
    }

    var lPresentTweenP = mAnimatedPresentSprite.GetComponent<TweenPosition>();
    while( lPresentTweenP.tweenFactor < 0.575f ) {
      yield return null;
    }

    if( GeneralManager.Instance.IsInOnlineMode ) {
      while( mOnlineSetPresentShopItemToGet == string.Empty ) {
        yield return null;
      }
    }

    lPresentTweenP.enabled = false;
    mAnimatedPresentSprite.GetComponent<TweenRotation>().enabled = false;

    var lItemSprite = mAnimatedPresentSprite.GetComponent<UI2DSprite>();
    lItemSprite.enabled = false;

    var lPresentAnimator = mAnimatedPresentSprite.transform.Find( "PresentAnimation" ).GetComponent<CustomUI2DSpriteAnimator>();
    var lAnimationSprite = lPresentAnimator.GetComponent<UI2DSprite>();
    lAnimationSprite.enabled = true;
    lAnimationSprite.width = lItemSprite.width;
    lAnimationSprite.height = lItemSprite.height;
    lAnimationSprite.transform.localPosition = Vector3.zero;

    lPresentAnimator.enabled = true;
    lPresentAnimator.Play( "PresentOpenStart", false );
    while( lPresentAnimator.IsPlaying ) {
      yield return null;
    }

    lAnimationSprite.width = lItemSprite.width * 2;
    lAnimationSprite.height = lItemSprite.height * 2;
    lAnimationSprite.transform.localPosition = Vector3.zero;
    lPresentAnimator.Play( "PresentOpenSmoke", false );

    yield return null;
    ShopLargeItem.transform.Find( "LargeItemSprite" ).gameObject.SetActive( true );

    string lPresentItem = string.Empty;
    if( GeneralManager.Instance.IsInOnlineMode ) {
      lPresentItem = mOnlineSetPresentShopItemToGet;
      mOnlineSetPresentShopItemToGet = string.Empty;
    }
    else {
      lPresentItem = CalculatePresentItemToGet( GeneralManager.Instance.IsPresentBonestormUnlocked, GeneralManager.Instance.IsPresentValerieUnlocked );
    }
    if( lPresentItem == string.Empty ) {
      if( mAnimatedPresentSprite != null ) {
        DestroyImmediate( mAnimatedPresentSprite );
        mAnimatedPresentSprite = null;
      }
      mShopPresentOpened = true;
      mShopWaitingForAction = true;
      mShopFinalAction = true;
      yield break;
    }

    ShopManager.Instance.ForceSetBigSpriteItem( lPresentItem );
    while( lPresentAnimator.IsPlaying ) {
      yield return null;
    }

    if( mAnimatedPresentSprite != null ) {
      DestroyImmediate( mAnimatedPresentSprite );
      mAnimatedPresentSprite = null;
    }

    if( mShopPresentOpened ) {
      mShopWaitingForAction = true;
      mShopFinalAction = true;
      yield break;
    }
    ShopManager.Instance.ForceSetItemDialogue( lPresentItem );
    ShopManager.Instance.ForcePlayerGotItem( lPresentItem );
    mPresentItemsGotThisRun.Add( lPresentItem );

    mShopPresentOpened = true;
    mShopWaitingForAction = true;
    mShopFinalAction = true;

    GeneralManager.Instance.CheckSpecialUnlockable_PresentValerie();
  }
}
