/*
 * Holds a named outfit and its ordered list of moods, each pairing a mood name with a sprite.
 * AddMood skips names already present and inserts the default mood tag at index 0 so it leads the
 * list. The copy constructor builds new ModOutfitMood objects, so renaming a mood in the copy
 * leaves the source's moods untouched, though the sprite objects are shared. Validate passes only
 * when every mood has a sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Moods are matched by exact name in GetMoodIdx and RemoveMood; Contains, AddMood, GetMood and
/// RenameMood ignore case.
/// </summary>
public class ModOutfit
{
    internal string name;

    internal List<ModOutfitMood> moods;


    public ModOutfit(string name)
    {
        this.name = name;
        this.moods = new List<ModOutfitMood>();
    }

    public ModOutfit(string name, List<string> moodNames)
    {
        this.name = name;
        this.moods = new List<ModOutfitMood>();

        // AddMood drops names already present, compared ignoring case. For example, ["happy",
        // "Happy"] yields one mood.
        for (int i = 0; i < moodNames.Count; ++i)
            AddMood(moodNames[i]);
    }

    public ModOutfit(ModOutfit otherOutfit)
    {
        this.name = otherOutfit.name;
        this.moods = new List<ModOutfitMood>();

        List<ModOutfitMood> otherOutfitMoods = otherOutfit.moods;

        for (int i = 0; i < otherOutfitMoods.Count; ++i)
            this.moods.Add(new ModOutfitMood(otherOutfitMoods[i]));
    }

    internal void AddMood(string moodName)
    {
        if (Contains(moodName) == false)
        {
            if (moodName == ModTag.TAG_DEFAULTMOOD)
            {
                ModOutfitMood defaultMood = new ModOutfitMood(moodName, null);
                moods.Insert(0, defaultMood);
            }
            else
            {
                ModOutfitMood mood = new ModOutfitMood(moodName, null);
                moods.Add(mood);
            }
        }
    }

    internal void AddMood(string moodName, Sprite sprite)
    {
        // Unlike the one-argument overload, this replaces the sprite of an existing mood (matched
        // ignoring case) instead of skipping it, and the mood keeps its position.
        if (Contains(moodName) == true)
        {
            // Already exist, set the sprite
            GetMood(moodName).sprite = sprite;
        }
        else
        {
            if (moodName == ModTag.TAG_DEFAULTMOOD)
            {
                ModOutfitMood mood = new ModOutfitMood(moodName, sprite);
                moods.Insert(0, mood);
            }
            else
            {
                ModOutfitMood mood = new ModOutfitMood(moodName, sprite);
                moods.Add(mood);
            }
        }
    }

    internal bool Contains(string name)
    {
        for (int i = 0; i < moods.Count; ++i)
            if (moods[i].name.Equals(name, StringComparison.OrdinalIgnoreCase))
                return true;

        return false;
    }

    internal int GetNumOfMoods()
    {
        return moods.Count;
    }

    internal ModOutfitMood GetMood(int moodIdx)
    {
        return moods[moodIdx];
    }

    internal ModOutfitMood GetMood(string moodName)
    {
        for (int i = 0; i < moods.Count; ++i)
            if (moods[i].name.Equals(moodName, StringComparison.OrdinalIgnoreCase))
                return moods[i];
        return null;
    }

    /// <summary>
    /// This match is case-sensitive, unlike GetMood. For a mood stored as "Happy",
    /// GetMoodIdx("happy") returns -1, so RemoveMood then removes nothing.
    /// </summary>
    internal int GetMoodIdx(string moodName)
    {
        for (int i = 0; i < moods.Count; ++i)
            if (moods[i].name == moodName)
                return i;

        return -1;
    }

    internal string GetDisplayName()
    {
        // Names "00" to "07" map to fixed labels. A name that equals the auto-outfit tag once
        // lower-cased shows as "Auto", and any other name is returned unchanged.
        if (name == "00")
            return "Casual";

        if (name == "01")
            return "Casual 2";

        if (name == "02")
            return "Gym";

        if (name == "03")
            return "Auditorium";

        if (name == "04")
            return "Summer";

        if (name == "05")
            return "Costume";

        if (name == "06")
            return "Winter";

        if (name == "07")
            return "Casual 3";

        if (name.ToLower() == ModTag.TAG_AUTOOUTFIT)
            return "Auto";

        return name;
    }

    internal bool IsAutoOutfit()
    {
        return name.Equals(ModTag.TAG_AUTOOUTFIT, StringComparison.OrdinalIgnoreCase);
    }

    internal void RemoveAllMoods()
    {
        moods.Clear();
    }

    internal void RemoveMood(string moodName)
    {
        int index = GetMoodIdx(moodName);
        if (index >= 0)
            moods.RemoveAt(index);
    }

    internal void RenameMood(string fromName, string toName)
    {
        ModOutfitMood mood = GetMood(fromName);
        // An unknown fromName leaves the list unchanged, and a renamed mood keeps its index.
        if (mood != null)
            mood.name = toName;
    }

    internal bool Validate()
    {
        // Stops at the first mood without a sprite. An outfit with no moods validates as true.
        for (int i = 0; i < moods.Count; ++i)
        {
            ModOutfitMood mood = moods[i];
            if (!mood.Validate())
                return false;
        }
        return true;
    }
}
