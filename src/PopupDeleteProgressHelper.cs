/*
 * Drives a two-stage delete-progress popup that slides in and out with tweens. Start sizes both
 * popups to BoxReference, parks them one screen height above ScreenReference and deactivates the
 * object. ShowPopup slides the first popup in, ShowConfirmSecondPopup pushes it down while the
 * confirmation slides in, and ConfirmConfirmSecondPopup calls DeleteProgress before sliding out.
 * Buttons stay disabled for each tween's duration, and which stage's first button is enabled tells
 * TogglePopup and the cancel key which step to undo.
 */
using UnityEngine;
using System.Collections;

public class PopupDeleteProgressHelper : MonoBehaviour
{
  #region Public vars
  /// <summary>
  /// Set in Awake and cleared in OnDestroy.
  /// </summary>
  public static PopupDeleteProgressHelper Instance = null;

  public UI2DSprite ScreenReference;
  public UIWidget BoxReference;
  public TweenPosition PopupTween;
  public UI2DSprite PopupSprite;
  public UIButton[] PopupButtons;
  public GameObject PopupDefaultButton;
  public TweenPosition ConfirmPopupTween;
  public UI2DSprite ConfirmPopupSprite;
  public UIButton[] ConfirmPopupButtons;
  public GameObject ConfirmPopupDefaultButton;
  #endregion

  #region Private vars
  private GameObject mHoveredObject = null;
  private GameObject mDefaultNavObject = null;
  /// <summary>
  /// True from ShowPopup until the slide-out coroutine ends, so it stays true while the popup is
  /// leaving.
  /// </summary>
  private bool mIsPopupShowed = false;
  #endregion

  #region Init
  void Awake()
  {
    Instance = this;
  }

  void Start()
  {
    PopupTween.enabled = false;
    ConfirmPopupTween.enabled = false;
    PopupSprite.width = BoxReference.width;
    PopupSprite.height = BoxReference.height;
    ConfirmPopupSprite.width = BoxReference.width;
    ConfirmPopupSprite.height = BoxReference.height;
    PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    // Update does not run while the object is inactive, so no cancel input is read until
    // ShowPopup.
    GetComponent<UIPanel>().enabled = true;
    gameObject.SetActive(false);
    mIsPopupShowed = false;
  }
  #endregion

  #region Popup show / hide
  public void TogglePopup()
  {
    if(!mIsPopupShowed)
    {
      ShowPopup();
    }
    else
    {
      // During a tween both stages have disabled buttons, so a toggle then does nothing.
      if(PopupButtons[0].isEnabled)
      {
        ConfirmNo();
      }
      else if(ConfirmPopupButtons[0].isEnabled)
      {
        CancelConfirmSecondPopup();
      }
    }
  }

  private void ShowPopup()
  {
    // Active means the popup is already open or still closing.
    if(gameObject.activeInHierarchy)
      return;

    mIsPopupShowed = true;

    // Saved before hover is forced onto the popup's default button, so CoWaitAndConfirmNo can
    // restore them.
    mDefaultNavObject = UICamera.defaultNavigationObject;
    mHoveredObject = UICamera.hoveredObject;

    PopupSprite.width = BoxReference.width;
    PopupSprite.height = BoxReference.height;
    ConfirmPopupSprite.width = BoxReference.width;
    ConfirmPopupSprite.height = BoxReference.height;

    // Activated before StartCoroutine below, since Unity cannot start a coroutine on an inactive
    // object.
    gameObject.SetActive(true);
    ConfirmPopupTween.enabled = false;
    ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);

