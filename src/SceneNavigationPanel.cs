/*
 * Drives the scene navigation bar of the event scene editor by reading the current scene index and
 * the branch start indices of the current ModEvent, then asking eventSceneEditor to load a target
 * scene. Scenes form one flat list: main scenes come below IndexSceneOfOption1Success, followed by
 * blocks that start at each option's success and failure index. GetSceneGroup treats cafeteria
 * events as having only two blocks. GetSceneGroup classifies the current index, and ReloadUI uses
 * that group to toggle buttons, set the label text and fill the branch popup. The popup and
 * SceneOptionsPanel both reach branch starts through the ShowOption methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneNavigationPanel : MonoBehaviour
{
	public EventSceneEditor eventSceneEditor;

	public GameObject nextSceneButton;
	public GameObject nextScenePopupButton;
	public GameObject prevSceneButton;
	public GameObject fastForwardSceneButton;
	public GameObject fastBackwardsSceneButton;

	public UILabel sceneIndexLabel;
	public TweenScale sceneIndexLabelTween;
	public UIButton addSceneButton;
	public UIButton eraseSceneButton;
	public UIPopupList nextScenePopupList;

	/// <summary>
	/// Popup entries for the branch picker. Each string must match a case in
	/// OnValueChangeNextOptionsScene exactly, or picking it loads nothing. Cafeteria events are
	/// offered only the two unlabelled branches.
	/// </summary>
	private List<string> cafeteriaOptions = new List<string> { "A", "B" };
	private List<string> normalOptions = new List<string> { "A > SUCCESS", "A > FAIL", "B > SUCCESS", "B > FAIL" };

	void Awake () 
	{
		nextScenePopupList.value = string.Empty;
	}

	/// <summary>
	/// Confirm callback handed to PopupOkCancel by OnClickRemoveScene, so the scene is removed only
	/// after the user accepts.
	/// </summary>
	private void OnDeleteSceneConfirm()
	{
		eventSceneEditor.RemoveCurrentScene();
	}

    public void OnClickAddScene()
    {
		ModEvent modEvent = eventSceneEditor.currEvent;
		int totalScenes = modEvent.GetNumOfScenes();

		// The cap is checked against GetNumOfScenes, which counts every scene of the event across
		// all branches, not just the current block.
		if (totalScenes >= ModConsts.MAX_NUM_SCENES)
		{
			PopupOk.Instance.ShowPopup(ModText.MAX_NUM_SCENES_REACHED);
		}
		else
		{
			eventSceneEditor.InsertAfterCurrentScene(false);
		}
    }

    public void OnClickRemoveScene()
    {
		PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SCENE_DELETE, OnDeleteSceneConfirm);
    }

	public void OnClickNextScene()
	{
		eventSceneEditor.LoadNextScene();
	}

	/// <summary>
	/// Jumps to the last scene of the block holding the current index. Example with opt1Success 5,
	/// opt1Failure 8, opt2Success 11, opt2Failure 14 and 17 scenes in a normal event: index 2 loads
	/// 4, 6 loads 7, 9 loads 10, 12 loads 13 and 15 loads 16.
	/// </summary>
	public void OnClickFastForward()
	{
		int index = eventSceneEditor.currSceneIdx;
		ModEvent modEvent = eventSceneEditor.currEvent;

		int opt1Success = modEvent.IndexSceneOfOption1Success;
		int opt1Failure = modEvent.IndexSceneOfOption1Failure;
		int opt2Success = modEvent.IndexSceneOfOption2Success;
		int opt2Failure = modEvent.IndexSceneOfOption2Failure;

		// This is the scene just before option 1's success block, 4 in the example. When the index
		// already equals it, no branch below matches and nothing is loaded.
		int ffindex = opt1Success - 1;

		if (index < ffindex)
		{
			// Jump to end of main.
			eventSceneEditor.LoadScene(ffindex);
		}
		else
		{
			// Jump to end of option sequence.
			if (modEvent.EventType == NGameConstants.EEventType.Cafeteria)
			{
				// An index in [opt1Success, opt1Failure) loads the scene before option 2's success
				// block, and an index at or past opt2Success loads the event's last scene; other
				// indices load nothing.
				if (index >= opt1Success && index < opt1Failure)
				{
					// Jump to end of option 1.
					eventSceneEditor.LoadScene(opt2Success - 1);
				}
				else if (index >= opt2Success)
				{
					// Jump to end of option 2 at end of scene.
					eventSceneEditor.LoadScene(modEvent.GetNumOfScenes() - 1);
				}
			}
			else
			{
				// The four ranges are tested in ascending order, and each jump target is one below
				// the next block's start index.
				if (index >= opt1Success && index < opt1Failure)
				{
					// Jump to end of option 1.
					eventSceneEditor.LoadScene(opt1Failure -1);
				}
				else if (index >= opt1Failure && index < opt2Success)
				{
					// Jump to end of option 1 failure.
					eventSceneEditor.LoadScene(opt2Success - 1);
				}
				else if (index >= opt2Success && index < opt2Failure)
				{
					// Jump to end of option 2.
					eventSceneEditor.LoadScene(opt2Failure - 1);
				}
				else if (index >= opt2Failure)
				{
					// Jump to end of option 2 at end of scene.
					eventSceneEditor.LoadScene(modEvent.GetNumOfScenes() - 1);
				}
			}
		}
	}

	/// <summary>
	/// Two-level rewind: from inside the main block it returns to scene 0, and from any branch it
	/// returns to the scene before option 1's success block. With opt1Success 5, index 3 loads 0
	/// and index 9 loads 4.
	/// </summary>
	public void OnClickFastBackwards()
	{
		int index = eventSceneEditor.currSceneIdx;

		if (index == 0)
			return;

		ModEvent modEvent = eventSceneEditor.currEvent;

		int opt1Success = modEvent.IndexSceneOfOption1Success;
		int opt1Min1 = opt1Success - 1;

		if (index <= opt1Min1)
			eventSceneEditor.LoadScene(0);
		else
			eventSceneEditor.LoadScene(opt1Min1);
	}

	/// <summary>
	/// Steps back one scene, except that the first scene of any branch block goes to opt1Success -
	/// 1 instead. For example, with opt1Failure 8 this loads 4 rather than 7, the last scene of the
	/// previous block.
	/// </summary>
	public void OnClickPrevScene()
	{
		int index = eventSceneEditor.currSceneIdx;

		if (index == 0)
			return;

		ModEvent modEvent = eventSceneEditor.currEvent;

		int opt1Success = modEvent.IndexSceneOfOption1Success;
		int opt1Failure = modEvent.IndexSceneOfOption1Failure;
		int opt2Success = modEvent.IndexSceneOfOption2Success;
		int opt2Failure = modEvent.IndexSceneOfOption2Failure;

		int opt1Min1 = opt1Success - 1;

		if (index == opt1Success)
			index = opt1Min1;

		else if (index == opt1Failure)
			index = opt1Min1;

		else if (index == opt2Success)
			index = opt1Min1;

		else if (index == opt2Failure)
			index = opt1Min1;

		else
			--index;

		eventSceneEditor.LoadScene(index);
	}

	/// <summary>
	/// Matching is by exact string against the two item lists; any other value, including empty,
	/// loads nothing. In cafeteria events "A" and "B" map to the success blocks.
	/// </summary>
	public void OnValueChangeNextOptionsScene(UIPopupList popupList)
	{
		string value = popupList.value;

		if (value == "A > SUCCESS")
			ShowOption1Success();

		else if (value == "A > FAIL")
			ShowOption1Fail();

		else if (value == "B > SUCCESS")
			ShowOption2Success();

		else if (value == "B > FAIL")
			ShowOption2Fail();

		else if (value == "A")
			ShowOption1Success();

		else if (value == "B")
			ShowOption2Success();
	}

	/// <summary>
	/// Each ShowOption method loads the first scene of one branch block, using the start index
	/// stored on the current event.
	/// </summary>
	internal void ShowOption1Success()
	{
		int index = eventSceneEditor.currEvent.IndexSceneOfOption1Success;
		eventSceneEditor.LoadScene(index);
	}

	internal void ShowOption1Fail()
	{
		int index = eventSceneEditor.currEvent.IndexSceneOfOption1Failure;
		eventSceneEditor.LoadScene(index);
	}

	internal void ShowOption2Success()
	{
		int index = eventSceneEditor.currEvent.IndexSceneOfOption2Success;
		eventSceneEditor.LoadScene(index);
	}

	internal void ShowOption2Fail()
	{
		int index = eventSceneEditor.currEvent.IndexSceneOfOption2Failure;
		eventSceneEditor.LoadScene(index);
	}

	/// <summary>
	/// Refreshes every navigation control for the scene just loaded. The editor's stored index is
	/// used rather than anything on currScene, and the same index thresholds as the navigation
	/// handlers decide the group.
	/// </summary>
	internal void ReloadUI(ModEvent currEvent, ModScene currScene)
	{
		bool isOptionsScene	= currScene.IsOptionScene;
		int totalScenes		= currEvent.GetNumOfScenes();
		int currSceneIdx	= eventSceneEditor.currSceneIdx;
		int option1OIdx		= currEvent.IndexSceneOfOption1Success;
		int option1FIdx		= currEvent.IndexSceneOfOption1Failure;
		int option2OIdx		= currEvent.IndexSceneOfOption2Success;
		int option2FIdx		= currEvent.IndexSceneOfOption2Failure;
		var eventType		= currEvent.EventType;

		SceneGroup group = GetSceneGroup(isOptionsScene, eventType, currSceneIdx, option1OIdx, option1FIdx, option2OIdx, option2FIdx);

		if (group == SceneGroup.Main)
		{
			bool firstScene = currSceneIdx == 0;
			// Next is disabled on the scene before option 1's success block, because stepping on
			// would enter a branch; branches are entered through the popup instead.
			bool lastSceneOfIntro = currSceneIdx == option1OIdx - 1;

			nextScenePopupButton.SetActive(false);

			fastForwardSceneButton.SetActive(true);
			nextSceneButton.GetComponent<UIButton>().isEnabled = !lastSceneOfIntro;
			
			prevSceneButton.GetComponent<UIButton>().isEnabled = !firstScene;
			fastBackwardsSceneButton.GetComponent<UIButton>().isEnabled = !firstScene;
			fastForwardSceneButton.GetComponent<UIButton>().isEnabled = true;

			sceneIndexLabel.text = "SCENE " + (currSceneIdx + 1);
			sceneIndexLabelTween.PlayForward();

			addSceneButton.isEnabled = true;
			// Scene 0 can never be erased, and in the branch groups below the first scene of each
			// block is protected in the same way.
			eraseSceneButton.isEnabled = !firstScene;
		}
		else if (group == SceneGroup.Option)
		{
			bool firstScene = currSceneIdx == 0;

			// On the option scene the branch popup replaces Next and fast forward, and adding or
			// erasing scenes is blocked.
			nextScenePopupButton.SetActive(true);

			fastForwardSceneButton.SetActive(false);
			nextSceneButton.GetComponent<UIButton>().isEnabled = false;

			prevSceneButton.GetComponent<UIButton>().isEnabled = !firstScene;
			fastBackwardsSceneButton.GetComponent<UIButton>().isEnabled = !firstScene;
			fastForwardSceneButton.GetComponent<UIButton>().isEnabled = true;

			sceneIndexLabel.text = "OPTION SCENE";
			sceneIndexLabelTween.PlayForward();

			addSceneButton.isEnabled = false;
			eraseSceneButton.isEnabled = false;

			if (eventType == NGameConstants.EEventType.Cafeteria)
			{
				// The list is picked per event type so that it matches the blocks GetSceneGroup
				// recognises for that type.
				nextScenePopupList.items = cafeteriaOptions;
			}
			else
			{
				nextScenePopupList.items = normalOptions;
			}
		}
		else if (group == SceneGroup.Option1_OK)
		{
			// Last scene of option 1's success block. In cafeteria events the block runs up to
			// option 2's start; otherwise it ends before option 1's failure block.
			int opt2SuccessIndexMin1;

			if (eventType == NGameConstants.EEventType.Cafeteria)
			{
				opt2SuccessIndexMin1 = option2OIdx - 1;
			}
			else
			{
				opt2SuccessIndexMin1 = option1FIdx - 1;
			}

			bool theFirst = currSceneIdx == option1OIdx;
			bool theLastOne = currSceneIdx == opt2SuccessIndexMin1;

			nextScenePopupButton.SetActive(false);

			fastForwardSceneButton.SetActive(true);
			nextSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			prevSceneButton.GetComponent<UIButton>().isEnabled = true;
			fastForwardSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			fastBackwardsSceneButton.GetComponent<UIButton>().isEnabled = true;

			// The number shown is 1-based within the block. Example: index 6 with option1OIdx 5
			// shows SCENE 2.
			sceneIndexLabel.text = "A > [c][22dd22]SUCCESS[-][/c] > SCENE " + (currSceneIdx - option1OIdx + 1);
			sceneIndexLabelTween.PlayForward();

			addSceneButton.isEnabled = true;
			eraseSceneButton.isEnabled = !theFirst;
		}
		else if (group == SceneGroup.Option1_Fail)
		{
			bool theFirst = currSceneIdx == option1FIdx;
			// The block ends one before option 2's success start; Next and fast forward are
			// disabled there so they cannot move into that block.
			bool theLastOne = currSceneIdx == option2OIdx - 1;

			nextScenePopupButton.SetActive(false);

			fastForwardSceneButton.SetActive(true);
			nextSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			prevSceneButton.GetComponent<UIButton>().isEnabled = true;
			fastForwardSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			fastBackwardsSceneButton.GetComponent<UIButton>().isEnabled = true;

			sceneIndexLabel.text = "A > [c][CD3B5C]FAIL[-][/c] > SCENE " + (currSceneIdx - option1FIdx + 1);
			sceneIndexLabelTween.PlayForward();

			addSceneButton.isEnabled = true;
			eraseSceneButton.isEnabled = !theFirst;
		}
		else if (group == SceneGroup.Option2_OK)
		{
			int opt2Min1;

			// In cafeteria events option 2's success block runs to the event's last scene, since
			// no failure block follows it.
			if (eventType == NGameConstants.EEventType.Cafeteria)
				opt2Min1 = totalScenes - 1;
			else
				opt2Min1 = option2FIdx - 1;

			bool theFirst = currSceneIdx == option2OIdx;
			bool theLastOne = currSceneIdx == opt2Min1;

			nextScenePopupButton.SetActive(false);

			fastForwardSceneButton.SetActive(true);
			nextSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			prevSceneButton.GetComponent<UIButton>().isEnabled = true;
			fastForwardSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			fastBackwardsSceneButton.GetComponent<UIButton>().isEnabled = true;
			
			sceneIndexLabel.text = "B > [c][22dd22]SUCCESS[-][/c] > SCENE " + (currSceneIdx - option2OIdx + 1);
			sceneIndexLabelTween.PlayForward();

			addSceneButton.isEnabled = true;
			eraseSceneButton.isEnabled = !theFirst;
		}
		else if (group == SceneGroup.Option2_Fail)
		{
			bool theFirst = currSceneIdx == option2FIdx;
			// The failure block of option 2 is the final block, so its last scene is the event's
			// last scene.
			bool theLastOne = currSceneIdx == totalScenes - 1;

			nextScenePopupButton.SetActive(false);

			fastForwardSceneButton.SetActive(true);
			nextSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			prevSceneButton.GetComponent<UIButton>().isEnabled = true;
			fastForwardSceneButton.GetComponent<UIButton>().isEnabled = !theLastOne;
			fastBackwardsSceneButton.GetComponent<UIButton>().isEnabled = true;

			sceneIndexLabel.text = "B > [c][CD3B5C]FAIL[-][/c] > SCENE " + (currSceneIdx - option2FIdx + 1);
			sceneIndexLabelTween.PlayForward();

			addSceneButton.isEnabled = true;
			eraseSceneButton.isEnabled = !theFirst;
		}
	}
	
	/// <summary>
	/// Checks run in a fixed order: the option-scene flag first, then ascending start indices.
	/// Example for a normal event with starts 5, 8, 11, 14: index 3 is Main, 9 is Option1_Fail and
	/// 14 is Option2_Fail. For cafeteria events index 9 is Option1_OK when option2OIdx is 11.
	/// </summary>
	private SceneGroup GetSceneGroup(bool isOptionsScene, NGameConstants.EEventType eventType, int currSceneIdx, int option1OIdx, int option1FIdx, int option2OIdx, int option2FIdx)
	{
		if (isOptionsScene)
		{
			return SceneGroup.Option;
		}
		else if (currSceneIdx < option1OIdx)
		{
			return SceneGroup.Main;
		}
		else
		{
			if (eventType == NGameConstants.EEventType.Cafeteria)
			{
				if (currSceneIdx < option2OIdx)	return SceneGroup.Option1_OK;
				else							return SceneGroup.Option2_OK;
			}
			else
			{
				if (currSceneIdx < option1FIdx)			return SceneGroup.Option1_OK;
				else if (currSceneIdx < option2OIdx)	return SceneGroup.Option1_Fail;
				else if (currSceneIdx < option2FIdx)	return SceneGroup.Option2_OK;
				else									return SceneGroup.Option2_Fail;
			}
		}
	}
}
