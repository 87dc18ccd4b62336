/*
 * Runs an in-game pause overlay with two sliding panels, a pause popup and a quit-confirmation
 * popup, moved by position tweens. ShowPause activates the overlay, slows Time.timeScale when
 * offline and slides the pause popup in; ResumeGame, ShowQuitConfirmPopup, CancelConfirmQuitPopup
 * and ConfirmConfirmQuitPopup move the panels between a spot above the screen, the centre and a
 * spot below. Buttons are disabled while a tween plays and re-enabled by a coroutine after the
 * tween's duration, and which popup's first button is enabled is how TogglePause and the cancel
 * key decide what to close. Three parallel arrays built in Start index every button of both
 * popups, and Update uses them to drive hover and clicks by hand while InputManager reports input
 * fully disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseHelper : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed.
    /// </summary>
    public static PauseHelper Instance;

    /// <summary>
    /// Time scale used while paused offline. It stays above zero so scaled waits still finish: a
    /// 0.5 s tween is awaited as WaitForSeconds(0.5 * 0.00001 = 0.000005), which at this scale
    /// takes 0.5 real seconds.
    /// </summary>
    private const float mPausedTimescale = 0.00001f;

    /// <summary>
    /// Its position is the on-screen spot for a popup, and its height is the offset for the hidden
    /// spots one screen above and one screen below.
    /// </summary>
    public UI2DSprite ScreenReference;
    /// <summary>
    /// Both popup sprites are resized to this widget's width and height in Start and on each
    /// ShowPause.
    /// </summary>
    public UIWidget BoxReference;

    public TweenPosition PopupTween;
    public UI2DSprite PopupSprite;
    public UIButton[] PopupButtons;
    public GameObject PopupDefaultButton;

    public TweenPosition ConfirmPopupTween;
    public UI2DSprite ConfirmPopupSprite;
    public UIButton[] ConfirmPopupButtons;
    public GameObject ConfirmPopupDefaultButton;

    /// <summary>
    /// Hover target and default navigation object saved when pausing and put back on resume when
    /// the player is not using the mouse.
    /// </summary>
    private GameObject mHoveredObject;
    private GameObject mDefaultNavObject;
    /// <summary>
    /// Three parallel arrays filled in Start, pause popup buttons first and confirm popup buttons
    /// after, so one index names the same button's collider, event trigger and UIButton.
    /// </summary>
    private Collider[] mButtonsColliders;
    private UIEventTrigger[] mButtonsCollidersUiEventTriggers;
    private UIButton[] mButtonsCollidersUiButtons;
    /// <summary>
    /// Button treated as focused by the manual input handling in Update; while it is null,
    /// confirm-key presses do nothing and direction keys move nothing.
    /// </summary>
    private UIButton mInputDisabledButtonFocus;
    /// <summary>
    /// Shown on the confirm popup only in online mode.
    /// </summary>
    private UILabel mOnlineWarningLabel;

    /// <summary>
    /// True from ShowPause until CoWaitAndResume finishes; Update does nothing while it is false.
    /// </summary>
    private bool mIsPaused;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        mInputDisabledButtonFocus = null;

        mButtonsColliders = new Collider[PopupButtons.Length + ConfirmPopupButtons.Length];
        mButtonsCollidersUiEventTriggers = new UIEventTrigger[PopupButtons.Length + ConfirmPopupButtons.Length];
        mButtonsCollidersUiButtons = new UIButton[PopupButtons.Length + ConfirmPopupButtons.Length];

        // Needs a child named OnlineConfirmTitle with a UILabel under the confirm popup sprite; if
        // it is missing, Start throws here before the overlay is hidden.
        mOnlineWarningLabel = ConfirmPopupSprite.transform.Find("OnlineConfirmTitle").GetComponent<UILabel>();

        int lCounter = 0;
        for (int i = 0; i < PopupButtons.Length; i++)
        {
            // Every button needs a Collider and a UIEventTrigger, since the loops below and Update
            // call into these entries directly.
            mButtonsColliders[lCounter] = PopupButtons[i].GetComponent<Collider>();
            mButtonsCollidersUiEventTriggers[lCounter] = PopupButtons[i].GetComponent<UIEventTrigger>();
            mButtonsCollidersUiButtons[lCounter] = PopupButtons[i];
            lCounter++;
        }
        for (int i = 0; i < ConfirmPopupButtons.Length; i++)
        {
            mButtonsColliders[lCounter] = ConfirmPopupButtons[i].GetComponent<Collider>();
            mButtonsCollidersUiEventTriggers[lCounter] = ConfirmPopupButtons[i].GetComponent<UIEventTrigger>();
            mButtonsCollidersUiButtons[lCounter] = ConfirmPopupButtons[i];
            lCounter++;
        }

        //Force the buttons to be unfocused
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            // Sets every button back to Normal and un-hovers it, so no button starts out
            // highlighted.
            mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Normal, true);
            mButtonsCollidersUiEventTriggers[i].OnHover(false);
        }

        // Both tweens stay idle until a later ResetAndPlayForward.
        PopupTween.enabled = false;
        ConfirmPopupTween.enabled = false;

        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;
        ConfirmPopupSprite.width = BoxReference.width;
        ConfirmPopupSprite.height = BoxReference.height;

        // Parks both popups one screen height above ScreenReference, the hidden spot that
        // ShowPause also slides from.
        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;

        // The panel is enabled and then the whole object is deactivated, so the overlay stays
        // hidden until ShowPause; Start itself only runs if the object is active when the scene
        // begins.
        GetComponent<UIPanel>().enabled = true;
        gameObject.SetActive(false);
        mIsPaused = false;
    }

    public void TogglePause()
    {
        // Not paused: open the overlay. While paused, the popup whose first button is enabled is
        // the one on screen and at rest; if neither is enabled because a tween is playing, the
        // toggle does nothing.
        if (!mIsPaused)
        {
            ShowPause();
        }
        else
        {
            if (PopupButtons[0].isEnabled)
            {
                ResumeGame();
            }
            else if (ConfirmPopupButtons[0].isEnabled)
            {
                //Cancel the exit popup
                CancelConfirmQuitPopup();
            }
        }
    }

    private void ShowPause()
    {
        // Already shown: a second call would save the hover state again and restart the slide.
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        mIsPaused = true;
        // Saves the UI navigation state before the popup changes hover, so CoWaitAndResume can
        // restore it.
        mDefaultNavObject = UICamera.defaultNavigationObject;
        mHoveredObject = UICamera.hoveredObject;
        // Manual focus starts on the pause popup's first button, which the loop below also shows
        // as hovered.
        mInputDisabledButtonFocus = PopupButtons[0];

        //Force the buttons to be unfocused
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Normal, true);
            mButtonsCollidersUiEventTriggers[i].OnHover(false);
        }

        //This hopefully fixes the clkick-through bug on buttons
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            if (mButtonsCollidersUiButtons[i] == PopupButtons[0])
            {
                mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                mButtonsCollidersUiEventTriggers[i].OnHover(true);
                break;
            }
        }

        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;
        ConfirmPopupSprite.width = BoxReference.width;
        ConfirmPopupSprite.height = BoxReference.height;

        // Activated before the StartCoroutine call below, because Unity does not run coroutines on
        // an inactive object.
        gameObject.SetActive(true);

        // Offline the pause slows time; online the game keeps running and the warning label is
        // shown instead.
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            Time.timeScale = mPausedTimescale;
            mOnlineWarningLabel.enabled = false;
        }
        else
        {
            mOnlineWarningLabel.enabled = true;
        }

        // Resets both popups to the hidden spot above, whatever positions an earlier pause left
        // them in.
        ConfirmPopupTween.enabled = false;

        ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
        // Both popups' buttons are locked for the slide-in; only the pause popup's are unlocked
        // afterwards.
        EnableOrDisablePopupButtons(false);
        EnableOrDisableConfirmPopupButtons(false);

        PopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.to = ScreenReference.transform.localPosition;
        PopupTween.ResetAndPlayForward();

        //Enable back buttons after tween is done
        //We need a coroutine for this since timeScale == 0 affects tween, so we must disable and enable buttons manually.
        StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));

        AudioController.Play("UI_Pause");
    }

    /// <summary>
    /// Waits one tween duration of real time in either mode: offline the delay is scaled down by
    /// mPausedTimescale because ShowPause lowered Time.timeScale by that same factor.
    /// </summary>
    private IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
    {
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            yield return new WaitForSeconds(aDelay * mPausedTimescale);
        }
        else
        {
            yield return new WaitForSeconds(aDelay);
        }
        EnableOrDisablePopupButtons(true);
    }

    public void ResumeGame()
    {
        // Locking the buttons first means TogglePause and the cancel key find no enabled first
        // button and ignore repeats during the slide-out.
        EnableOrDisablePopupButtons(false);

        // Slides from wherever the popup currently is to the hidden spot above.
        PopupTween.from = PopupTween.transform.localPosition;
        PopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.ResetAndPlayForward();

        //We need a coroutine for this since timeScale == 0 affects tween, so we must follow the tween's script manually.
        StartCoroutine(CoWaitAndResume(PopupTween.duration));
        AudioController.Play("UI_Unpause");
    }

    /// <summary>
    /// The wait is still scaled here because Time.timeScale stays lowered until this coroutine
    /// ends.
    /// </summary>
    private IEnumerator CoWaitAndResume(float aDelay)
    {
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            yield return new WaitForSeconds(aDelay * mPausedTimescale);
        }
        else
        {
            yield return new WaitForSeconds(aDelay);
        }

        // Set to 1 in both modes, including online where ShowPause never lowered it.
        Time.timeScale = 1;

        // Saved hover and navigation are restored only for non-mouse control; the hovered object
        // is then cleared so a later resume does not reuse it.
        if (!InputManager.Instance.IsCurrentControlTypeMouse() && mHoveredObject != null)
        {
            //Force go to the same previous object (event object)
            NGameConstants.GameConstants.ForceHoverSelectGO(mHoveredObject);

            //Force go to the same navigator
            UICamera.defaultNavigationObject = mDefaultNavObject;

            mHoveredObject = null;
        }

        mIsPaused = false;
        // Deactivating hides the overlay and lets ShowPause's activeInHierarchy guard pass again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The pause popup slides down to one screen height below ScreenReference while the confirm
    /// popup slides in from above; the confirm buttons unlock after PopupTween.duration, the pause
    /// tween's duration.
    /// </summary>
    public void ShowQuitConfirmPopup()
    {
        //Force the buttons to be unfocused
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Normal, true);
            mButtonsCollidersUiEventTriggers[i].OnHover(false);
        }

        EnableOrDisablePopupButtons(false);

        PopupTween.from = PopupTween.transform.localPosition;
        PopupTween.to = ScreenReference.transform.localPosition - Vector3.up * ScreenReference.height;
        PopupTween.ResetAndPlayForward();

        ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.to = ScreenReference.transform.localPosition;
        ConfirmPopupTween.ResetAndPlayForward();

        //We need a coroutine for this since timeScale == 0 affects tween, so we must follow the tween's script manually.
        StartCoroutine(CoWaitAndEnableConfirmPopupButtons(PopupTween.duration));
    }

    private IEnumerator CoWaitAndEnableConfirmPopupButtons(float aDelay)
    {
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            yield return new WaitForSeconds(aDelay * mPausedTimescale);
        }
        else
        {
            yield return new WaitForSeconds(aDelay);
        }
        EnableOrDisableConfirmPopupButtons(true);
    }

    /// <summary>
    /// Reverses ShowQuitConfirmPopup: the confirm popup goes back up, the pause popup returns from
    /// below, and focus and hover go back to the pause popup's first button.
    /// </summary>
    public void CancelConfirmQuitPopup()
    {
        EnableOrDisablePopupButtons(false);
        EnableOrDisableConfirmPopupButtons(false);

        mInputDisabledButtonFocus = PopupButtons[0];
        //Force the buttons to be unfocused
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Normal, true);
            mButtonsCollidersUiEventTriggers[i].OnHover(false);
        }

        //This hopefully fixes the clkick-through bug on buttons
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            if (mButtonsCollidersUiButtons[i] == PopupButtons[0])
            {
                mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                mButtonsCollidersUiEventTriggers[i].OnHover(true);
                break;
            }
        }

        NGameConstants.GameConstants.ForceHoverSelectGO(ConfirmPopupDefaultButton);

        ConfirmPopupTween.from = ConfirmPopupTween.transform.localPosition;
        ConfirmPopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.ResetAndPlayForward();

        // Snaps the pause popup to the spot below before tweening, so it enters from there even if
        // its earlier slide had not finished.
        PopupTween.transform.localPosition = ScreenReference.transform.localPosition - Vector3.up * ScreenReference.height;
        PopupTween.from = ScreenReference.transform.localPosition - Vector3.up * ScreenReference.height;
        PopupTween.to = ScreenReference.transform.localPosition;
        PopupTween.ResetAndPlayForward();

        //Enable back buttons after tween is done
        //We need a coroutine for this since timeScale == 0 affects tween, so we must disable and enable buttons manually.
        StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));
    }

    /// <summary>
    /// Locks both popups and clears manual focus so Update cannot fire another click. Online it
    /// leaves the match through the lobby manager; offline it drops the saved navigation state and
    /// fades out to the Logo scene.
    /// </summary>
    public void ConfirmConfirmQuitPopup()
    {
        EnableOrDisablePopupButtons(false);
        EnableOrDisableConfirmPopupButtons(false);

        mInputDisabledButtonFocus = null;

        //Force the buttons to be unfocused
        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
        {
            mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Normal, true);
            mButtonsCollidersUiEventTriggers[i].OnHover(false);
        }

        if (GeneralManager.Instance.IsInOnlineMode)
        {
            //Exit online mode/session
            LobbyManager_Specific.Instance.CancelMatch();
        }
        else
        {
            mHoveredObject = null;
            mDefaultNavObject = null;
            FaderManager.Instance.FadeOutAndLoadScene(10.0f, "Logo", true, false);
        }
    }

    /// <summary>
    /// Sets isEnabled on every pause popup button; the default button is force-hovered whether
    /// enabling or disabling.
    /// </summary>
    private void EnableOrDisablePopupButtons(bool aEnable)
    {
        for (int i = 0; i < PopupButtons.Length; i++)
        {
            PopupButtons[i].isEnabled = aEnable;
        }
        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
    }

    /// <summary>
    /// When enabling, the confirm popup's first button is hovered and becomes the manual focus, so
    /// Update's keys start from it.
    /// </summary>
    private void EnableOrDisableConfirmPopupButtons(bool aEnable)
    {
        for (int i = 0; i < ConfirmPopupButtons.Length; i++)
        {
            ConfirmPopupButtons[i].isEnabled = aEnable;
        }

        if (aEnable)
        {
            for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
            {
                if (mButtonsCollidersUiButtons[i] == ConfirmPopupButtons[0])
                {
                    mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                    mButtonsCollidersUiEventTriggers[i].OnHover(true);
                    break;
                }
            }
            mInputDisabledButtonFocus = ConfirmPopupButtons[0];
        }
        NGameConstants.GameConstants.ForceHoverSelectGO(ConfirmPopupDefaultButton);
    }

    public bool IsPaused()
    {
        return mIsPaused;
    }

    void Update()
    {
        if (mIsPaused)
        {
            //Fix for buttons to be input-clickable, not just with left click
            if (InputManager.Instance.IsFullyDisabled)
            {
                for (int i = 0; i < mButtonsColliders.Length; i++)
                {
                    // A button under the cursor that is not yet hovered takes the focus; the old
                    // focus is set back to Normal first so only one button shows hover.
                    if (mButtonsColliders[i].bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && mButtonsCollidersUiButtons[i].state != UIButtonColor.State.Hover)
                    {
                        //Unfocus current button focus if needed            
                        for (int j = 0; j < mButtonsCollidersUiButtons.Length; j++)
                        {
                            if (mButtonsCollidersUiButtons[j] == mInputDisabledButtonFocus)
                            {
                                mButtonsCollidersUiButtons[j].SetState(UIButtonColor.State.Normal, true);
                                mButtonsCollidersUiEventTriggers[j].OnHover(false);
                                break;
                            }
                        }

                        mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                        mButtonsCollidersUiEventTriggers[i].OnHover(true);
                        mInputDisabledButtonFocus = mButtonsCollidersUiButtons[i];
                    }
                }

                // Any direction key swaps focus between index 0 and 1 of whichever popup holds it,
                // so each popup needs at least two buttons; with no focus nothing moves.
                if (InputManager.Instance.IsAnyDirectionKeyDownBypassEverything())
                {
                    if (mInputDisabledButtonFocus == PopupButtons[0])
                    {
                        for (int j = 0; j < mButtonsCollidersUiButtons.Length; j++)
                        {
                            if (mButtonsCollidersUiButtons[j] == PopupButtons[0])
                            {
                                mButtonsCollidersUiButtons[j].SetState(UIButtonColor.State.Normal, true);
                                mButtonsCollidersUiEventTriggers[j].OnHover(false);
                                break;
                            }
                        }

                        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
                        {
                            if (mButtonsCollidersUiButtons[i] == PopupButtons[1])
                            {
                                mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                                mButtonsCollidersUiEventTriggers[i].OnHover(true);
                                mInputDisabledButtonFocus = mButtonsCollidersUiButtons[i];
                                break;
                            }
                        }
                    }
                    else if (mInputDisabledButtonFocus == PopupButtons[1])
                    {
                        for (int j = 0; j < mButtonsCollidersUiButtons.Length; j++)
                        {
                            if (mButtonsCollidersUiButtons[j] == PopupButtons[1])
                            {
                                mButtonsCollidersUiButtons[j].SetState(UIButtonColor.State.Normal, true);
                                mButtonsCollidersUiEventTriggers[j].OnHover(false);
                                break;
                            }
                        }

                        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
                        {
                            if (mButtonsCollidersUiButtons[i] == PopupButtons[0])
                            {
                                mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                                mButtonsCollidersUiEventTriggers[i].OnHover(true);
                                mInputDisabledButtonFocus = mButtonsCollidersUiButtons[i];
                                break;
                            }
                        }
                    }
                    else if (mInputDisabledButtonFocus == ConfirmPopupButtons[0])
                    {
                        for (int j = 0; j < mButtonsCollidersUiButtons.Length; j++)
                        {
                            if (mButtonsCollidersUiButtons[j] == ConfirmPopupButtons[0])
                            {
                                mButtonsCollidersUiButtons[j].SetState(UIButtonColor.State.Normal, true);
                                mButtonsCollidersUiEventTriggers[j].OnHover(false);
                                break;
                            }
                        }

                        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
                        {
                            if (mButtonsCollidersUiButtons[i] == ConfirmPopupButtons[1])
                            {
                                mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                                mButtonsCollidersUiEventTriggers[i].OnHover(true);
                                mInputDisabledButtonFocus = mButtonsCollidersUiButtons[i];
                                break;
                            }
                        }
                    }
                    else if (mInputDisabledButtonFocus == ConfirmPopupButtons[1])
                    {
                        for (int j = 0; j < mButtonsCollidersUiButtons.Length; j++)
                        {
                            if (mButtonsCollidersUiButtons[j] == ConfirmPopupButtons[1])
                            {
                                mButtonsCollidersUiButtons[j].SetState(UIButtonColor.State.Normal, true);
                                mButtonsCollidersUiEventTriggers[j].OnHover(false);
                                break;
                            }
                        }

                        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
                        {
                            if (mButtonsCollidersUiButtons[i] == ConfirmPopupButtons[0])
                            {
                                mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Hover, true);
                                mButtonsCollidersUiEventTriggers[i].OnHover(true);
                                mInputDisabledButtonFocus = mButtonsCollidersUiButtons[i];
                                break;
                            }
                        }
                    }
                }

                // Focus is cleared before OnClick so that a focus set by the click's handler, such
                // as PopupButtons[0] from CancelConfirmQuitPopup, is kept; every button is then
                // reset to Normal.
                if (InputManager.Instance.IsConfirmKeyDown(true))
                {
                    if (mInputDisabledButtonFocus != null)
                    {
                        UIButton lButtonToClick = mInputDisabledButtonFocus;
                        mInputDisabledButtonFocus = null;
                        lButtonToClick.OnClick();
                        for (int i = 0; i < mButtonsCollidersUiButtons.Length; i++)
                        {
                            mButtonsCollidersUiButtons[i].SetState(UIButtonColor.State.Normal, true);
                            mButtonsCollidersUiEventTriggers[i].OnHover(false);
                        }
                    }
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    for (int i = 0; i < mButtonsColliders.Length; i++)
                    {
                        if (mButtonsColliders[i].bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && mButtonsCollidersUiButtons[i] == mInputDisabledButtonFocus)
                        {
                            mInputDisabledButtonFocus = null;
                            mButtonsCollidersUiButtons[i].OnClick();
                            for (int j = 0; j < mButtonsCollidersUiButtons.Length; j++)
                            {
                                mButtonsCollidersUiButtons[j].SetState(UIButtonColor.State.Normal, true);
                                mButtonsCollidersUiEventTriggers[j].OnHover(false);
                            }
                            break;
                        }
                    }
                }
            }

            //Cancel/close the exit popup
            if (InputManager.Instance.IsCancelKeyDown())
            {
                if (PopupButtons[0].isEnabled)
                {
                    ResumeGame();
                }
                else if (ConfirmPopupButtons[0].isEnabled)
                {
                    CancelConfirmQuitPopup();
                }

                //Play a back sound
                AudioController.Play("UI_MenuGoBack");
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
