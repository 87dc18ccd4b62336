/*
 * Base Unity asset holding a name, display name, icon and content group, with read-only case
 * variants of the name recomputed on every read.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameAssetProfile : ScriptableObject
{
	public string name;
	public string displayName;
	public Sprite iconSprite;
	public ContentGroup contentGroup;

	internal string lowerCaseName
	{
		get { return this.name.ToLower(); }
		// Assignments are discarded, so the value always comes from name.
		private set { }
	}

	internal string titleName
	{
		// Uppercases the first character and lowercases the rest, so "aLIce" becomes "Alice"; an
		// empty name throws from First().
		get { return this.name.First().ToString().ToUpper() + this.name.Substring(1).ToLower(); }
		private set { }
	}

	internal string upperCaseName
	{
		get { return this.name.ToUpper(); }
		private set { }
	}
}
