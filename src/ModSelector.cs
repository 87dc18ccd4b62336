/*
 * Lists the user's mods and handles create, open, rename and delete. Show first unloads any loaded
 * mod, then fills rowsData from ModToolCreator.GetAvailableMods and hands it to the paged list.
 * Row ids are matched by value through GetSelectedRowData rather than used as positions, and
 * rename and delete rebuild the list afterwards. A new mod is created and loaded through
 * ModEditor, and the popup's Edit button then opens its main menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModSelector : PagedListHandler
{
    public ModVirtualKeyboard modVirtualKeyboard;
    public LoadModPanel       loadModOverlay;
    public ModEditor          modEditor;
    public PagedList          pagedList;

    private ModToolCreator modToolCreator;
    /// <summary>
    /// Row id of the pending deletion, kept between the erase click and the confirm callback.
    /// </summary>
    private ulong          tmpModToErase;
    private List<PagedListRowData> rowsData = new List<PagedListRowData>();

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show()
    {
        this.modToolCreator = FindObjectOfType<ModToolCreator>();
        // Done before listing, so no mod stays loaded while the user chooses.
        this.modToolCreator.UnloadMod();

        this.gameObject.SetActive(true);

        UpdateList();
    }

    public void OnClickBack()
    {
        modEditor.Back();
    }

    public void OnClickCreateNewMod()
    {
        int numOfMods = modToolCreator.GetNumOfMods();

        // At MAX_NUM_MODS or more the popup shows and the keyboard never opens.
        if(numOfMods >= ModConsts.MAX_NUM_MODS) {
            PopupOk.Instance.ShowPopup(ModText.MAX_NUM_MODS_REACHED);
            return;
        }

        List<string>  existingModNames = modToolCreator.GetModNames();
        System.Action<string, string> callback = OnModNameSubmit;

        modVirtualKeyboard.Show(string.Empty, ModText.MOD_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_MOD, ModText.VAL_MOD_NAME_EMPTY, ModText.VAL_MOD_NAME_REPEATED, existingModNames, callback);
    }

    internal override void OnClickEdit(ulong elementId) {
        // Opening a mod is handed to the loading overlay with the row id.
        loadModOverlay.Show(elementId);
    }

    internal override void OnClickEditName(ulong modId)
    {
        // Finds the row by id value; null when no row matches.
        PagedListRowData rowData = GetSelectedRowData(modId);

        string        selectedModName = rowData.title;
        List<string>  existingModNames = modToolCreator.GetModNames();
        System.Action<string, string> callback = OnChangeModName;

        modVirtualKeyboard.Show(selectedModName, ModText.MOD_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_MOD, ModText.VAL_MOD_NAME_EMPTY, ModText.VAL_MOD_NAME_REPEATED, existingModNames, callback);
    }

    internal override void OnClickErase(ulong elementId)
    {
        tmpModToErase = elementId;
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_MOD_DELETE, OnDeleteModConfirm);
    }

    private void OnDeleteModConfirm()
    {
        // The mod is removed by id, not by name.
        modToolCreator.RemoveMod(tmpModToErase);
        UpdateList();

        PopupOk.Instance.ShowPopup(ModText.COMPLETED_MOD_DELETE);
    }

    private void OnChangeModName(string oldName, string newName)
    {
        modToolCreator.RenameMod(oldName, newName);

        UpdateList();
    }

    private void OnModNameSubmit(string oldName, string newName)
    {
        modEditor.AddNewMod(newName);
        PopupOk.Instance.ShowPopup(ModText.COMPLETED_MOD_CREATE, ModText.BUTTON_EDIT, OnOkNewMod);
    }

    private void OnOkNewMod()
    {
        modEditor.ShowModMainMenu();
    }

    private PagedListRowData GetSelectedRowData(ulong modId)
    {
        for(int i = 0; i < rowsData.Count; ++i) {
            if(rowsData[i].id == modId) {
                return rowsData[i];
            }
        }

        return null;
    }

    private void UpdateList()
    {
        // The creator fills rowsData through ref before the paged list gets it.
        this.modToolCreator.GetAvailableMods(ref rowsData);
        this.pagedList.SetData(this.rowsData);
    }
}
