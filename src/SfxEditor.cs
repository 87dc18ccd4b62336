/*
 * Switches between the sfx list (SfxSelector) and the settings of one sfx (SfxSettings), showing
 * one and hiding the other. currSfx holds the sfx that the settings view opens. AddNewSfx creates,
 * registers and stores a new sfx and makes it current, so calling the parameterless
 * ShowSfxSettings right after it opens that new sfx.
 */
using UnityEngine;

public class SfxEditor : MonoBehaviour {

    public ModCreatorMenu modCreator;
    public ModDataManager modDataManager;
    public SfxSelector sfxSelector;
    public SfxSettings sfxSettings;

    private ModSfx currSfx;

    internal void AddNewSfx(string displayName, AudioClip audioClip) {
        string content_id = ModController.instance.modId.ToString();
        this.currSfx = new ModSfx(content_id, displayName, audioClip);
        this.currSfx.RegisterInAudioToolkit();
       
        ModController.instance.AddSfx(this.currSfx);
    }

    internal void Back() {
        modCreator.ShowModEditorAtMainMenu();
    }

    internal void Hide() {
        gameObject.SetActive(false);
    }

    internal void Show(bool showCreateNew = false) {
        gameObject.SetActive(true);
        ShowSfxSelector(showCreateNew);
    }

    internal void ShowSfxSelector(bool showCreateNew = false) {
        this.sfxSelector.Show(showCreateNew);
        this.sfxSettings.Hide();
    }

    internal void ShowSfxSettings(string displayName) {
        this.currSfx = ModController.instance.GetSfxByDisplayName(displayName);
        ShowSfxSettings();
    }

    internal void ShowSfxSettings() {
        this.sfxSelector.Hide();
        this.sfxSettings.Show(this.currSfx);
    }
}
