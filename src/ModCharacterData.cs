/*
 * Identifies a character's current look by name, outfit and mood. The name is uppercased by the
 * name-taking constructors and SetName. Lowercase "name:outfit" and "name:mood" ids are built for
 * comparisons, and the lovable and large checks are passed to ModHelpers by name.
 */
using System;

public class ModCharacterData
{
	public ModCharacterData()
	{
		this.name = ModTag.TAG_UNKNOWN_UPPER;
		this.outfit = ModTag.TAG_DEFAULTOUTFIT;
		this.mood = ModTag.TAG_DEFAULTMOOD;
	}

	public ModCharacterData(string name)
	{
		this.name = name.ToUpper();
		this.outfit = ModTag.TAG_DEFAULTOUTFIT;
		this.mood = ModTag.TAG_DEFAULTMOOD;
	}

	public ModCharacterData(string name, string outfit, string mood)
	{
		this.name = name.ToUpper();
		this.outfit = outfit;
		this.mood = mood;
	}

	public ModCharacterData(ModCharacterData from)
	{
		this.name = from.name;
		this.outfit = from.outfit;
		this.mood = from.mood;
	}

	internal string outfit;
	internal string mood;
	internal string name { get; private set; }

	/// <summary>
	/// Lovable characters get the auto outfit, all others the default one.
	/// </summary>
	internal void AssignDefaultOutfit()
	{
		if (IsLovable())
		{
			outfit = ModTag.TAG_AUTOOUTFIT;
		}
		else
		{
			outfit = ModTag.TAG_DEFAULTOUTFIT;
		}
	}

	internal string GetMoodId()
	{
		// Name "ALICE" with mood "Happy" gives "alice:happy".
		return name.ToLower() + ":" + mood.ToLower();
	}

	internal string GetOutfitId()
	{
		return name.ToLower() + ":" + outfit.ToLower();
	}

	internal bool HasSameOutfitId(string outfitId)
	{
		// Ignores case on both sides, so an id built with other casing still matches.
		return GetOutfitId().Equals(outfitId, StringComparison.OrdinalIgnoreCase);
	}

	internal bool IsAutoOutfit()
	{
		return outfit.Equals(ModTag.TAG_AUTOOUTFIT, StringComparison.OrdinalIgnoreCase);
	}

	internal bool IsLovable()
	{
		return ModHelpers.IsLovable(name);
	}

	internal bool IsLarge()
	{
		return ModHelpers.IsLarge(name);
	}

	internal void SetName(string newName)
	{
		name = newName.ToUpper();
	}
}
