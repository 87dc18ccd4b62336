/*
 * Lets the user pick a character, outfit and mood for a scene slot, browse outfits and moods with
 * next and previous buttons, and hand the result to a caller's callback when going back. Show
 * opens straight on a given character, outfit and mood by name. ShowFromCharacterSelect first
 * opens the shared asset picker, and the first pick starts on the auto or default outfit. The
 * selection lives in currCharacter, currOutfit and currMood plus two indices. It must be set in
 * that order, since each setter reads the one before, and then UpdateUI redraws the labels, sprite
 * and button tints.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutfitSelectPanel : MonoBehaviour
{
    /// <summary>
    /// Set by either Show method and called by OnClickBack with the current selection.
    /// </summary>
    private System.Action<ModCharacter, ModOutfit, ModOutfitMood> OnOutfitChange;

    public AssetSelectPanel assetSelectPanel;
    public ModDataManager modDataManager;

    [Header("NGUI References")]
    public UILabel charNameLabel;
	public UILabel moodLabel;
	public UILabel outfitLabel;
	public UI2DSprite sprite;
	public GameObject autoOutfitGo;

    [Header("Navigation")]
    public UIButton nextOutfitBtn;
	public UIButton prevOutfitBtn;
	public UIButton nextMoodBtn;
	public UIButton prevMoodBtn;

    public GameObject nextOutfitButton;
    public GameObject prevOutfitButton;
    public GameObject nextMoodButton;
    public GameObject prevMoodButton;

    private ModCharacter   currCharacter;
    private ModOutfit      currOutfit;
    private ModOutfitMood  currMood;
    private UI2DSprite     currCharacterSprite;
    /// <summary>
    /// The indices sit beside the objects so navigation bounds and button tints can be worked out;
    /// the setters clamp unknown names to index 0.
    /// </summary>
    private int currMoodIdx;
    private int currOutfitIdx;
    /// <summary>
    /// Display names the picker shows as unavailable; rebuilt from usedNames on every Show and
    /// trimmed by OnClickChangeCharacter.
    /// </summary>
    private List<string> disabledNames;

    public void OnClickBack()
    {
        if (currCharacter != null && currOutfit != null || currMood != null)
            OnOutfitChange(currCharacter, currOutfit, currMood);

        this.gameObject.SetActive(false);
    }

    public void OnClickChangeCharacter()
    {
        string[] names;
        Sprite[] sprites;
        modDataManager.GetCharactersDisplayData(out names, out sprites);

        // Takes the shown character out of the disabled list, so it stays pickable in the picker
        // even when it is listed as used.
        RemoveCharacter(disabledNames, currCharacter.GetDisplayName());

        // Passes null for cancel here, while the first-time path passes a handler that closes this
        // panel.
        assetSelectPanel.Show(sprites, names, disabledNames, ModText.SELECT_CHARACTER, OnCharacterChange, OnCreateNewCharacter, null);
    }

    public void OnClickNextMood()
    {
        // Stops at the last mood; with 3 moods, index 2 is the end and further clicks do nothing.
        if (currMoodIdx >= (currOutfit.GetNumOfMoods() - 1)) return;

        currMoodIdx++;
        currMood = currOutfit.GetMood(currMoodIdx);

        UpdateUI();
    }

    public void OnClickPrevMood()
    {
        if (currMoodIdx <= 0) return;

        currMoodIdx--;
        currMood = currOutfit.GetMood(currMoodIdx);

        UpdateUI();
    }

    public void OnClickNextOutfit()
    {
        if (currOutfitIdx >= (currCharacter.GetNumOfOutfits() - 1)) return;

        currOutfitIdx++;
        currOutfit = currCharacter.GetOutfit(currOutfitIdx);

        // Keeps the same mood name in the new outfit; if that outfit lacks it, SetMood falls back
        // to its first mood.
        SetMood(currMood.name);

        UpdateUI();
    }

    public void OnClickPrevOutfit()
    {
        if (currOutfitIdx <= 0) return;

        currOutfitIdx--;
        currOutfit = currCharacter.GetOutfit(currOutfitIdx);

        SetMood(currMood.name);

        UpdateUI();
    }



    private void OnCharacterChangeCancel()
    {
        this.gameObject.SetActive(false);
    }

    private void OnCharacterChange(int index, string displayName)
    {
        ModCharacter character = modDataManager.GetCharacterByDisplayName(displayName);
        SetCharacter(character);

        // Read after SetCharacter but before SetOutfit, so these are still the previous
        // character's names; the new character gets the same-named outfit and mood, or index 0 of
        // each.
        string currOutfitName = currOutfit.name;
        string currMoodName = currMood.name;

        SetOutfit(currOutfitName);
        SetMood(currMoodName);

        UpdateUI();
    }

    private void OnCharacterChangeFirstTime(int index, string displayName)
    {
        ModCharacter character = modDataManager.GetCharacterByDisplayName(displayName);
        SetCharacter(character);

        // Lovable characters start on the auto outfit and others on the default outfit; either
        // falls back to index 0 if absent.
        if (currCharacter.isLovable)
            SetOutfit(ModTag.TAG_AUTOOUTFIT);
        else
            SetOutfit(ModTag.TAG_DEFAULTOUTFIT);

        SetMood(ModTag.TAG_DEFAULTMOOD);

        UpdateUI();
    }

    private void OnCreateNewCharacter()
    {
        // Leaving for the character editor needs confirmation; only OK goes on.
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SCENEEDIT_TO_CHARACTEREDIT, OnCreateNewCharacterConfirm);
    }

    private void OnCreateNewCharacterConfirm()
    {
        this.gameObject.SetActive(false);
        FindObjectOfType<ModCreatorMenu>().ShowCharacterEditor(true);
    }



    public void Show(string name, string outfit, string mood, List<string> usedNames, System.Action<ModCharacter, ModOutfit, ModOutfitMood> OnOutfitChange)
    {
        this.OnOutfitChange = OnOutfitChange;

        this.gameObject.SetActive(true);
        
        disabledNames = modDataManager.GetCharacterDisplayNames(usedNames);

        // Order matters: SetOutfit reads currCharacter and SetMood reads currOutfit.
        SetCharacter(modDataManager.GetCharacter(name));
        SetOutfit(outfit);
        SetMood(mood);

        UpdateUI();
	}

    public void ShowFromCharacterSelect(List<string> usedNames, System.Action<ModCharacter, ModOutfit, ModOutfitMood> OnOutfitChange)
    {
        this.OnOutfitChange = OnOutfitChange;

        this.gameObject.SetActive(true);
        
        string[] names;
        Sprite[] sprites;
        modDataManager.GetCharactersDisplayData(out names, out sprites);

        disabledNames = modDataManager.GetCharacterDisplayNames(usedNames);

        // Nothing is selected until a character is picked; cancelling the picker hides this panel
        // too.
        assetSelectPanel.Show(sprites, names, disabledNames, ModText.SELECT_CHARACTER, OnCharacterChangeFirstTime, OnCreateNewCharacter, OnCharacterChangeCancel);
    }


    private void RemoveCharacter(List<string> characterNames, string name)
    {
        // Matches without regard to case by upper-casing both sides; the break removes only the
        // first match and stops the loop once RemoveAt has shifted the indices.
        string searchedDisplayName = name.ToUpper();

        for (int i = 0; i < disabledNames.Count; i++)
        {
            if (disabledNames[i].ToUpper() == searchedDisplayName)
            {
                characterNames.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Only the tint changes; clicks past either end are stopped by the bounds checks in the
    /// OnClick methods.
    /// </summary>
    private void SetColors(UIButton button, bool isEnabled)
    {
        if (isEnabled)
        {
            button.defaultColor = new Color(236/255f, 39/255f, 76/255f);
            button.pressed = Color.white;
            button.hover = Color.white;
        }
        else
        {
            button.defaultColor = new Color(0.5f, 0.5f, 0.5f, 0.2f);
            button.pressed = new Color(5f, 5f, 5f, 0.35f);
            button.hover = new Color(5f, 5f, 5f, 0.35f);
        }
    }

    private void SetCharacter(ModCharacter character)
    {
        currCharacter = character;  
    }

	private void SetMood(string mood)
    {
        // A negative index means the name was not found, so the first mood is used.
        currMoodIdx = currOutfit.GetMoodIdx(mood);
        if (currMoodIdx < 0) currMoodIdx = 0;

        currMood = currOutfit.GetMood(currMoodIdx);
    }

    private void SetOutfit(string outfit)
    {
        currOutfitIdx = currCharacter.GetOutfitIdx(outfit);
        if (currOutfitIdx < 0) currOutfitIdx = 0;

        currOutfit = currCharacter.GetOutfit(currOutfitIdx);
    }

    private void UpdateUI()
    {
        this.charNameLabel.text = currCharacter.GetDisplayName();
        this.outfitLabel.text = currOutfit.GetDisplayName();
        this.moodLabel.text = currMood.name;

        // A mood without a sprite shows the manager's missing-texture placeholder.
        if (currMood.sprite == null)
        {
            this.sprite.sprite2D = modDataManager.characterTextureMissing;
        }
        else
        {
            this.sprite.sprite2D = currMood.sprite;
        }

        // The auto-outfit marker shows only when the outfit's name equals the auto tag.
        autoOutfitGo.SetActive(currOutfit.name == ModTag.TAG_AUTOOUTFIT);

        UpdateNavigation();
		// Resizes after the sprite is assigned, using the character's isLarge flag.
		ModHelpers_NGUI.FixSpriteSize(sprite, currCharacter.isLarge);
	}
    
    private void UpdateNavigation()
    {
        // With 3 outfits at index 2, previous is tinted enabled and next disabled.
        bool isPrevOutfitEnabled = currOutfitIdx > 0;
        bool isPrevMoodEnabled = currMoodIdx > 0;
        bool isNextOutfitEnabled = currOutfitIdx < currCharacter.GetNumOfOutfits() - 1;
        bool isNextMoodEnabled = currMoodIdx < currOutfit.GetNumOfMoods() - 1;

        SetColors(prevOutfitBtn, isPrevOutfitEnabled);
        SetColors(prevMoodBtn, isPrevMoodEnabled);
        SetColors(nextOutfitBtn, isNextOutfitEnabled);
        SetColors(nextMoodBtn, isNextMoodEnabled);
    }
}
