/*
 * Shows one background's detail view: its codename, its sprite and its validation results, with a
 * label shown while no sprite is set. Show must run first, because every other method uses the
 * background it loads. Replacing the image stores the file, updates the sprite on screen and in
 * the model, and re-runs validation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundSettings : MonoBehaviour
{
	#region REFERENCES

	[Header("External References")]
	public ModVirtualKeyboard modVirtualKeyboard;
	public ModDataManager modDataManager;

	[Header("Internal References")]
	public BackgroundEditor backgroundEditor;
	public UILabel backgroundNameLabel;
	public UI2DSprite backgroundSprite;
	public GameObject backgroundLabelGo;
	public ValidationPanel validationPanel;

	#endregion
	//--------------------------------------------------------------------------
	#region FIELDS
	
	private ModBackground currBackground;
	
	#endregion
	//--------------------------------------------------------------------------
	#region HANDLER-METHODS

	public void OnClickBack()
	{
		backgroundEditor.ShowBackgroundSelector();
	}

	public void OnClickBackgroundImage()
	{
		// Choosing a file calls back OnBackgroundImageSeleced. Closing the dialog without a choice
		// gives an empty path.
		modDataManager.ShowImageSelectDialogAsync(OnBackgroundImageSeleced, "1276w x 1076h");
	}

	public void OnClickValidate()
	{
		List<ModError> errors = new List<ModError>();
		// Validate fills the list passed in. Here the errors go to a popup, while ReloadValidation
		// sends them to the panel.
		currBackground.Validate(errors);

		ModHelpers_Validation.ShowBackgroundErrors(errors);
	}

	private void OnBackgroundImageSeleced(string path)
	{
		if (string.IsNullOrEmpty(path))
			return;

		string errorMessage = ModText.GetBackgroundFormatMessage();

		int expectedWidth = ModConsts.BACKGROUND_IMAGE_WIDTH;
		int expectedHeight = ModConsts.BACKGROUND_IMAGE_HEIGHT;
		var sprite = ModHelpers_IO.ReadSprite(path, expectedWidth, expectedHeight, -1, -1, errorMessage);

		if (sprite == null)
			return;

		backgroundSprite.sprite2D = sprite;
		ModController.instance.StoreBackgroundImage(currBackground.codename, path);
		currBackground.sprite = sprite;
		// The sprite is non-null at this point, so this hides the no-sprite label.
		backgroundLabelGo.SetActive(sprite == null);
		ReloadValidation();
	}

	#endregion
	//--------------------------------------------------------------------------
	#region PUBLIC-METHODS

	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show(string codename)
	{
		gameObject.SetActive(true);
		currBackground = ModController.instance.GetBackground(codename);
		backgroundNameLabel.text = "BACKGROUND: " + codename;
		backgroundSprite.sprite2D = currBackground.sprite;
		// The label is visible only when the background has no sprite.
		backgroundLabelGo.SetActive(currBackground.sprite == null);
		ReloadValidation();
	}

	private void ReloadValidation()
	{
		List<ModError> errors = new List<ModError>();
		currBackground.Validate(errors);
		validationPanel.ReloadUI(errors);
	}

	#endregion
}
