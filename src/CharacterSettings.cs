/*
 * Edits one character's outfits, moods, per-mood body sprite and speaker icon. Show loads the
 * character by name and selects the first outfit and mood; the UI callbacks then change the model
 * through ModCharacter or ModController and redraw. The current character, outfit and mood, plus
 * their two indices, are shared state that every callback reads, so Show must run before any
 * button is used. UpdateUI rebuilds all labels, sprites and button states from that state and
 * finishes by refreshing the validation panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSettings : MonoBehaviour
{
	[Header("External References")]
	public ModVirtualKeyboard modVirtualKeyboard = null;
	public ModDataManager modDataManager = null;

	public CharacterPreviewOverlay characterPreviewOverlay = null;

	[Header("Internal References")]
	public CharacterEditor characterEditor = null;
	public ValidationPanel validationPanel = null;
	public UILabel characterNameLabel = null;
	public UI2DSprite characterSprite = null;
	public UI2DSprite iconSprite = null;
	public UIButton eraseSpriteButton = null;

	[Header("Outfit References")]
	public UILabel outfitLabel = null;
	public GameObject nextOutfitButton = null;
	public GameObject prevOutfitButton = null;
	public UIButton addOutfitButton = null;
	public UIButton editOutfitButton = null;
	public UIButton removeOutfitButton = null;

	[Header("Mood References")]
	public UILabel moodLabel = null;
	public GameObject nextMoodButton = null;
	public GameObject prevMoodButton = null;
	public UIButton addMoodButton = null;
	public UIButton editMoodButton = null;
	public UIButton removeMoodButton = null;

	/// <summary>
	/// Selection state: currOutfit and currMood are kept in step with currOutfitIdx and currMoodIdx
	/// by SelectOutfit and the callbacks.
	/// </summary>
	ModCharacter currCharacter = null;
	ModOutfit currOutfit = null;
	ModOutfitMood currMood = null;
	int currMoodIdx = 0;
	int currOutfitIdx = 0;

	#region Publics

	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show(string name)
	{
		gameObject.SetActive(true);
		// The character must be loaded before SelectOutfit, which reads currCharacter.
		currCharacter = ModController.instance.GetCharacter(name);
		SelectOutfit(0, 0);
		UpdateUI();
	}

	#endregion

	#region Button Callbacks

	void OnChangeMoodName(string oldName, string newName)
	{
		// Renames the mood currently shown, through the character rather than the outfit, then
		// redraws the labels.
		currCharacter.RenameMood(currMood.name, newName);
		UpdateUI();
	}

	void OnChangeOutfitName(string oldName, string newName)
	{
		currCharacter.RenameOutfit(currOutfit.name, newName);
		UpdateUI();
	}

	void OnConfirmDeleteMood()
	{
		// After removal the index steps back one and is clamped at zero. For example, deleting
		// mood 2 selects mood 1, and deleting mood 0 reselects index 0.
		currCharacter.RemoveMood(currMood.name);

		currMoodIdx--;
		if (currMoodIdx < 0) currMoodIdx = 0;
		currMood = currOutfit.GetMood(currMoodIdx);

		UpdateUI();
	}

	void OnConfirmDeleteOutfit()
	{
		currCharacter.RemoveOutfit(currOutfit.name);

		// SelectOutfit clamps -1 to 0 and tries to keep the current mood name in the outfit it
		// lands on.
		currOutfitIdx--;
		SelectOutfit(currOutfitIdx);

		UpdateUI();
	}

	void OnSubmitAddMood(string oldName, string newName)
	{
		// The mood is added through the character but then looked up by name in the current outfit
		// to select it.
		currCharacter.AddMood(newName);
		currMoodIdx = currOutfit.GetMoodIdx(newName);
		currMood = currOutfit.GetMood(currMoodIdx);
		UpdateUI();

		PopupOk.Instance.ShowPopup(ModText.COMPLETED_MOOD_CREATE);
	}

	void OnSubmitAddOutfit(string oldName, string newName)
	{
		currCharacter.AddOutfit(newName);
		currOutfitIdx = currCharacter.GetOutfitIdx(newName);
		currOutfit = currCharacter.GetOutfit(currOutfitIdx);
		// The old mood index is reused in the newly created outfit.
		currMood = currOutfit.GetMood(currMoodIdx);
		UpdateUI();

		PopupOk.Instance.ShowPopup(ModText.COMPLETED_OUTFIT_CREATE);
	}

	void OnConfirmEraseCharacterSprite()
	{
		// The stored image is removed first, then the in-memory sprite and preview fall back to
		// the placeholder texture.
		ModController.instance.RemoveCharacterMoodSprite(currCharacter.name, currOutfit.name, currMood.name);

		currMood.sprite = null;
		characterSprite.sprite2D = modDataManager.characterTextureMissing;

		eraseSpriteButton.isEnabled = false;

		ReloadValidation();
	}

	void OnOutfitMoodImageSelected(string path)
	{
		if (string.IsNullOrEmpty(path)) return; // file selection was cancelled

		string errorMsg = ModText.GetCharacterBodyFormatMessage();

		// The sprite is read at the body image size from ModConsts, and errorMsg is passed along
		// for the failure case. A null result ends the handler without changing anything.
		Sprite texture = ModHelpers_IO.ReadSprite(path, ModConsts.CHARACTER_BODY_IMAGE_WIDTH, ModConsts.CHARACTER_BODY_IMAGE_HEIGHT, -1, -1, errorMsg);
		if (texture == null) return; // unable to find sprite

		characterSprite.sprite2D = texture;

		// store the image in the character data
		ModController.instance.StoreCharacterImage(path, currCharacter.name, currOutfit.name, currMood.name);
		currMood.sprite = texture;

		eraseSpriteButton.isEnabled = true;

		ReloadValidation();
	}

	void OnSpeakIconImageSelected(string path)
	{
		if (string.IsNullOrEmpty(path)) return; // file selection was cancelled

		string errorMsg = ModText.GetCharacterIconFormatMessage();

		// The icon uses the same square size constant for width and height.
		Sprite texture = ModHelpers_IO.ReadSprite(path, ModConsts.CHARACTER_ICON_IMAGE_SIZE, ModConsts.CHARACTER_ICON_IMAGE_SIZE, -1, -1, errorMsg);
		if (texture == null) return; // unable to find sprite

		iconSprite.sprite2D = texture;

		// store the image in the character data
		ModController.instance.StoreSpeakerImage(path, currCharacter.name);
		currCharacter.speakerSprite = texture;

		ReloadValidation();
	}

	public void OnClickBack()
	{
		characterEditor.ShowCharacterSelector(false);
	}

	public void OnClickShowPreview()
	{
		characterPreviewOverlay.Show(characterSprite.sprite2D, iconSprite.sprite2D);
	}

	public void OnClickEraseCharacterSprite()
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SPRITE_DELETE, OnConfirmEraseCharacterSprite);
	}

	public void OnClickSelectSpeakIconSprite()
	{
		// The size text is a hint shown by the select dialog. The actual size is enforced by
		// ReadSprite in the selection callback.
		modDataManager.ShowImageSelectDialogAsync(OnSpeakIconImageSelected, "512w x 512h");
	}

	public void OnClickSelectOutfitMoodSprite()
	{
		modDataManager.ShowImageSelectDialogAsync(OnOutfitMoodImageSelected, "568w x 1080h");
	}

	public void OnClickValidate()
	{
		List<ModError> errors = currCharacter.Validate();
		ModHelpers_Validation.ShowCharacterErrors(errors);
	}

	public void OnClickMoodAdd()
	{
		int currCount = currOutfit.GetNumOfMoods();
		// The add is refused once the current outfit holds MAX_NUM_MOODS moods. The keyboard
		// checks new names against the character's moodIds.
		if (currCount >= ModConsts.MAX_NUM_MOODS)
		{
			PopupOk.Instance.ShowPopup(ModText.MAX_NUM_MOODS_REACHED);
			return;
		}

		modVirtualKeyboard.Show(string.Empty, ModText.MOOD_NAME_TOOLTIP,
			ModConsts.MAX_NAME_LENGTH_MOOD,
			ModText.VAL_MOOD_NAME_EMPTY, ModText.VAL_MOOD_NAME_REPEATED,
			currCharacter.moodIds, OnSubmitAddMood);
	}

	public void OnClickMoodEditName()
	{
		modVirtualKeyboard.Show(currMood.name, ModText.MOOD_NAME_TOOLTIP,
			ModConsts.MAX_NAME_LENGTH_MOOD,
			ModText.VAL_MOOD_NAME_EMPTY, ModText.VAL_MOOD_NAME_REPEATED,
			currCharacter.moodIds, OnChangeMoodName);
	}

	public void OnClickMoodErase()
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_MOOD_DELETE,	OnConfirmDeleteMood);
	}

	public void OnClickMoodNavNext()
	{
		// Stops at the last mood. With 3 moods the index can reach 2 but no further.
		if (currMoodIdx >= currOutfit.GetNumOfMoods() - 1) return;

		currMoodIdx++;
		currMood = currOutfit.GetMood(currMoodIdx);

		UpdateUI();
	}

	public void OnClickMoodNavPrev()
	{
		if (currMoodIdx <= 0) return;

		currMoodIdx--;
		currMood = currOutfit.GetMood(currMoodIdx);

		UpdateUI();
	}

	public void OnClickOutfitAdd()
	{
		int currCount = currCharacter.GetNumOfOutfits();
		if (currCount >= ModConsts.MAX_NUM_OUTFITS)
		{
			PopupOk.Instance.ShowPopup(ModText.MAX_NUM_OUTFITS_REACHED);
			return;
		}

		modVirtualKeyboard.Show(string.Empty, ModText.OUTFIT_NAME_TOOLTIP,
			ModConsts.MAX_NAME_LENGTH_OUTFIT,
			ModText.VAL_OUTFIT_NAME_EMPTY, ModText.VAL_OUTFIT_NAME_REPEATED,
			currCharacter.outfitIds, OnSubmitAddOutfit);
	}

	public void OnClickOutfitEditName()
	{
		modVirtualKeyboard.Show(currOutfit.name, ModText.OUTFIT_NAME_TOOLTIP,
			ModConsts.MAX_NAME_LENGTH_OUTFIT,
			ModText.VAL_OUTFIT_NAME_EMPTY, ModText.VAL_OUTFIT_NAME_REPEATED,
			currCharacter.outfitIds, OnChangeOutfitName);
	}

	public void OnClickOutfitErase()
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_OUTFIT_DELETE, OnConfirmDeleteOutfit);
	}

	public void OnClickOutfitNavNext()
	{
		// Moving to another outfit goes through SelectOutfit, so the same mood name stays selected
		// when that outfit has it.
		if (currOutfitIdx >= currCharacter.GetNumOfOutfits() - 1) return;

		currOutfitIdx++;
		SelectOutfit(currOutfitIdx);

		UpdateUI();
	}

	public void OnClickOutfitNavPrev()
	{
		if (currOutfitIdx <= 0) return;

		currOutfitIdx--;
		SelectOutfit(currOutfitIdx);

		UpdateUI();
	}

	#endregion

	#region Util Funcs

	void ReloadValidation()
	{
		List<ModError> validationErrors = currCharacter.Validate();
		validationPanel.ReloadUI(validationErrors);
	}

	/// <summary>
	/// Switches outfit while trying to keep the same mood selected. Example: if "happy" is mood 2
	/// in the current outfit and mood 1 in the target, currMoodIdx becomes 1. If the target has no
	/// such mood, GetMoodIdx returns a negative value and mood 0 is used. currMood must already be
	/// set, because its name is read.
	/// </summary>
	void SelectOutfit(int outfitIdx)
	{
		if (outfitIdx < 0) outfitIdx = 0;

		currOutfitIdx = outfitIdx;
		currOutfit = currCharacter.GetOutfit(currOutfitIdx);

		// @note: Try to find the mood in the new outfit, If not there we'll get the first mood.
		string moodName = currMood.name;
		currMoodIdx = currOutfit.GetMoodIdx(moodName);
		if (currMoodIdx < 0) currMoodIdx = 0;

		currMood = currOutfit.GetMood(currMoodIdx);
	}

	/// <summary>
	/// Sets both indices directly. Negatives are clamped to 0, and no upper bound is checked here.
	/// </summary>
	void SelectOutfit(int outfitIdx, int moodIdx)
	{
		if (outfitIdx < 0) outfitIdx = 0;
		if (moodIdx < 0) moodIdx = 0;

		currOutfitIdx = outfitIdx;
		currMoodIdx = moodIdx;
		currOutfit = currCharacter.GetOutfit(currOutfitIdx);
		currMood = currOutfit.GetMood(currMoodIdx);
	}

	void UpdateUI()
	{
		// Character
		characterNameLabel.text = "CHARACTER: " + currCharacter.name;

		// Uses the character's own speaker sprite when one is set, otherwise the shared
		// missing-icon texture.
		if (currCharacter.speakerSprite != null) // if character has overriden his icon
		{
			iconSprite.sprite2D = currCharacter.speakerSprite;
		}
		else // no icon set, set default texture
		{
			iconSprite.sprite2D = modDataManager.characterIconMissing;
		}

		// Outfit
		if (currOutfit != null)
		{
			outfitLabel.text = currOutfit.GetDisplayName();
		}
		else
		{
			outfitLabel.text = string.Empty;
		}

		// Mood
		if (currMood != null)
		{
			moodLabel.text = currMood.name;
		}
		else
		{
			moodLabel.text = string.Empty;
		}

		// Check if the mood has a sprite - if not, set a default one
		if (currMood != null && currMood.sprite != null)
		{
			characterSprite.sprite2D = currMood.sprite;

			eraseSpriteButton.isEnabled = true;
		}
		else
		{
			characterSprite.sprite2D = modDataManager.characterTextureMissing;

			eraseSpriteButton.isEnabled = false;
		}

		// Update Navigation buttons
		prevMoodButton.SetActive(currMoodIdx > 0);
		prevOutfitButton.SetActive(currOutfitIdx > 0);
		// Next buttons are shown only when a selection exists and it is not the last entry.
		bool hasNextMood = currMood != null && currMoodIdx < currOutfit.GetNumOfMoods() - 1;
		nextMoodButton.SetActive(hasNextMood);
		bool hasNextOutfit = currOutfit != null && currOutfitIdx < currCharacter.GetNumOfOutfits() - 1;
		nextOutfitButton.SetActive(hasNextOutfit);

		// Update editors
		editMoodButton.isEnabled =  currMoodIdx > 0;
		editOutfitButton.isEnabled = currOutfitIdx > 0;
		removeMoodButton.isEnabled = currMoodIdx > 0;
		removeOutfitButton.isEnabled = currOutfitIdx > 0;

		ReloadValidation();
	}

	#endregion
}
