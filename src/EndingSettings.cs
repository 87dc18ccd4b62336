/*
 * Labels the selected ending and sends its three buttons to the selector, scene editor or
 * requirements panels through EndingEditor, which holds the ending.
 */
using UnityEngine;

public class EndingSettings : MonoBehaviour
{
    public ModVirtualKeyboard modVirtualKeyboard = null;

    public EndingEditor endingEditor = null;

	public UILabel eventNameLabel;

	#region Public Functions
	internal void Hide()
	{
		gameObject.SetActive(false);
	}

	internal void Show(string eventName)
	{
		gameObject.SetActive(true);
		eventNameLabel.text = "ENDING: " + eventName;
	}
	#endregion

	#region Button Callbacks
	public void OnClickBack()
	{
		endingEditor.ShowEndingSelector();
	}

	public void OnClickSceneEditor()
	{
		endingEditor.ShowEndingSceneEditor();
	}

	public void OnClickRequirements()
	{
		endingEditor.ShowEndingRequirements();
	}
	#endregion
}
