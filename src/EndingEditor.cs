/*
 * Switches between the four ending sub-panels (selector, settings, requirements, scene editor) and
 * holds the ending they work on. Each Show method activates one panel and hides the other three.
 * Settings, requirements and the scene editor all read currEnding, so it must be set first, either
 * by AddNewEnding or by ShowEndingSettings(string).
 */
using UnityEngine;

public class EndingEditor : MonoBehaviour
{
	public ModCreatorMenu modCreator = null;
	public EndingRequirements endingRequirements = null;
	public EndingSelector endingSelector = null;
	public EndingSettings endingSettings = null;
	public EndingSceneEditor endingSceneEditor = null;

	ModEvent currEnding = null;

	#region Public methods

	/// <summary>
	/// Builds a Special event with no school location, marks it as a secret ending with one scene,
	/// and registers it with ModController. It also becomes currEnding, so a later
	/// ShowEndingSettings opens it.
	/// </summary>
	internal void AddNewEnding(string eventName)
	{
		// Create the new event instance
		currEnding = new ModEvent();
		currEnding.EventName = eventName;
		currEnding.EventType = NGameConstants.EEventType.Special;
		currEnding.Location = NGameConstants.ESchoolLocation.None;
		currEnding.IsSecretEnding(true);
		currEnding.AddScene(true);

		// Add this instance to the Main Mod class
		ModController.instance.AddEvent(currEnding);
	}

	internal void Back()
	{
		modCreator.ShowModEditorAtMainMenu();
	}

	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show()
	{
		gameObject.SetActive(true);
		ShowEndingSelector();
	}

	internal void ShowEndingRequirements()
	{
		endingRequirements.Show(currEnding);
		endingSelector.Hide();
		endingSettings.Hide();
		endingSceneEditor.Hide();
	}

	internal void ShowEndingSceneEditor()
	{
		endingRequirements.Hide();
		endingSelector.Hide();
		endingSettings.Hide();
		endingSceneEditor.Show(currEnding.EventName);
	}

	internal void ShowEndingSelector()
	{
		endingRequirements.Hide();
		endingSelector.Show();
		endingSettings.Hide();
		endingSceneEditor.Hide();
	}

	internal void ShowEndingSettings()
	{
		endingRequirements.Hide();
		endingSelector.Hide();
		endingSettings.Show(currEnding.EventName);
		endingSceneEditor.Hide();
	}

	internal void ShowEndingSettings(string eventName)
	{
		// Looks up the ending by name before showing settings, so the parameterless overload has
		// an ending to use.
		currEnding = ModController.instance.GetEvent(eventName);
		ShowEndingSettings();
	}
	#endregion
}
