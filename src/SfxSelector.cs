/*
 * Lists the mod's sound effects in a paged list and handles its row actions. UpdateList rebuilds
 * rowsData with ids equal to list positions. Each row handler turns the id back into a position
 * and finds the sfx by its title. Creating runs through several callbacks: a count limit check, a
 * name prompt, an asynchronous file dialog, reading the clip and handing it to SfxEditor. It ends
 * with a popup whose edit button opens the new sfx's settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class SfxSelector : PagedListHandler {
    #region External References
    [Header("External Refs")]
    public ModVirtualKeyboard modVirtualKeyboard;
    public ModDataManager modDataManager;
    public ContentImportPanel contentImportPanel;
    #endregion

    #region References
    [Header("Refs")]
    public SfxEditor sfxEditor;
    public PagedList pagedList;

    /// <summary>
    /// Replaced on each UpdateList, so a row id is valid only until the list is next rebuilt.
    /// </summary>
    private List<PagedListRowData> rowsData;
    /// <summary>
    /// Row id saved when the delete prompt opens and read when the delete is confirmed.
    /// </summary>
    private ulong tmpSfxToErase;
    /// <summary>
    /// Name the user entered, kept until the asynchronous file dialog returns.
    /// </summary>
    private string tmpNewName = string.Empty;
    #endregion

    internal void Hide() {
        this.gameObject.SetActive(false);
    }

    internal void Show(bool showCreateNew = false) {
        this.gameObject.SetActive(true);
        UpdateList();
        if (showCreateNew) {
            OnClickCreateNewSfx();
        }
    }

    #region OnClick - Others
    private void OnContentImport() {
        UpdateList();
    }

    internal override void OnClickEdit(ulong elementId) {
        PagedListRowData row = rowsData[(int)elementId];
        this.sfxEditor.ShowSfxSettings(row.title);
    }

    internal override void OnClickEditName(ulong elementId) {
        string oldName = rowsData[(int)elementId].title;
        // Existing display names are passed so the keyboard can reject a repeated name; the old
        // name comes back to OnChangeSfxName to find the sfx.
        modVirtualKeyboard.Show(oldName, ModText.SFX_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_SFX, ModText.VAL_SFX_NAME_EMPTY, ModText.VAL_SFX_NAME_REPEATED, modDataManager.GetSfxDisplayNames(), OnChangeSfxName);
    }

    internal override void OnClickErase(ulong elementId) {
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SFX_DELETE, OnDeleteSfxConfirm);
        tmpSfxToErase = elementId;
    }

    internal override void OnClickPreview(ulong elementId) {
        string displayName = rowsData[(int)elementId].title;
        ModSfx modSfx = ModController.instance.GetSfxByDisplayName(displayName);
        modSfx.Play();
    }
    #endregion

    #region OnClick
    public void OnClickBack() {
        this.sfxEditor.Back();
    }

    public void OnClickCreateNewSfx() {
        int numOfSfxs = ModController.instance.GetNumOfSfxs();
        // At or above the limit only a popup is shown, and no name is asked for.
        if (numOfSfxs >= ModConsts.MAX_NUM_SFXS) {
            PopupOk.Instance.ShowPopup(ModText.MAX_NUM_SFX_REACHED);
        }
        else modVirtualKeyboard.Show(string.Empty, ModText.SFX_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_SFX, ModText.VAL_SFX_NAME_EMPTY, ModText.VAL_SFX_NAME_REPEATED, modDataManager.GetSfxDisplayNames(), OnSfxNameSubmit);
    }

    public void OnClickImportSfx() {
        List<WorkshopItemData> otherModIdsSubscribed = FindObjectOfType<ModToolCreator>().GetOtherSubscribedMods();
        // Import is offered only when other subscribed mods exist; OnContentImport refreshes the
        // list afterwards.
        if (otherModIdsSubscribed.Count > 0) contentImportPanel.Show(ContentType.Sfxs, OnContentImport);
        else PopupOk.Instance.ShowPopup(ModText.NO_MOD_SUBSCRIPTION);
    }

    private void OnChangeSfxName(string oldName, string newName) {
        ModSfx modSfx = ModController.instance.GetSfxByDisplayName(oldName);
        modSfx.SetDisplayName(newName);
        UpdateList();
    }

    private void OnDeleteSfxConfirm() {
        PagedListRowData row = rowsData[(int)tmpSfxToErase];

        // Removal is by title, and the rebuilt list renumbers the remaining rows.
        ModController.instance.RemoveSfx(row.title);
        UpdateList();

        PopupOk.Instance.ShowPopup(ModText.COMPLETED_SFX_DELETE);
    }

    private void OnSfxSeleced(string path) {
        // An empty path, or a file that does not read as a clip, ends the flow with nothing added.
        if (string.IsNullOrEmpty(path)) return;

        AudioClip clip = ModHelpers_IO.ReadAudioClip(path);
        if (clip == null) return;

        if (clip != null) {
            this.sfxEditor.AddNewSfx(tmpNewName, clip);
            // Stored under the name entered before the dialog, together with the source file path.
            ModController.instance.StoreSfx(tmpNewName, path);
            // The edit button leads to OnOkNewSfx, which opens the settings of the sfx that
            // AddNewSfx just made current.
            PopupOk.Instance.ShowPopup(ModText.COMPLETED_SFX_CREATE, ModText.BUTTON_EDIT, OnOkNewSfx);
        }
    }

    private void OnSfxNameSubmit(string oldName, string newName) {
        tmpNewName = newName;
        modDataManager.ShowSfxSelectDialogAsync(OnSfxSeleced);
    }

    private void OnOkNewSfx() {
        this.sfxEditor.ShowSfxSettings();
    }
    #endregion

    #region Update
    private void UpdateList() {
        List<ModSfx> sfxs = ModController.instance.GetSfxs();

        rowsData = new List<PagedListRowData>();
        for (int i = 0; i < sfxs.Count; i++) {
            PagedListRowData row = new PagedListRowData();
            row.title = sfxs[i].GetDisplayName();
            // Ids are list positions, which the handlers cast back to index rowsData.
            row.id = (ulong)i; 
            rowsData.Add(row);
        }
        pagedList.SetData(rowsData);
    }
    #endregion
}
