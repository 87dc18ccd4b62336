/*
 * Shows one persistent message box that slides down from above the screen, with either an OK
 * button or a Yes/No pair. A message comes as a raw string or as an id looked up in a
 * tab-separated resource of English and Chinese texts, parsed once in Awake. Showing saves the
 * current NGUI hover and navigation targets and disables the buttons until the slide-in tween
 * ends, and Update keeps focus on the popup while it is up. Confirming slides the box back up,
 * restores the saved focus for non-mouse input, hides the object, then runs the chosen callback
 * and tells LogoMosaicManager to check its popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;

public class PopupHelper : MonoBehaviour
{
	/// <summary>
	/// Singleton handle, set in Awake by the surviving copy and cleared in OnDestroy.
	/// </summary>
	public static PopupHelper Instance;
	
	public UILabel			PopupMessageLabel;
	public UI2DSprite		ScreenReference;
	public UIWidget			BoxReference;
	public TweenPosition	PopupTween;
	public UI2DSprite		PopupSprite;
	public UIButton[] 		PopupButtons;
	public GameObject		PopupOkButton;
	public GameObject		PopupYesButton;
	public GameObject		PopupNoButton;
						
	/// <summary>
	/// Callbacks for the current Yes/No popup. Both null means an OK-only popup.
	/// </summary>
	private YesNoCallbackFunction mYesFunction	= null;
	private YesNoCallbackFunction mNoFunction	= null;
	/// <summary>
	/// The callback chosen by ConfirmYes or ConfirmNo, held until the hide delay ends so that it
	/// runs after the popup is gone.
	/// </summary>
	private YesNoCallbackFunction mPendingCallback	= null;
	
	private bool mInitialized 				= false;
	
	/// <summary>
	/// Focus targets saved when the popup opens and restored after it closes under non-mouse input.
	/// </summary>
	private GameObject mHoveredObject;
	private GameObject mDefaultNavObject;
	
	private bool mIsPopupShowed;
	
	/// <summary>
	/// Maps a message id to its per-language texts. ParsePopupMessages fills it.
	/// </summary>
	private Dictionary<string, TextLangDictionary> mPopupMessages;
	
    public delegate void YesNoCallbackFunction();
	
	void Awake()
	{
		// A second PopupHelper destroys itself at once, leaving the persistent first one as
		// Instance.
		if (FindObjectsOfType(typeof(PopupHelper)).Length > 1)
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		Instance = this;
		
		DontDestroyOnLoad(this.gameObject);
		
		// The flag lets ShowPopupId call Awake on demand without repeating setup that has already
		// run.
		if (!mInitialized)
		{
			PopupTween.enabled							= false;
			
			// This component doesn't endup on the contextual object for some reason. Unity has limitations before reaching Awake.
			GetComponent<UIPanel>().enabled				= true;
			
			gameObject.SetActive(false);
			
			mIsPopupShowed								= false;
			
			mInitialized								= true;
			
			ParsePopupMessages();
		}
		
		// Anchors point at UIRoot.list[0], so they are rebuilt on every active-scene change.
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneLoaded;
		
		SetUISettings();
	}
	
	void Start()
	{
		// Because Awake deactivates the object, this runs on its first activation: it sizes the
		// sprite to the box and parks the tween one screen height up.
		PopupSprite.width								= this.BoxReference.width;
		PopupSprite.height								= this.BoxReference.height;
		PopupTween.transform.localPosition				= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
	}

	public void ShowPopupId(string aMessageId,
							YesNoCallbackFunction aYesFunction = null,
							YesNoCallbackFunction aNoFunction = null,
							string aExtraInfo = "")
	{
		// Runs setup first if it has not happened yet, since the message table is built there.
		if (!mInitialized)													{ Awake(); }
		
		// Guard against popup ids that doesn't exist in the localized text
		if (!mPopupMessages.ContainsKey(aMessageId))						{ return; }
		
		// The text is picked by the game's current language, and aExtraInfo is appended after it;
		// for example "Saved in slot " plus "3" shows "Saved in slot 3".
		ShowPopupString(mPopupMessages[aMessageId][GeneralManager.Instance.GameLanguage] + aExtraInfo, aYesFunction, aNoFunction);
	}

	public void ShowPopupString(string aMessage,
								YesNoCallbackFunction aYesFunction = null,
								YesNoCallbackFunction aNoFunction = null)
	{
		transform.localScale 											= UIRoot.list[0].transform.localScale;
		
		PopupMessageLabel.text											= aMessage;
		
		mYesFunction													= aYesFunction;
		mNoFunction														= aNoFunction;
		
		bool animatePopupWithYesNo										= false;
		// Passing either callback switches to Yes/No buttons even if the other is null. That
		// button then just closes the popup.
		if (mYesFunction == null && mNoFunction == null)
		{
			PopupOkButton.SetActive(true);
			PopupYesButton.SetActive(false);
			PopupNoButton.SetActive(false);
		}
		else
		{
			PopupOkButton.SetActive(false);
			PopupYesButton.SetActive(true);
			PopupNoButton.SetActive(true);
			
			animatePopupWithYesNo										= true;
		}
		
		// If a popup is already visible, only its text, callbacks and buttons are replaced above.
		// The slide-in and the focus saving are skipped, so the focus saved earlier is kept.
		if (gameObject.activeInHierarchy) 									{ return; }
		
		mIsPopupShowed													= true;

		mDefaultNavObject 												= UICamera.defaultNavigationObject;
		mHoveredObject													= UICamera.hoveredObject;
		
		PopupSprite.width												= this.BoxReference.width;
		PopupSprite.height												= this.BoxReference.height;
		gameObject.SetActive(true);
		
		PopupTween.transform.localPosition								= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		
		if (animatePopupWithYesNo)											{ GameConstants.ForceHoverSelectGO(PopupYesButton); }
		else																{ GameConstants.ForceHoverSelectGO(PopupOkButton); }
		
		EnableOrDisablePopupButtons(false);
		
		// The box starts ScreenReference.height above the screen and tweens down to it. With a
		// 1080-high root plus the 5-unit overhang on top and bottom, that is 1090 units up.
		PopupTween.from													= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		PopupTween.to													= this.ScreenReference.transform.localPosition;
		PopupTween.ResetAndPlayForward();
		// Buttons stay disabled for the tween's duration, so clicks during the slide are ignored.
		StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));
	}
	
	IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		EnableOrDisablePopupButtons(true);
	}

	/// <summary>
	/// Also serves as the OK handler. Yes and No route through it after storing their callback.
	/// </summary>
	public void ConfirmOk()
	{
		EnableOrDisablePopupButtons(false);
		PopupTween.from													= PopupTween.transform.localPosition;
		PopupTween.to													= (this.ScreenReference.transform.localPosition + (Vector3.up * this.ScreenReference.height));
		
		PopupTween.ResetAndPlayForward();
		
		StartCoroutine(CoWaitAndConfirm(PopupTween.duration));
	}
	public void ConfirmYes()
	{
		if (mYesFunction != null)
		{
			// Moving the callback into mPendingCallback delays it until CoWaitAndConfirm has
			// hidden the popup.
			mPendingCallback											= mYesFunction;
			mYesFunction												= null;
		}
		
		ConfirmOk();
	}
	public void ConfirmNo()
	{
		if (mNoFunction != null)
		{
			mPendingCallback											= mNoFunction;
			mNoFunction													= null;
		}
		
		ConfirmOk();
	}
	
	IEnumerator CoWaitAndConfirm(float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		// Mouse users keep their pointer state. For other input, focus goes back to the object
		// hovered before the popup, or a delayed direction press is simulated when there was none.
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			if (mHoveredObject != null)
			{
				GameConstants.ForceHoverSelectGO(mHoveredObject);
				UICamera.defaultNavigationObject						= mDefaultNavObject;
				mHoveredObject											= null;
			}
			else
			{
				InputManager.Instance.SimulateDelayedDirectionDownPress();
			}
		}
		
		mIsPopupShowed													= false;
		
		this.gameObject.SetActive(false);
		
		// The popup is already inactive, and the callback is copied and cleared before it runs. So
		// a callback that opens another popup gets a full new show, and its own pending callback
		// is not wiped.
		if (mPendingCallback != null)
		{
			YesNoCallbackFunction callback								= mPendingCallback;
			mPendingCallback											= null;
			callback();
		}
		
		if (LogoMosaicManager.Instance != null)
		{
			LogoMosaicManager.Instance.CheckPopups();
		}
	}
	
	private void EnableOrDisablePopupButtons(bool aEnable)
	{
		// Besides toggling every button, this pushes focus to OK or, for a Yes/No popup, to Yes.
		for (int i = 0; i < PopupButtons.Length; i++)
		{
			PopupButtons[i].isEnabled									= aEnable;
		}
		if (PopupOkButton.activeInHierarchy)							{ GameConstants.ForceHoverSelectGO(PopupOkButton); }
		else 															{ GameConstants.ForceHoverSelectGO(PopupYesButton); }
	}
	
	public bool IsPopupShowed()
	{
		return mIsPopupShowed;
	}
	
	private void OnSceneLoaded(UnityEngine.SceneManagement.Scene aScene1, UnityEngine.SceneManagement.Scene aScene2)
	{
		// Any active-scene change re-applies the anchors.
		SetUISettings();
	}
	
    private void SetUISettings()
    {
		// All anchors are cleared and reset first. Then ScreenReference is anchored to overhang
		// the UIRoot by 5 units on every side, and BoxReference to fixed fractions of the root.
		this.transform.localScale										= UIRoot.list[0].transform.localScale;
		
		ScreenReference.rightAnchor.target								= null;
		ScreenReference.rightAnchor.absolute							= 0;
		ScreenReference.leftAnchor.target								= null;
		ScreenReference.leftAnchor.absolute								= 0;
		ScreenReference.topAnchor.target								= null;
		ScreenReference.topAnchor.absolute								= 0;
		ScreenReference.bottomAnchor.target								= null;
		ScreenReference.bottomAnchor.absolute							= 0;
		ScreenReference.ResetAnchors();
		
		BoxReference.rightAnchor.target									= null;
		BoxReference.rightAnchor.absolute								= 0;
		BoxReference.leftAnchor.target									= null;
		BoxReference.leftAnchor.absolute								= 0;
		BoxReference.topAnchor.target									= null;
		BoxReference.topAnchor.absolute									= 0;
		BoxReference.bottomAnchor.target								= null;
		BoxReference.bottomAnchor.absolute								= 0;
		BoxReference.ResetAnchors();
		
		ScreenReference.bottomAnchor.target								= UIRoot.list[0].transform;
		ScreenReference.bottomAnchor.relative							= 0;
		ScreenReference.bottomAnchor.absolute							= -5;
		
		ScreenReference.topAnchor.target								= UIRoot.list[0].transform;
		ScreenReference.topAnchor.relative								= 1f;
		ScreenReference.topAnchor.absolute								= +5;
		
		ScreenReference.leftAnchor.target								= UIRoot.list[0].transform;
		ScreenReference.leftAnchor.relative								= 0;
		ScreenReference.leftAnchor.absolute								= -5;
		
		ScreenReference.rightAnchor.target								= UIRoot.list[0].transform;
		ScreenReference.rightAnchor.relative							= 1f;
		ScreenReference.rightAnchor.absolute							= +5;
		
		this.ScreenReference.ResetAndUpdateAnchors();
		GameConstants.AssureAnchorPositionXandY(this.ScreenReference);
		
		
		BoxReference.bottomAnchor.target								= UIRoot.list[0].transform;
		// BoxReference spans 0.337625 to 0.79735 of the root's height and 0.3116672 to 0.6873328
		// of its width. On a 1920 by 1080 root that is about 721 by 497 units, roughly centred
		// horizontally.
		BoxReference.bottomAnchor.relative								= 0.337625f;
		BoxReference.bottomAnchor.absolute								= 0;
		
		BoxReference.topAnchor.target									= UIRoot.list[0].transform;
		BoxReference.topAnchor.relative									= 0.79735f;
		BoxReference.topAnchor.absolute									= 0;
		
		BoxReference.leftAnchor.target									= UIRoot.list[0].transform;
		BoxReference.leftAnchor.relative								= 0.3116672f;
		BoxReference.leftAnchor.absolute								= 0;
		
		BoxReference.rightAnchor.target									= UIRoot.list[0].transform;
		BoxReference.rightAnchor.relative								= 0.6873328f;
		BoxReference.rightAnchor.absolute								= 0;
		
		BoxReference.ResetAndUpdateAnchors();
		GameConstants.AssureAnchorPositionXandY(BoxReference);
		
		
		// Colliders are resized after anchoring so they match the new bounds.
		ScreenReference.ResizeCollider();
		BoxReference.ResizeCollider();
	}
	
	void Update()
	{
		if (mIsPopupShowed)
		{
			// While the popup is shown, this keeps the UI scale current and holds controller and
			// keyboard focus on the popup.
			transform.localScale										= UIRoot.list[0].transform.localScale;
			
			// A default navigation target outside the root, the three buttons and the screen cover
			// is reset to OK or Yes.
			if (UICamera.defaultNavigationObject != UIRoot.list[0].gameObject &&
				UICamera.defaultNavigationObject != PopupOkButton.gameObject &&
				UICamera.defaultNavigationObject != PopupYesButton.gameObject &&
				UICamera.defaultNavigationObject != PopupNoButton.gameObject &&
				UICamera.defaultNavigationObject != ScreenReference.gameObject)
			{
				UICamera.defaultNavigationObject						= PopupOkButton.activeInHierarchy ? PopupOkButton : PopupYesButton;
			}
			// Because && binds tighter than ||, this fires when either the hovered object or the
			// selected object is non-null and outside the same allowed set.
			if (UICamera.hoveredObject != null && 
				UICamera.hoveredObject != UIRoot.list[0].gameObject && 
				UICamera.hoveredObject != PopupOkButton.gameObject && 
				UICamera.hoveredObject != PopupYesButton.gameObject && 
				UICamera.hoveredObject != PopupNoButton.gameObject && 
				UICamera.hoveredObject != ScreenReference.gameObject
				|| 
				UICamera.selectedObject != null &&
				UICamera.selectedObject != UIRoot.list[0].gameObject && 
				UICamera.selectedObject != PopupOkButton.gameObject && 
				UICamera.selectedObject != PopupYesButton.gameObject && 
				UICamera.selectedObject != PopupNoButton.gameObject && 
				UICamera.selectedObject != ScreenReference.gameObject)
			{
				if (PopupOkButton.activeInHierarchy)					{ GameConstants.ForceHoverSelectGO(PopupOkButton); }
				else 													{ GameConstants.ForceHoverSelectGO(PopupYesButton); }
			}
		}
	}
	
	private void ParsePopupMessages()
	{
		mPopupMessages													= new Dictionary<string, TextLangDictionary>();
		
		TextAsset popupMessages											= (Resources.Load("LabelsLanguageFiles/_popup_texts") as TextAsset);
		
		string contents													= popupMessages.text;
        // Splitting on both \n and \r turns each CRLF into an empty entry between lines, which the
        // length check below skips along with one-character lines.
        string[] lineArray												= contents.Split("\n"[0],"\r"[0]);
		
        for (int i = 0; i < lineArray.Length; i++)
        {
			if (lineArray[i].Length > 1)
			{
				// Columns are tab-separated as id, English, Chinese, and "[n]" becomes a newline.
				// So "QUIT\tQuit?[n]Sure" stores the English text as "Quit?" and "Sure" on two
				// lines.
				string[] lineContents									= lineArray[i].Split("\t"[0]);
				
				// Guard for empty line
				if (lineContents.Length > 0 && lineContents[0] != string.Empty)
				{
					TextLangDictionary newTextLangDictionary			= new TextLangDictionary();
					
					if (lineContents.Length > 1)
					{
						newTextLangDictionary.Add(ELanguage.English, lineContents[1].Replace("[n]", "\n"));
					}
					
					if (lineContents.Length > 2)
					{
						newTextLangDictionary.Add(ELanguage.Chinese, lineContents[2].Replace("[n]", "\n"));
					}
					
					// A repeated id makes Dictionary.Add throw, which stops the parse. An id with
					// no text columns gets an empty language table.
					mPopupMessages.Add(lineContents[0], newTextLangDictionary);
				}
			}
        }
	}
	
    void OnDestroy()
    {
        // Only the registered instance clears the handle, so a destroyed duplicate leaves it
        // alone.
        if (Instance == this) { Instance = null; }
    }
}
