using UnityEngine;

/// <summary>
/// The notice GeneralManager shows for an unlock, with the text and picture it puts in
/// labelToChange and spriteToChange. Its close button calls Close, which removes the notice and
/// lets GeneralManager show the next queued unlock.
/// </summary>
public class UnlockScreenManager : MonoBehaviour
{
	public UILabel labelToChange;
	public UI2DSprite spriteToChange;

	public void Close()
	{
		Destroy(gameObject);
		GeneralManager.Instance.CheckMoreUnlockablesThisRun();
	}
}
