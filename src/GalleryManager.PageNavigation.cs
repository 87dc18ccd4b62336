/*
 * Moves the gallery grid back one page with a slide animation, and opens a chosen image in a focus
 * view. GoBackPage lowers mCurrentPage, locks the page and tab controls, and starts
 * CoNavigatePageTransition. That coroutine copies the outgoing page into the transition images,
 * loads the new page, slides both sets by one container height, then restores anchoring and
 * controls. mChangingPageFlag stays true while a page change is under way. ShowFocusImage fills
 * the focus sprites according to the image's variation type, marks the image as seen, and shows
 * text for its tab using the flat index page * GalleryImages.Length + slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GalleryManager : MonoBehaviour {

	/// <summary>
	/// The flag is set before the check. On page 0 nothing changes and the flag is cleared again at
	/// once.
	/// </summary>
	public void GoBackPage()
	{
		mChangingPageFlag = true;
		if(mCurrentPage > 0)
		{
			// Page colliders and every tab button are disabled so a second page change or a tab
			// switch cannot start mid-slide. The coroutine re-enables them when it ends.
			PageNavigationUpCollider.enabled = false;
			PageNavigationDownCollider.enabled = false;
			TabEndingsButton.isEnabled = false;
			TabPolaroidsButton.isEnabled = false;
			TabMoreArtButton.isEnabled = false;
			TabFanartButton.isEnabled = false;
			TabMonstersonasButton.isEnabled = false;
			mCurrentPage--;
			StartCoroutine(CoNavigatePageTransition(false));
		}
		else
		{
			mChangingPageFlag = false;
		}
	}

	/// <summary>
	/// aIsAdvance picks the direction: true slides up, false slides down. The old page's snapshot
	/// slides out while the real images slide in from the opposite side. The whole move lasts
	/// GalleryImagesTweenP[0].duration, so that array must not be empty.
	/// </summary>
	private IEnumerator CoNavigatePageTransition(bool aIsAdvance)
	{
		// Transition slots with no matching grid image are shown as locked, empty tiles with no
		// new badge.
		for(int i=0;i<GalleryTransitionImages.Length;i++)
		{
			if(i < GalleryImages.Length)
			{
				GalleryTransitionImages[i].SetSprite(GalleryImages[i].GetSprite(), GalleryImages[i].GetSprite2(), GalleryImages[i].GetSprite3(), GalleryImage.EVariationType.None);
				GalleryTransitionImagesLockedSprite[i].enabled = GalleryImagesLockedSprite[i].enabled;
				GalleryTransitionImagesNewSprite[i].enabled = GalleryImagesNewSprite[i].enabled;
				GalleryTransitionImages[i].gameObject.SetActive(GalleryImages[i].gameObject.activeInHierarchy);
			}
			else
			{
				GalleryTransitionImages[i].SetSprite(null, null, null, GalleryImage.EVariationType.None);
				GalleryTransitionImagesLockedSprite[i].enabled = true;
				GalleryTransitionImagesNewSprite[i].enabled = false;
				GalleryTransitionImages[i].gameObject.SetActive(true);
			}
		}
		// SetCurrentImages must run after the snapshot above. Calling it earlier would make the
		// outgoing copy show the new page.
		SetCurrentImages();
		// Image buttons stay disabled for the whole slide so no focus view opens mid-animation.
		for(int i=0;i<GalleryImagesButtons.Length;i++)
		{
			GalleryImagesButtons[i].isEnabled = false;
		}
		for(int i=0;i<GalleryTransitionImages.Length;i++)
		{
			if(i < GalleryTransitionImages.Length)
			{
				GalleryTransitionImages[i].transform.localPosition = GalleryImagesReferences[i].transform.localPosition;
			}
		}
		// The adjust components lose their reference widget during the slide and get their
		// GalleryImagesReferences entry back at the end, so the offset positions set below are not
		// tied to the references meanwhile.
		for(int i=0;i<GalleryImagesAdjusts.Length;i++)
		{
			GalleryImagesAdjusts[i].SetReferenceWidget(null, false, false);
		}
		// Example going back: lMoveVector is down. With a container height of 600, a slot at y = 0
		// starts at y = 600 (reference − down × height) and tweens to 0. Its outgoing copy goes
		// from 0 to −600.
		Vector3 lMoveVector = aIsAdvance ? Vector3.up : Vector3.down;
		for(int i=0;i<GalleryImages.Length;i++)
		{
			if(i < GalleryImagesReferences.Length)
			{
				GalleryImages[i].transform.localPosition = GalleryImagesReferences[i].transform.localPosition - lMoveVector * GalleryImagesContainer.height;
			}
		}

		// Waits one frame so the tweens start only after the sprites and positions set above are
		// in place.
		yield return null;

		// GalleryImagesReferences is indexed here without a bound check, so it needs at least as
		// many entries as GalleryTransitionImagesTweenP.
		for(int i=0;i<GalleryTransitionImagesTweenP.Length;i++)
		{
			GalleryTransitionImagesTweenP[i].from = GalleryImagesReferences[i].transform.localPosition;
			GalleryTransitionImagesTweenP[i].to = GalleryImagesReferences[i].transform.localPosition + lMoveVector * GalleryImagesContainer.height;
			GalleryTransitionImagesTweenP[i].ResetAndPlayForward();
		}
		for(int i=0;i<GalleryImagesTweenP.Length && i<GalleryImagesReferences.Length;i++)
		{
			GalleryImagesTweenP[i].from = GalleryImagesReferences[i].transform.localPosition - lMoveVector * GalleryImagesContainer.height;
			GalleryImagesTweenP[i].to = GalleryImagesReferences[i].transform.localPosition;
			GalleryImagesTweenP[i].ResetAndPlayForward();
		}

		yield return new WaitForSeconds(GalleryImagesTweenP[0].duration);

		for(int i=0;i<GalleryTransitionImages.Length;i++)
		{
			GalleryTransitionImages[i].gameObject.SetActive(false);
		}
		// Only slots that have a reference get it back. Any extra adjusts stay without one.
		for(int i=0;i<GalleryImagesAdjusts.Length && i<GalleryImagesReferences.Length;i++)
		{
			GalleryImagesAdjusts[i].SetReferenceWidget(GalleryImagesReferences[i], false, false);
		}
		// Refreshes the up/down buttons for the new mCurrentPage before the tabs and image buttons
		// are re-enabled.
		CheckNavigationButtons();
		TabEndingsButton.isEnabled = true;
		TabPolaroidsButton.isEnabled = true;
		TabMoreArtButton.isEnabled = true;
		TabFanartButton.isEnabled = true;
		TabMonstersonasButton.isEnabled = true;
		for(int i=0;i<GalleryImagesButtons.Length;i++)
		{
			GalleryImagesButtons[i].isEnabled = true;
		}
		// The page is loaded a second time after the reference widgets are restored. The flag
		// clears only once everything is interactive again.
		SetCurrentImages();
		mChangingPageFlag = false;
	}

	/// <summary>
	/// Both colliders are always enabled. Only the buttons' isEnabled depends on the page.
	/// SetState(Normal) resets a re-enabled button's look.
	/// </summary>
	private void CheckNavigationButtons()
	{
		if(mCurrentPage > 0)
		{
			PageNavigationUpCollider.enabled = true;
			PageNavigationUpButton.isEnabled = true;
			PageNavigationUpButton.SetState(UIButtonColor.State.Normal, false);
		}
		else
		{
			PageNavigationUpCollider.enabled = true;
			PageNavigationUpButton.isEnabled = false;
		}
		// The down button is enabled while a later page exists. For example, with mMaxPages 3,
		// pages 0 and 1 enable it and page 2 does not.
		if(mCurrentPage <= mMaxPages - 2)
		{
			PageNavigationDownCollider.enabled = true;
			PageNavigationDownButton.isEnabled = true;
			PageNavigationDownButton.SetState(UIButtonColor.State.Normal, false);
		}
		else
		{
			PageNavigationDownCollider.enabled = true;
			PageNavigationDownButton.isEnabled = false;
		}
	}



	/// <summary>
	/// A null image, or one without a primary sprite, closes the focus and fullscreen panels and
	/// shows the main buttons again.
	/// </summary>
	public void ShowFocusImage(GalleryImage aGalleryImage)
	{
		if(aGalleryImage == null || aGalleryImage.GetSprite() == null)
		{
			FocusImagePanel.SetActive(false);
			FullscreenImagePanel.SetActive(false);
			MainPanelButtonsParent.SetActive(true);
		}
		else
		{
			FocusImagePanel.SetActive(true);
			FullscreenImagePanel.SetActive(false);
			MainPanelButtonsParent.SetActive(false);
			
			mCurrentFocusVariationType = aGalleryImage.GetVariationType();
			mCurrentFocusVariationNumber = 0;
			// −999 marks an image that is not one of the grid slots. For such an image, seen
			// progress, the new badge and tab text are skipped, and the text box is hidden.
			mCurrentFocusGalleryImageIndex = -999;
			for(int i=0;i<GalleryImages.Length;i++)
			{
				if(GalleryImages[i] == aGalleryImage)
				{
					mCurrentFocusGalleryImageIndex = i;
					break;
				}
			}
			// Runs once the variation type, variation number and grid index hold the new image's
			// values.
			CheckFocusNavigationButtons();

			FocusImageSprite.sprite2D = aGalleryImage.GetSprite();
			FocusImageSprite2.sprite2D = aGalleryImage.GetSprite2();
			FocusImageSprite3.sprite2D = aGalleryImage.GetSprite3();
			// Aspect ratio is rect width divided by rect height, so a 1920×1080 sprite gives about
			// 1.78. The primary sprite is non-null by the check above. The other two may be null
			// and are guarded.
			FocusImageSprite.aspectRatio = FocusImageSprite.sprite2D.rect.width / FocusImageSprite.sprite2D.rect.height;
			if(FocusImageSprite2.sprite2D != null){
				FocusImageSprite2.aspectRatio = FocusImageSprite2.sprite2D.rect.width / FocusImageSprite2.sprite2D.rect.height;
			}
			if(FocusImageSprite3.sprite2D != null){
				FocusImageSprite3.aspectRatio = FocusImageSprite3.sprite2D.rect.width / FocusImageSprite3.sprite2D.rect.height;
			}

			// Standard types replace FocusImageSprite2 with the current variation sprite and clear
			// the variation slot. Npc types move the image's second sprite into the variation slot
			// and clear FocusImageSprite2. Every other type keeps FocusImageSprite2 and fills the
			// variation slot from the current variation. The variation number was just reset to 0.
			if(mCurrentFocusVariationType == GalleryImage.EVariationType.StandardClass || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardGym || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardOutdoors)
			{
				FocusImageSprite2.sprite2D = GetSpriteForCurrentVariation();
				if(FocusImageSprite2.sprite2D != null){
					FocusImageSprite2.aspectRatio = FocusImageSprite2.sprite2D.rect.width / FocusImageSprite2.sprite2D.rect.height;
				}
				FocusImageSpriteVariation.sprite2D = null;
			}
			else if(	mCurrentFocusVariationType == GalleryImage.EVariationType.NpcBlobert || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcFirstCalculester || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCoach ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCoven || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcDamien || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcHunter ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcLiam || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcMiranda || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcPolly ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcPrince || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcScott || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcShopkeeper ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcVera || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcWolfpack || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcPheel ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCalculester || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcZoe || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcDahlia ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcLeonard || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCouple || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcDmitri ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCult || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcBellanda || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcFellowStudent ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcNorah || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcEvilFaith || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcOldHope1 ||
						mCurrentFocusVariationType == GalleryImage.EVariationType.NpcOldHope2 || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcOldHope3 || mCurrentFocusVariationType == GalleryImage.EVariationType.NpcNarratorBody)
			{
				FocusImageSpriteVariation.sprite2D = aGalleryImage.GetSprite2();
				if(FocusImageSpriteVariation.sprite2D != null){
					FocusImageSpriteVariation.aspectRatio = FocusImageSpriteVariation.sprite2D.rect.width / FocusImageSpriteVariation.sprite2D.rect.height;
				}
				FocusImageSprite2.sprite2D = null;
			}
			else
			{
				FocusImageSpriteVariation.sprite2D = GetSpriteForCurrentVariation();
				if(FocusImageSpriteVariation.sprite2D != null){
					FocusImageSpriteVariation.aspectRatio = FocusImageSpriteVariation.sprite2D.rect.width / FocusImageSpriteVariation.sprite2D.rect.height;
				}
			}
			// The variation button appears only for images whose variation type is not None.
			FocusVariationButton.gameObject.SetActive(mCurrentFocusVariationType != GalleryImage.EVariationType.None);

			// The seen ID comes from the tab's flat list. For example, page 2 with 12 slots and
			// slot 3 gives index 27. Clearing the slot's new badge and calling CheckTabNewImages
			// refreshes the tab markers.
			if(mCurrentFocusGalleryImageIndex != -999)
			{
                switch(mCurrentTab)
                {
					case EGalleryTab.Endings:
					{
						GeneralManager.Instance.RegisterProgress_GalleryImagesSeen(mImagesIds_Endings[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex]);
						break;
					}
					case EGalleryTab.Polaroids:
					{
						GeneralManager.Instance.RegisterProgress_GalleryImagesSeen(mImagesIds_Polaroids[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex]);
						break;
					}
                    case EGalleryTab.MoreArt:
                    {
                    	GeneralManager.Instance.RegisterProgress_GalleryImagesSeen(mImagesIds_MoreArt[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex]);
						break;
                    }
					case EGalleryTab.Fanart:
					{
						GeneralManager.Instance.RegisterProgress_GalleryImagesSeen(mImagesIds_Fanart[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex]);
						break;
					}
					case EGalleryTab.Monstersonas:
					{
						GeneralManager.Instance.RegisterProgress_GalleryImagesSeen(mImagesIds_Monstersonas[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex]);
						break;
					}
				}
				GalleryImagesNewSprite[mCurrentFocusGalleryImageIndex].enabled = false;
				CheckTabNewImages();
			}

			// Fanart shows author and nick separated by a blank line when either is non-empty.
			// Otherwise the box is hidden.
			if(mCurrentTab == EGalleryTab.Fanart && mCurrentFocusGalleryImageIndex != -999)
			{
				string lFanartAuthor = mImagesAuthor_Fanart[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex];
				string lFanartNick = mImagesNick_Fanart[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex];
				if(lFanartAuthor != string.Empty || lFanartNick != string.Empty)
				{
					FocusTextBox.SetActive(true);
					FocusTextLabel.text = lFanartAuthor+"\n\n"+lFanartNick;
				}
				else
				{
					FocusTextBox.SetActive(false);
				}
			}
			else if(mCurrentTab == EGalleryTab.MoreArt && mCurrentFocusGalleryImageIndex != -999)
			{
				string lMoreArtText = mImagesText_MoreArt[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex];
				if(lMoreArtText != string.Empty)
				{
					FocusTextBox.SetActive(true);
					FocusTextLabel.text = lMoreArtText;
				}
				else
				{
					FocusTextBox.SetActive(false);
				}
			}
			else if(mCurrentTab == EGalleryTab.Monstersonas && mCurrentFocusGalleryImageIndex != -999)
			{
				string lMonstersonasText = mImagesText_Monstersonas[mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex];
				// "[n]" markers in Monstersonas text become line breaks before the empty check.
				lMonstersonasText = lMonstersonasText.Replace("[n]", "\n");
				if(lMonstersonasText != string.Empty)
				{
					FocusTextBox.SetActive(true);
					FocusTextLabel.text = lMonstersonasText;
				}
				else
				{
					FocusTextBox.SetActive(false);
				}
			}
			else
			{
				FocusTextBox.SetActive(false);
			}
		}
	}
}
