/*
 * Shows all endings in a paged list and routes row actions to create, rename, delete, validate or
 * edit. UpdateList rebuilds rowsData from ModController's ending events, using each row's position
 * as its id. The row callbacks index rowsData with that id, so the list must be rebuilt after
 * every change to the endings.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndingSelector : PagedListHandler
{
	public ModVirtualKeyboard modVirtualKeyboard;
	public EndingEditor endingEditor;
	public PagedList pagedList = null;

	List<PagedListRowData> rowsData;

	/// <summary>
	/// Holds the row id between the delete request and its confirmation callback.
	/// </summary>
	ulong tmpEndingToErase;

	#region Button Callbacks

	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show()
	{
		gameObject.SetActive(true);
		UpdateList();
	}

	public void OnClickBack()
	{
		endingEditor.Back();
	}

	public void OnClickCreateNewEnding()
	{
		int currEndings = ModController.instance.GetNumOfEndings();
		bool isListFull = currEndings >= ModConsts.MAX_NUM_ENDINGS;
		if (isListFull) // max 50 endings
		{
			PopupOk.Instance.ShowPopup(ModText.MAX_NUM_ENDINGS_REACHED);
			return;
		}

		modVirtualKeyboard.Show(string.Empty, ModText.ENDING_NAME_TOOLTIP,
			ModConsts.MAX_NAME_LENGTH_ENDING,
			ModText.VAL_ENDING_NAME_EMPTY, ModText.VAL_ENDING_NAME_REPEATED,
			ModController.instance.GetEventNames(), OnEndingNameSubmit);
	}

	internal override void OnClickEdit(ulong elementIdx)
	{
		PagedListRowData rowData = rowsData[(int)elementIdx];
		endingEditor.ShowEndingSettings(rowData.title);
	}

	internal override void OnClickEditName(ulong elementId)
	{
		string title = rowsData[(int)elementId].title;
		modVirtualKeyboard.Show(title, ModText.ENDING_NAME_TOOLTIP,
			ModConsts.MAX_NAME_LENGTH_ENDING,
			ModText.VAL_ENDING_NAME_EMPTY, ModText.VAL_ENDING_NAME_REPEATED,
			ModController.instance.GetEventNames(), OnChangeEventName);
	}

	internal override void OnClickErase(ulong elementId)
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_ENDING_DELETE,	OnDeleteEndingConfirm);
		// The id is stored after the popup opens. It is read only when the user confirms.
		tmpEndingToErase = elementId;
	}

	internal override void OnClickValidate(ulong elementId)
	{
		string title = rowsData[(int)elementId].title;
		ModEvent modEvent = ModController.instance.GetEvent(title);

		List<ModError> errors = modEvent.Validate();
		ModHelpers_Validation.ShowEndingErrors(errors);
	}

	void OnChangeEventName(string oldName, string newName)
	{
		ModEvent modEvent = ModController.instance.GetEvent(oldName);
		modEvent.SetEventName(newName);

		UpdateList();			
	}

	void OnDeleteEndingConfirm()
	{
		string title = rowsData[(int)tmpEndingToErase].title;
		ModController.instance.RemoveEvent(title);

		UpdateList();
		PopupOk.Instance.ShowPopup(ModText.COMPLETED_ENDING_DELETE);
	}

	void OnEndingNameSubmit(string oldName, string newName)
	{
		endingEditor.AddNewEnding(newName);
		// AddNewEnding has made the new ending current, so the Edit button in the popup opens its
		// settings.
		PopupOk.Instance.ShowPopup(ModText.COMPLETED_ENDING_CREATE, ModText.BUTTON_EDIT, OnOkNewEnding);
	}

	void OnOkNewEnding()
	{
		endingEditor.ShowEndingSettings();
	}

	#endregion

	void UpdateList()
	{
		List<ModEvent> endingEvents = ModController.instance.GetEndingEvents();

		rowsData = new List<PagedListRowData>();
		for (int i = 0; i < endingEvents.Count; i++)
		{
			PagedListRowData rowData = new PagedListRowData();

			ModEvent modEvent = endingEvents[i];
			rowData.title = modEvent.EventName;
			rowData.validationState = modEvent.IsValidationOk();
			// The id is the row's index in rowsData, and the row callbacks cast it back to look
			// the row up.
			rowData.id = (ulong)i;

			rowsData.Add(rowData);
		}

		pagedList.SetData(rowsData);
	}
}
