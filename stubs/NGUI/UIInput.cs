// Stand-in for the UI plug-in's value controls (UIInput, UIPopupList, UIToggle) and its
// Localization: each holds its value and runs its onChange handlers when the value changes. An
// input takes what an open on-screen keyboard types and shows its value on its object's label.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// Returns the character to insert for one typed character, or '\0' to drop it.
	/// </summary>
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public List<EventDelegate>	onChange		= new List<EventDelegate>();
	public List<EventDelegate>	onSubmit		= new List<EventDelegate>();
	public OnValidate			onValidate;
	public int					characterLimit;
	public Color				activeTextColor;
	public Color				defaultColor;

	/// <summary>
	/// The caret; it moves to the end of each new value.
	/// </summary>
	public int					selectionEnd;

	private string				mValue			= string.Empty;

	public string value
	{
		get { return mValue; }
		set { Set(value, true); }
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value)
				UICamera.selectedObject = gameObject;
			else if (isSelected)
				UICamera.selectedObject = null;
		}
	}

	/// <summary>
	/// Cuts the text to characterLimit when one is set; onChange runs only if asked and the value
	/// changed. The label on this object shows the value.
	/// </summary>
	public void Set(string aValue, bool aNotify)
	{
		if (characterLimit > 0 && aValue.Length > characterLimit)
			aValue = aValue.Substring(0, characterLimit);
		if (aValue == mValue)
			return;
		mValue			= aValue;
		selectionEnd	= aValue.Length;
		UILabel tLabel	= GetComponent<UILabel>();
		if (tLabel != null)
			tLabel.text = aValue;
		if (aNotify)
			EventDelegate.Execute(onChange);
	}

	void OnEnable()
	{
		StartCoroutine(TakeKeys());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Takes the keys an open on-screen keyboard set this frame, after every Update and before the
	/// keyboard clears them in LateUpdate: the setup screen's keyboard types into the input on
	/// screen, the mod tool's keyboard into its own input.
	/// </summary>
	IEnumerator TakeKeys()
	{
		while (true)
		{
			yield return null;
			VirtualKeyboardManager tKeys	= VirtualKeyboardManager.Instance;
			ModVirtualKeyboard tModKeys		= ModVirtualKeyboard.Instance;
			if (tKeys != null && tKeys.gameObject.activeInHierarchy)
				Type(tKeys.InputString, tKeys.DeletingChar, tKeys.SubmittingInput);
			else if (tModKeys != null && tModKeys.gameObject.activeInHierarchy && tModKeys.input == this)
				Type(tModKeys.InputString, tModKeys.DeletingChar, tModKeys.SubmittingInput);
		}
	}

	/// <summary>
	/// Each typed character goes through onValidate to the end of the value; a delete drops the
	/// last character, a submit runs the onSubmit handlers.
	/// </summary>
	void Type(string aTyped, bool aDelete, bool aSubmit)
	{
		foreach (char tTyped in aTyped ?? string.Empty)
		{
			char tChar = onValidate != null ? onValidate(mValue, mValue.Length, tTyped) : tTyped;
			if (tChar != '\0')
				value = mValue + tChar;
		}
		if (aDelete && mValue.Length > 0)
			value = mValue.Substring(0, mValue.Length - 1);
		if (aSubmit)
			EventDelegate.Execute(onSubmit);
	}
}

public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// The list whose onChange handlers are running.
	/// </summary>
	public static UIPopupList	current;

	public List<string>			items		= new List<string>();
	public List<EventDelegate>	onChange	= new List<EventDelegate>();

	private string				mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (value == mSelectedItem)
				return;
			mSelectedItem = value;
			UIPopupList tPrevious = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = tPrevious;
		}
	}

	public void Clear()
	{
		items.Clear();
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate>	onChange	= new List<EventDelegate>();

	private bool				mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (value == mValue)
				return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public static class Localization
{
	/// <summary>
	/// The languages a loaded dictionary offers; none is loaded here.
	/// </summary>
	public static string[]	knownLanguages;
	public static string	language;
}
