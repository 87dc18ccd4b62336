// Stand-in for the audio toolkit's AudioController, AudioObject and AudioCategory. Nothing is
// heard: it keeps the categories with their volumes, the items added to them, and what was asked
// to play. With no sound, nothing ends by itself: a sound plays until it is stopped.
using System.Collections.Generic;
using UnityEngine;

public class AudioCategory
{
	public string Name;
	public float  Volume = 1f;
}

public class AudioObject
{
	public string        audioID;
	// Null for an item that was not added through AddToCategory.
	public AudioCategory category;

	// A slider level from 0 to 1 to the volume that sounds that loud: loudness follows the square.
	public static float TransformVolume(float aVolume)
	{
		return aVolume * aVolume;
	}
}

public static class AudioController
{
	static Dictionary<string, AudioCategory> mCategories = new Dictionary<string, AudioCategory>();
	// Items added at run time, by name; the clip itself is not played.
	static Dictionary<string, AudioCategory> mItems = new Dictionary<string, AudioCategory>();
	static List<AudioObject> mPlaying = new List<AudioObject>();
	static AudioObject mMusic;

	// Playing an item again restarts it.
	public static AudioObject Play(string aAudioID)
	{
		if (string.IsNullOrEmpty(aAudioID))
			return null;
		AudioCategory tCategory;
		mItems.TryGetValue(aAudioID, out tCategory);
		AudioObject tObject = new AudioObject { audioID = aAudioID, category = tCategory };
		Stop(aAudioID);
		mPlaying.Add(tObject);
		return tObject;
	}

	public static AudioObject PlayMusic(string aAudioID)
	{
		StopMusic();
		return mMusic = Play(aAudioID);
	}

	public static bool IsPlaying(string aAudioID)
	{
		return mPlaying.Exists(x => x.audioID == aAudioID);
	}

	public static void Stop(string aAudioID)
	{
		mPlaying.RemoveAll(x => x.audioID == aAudioID);
	}

	// Fades take no time here.
	public static void StopMusic(float aFadeOut = 0f)
	{
		if (mMusic != null)
			mPlaying.Remove(mMusic);
		mMusic = null;
	}

	public static void StopCategory(string aCategory, float aFadeOut = 0f)
	{
		mPlaying.RemoveAll(x => x.category != null && x.category.Name == aCategory);
	}

	public static void StopAll(float aFadeOut = 0f)
	{
		mPlaying.Clear();
		mMusic = null;
	}

	public static AudioCategory GetCategory(string aName)
	{
		AudioCategory tCategory;
		mCategories.TryGetValue(aName, out tCategory);
		return tCategory;
	}

	public static AudioCategory NewCategory(string aName)
	{
		return mCategories[aName] = new AudioCategory { Name = aName };
	}

	// The game's categories are set up in scene data that is not here, so a category is made
	// when its volume is first set, and one not yet made is at full volume.
	public static void SetCategoryVolume(string aName, float aVolume)
	{
		(GetCategory(aName) ?? NewCategory(aName)).Volume = aVolume;
	}

	public static float GetCategoryVolume(string aName)
	{
		AudioCategory tCategory = GetCategory(aName);
		return tCategory != null ? tCategory.Volume : 1f;
	}

	public static void AddToCategory(AudioCategory aCategory, AudioClip aClip, string aAudioID)
	{
		mItems[aAudioID] = aCategory;
	}

	public static void RemoveAudioItem(string aAudioID)
	{
		mItems.Remove(aAudioID);
		Stop(aAudioID);
	}
}
