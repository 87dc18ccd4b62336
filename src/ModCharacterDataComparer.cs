/*
 * Three equality comparers for ModCharacterData: by name, by character-and-mood id, and by
 * character-and-outfit id. Each treats two nulls as equal and one null as unequal, and hashes null
 * to zero.
 */
using System;
using System.Collections.Generic;

public class ModCharacterDataComparer : IEqualityComparer<ModCharacterData>
{
	public int GetHashCode(ModCharacterData obj)
	{
		if (obj == null) return 0;
		return obj.name.GetHashCode();
	}

	public bool Equals(ModCharacterData obj1, ModCharacterData obj2)
	{
		if (Object.ReferenceEquals(obj1, obj2))
			return true;
		if (Object.ReferenceEquals(obj1, null) ||
			 Object.ReferenceEquals(obj2, null))
			return false;
		// Exact comparison; names set through the name-taking constructors or SetName are already
		// uppercased, so differing input case still matches.
		return obj1.name == obj2.name;
	}
}

public class ModCharacterMoodComparer : IEqualityComparer<ModCharacterData>
{
	public int GetHashCode(ModCharacterData obj)
	{
		if (obj == null) return 0;
		return obj.GetMoodId().GetHashCode();
	}

	public bool Equals(ModCharacterData obj1, ModCharacterData obj2)
	{
		if (Object.ReferenceEquals(obj1, obj2))
			return true;
		if (Object.ReferenceEquals(obj1, null) ||
			 Object.ReferenceEquals(obj2, null))
			return false;
		return obj1.GetMoodId() == obj2.GetMoodId();
	}
}

public class ModCharacterOutfitComparer : IEqualityComparer<ModCharacterData>
{
	public int GetHashCode(ModCharacterData obj)
	{
		if (obj == null) return 0;
		return obj.GetOutfitId().GetHashCode();
	}

	public bool Equals(ModCharacterData obj1, ModCharacterData obj2)
	{
		if (Object.ReferenceEquals(obj1, obj2))
			return true;
		if (Object.ReferenceEquals(obj1, null) ||
			 Object.ReferenceEquals(obj2, null))
			return false;
		// GetOutfitId already lowercases, so this case-insensitive check agrees with the lowercase
		// id used for the hash.
		return obj1.HasSameOutfitId(obj2.GetOutfitId());
	}
}
