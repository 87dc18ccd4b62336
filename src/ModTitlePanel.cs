/*
 * Drives a modal text dialog for the mod title. On focus it brings the overlay, dialog and labels
 * to the front, and keeps the placeholder tooltip visible only while the input is empty. On submit
 * it stores the filtered text in the input and the publisher, restores the depths captured in
 * Awake, then forces hover onto the confirm target.
 */
using UnityEngine;

public class ModTitlePanel : MonoBehaviour {
	public ModPublisher modPublisher;
	public GameObject tooltipGO;
	public GameObject overlayGO;
	public UIInput textInput;
	public UI2DSprite overlaySprite;
	public UI2DSprite dialogSprite;
	public UILabel textLabel;
	public UILabel tooltipLabel;

	[Header("Navigation")]
	public GameObject onNavConfirm;

	private bool hasFocus = false;
	private int dialogDepth = 100;
	private int dialogTextDepth = 102;
	private int dialogTooltipDepth = 101;

	private void Awake() {
		dialogDepth = dialogSprite.depth;
		dialogTextDepth = textLabel.depth;
		dialogTooltipDepth = tooltipLabel.depth;
	}

	private void Update() {
		bool aShowPlaceholder = textInput.value.Length == 0;
		tooltipGO.SetActive(aShowPlaceholder);
	}

	public void OnGainFocus() {
		FocusGain();
	}

	public void OnSubmitDialogText(string text) {
		//Validate the text
		string lText = ModHelpers_Strings.ProfanityFilter(text);

		//Apply changes
		textInput.value = lText;
		modPublisher.SetModTitle(lText);

		//Close dialog
		FocusLoss();
	}

	internal void ReloadUI(string dialogText) {
		textInput.value = dialogText;
	}

	private void FocusGain() {
		hasFocus = true;

		//Should appear in front of everything...
		int lMaxDepth = 0x7fffffff - 1000;

		overlaySprite.depth = lMaxDepth - 2;
		dialogSprite.depth = lMaxDepth - 1;
		textLabel.depth = lMaxDepth;
		tooltipLabel.depth = lMaxDepth;

		overlayGO.SetActive(true);
	}

	private void FocusLoss() {
		// Without an earlier focus gain there is nothing to restore, so depths, overlay and hover
		// stay as they are.
		if (!hasFocus) return;
		hasFocus = false;

		overlaySprite.depth = -1;
		dialogSprite.depth = dialogDepth;
		textLabel.depth = dialogTextDepth;
		tooltipLabel.depth = dialogTooltipDepth;

		overlayGO.SetActive(false);

		ModHelpers_NGUI.ForceHoverObject(onNavConfirm);
	}
}
