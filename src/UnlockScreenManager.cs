using UnityEngine;

/// <summary>
/// The notice GeneralManager shows for an unlock, with the text and picture it puts in
/// labelToChange and spriteToChange.
/// </summary>
public class UnlockScreenManager : MonoBehaviour
{
	public UILabel labelToChange;
	public UI2DSprite spriteToChange;

	/// <summary>
	/// The notice's button: closes the notice and asks GeneralManager for the next unlock of this run.
	/// </summary>
	public void CloseUnlockScreen()
	{
		Destroy(gameObject);
		GeneralManager.Instance.CheckMoreUnlockablesThisRun();
	}
}
