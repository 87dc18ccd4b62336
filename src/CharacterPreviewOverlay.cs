/*
 * Displays a character sprite with its speak icon until the player dismisses it. Show fills both
 * sprites and activates the object. Update, which Unity runs only while the object is active,
 * hides it on any confirm or cancel key and plays the confirm sound in both cases.
 */
using UnityEngine;

public class CharacterPreviewOverlay : MonoBehaviour {
    public UI2DSprite character2DSprite;
    public UI2DSprite speakIcon2DSprite;

    void Update() {
        if (IsEnterDown() || IsEscapeDown()) {
            OnClickConfirm();
            AudioController.Play("UI_MenuConfirm");
        }
    }

    public void OnClickConfirm() {
        Hide();
    }

    internal void Show(Sprite character, Sprite speakIcon) {
        this.character2DSprite.sprite2D = character;
        this.speakIcon2DSprite.sprite2D = speakIcon;
        this.gameObject.SetActive(true);
    }

    internal void Hide() {
        this.gameObject.SetActive(false);
    }

    private bool IsEscapeDown() {
        return (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7));
    }

    private bool IsEnterDown() {
        return (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1));
    }
}
