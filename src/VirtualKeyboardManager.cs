/*
 * Drives an on-screen keyboard and reports its input through per-frame flags. Key buttons call
 * InputCharater, SubmitInput and Backspace, which set InputString, SubmittingInput and
 * DeletingChar. LateUpdate clears all three, so readers must poll them in an Update of the same
 * frame. Awake sets the single Instance and OnDestroy clears it. While enabled, the keyboard
 * forbids pausing and tells InputManager to ignore Enter-to-submit, because Update handles confirm
 * presses itself. OnEnable switches back to uppercase if lowercase was left on.
 */
using UnityEngine;

public class VirtualKeyboardManager : MonoBehaviour {

	public static VirtualKeyboardManager Instance;

	public bool IsOnlineMatchKeyboard = false;

	public GameObject FirstCharacter;

	public Sprite Sprite_UppercaseOn;
	public Sprite Sprite_UppercaseOff;
	public Sprite Sprite_LowercaseOn;
	public Sprite Sprite_LowercaseOff;

	public UI2DSprite UppercaseButtonSprite;
	public UI2DSprite LowercaseButtonSprite;

	[HideInInspector]
	public string InputString;
	[HideInInspector]
	public bool SubmittingInput;
	[HideInInspector]
	public bool DeletingChar;

	/// <summary>
	/// Tracks the current case. Both Set methods return early when the keyboard is already in the
	/// requested case, so key captions are converted only on a real change.
	/// </summary>
	private bool mIsLowercase = false;

	void Awake()
	{
		Instance = this;
	}

	public void InputCharater(UILabel aLabel)
	{
		// Only the first character of the label is taken: a key captioned "Ab" yields "A". An
		// empty caption yields null, as if nothing was typed.
		if(aLabel.text.Length > 0)
		{
			InputString = aLabel.text[0].ToString();
		}
		else
		{
			InputString = null;
		}
	}

	public void SetToLowercase()
	{
		if(mIsLowercase) return;
		mIsLowercase = true;

		// The button's normal sprite is changed as well as the displayed sprite, so the button's
		// state changes show the new sprite rather than the old one.
		UppercaseButtonSprite.sprite2D = Sprite_UppercaseOff;
		UppercaseButtonSprite.GetComponent<UIButton>().normalSprite2D = Sprite_UppercaseOff;

		LowercaseButtonSprite.sprite2D = Sprite_LowercaseOn;
		LowercaseButtonSprite.GetComponent<UIButton>().normalSprite2D = Sprite_LowercaseOn;

		// Every UILabel under Keyboard/KeysGrid is treated as a key caption and case-converted in
		// place.
		UILabel[] keys = (transform.Find("Keyboard").Find("KeysGrid")).GetComponentsInChildren<UILabel>();
		for(int i = 0; i < keys.Length; ++i)
		{
			keys[i].text = keys[i].text.ToLower();
		}
	}

	public void SetToUppercase()
	{
		if(!mIsLowercase) return;
		mIsLowercase = false;

		UppercaseButtonSprite.sprite2D = Sprite_UppercaseOn;
		UppercaseButtonSprite.GetComponent<UIButton>().normalSprite2D = Sprite_UppercaseOn;

		LowercaseButtonSprite.sprite2D = Sprite_LowercaseOff;
		LowercaseButtonSprite.GetComponent<UIButton>().normalSprite2D = Sprite_LowercaseOff;

		UILabel[] keys = (transform.Find("Keyboard").Find("KeysGrid")).GetComponentsInChildren<UILabel>();
		for(int i = 0; i < keys.Length; ++i)
		{
			keys[i].text = keys[i].text.ToUpper();
		}
	}

	public void SubmitInput()
	{
		// Clears UI hover and selection, then raises the flag that LateUpdate resets at the end of
		// this frame.
		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;
		SubmittingInput = true;
	}

	public void Backspace()
	{
		DeletingChar = true;
	}

	public void SetHighlightSprite(Sprite aHighlightSprite)
	{
		//First deal with the normal keys
		UI2DSprite[] uiSprites = (transform.Find("Keyboard").Find("KeysGrid")).GetComponentsInChildren<UI2DSprite>(true);
		for(int i = 0; i < uiSprites.Length; ++i)
		{
			uiSprites[i].sprite2D = aHighlightSprite;
			uiSprites[i].enabled = false;
			uiSprites[i].transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		}

		//Then deal with the special keys like return, backspace, etc.
		uiSprites = (transform.Find("Keyboard").Find("KeyboardBG_extra")).GetComponentsInChildren<UI2DSprite>(true);
		for(int i = 0; i < uiSprites.Length; ++i)
		{
			if(uiSprites[i].name == "HoverSprite")
			{
				uiSprites[i].sprite2D = aHighlightSprite;
				uiSprites[i].enabled = false;
				uiSprites[i].transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			}
		}
	}

