/*
 * Keeps shop items supplied by workshop mods in ModItems, copied from WorkshopData by
 * ConstructModItems. Awake registers the static Instance and OnDestroy clears it. Each
 * construction replaces the earlier list and logs the item count and every item name.
 */
using UnityEngine;

public class ModShopManager : MonoBehaviour
{
    public static ModShopManager Instance;

    // Modded items
    [SerializeField]
    public ShopManager.CItemSprites[] ModItems;



    // Life cycle
    void Awake()
    {
        Instance = this;
    }

    public void ConstructModItems(WorkshopData aModsData)
    {
        ModItem[] modItems = aModsData.items.ToArray();
        // A new array sized to the mod item count replaces any earlier contents.
        this.ModItems = new ShopManager.CItemSprites[modItems.Length];
        for (int iItem = 0; iItem < modItems.Length; iItem++)
        {
            this.ModItems[iItem] = modItems[iItem];
        }
        GeneralManager.Instance.LogToFileOrConsole("Workshop mods: Loaded " + modItems.Length + " items.", false, false);
        Debug.Log("Items Loaded:");
        // Prints each loaded item's itemName to the Unity console, one line per item.
        for (int iItem = 0; iItem < ModItems.Length; iItem++)
        {
            Debug.Log(">" + ModItems[iItem].itemName);
        }
    }



    // Destruction
    void OnDestroy()
    {
        Instance = null;
    }
}
