/*
 * Holds an editable character: its mood and outfit name lists, a list of ModOutfit objects, a
 * speaker sprite, voice clips and flags. Mood and outfit edits first notify ModController, then
 * update the name lists and the outfits, and raise isDirty for later saving. Outfit objects come
 * from the name lists or from sprites whose names encode outfit and mood. Validate reports outfits
 * that fail their own check and a missing speaker sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ModCharacter
{
	public string name;
	internal bool hasAutoOutfit = false;
	internal bool isDirty = false;
	internal bool isLarge = false;
	internal bool isLovable = false;
	internal Sprite speakerSprite;
	public List<string> moodIds = new List<string>();
	public List<string> outfitIds = new List<string>();
	internal List<string> voiceIdList = new List<string>();
	/// <summary>
	/// Outfit objects kept next to outfitIds; the name constructor fills this from outfitIds, while
	/// the profile constructor leaves it empty.
	/// </summary>
	List<ModOutfit> outfitList = new List<ModOutfit>();
	string displayName = string.Empty;

	public ModCharacter()
	{
	}

	/// <summary>
	/// Starts with one default mood and one default outfit, then builds the matching ModOutfit
	/// objects from them.
	/// </summary>
	public ModCharacter(string name)
	{
		this.name = name;
		this.moodIds.Add(ModTag.TAG_DEFAULTMOOD);
		this.outfitIds.Add(ModTag.TAG_DEFAULTOUTFIT);
		this.InitializeOutfits();
	}

	/// <summary>
	/// Mood, outfit and outfit-object lists stay empty here; voiceIdList takes the profile's list
	/// reference, so edits to one list are seen through both.
	/// </summary>
	public ModCharacter(CharacterProfile characterProfile)
	{
		this.name = characterProfile.name;
		this.displayName = characterProfile.displayName;
		this.hasAutoOutfit = characterProfile.hasAutoOutfit;
		this.isLarge = characterProfile.isLargeSpeaker;
		this.isLovable = characterProfile.isLovable;
		this.speakerSprite = characterProfile.iconSprite;
		this.voiceIdList = characterProfile.voiceClipNames;
	}

	internal void AddAutoOutfit()
	{
		// Needs at least one outfit, since index 0 throws on an empty list; the copy goes in
		// front, moving the former first outfit to index 1.
		ModOutfit defaultOutfit = outfitList[0];
		ModOutfit newOutfit = new ModOutfit(defaultOutfit);
		newOutfit.name = ModTag.TAG_AUTOOUTFIT;
		outfitList.Insert(0, newOutfit);
	}

	/// <summary>
	/// Every existing outfit receives the new mood, keeping the mood set shared across outfits.
	/// </summary>
	internal void AddMood(string moodName)
	{
		this.moodIds.Add(moodName);
		for (int i = 0; i < outfitList.Count; i++)
		{
			outfitList[i].AddMood(moodName);
		}
		SetDirtyFlag();
	}

	internal void AddOutfit(string outfitName)
	{
		this.outfitIds.Add(outfitName);
		// The new outfit starts with all moods known so far.
		ModOutfit outfit = new ModOutfit(outfitName, this.moodIds);
		this.outfitList.Add(outfit);
		SetDirtyFlag();
	}

	internal string GetDisplayName()
	{
		if (displayName != string.Empty)
		{
			return displayName;
		}
		return this.name;
	}

	internal int GetNumOfOutfits()
	{
		return outfitList.Count;
	}

	internal ModOutfit GetOutfit(int idx)
	{
		return outfitList[idx];
	}

	internal ModOutfit GetOutfit(string outfitName)
	{
		for (int i = 0; i < outfitList.Count; i++)
		{
			// This lookup ignores case, while GetOutfitIdx compares names exactly.
			if (outfitList[i].name.Equals(outfitName, StringComparison.OrdinalIgnoreCase))
			{
				return outfitList[i];
			}
		}
		return null;
	}

	internal int GetOutfitIdx(string outfitName)
	{
		for (int i = 0; i < outfitList.Count; i++)
		{
			if (outfitList[i].name == outfitName)
			{
				return i;
			}
		}
		// -1 means no outfit has exactly this name.
		return -1;
	}

	internal void InitializeOutfits()
	{
		for (int i = 0; i < this.outfitIds.Count; i++)
		{
			ModOutfit outfit = new ModOutfit(outfitIds[i], this.moodIds);
			this.outfitList.Add(outfit);
		}
	}

	internal void LoadCharacterOutfits(Sprite[] sprites)
	{
		if (sprites == null)
		{
			return;
		}
		for (int i = 0; i < sprites.Length; i++)
		{
			Sprite sprite = sprites[i];
			// Parts 2 and 3 give outfit and mood, so "p0_p1_casual_happy" yields outfit "casual"
			// and mood "happy"; any parts after index 3 are ignored.
			string[] splittedName = sprite.name.Split('_');
			if (splittedName.Length <= 3)
			{
				// With current convention, a standard sprite would have
				// 4 part when split with '_' as separator.
				continue;
			}

			string outfit = splittedName[2];
			string mood = splittedName[3];
			AddOutfitMood(outfit, mood, sprite);
		}
	}

	/// <summary>
	/// Runs the full validation and keeps only the count, so no errors gives true.
	/// </summary>
	internal bool IsValidationOk()
	{
		List<ModError> errorsList = this.Validate();
		return (errorsList.Count == 0);
	}

	internal void PlayRandomVoice()
	{
		if (voiceIdList == null || voiceIdList.Count == 0)
		{
			return;
		}
		// The integer overload of Range excludes its upper bound, so any index from 0 to Count-1
		// can be picked.
		int voiceIdx = UnityEngine.Random.Range(0, voiceIdList.Count);
		AudioController.Play(voiceIdList[voiceIdx]);
	}

	internal void RemoveMood(string moodName)
	{
		// The controller gets the lowercased character name and is told before the local lists
		// change.
		ModController.instance.RemoveMood(name.ToLower(), moodName);
		this.moodIds.Remove(moodName);
		for (int i = 0; i < outfitList.Count; i++)
		{
			outfitList[i].RemoveMood(moodName);
		}
		SetDirtyFlag();
	}

	internal void RemoveOutfit(string outfitName)
	{
		ModController.instance.RemoveOutfit(name.ToLower(), outfitName);
		this.outfitIds.Remove(outfitName);
		// The controller and outfitIds are updated even when no outfit object matches; in that
		// case the dirty flag stays as it was.
		ModOutfit outfit = GetOutfit(outfitName);
		if (outfit == null)
		{
			return;
		}
		outfit.RemoveAllMoods();
		this.outfitList.Remove(outfit);
		SetDirtyFlag();
	}

	internal void RenameMood(string fromName, string toName)
	{
		ModController.instance.RenameMood(name, fromName, toName);
		// An unknown mood stops here after the controller call, leaving the lists, the outfits and
		// the dirty flag unchanged.
		int idx = moodIds.FindIndex(x => x == fromName);
		if (idx < 0)
		{
			return;
		}
		moodIds[idx] = toName;
		for (int i = 0; i < outfitList.Count; i++)
		{
			outfitList[i].RenameMood(fromName, toName);
		}
		SetDirtyFlag();
	}

	internal void RenameOutfit(string fromName, string toName)
	{
		ModController.instance.RenameOutfit(name.ToLower(), fromName, toName);
		int idx = outfitIds.FindIndex(x => x == fromName);
		// The name list and the outfit object are each changed only if found, but the character is
		// marked dirty either way.
		if (idx >= 0)
		{
			outfitIds[idx] = toName;
		}
		ModOutfit outfit = GetOutfit(fromName);
		if (outfit != null)
		{
			outfit.name = toName;
		}
		SetDirtyFlag();
	}

	internal void SetDirtyFlag()
	{
		isDirty = true;
	}

	internal void UnsetDirtyFlag()
	{
		isDirty = false;
	}

	internal void SetName(string newName)
	{
		if (name != newName)
		{
			// Both names go to the controller lowercased, while the stored name keeps its case.
			ModController.instance.RenameCharacter(name.ToLower(), newName.ToLower());
			name = newName;
			SetDirtyFlag();
		}
	}

	internal List<ModError> Validate()
	{
		List<ModError> errList = new List<ModError>();

		if (!ValidateOutfits())
		{
			errList.Add(new ModError(ErrorType.CharacterMissingTexture));
		}
		if (this.speakerSprite == null)
		{
			errList.Add(new ModError(ErrorType.CharacterMissingSpeakerTexture));
		}
		return errList;
	}

	void AddOutfitMood(string outfitName, string moodName, Sprite sprite)
	{
		// The outfit is created on first sight of its name, so sprites can add outfits that
		// outfitIds lacks; the case-insensitive lookup merges "Casual" and "casual" into one
		// outfit.
		ModOutfit outfit = GetOutfit(outfitName);
		if (outfit == null)
		{
			outfit = new ModOutfit(outfitName);
			this.outfitList.Add(outfit);
		}
		outfit.AddMood(moodName, sprite);
	}

	bool ValidateOutfits()
	{
		// Stops at the first failing outfit, so Validate reports at most one missing-texture
		// error.
		for (int i = 0; i < outfitList.Count; i++)
		{
			ModOutfit outfit = outfitList[i];
			if (!outfit.Validate())
			{
				return false;
			}
		}
		return true;
	}
}
