/*
 * Handles an input box for one verb form. Focusing it raises its sprites and labels above other UI
 * and shows a dimming overlay. Submitting runs the profanity filter, writes the result back into
 * the box and forwards it to TagSelectPanel, then restores the depths captured in Awake.
 */
using UnityEngine;

public class VerbTagPanel : MonoBehaviour
{
	#region MonoBehaviour Methods
	void Awake()
	{
		// Captures the scene depths, replacing the field defaults, so that FocusLoss can restore
		// them.
		dialogDepth = dialogSprite.depth;
		dialogTextDepth = textLabel.depth;
		dialogTooltipDepth = tooltipLabel.depth;
		dialogPanelDepth = dialogPanelSprite.depth;
	}

	void Update()
	{
		bool hasContent = textInput.value.Length > 0;
		// The tooltip is hidden as soon as the box contains text.
		tooltipGO.SetActive(hasContent == false);
	}
	#endregion

	#region Event Trigger Methods
	public void OnGainFocus()
	{
		FocusGain();
	}

	/// <summary>
	/// Filtered text is stored in the box and forwarded as the he/she form before focus is
	/// released.
	/// </summary>
	public void OnSubmitHeSheDialogText(string text)
	{
		string validText = ModHelpers_Strings.ProfanityFilter(text);
		textInput.value = validText;
		tagSelectPanel.OnSubmitHeShe(validText);
		FocusLoss();
	}

	public void OnSubmitTheyDialogText(string text)
	{
		string validText = ModHelpers_Strings.ProfanityFilter(text);
		textInput.value = validText;
		tagSelectPanel.OnSubmitThey(validText);
		FocusLoss();
	}
	#endregion

	#region Core Methods
	internal void ReloadUI(string dialogText)
	{
		textInput.value = dialogText;
	}

	void FocusGain()
	{
		hasFocus = true;

		// Depths are set relative to this value: overlay 3 below, panel sprite 2 below, dialog
		// sprite and title 1 below, text and tooltip at it.
		int aFallbackInt = 2147482647;

		//Set depths
		overlaySprite.depth = aFallbackInt - 3;
		dialogPanelSprite.depth = aFallbackInt - 2;
		dialogSprite.depth = aFallbackInt - 1;
		panelTitleLabel.depth = aFallbackInt - 1;
		textLabel.depth = aFallbackInt;
		tooltipLabel.depth = aFallbackInt;

		//Show
		overlayGO.SetActive(true);
	}

	void FocusLoss()
	{
		// Without a preceding FocusGain, nothing is restored.
		if (hasFocus == false)
			return;

		hasFocus = false;

		//Reset depths to original
		overlaySprite.depth = -1;
		dialogPanelSprite.depth = dialogPanelDepth;
		dialogSprite.depth = dialogDepth;
		// The title label gets the dialog sprite's saved depth, because its own depth is not
		// captured in Awake.
		panelTitleLabel.depth = dialogDepth;
		textLabel.depth = dialogTextDepth;
		tooltipLabel.depth = dialogTooltipDepth;

		//Hide
		overlayGO.SetActive(false);

		// Give some helping hand to gamepad users to keep them from becoming disoriented and lost.
        ModHelpers_NGUI.ForceHoverObjects(onNavConfirm);
	}
	#endregion

	#region Resources
	public TagSelectPanel tagSelectPanel;
	public GameObject tooltipGO;

	public GameObject overlayGO;
	public UIInput textInput;
	public UI2DSprite overlaySprite;
	public UI2DSprite dialogSprite;
	public UI2DSprite dialogPanelSprite;
	public UILabel panelTitleLabel;
	public UILabel textLabel;
	public UILabel tooltipLabel;

	[Header("Navigation")]
	public GameObject[] onNavConfirm;
	#endregion

	#region Variables
	bool hasFocus;
	int dialogPanelDepth = 99;
	int dialogDepth = 100;
	int dialogTooltipDepth = 101;
	int dialogTextDepth = 102;
	#endregion
}
