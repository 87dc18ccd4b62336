/*
 * Shows a two-button confirm box that slides down from above the screen and slides back up before
 * calling the confirm or cancel action, either of which may be null. Awake stores the object in
 * Instance and hides it. ShowPopup saves the hovered and default navigation objects, disables the
 * buttons for the slide-in and enables them after the tween. ConfirmOk and ConfirmCancel share the
 * slide-out and differ only in which action runs. The pause key cancels, and a ShowPopup during a
 * slide-out reverses it.
 */
using UnityEngine;

public class PopupOkCancel : MonoBehaviour
{
    public static PopupOkCancel Instance;
    private System.Action OnConfirm;
    /// <summary>
    /// May be null; then cancelling only hides the box.
    /// </summary>
    private System.Action OnCancel;

    public UI2DSprite screenReference;
    public UIWidget boxReference;
    public TweenPosition popupTween;
    public UI2DSprite popupSprite;
    public UIButton[] popupButtons;
    public GameObject popupDefaultButton;
    public UILabel popupMessageLabel;
    public UIPanel popupPanel;

    private bool initialized = false;
    private GameObject hoveredObject;
    private GameObject defaultNavObject;
    /// <summary>
    /// Set by either confirm path and cleared by ShowPopup; ShowPopup reads it to tell whether a
    /// slide-out is running.
    /// </summary>
    private bool isHiding;

    private void Awake()
    {
        if (!initialized)
        {
            PopupOkCancel.Instance = this;

            this.popupTween.enabled = false;
            this.popupPanel.enabled = true;
            this.gameObject.SetActive(false);

            initialized = true;
        }
    }

    private void Start()
    {
        this.popupSprite.width = this.boxReference.width;
        this.popupSprite.height = this.boxReference.height;
        this.popupTween.transform.localPosition = this.screenReference.transform.localPosition + Vector3.up * screenReference.height;
    }

    private void Update()
    {
        if (isHiding) return;

        // Pause acts as Cancel and plays the go-back sound.
        if (InputManager.Instance.IsPauseKeyDown(false))
        {
            ConfirmCancel();
            AudioController.Play("UI_MenuGoBack");
        }
    }

    public void ConfirmCancel()
    {
        EnableOrDisablePopupButtons(false);

        // Starts from the current position, so cancelling mid slide-in doesn't jump.
        this.popupTween.from = this.popupTween.transform.localPosition;
        this.popupTween.to = this.screenReference.transform.localPosition + Vector3.up * screenReference.height;
        this.popupTween.ResetAndPlayForward();
        isHiding = true;

        StartCoroutine(CoWaitAndConfirmCancel(popupTween.duration));
    }

    public void ConfirmOk()
    {
        EnableOrDisablePopupButtons(false);

        this.popupTween.from = this.popupTween.transform.localPosition;
        this.popupTween.to = this.screenReference.transform.localPosition + Vector3.up * screenReference.height;
        this.popupTween.ResetAndPlayForward();
        isHiding = true;

        StartCoroutine(CoWaitAndConfirmOk(popupTween.duration));
    }

    internal void ShowPopup(string message, System.Action OnConfirm)
    {
        ShowPopup(message, OnConfirm, null);
    }

    internal void ShowPopup(string message, System.Action OnConfirm, System.Action OnCancel)
    {
        // Captured before isHiding is cleared below, to know whether a slide-out was running.
        bool wasHiding = this.isHiding;
        this.OnConfirm = OnConfirm;
        this.OnCancel = OnCancel;
        this.isHiding = false;
        this.popupMessageLabel.text = message;

        // When already open, the text and callbacks are swapped and a running slide-in is left
        // alone; a running slide-out is stopped and the box slides back in.
        if (this.gameObject.activeInHierarchy)
        {
            if (wasHiding)
            {
                // Stops the pending confirm coroutine, so the old callback never fires and the box
                // isn't hidden; a pending button-enable is also stopped, and it is restarted
                // below.
                StopAllCoroutines();
                this.popupTween.from = this.popupTween.transform.localPosition;
                // Slides back down from the current position toward the shown spot.
                this.popupTween.to = this.screenReference.transform.localPosition;
                this.popupTween.ResetAndPlayForward();
                EnableOrDisablePopupButtons(false);
                StartCoroutine(CoWaitAndEnablePopupButtons(popupTween.duration));
            }
            return;
        }

        this.defaultNavObject = UICamera.defaultNavigationObject;
        this.hoveredObject = UICamera.hoveredObject;

        this.popupSprite.width = this.boxReference.width;
        this.popupSprite.height = this.boxReference.height;

        this.gameObject.SetActive(true);

        Vector3 screenPosition = screenReference.transform.localPosition;

        this.popupTween.from = screenPosition + Vector3.up * screenReference.height;
        this.popupTween.to = screenPosition;
        this.popupTween.ResetAndPlayForward();

        // Moves the box to the start at once so it doesn't show at its old place for a frame.
        this.popupTween.transform.localPosition = popupTween.from;

        ModHelpers_NGUI.ForceHoverSelectGO(popupDefaultButton);

        EnableOrDisablePopupButtons(false);
        // Buttons stay disabled until the slide-in has had its full duration.
        StartCoroutine(CoWaitAndEnablePopupButtons(popupTween.duration));
    }

    private System.Collections.IEnumerator CoWaitAndEnablePopupButtons(float delay)
    {
        yield return new WaitForSeconds(delay);

        EnableOrDisablePopupButtons(true);
    }

    private System.Collections.IEnumerator CoWaitAndConfirmOk(float delay)
    {
        yield return new WaitForSeconds(delay);

        HidePopUp();

        if (this.OnConfirm != null)
            this.OnConfirm();
    }

    private System.Collections.IEnumerator CoWaitAndConfirmCancel(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Hides before the action runs, so an action that opens another popup finds this one
        // closed.
        HidePopUp();

        if (this.OnCancel != null)
            this.OnCancel();
    }

    private void EnableOrDisablePopupButtons(bool value)
    {
        for (int i = 0; i < popupButtons.Length; i++)
        {
            popupButtons[i].isEnabled = value;
        }

        // The default button is re-hovered after every toggle, keeping controller focus inside the
        // box.
        ModHelpers_NGUI.ForceHoverSelectGO(popupDefaultButton);
    }

    private void HidePopUp()
    {
        // Restores focus only for non-mouse input and only if something was hovered; the reference
        // is then cleared.
        if (!InputManager.Instance.IsCurrentControlTypeMouse() && hoveredObject != null)
        {
            ModHelpers_NGUI.ForceHoverSelectGO(hoveredObject);
            UICamera.defaultNavigationObject = defaultNavObject;
            this.hoveredObject = null;
        }

        this.gameObject.SetActive(false);
    }
}