    EnableOrDisablePopupButtons(false);
    EnableOrDisableConfirmPopupButtons(false);
    PopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    PopupTween.to = ScreenReference.transform.localPosition;
    PopupTween.ResetAndPlayForward();
    StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));
  }

  IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
  {
    yield return new WaitForSeconds(aDelay);
    EnableOrDisablePopupButtons(true);
  }

  public void ConfirmNo()
  {
    EnableOrDisablePopupButtons(false);
    PopupTween.from = PopupTween.transform.localPosition;
    PopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    PopupTween.ResetAndPlayForward();
    StartCoroutine(CoWaitAndConfirmNo(PopupTween.duration));
  }

  IEnumerator CoWaitAndConfirmNo(float aDelay)
  {
    yield return new WaitForSeconds(aDelay);

    // Restored only for non-mouse control and only if a saved object remains; the cancel and
    // confirm paths null it, so leaving from the second stage skips this.
    if(!InputManager.Instance.IsCurrentControlTypeMouse() && (mHoveredObject != null))
    {
      NGameConstants.GameConstants.ForceHoverSelectGO(mHoveredObject);
      UICamera.defaultNavigationObject = mDefaultNavObject;
      mHoveredObject = null;
    }

    mIsPopupShowed = false;
    gameObject.SetActive(false);
  }

  public void ShowConfirmSecondPopup()
  {
    EnableOrDisablePopupButtons(false);

    PopupTween.from = PopupTween.transform.localPosition;
    // Minus sends the first popup one screen height below, the opposite edge from where the
    // confirmation enters.
    PopupTween.to = ScreenReference.transform.localPosition - Vector3.up * ScreenReference.height;
    PopupTween.ResetAndPlayForward();

    ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    ConfirmPopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    ConfirmPopupTween.to = ScreenReference.transform.localPosition;
    ConfirmPopupTween.ResetAndPlayForward();
    // Waits for the first popup's tween duration, not the confirmation tween's.
    StartCoroutine(CoWaitAndEnableConfirmPopupButtons(PopupTween.duration));
  }

  IEnumerator CoWaitAndEnableConfirmPopupButtons(float aDelay)
  {
    yield return new WaitForSeconds(aDelay);

    EnableOrDisableConfirmPopupButtons(true);
  }

  public void CancelConfirmSecondPopup()
  {
    EnableOrDisablePopupButtons(false);
    EnableOrDisableConfirmPopupButtons(false);

    mHoveredObject = null;
    mDefaultNavObject = null;

    ConfirmPopupTween.from = ConfirmPopupTween.transform.localPosition;
    ConfirmPopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    ConfirmPopupTween.ResetAndPlayForward();
    StartCoroutine(CoWaitAndConfirmNo(ConfirmPopupTween.duration));
  }

  public void ConfirmConfirmSecondPopup()
  {
    // Progress is deleted at once; the 0.4 second wait in CoWaitToGiveFeedback only delays the
    // slide-out after the sound starts.
    GeneralManager.Instance.DeleteProgress();

    EnableOrDisablePopupButtons(false);
    EnableOrDisableConfirmPopupButtons(false);
    mHoveredObject = null;
    mDefaultNavObject = null;

    AudioController.Play("PopQuiz_IntroStart");
    StartCoroutine(CoWaitToGiveFeedback());
  }

  IEnumerator CoWaitToGiveFeedback()
  {
    yield return new WaitForSeconds(0.4f);

    ConfirmPopupTween.from = ConfirmPopupTween.transform.localPosition;
    ConfirmPopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
    ConfirmPopupTween.ResetAndPlayForward();
    StartCoroutine(CoWaitAndConfirmNo(ConfirmPopupTween.duration));
  }
  #endregion

  #region Buttons
  private void EnableOrDisablePopupButtons(bool aEnable)
  {
    for(int i = 0; i < PopupButtons.Length; ++i)
    {
      PopupButtons[i].isEnabled = aEnable;
    }
    // The default button gets hover whether the buttons are being enabled or disabled.
    NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
  }

  private void EnableOrDisableConfirmPopupButtons(bool aEnable)
  {
    for(int i = 0; i < ConfirmPopupButtons.Length; ++i)
    {
      ConfirmPopupButtons[i].isEnabled = aEnable;
    }
    NGameConstants.GameConstants.ForceHoverSelectGO(ConfirmPopupDefaultButton);
  }

  public bool IsPopupShowed()
  {
    return mIsPopupShowed;
  }
  #endregion

  void Update()
  {
    // Same stage test as TogglePopup; the go-back sound plays on any cancel press while showed,
    // even mid-tween when nothing else happens.
    if(mIsPopupShowed && InputManager.Instance.IsCancelKeyDown())
    {
      if(PopupButtons[0].isEnabled)
      {
        ConfirmNo();
      }
      else if(ConfirmPopupButtons[0].isEnabled)
      {
        CancelConfirmSecondPopup();
      }
      AudioController.Play("UI_MenuGoBack");
    }
  }

  #region Callbacks
  void OnDestroy()
  {
    Instance = null;
  }
  #endregion
}
