/*
 * Drives an on-screen keyboard used to enter a name, and publishes itself as a static singleton.
 * Show stores the validation context and the submit callback, then activates the object.
 * Activation runs OnEnable, which blocks pausing and Enter-to-submit in InputManager. Key buttons
 * raise InputString or DeletingChar for one frame only, because LateUpdate clears them. Submitting
 * filters and validates the text, and then either shows an error popup and stays open, or invokes
 * the callback and hides. Cancel hides without calling back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModVirtualKeyboard : MonoBehaviour
{
	#region Types Enumerations
	/// <summary>
	/// Result of ValidateCandidate; OnSubmitInput shows a popup for each failure, while OK and
	/// NoChange both go on to ConfirmSubmit.
	/// </summary>
	enum ValidationResult
	{
		OK = 0,
		NoChange = 1,
		EmptyName = 2,
		RepeatedName = 3,
		NumericOnly = 4,
		Forbidden = 5,
	}
	#endregion

	#region Custom Events
	public static ModVirtualKeyboard Instance;
	Action<string, string> OnSubmitAction;
	#endregion

	#region Static Attributes
	/// <summary>
	/// Names rejected by IsForbidden, compared ignoring case, so "default" matches "DEFAULT".
	/// </summary>
	readonly List<string> forbiddenCodenames = new List<string>
	{
		"CASUAL", "CHOICE_OPTION", "DEFAULT", "OPTION", "OPTION1_FAIL", "OPTION2_FAIL", "OPTION1_SUCCESS", 
		"OPTION2_SUCCESS", "ITEM", "NONE", "NORMAL", "UNKNOWN"
	};
	#endregion

	#region MonoBehaviour Methods
	void Awake()
	{
		Instance = this;
		// Every character typed into the field passes through OnValidateCharacter before UIInput
		// accepts it.
		input.onValidate += new UIInput.OnValidate(OnValidateCharacter);
	}

	void OnEnable()
	{
		// Pause and Enter handling are only taken over while InputManager is not fully disabled.
		if (InputManager.Instance.IsFullyDisabled == false)
		{
			InputManager.Instance.SetForbidPause(true);
			InputManager.Instance.IgnoreEnterToSubmit = true;
		}

        // Each opening asks for uppercase keys, but the call returns at once unless lowercase was
        // chosen earlier, because isLowerCaseKeyboard starts false.
        OnClickUppercase();
    }

	void OnDisable()
	{
		// Restores the InputManager flags unconditionally, even when OnEnable skipped setting
		// them.
		InputManager.Instance.SetForbidPause(false);
		InputManager.Instance.IgnoreEnterToSubmit = false;
	}

	void LateUpdate()
	{
		// Reset input from UIButtons after one frame
		InputString = null;
		SubmittingInput = false;
		DeletingChar = false;
	}

	void Update()
	{
		// The tooltip is visible only while the field is empty.
		toolTipLabel.gameObject.SetActive(input.value == string.Empty);

		// The else-if chain runs at most one action per frame, with priority backspace, then
		// Enter, then pause.
		if (InputManager.Instance.IsJoystickXButtonDown())
		{
			OnClickBackspace();
			AudioController.Play("UI_MenuGoBack");
		}
		else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			OnSubmitInput();
			AudioController.Play("UI_MenuConfirm");
		}
		else if (InputManager.Instance.IsPauseKeyDown(true))
		{
			Cancel();
			AudioController.Play("UI_MenuGoBack");
		}
	}
	#endregion

	#region Event Triggers
	/// <summary>
	/// Space becomes '-', and whitelisted characters pass unchanged; anything else returns the null
	/// character, which NGUI's UIInput treats as rejecting the keystroke.
	/// </summary>
	public char OnValidateCharacter(string text, int charIndex, char addedChar)
	{
		// Return an alternative character if it is forbidden
		if (addedChar == ' ')
			return '-';
		
		// Return the original character if it's OK
		if (validChars.Contains(addedChar))
			return addedChar;
		else
			return '\x00';
	}

	/// <summary>
	/// Only the first character of the key label is kept, so a label "A" yields "A". An empty label
	/// clears InputString.
	/// </summary>
	public void OnClickCharacter(UILabel aLabel)
	{
		// Save last entered character
		if (aLabel.text.Length > 0)
			InputString = aLabel.text[0].ToString();
		else
			InputString = null;
	}

	/// <summary>
	/// Switches the keys to lowercase by rewriting each label's text, for example "Q" to "q". The
	/// guard skips the swap when the keys are already lowercase.
	/// </summary>
	public void OnClickLowercase()
	{
		if (isLowerCaseKeyboard == true)
			return;

		isLowerCaseKeyboard = true;

		//Visuals
		uppercase2DSprite.sprite2D = uppercaseOffSprite;
		uppercaseButton.normalSprite2D = uppercaseOffSprite;

		lowercase2DSprite.sprite2D = lowercaseOnSprite;
		lowercaseButton.normalSprite2D = lowercaseOnSprite;

		for (int i = 0; i < keyLabels.Length; i++)
			keyLabels[i].text = keyLabels[i].text.ToLower();
	}

	/// <summary>
	/// Mirror of OnClickLowercase, uppercasing every key label and swapping the case sprites.
	/// </summary>
	public void OnClickUppercase()
	{
		if (isLowerCaseKeyboard == false)
			return;

		isLowerCaseKeyboard = false;

		//Visuals
		uppercase2DSprite.sprite2D = uppercaseOnSprite;
		uppercaseButton.normalSprite2D = uppercaseOnSprite;

		lowercase2DSprite.sprite2D = lowercaseOffSprite;
		lowercaseButton.normalSprite2D = lowercaseOffSprite;

		for (int i = 0; i < keyLabels.Length; i++)
			keyLabels[i].text = keyLabels[i].text.ToUpper();
	}

	/// <summary>
	/// Only raises the one-frame flag; the character itself is not removed here.
	/// </summary>
	public void OnClickBackspace()
	{
		DeletingChar = true;
	}

	public void OnClickCancel()
	{
		Cancel();
	}

	/// <summary>
	/// Validation runs on the profanity-filtered text, not the raw input, and that filtered value
	/// is what gets submitted. Each failure shows a popup and returns, leaving the keyboard open
	/// for another try.
	/// </summary>
	public void OnSubmitInput()
	{
		string originalValue = input.value;

		// Filters the profanities out
		string value = ModHelpers_Strings.ProfanityFilterCodename(originalValue);

		// Validates the candidate
		ValidationResult validationResult = ValidateCandidate(value);

		if (validationResult == ValidationResult.EmptyName)
		{
			PopupOk.Instance.ShowPopup(validationNameEmpty);
			return;
		}

		if (validationResult == ValidationResult.RepeatedName)
		{
			PopupOk.Instance.ShowPopup(validationNameUsed);
			return;
		}

		if (validationResult == ValidationResult.NumericOnly)
		{
			PopupOk.Instance.ShowPopup(ModText.VAL_NUMERIC_CODENAME);
			return;
		}

		if (validationResult == ValidationResult.Forbidden)
		{
			PopupOk.Instance.ShowPopup(ModText.VAL_FORBIDDEN_CODENAME);
			return;
		}

		// Reached for both OK and NoChange, so submitting the unchanged name still invokes the
		// callback.
		ConfirmSubmit(value);
	}
	#endregion

	#region Core Methods
	/// <summary>
	/// usedNames is kept as the caller's list and read at submit time. Activating the object at the
	/// end triggers OnEnable.
	/// </summary>
	internal void Show(string initialValue, string toolTip, int characterLimit, string validationNameEmpty, string validationNameUsed, List<string> usedNames, Action<string, string> OnSubmitAction)
	{
		//Validation
		this.usedNames = usedNames;
		this.initialValue = initialValue;
		this.validationNameUsed = validationNameUsed;
		this.validationNameEmpty = validationNameEmpty;

		this.OnSubmitAction = OnSubmitAction;

		input.characterLimit = characterLimit;
		input.value = initialValue;
		toolTipLabel.text = toolTip;

		//Show
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Clearing OnSubmitAction makes sure a later submit cannot fire this session's callback; the
	/// object is then hidden without notifying the caller.
	/// </summary>
	void Cancel()
	{
		InputString = null;
		SubmittingInput = false;
		DeletingChar = false;
		OnSubmitAction = null;

		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;

		InputManager.Instance.SetForbidPause(false);
		InputManager.Instance.IgnoreEnterToSubmit = false;

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The callback receives the initial value and the accepted value and runs before the state is
	/// reset. The reset clears the callback so it fires once per Show.
	/// </summary>
	void ConfirmSubmit(string value)
	{
		//Events
		if (OnSubmitAction != null)
			OnSubmitAction(this.initialValue, value);

		//Reset states
		InputString = null;
		SubmittingInput = false;
		DeletingChar = false;
		OnSubmitAction = null;

		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;

		//Input management
		InputManager.Instance.SetForbidPause(false);
		InputManager.Instance.IgnoreEnterToSubmit = false;
		
		//Hide
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Delegates to int.TryParse: "123" and "-5" count as numeric, while "12a" does not.
	/// "99999999999" overflows int, so it also returns false.
	/// </summary>
	bool IsNumericOnly(string candidate)
	{
		int i = 0;

		return String.IsNullOrEmpty(candidate) ? false : int.TryParse(candidate, out i);
	}

	bool IsForbidden(string candidate)
	{
		int index = forbiddenCodenames.FindIndex(x => x.Equals(candidate, StringComparison.OrdinalIgnoreCase));
		return index != -1;
	}

	bool IsUsedName(string candidate)
	{
		// Depends on usedNames having been supplied through Show; the comparison ignores case, so
		// "Bob" matches "BOB".
		int index = usedNames.FindIndex(x => x.Equals(candidate, StringComparison.OrdinalIgnoreCase));
		return index != -1;
	}

	/// <summary>
	/// Order matters here. The empty check comes first, and NoChange is tested before the used-name
	/// lookup. That way the unchanged initial value is never reported as repeated even if usedNames
	/// contains it. The NoChange test is case-sensitive, unlike the later lookups.
	/// </summary>
	ValidationResult ValidateCandidate(string candidate)
	{
		if (candidate == String.Empty)
			return ValidationResult.EmptyName;

		if (candidate == initialValue)
			return ValidationResult.NoChange;

		if (IsUsedName(candidate))
			return ValidationResult.RepeatedName;

		if (IsNumericOnly(candidate))
			return ValidationResult.NumericOnly;

		if (IsForbidden(candidate))
			return ValidationResult.Forbidden;

		// OK, no reason not to accept this candidate name
		return ValidationResult.OK;
	}
	#endregion

	#region Resources
	public UIInput input;
	public UILabel toolTipLabel;
	public UI2DSprite uppercase2DSprite;
	public UI2DSprite lowercase2DSprite;
	public UIButton uppercaseButton;
	public UIButton lowercaseButton;
	public UILabel[] keyLabels;

	[Header("Assets")]
	public Sprite uppercaseOnSprite;
	public Sprite uppercaseOffSprite;
	public Sprite lowercaseOnSprite;
	public Sprite lowercaseOffSprite;

	/// <summary>
	/// Letters, digits and hyphen only; a typed space is turned into '-' before this list is
	/// consulted.
	/// </summary>
	readonly List<char> validChars = new List<char>
    {
        'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z',
        'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z',
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-'
    };
	#endregion

	#region Variables
	/// <summary>
	/// Set by the button handlers and cleared in LateUpdate, so each value lasts a single frame.
	/// </summary>
	internal string InputString;
	internal bool SubmittingInput;
	internal bool DeletingChar;

	bool isLowerCaseKeyboard;

	/// <summary>
	/// Captured in Show; used both for the NoChange check and as the first callback argument.
	/// </summary>
	string initialValue;
	List<string> usedNames;
	string validationNameUsed;
	string validationNameEmpty;
	#endregion
}
