/*
 * Restricts which characters can be typed into the UIInput on the same GameObject. Allowed
 * characters are ASCII letters and digits, a set of accented Latin letters, common punctuation and
 * space. Any other character is rejected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInputCharValidator : MonoBehaviour
{
	void Awake()
	{
		// Requires a UIInput on the same GameObject; the validator is attached once, in Awake.
		input = GetComponent<UIInput>();
		input.onValidate += new UIInput.OnValidate(OnValidateCharacter);
	}

	/// <summary>
	/// Returns the character unchanged when it is allowed, and the null character otherwise, which
	/// rejects the keystroke.
	/// </summary>
	public char OnValidateCharacter(string text, int charIndex, char addedChar)
	{
		if (addedChar == '\u00E7')
			return '\u00E7';

		if (validChars.Contains(addedChar))
			return addedChar;
		else
			return '\x00';
	}

	readonly List<char> validChars = new List<char>
    {
        'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z',
        'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z',
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
        '\u00E1', '\u00E0', '\u00E2', '\u00E4', '\u00E9', '\u00E8', '\u00EA', '\u00EB', '\u00ED', '\u00EC', '\u00EE', '\u00EF', '\u00F3', '\u00F2', '\u00F4', '\u00F6', '\u00FA', '\u00F9', '\u00FB', '\u00FC',
        '\u00C1', '\u00C0', '\u00C2', '\u00C4', '\u00C9', '\u00C8', '\u00CA', '\u00CB', '\u00CD', '\u00CC', '\u00CE', '\u00CF', '\u00D3', '\u00D2', '\u00D4', '\u00D6', '\u00DA', '\u00D9', '\u00DB', '\u00DC',
        '\u00F1', '\u00E7', '\u00D1',
        '?', '!', '(', ')', '[', ']', '.', ',', ';', ':', '\'', '#', '<', '>', '*', '+', '-', '=', '%', '_', '^', '`', '$', '@', '&', '"', ' '
    };

	UIInput input;
}
