/*
 * Switches the background screen between the selector list and the settings view, and tracks which
 * background is current. A background created with AddNewBackground is registered with
 * ModController and becomes current, and the parameterless ShowBackgroundSettings opens that
 * current one.
 */
using UnityEngine;

public class BackgroundEditor : MonoBehaviour
{
	public ModCreatorMenu modCreator;
	public ModDataManager modDataManager;
	public BackgroundSelector backgroundSelector;
	public BackgroundSettings backgroundSettings;

	/// <summary>
	/// Set by AddNewBackground or by the codename overload of ShowBackgroundSettings. The
	/// parameterless overload reads it, so one of those must run first.
	/// </summary>
	private ModBackground currBackground;

	internal void AddNewBackground(string codename, Sprite sprite)
	{
		currBackground = new ModBackground();
		currBackground.codename = codename;
		currBackground.sprite = sprite;
		ModController.instance.AddBackground(currBackground);
	}

	internal void Back()
	{
		modCreator.ShowModEditorAtMainMenu();
	}

	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show(bool showCreateNew = false)
	{
		gameObject.SetActive(true);
		ShowBackgroundSelector(showCreateNew);
	}

	internal void ShowBackgroundSelector(bool showCreateNew = false)
	{
		backgroundSelector.Show(showCreateNew);
		backgroundSettings.Hide();
	}

	internal void ShowBackgroundSettings()
	{
		backgroundSelector.Hide();
		backgroundSettings.Show(currBackground.codename);
	}

	internal void ShowBackgroundSettings(string codename)
	{
		currBackground = ModController.instance.GetBackground(codename);
		ShowBackgroundSettings();
	}
}
