/*
 * Each frame, enables its UILabel exactly when the linked UI2DSprite is enabled.
 */
using UnityEngine;

public class LabelEnableIfSprite : MonoBehaviour
{
	public UI2DSprite SpriteConnected;

	UILabel mLabel;

	void Awake ()
	{
		mLabel = GetComponent<UILabel>();
	}
	
	void Update ()
	{
		mLabel.enabled = SpriteConnected.enabled;
	}
}
