/*
 * Edits one sfx. Show sets currSfx, its name label and the play button, and every other handler
 * acts on that sfx, so Show must run first. Picking a new file replaces the clip, registers it
 * again and stores the path under the sfx's name. Validation fills the panel on show and after
 * each clip change, while the validate button reports errors through the shared helper.
 */
using UnityEngine;
using System.Collections.Generic;

public class SfxSettings : MonoBehaviour {
    
    #region External References
    [Header("External References")]
    public ModVirtualKeyboard modVirtualKeyboard;
    public ModDataManager modDataManager;
    #endregion

    #region References
    [Header("Internal References")]
    public SfxEditor sfxEditor;
    public UILabel sfxNameLabel;
    public UIButton playButton;
    public ValidationPanel validationPanel;
    #endregion

    #region Variables
    private ModSfx currSfx;
    #endregion

    #region OnClick - Buttons
    public void OnClickBack() {
        this.sfxEditor.ShowSfxSelector();
    }

    public void OnClickPlaySfx() {
        this.currSfx.Play();
    }

    private void OnSfxSeleced(string path) {
        // A missing sfx, an empty path or an unreadable file each leave the current clip in place.
        if (this.currSfx == null) return;
        if (string.IsNullOrEmpty(path)) return;

        AudioClip clip = ModHelpers_IO.ReadAudioClip(path);
        if (clip == null) return;

        this.currSfx.clip = clip;
        this.currSfx.RegisterInAudioToolkit();

        ModController.instance.StoreSfx(this.currSfx.displayName, path);
        // Follows the new clip, so playback becomes available once a clip is loaded.
        playButton.isEnabled = currSfx.clip != null;

        ReloadValidation();
    }

    public void OnClickSelectSfx() {
        this.modDataManager.ShowSfxSelectDialogAsync(OnSfxSeleced);
    }

    public void OnClickValidate() {
        List<ModError> modErrors = new List<ModError>();
        currSfx.Validate(modErrors);
        ModHelpers_Validation.ShowSfxErrors(modErrors);
    }
    #endregion

    #region Methods
    internal void Hide() {
        gameObject.SetActive(false);
    }

    internal void Show(ModSfx modSfx) {
        gameObject.SetActive(true);

        currSfx = modSfx;
        string displayName = modSfx.GetDisplayName();
        sfxNameLabel.text = "SFX: " + displayName;
        playButton.isEnabled = currSfx.clip != null;

        ReloadValidation();
    }

    private void ReloadValidation() {
        List<ModError> modErrors = new List<ModError>();
        currSfx.Validate(modErrors);
        validationPanel.ReloadUI(modErrors);
    }
    #endregion
}
