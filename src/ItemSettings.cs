/*
 * Edits one item of the current mod. Show looks up the ModItem by name into currItem and fills the
 * labels, mood popup, icons and the description, name and price panels from it. Each edit handler
 * writes to currItem and then calls ReloadValidation, so the validation panel follows the latest
 * change. Icon picks go through an asynchronous file dialog; the chosen file is read as a sprite,
 * shown, set on the item, and its path is stored with the mod. Mood is kept on the item as a
 * lowercase id and shown by display name, with SetShopKeeperTexture choosing the matching picture.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSettings : MonoBehaviour
{
    [Header("External References")]
    public ModVirtualKeyboard modVirtualKeyboard;
    public ModDataManager     modDataManager;

    [Header("Internal References")]
    public ItemEditor          itemEditor;
    public UILabel             itemNameLabel;
    public ItemDescriptionPanel itemDescriptionPanel;
    public ItemNamePanel        itemNamePanel;
    public ItemPricePanel       itemPricePanel;
    public ValidationPanel     validationPanel;
    public UIPopupList         shopkeeperMoodPopupList;
    public UI2DSprite          shopkeeperSprite;
    public List<Sprite>        shopkeeperSprites;

    public UI2DSprite          smallIconSprite;
    public UI2DSprite          bigIconSprite;

    /// <summary>
    /// Set only by Show; every handler here reads it, so none may run before Show.
    /// </summary>
    private ModItem currItem;

    public void OnClickBack()
    {
        itemEditor.ShowItemSelector();
    }

    public void OnClickBigItem()
    {
        modDataManager.ShowImageSelectDialogAsync(OnBigImageSelected, "600w x 600h");
    }

    public void OnClickSmallItem()
    {
        modDataManager.ShowImageSelectDialogAsync(OnSmallImageSelected, "300w x 300h");
    }

    public void OnClickValidate()
    {
        List<ModError> errors = currItem.Validate();
        ModHelpers_Validation.ShowItemErrors(errors);
    }

    public void OnValueChangeShopkeeperMood()
    {
        string name = shopkeeperMoodPopupList.value;
        // The display name becomes a stored id, e.g. "O rly" gives "orly"; any unlisted name gives
        // "hello".
        string id   = GetMoodIdFromName(name);

        currItem.SetShopkeeperMood(id);
        SetShopKeeperTexture(id);
        ReloadValidation();
    }

    private void OnSmallImageSelected(string path)
    {
        // A null or empty path leaves the item and the icon unchanged.
        if(true == string.IsNullOrEmpty(path)) { return; }

        string message   = ModText.GetItemSmallFormatMessage();
        Sprite iconImage = ModHelpers_IO.ReadSprite(path, ModConsts.ITEM_SML_IMAGE_SIZE, ModConsts.ITEM_SML_IMAGE_SIZE, -1, -1, message);

        // When ReadSprite returns null, nothing is changed or stored.
        if(null == iconImage) { return; }

        this.smallIconSprite.sprite2D = iconImage;
        // The sprite goes both on screen and on the item, so the next Show displays it without
        // reading the file again.
        this.currItem.smallSprite     = iconImage;

        // Store path into mod custom data
        ModController.instance.StoreItemImageSmall(this.currItem.itemName, path);

        this.ReloadValidation();
    }

    private void OnBigImageSelected(string path)
    {
        if(true == string.IsNullOrEmpty(path)) { return; }

        string message   = ModText.GetItemBigFormatMessage();
        Sprite iconImage = ModHelpers_IO.ReadSprite(path, ModConsts.ITEM_BIG_IMAGE_SIZE, ModConsts.ITEM_BIG_IMAGE_SIZE, -1, -1, message);

        if(null == iconImage) { return; }

        this.bigIconSprite.sprite2D = iconImage;
        this.currItem.bigSprite     = iconImage;

        // Store path into mod custom data
        ModController.instance.StoreItemImageBig(this.currItem.itemName, path);

        this.ReloadValidation();
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void SetItemDescription(string text)
    {
        currItem.SetNarrativeDescription(text);
        this.ReloadValidation();
    }

    internal void SetItemName(string text)
    {
        currItem.SetNarrativeName(text);
        this.ReloadValidation();
    }

    internal void SetPrice(string text)
    {
        // Text that is not a whole number an int holds is read as 0, as the mod file's reader does.
        int price;
        // For example "3000000000" is beyond int range, so TryParse fails and 0 is stored.
        int.TryParse(text, out price);
        currItem.SetPrice(price);
        this.ReloadValidation();
    }

    internal void Show(string itemName)
    {
        this.gameObject.SetActive(true);

        this.currItem            = ModController.instance.GetItem(itemName);
        this.itemNameLabel.text  = "ITEM: " + itemName;

        // Shopkeeper mood settings
        string mood = currItem.shopkeeperMood;
        SetShopKeeperTexture(mood);
        string moodName = GetMoodNameFromId(mood);
        // A null or unknown mood shows "Hello" in the popup, while SetShopKeeperTexture hides the
        // picture for null, empty or NOT_SET.
        this.shopkeeperMoodPopupList.value = moodName;

        // Big Icon sprite
        if(null != this.currItem.bigSprite) {
            this.bigIconSprite.sprite2D = this.currItem.bigSprite;
        } else {
            // Missing icons fall back to the placeholder textures, so an icon from the previously
            // shown item never stays on screen.
            this.bigIconSprite.sprite2D = this.modDataManager.itemTextureMissing;
        }

        // Small Icon sprite
        if(null != this.currItem.smallSprite) {
            this.smallIconSprite.sprite2D = this.currItem.smallSprite;
        } else {
            this.smallIconSprite.sprite2D = this.modDataManager.itemTextureSmallMissing;
        }

        string desc = currItem.GetNarrativeDescription();
        this.itemDescriptionPanel.ReloadUI(desc);

        string name = currItem.GetNarrativeName();
        this.itemNamePanel.ReloadUI(name);

        int price = currItem.price;
        this.itemPricePanel.ReloadUI(price.ToString());

        // Runs last so the panel reflects the item just loaded.
        this.ReloadValidation();
    }

    public string GetMoodIdFromName(string moodName)
    {
        // Matches are exact and case-sensitive; this is the reverse mapping of GetMoodNameFromId.
        if(moodName == "O rly")   { return "orly";    }
        if(moodName == "Bored")   { return "bored";   }
        if(moodName == "Disgust") { return "disgust"; }
        if(moodName == "Hello")   { return "hello";   }

        return "hello";
    }

    public string GetMoodNameFromId(string moodId)
    {
        if(moodId == "orly")    { return "O rly";   }
        if(moodId == "bored")   { return "Bored";   }
        if(moodId == "disgust") { return "Disgust"; }
        if(moodId == "hello")   { return "Hello";   }

        return "Hello";
    }

    private void ReloadValidation()
    {
        List<ModError> errors = currItem.Validate();
        validationPanel.ReloadUI(errors);
    }

    private void SetShopKeeperTexture(string mood)
    {
        // No mood set hides the shopkeeper picture entirely.
        if(  null   == mood
          || string.Empty == mood
          || ModText.NOT_SET == mood) {
            shopkeeperSprite.gameObject.SetActive(false);
            return;
        }

        shopkeeperSprite.gameObject.SetActive(true);

        // Indexes into shopkeeperSprites are bored 0, disgust 1, hello 2, orly 3, so the list
        // needs at least four entries in that order. A mood matching none of the four tags shows
        // the picture with whatever sprite it last had.
        if(mood == ModTag.SHOPKEEPER_MOOD_BORED) {
            this.shopkeeperSprite.sprite2D = this.shopkeeperSprites[0];
        } else if(mood == ModTag.SHOPKEEPER_MOOD_DISGUST) {
            this.shopkeeperSprite.sprite2D = this.shopkeeperSprites[1];
        } else if(mood == ModTag.SHOPKEEPER_MOOD_HELLO) {
            this.shopkeeperSprite.sprite2D = this.shopkeeperSprites[2];
        } else if(mood == ModTag.SHOPKEEPER_MOOD_ORLY) {
            this.shopkeeperSprite.sprite2D = this.shopkeeperSprites[3];
        }
    }
}
