/*
 * Switches between the four event sub-panels (selector, settings, scene editor, continuity),
 * showing one and hiding the rest. It also holds the event being edited. currEvent is set by
 * AddNewEvent or by ShowEventSettings(string), and the parameterless ShowEventSettings,
 * ShowEventSceneEditor and ShowEventContinuity pass it on. So one of those two must have run
 * before any of the three is used.
 */
using UnityEngine;

public class EventEditor : MonoBehaviour
{
    public ModCreatorMenu modCreator;

    public EventContinuity eventContinuity;
    public EventSelector eventSelector;
    public EventSettings eventSettings;
    public EventSceneEditor eventSceneEditor;

    private ModEvent currEvent;

    /// <summary>
    /// Builds a Normal event with no location and six scenes, then registers it with ModController.
    /// Scene 0 is a dialog scene and scene 1 is the option scene. Scenes 2 to 5 are the outcomes,
    /// which the index fields below assume were added in creation order. currEvent is left pointing
    /// at the new event, so a later ShowEventSettings() opens it.
    /// </summary>
    internal void AddNewEvent(string eventName)
    {
        // Create new event
        currEvent = new ModEvent();
        currEvent.EventName = eventName;
        currEvent.EventType = NGameConstants.EEventType.Normal;
        currEvent.Location = NGameConstants.ESchoolLocation.None;

        // First scene of event
        // Dialog scene
        currEvent.AddScene(false);

        // Second scene of event
        //Option scene
        ModScene firstOptScene = currEvent.AddScene(false);
        // The option scene starts with empty English text for both options and no speaking NPC.
        firstOptScene.IsOptionScene = true;
        firstOptScene.Text[NGameConstants.ELanguage.English] = string.Empty;
        firstOptScene.TextOption2[NGameConstants.ELanguage.English] = string.Empty;

        currEvent.AddScene(false);
        currEvent.AddScene(false);

        currEvent.AddScene(false);
        currEvent.AddScene(false);
        
        firstOptScene.WhoSpeaksNPC = string.Empty;

        currEvent.IndexSceneOfOption1Success = 2;
        currEvent.IndexSceneOfOption1Failure = 3;
        currEvent.IndexSceneOfOption2Success = 4;
        currEvent.IndexSceneOfOption2Failure = 5;

        // Add event to list
        ModController.instance.AddEvent(currEvent);
    }

    internal void Back()
    {
        // Returns to the mod creator's main menu.
        this.modCreator.ShowModEditorAtMainMenu();
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show()
    {
        this.gameObject.SetActive(true);
        // Opening the event editor always starts at the event list.
        this.ShowEventSelector();
    }

    internal void ShowEventContinuity()
    {
        this.eventContinuity.Show(this.currEvent);
        this.eventSelector.Hide();
        this.eventSettings.Hide();
        this.eventSceneEditor.Hide();
    }

    internal void ShowEventSceneEditor()
    {
        this.eventContinuity.Hide();
        this.eventSelector.Hide();
        this.eventSettings.Hide();
        this.eventSceneEditor.Show(this.currEvent.EventName);
    }

    internal void ShowEventSelector()
    {
        this.eventContinuity.Hide();
        this.eventSelector.Show();
        this.eventSettings.Hide();
        this.eventSceneEditor.Hide();
    }

    internal void ShowEventSettings()
    {
        this.eventContinuity.Hide();
        this.eventSelector.Hide();
        this.eventSettings.Show(this.currEvent.EventName);
        this.eventSceneEditor.Hide();
    }
    
    internal void ShowEventSettings(string eventName)
    {
        // Looks the event up by name and makes it current before showing its settings.
        this.currEvent = ModController.instance.GetEvent(eventName);
        this.ShowEventSettings();
    }
}
