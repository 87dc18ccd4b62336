/*
 * Holds one reference on an EmojiWheel while enabled in online mode and releases it on disable.
 * The referenced flag keeps the up and down calls paired.
 */
using UnityEngine;

public class EmojiObscurer : MonoBehaviour {

	public EmojiWheel EmojiWheel;

	private bool referenced;

	void OnEnable()
	{
		if(GeneralManager.Instance == null || !GeneralManager.Instance.IsInOnlineMode)
		{
			enabled = false;
			return;
		}
		if(EmojiWheel != null)
		{
			EmojiWheel.ChangeReferenceUp();
			referenced = true;
		}
	}

	void OnDisable()
	{
		if(referenced && EmojiWheel != null)
		{
			EmojiWheel.ChangeReferenceDown();
		}
		referenced = false;
	}
}
