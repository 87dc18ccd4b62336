/*
 * Specialises the shared scene editor for endings, whose scenes are either normal or part of the
 * closing closure. ReloadUI switches the visible buttons between the two modes from the current
 * scene's isClosure flag, then reloads the layout, background, dialog and navigation panels and
 * the validation panel. Closure boundaries are moved through SetClosureStart after a confirmation
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndingSceneEditor : SceneEditor
{
	[Header("Ending Refs")]
	public EndingEditor endingEditor = null;
	public EndingSceneNavigationPanel sceneNavigationPanel = null;
	public GameObject startClosureButton = null;
	public GameObject endClosureButton = null;
	public GameObject endingImageButton = null;
	public GameObject backgroundButton = null;

	#region Button Callbacks

	public void OnClickBack()
	{
		endingEditor.ShowEndingSettings();
	}

	public void OnClickEndClosure()
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SET_AS_NORMAL, OnConfirmEndClosure);
	}

	public void OnClickStartClosure()
	{
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SET_AS_CLOSURE, OnConfirmStartClosure);
	}

	public void OnClickTag()
	{
		tagSelectPanel.Show(OnSelectTag);
	}

	public void OnClickValidate()
	{
		List<ModError> errors = new List<ModError>();
		currEvent.ValidateScene(currSceneIdx, errors);

		ModHelpers_Validation.ShowSceneErrors(errors);
	}

	#endregion

	void OnConfirmEndClosure()
	{
		// Moving the closure start to the next index makes the current scene a normal one again.
		currEvent.SetClosureStart(currSceneIdx + 1);
		ReloadUI();
	}

	void OnConfirmStartClosure()
	{
		// Closure starts at this scene, making it a closure scene.
		currEvent.SetClosureStart(currSceneIdx);
		ReloadUI();
	}

	void OnSelectTag(string tag)
	{
		sceneDialogPanel.InsertTag(tag);
	}

	internal override void LoadScene(int sceneIdx)
	{
		// If the index has no scene, the old UI stays as it is and only the dialog panel state is
		// reset.
		currScene = currEvent.GetSceneAtIndex(sceneIdx);
		currSceneIdx = sceneIdx;

		sceneDialogPanel.ResetState();

		if (currScene != null)
		{
			ReloadUI();
		}
	}

	internal void ReloadUI()
	{
		// Ending Label
		eventNameLabel.text = "ENDING: " + currEvent.EventName;

		// Closure Specific UI
		bool isClosure = currScene.isClosure;
		// Closure scenes have no layout or background choice and get the ending-image button.
		// Normal scenes sync the layout popup from the scene.
		if (isClosure)
		{
			layoutPopupList.GetComponent<UIButton>().isEnabled = false;
			backgroundButton.SetActive(false);
			startClosureButton.SetActive(false);
			endingImageButton.SetActive(true);
			endClosureButton.SetActive(true);
		}
		else
		{
			layoutPopupList.GetComponent<UIButton>().isEnabled = true;
			layoutPopupList.value = currScene.SceneLayout.ToString();
			backgroundButton.SetActive(true);
			startClosureButton.SetActive(true);
			endingImageButton.SetActive(false);
			endClosureButton.SetActive(false);
		}

		// Panel reload
		layoutPanel.ReloadUI(currScene);
		backgroundPanel.ReloadUI(currScene);
		// Only the English text is edited here, and the last argument is true only for normal
		// scenes.
		sceneDialogPanel.ReloadUI(currScene.Text[NGameConstants.ELanguage.English], layoutPanel.GetLayoutNames(), currScene.WhoSpeaksNPC, !isClosure);
		sceneNavigationPanel.ReloadUI(currEvent, currScene);

		// Extra
		playSfxButton.isEnabled = !string.IsNullOrEmpty(currScene.SfxId);
		ReloadScenesLabel();

		ReloadValidation();
	}

	internal void Show(string endingName)
	{
		gameObject.SetActive(true);
		currEvent = ModController.instance.GetEvent(endingName);
		currSceneIdx = 0;
		// Scene 0 must exist, because ReloadUI reads it without a null check.
		currScene = currEvent.GetSceneAtIndex(0);
		ReloadUI();
	}
}
