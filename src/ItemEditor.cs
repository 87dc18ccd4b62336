/*
 * Switches between the item selector and item settings panels and keeps the current item.
 * AddNewItem creates an item with the given name and the hello shopkeeper mood, makes it current
 * and registers it with ModController. The parameterless ShowItemSettings needs currItem to have
 * been set by AddNewItem or by the overload that takes a name.
 */
using UnityEngine;

public class ItemEditor : MonoBehaviour
{
    public ModCreatorMenu modCreator;

    public ItemSelector itemSelector;
    public ItemSettings itemSettings;
    private ModItem currItem;

    internal void AddNewItem(string itemName)
    {
        this.currItem = new ModItem();
        this.currItem.itemName = itemName;
        this.currItem.shopkeeperMood = ModTag.SHOPKEEPER_MOOD_HELLO;

        ModController.instance.AddItem(this.currItem);
    }

    internal void Back()
    {
        this.modCreator.ShowModEditorAtMainMenu();
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show(bool showCreateNew = false)
    {
        this.gameObject.SetActive(true);
        // The flag is passed through to the item selector, which opens first whenever the editor
        // is shown.
        this.ShowItemSelector(showCreateNew);
    }

    internal void ShowItemSelector(bool showCreateNew = false)
    {
        this.itemSelector.Show(showCreateNew);
        this.itemSettings.Hide();
    }

    internal void ShowItemSettings()
    {
        this.itemSelector.Hide();
        this.itemSettings.Show(this.currItem.itemName);
    }

    internal void ShowItemSettings(string itemName)
    {
        // Looks the item up by name and makes it current before showing its settings.
        this.currItem = ModController.instance.GetItem(itemName);
        this.ShowItemSettings();
    }
}
