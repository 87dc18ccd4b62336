/*
 * Wraps a background for editing. It is built empty or from a BackgroundProfile, and its display
 * name falls back to the codename. Renames go through ModController before the codename changes,
 * and validation reports a missing sprite as an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModBackground
{
	internal string codename;
	internal Sprite sprite;
	string displayName = string.Empty;

	public ModBackground()
	{
	}

	public ModBackground(BackgroundProfile backgroundProfile)
	{
		this.codename = backgroundProfile.name;
		this.sprite = backgroundProfile.iconSprite;
		this.displayName = backgroundProfile.displayName;
	}

	internal string GetDisplayName()
	{
		if (displayName != string.Empty)
		{
			return displayName;
		}
		return codename;
	}

	internal void SetName(string newBackgroundName)
	{
		if (codename != newBackgroundName)
		{
			// The controller needs the old codename, so this call must come before the assignment.
			ModController.instance.RenameBackground(codename, newBackgroundName);
			codename = newBackgroundName;
		}

	}

	internal void Validate(List<ModError> errorsList)
	{
		if(this.sprite == null)
		{
			errorsList.Add(new ModError(ErrorType.BackgroundNoTexture));
		}
	}
}
