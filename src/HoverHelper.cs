/*
 * Forces its UIButton into the Hover or Normal state. Both calls do nothing if no UIButton was
 * found at Start.
 */
using UnityEngine;

public class HoverHelper : MonoBehaviour
{
	UIButton mButton;
	
	void Start ()
	{
		mButton = GetComponent<UIButton>();
	}
	
	public void SetHoverState()
	{
		if(mButton != null)
		{
			mButton.SetState(UIButtonColor.State.Hover, true);
		}
	}

	public void SetNormalState()
	{
		if(mButton != null)
		{
			mButton.SetState(UIButtonColor.State.Normal, true);
		}
	}
}
