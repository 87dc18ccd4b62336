/*
 * Defines a Unity character asset whose flags, icon and voice clip names are copied into a
 * ModCharacter by its profile constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "CharacterProfile", menuName = "Profile/Character", order = 1)]
public class CharacterProfile : GameAssetProfile
{
	public bool isLargeSpeaker;
	public bool isLovable;
	public bool hasAutoOutfit;
	public List<string> voiceClipNames;
}
