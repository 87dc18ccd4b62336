/*
 * Extends SceneEditor to edit the scenes of one event. Show loads the named event and its scene 0.
 * LoadScene moves to another scene, first pre-filling an unedited option or outcome scene from an
 * earlier scene. ReloadUI then rebuilds every panel from currScene. The setters pass option text
 * to the current scene and love and stat choices to the event. All of these rely on the inherited
 * currEvent, currScene and currSceneIdx.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventSceneEditor : SceneEditor
{
    [Header("Event Refs")]
    public EventEditor eventEditor;
    public SceneOptionsPanel sceneOptionPanel;
    public SceneNavigationPanel sceneNavigationPanel;

    public void OnClickBack()
    {
        this.eventEditor.ShowEventSettings();
    }

    public void OnClickTag()
    {
        this.tagSelectPanel.Show(this.OnSelectTag);
    }

    public void OnClickValidate()
    {
        // Validates only the scene currently shown, collecting errors into the list it passes in.
        var listOfErrors = new List<ModError>();
        this.currEvent.ValidateScene(this.currSceneIdx, listOfErrors);
        ModHelpers_Validation.ShowSceneErrors(listOfErrors);
    }

    public void OnValueChangeSceneType()
    {
        // Flips the scene between option and dialog; ReloadUI then swaps which panel is active.
        bool newVal = !this.currScene.IsOptionScene;
        this.currScene.IsOptionScene = newVal;
        this.ReloadUI();
    }

    public void OnSelectTag(string tag)
    {
        // The tag goes into whichever panel is visible for the current scene kind.
        if (this.currScene.IsOptionScene)
        {
            this.sceneOptionPanel.InsertTag(tag);
        }
        else
        {
            this.sceneDialogPanel.InsertTag(tag);
        }
    }

    /// <summary>
    /// Copies the source scene into the current one only while the current scene has not been
    /// edited, so user changes are never overwritten.
    /// </summary>
    private void CopySceneIfHasntChanged(int idx)
    {
        if (!this.currScene.HasBeenEdited(this.currEvent))
        {
            ModScene sourceScene = this.currEvent.GetSceneAtIndex(idx);
            this.currScene.Copy(sourceScene);
        }
    }
    
    internal override void LoadScene(int sceneIdx)
    {
        this.currScene = this.currEvent.GetSceneAtIndex(sceneIdx);
        this.currSceneIdx = sceneIdx;
        
        // An option scene is pre-filled from the scene just before it; for example, scene 1 is
        // copied from scene 0.
        if (this.currScene.IsOptionScene)
        {
            int srcScene = sceneIdx - 1;
            this.CopySceneIfHasntChanged(srcScene);
        }
        else if (sceneIdx == this.currEvent.IndexSceneOfOption1Success ||
                 sceneIdx == this.currEvent.IndexSceneOfOption1Failure ||
                 sceneIdx == this.currEvent.IndexSceneOfOption2Success ||
                 sceneIdx == this.currEvent.IndexSceneOfOption2Failure)
        {
            // Each outcome scene is pre-filled from the scene before the option-1 success scene.
            // With the layout made by AddNewEvent, success is at 2, so all four outcomes copy
            // scene 1.
            int srcScene = this.currEvent.IndexSceneOfOption1Success - 1;
            this.CopySceneIfHasntChanged(srcScene);
        }

        // Both panels are reset before the reload, whichever one the scene will show.
        sceneOptionPanel.ResetState();
        sceneDialogPanel.ResetState();

        if (this.currScene != null)
        {
            this.ReloadUI();
        }
    }

    internal void ReloadUI()
    {
        bool isOption = this.currScene.IsOptionScene;

        this.eventNameLabel.text = "EVENT: " + this.currEvent.EventName;

        // Writes UIPopupList's private mSelectedItem by reflection instead of going through the
        // value property. If the field is missing, GetField returns null and SetValue throws.
        FieldInfo selectedInfo = typeof(UIPopupList).GetField("mSelectedItem", BindingFlags.NonPublic | BindingFlags.Instance);
        selectedInfo.SetValue(this.layoutPopupList, this.currScene.SceneLayout.ToString());
        this.layoutPanel.ReloadUI(this.currScene);
        this.backgroundPanel.ReloadUI(this.currScene);

        // Exactly one of the option and dialog panels is active, chosen by the scene kind.
        this.sceneOptionPanel.gameObject.SetActive(isOption);
        this.sceneDialogPanel.gameObject.SetActive(!isOption);

        if (isOption)
        {
            this.sceneOptionPanel.ReloadUI(this.currEvent, this.currScene);
        }
        else
        {
            this.sceneDialogPanel.ReloadUI(this.currScene.Text[NGameConstants.ELanguage.English], this.layoutPanel.GetLayoutNames(), this.currScene.WhoSpeaksNPC, true);
        }

        this.sceneNavigationPanel.ReloadUI(this.currEvent, this.currScene);

        // The play button is enabled only when the scene has a sound effect id.
        this.playSfxButton.isEnabled = !string.IsNullOrEmpty(this.currScene.SfxId);

        this.ReloadScenesLabel();
        this.ReloadValidation();
    }

    internal void Show(string eventName)
    {
        this.gameObject.SetActive(true);
        this.currEvent = ModController.instance.GetEvent(eventName);
        // Always opens at scene 0; LoadScene is not used for this first scene.
        this.currSceneIdx = 0;

        this.currScene = this.currEvent.GetSceneAtIndex(0);
        this.ReloadUI();
    }

    internal void SetTextOption1(string text)
    {
        this.currScene.SetTextOption1(text);
    }

    internal void SetTextOption2(string text)
    {
        this.currScene.SetTextOption2(text);
    }

    internal void SetLoveOption1(string love)
    {
        this.currEvent.SetLoveOption1(love);
    }

    internal void SetLoveOption2(string love)
    {
        this.currEvent.SetLoveOption2(love);
    }

    internal void SetStatOption1(NGameConstants.EStat estat)
    {
        this.currEvent.SetStatOption1(estat);
    }

    internal void SetStatOption2(NGameConstants.EStat estat)
    {
        this.currEvent.SetStatOption2(estat);
    }
}
