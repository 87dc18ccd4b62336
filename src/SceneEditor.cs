/*
 * Holds the event being edited, its current scene and that scene's index, and acts as the point
 * through which the dialog, background, layout and sfx panels change them. Setters forward to
 * currScene or currEvent. Navigation methods adjust currSceneIdx before calling LoadScene, which
 * on this type has an empty virtual body. Layout and sfx changes also refresh the dependent
 * panels, and ReloadValidation recomputes the error list for the current scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneEditor : MonoBehaviour {

    #region References - External
    [Header("External Refs")]
    public SfxSelectPanel sfxSelectPanel;
    public TagSelectPanel tagSelectPanel;
    #endregion

    #region References - Internal
    [Header("Internal Refs")]
    public SceneDialogPanel sceneDialogPanel;
    public BackgroundPanel backgroundPanel;
    public LayoutPanel layoutPanel;

    public UIPopupList layoutPopupList;

    public UIButton playSfxButton;

    public ValidationPanel validationPanel;

    public UILabel eventNameLabel;
    public UILabel numOfScenesLabel;
    #endregion

    #region Variables
    internal ModScene currScene;
    internal ModEvent currEvent;
    internal int currSceneIdx;
    #endregion

    #region OnClick
    internal void OnSfxSelect(string sfxId) {
        currScene.SetSfx(sfxId);
        // The play button follows the stored id, so clearing the sound disables it.
        playSfxButton.isEnabled = !string.IsNullOrEmpty(currScene.SfxId);
    }

    public void OnClickSaveScenes() {
        ModController.instance.StoreEvents();
    }

    public void OnClickSfx() {
        sfxSelectPanel.Show(OnSfxSelect);
    }

    public void OnClickPlaySfx() {
        // An id with no mod sfx behind it is played through the static ModSfx.Play overload
        // instead.
        ModSfx modSfx = ModController.instance.GetSfx(currScene.SfxId);
        if (modSfx == null) {
            ModSfx.Play(currScene.SfxId);
        }
        else {
            modSfx.Play();
        }
    }

    public void OnValueChangeLayout(UIPopupList popup) {
        // The popup's value text must equal an enum member name, or Enum.Parse throws.
        NGameConstants.EEventLayoutType newLayout = (NGameConstants.EEventLayoutType)System.Enum.Parse(typeof(NGameConstants.EEventLayoutType), popup.value);
        currScene.SetSceneLayout(newLayout);
        layoutPanel.ReloadUI(currScene);
        // Runs after the layout panel reload because the speaker list is built from its new layout
        // names; option scenes have no speaker.
        if (!currScene.IsOptionScene) sceneDialogPanel.ReloadSpeakerAfterCharacterChange(currScene.WhoSpeaksNPC, layoutPanel.GetLayoutNames());
        ReloadValidation();
    }
    #endregion

    #region Methods
    internal void Hide() {
        gameObject.SetActive(false);
    }

    internal void InsertAfterCurrentScene(bool isEnding) {
        // Incrementing first places the new scene right after the current one; from index 2 it is
        // inserted and loaded at 3.
        currSceneIdx++;
        currEvent.InsertSceneAtIndex(currSceneIdx, isEnding);
        LoadScene(currSceneIdx);
    }

    internal virtual void LoadScene(int sceneIdx) {
    }

    internal void LoadNextScene() {
        currSceneIdx++;
        LoadScene(currSceneIdx);
    }

    internal void LoadPrevScene() {
        // Stops at the first scene.
        if (currSceneIdx == 0) return;
        currSceneIdx--;
        LoadScene(currSceneIdx);
    }

    internal void ReloadSpeakerAfterCharacterChange(List<string> layoutNames) {
        if (!currScene.IsOptionScene) sceneDialogPanel.ReloadSpeakerAfterCharacterChange(currScene.WhoSpeaksNPC, layoutNames);
    }

    internal void ReloadValidation() {
        List<ModError> modErrors = new List<ModError>();
        // A new list is built on each call, so errors from an earlier scene or edit do not carry
        // over.
        currEvent.ValidateScene(currSceneIdx,modErrors);
        validationPanel.ReloadUI(modErrors);
    }

    internal void RemoveCurrentScene() {
        currEvent.RemoveSceneAtIdx(currSceneIdx);
        // Moves to the preceding scene; removing scene 3 loads scene 2.
        currSceneIdx--;
        LoadScene(currSceneIdx);
    }

    internal void SetBackground(string bgId) {
        currScene.SetBackground(bgId);
    }

    internal void SetEndingImage(string bgId) {
        // Stored on the event, not on the current scene.
        currEvent.SetEndingImage(bgId);
    }

    internal void SetLayoutCharacter(int idx, ModCharacterData character) {
        currScene.SetLayoutCharacter(idx, character);
    }

    internal void SetTextDialog(string text) {
        currScene.SetTextDialog(text);
    }

    internal void SetWhoSpeaks(string whoSpeaksName) {
        currScene.SetWhoSpeaks(whoSpeaksName);
    }

    protected void ReloadScenesLabel() {
        if (currScene.IsOptionScene) {
            numOfScenesLabel.gameObject.SetActive(false);
        }
        else {
            // One-based position over the event's scene count; index 0 of 4 shows "1/4".
            numOfScenesLabel.text = (currSceneIdx + 1) + "/" + currEvent.EventScenes.Length;
            numOfScenesLabel.gameObject.SetActive(true);
        }
    }
    #endregion
}
