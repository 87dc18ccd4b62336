using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;


#if UNITY_WEBGL
	using UnityEngine.Networking;
#endif

public partial class GalleryManager : MonoBehaviour
{
	//========================= Internal Methods: Image Sprites =========================
	/// <summary>
	/// Called when the focus gallery image is set, this returns the image that should be shown, based on
	///  Which variation type it is
	/// </summary>
	private Sprite GetSpriteForCurrentVariation()
	{
		switch (mCurrentFocusVariationType)
		{
			// Basic: only one possibility
			case GalleryImage.EVariationType.SuccessEnding:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.FailureEnding:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Endings/Failure/ending_failure_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Endings/Failure/ending_failure_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Endings/Failure/ending_failure_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Endings/Failure/ending_failure_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.GhostSuccess:
				if (mGhostSuccessNpcs != null)
					return (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_" + mGhostSuccessNpcs[mCurrentFocusVariationNumber], typeof(Sprite));
				return null;
			case GalleryImage.EVariationType.StandardAuditorium:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Auditorium/auditorium_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Auditorium/auditorium_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Auditorium/auditorium_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Auditorium/auditorium_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardClass:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Class/class_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Class/class_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Class/class_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Class/class_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardOutdoors:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Outdoors/outdoors_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Outdoors/outdoors_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Outdoors/outdoors_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Outdoors/outdoors_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardGym:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Gym/gym_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Gym/gym_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Gym/gym_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Gym/gym_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardBathroom:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Bathroom/bathroom_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Bathroom/bathroom_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Bathroom/bathroom_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Bathroom/bathroom_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardLibraryBitcoins:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Bitcoins/library_bitcoins_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Bitcoins/library_bitcoins_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Bitcoins/library_bitcoins_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Bitcoins/library_bitcoins_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardLibraryKickstarter:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Kickstarter/library_kickstarter_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Kickstarter/library_kickstarter_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Kickstarter/library_kickstarter_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Kickstarter/library_kickstarter_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardLibraryPoker:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Poker/library_poker_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Poker/library_poker_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Poker/library_poker_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Poker/library_poker_yellow", typeof(Sprite));
				}
				return null;
			case GalleryImage.EVariationType.StandardLibraryScam:
				switch (mCurrentFocusVariationNumber)
				{
					case 0:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Scam/library_scam_blue", typeof(Sprite));
					case 1:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Scam/library_scam_green", typeof(Sprite));
					case 2:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Scam/library_scam_red", typeof(Sprite));
					case 3:  return (Sprite)Resources.Load("Illustrations/Locations/Library/Scam/library_scam_yellow", typeof(Sprite));
				}
				return null;
			// NPCs: due to size reasons, choices are arrays
			case GalleryImage.EVariationType.NpcDamien:
				return (Sprite)Resources.Load(mDamienVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcLiam:
				return (Sprite)Resources.Load(mLiamVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcMiranda:
				return (Sprite)Resources.Load(mMirandaVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcPolly:
				return (Sprite)Resources.Load(mPollyVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcScott:
				return (Sprite)Resources.Load(mScottVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcVera:
				return (Sprite)Resources.Load(mVeraVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcCoach:
				return (Sprite)Resources.Load(mCoachVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcCoven:
				return (Sprite)Resources.Load(mCovenVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcHunter:
				return (Sprite)Resources.Load(mHunterVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcPrince:
				return (Sprite)Resources.Load(mPrinceVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcWolfpack:
				return (Sprite)Resources.Load(mWolfpackVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcFirstCalculester:
				return (Sprite)Resources.Load(mFirstCalculesterVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcBlobert:
				return (Sprite)Resources.Load(mBlobertVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcShopkeeper:
				return (Sprite)Resources.Load(mShopkeeperVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcPheel:
				return (Sprite)Resources.Load(mPheelVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcCalculester:
				return (Sprite)Resources.Load(mCalculesterVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcZoe:
				return (Sprite)Resources.Load(mZoeVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcDahlia:
				return (Sprite)Resources.Load(mDahliaVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcLeonard:
				return (Sprite)Resources.Load(mLeonardVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcCouple:
				return (Sprite)Resources.Load(mCoupleVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcDmitri:
				return (Sprite)Resources.Load(mDmitriVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcCult:
				return (Sprite)Resources.Load(mCultVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcBellanda:
				return (Sprite)Resources.Load(mBellandaVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcFellowStudent:
				return (Sprite)Resources.Load(mFellowStudentVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcNorah:
				return (Sprite)Resources.Load(mNorahVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcEvilFaith:
				return (Sprite)Resources.Load(mEvilFaithVariations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcOldHope1:
				return (Sprite)Resources.Load(mOldHope1Variations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcOldHope2:
				return (Sprite)Resources.Load(mOldHope2Variations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcOldHope3:
				return (Sprite)Resources.Load(mOldHope3Variations[mCurrentFocusVariationNumber], typeof(Sprite));
			case GalleryImage.EVariationType.NpcNarratorBody:
				return (Sprite)Resources.Load(mNarratorBodyVariations[mCurrentFocusVariationNumber], typeof(Sprite));
		}
		return null;
	}
	
	
	
	
	
	
	//=============================== Internal Methods ===============================
	/// <summary>
	/// Called when the player clicks the variation button in the Focus tab; shows the next sprite variation
	///  for the focus Gallery Image, or resets back to the first one if we reached the end
	/// </summary>
	public void AdvanceFocusVariation()
	{
		mCurrentFocusVariationNumber++;
		
		// Basic 4 states
		if (mCurrentFocusVariationType == GalleryImage.EVariationType.SuccessEnding
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.FailureEnding
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardAuditorium
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardClass
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardOutdoors
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardGym
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardBathroom
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardLibraryBitcoins
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardLibraryKickstarter
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardLibraryPoker
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardLibraryScam)
		{
			if (mCurrentFocusVariationNumber >= 4)
				mCurrentFocusVariationNumber = 0;
		}
		// Ghost success: random sizes
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.GhostSuccess)
		{
			if (mCurrentFocusVariationNumber >= mGhostSuccessNpcs.Count)
				mCurrentFocusVariationNumber = 0;
		}
		// NPCs: arrays, random numbers
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcDamien)
		{
			if (mCurrentFocusVariationNumber >= mDamienVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcLiam)
		{
			if (mCurrentFocusVariationNumber >= mLiamVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcMiranda)
		{
			if (mCurrentFocusVariationNumber >= mMirandaVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcPolly)
		{
			if (mCurrentFocusVariationNumber >= mPollyVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcScott)
		{
			if (mCurrentFocusVariationNumber >= mScottVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcVera)
		{
			if (mCurrentFocusVariationNumber >= mVeraVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCoach)
		{
			if (mCurrentFocusVariationNumber >= mCoachVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCoven)
		{
			if (mCurrentFocusVariationNumber >= mCovenVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcHunter)
		{
			if (mCurrentFocusVariationNumber >= mHunterVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcPrince)
		{
			if (mCurrentFocusVariationNumber >= mPrinceVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcWolfpack)
		{
			if (mCurrentFocusVariationNumber >= mWolfpackVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcFirstCalculester)
		{
			if (mCurrentFocusVariationNumber >= mFirstCalculesterVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcBlobert)
		{
			if (mCurrentFocusVariationNumber >= mBlobertVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcShopkeeper)
		{
			if (mCurrentFocusVariationNumber >= mShopkeeperVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcPheel)
		{
			if (mCurrentFocusVariationNumber >= mPheelVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCalculester)
		{
			if (mCurrentFocusVariationNumber >= mCalculesterVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcZoe)
		{
			if (mCurrentFocusVariationNumber >= mZoeVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcDahlia)
		{
			if (mCurrentFocusVariationNumber >= mDahliaVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcLeonard)
		{
			if (mCurrentFocusVariationNumber >= mLeonardVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCouple)
		{
			if (mCurrentFocusVariationNumber >= mCoupleVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcDmitri)
		{
			if (mCurrentFocusVariationNumber >= mDmitriVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcCult)
		{
			if (mCurrentFocusVariationNumber >= mCultVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcBellanda)
		{
			if (mCurrentFocusVariationNumber >= mBellandaVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcFellowStudent)
		{
			if (mCurrentFocusVariationNumber >= mFellowStudentVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcNorah)
		{
			if (mCurrentFocusVariationNumber >= mNorahVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcEvilFaith)
		{
			if (mCurrentFocusVariationNumber >= mEvilFaithVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcOldHope1)
		{
			if (mCurrentFocusVariationNumber >= mOldHope1Variations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcOldHope2)
		{
			if (mCurrentFocusVariationNumber >= mOldHope2Variations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcOldHope3)
		{
			if (mCurrentFocusVariationNumber >= mOldHope3Variations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		else if (mCurrentFocusVariationType == GalleryImage.EVariationType.NpcNarratorBody)
		{
			if (mCurrentFocusVariationNumber >= mNarratorBodyVariations.Length)
				mCurrentFocusVariationNumber = 0;
		}
		
		// Check if we're doing a standard image, where up/down/right/left applies.
		// If so, set it as the main sprite, not the variation sprite
		if (mCurrentFocusVariationType == GalleryImage.EVariationType.StandardClass
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardGym
		    || mCurrentFocusVariationType == GalleryImage.EVariationType.StandardOutdoors)
		{
			// Tab sprite
			FocusImageSprite2.sprite2D = GetSpriteForCurrentVariation();
			if (FocusImageSprite2.sprite2D != null)
			{
				FocusImageSprite2.aspectRatio = FocusImageSprite2.sprite2D.rect.width / FocusImageSprite2.sprite2D.rect.height;
			}
			// Gallery image is just not used
			FocusImageSpriteVariation.sprite2D = null;
		}
		else
		{
			// Tab sprite
			FocusImageSpriteVariation.sprite2D = GetSpriteForCurrentVariation();
			if (FocusImageSpriteVariation.sprite2D != null)
			{
				FocusImageSpriteVariation.aspectRatio = FocusImageSpriteVariation.sprite2D.rect.width / FocusImageSpriteVariation.sprite2D.rect.height;
			}
		}
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Called when the user clicks the right navigation button; skips to the next valid Gallery Image
	///  in the array if it's there.
	/// If not, it tries to advance the page, and then gets the first properly set one from the new page
	/// </summary>
	public void AdvanceFocusGalleryImage()
	{
		// Alert: make sure we're focusing, otherwise we shouldn't be here
		if (mCurrentFocusGalleryImageIndex == -999)
			return;
		
		// Alert: if we don't have a next image at all, just return since the player probably spammed the arrow buttons
		if (!HasNextFocusImage(mCurrentPage * GalleryImages.Length + mCurrentFocusGalleryImageIndex))
			return;
		
		// Set up our focus navigation to be the current one, which we'll search ahead for
		mNavigatingFocusGalleryImageIndex = mCurrentFocusGalleryImageIndex;
		// Disable all buttons
		TabEndingsButton.isEnabled = false;
		TabPolaroidsButton.isEnabled = false;
		TabMoreArtButton.isEnabled = false;
		TabFanartButton.isEnabled = false;
		TabMonstersonasButton.isEnabled = false;
		FocusCloseButton.isEnabled = false;
		FocusFullscreenButton.isEnabled = false;
		FocusVariationButton.isEnabled = false;
		FocusNavigationRightCollider.enabled = false;
		FocusNavigationLeftCollider.enabled = false;
		// Let the search recursive method take care of the rest
		SearchAdvanceFocusGalleryImage();
	}
	
	/// <summary>
	/// Repeatedly looks for the next valid image, advancing pages if we can't find a good one during this page
	/// </summary>
	private void SearchAdvanceFocusGalleryImage()
	{
		// Alert: if no focus image, return
		if (mNavigatingFocusGalleryImageIndex == -999)
			return;
		
		// Find the next good image
		do {
			mNavigatingFocusGalleryImageIndex = mNavigatingFocusGalleryImageIndex + 1;
		} while (mNavigatingFocusGalleryImageIndex < GalleryImages.Length
		         && GalleryImages[mNavigatingFocusGalleryImageIndex].GetSprite() == null);
		
		// Check if ran to the end of the array or found a good in-bounds unlockable
		if (mNavigatingFocusGalleryImageIndex < GalleryImages.Length
		    && GalleryImages[mNavigatingFocusGalleryImageIndex].GetSprite() != null)
		{
			mCurrentFocusGalleryImageIndex = mNavigatingFocusGalleryImageIndex;
			ShowFocusImage(GalleryImages[mCurrentFocusGalleryImageIndex]);
			
			// Re-enable all buttons
			TabEndingsButton.isEnabled = true;
			TabPolaroidsButton.isEnabled = true;
			TabMoreArtButton.isEnabled = true;
			TabFanartButton.isEnabled = true;
			TabMonstersonasButton.isEnabled = true;
			FocusCloseButton.isEnabled = true;
			FocusFullscreenButton.isEnabled = true;
			FocusVariationButton.isEnabled = true;
			CheckFocusNavigationButtons();
		}
		// We can't advance anymore in this page; try to advance the page, then continue only if
		// we are in the same tab afterwards
		else if (mNavigatingFocusGalleryImageIndex >= GalleryImages.Length)
		{
			StartCoroutine(CoWaitForAdvancePage());
		}
	}
	
	/// <summary>
	/// Coroutine version of the code following AdvancePage, because the method can't be extended easily
	/// </summary>
	private IEnumerator CoWaitForAdvancePage()
	{
		int previousPage = mCurrentPage;
		AdvancePage();
		// If the page didn't change, then we don't have a next page, which means we reached the end of
		// this tab; reset buttons and exit
		if (mCurrentPage == previousPage)
		{
			TabEndingsButton.isEnabled = true;
			TabPolaroidsButton.isEnabled = true;
			TabMoreArtButton.isEnabled = true;
			TabFanartButton.isEnabled = true;
			TabMonstersonasButton.isEnabled = true;
			FocusCloseButton.isEnabled = true;
			FocusFullscreenButton.isEnabled = true;
			FocusVariationButton.isEnabled = true;
			CheckFocusNavigationButtons();
			yield break;
		}
		// Wait until the new page has loaded
		while (mChangingPageFlag)
		{
			yield return null;
		}
		// Search once more, from the start of the new page
		mNavigatingFocusGalleryImageIndex = -1;
		SearchAdvanceFocusGalleryImage();
	}
	
	
	
	/// <summary>
	/// Returns whether we can advance in our current page to find a new valid focus image from current one
	/// </summary>
	private bool HasNextFocusImage(int aCurrentIndex)
	{
		List<bool> lTabAvailableImages = null;
		if (mCurrentTab == EGalleryTab.Endings)
			lTabAvailableImages = mAvailableImages_Endings;
		else if (mCurrentTab == EGalleryTab.Polaroids)
			lTabAvailableImages = mAvailableImages_Polaroids;
		else if (mCurrentTab == EGalleryTab.MoreArt)
			lTabAvailableImages = mAvailableImages_MoreArt;
		else if (mCurrentTab == EGalleryTab.Fanart)
			lTabAvailableImages = mAvailableImages_Fanart;
		else if (mCurrentTab == EGalleryTab.Monstersonas)
			lTabAvailableImages = mAvailableImages_Monstersonas;
		
		if (lTabAvailableImages == null)
			return false;
		
		for (int boi = aCurrentIndex+1; boi < lTabAvailableImages.Count; ++boi)
		{
			if (lTabAvailableImages[boi])
				return true;
		}
		return false;
	}
}
