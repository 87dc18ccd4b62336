/*
 * Lists the mod's backgrounds in a paged list and handles the row actions and the creation flow.
 * Rows are rebuilt from ModController on every Show, import, rename and delete, and each row's id
 * is its position in that list, so the row handlers index rowsData directly. Creating a background
 * is a chain of callbacks: name entry on the virtual keyboard, then image selection, then a sprite
 * check, then registration, then a popup that can open the settings view.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundSelector : PagedListHandler
{
	#region REFERENCES

	[Header("External Refs")]
	public ModVirtualKeyboard modVirtualKeyboard;
	public ModDataManager modDataManager;
	public ContentImportPanel contentImportPanel;

	[Header("Refs")]
	public BackgroundEditor backgroundEditor;
	public PagedList pagedList;

	#endregion
	//--------------------------------------------------------------------------
	#region FIELDS

	private List<PagedListRowData> rowsData;
	/// <summary>
	/// Row index kept from the erase click until the confirm popup's callback reads it.
	/// </summary>
	private ulong tmpBackgroundToErase;
	/// <summary>
	/// Name entered on the keyboard, held until the asynchronous image dialog calls back.
	/// </summary>
	private string tmpNewName = string.Empty;

	#endregion
	//--------------------------------------------------------------------------
	#region HANDLER-METHODS

	private void OnContentImport()
	{
		UpdateList();
	}

	internal override void OnClickEdit(ulong elementIdx)
	{
		// elementIdx matches the row position because UpdateList sets each id to its loop index.
		// The row title is the background codename.
		var rowData = rowsData[(int)elementIdx];
		backgroundEditor.ShowBackgroundSettings(rowData.title);
	}

	internal override void OnClickEditName(ulong elementId)
	{
		var rowData = rowsData[(int) elementId];
		string currName = rowData.title;
		// The existing names are passed to the keyboard for its repeated-name check.
		modVirtualKeyboard.Show(currName, ModText.BACKGROUND_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_BACKGROUND, ModText.VAL_BACKGROUND_NAME_EMPTY,ModText.VAL_BACKGROUND_NAME_REPEATED, modDataManager.GetBackgroundNames(), OnChangeBackgroundName);
	}

	internal override void OnClickErase(ulong elementId)
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_BACKGROUND_DELETE, OnDeleteBackgroundConfirm);
		tmpBackgroundToErase = elementId;
	}

	#endregion
	//--------------------------------------------------------------------------
	#region PUBLIC-METHODS

	public void OnClickBack()
	{
		backgroundEditor.Back();
	}

	public void OnClickCreateNewBackground()
	{
		// The limit is checked before the keyboard opens, so at the maximum no name is asked for.
		int currNumBackgrounds = ModController.instance.GetNumOfBackgrounds();

		if (currNumBackgrounds >= ModConsts.MAX_NUM_BACKGROUNDS)
		{
			PopupOk.Instance.ShowPopup(ModText.MAX_NUM_BACKGROUNDS_REACHED);
			return;
		}

		modVirtualKeyboard.Show(string.Empty, ModText.BACKGROUND_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_BACKGROUND, ModText.VAL_BACKGROUND_NAME_EMPTY, ModText.VAL_BACKGROUND_NAME_REPEATED, modDataManager.GetBackgroundNames(), OnBackgroundNameSubmit);
	}

	public void OnClickImportBackground()
	{
		// With no other subscribed mods there is nothing to import, so a popup is shown instead of
		// the panel.
		var subscribedMods = FindObjectOfType<ModToolCreator>().GetOtherSubscribedMods();

		if (subscribedMods.Count > 0)
			contentImportPanel.Show(ContentType.Backgrounds, OnContentImport);
		else
			PopupOk.Instance.ShowPopup(ModText.NO_MOD_SUBSCRIPTION);
	}

	#endregion //PUBLIC METHODS
	#region PRIVATE-METHODS

	private void OnBackgroundImageSeleced(string path)
	{
		// An empty path means no file was chosen. Creation stops, and tmpNewName stays until the
		// next name submit overwrites it.
		if (string.IsNullOrEmpty(path))
			return;

		string errorMessage = ModText.GetBackgroundFormatMessage();

		int expectedWidth = ModConsts.BACKGROUND_IMAGE_WIDTH;
		int expectedHeight = ModConsts.BACKGROUND_IMAGE_HEIGHT;
		// ReadSprite is given the expected size and the error text. A null result ends creation
		// with nothing stored or added.
		var sprite = ModHelpers_IO.ReadSprite(path, expectedWidth, expectedHeight, -1, -1, errorMessage);

		if (sprite == null)
			return;

		// The image is stored under the new codename before the background is added. Pressing the
		// popup's edit button opens the settings for it through the editor's current background.
		ModController.instance.StoreBackgroundImage(tmpNewName, path);
		backgroundEditor.AddNewBackground(tmpNewName, sprite);
		PopupOk.Instance.ShowPopup(ModText.COMPLETED_BACKGROUND_CREATE, ModText.BUTTON_EDIT, OnOkNewBackground);
	}

	private void OnBackgroundNameSubmit(string oldName, string newName)
	{
		tmpNewName = newName;
		modDataManager.ShowImageSelectDialogAsync(OnBackgroundImageSeleced, "1276w x 1076h");
	}

	private void OnChangeBackgroundName(string oldName, string newName)
	{
		// The lookup uses the old name, so the rename happens on the existing object. The list is
		// then rebuilt to show the new title.
		var background = ModController.instance.GetBackground(oldName);
		background.SetName(newName);
		UpdateList();
	}

	private void OnDeleteBackgroundConfirm()
	{
		// Reads rowsData as it stood when erase was clicked. UpdateList then rebuilds it without
		// the removed entry.
		var background = rowsData[(int)tmpBackgroundToErase];
		ModController.instance.RemoveBackground(background.title);
		UpdateList();
		PopupOk.Instance.ShowPopup(ModText.COMPLETED_BACKGROUND_DELETE);
	}

	private void OnOkNewBackground()
	{
		backgroundEditor.ShowBackgroundSettings();
	}

	private void UpdateList()
	{
		var backgrounds = ModController.instance.GetBackgrounds();
		// A fresh list is built each time, so ids run from 0 to n-1 in ModController order.
		rowsData = new List<PagedListRowData>();

		for (var i = 0; i < backgrounds.Count; i++)
		{
			PagedListRowData rowData = new PagedListRowData();
			rowData.title = backgrounds[i].codename;
			rowData.id = (ulong)i;
			rowsData.Add(rowData);
		}

		pagedList.SetData(rowsData);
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

		// Lets a caller open the selector straight into the create flow, which still checks the
		// limit.
		if (showCreateNew)
			OnClickCreateNewBackground();
	}
}
