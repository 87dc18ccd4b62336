/*
 * Shows a one-button message box that slides down from above the screen, keeps its button disabled
 * until the slide ends, then slides back up before hiding and calling the optional confirm action.
 * Awake stores the object in Instance and deactivates it, so other code reaches it through
 * ShowPopup. On show it saves the hovered and default navigation objects, and on hide it restores
 * them for non-mouse input. While shown, Enter, Space, Escape or certain joystick buttons confirm.
 */
using UnityEngine;

public class PopupOk : MonoBehaviour
{
    public static PopupOk Instance;
    private System.Action OnConfirm;

    public UI2DSprite screenReference;
    public UIWidget boxReference;
    public TweenPosition popupTween;
    public UI2DSprite popupSprite;
    public UIButton[] popupButtons;
    public GameObject popupDefaultButton;
    public UIPanel popupPanel;

    public UILabel buttonLabel;
    public UILabel messageLabel;

    /// <summary>
    /// Guards the one-time setup in Awake.
    /// </summary>
    private bool initialized = false;
    private GameObject hoveredObject;
    private GameObject defaultNavObject;
    /// <summary>
    /// True from ConfirmOk until the next ShowPopup; Update ignores keys meanwhile, so repeated
    /// presses don't start a second slide-out.
    /// </summary>
    private bool isHiding;

    private void Awake()
    {
        if (!initialized)
        {
            PopupOk.Instance = this;

            this.popupTween.enabled = false;
            this.popupPanel.enabled = true;
            // Deactivated after Instance is set, so the popup starts hidden but can still be
            // reached.
            this.gameObject.SetActive(false);

            initialized = true;
        }
    }

    private void Start()
    {
        this.popupSprite.width = this.boxReference.width;
        this.popupSprite.height = this.boxReference.height;
        // The hidden spot is one screen height above screenReference; both show and hide tweens
        // use it.
        this.popupTween.transform.localPosition = this.screenReference.transform.localPosition + Vector3.up * screenReference.height;
    }

    private void Update()
    {
        if (isHiding) return;

        if (IsEnterDown() || IsEscapeDown())
        {
            ConfirmOk();
            AudioController.Play("UI_MenuConfirm");
        }
    }

    public void ConfirmOk()
    {
        EnableOrDisablePopupButtons(false);

        // Slides out from wherever the box is now, so confirming mid slide-in doesn't jump.
        this.popupTween.from = this.popupTween.transform.localPosition;
        this.popupTween.to = this.screenReference.transform.localPosition + Vector3.up * screenReference.height;
        this.popupTween.ResetAndPlayForward();
        isHiding = true;

        // Waits out the tween, then hides and calls OnConfirm.
        StartCoroutine(CoWaitAndConfirm(popupTween.duration));
    }

    internal void ShowPopup(string message, NGUIText.Alignment textAlignment)
    {
        // The alignment persists, because the other overloads never reset it.
        this.messageLabel.alignment = textAlignment;
        ShowPopup(message, ModText.MESSAGE_OK, null);
    }

    internal void ShowPopup(string message)
    {
        ShowPopup(message, ModText.MESSAGE_OK, null);
    }

    internal void ShowPopup(string message, System.Action OnConfirm)
    {
        ShowPopup(message, ModText.MESSAGE_OK, OnConfirm);
    }

    internal void ShowPopup(string message, string buttonText, System.Action OnConfirm)
    {
        this.OnConfirm = OnConfirm;
        this.isHiding = false;
        this.messageLabel.text = message;
        this.buttonLabel.text = buttonText;

        // If already visible, only the text and callback change; no new slide-in, and the saved
        // hover targets stay those from the first show.
        if (this.gameObject.activeInHierarchy)
            return;

        // Saved so HidePopUp can return controller focus to where it was.
        this.defaultNavObject = UICamera.defaultNavigationObject;
        this.hoveredObject = UICamera.hoveredObject;

        this.popupSprite.width = this.boxReference.width;
        this.popupSprite.height = this.boxReference.height;

        this.gameObject.SetActive(true);

        Vector3 screenPosition = screenReference.transform.localPosition;

        this.popupTween.from = screenPosition + Vector3.up * screenReference.height;
        this.popupTween.to = screenPosition;
        this.popupTween.ResetAndPlayForward();

        // Moves the box to the start at once so it doesn't appear at its old position for a frame.
        this.popupTween.transform.localPosition = popupTween.from;

        ModHelpers_NGUI.ForceHoverSelectGO(popupDefaultButton);

        // The button stays disabled during the slide-in and is re-enabled after the tween's
        // duration.
        EnableOrDisablePopupButtons(false);
        StartCoroutine(CoWaitAndEnablePopupButtons(popupTween.duration));
    }

    private System.Collections.IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        EnableOrDisablePopupButtons(true);
    }

    private System.Collections.IEnumerator CoWaitAndConfirm(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        HidePopUp();

        if (this.OnConfirm != null)
            this.OnConfirm();
    }

    private void EnableOrDisablePopupButtons(bool aEnable)
    {
        for (int i = 0; i < popupButtons.Length; i++)
        {
            popupButtons[i].isEnabled = aEnable;
        }

        ModHelpers_NGUI.ForceHoverSelectGO(popupDefaultButton);
    }

    private void HidePopUp()
    {
        // Focus is restored only when input isn't the mouse and something was hovered; the
        // reference is cleared so a later hide doesn't reuse it.
        if (!InputManager.Instance.IsCurrentControlTypeMouse() && hoveredObject != null)
        {
            ModHelpers_NGUI.ForceHoverSelectGO(hoveredObject);
            UICamera.defaultNavigationObject = defaultNavObject;
            this.hoveredObject = null;
        }

        this.gameObject.SetActive(false);
    }

    private bool IsEscapeDown()
    {
        // Escape confirms too, as there is only one choice.
        return (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7));
    }

    private bool IsEnterDown()
    {
        return (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ||
                Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0) ||
                Input.GetKeyDown(KeyCode.JoystickButton1));
    }
}
