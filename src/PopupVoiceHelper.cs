/*
 * Runs a Yes/No popup that turns voice sound effects on or off, then starts the online or prologue
 * scene, following the flag passed to ShowPopup. It slides in from above like the general popup,
 * with buttons disabled during the tween, and it keeps the navigation and hover targets seen when
 * it opened. Pressing the pause key slides it away, re-enables the main menu colliders and
 * restores that focus for non-mouse input. Either answer records a launch flag in PlayerPrefs and
 * hands off to LogoMosaicManager without hiding the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;

public class PopupVoiceHelper : MonoBehaviour 
{
	public static PopupVoiceHelper Instance;
	
	public UI2DSprite		ScreenReference;
	public UIWidget			BoxReference;
	public TweenPosition	PopupTween;
	public UI2DSprite		PopupSprite;
	public UIButton[] 		PopupButtons;
	public GameObject		PopupDefaultButton;
	
	private bool 			mIsPopupShowed;
						
	private GameObject 		mHoveredObject;
	private GameObject 		mDefaultNavObject;
	
	private bool			mIsOnlineGame;
	
	void Awake()
	{
		// Unlike PopupHelper there is no duplicate check: the latest Awake wins, and OnDestroy
		// always clears the handle.
		Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		// After sizing and parking the popup, Start hides it, so it stays invisible until
		// ShowPopup.
		PopupTween.enabled							= false;
		
		PopupSprite.width							= this.BoxReference.width;
		PopupSprite.height							= this.BoxReference.height;
		PopupTween.transform.localPosition			= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		
		// This component doesn't endup on the contextual object for some reason.
		GetComponent<UIPanel>().enabled				= true;
		
		gameObject.SetActive(false);
		mIsPopupShowed								= false;
	}

	public void ShowPopup(bool aIsOnlineGame)
	{
		// Calls made while the popup is already showing are ignored, so the first online or
		// offline choice stands.
		if (gameObject.activeInHierarchy) 			{ return; }
		
		mIsOnlineGame							= aIsOnlineGame;
		
		mIsPopupShowed							= true;

		mDefaultNavObject 						= UICamera.defaultNavigationObject;
		mHoveredObject							= UICamera.hoveredObject;

		PopupSprite.width							= this.BoxReference.width;
		PopupSprite.height							= this.BoxReference.height;
		gameObject.SetActive(true);
		
		PopupTween.transform.localPosition			= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		GameConstants.ForceHoverSelectGO(PopupDefaultButton);
		
		EnableOrDisablePopupButtons(false);
		
		PopupTween.from							= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		PopupTween.to							= this.ScreenReference.transform.localPosition;
		
		PopupTween.ResetAndPlayForward();
		
		StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));
	}
	
	IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		EnableOrDisablePopupButtons(true);
	}
	
	public void HidePopup()
	{
		if (!gameObject.activeInHierarchy) 					{ return; }
		
		EnableOrDisablePopupButtons(false);
		PopupTween.from							= PopupTween.transform.localPosition;
		PopupTween.to							= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		
		PopupTween.ResetAndPlayForward();
		
		StartCoroutine(CoWaitAndCancel(PopupTween.duration));
	}
	
	IEnumerator CoWaitAndCancel(float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		
		// Only the cancel path re-enables the main menu colliders. The confirm path does not call
		// this.
		LogoMosaicManager.Instance.MainMenuColliderHelper.EnableColliders();
		
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			if (mHoveredObject != null)
			{
				GameConstants.ForceHoverSelectGO(mHoveredObject);
				UICamera.defaultNavigationObject		= mDefaultNavObject;
				mHoveredObject							= null;
			}
		}
		
		mIsPopupShowed							= false;
		
		this.gameObject.SetActive(false);
	}
	
	public void ConfirmNo()
	{
		// Disabling Voices as we'll always have text, and there are two choices here, English or Chinese, always with text.
		GeneralManager.Instance.DisableVoicesSfx();
		
		EnableOrDisablePopupButtons(false);
		PopupTween.from							= PopupTween.transform.localPosition;
		PopupTween.to							= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		PopupTween.ResetAndPlayForward();
		
		StartCoroutine(CoWaitAndConfirm(PopupTween.duration));
	}
	
	IEnumerator CoWaitAndConfirm(float aDelay)
	{
		// The flag is written as soon as the coroutine starts, before the quarter-second wait that
		// comes ahead of the scene load.
		PlayerPrefs.SetInt("EverLaunched", 1);
		
		yield return new WaitForSeconds(0.25f);
		
		// mIsOnlineGame comes from the latest ShowPopup call. The popup stays shown, and
		// IsPopupShowed stays true, while the scene fades.
		if (mIsOnlineGame)
		{
			LogoMosaicManager.Instance.FadeOutAndLoadOnlineScene();
		}
		else
		{
			LogoMosaicManager.Instance.FadeOutAndLoadPrologueScene();
		}
	}
	
	public void ConfirmYes()
	{
		GeneralManager.Instance.EnableVoicesSfx();
		
		EnableOrDisablePopupButtons(false);
		PopupTween.from							= PopupTween.transform.localPosition;
		PopupTween.to							= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		PopupTween.ResetAndPlayForward();
		
		StartCoroutine(CoWaitAndConfirm(PopupTween.duration));
	}
	
	private void EnableOrDisablePopupButtons(bool aEnable)
	{
		for (int i = 0; i < PopupButtons.Length; i++)
		{
			PopupButtons[i].isEnabled			= aEnable;
		}
		// Focus always returns to PopupDefaultButton, whether the buttons were enabled or
		// disabled.
		GameConstants.ForceHoverSelectGO(PopupDefaultButton);
	}
	
	public bool IsPopupShowed()
	{
		return mIsPopupShowed;
	}
	
	void Update()
	{
		// The pause key cancels through HidePopup, which leaves the voice setting unchanged.
		if (InputManager.Instance != null && InputManager.Instance.IsPauseKeyDown(false))
		{
			HidePopup();
		}
	}
	
    void OnDestroy()
    {
        Instance = null;
    }
}
