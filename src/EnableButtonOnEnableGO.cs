/*
 * Calls HelperEnableButton on this object's UIButton each time the object is enabled.
 */
using UnityEngine;

public class EnableButtonOnEnableGO : MonoBehaviour {
	
	UIButton mMyButton;
	
	void Awake()
	{
		mMyButton = this.gameObject.GetComponent<UIButton>();
	}

	void OnEnable()
	{
		mMyButton.HelperEnableButton();
	}
}
