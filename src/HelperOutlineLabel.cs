/*
 * Switches its UILabel's outline effect on or off, unless listening has been paused with
 * StopListening.
 */
using UnityEngine;

public class HelperOutlineLabel : MonoBehaviour
{
	UILabel mLabel;
	bool mIsListening = true;
	void OnEnable()
	{
		if(mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
		}
	}

	void OnDisable()
	{
		// The outline is cleared only while listening, and listening is then restored for the next
		// enable.
		DisableLabelOutline();
		mIsListening = true;
	}

	public void EnableLabelOutline()
	{
		if(mIsListening)
		{
			mLabel.effectStyle 	= UILabel.Effect.Outline;
		}
	}

	public void DisableLabelOutline()
	{
		if(mIsListening)
		{
			mLabel.effectStyle 	= UILabel.Effect.None;
		}
	}

	public void StopListening()
	{
		mIsListening = false;
	}

	public void ResumeListening()
	{
		mIsListening = true;
	}
}
