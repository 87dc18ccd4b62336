/*
 * Steps a credits backdrop through SpritesInOrder and fades in the matching label. The first image
 * is sized as a chalkboard and every later one at credits height.
 */
using UnityEngine;
using System.Collections;

public class CreditsAnimationSpriteHelper : MonoBehaviour
{

	public UI2DSprite SpriteToManage;

	public Sprite[] SpritesInOrder;
	public UIWidget[] CreditsLabelsInOrder;

	public int GlobalWidth			= 2048;
	public int ChalkboardHeight		= 1236;
	public int CreditsHeight		= 1304;

	int mSpriteIndex				= 0;


	public void SetStartingSprite()
	{

		SpriteToManage.width		= GlobalWidth;
		SpriteToManage.height		= ChalkboardHeight;
		SpriteToManage.sprite2D 	= SpritesInOrder [0];

		for (int i = 0; i < CreditsLabelsInOrder.Length; i++)
		{
			CreditsLabelsInOrder[i].gameObject.SetActive(false);
		}
	}

	public void AdvanceCreditsSprite()
	{
		SpriteToManage.width		= GlobalWidth;
		SpriteToManage.height		= CreditsHeight;
		// Labels lag sprites by one: the first call shows SpritesInOrder[1] with
		// CreditsLabelsInOrder[0], and past the end of SpritesInOrder the sprite is left
		// unchanged.
		mSpriteIndex++;

		if (mSpriteIndex < SpritesInOrder.Length)
		{
			SpriteToManage.sprite2D = SpritesInOrder [mSpriteIndex];
		}

		for (int i = 0; i < CreditsLabelsInOrder.Length; i++)
		{
			CreditsLabelsInOrder[i].gameObject.SetActive(false);
		}

		if ((mSpriteIndex - 1) < CreditsLabelsInOrder.Length)
		{
			CreditsLabelsInOrder[mSpriteIndex - 1].gameObject.SetActive(true);
			StartCoroutine(CoFadeLabels(CreditsLabelsInOrder[mSpriteIndex - 1]));
		}
	}

	IEnumerator CoFadeLabels(UIWidget aWidgetToFade)
	{
		aWidgetToFade.alpha = 0;

		while (aWidgetToFade.alpha < 1)
		{
			yield return null;
			// Rising at 1 alpha per second, a label takes about one second to appear.
			aWidgetToFade.alpha = Mathf.Min(1, aWidgetToFade.alpha + (Time.deltaTime * 1));
		}
	}
}
