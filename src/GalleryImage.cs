/*
 * Holds up to three sprites and a variation tag for one gallery entry, shows the sprites in three
 * thumbnail widgets and returns them through getters. SetSprite sizes every thumbnail from its
 * height. If the first sprite is too wide for the reference frame, it switches all three
 * thumbnails to width-based sizing and caps their width instead.
 */
using UnityEngine;

public class GalleryImage : MonoBehaviour
{
	public enum EVariationType
	{
		SuccessEnding,
		FailureEnding,
		GhostSuccess,
		NpcDamien,
		NpcLiam,
		NpcMiranda,
		NpcPolly,
		NpcScott,
		NpcVera,
		NpcCoach,
		NpcCoven,
		NpcHunter,
		NpcPrince,
		NpcWolfpack,
		NpcFirstCalculester,
		NpcBlobert,
		NpcShopkeeper,
		NpcPheel,
		NpcCalculester,
		NpcZoe,
		NpcDahlia,
		NpcLeonard,
		NpcCouple,
		NpcDmitri,
		NpcCult,
		NpcBellanda,
		NpcFellowStudent,
		NpcNorah,
		NpcEvilFaith,
		NpcOldHope1,
		NpcOldHope2,
		NpcOldHope3,
		NpcNarratorBody,
		StandardAuditorium,
		StandardClass,
		StandardOutdoors,
		StandardGym,
		StandardBathroom,
		StandardLibraryBitcoins,
		StandardLibraryKickstarter,
		StandardLibraryPoker,
		StandardLibraryScam,
		None,
	}

	/// <summary>
	/// Cap on thumbnail width relative to the RefFrameSprite width; for example, a 100-wide frame
	/// allows at most 122.
	/// </summary>
	public const float mMaxSpriteWidthFactor = 1.22f;
	
	public UI2DSprite RefFrameSprite;
	public UI2DSprite ThumbnailSprite;
	public UI2DSprite ThumbnailSprite2;
	public UI2DSprite ThumbnailSprite3;
	
	Sprite mImageSprite;
	Sprite mImageSprite2;
	Sprite mImageSprite3;
	EVariationType mVariationType;

	public void SetSprite(Sprite aSprite, Sprite aSprite2 = null, Sprite aSprite3 = null, EVariationType aVariationType = EVariationType.None)
	{
		mVariationType = aVariationType;
		// Resetting to height-based sizing on every call keeps a width-based mode from an earlier
		// call from carrying over.
		ThumbnailSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		ThumbnailSprite2.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		ThumbnailSprite3.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		mImageSprite = aSprite;
		mImageSprite2 = aSprite2;
		mImageSprite3 = aSprite3;
		ThumbnailSprite.sprite2D = aSprite;
		ThumbnailSprite2.sprite2D = aSprite2;
		ThumbnailSprite3.sprite2D = aSprite3;
		if (aSprite != null)
		{
			// The aspect ratio is width over height, so a 200x100 sprite gives 2.
			ThumbnailSprite.aspectRatio = aSprite.rect.width / aSprite.rect.height;
		}
		if (aSprite2 != null)
		{
			ThumbnailSprite2.aspectRatio = aSprite2.rect.width / aSprite2.rect.height;
		}
		if (aSprite3 != null)
		{
			ThumbnailSprite3.aspectRatio = aSprite3.rect.width / aSprite3.rect.height;
		}
		// Only the first sprite's ratio decides. For example, with a 100x100 frame and a ratio of
		// 2, 200 exceeds 122, so all three thumbnails become width-driven at 122 and each height
		// follows from its own ratio.
		if ((aSprite != null) && (ThumbnailSprite.aspectRatio * RefFrameSprite.height > RefFrameSprite.width * mMaxSpriteWidthFactor))
		{
			ThumbnailSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			ThumbnailSprite2.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			ThumbnailSprite3.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			ThumbnailSprite.width = (int)(RefFrameSprite.width * mMaxSpriteWidthFactor);
			ThumbnailSprite2.width = (int)(RefFrameSprite.width * mMaxSpriteWidthFactor);
			ThumbnailSprite3.width = (int)(RefFrameSprite.width * mMaxSpriteWidthFactor);
		}
	}

	public EVariationType GetVariationType()
	{
		return mVariationType;
	}

	public Sprite GetSprite()
	{
		return mImageSprite;
	}

	public Sprite GetSprite2()
	{
		return mImageSprite2;
	}

	public Sprite GetSprite3()
	{
		return mImageSprite3;
	}
}
