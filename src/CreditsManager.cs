/*
 * Runs the credits sequence. Start hides the cursor, loads localized credit textures in the
 * "Credits" scene when the language is not English, and starts CoPlayEpilogue, which plays the
 * intro, pauses the animator and starts EventManager's epilogue event.
 * FinishEpilogueEventAndPlayVideo continues the sequence through CoDelayCanSkip, which times the
 * song, the animator resuming, the skip window and the thanks-for-playing screen before loading
 * the "Logo" scene. Update lets the pause key end the credits early once mCanSkipFlag is set, and
 * both Update and LateUpdate poll the detail transforms stored by CoPrankMasterzDesaturate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class CreditsManager : MonoBehaviour {

  public static CreditsManager Instance;

  public string CreditsSongName = "CREDITS_Audio";
  /// <summary>
  /// Has no initializer, so it starts at 0; against the vanilla song time of 1.05 this selects the
  /// zoom-first branch of CoDelayCanSkip.
  /// </summary>
  public static float TimeForZoom_Vanilla;
  public static float TimeBeforePause = 3f;

  public static float TimeForSong_Vanilla = 1.05f;
  public static float TimeForSkip_Vanilla = 1.5f;
  public static float TimeForThanksForPlaying_Vanilla = 94f;

  public static float TimeForSong_DlcST = 0.3f;
  public static float TimeForZoom_DlcST = 0.8f;
  public static float TimeForSkip_DlcST = 1.5f;
  public static float TimeForThanksForPlaying_DlcST = 123f;

  public UILabel EventTextLabel;

  /// <summary>
  /// Set only in CoDelayCanSkip after the skip delay; until then Update ignores the pause key.
  /// </summary>
  bool mCanSkipFlag;

  public GameObject ThanksForPlayingContainer;
  public GameObject LogoSmallSprite;
  public GameObject LogoBigSprite;
  public UI2DSprite ThanksForPlayingSprite;
  public Animator myAnimator;


  /// <summary>
  /// Assigned in CoPrankMasterzDesaturate and cleared by CheckDetailPrankMasterz once Detail
  /// becomes inactive in the hierarchy.
  /// </summary>
  Transform mDetailToCheck_pm;
  Transform mDetail2ToCheck_pm;


  #region INIT

  void Awake() {
    Instance = this;
  }

  // Use this for initialization
  void Start() {

    GeneralManager.Instance.SetCursorVisible(false);
    GeneralManager.Instance.ClearOnlineInfo();

    ThanksForPlayingContainer.SetActive(false);

    // TRY LOAD SPRITES FROM LOCALIZATION BUNDLE
    if (SceneManager.GetActiveScene().name == "Credits") {
      if (GeneralManager.Instance.GameLanguage != NGameConstants.ELanguage.English) {
        if (!LocalizationBundleLoader.LoadLocalizationBundle_Credits()) {
          GeneralManager.Instance.LogToFileOrConsole("ERROR LOADING LOCALIZATION TEXTURES!", true, false);
        }
      }
    }

    StartCoroutine(CoPlayEpilogue());

  }

  private IEnumerator CoPlayEpilogue() {

    // FADE IN
    FaderManager.Instance.FadeIn(0.5f, false, true);

    // SCARYMOVIE
    if (SceneManager.GetActiveScene().name == "Credits_PrankMasterz" ||
        SceneManager.GetActiveScene().name == "Credits_EelFail") {

      // Both scary-movie endings unlock their achievement and play ambient wind instead of the
      // HumanJungle music.
      if (SceneManager.GetActiveScene().name == "Credits_PrankMasterz") {
        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.PRANK_MASTERZ);
      } else if (SceneManager.GetActiveScene().name == "Credits_EelFail") {
        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.THE_FUNERAL);
      }

      AudioController.Play("Ambient_SpookyWind");

    } else {
      // NOT SCARYMOVIE
      GeneralManager.Instance.PlayMusicSong("HumanJungle");
    }

    // START CREDITS ANIMATION
    myAnimator.speed = 1.0f;
    // The animator runs at normal speed for TimeBeforePause (3 s), then stays frozen at speed 0
    // until CoDelayCanSkip sets it back to 1.
    myAnimator.SetBool("Start", true);

    // COLD OPEN: wait for Lightning
    yield return new WaitForSeconds(TimeBeforePause);

    // PAUSE CREDITS
    myAnimator.speed = 0.0f;

    // SETCURSORVISIBLE
    GeneralManager.Instance.SetCursorVisible(true); 

    // GO TO NARRATION MOMENT
    EventManager.Instance.StartEpilogueEvent();

  }


  #endregion

  #region RUNNING CODE

  public void FinishEpilogueEventAndPlayVideo() {

    // STOP ALL SONGS
    if (CreditsSongName != string.Empty) {
      AudioController.StopAll(0.5f);
    }

    GeneralManager.Instance.SetCursorVisible(false);

    StartCoroutine(CoDelayCanSkip());

  }

  private IEnumerator CoDelayCanSkip() {

    float lTimeForSong = TimeForSong_Vanilla;
    if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST) {
      lTimeForSong = TimeForSong_DlcST;
    }

    float lTimeForZoom = TimeForZoom_Vanilla;
    if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST) {
      lTimeForZoom = TimeForZoom_DlcST;
    }

    float lTimeForSkip = TimeForSkip_Vanilla;
    if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST) {
      lTimeForSkip = TimeForSkip_DlcST;
    }

    float lTimeForThanksForPlaying = TimeForThanksForPlaying_Vanilla;
    if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST) {
      lTimeForThanksForPlaying = TimeForThanksForPlaying_DlcST;
    }

    // Whichever of song and zoom is due first runs first. Vanilla: 1.05 > 0, so the animator
    // resumes at once and the song starts 1.05 s in. DlcST: 0.3 < 0.8, so the song starts at 0.3 s
    // and the animator resumes at 0.8 s.
    if (lTimeForSong > lTimeForZoom) {

      yield return new WaitForSeconds(lTimeForZoom);
      myAnimator.speed = 1.0f;
      // CLEAR DEVELOPER DESCRIPTION BACKGROUND
      if (SceneManager.GetActiveScene().name == "Credits_PrankMasterz") {
        StartCoroutine(CoPrankMasterzDesaturate());
      }

      yield return new WaitForSeconds(lTimeForSong - lTimeForZoom);
      if (CreditsSongName != string.Empty) {
        AudioController.Play(CreditsSongName);
      }
      
    } else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST) {

      yield return new WaitForSeconds(lTimeForSong);
      if (CreditsSongName != string.Empty) {
        AudioController.Play(CreditsSongName);
      }
      yield return new WaitForSeconds(lTimeForZoom - lTimeForSong);
      myAnimator.speed = 1.0f;
      // CLEAR DEVELOPER DESCRIPTION BACKGROUND
      if (SceneManager.GetActiveScene().name == "Credits_PrankMasterz") {
        StartCoroutine(CoPrankMasterzDesaturate());
      }

    }


    // Vanilla waits 1.5 - 1.05 - 0 = 0.45 s, so skipping unlocks 1.5 s after the call; DlcST waits
    // 1.5 - 0.3 - 0.8 = 0.4 s, unlocking at 1.2 s.
    yield return new WaitForSeconds(lTimeForSkip - lTimeForSong - lTimeForZoom);
    // The next wait subtracts TimeForSkip_Vanilla, song and zoom from the thanks time: vanilla 94
    // - 1.5 - 1.05 = 91.45 s, DlcST 123 - 1.5 - 0.3 - 0.8 = 120.4 s.
    mCanSkipFlag = true;

    // WAIT FOR CREDITS ANIMATION END

    yield return new WaitForSeconds(lTimeForThanksForPlaying - TimeForSkip_Vanilla - lTimeForSong - lTimeForZoom);

    // FADE OUT
    FaderManager.Instance.FadeOut(1f, false);

    yield return new WaitForSeconds(1f);

    FaderManager.Instance.FadeIn(0.75f, false, true);

    yield return null;

    ThanksForPlayingContainer.SetActive(true);

    // A name stored under ThanksForPlayingImage is loaded from
    // Resources/Illustrations/ThanksForPlaying; if it loads, it shows beside the small logo,
    // otherwise (or with no key) only the big logo shows.
    string lThanksForPlayingImage = PlayerPrefs.GetString("ThanksForPlayingImage", string.Empty);
    if (lThanksForPlayingImage != string.Empty) {
      ThanksForPlayingSprite.sprite2D = Resources.Load("Illustrations/ThanksForPlaying/" + lThanksForPlayingImage, typeof(Sprite)) as Sprite;
      if (ThanksForPlayingSprite.sprite2D != null) {
        LogoBigSprite.SetActive(false);
        LogoSmallSprite.SetActive(true);
        ThanksForPlayingSprite.gameObject.SetActive(true);
      } else {
        LogoBigSprite.SetActive(true);
        LogoSmallSprite.SetActive(false);
        ThanksForPlayingSprite.gameObject.SetActive(false);
      }
    } else {
      LogoBigSprite.SetActive(true);
      LogoSmallSprite.SetActive(false);
      ThanksForPlayingSprite.gameObject.SetActive(false);
    }

    // Removing the key after use means the chosen image appears for this run of the credits only.
    PlayerPrefs.DeleteKey("ThanksForPlayingImage");

    yield return new WaitForSeconds(5f);

    // FADE OUT
    FaderManager.Instance.FadeOut(1f, false);

    yield return new WaitForSeconds(1.5f);

    FinishCredits();

  }

  #region UPDATE

  // Update is called once per frame
  void Update() {

    CheckDetailPrankMasterz();

    if (mCanSkipFlag) {
      if (InputManager.Instance.IsPauseKeyDown(false)) {
        FinishCredits();
      }
    }

  }


  void LateUpdate() {

    CheckDetailPrankMasterz();

  }

  #endregion

  private void FinishCredits() {

    GeneralManager.Instance.SetCursorVisible(true);

    GeneralManager.Instance.LoadSceneWithLoading("Logo"); 
  }
  #endregion

  //-------------------------------------------------------
  // CLEAR DEVELOPER DESCRIPTION BACKGROUND
  private IEnumerator CoPrankMasterzDesaturate() {

    // Both fields are assigned before the null checks, so with Detail missing mDetail2ToCheck_pm
    // stays set, but CheckDetailPrankMasterz ignores it because it needs both.
    mDetailToCheck_pm = myAnimator.transform.Find("Detail");
    mDetail2ToCheck_pm = myAnimator.transform.Find("Detail_2");

    if (mDetail2ToCheck_pm == null) {
      yield break;
    }
    if (mDetailToCheck_pm == null) {
      mDetail2ToCheck_pm.gameObject.SetActive(false);
      yield break;
    }

    UI2DSprite lDetailSprite = mDetailToCheck_pm.GetComponent<UI2DSprite>();
    lDetailSprite.alpha = 1f;

    float lAlpha = lDetailSprite.alpha;
    yield return null;
    // Alpha drops one unit per second from 1 to the 0.42 floor, about 0.58 s, then is set to
    // exactly 0.42 to remove the last frame's overshoot.
    while (lAlpha > 0.42f) {

      lAlpha -= Time.deltaTime * 1f;
      lDetailSprite.alpha = lAlpha;

      yield return null;

    }
    lDetailSprite.alpha = 0.42f;

  }

  private void CheckDetailPrankMasterz() {
    // CHECK ANIMATION STATUS
    if (mDetailToCheck_pm != null && mDetail2ToCheck_pm != null && !mDetailToCheck_pm.gameObject.activeInHierarchy) {
      mDetail2ToCheck_pm.gameObject.SetActive(false);
      mDetailToCheck_pm = null;
      mDetail2ToCheck_pm = null;
    }
  }

  void OnDestroy() {
    Instance = null;
  }
}
