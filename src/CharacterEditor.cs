/*
 * Switches the character screen between the selector list and the settings view, and tracks the
 * current character. A character added with AddNewCharacter becomes current, and that is what the
 * parameterless ShowCharacterSettings opens.
 */
using UnityEngine;

public class CharacterEditor : MonoBehaviour
{
	public ModCreatorMenu modCreator;
	public ModDataManager modDataManager;
	public CharacterSelector characterSelector;
	public CharacterSettings characterSettings;

	private ModCharacter currCharacter;

	internal void AddNewCharacter(string name)
	{
		currCharacter = new ModCharacter(name);
		ModController.instance.AddCharacter(currCharacter);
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
		ShowCharacterSelector(showCreateNew);
	}

	internal void ShowCharacterSelector(bool showCreateNew = false)
	{
		characterSelector.Show(showCreateNew);
		characterSettings.Hide();
	}

	internal void ShowCharacterSettings()
	{
		characterSelector.Hide();
		characterSettings.Show(currCharacter.name);
	}

	internal void ShowCharacterSettings(string name)
	{
		// Looks the character up by name so that the settings view opens on it.
		currCharacter = ModController.instance.GetCharacter(name);
		ShowCharacterSettings();
	}
}
