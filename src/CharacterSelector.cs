/*
 * Lists characters in a paged list with per-row edit, rename, delete and validate actions, plus
 * create and import. The list is rebuilt from ModController after each change; each row's id is
 * its index, and each row also records whether the character passes validation. Creating a
 * character needs only a name: it is added at once, and a popup offers to open its settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelector : PagedListHandler
{
	#region REFERENCES

	[Header("External Refs")]
	public ModVirtualKeyboard modVirtualKeyboard;
	public ModDataManager modDataManager;
	public ContentImportPanel contentImportPanel;

	[Header("Refs")]
	public CharacterEditor characterEditor;
	public PagedList pagedList;

	#endregion
	//--------------------------------------------------------------------------
	#region FIELDS

	private List<PagedListRowData> rowsData;
	/// <summary>
	/// Row index kept from the erase click until the confirm popup's callback reads it.
	/// </summary>
	private ulong tmpCharacterToErase;

	#endregion
	//--------------------------------------------------------------------------
	#region HANDLER-METHODS

	private void OnContentImport()
	{
		UpdateList();
	}
	
	internal override void OnClickEdit(ulong elementIdx)
	{
		var rowData = rowsData[(int)elementIdx];
		characterEditor.ShowCharacterSettings(rowData.title);
	}

	internal override void OnClickEditName(ulong elementId)
	{
		var rowData = rowsData[(int) elementId];
		string currName = rowData.title;
		// The existing names are handed to the keyboard for its repeated-name check.
		modVirtualKeyboard.Show(currName, ModText.CHARACTER_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_CHARACTER, ModText.VAL_CHARACTER_NAME_EMPTY, ModText.VAL_CHARACTER_NAME_REPEATED, modDataManager.GetCharacterNames(), OnChangeCharacterName);
	}

	internal override void OnClickErase(ulong elementId)
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_CHARACTER_DELETE, OnDeleteCharacterConfirm);
		tmpCharacterToErase = elementId;
	}

	internal override void OnClickValidate(ulong elementId)
	{
		// The row title is the character name, which ModController uses as the lookup key.
		var characterName = rowsData[(int) elementId].title;
		ModCharacter character = ModController.instance.GetCharacter(characterName);

		// Here Validate returns the error list instead of filling one passed in.
		var errors = character.Validate();

		ModHelpers_Validation.ShowCharacterErrors(errors);
	}

	#endregion
	//--------------------------------------------------------------------------
	#region PUBLIC-METHODS

	public void OnClickBack()
	{
		characterEditor.Back();
	}

	public void OnClickCreateNewCharacter()
	{
		int currNumCharacters = ModController.instance.GetNumOfCharacters();

		// At or above the maximum, the popup shows and no keyboard opens.
		if (currNumCharacters >= ModConsts.MAX_NUM_CHARACTERS)
		{
			PopupOk.Instance.ShowPopup(ModText.MAX_NUM_CHARACTERS_REACHED);
			return;
		}

		modVirtualKeyboard.Show(string.Empty, ModText.CHARACTER_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_CHARACTER, ModText.VAL_CHARACTER_NAME_EMPTY, ModText.VAL_CHARACTER_NAME_REPEATED, modDataManager.GetCharacterNames(), OnCharacterNameSubmit);
	}

	public void OnClickImportCharacter()
	{
		var subscribedMods = FindObjectOfType<ModToolCreator>().GetOtherSubscribedMods();

		if (subscribedMods.Count > 0)
			contentImportPanel.Show(ContentType.Characters, OnContentImport);
		else
			PopupOk.Instance.ShowPopup(ModText.NO_MOD_SUBSCRIPTION);
	}

	#endregion
	//--------------------------------------------------------------------------
	#region PRIVATE-METHODS

	private void OnChangeCharacterName(string oldName, string newName)
	{
		var character = ModController.instance.GetCharacter(oldName);
		character.SetName(newName);
		UpdateList();
	}

	private void OnCharacterNameSubmit(string oldName, string newName)
	{		
		// Only newName matters here, because the keyboard was opened with an empty starting text.
		characterEditor.AddNewCharacter(newName);
		PopupOk.Instance.ShowPopup(ModText.COMPLETED_CHARACTER_CREATE, ModText.BUTTON_EDIT, OnOkNewCharacter);
	}

	private void OnDeleteCharacterConfirm()
	{
		// Reads the row saved at erase time, before the list is rebuilt.
		PagedListRowData character = rowsData[(int) tmpCharacterToErase];
		ModController.instance.RemoveCharacter(character.title);
		UpdateList();
		PopupOk.Instance.ShowPopup(ModText.COMPLETED_CHARACTER_DELETE);
	}

	private void OnOkNewCharacter()
	{
		characterEditor.ShowCharacterSettings();
	}

	#endregion

	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show(bool showCreateNew = false)
	{
		gameObject.SetActive(true);
		UpdateList();

		if (showCreateNew)
			OnClickCreateNewCharacter();
	}

	private void UpdateList()
	{
		var characters = ModController.instance.GetCharacters();
		rowsData = new List<PagedListRowData>();

		for (var i = 0; i < characters.Count; i++)
		{
			PagedListRowData rowData = new PagedListRowData();
			var character = characters[i];
			rowData.title = character.name;
			// Stored on each row so the list can show the validation state. It only changes when
			// UpdateList runs again.
			rowData.validationState = character.IsValidationOk();
			rowData.id = (ulong)i;
			rowsData.Add(rowData);
		}

		pagedList.SetData(rowsData);
	}
}
