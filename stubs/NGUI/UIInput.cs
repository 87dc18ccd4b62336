// Stand-in for the UI plug-in's value controls (UIInput, UIPopupList, UIToggle) and its
// Localization: each holds its value and runs its onChange handlers when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// Returns the character to insert for one typed character, or '\0' to drop it.
	/// </summary>
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public List<EventDelegate>	onChange		= new List<EventDelegate>();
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
	/// changed.
	/// </summary>
	public void Set(string aValue, bool aNotify)
	{
		if (characterLimit > 0 && aValue.Length > characterLimit)
			aValue = aValue.Substring(0, characterLimit);
		if (aValue == mValue)
			return;
		mValue			= aValue;
		selectionEnd	= aValue.Length;
		if (aNotify)
			EventDelegate.Execute(onChange);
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

	private string				mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == mValue)
				return;
			mValue = value;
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
