/*
 * Mirrors SpriteToCopy's color onto this object's UI2DSprite every frame.
 */
using UnityEngine;

public class CopyColor : MonoBehaviour {

	public UI2DSprite SpriteToCopy;
	UI2DSprite mSprite;

	void Awake()
	{
		mSprite = GetComponent<UI2DSprite>();
	}

	void Update ()
	{
		mSprite.color = SpriteToCopy.color;
	}
}
