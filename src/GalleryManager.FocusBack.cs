/*
 * Handles backward navigation through focused gallery images, the move between focus and
 * fullscreen views, the new-image markers on tabs, unlock bookkeeping, and looping sprite
 * animations for two special images. Backward navigation first disables tabs and focus controls.
 * It then searches earlier slots on the current page, and if none has a sprite it turns back a
 * page and waits for the page change before searching again. Images are addressed by a global
 * index, page times slot count plus slot. Update polls both image panels each frame and drives a
 * single shared frame timer and index for whichever animation is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GalleryManager : MonoBehaviour
{
	/// <summary>
	/// Chooses which tab's id and availability lists the switch statements below read.
	/// </summary>
	public enum EGalleryTab
	{
		Endings,
		Polaroids,
		MoreArt,
		Fanart,
        Monstersonas
	}

	public void GoBackFocusGalleryImage()
	{
		// An index of -999 leaves navigation untouched.
		if (mCurrentFocusGalleryImageIndex == -999)
		{
			return;
		}

		// The global index combines page and slot, e.g. page 2 with 8 slots and slot 3 gives 19,
		// which is what the tab's availability list is indexed by.
		if (!HasPreviousFocusImage(((mCurrentPage * GalleryImages.Length) + mCurrentFocusGalleryImageIndex)))
		{
			return;
		}

		mNavigatingFocusGalleryImageIndex = mCurrentFocusGalleryImageIndex;

		// Controls stay disabled until the search finds an image or the page turn fails; both
		// paths re-enable them.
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

		SearchGoBackFocusGalleryImage();
	}
	private void SearchGoBackFocusGalleryImage()
	{
		if (mNavigatingFocusGalleryImageIndex == -999)
		{
			return;
		}

		// Walks downward from the slot before the current one, skipping slots whose image has no
		// sprite, until one has a sprite or the index drops below zero.
		do
		{
			mNavigatingFocusGalleryImageIndex--;
		}
		while ((mNavigatingFocusGalleryImageIndex >= 0) &&
				(GalleryImages[mNavigatingFocusGalleryImageIndex].GetSprite() == null));

		// The loop can only exit with a sprite found or a negative index, so one of these two
		// branches always runs.
		if ((mNavigatingFocusGalleryImageIndex >= 0) &&
				(GalleryImages[mNavigatingFocusGalleryImageIndex].GetSprite() != null))
		{
			mCurrentFocusGalleryImageIndex = mNavigatingFocusGalleryImageIndex;
			ShowFocusImage(GalleryImages[mCurrentFocusGalleryImageIndex]);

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
		else if (mNavigatingFocusGalleryImageIndex < 0)
		{
			// No earlier slot on this page holds a sprite, so the search continues on the previous
			// page.
			StartCoroutine(CoWaitForGoBackPage());
		}
	}

	private IEnumerator CoWaitForGoBackPage()
	{
		// Remembering the page shows whether GoBackPage actually moved; if it did not, the
		// controls disabled by GoBackFocusGalleryImage are restored here.
		int lPreviousPage = mCurrentPage;
		GoBackPage();

		if (mCurrentPage == lPreviousPage)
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

		// Waits one frame at a time while the page change is still in progress, so the search
		// reads the new page's images.
		while (mChangingPageFlag)
		{
			yield return null;
		}

		// The search decrements before checking, so the first slot tested here is 9.
		mNavigatingFocusGalleryImageIndex = 10;
		SearchGoBackFocusGalleryImage();
	}

	private bool HasPreviousFocusImage(int aCurrentIndex)
	{
		// Returns true if any availability flag below the given global index is set for the
		// current tab; index 0 or an unmatched tab gives false.
		switch (mCurrentTab)
		{
			case EGalleryTab.Endings:
				for (int i = (aCurrentIndex - 1); i >= 0; i--)
				{
					if (mAvailableImages_Endings[i])
					{
						return true;
					}
				}

				break;
			case EGalleryTab.Polaroids:
				for (int i = (aCurrentIndex - 1); i >= 0; i--)
				{
					if (mAvailableImages_Polaroids[i])
					{
						return true;
					}
				}

				break;
			case EGalleryTab.MoreArt:
				for (int i = (aCurrentIndex - 1); i >= 0; i--)
				{
					if (mAvailableImages_MoreArt[i])
					{
						return true;
					}
				}

				break;
			case EGalleryTab.Fanart:
				for (int i = (aCurrentIndex - 1); i >= 0; i--)
				{
					if (mAvailableImages_Fanart[i])
					{
						return true;
					}
				}

				break;
            case EGalleryTab.Monstersonas:
                for (int i = (aCurrentIndex - 1); i >= 0; i--)
                {
                    if (mAvailableImages_Monstersonas[i])
                    {
                        return true;
                    }
                }

                break;
        }

		return false;
	}

	/// <summary>
	/// Both colliders are re-enabled in every branch; only the buttons' enabled state depends on
	/// whether a next or previous image exists. SetState puts an enabled button back to its normal
	/// look.
	/// </summary>
	private void CheckFocusNavigationButtons()
	{
		int lCurrentIndex = ((mCurrentPage * GalleryImages.Length) + mCurrentFocusGalleryImageIndex);

		if (HasNextFocusImage(lCurrentIndex))
		{
			FocusNavigationRightCollider.enabled = true;
			FocusNavigationRightButton.isEnabled = true;
			FocusNavigationRightButton.SetState(UIButtonColor.State.Normal, false);
		}
		else
		{
			FocusNavigationRightCollider.enabled = true;
			FocusNavigationRightButton.isEnabled = false;
		}

		if (HasPreviousFocusImage(lCurrentIndex))
		{
			FocusNavigationLeftCollider.enabled = true;
			FocusNavigationLeftButton.isEnabled = true;
			FocusNavigationLeftButton.SetState(UIButtonColor.State.Normal, false);
		}
		else
		{
			FocusNavigationLeftCollider.enabled = true;
			FocusNavigationLeftButton.isEnabled = false;
		}
	}

	public void CloseFocusImage()
	{
		// Disable images and enable buttons
		FocusImagePanel.SetActive(false);
		FullscreenImagePanel.SetActive(false);

		MainPanelButtonsParent.SetActive(true);
    }

    public void ShowFullscreenImageOnFocus()
	{
		// If the focus panel is hidden or holds no sprite, falls back to showing only the main
		// panel buttons.
		if (!FocusImagePanel.activeInHierarchy)
		{
			FocusImagePanel.SetActive(false);
			FullscreenImagePanel.SetActive(false);

			MainPanelButtonsParent.SetActive(true);
			return;
		}
		if (FocusImageSprite.sprite2D == null)
		{
			FocusImagePanel.SetActive(false);
			FullscreenImagePanel.SetActive(false);

			MainPanelButtonsParent.SetActive(true);
			return;
		}

        // While an animation plays on the focus sprite, it is reset to the animation's starting
        // sprite before copying. Next frame, CheckAnimations sees the focus panel inactive and
        // clears its flags. It then finds the fullscreen sprite equal to the starting sprite and
        // restarts the animation there from frame 0.
        if (mFocusAnim_HopeGroupPlaying)
        {
            FocusImageSprite.sprite2D = mHopeGroupAnimStartingSprite;
		}
        else if (mFocusAnim_HopeDeathsPlaying)
        {
            FocusImageSprite.sprite2D = mHopeDeathsAnimStartingSprite;
        }

		FocusImagePanel.SetActive(false);
		FullscreenImagePanel.SetActive(true);

		MainPanelButtonsParent.SetActive(false);

		FullscreenSprite.sprite2D = FocusImageSprite.sprite2D;
        FullscreenSprite2.sprite2D = FocusImageSprite2.sprite2D;
        FullscreenSprite3.sprite2D = FocusImageSprite3.sprite2D;
        FullscreenSpriteVariation.sprite2D = FocusImageSpriteVariation.sprite2D;
        // The main sprite is known non-null here from the check above; the other three may be null
        // and are only resized when set.
        FullscreenSprite.aspectRatio = FullscreenSprite.sprite2D.rect.width / FullscreenSprite.sprite2D.rect.height;

        if (FullscreenSprite2.sprite2D != null)
        {
            FullscreenSprite2.aspectRatio = FullscreenSprite2.sprite2D.rect.width / FullscreenSprite2.sprite2D.rect.height;
        }
        if (FullscreenSprite3.sprite2D != null)
        {
            FullscreenSprite3.aspectRatio = FullscreenSprite3.sprite2D.rect.width / FullscreenSprite3.sprite2D.rect.height;
        }
        if (FullscreenSpriteVariation.sprite2D != null)
        {
            FullscreenSpriteVariation.aspectRatio = FullscreenSpriteVariation.sprite2D.rect.width / FullscreenSpriteVariation.sprite2D.rect.height;
        }
    }

	public void CloseFullscreenImage()
	{
		// Mirrors ShowFullscreenImageOnFocus: without a visible fullscreen sprite it resets to the
		// main panel, otherwise it returns to the focus panel.
		if (!FullscreenImagePanel.activeInHierarchy)
		{
			FocusImagePanel.SetActive(false);
			FullscreenImagePanel.SetActive(false);

			MainPanelButtonsParent.SetActive(true);
			return;
		}
		if (FullscreenSprite.sprite2D == null)
		{
			FocusImagePanel.SetActive(false);
			FullscreenImagePanel.SetActive(false);

			MainPanelButtonsParent.SetActive(true);
			return;
		}

		FocusImagePanel.SetActive(true);
		FullscreenImagePanel.SetActive(false);

		MainPanelButtonsParent.SetActive(false);

	}

	/// <summary>
	/// Only the current tab's new-image marker is updated; other tabs keep their marker state. An
	/// image counts as new when it is available, has a non-empty id, and is absent from the seen
	/// list (or that list is null). An unmatched tab returns false.
	/// </summary>
	private bool CheckTabNewImages()
	{
		bool lAnyNewImage = false;

		switch (mCurrentTab)
		{
			case EGalleryTab.Endings:
				lAnyNewImage = false;
				for (int i = 0; i < mImagesIds_Endings.Count; i++)
				{
					if ((mImagesIds_Endings[i] != string.Empty) && (mAvailableImages_Endings[i]))
					{
						if ((GeneralManager.Instance.Progress_GalleryImagesSeen == null) ||
								(!GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(mImagesIds_Endings[i])))
						{
							lAnyNewImage = true;
							break;
						}
					}
				}
				TabEndingsNewSprite.enabled = lAnyNewImage;
				break;
			case EGalleryTab.Polaroids:
				lAnyNewImage = false;
				for (int i = 0; i < mImagesIds_Polaroids.Count; i++)
				{
					if ((mImagesIds_Polaroids[i] != string.Empty) && (mAvailableImages_Polaroids[i]))
					{
						if ((GeneralManager.Instance.Progress_GalleryImagesSeen == null) ||
								(!GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(mImagesIds_Polaroids[i])))
						{
							lAnyNewImage = true;
							break;
						}
					}
				}
				TabPolaroidsNewSprite.enabled = lAnyNewImage;
				break;
			case EGalleryTab.MoreArt:
				lAnyNewImage = false;
				for (int i = 0; i < mImagesIds_MoreArt.Count; i++)
				{
					if ((mImagesIds_MoreArt[i] != string.Empty) && (mAvailableImages_MoreArt[i]))
					{
						if ((GeneralManager.Instance.Progress_GalleryImagesSeen == null) ||
								(!GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(mImagesIds_MoreArt[i])))
						{
							lAnyNewImage = true;
							break;
						}
					}
				}
				TabMoreArtNewSprite.enabled = lAnyNewImage;
				break;
			case EGalleryTab.Fanart:
				lAnyNewImage = false;
				for (int i = 0; i < mImagesIds_Fanart.Count; i++)
				{
					if ((mImagesIds_Fanart[i] != string.Empty) && (mAvailableImages_Fanart[i]))
					{
						if ((GeneralManager.Instance.Progress_GalleryImagesSeen == null) ||
								(!GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(mImagesIds_Fanart[i])))
						{
							lAnyNewImage = true;
							break;
						}
					}
				}
				TabFanartNewSprite.enabled = lAnyNewImage;
				break;

            case EGalleryTab.Monstersonas:
                lAnyNewImage = false;
                for (int i = 0; i < mImagesIds_Monstersonas.Count; i++)
                {
                    if ((mImagesIds_Monstersonas[i] != string.Empty) && (mAvailableImages_Monstersonas[i]))
                    {
                        if ((GeneralManager.Instance.Progress_GalleryImagesSeen == null) ||
                                (!GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(mImagesIds_Monstersonas[i])))
                        {
                            lAnyNewImage = true;
                            break;
                        }
                    }
                }
                TabMonstersonasNewSprite.enabled = lAnyNewImage;
                break;
        }

		return lAnyNewImage;
	}

	public void UpdateGalleryManager()
	{
		// Any of the four inputs closes fullscreen, but only while the fullscreen panel is active.
		if (FullscreenImagePanel.activeInHierarchy)
		{
			if (InputManager.Instance.IsAdvanceTextKeyDown() || 
				InputManager.Instance.IsMouseButtonDown() || 
				InputManager.Instance.IsCancelKeyDown() ||
				InputManager.Instance.IsPauseKeyDown(false))
			{
				CloseFullscreenImage();
			}
		}
    }

	public void ReturnToMainMenu()
	{
		FaderManager.Instance.FadeOutAndLoadScene(10.0f, "Logo", true, false);
	}

	public int ExternalCheckUnlockedImages()
	{
		// Parsing runs first so the availability and id lists reflect current progress before they
		// are compared.
		ParseGalleryImages();

        List<string> lNewUnlockedGalleryImages = new List<string>();
        // All five tabs feed one shared list, so the return value is the total across tabs.
        ExternalCheckUnlockedImagesForTab(ref lNewUnlockedGalleryImages, ref mAvailableImages_Endings, ref mImagesIds_Endings);
        ExternalCheckUnlockedImagesForTab(ref lNewUnlockedGalleryImages, ref mAvailableImages_Polaroids, ref mImagesIds_Polaroids);
        ExternalCheckUnlockedImagesForTab(ref lNewUnlockedGalleryImages, ref mAvailableImages_MoreArt, ref mImagesIds_MoreArt);
        ExternalCheckUnlockedImagesForTab(ref lNewUnlockedGalleryImages, ref mAvailableImages_Fanart, ref mImagesIds_Fanart);
        ExternalCheckUnlockedImagesForTab(ref lNewUnlockedGalleryImages, ref mAvailableImages_Monstersonas, ref mImagesIds_Monstersonas);

        return lNewUnlockedGalleryImages.Count;
	}

    private void ExternalCheckUnlockedImagesForTab(ref List<string> aNewsToAdd, ref List<bool> aAvailable, ref List<string> aIds)
    {
        // Ids that are available, non-empty and not yet in the unlocked progress list (or with no
        // such list) are collected and registered.
        for (int i = 0; i < aAvailable.Count; i++)
        {
            if ((aAvailable[i]) && (aIds[i] != string.Empty))
            {
                if ((GeneralManager.Instance.Progress_GalleryImagesUnlocked == null) ||
                        (!GeneralManager.Instance.Progress_GalleryImagesUnlocked.Contains(aIds[i])))
                {
                    aNewsToAdd.Add(aIds[i]);
                    GeneralManager.Instance.RegisterProgress_GalleryImagesUnlocked(aIds[i]);
                }
            }
        }
    }

    void Update()
    {
        // The focus panel has priority; the fullscreen panel is only checked when no focus
        // animation is running, and only one sprite is animated per frame because they share the
        // same frame timer and index.
        CheckAnimations(FocusImagePanel, FocusImageSprite, ref mFocusAnim_HopeGroupPlaying, ref mFocusAnim_HopeDeathsPlaying);
        if (!mFocusAnim_HopeGroupPlaying && !mFocusAnim_HopeDeathsPlaying)
        {
            CheckAnimations(FullscreenImagePanel, FullscreenSprite, ref mFullscreenAnim_HopeGroupPlaying, ref mFullscreenAnim_HopeDeathsPlaying);
        }

        if (mFocusAnim_HopeGroupPlaying || mFocusAnim_HopeDeathsPlaying)
        {
            PlayAnimations(FocusImageSprite);
        }
        else if (mFullscreenAnim_HopeGroupPlaying || mFullscreenAnim_HopeDeathsPlaying)
        {
            PlayAnimations(FullscreenSprite);
        }
    }

    void CheckAnimations(GameObject aPanelToCheck, UI2DSprite aSpriteToCheck, ref bool aIsAnimPlaying_HopeGroup, ref bool aIsAnimPlaying_HopeDeaths)
    {
        // A panel that is hidden or holds no sprite stops both of its animations.
        if ((aPanelToCheck.activeInHierarchy) &&
                (aSpriteToCheck.sprite2D != null))
        {
            // A running animation stops as soon as the shown sprite's name no longer contains its
            // marker text, e.g. after navigating to another image.
            if (aIsAnimPlaying_HopeGroup)
            {
                if (!aSpriteToCheck.sprite2D.name.Contains("HopeGroup"))
                {
                    aIsAnimPlaying_HopeGroup = false;
                    return;
                }
            }
            else if (aIsAnimPlaying_HopeDeaths)
            {
                if (!aSpriteToCheck.sprite2D.name.Contains("HopeDeaths"))
                {
                    aIsAnimPlaying_HopeDeaths = false;
                    return;
                }
            }
            else if (aSpriteToCheck.sprite2D == mHopeGroupAnimStartingSprite)
            {
                if (!aIsAnimPlaying_HopeGroup)
                {
                    aIsAnimPlaying_HopeGroup = true;

                    mAnim_Index = 0;
                    mAnim_Timer = 0.0f;
                    NGameConstants.GameConstants.LoadBgAnimSprites_HopeGroup(ref mAnim_TimeStep, ref mAnim_SpriteList);
                }
            }
            else if (aSpriteToCheck.sprite2D == mHopeDeathsAnimStartingSprite)
            {
                if (!aIsAnimPlaying_HopeDeaths)
                {
                    aIsAnimPlaying_HopeDeaths = true;

                    mAnim_Index = 0;
                    mAnim_Timer = 0.0f;
                    NGameConstants.GameConstants.LoadBgAnimSprites_HopeDeaths(ref mAnim_TimeStep, ref mAnim_SpriteList);
                }
            }
        }
        else
        {
            aIsAnimPlaying_HopeGroup = false;
            aIsAnimPlaying_HopeDeaths = false;
        }
    }

    void PlayAnimations(UI2DSprite aSpriteToAnimate)
    {
        // Advances at most one frame per call even if several time steps have passed. For example,
        // with step 0.1, a timer of 0.08 plus delta 0.05 gives 0.13, leaving 0.03 and moving to
        // the next frame.
        mAnim_Timer += Time.deltaTime;
        if (mAnim_Timer >= mAnim_TimeStep)
        {
            mAnim_Timer -= mAnim_TimeStep;

            mAnim_Index++;
        }
        // Wraps to frame 0 after the last frame so the animation loops.
        if (mAnim_Index >= mAnim_SpriteList.Count)
        {
            mAnim_Index = 0;
        }
        // The sprite is assigned only when the frame actually changes.
        if (aSpriteToAnimate.sprite2D != mAnim_SpriteList[mAnim_Index])
        {
            aSpriteToAnimate.sprite2D = mAnim_SpriteList[mAnim_Index];
        }
    }

    void OnDestroy()
    {
        // Clears the static instance so nothing reaches a destroyed manager.
        Instance = null;
    }
}