	public void SetSubmitButtonSprite(Sprite aButtonSprite)
	{
		// The displayed, hover and normal sprites all get the same sprite, so the submit button
		// looks the same whether hovered or not.
		transform.Find("SubmitButton").GetComponent<UI2DSprite>().sprite2D = aButtonSprite;
		transform.Find("SubmitButton").GetComponent<UIButton>().hoverSprite2D = aButtonSprite;
		transform.Find("SubmitButton").GetComponent<UIButton>().normalSprite2D = aButtonSprite;
	}

	/// <summary>
	/// Uses the same traversal as SetHighlightSprite but keeps the current highlight sprite. It
	/// only hides the overlays and resets the buttons to Normal.
	/// </summary>
	public void ResetHighlightSprites()
	{
		//First deal with the normal keys
		UI2DSprite[] uiSprites = (transform.Find("Keyboard").Find("KeysGrid")).GetComponentsInChildren<UI2DSprite>(true);
		for(int i = 0; i < uiSprites.Length; ++i)
		{
			uiSprites[i].enabled = false;
			uiSprites[i].transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		}
		
		//Then deal with the special keys like return, backspace, etc.
		uiSprites = (transform.Find("Keyboard").Find("KeyboardBG_extra")).GetComponentsInChildren<UI2DSprite>(true);
		for(int i = 0; i < uiSprites.Length; ++i)
		{
			if(uiSprites[i].name == "HoverSprite")
			{
				uiSprites[i].enabled = false;
				uiSprites[i].transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			}
		}
	}

	void OnEnable()
	{
		// Pause and Enter settings change only when input is not fully disabled, but OnDisable
		// restores them unconditionally.
		if(!InputManager.Instance.IsFullyDisabled)
		{
			InputManager.Instance.SetForbidPause(true);
			InputManager.Instance.IgnoreEnterToSubmit = true;
		}

		SetToUppercase();
	}

	void OnDisable()
	{
		InputManager.Instance.SetForbidPause(false);
		InputManager.Instance.IgnoreEnterToSubmit = false;
	}

	void Update()
	{
		// The joystick X button acts as Backspace and takes precedence over the confirm branch in
		// the same frame.
		if(InputManager.Instance.IsJoystickXButtonDown())
		{
			Backspace();
			AudioController.Play("UI_MenuGoBack");
		}
		else if(InputManager.Instance.IsPauseKeyDown(true) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			// On the online-match keyboard, a confirm press over a button whose name contains
			// NumButton, or over BackspaceButton, clicks that button. A confirm press with any
			// other hover, or with nothing hovered, submits.
			if(IsOnlineMatchKeyboard)
			{
				if((UICamera.hoveredObject != null) && (UICamera.hoveredObject.name.Contains("NumButton") || UICamera.hoveredObject.name == "BackspaceButton"))
				{
					UIButton button = UICamera.hoveredObject.GetComponent<UIButton>();
					if(button != null)
					{
						AudioController.Play("UI_MenuConfirm");
						button.OnClick();
					}
				}
				else
				{
					SubmitInput();
					AudioController.Play("UI_MenuConfirm");
				}
			}
			else
			{
				SubmitInput();
				AudioController.Play("UI_MenuConfirm");
			}
		}

		if(IsOnlineMatchKeyboard)
		{
			// Pressing a digit from 0 to 6, on the top row or the keypad, drops UI hover and
			// selection. The next confirm press then submits instead of clicking the last hovered
			// button.
			if(Input.GetKeyDown(KeyCode.Alpha0) ||
			   Input.GetKeyDown(KeyCode.Keypad0) ||
			   Input.GetKeyDown(KeyCode.Alpha1) ||
			   Input.GetKeyDown(KeyCode.Keypad1) ||
			   Input.GetKeyDown(KeyCode.Alpha2) ||
			   Input.GetKeyDown(KeyCode.Keypad2) ||
			   Input.GetKeyDown(KeyCode.Alpha3) ||
			   Input.GetKeyDown(KeyCode.Keypad3) ||
			   Input.GetKeyDown(KeyCode.Alpha4) ||
			   Input.GetKeyDown(KeyCode.Keypad4) ||
			   Input.GetKeyDown(KeyCode.Alpha5) ||
			   Input.GetKeyDown(KeyCode.Keypad5) ||
			   Input.GetKeyDown(KeyCode.Alpha6) ||
			   Input.GetKeyDown(KeyCode.Keypad6))
			{
				UICamera.SetHoveredObjectToNull();
				UICamera.selectedObject = null;
			}
		}
	}

	void LateUpdate()
	{
		// Resetting here keeps each flag set only for the rest of the frame in which it was
		// raised.
		InputString = null;
		SubmittingInput = false;
		DeletingChar = false;
	}

	void OnDestroy()
	{
		Instance = null;
	}
}
