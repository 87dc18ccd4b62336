/*
 * Edits a mod's shop item. The setters change the name, price, shopkeeper mood and English
 * narrative texts, and each one raises isDirty only when the value actually changes. Validate
 * builds one ModError for each missing sprite or empty text, and IsValidationOk turns that list
 * into a pass or fail. Only UnsetDirtyFlag clears the flag, so callers decide when changes count
 * as saved.
 */
using System.Collections.Generic;
using UnityEngine;


public class ModItem : ShopManager.CItemSprites
{
    /// <summary>
    /// Every setter sets this on a real change, and nothing in this class clears it except
    /// UnsetDirtyFlag.
    /// </summary>
    internal bool isDirty;

    public ModItem()
    {
    }

    internal string GetNarrativeDescription()
    {
        // A null dictionary reads as empty text, which Validate then reports as a missing
        // description. Only the English entry is ever read.
        if (narrariveDescription == null)
            return string.Empty;
        
        return narrariveDescription[NGameConstants.ELanguage.English];
    }

    internal string GetNarrativeName()
    {
        if (narrativeName == null)
            return string.Empty;

        return narrativeName[NGameConstants.ELanguage.English];
    }

    internal bool IsValidationOk()
    {
        List<ModError> errorList = Validate();
        return errorList.Count == 0;
    }

    internal void SetItemName(string newItemName)
    {
        if (itemName != newItemName)
        {
            // The controller is called before the field changes, so it still gets the old name as
            // its first argument. Passing the same name skips both the rename and the dirty flag.
            ModController.instance.RenameItem(itemName, newItemName);
            itemName = newItemName;
            SetDirtyFlag();
        }
    }

    internal void SetNarrativeDescription(string newText)
    {
        if (narrariveDescription == null)
        {
            // If no narrative description yet, then set English description
            narrariveDescription = ModHelpers.GetNewTranslationDict();
            narrariveDescription[NGameConstants.ELanguage.English] = newText;
            SetDirtyFlag();
        }
        else
        {
            if (narrariveDescription[NGameConstants.ELanguage.English] != newText)
            {
                narrariveDescription[NGameConstants.ELanguage.English] = newText;
                SetDirtyFlag();
            }

        }
    }

    internal void SetNarrativeName(string newText)
    {
        if (narrativeName == null)
        {
            // If no narrative name yet, then set English name
            narrativeName = ModHelpers.GetNewTranslationDict();
            narrativeName[NGameConstants.ELanguage.English] = newText;
            SetDirtyFlag();
        }
        else
        {
            if (narrativeName[NGameConstants.ELanguage.English] != newText)
            {
                narrativeName[NGameConstants.ELanguage.English] = newText;
                SetDirtyFlag();
            }
        }
    }

    internal void SetPrice(int newPrice)
    {
        if (price != newPrice)
        {
            price = newPrice;
            SetDirtyFlag();
        }
    }

    internal void SetShopkeeperMood(string newShopkeeperMood)
    {
        if (shopkeeperMood != newShopkeeperMood)
        {
            shopkeeperMood = newShopkeeperMood;
            SetDirtyFlag();
        }
    }

    internal List<ModError> Validate()
    {
        List<ModError> errorList = new List<ModError>();

        if (smallSprite == null)
            errorList.Add(new ModError(ErrorType.ItemNoSmallTexture));

        if (bigSprite == null)
            errorList.Add(new ModError(ErrorType.ItemNoBigTexture));

        // Only an empty string is reported here. The narrative checks below go through the
        // getters, so a missing dictionary also counts as empty.
        if (shopkeeperMood == string.Empty)
            errorList.Add(new ModError(ErrorType.ItemNoShopkeeperMood));

        if (GetNarrativeName() == string.Empty)
            errorList.Add(new ModError(ErrorType.ItemNoNarrativeName));

        if (GetNarrativeDescription() == string.Empty)
            errorList.Add(new ModError(ErrorType.ItemNoNarrativeDescription));

        return errorList;
    }


    internal void SetDirtyFlag()
    {
        isDirty = true;
    }

    internal void UnsetDirtyFlag()
    {
        isDirty = false;
    }
}
