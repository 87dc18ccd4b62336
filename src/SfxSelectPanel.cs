/*
 * Lets the user pick a sound effect in two steps. Show opens an asset picker of SFX groups, and
 * the chosen group fills a paged list with either a character's voice ids or the custom SFX
 * display names. The PagedListHandler callbacks use a row position to find the id through
 * GetSfxId: the edit click previews, reports and closes the panel, while the erase click only
 * previews. The callback stored by Show receives the chosen id, or an empty string for silence.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxSelectPanel : PagedListHandler
{
	public ModDataManager modDataManager;
	public AssetSelectPanel assetSelectPanel;
	public PagedList pagedList;
	public UILabel noElemsAvailable;

	private ModCharacter currCharacter;

	private	List<PagedListRowData> rowsData;
	private System.Action<string> OnSfxSelect;

	/// <summary>
	/// Picker index 0 is silence, 1 is custom SFX, and 2 onwards maps to character index - 2.
	/// currCharacter stays null outside character groups, and GetSfxId relies on that.
	/// </summary>
	private void OnCharacterChange(int index, string name)
    {
        if (index == 0)
        {
            // Silence.
            currCharacter = null;
			OnSfxSelect(string.Empty);
            this.gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            // Custom Sfx
            currCharacter = null;
            UpdateListCustomSfx();
        }
        else 
        {
			int characterIndex = index - 2;
            currCharacter = modDataManager.GetCharacter(characterIndex);
            currCharacter.PlayRandomVoice();
			UpdateList();
        }
    }

    private void OnCharacterChangeCancel()
    {
        this.gameObject.SetActive(false);
    }

	private void OnCreateNewSfx()
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SCENEEDIT_TO_SFXEDIT, OnCreateNewSfxConfirm);
	}

	/// <summary>
	/// The panel closes before the SFX editor is opened through whichever ModCreatorMenu is found
	/// in the scene.
	/// </summary>
	private void OnCreateNewSfxConfirm()
	{
		this.gameObject.SetActive(false);

		ModCreatorMenu modCreatorMenu = Object.FindObjectOfType<ModCreatorMenu>();
		modCreatorMenu.ShowSfxEditor(true);
	}

	public void OnClickBack()
	{
		this.gameObject.SetActive(false);
	}

	public void Show(System.Action<string> OnSfxSelect)
	{
		this.gameObject.SetActive(true);

		string[] sfxGroupNames = null;
		Sprite[] icons = null;

		modDataManager.GetSfxGroups(out sfxGroupNames, out icons);
		assetSelectPanel.Show(icons, sfxGroupNames, ModText.SELECT_CHARACTER, OnCharacterChange, OnCreateNewSfx, OnCharacterChangeCancel);

		this.OnSfxSelect = OnSfxSelect;
	}

	/// <summary>
	/// Plays the selected row, hands its id to the stored callback and closes the panel.
	/// </summary>
	internal override void OnClickEdit(ulong elementIdx)
	{
		string sfxId = GetSfxId(elementIdx);

		PlaySfx(sfxId);
		OnSfxSelect(sfxId);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The erase click is used only to preview the sound; nothing is removed.
	/// </summary>
	internal override void OnClickErase(ulong elementIdx)
	{
		string sfxId = GetSfxId(elementIdx);
		PlaySfx(sfxId);
	}

	/// <summary>
	/// A character row's title is already the voice id. A custom row's title is a display name that
	/// is looked up to get its codename.
	/// </summary>
	private string GetSfxId(ulong elementIdx)
	{
		if (currCharacter != null)
		{
			return rowsData[(int)elementIdx].title;
		}
		else
		{
			string sfxName = rowsData[(int)elementIdx].title;
			var sfxMod = ModController.instance.GetSfxByDisplayName(sfxName);

			return sfxMod.codename;
		}
	}
	
	/// <summary>
	/// Stops both categories at once (the 0f argument) so a preview never overlaps an earlier one.
	/// </summary>
	private void PlaySfx(string sfxId)
	{
		// Stop all SFX currently playing
		AudioController.StopCategory("VOICE", 0f);
		AudioController.StopCategory("CustomSFX", 0f);

		AudioController.Play(sfxId);
	}

	private void UpdateList()
	{
		rowsData = new List<PagedListRowData>();

		for (int i = 0; i < currCharacter.voiceIdList.Count; i++)
        {
            PagedListRowData rowData = new PagedListRowData();
			rowData.title = currCharacter.voiceIdList[i];
			// The row id is the list position, and that position is what the click handlers
			// receive as elementIdx.
			rowData.id = (ulong) i;
            rowsData.Add(rowData);
        }

		pagedList.SetData(rowsData, 0);
		noElemsAvailable.text = ModText.NO_SFX_CHARACTER;
    }

	private void UpdateListCustomSfx()
	{
		rowsData = new List<PagedListRowData>();

		var sfxMods = ModController.instance.GetSfxs();

		for (int i = 0; i < sfxMods.Count; i++)
        {
            PagedListRowData rowData = new PagedListRowData();
			rowData.title = sfxMods[i].GetDisplayName();
			rowData.id = (ulong) i;
            rowsData.Add(rowData);
        }

		pagedList.SetData(rowsData, 0);
		noElemsAvailable.text = ModText.NO_SFX_CUSTOM;
	}
}
