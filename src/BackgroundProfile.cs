/*
 * Defines a Unity background asset that adds a flag for showing in endings to the shared profile
 * fields.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "BackgroundProfile", menuName = "Profile/Background", order = 2)]
public class BackgroundProfile : GameAssetProfile
{
	public bool showsInEndings = true;
}
