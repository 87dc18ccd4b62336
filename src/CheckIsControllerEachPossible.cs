/*
 * Keeps this UIButton enabled only while the number of connected controllers is at least the
 * number of local players; if either manager is missing, the button is disabled.
 */
using UnityEngine;

public class CheckIsControllerEachPossible : MonoBehaviour {

	UIButton mThisButton;

	void Awake()
	{
		mThisButton = GetComponent<UIButton>();
	}

	void Start()
	{
		// Applies the rule before the first frame.
		Update();
	}

	void Update() 
	{
		if(!mThisButton.isEnabled)
		{
			if(InputManager.Instance != null && GeneralManager.Instance != null && InputManager.Instance.GetNumberOfConnectedControllers() >= GeneralManager.Instance.GetNumberOfLocalPlayers())
			{
				mThisButton.isEnabled = true;
			}
		}
		else
		{
			if(InputManager.Instance == null || GeneralManager.Instance == null || InputManager.Instance.GetNumberOfConnectedControllers() < GeneralManager.Instance.GetNumberOfLocalPlayers())
			{
				mThisButton.isEnabled = false;
			}
		}
	}
}
