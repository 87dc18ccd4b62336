/*
 * Lists the current mod's items in a paged list and sends each row action (edit, rename, erase,
 * validate) and the create and import buttons on to ModController, ItemEditor and the popups.
 * UpdateList rebuilds rowsData from ModController.GetItems and gives each row an id equal to its
 * position. Every row handler therefore turns the id straight back into an index into rowsData.
 * Any change to the item set (rename, delete, import) calls UpdateList again so those indexes keep
 * matching the controller's order, and Show builds the list before any row action can run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSelector : PagedListHandler
{
    public ModVirtualKeyboard modVirtualKeyboard;
    public ContentImportPanel contentImportPanel;
    public ItemEditor         itemEditor;
    public PagedList          pagedList;

    /// <summary>
    /// Rebuilt by UpdateList; row n holds the item at position n of ModController.GetItems.
    /// </summary>
    private List<PagedListRowData> rowsData;
    /// <summary>
    /// Row id of the pending deletion, kept between OnClickErase and the confirm callback.
    /// </summary>
    private ulong                  tmpItemToErase;

    private void OnContentImport()
    {
        UpdateList();
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show(bool showCreateNew = false)
    {
        this.gameObject.SetActive(true);

        UpdateList();

        if (showCreateNew)
        {
            // Allow indirect activation of "add new item"
            OnClickCreateNewItem();
        }
    }

    internal override void OnClickEdit(ulong elementId)
    {
        // The id is the row's index, e.g. the third row has id 2 and reads rowsData[2].
        PagedListRowData rowData = rowsData[(int)elementId];
        string           itemName = rowData.title;

        itemEditor.ShowItemSettings(itemName);
    }

    internal override void OnClickEditName(ulong elementId)
    {
        string           selectedItemName = rowsData[(int)elementId].title;
        List<string>     itemsName        = ModController.instance.GetItemNames();
        System.Action<string, string> callback         = OnChangeItemName;

        // The keyboard gets the current name as its starting text, the length limit, the empty and
        // repeated-name messages and the existing names; it reports back through OnChangeItemName
        // with the old and new names.
        modVirtualKeyboard.Show(selectedItemName, ModText.ITEM_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_ITEM, ModText.VAL_ITEM_NAME_EMPTY, ModText.VAL_ITEM_NAME_REPEATED, itemsName, callback);
    }

    internal override void OnClickErase(ulong elementId)
    {
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_ITEM_DELETE, OnDeleteItemConfirm);
        // OnDeleteItemConfirm reads this id when the user confirms.
        tmpItemToErase = elementId;
    }

    internal override void OnClickValidate(ulong elementId)
    {
        string          itemName = rowsData[(int)elementId].title;
        ModItem         item     = ModController.instance.GetItem(itemName);
        // Validation runs fresh here; the row's validationState is only what was captured at the
        // last UpdateList.
        List<ModError>  errors   = item.Validate();

        ModHelpers_Validation.ShowItemErrors(errors);
    }

    public void OnClickBack()
    {
        itemEditor.Back();
    }

    public void OnClickCreateNewItem()
    {
        int numOfItems = ModController.instance.GetNumOfItems();

        // At MAX_NUM_ITEMS or more the popup shows and the keyboard never opens.
        if (numOfItems >= ModConsts.MAX_NUM_ITEMS) {
            PopupOk.Instance.ShowPopup(ModText.MAX_NUM_ITEMS_REACHED);
            return;
        }

        List<string>  itemsName = ModController.instance.GetItemNames();
        System.Action<string, string> callback  = OnItemNameSubmit;

        modVirtualKeyboard.Show(string.Empty, ModText.ITEM_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_ITEM, ModText.VAL_ITEM_NAME_EMPTY, ModText.VAL_ITEM_NAME_REPEATED, itemsName, callback);
    }

    public void OnClickImportSfx()
    {
        ModToolCreator creator = FindObjectOfType<ModToolCreator>();

        List<WorkshopItemData> otherModDatas = creator.GetOtherSubscribedMods();
        int numOtherModDatas = otherModDatas.Count;
        bool hasItemsInModDatas = 0 < numOtherModDatas;

        // The import panel opens only when at least one other subscribed mod exists;
        // OnContentImport rebuilds the list when the panel calls back.
        if (true == hasItemsInModDatas)
        {
            contentImportPanel.Show(ContentType.Items, OnContentImport);
        }
        else
        {
            PopupOk.Instance.ShowPopup(ModText.NO_MOD_SUBSCRIPTION);
        }
    }

    private void OnChangeItemName(string oldName, string newName)
    {
        ModItem item = ModController.instance.GetItem(oldName);
        // The item is found by its old name, so the lookup must happen before the rename.
        item.SetItemName(newName);

        UpdateList();
    }

    private void OnDeleteItemConfirm()
    {
        // The name is read from the stored index before removal; the rebuild that follows shifts
        // every later row down one index.
        PagedListRowData rowData = rowsData[(int)tmpItemToErase];
        string itemName = rowData.title;

        ModController.instance.RemoveItem(itemName);

        UpdateList();

        PopupOk.Instance.ShowPopup(ModText.COMPLETED_ITEM_DELETE);
    }

    private void OnItemNameSubmit(string oldName, string newName)
    {
        // The item is created first, then the popup's Edit button leads to OnOkNewItem to open its
        // settings.
        itemEditor.AddNewItem(newName);
        PopupOk.Instance.ShowPopup(ModText.COMPLETED_ITEM_CREATE, ModText.BUTTON_EDIT, OnOkNewItem);
    }

    private void OnOkNewItem()
    {
        itemEditor.ShowItemSettings();
    }

    private void UpdateList()
    {
        List<ModItem> items = ModController.instance.GetItems();
        rowsData = new List<PagedListRowData>();

        for(int n = 0; n < items.Count; ++n) {
            PagedListRowData rowData = new PagedListRowData();
            ModItem itemData = items[n];
            rowData.title           = itemData.itemName;
            rowData.validationState = itemData.IsValidationOk();
            // Keeps the rule that a row's id equals its index in rowsData.
            rowData.id              = (ulong)n;

            rowsData.Add(rowData);
        }

        pagedList.SetData(rowsData);
    }
}
