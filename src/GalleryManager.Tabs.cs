/*
 * Switches the gallery between its five tabs, fills the grid of image slots for the current tab
 * and page, lays out the page-number labels, wires keyboard navigation between slots, and starts
 * forward page changes. Each tab setter closes any focused image, stores the tab in mCurrentTab,
 * resets mCurrentPage to 0 and repaints the tabs, then calls SetCurrentImages. SetCurrentImages
 * passes that tab's four parallel lists to SetImagesForTab, which loads sprites, enables slot
 * buttons and sets mMaxPages. Pagination and keyboard navigation are then built from those slot
 * states. AdvancePage moves mCurrentPage forward and starts the transition coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GalleryManager : MonoBehaviour
{
    #region CHANGING_PAGES

    /// <summary>
    /// Selects the Endings tab. All five tab setters follow the same order: close the focus view,
    /// set the tab, reset to the first page, paint this tab "on" and the other four "off", then
    /// rebuild the slots and the navigation buttons.
    /// </summary>
    public void SetTabEndings()
    {
        // Closes any enlarged image before the grid behind it is refilled with another tab's
        // images.
        CloseFocusImage();

        mCurrentTab = EGalleryTab.Endings;
        // The page resets because page indexes are not valid across tabs. With ten slots, keeping
        // page 2 would make SetImagesForTab start at image index 20, so a tab with ten or fewer
        // images would show only empty, hidden slots.
        mCurrentPage = 0;

        // The hover and normal sprites are set along with the displayed sprite, so the active tab
        // keeps its "on" look when hovered or left alone.
        TabEndingsSprite.sprite2D = SpriteTabOn;
        TabEndingsButton.hoverSprite2D = SpriteTabOn;
        TabEndingsButton.normalSprite2D = SpriteTabOn;

        TabPolaroidsSprite.sprite2D = SpriteTabOff;
        TabPolaroidsButton.hoverSprite2D = SpriteTabOff;
        TabPolaroidsButton.normalSprite2D = SpriteTabOff;

        TabMoreArtSprite.sprite2D = SpriteTabOff;
        TabMoreArtButton.hoverSprite2D = SpriteTabOff;
        TabMoreArtButton.normalSprite2D = SpriteTabOff;

        TabFanartSprite.sprite2D = SpriteTabOff;
        TabFanartButton.hoverSprite2D = SpriteTabOff;
        TabFanartButton.normalSprite2D = SpriteTabOff;

        TabMonstersonasSprite.sprite2D = SpriteTabOff;
        TabMonstersonasButton.hoverSprite2D = SpriteTabOff;
        TabMonstersonasButton.normalSprite2D = SpriteTabOff;

        // Only the selected tab's label gets the "on" text colour.
        TabEndingsLabel.color = ColorTabTextOn;
        TabPolaroidsLabel.color = ColorTabTextOff;
        TabMoreArtLabel.color = ColorTabTextOff;
        TabFanartLabel.color = ColorTabTextOff;
        TabMonstersonasLabel.color = ColorTabTextOff;

        // Refills the slots and recomputes mMaxPages for the new tab before the page navigation
        // buttons are checked.
        SetCurrentImages();
        CheckNavigationButtons();
    }

    /// <summary>
    /// Same steps as SetTabEndings, with Polaroids as the active tab.
    /// </summary>
    public void SetTabPolaroids()
    {
        CloseFocusImage();

        mCurrentTab = EGalleryTab.Polaroids;
        mCurrentPage = 0;

        TabEndingsSprite.sprite2D = SpriteTabOff;
        TabEndingsButton.hoverSprite2D = SpriteTabOff;
        TabEndingsButton.normalSprite2D = SpriteTabOff;

        TabPolaroidsSprite.sprite2D = SpriteTabOn;
        TabPolaroidsButton.hoverSprite2D = SpriteTabOn;
        TabPolaroidsButton.normalSprite2D = SpriteTabOn;

        TabMoreArtSprite.sprite2D = SpriteTabOff;
        TabMoreArtButton.hoverSprite2D = SpriteTabOff;
        TabMoreArtButton.normalSprite2D = SpriteTabOff;

        TabFanartSprite.sprite2D = SpriteTabOff;
        TabFanartButton.hoverSprite2D = SpriteTabOff;
        TabFanartButton.normalSprite2D = SpriteTabOff;

        TabMonstersonasSprite.sprite2D = SpriteTabOff;
        TabMonstersonasButton.hoverSprite2D = SpriteTabOff;
        TabMonstersonasButton.normalSprite2D = SpriteTabOff;

        TabEndingsLabel.color = ColorTabTextOff;
        TabPolaroidsLabel.color = ColorTabTextOn;
        TabMoreArtLabel.color = ColorTabTextOff;
        TabFanartLabel.color = ColorTabTextOff;
        TabMonstersonasLabel.color = ColorTabTextOff;

        SetCurrentImages();
        CheckNavigationButtons();
    }

    /// <summary>
    /// Same steps as SetTabEndings, with MoreArt as the active tab.
    /// </summary>
    public void SetTabMoreArt()
    {
        CloseFocusImage();

        mCurrentTab = EGalleryTab.MoreArt;
        mCurrentPage = 0;

        TabEndingsSprite.sprite2D = SpriteTabOff;
        TabEndingsButton.hoverSprite2D = SpriteTabOff;
        TabEndingsButton.normalSprite2D = SpriteTabOff;

        TabPolaroidsSprite.sprite2D = SpriteTabOff;
        TabPolaroidsButton.hoverSprite2D = SpriteTabOff;
        TabPolaroidsButton.normalSprite2D = SpriteTabOff;

        TabMoreArtSprite.sprite2D = SpriteTabOn;
        TabMoreArtButton.hoverSprite2D = SpriteTabOn;
        TabMoreArtButton.normalSprite2D = SpriteTabOn;

        TabFanartSprite.sprite2D = SpriteTabOff;
        TabFanartButton.hoverSprite2D = SpriteTabOff;
        TabFanartButton.normalSprite2D = SpriteTabOff;

        TabMonstersonasSprite.sprite2D = SpriteTabOff;
        TabMonstersonasButton.hoverSprite2D = SpriteTabOff;
        TabMonstersonasButton.normalSprite2D = SpriteTabOff;

        TabEndingsLabel.color = ColorTabTextOff;
        TabPolaroidsLabel.color = ColorTabTextOff;
        TabMoreArtLabel.color = ColorTabTextOn;
        TabFanartLabel.color = ColorTabTextOff;
        TabMonstersonasLabel.color = ColorTabTextOff;

        SetCurrentImages();
        CheckNavigationButtons();
    }

    /// <summary>
    /// Same steps as SetTabEndings, with Fanart as the active tab.
    /// </summary>
    public void SetTabFanart()
    {
        CloseFocusImage();

        mCurrentTab = EGalleryTab.Fanart;
        mCurrentPage = 0;

        TabEndingsSprite.sprite2D = SpriteTabOff;
        TabEndingsButton.hoverSprite2D = SpriteTabOff;
        TabEndingsButton.normalSprite2D = SpriteTabOff;

        TabPolaroidsSprite.sprite2D = SpriteTabOff;
        TabPolaroidsButton.hoverSprite2D = SpriteTabOff;
        TabPolaroidsButton.normalSprite2D = SpriteTabOff;

        TabMoreArtSprite.sprite2D = SpriteTabOff;
        TabMoreArtButton.hoverSprite2D = SpriteTabOff;
        TabMoreArtButton.normalSprite2D = SpriteTabOff;

        TabFanartSprite.sprite2D = SpriteTabOn;
        TabFanartButton.hoverSprite2D = SpriteTabOn;
        TabFanartButton.normalSprite2D = SpriteTabOn;

        TabMonstersonasSprite.sprite2D = SpriteTabOff;
        TabMonstersonasButton.hoverSprite2D = SpriteTabOff;
        TabMonstersonasButton.normalSprite2D = SpriteTabOff;

        TabEndingsLabel.color = ColorTabTextOff;
        TabPolaroidsLabel.color = ColorTabTextOff;
        TabMoreArtLabel.color = ColorTabTextOff;
        TabFanartLabel.color = ColorTabTextOn;
        TabMonstersonasLabel.color = ColorTabTextOff;

        SetCurrentImages();
        CheckNavigationButtons();
    }

    /// <summary>
    /// Same steps as SetTabEndings, with Monstersonas as the active tab.
    /// </summary>
    public void SetTabMonstersonas()
    {
        CloseFocusImage();

        mCurrentTab = EGalleryTab.Monstersonas;
        mCurrentPage = 0;

        TabEndingsSprite.sprite2D = SpriteTabOff;
        TabEndingsButton.hoverSprite2D = SpriteTabOff;
        TabEndingsButton.normalSprite2D = SpriteTabOff;

        TabPolaroidsSprite.sprite2D = SpriteTabOff;
        TabPolaroidsButton.hoverSprite2D = SpriteTabOff;
        TabPolaroidsButton.normalSprite2D = SpriteTabOff;

        TabMoreArtSprite.sprite2D = SpriteTabOff;
        TabMoreArtButton.hoverSprite2D = SpriteTabOff;
        TabMoreArtButton.normalSprite2D = SpriteTabOff;

        TabFanartSprite.sprite2D = SpriteTabOff;
        TabFanartButton.hoverSprite2D = SpriteTabOff;
        TabFanartButton.normalSprite2D = SpriteTabOff;

        TabMonstersonasSprite.sprite2D = SpriteTabOn;
        TabMonstersonasButton.hoverSprite2D = SpriteTabOn;
        TabMonstersonasButton.normalSprite2D = SpriteTabOn;

        TabEndingsLabel.color = ColorTabTextOff;
        TabPolaroidsLabel.color = ColorTabTextOff;
        TabMoreArtLabel.color = ColorTabTextOff;
        TabFanartLabel.color = ColorTabTextOff;
        TabMonstersonasLabel.color = ColorTabTextOn;

        SetCurrentImages();
        CheckNavigationButtons();
    }

    /// <summary>
    /// Sets the images for the currently viewed tab and page.
    /// Also lays out the page labels and sets up the keyboard navigation based on those images.
    /// </summary>
    public void SetCurrentImages()
    {
        // Every slot is reset to active with its button disabled. SetImagesForTab then re-enables
        // only the buttons whose slot got a sprite, and hides slots that lie past the end of the
        // tab's list. The loop indexes GalleryImages by the button count, so both arrays must be
        // the same length.
        for (int i = 0; i < GalleryImagesButtons.Length; i++)
        {
            GalleryImagesButtons[i].isEnabled = false;
            GalleryImages[i].gameObject.SetActive(true);
        }

        // mMaxPages is cleared first, so a tab value that no case matches leaves zero pages and no
        // visible labels.
        mMaxPages = 0;
        // Each tab keeps four parallel lists: unlocked flags, resource paths, variation types and
        // ids. Entries at the same index describe the same image.
        switch (mCurrentTab)
        {
            case EGalleryTab.Endings:
                SetImagesForTab(ref mAvailableImages_Endings, ref mImages_Endings, ref mVariationImages_Endings, ref mImagesIds_Endings);
                break;
            case EGalleryTab.Polaroids:
                SetImagesForTab(ref mAvailableImages_Polaroids, ref mImages_Polaroids, ref mVariationImages_Polaroids, ref mImagesIds_Polaroids);
                break;
            case EGalleryTab.MoreArt:
                SetImagesForTab(ref mAvailableImages_MoreArt, ref mImages_MoreArt, ref mVariationImages_MoreArt, ref mImagesIds_MoreArt);
                break;
            case EGalleryTab.Fanart:
                SetImagesForTab(ref mAvailableImages_Fanart, ref mImages_Fanart, ref mVariationImages_Fanart, ref mImagesIds_Fanart);
                break;
            case EGalleryTab.Monstersonas:
                SetImagesForTab(ref mAvailableImages_Monstersonas, ref mImages_Monstersonas, ref mVariationImages_Monstersonas, ref mImagesIds_Monstersonas);
                break;
        }

        //set pagination
        for (int i = 0; i < PageLabels.Length; i++)
            PageLabels[i].enabled = false;
        // This starts at the down arrow's position. If no label is placed, the up arrow is then
        // positioned relative to the down arrow itself.
        var newLabelPosition = PageNavigationDown.transform.localPosition;
        // Labels are laid out leftward from the down arrow. The first label's centre is shifted by
        // half the arrow width plus half a label width so their edges meet. Each placed label then
        // adds its own width to the offset. This line needs at least one entry in PageLabels.
        float xOffset = PageNavigationDown.width * 0.5f + PageLabels[0].width * 0.5f;
        for (int i = 0; i < mMaxPages; i++)
        {
            // Pages beyond the number of label objects get no label.
            if (i < PageLabels.Length)
            {
                PageLabels[i].enabled = true;
                // Numbers count down from the arrow. With 3 pages, labels 0, 1 and 2 show "3", "2"
                // and "1" from right to left, so they read 1 2 3 left to right.
                PageLabels[i].text = (mMaxPages - i).ToString();
                PageLabels[i].transform.localPosition = PageNavigationDown.transform.localPosition - Vector3.right * xOffset;
                xOffset += PageLabels[i].width;
                newLabelPosition = PageLabels[i].transform.localPosition;
            }
        }
        // The underline goes under the label for the current page, found by reversing the index:
        // with 3 pages, page 0 maps to label 2. It is skipped when that label index is past the
        // label array or below zero.
        if (mMaxPages - mCurrentPage - 1 >= 0 && mMaxPages - mCurrentPage - 1 < PageLabels.Length)
            PageLabelsLine.localPosition = PageLabels[mMaxPages - mCurrentPage - 1].transform.localPosition - Vector3.up * PageLabels[mCurrentPage].height * 0.3f;

        // The up arrow takes the down arrow's height and sits left of the last placed label, with
        // the same half-width gap used for the first label.
        PageNavigationUp.height = PageNavigationDown.height;
        PageNavigationUp.transform.localPosition = newLabelPosition - Vector3.right * (PageNavigationDown.width * 0.5f + PageLabels[0].width * 0.5f);

        //setup the keyboard navigations
        int midIndex = GalleryImages.Length / 2;
        // The slots are treated as two rows split at midIndex. With ten slots, the top row is 0 to
        // 4 and the bottom row is 5 to 9. Each top slot's onDown is redirected only when the slot
        // directly below it is hidden or has a disabled button. Otherwise onDown is cleared to
        // null.
        for (int i = 0; i < midIndex; i++)
        {
            if (i + midIndex < GalleryImages.Length
                && (!GalleryImages[i + midIndex].gameObject.activeInHierarchy || !GalleryImagesButtons[i + midIndex].isEnabled))
            {
                // Looks for the nearest usable slot in the bottom row. For example, if slot 7 is
                // unusable, slots 7, 6, 8, 5 and 9 are tried in that order. If none is usable, the
                // fallback is the page-up button, then the page-down button, then nothing.
                var newActive = GetClosestEnabledImageInRow(i + midIndex);
                if (newActive != null)
                    GalleryImagesKeyNavs[i].onDown = newActive;
                else if (PageNavigationUpButton.isEnabled)
                    GalleryImagesKeyNavs[i].onDown = PageNavigationUpButton.gameObject;
                else if (PageNavigationDownButton.isEnabled)
                    GalleryImagesKeyNavs[i].onDown = PageNavigationDownButton.gameObject;
                else
                    GalleryImagesKeyNavs[i].onDown = null;
            }
            else
                GalleryImagesKeyNavs[i].onDown = null;
        }

        // Bottom-row slots get the mirror rule for onUp. If the slot directly above is unusable,
        // the nearest usable top-row slot is chosen. If there is none, the target depends on the
        // column: column 0 goes to QuitButton, columns 1 to 3 go to the Endings, Polaroids and
        // Fanart tab buttons, and any later column goes to the Monstersonas tab button.
        for (int i = midIndex; i < GalleryImages.Length; i++)
        {
            if (i - midIndex >= 0
                && (!GalleryImages[i - midIndex].gameObject.activeInHierarchy || !GalleryImagesButtons[i - midIndex].isEnabled))
            {
                var newActive = GetClosestEnabledImageInRow(i - midIndex);
                if (newActive != null)
                    GalleryImagesKeyNavs[i].onUp = newActive;
                else if (i - midIndex == 0)
                    GalleryImagesKeyNavs[i].onUp = QuitButton;
                else if (i - midIndex == 1)
                    GalleryImagesKeyNavs[i].onUp = TabEndingsButton.gameObject;
                else if (i - midIndex == 2)
                    GalleryImagesKeyNavs[i].onUp = TabPolaroidsButton.gameObject;
                else if (i - midIndex == 3)
                    GalleryImagesKeyNavs[i].onUp = TabFanartButton.gameObject;
                else
                    GalleryImagesKeyNavs[i].onUp = TabMonstersonasButton.gameObject;
            }
            else
                GalleryImagesKeyNavs[i].onUp = null;

            // onDown from the bottom row always leads to the page arrows. Every slot except the
            // last prefers the up arrow and falls back to the down arrow. The last slot targets
            // only the down arrow.
            if (i < GalleryImages.Length - 1)
            {
                if (PageNavigationUpButton.isEnabled)
                    GalleryImagesKeyNavs[i].onDown = PageNavigationUpButton.gameObject;
                else if (PageNavigationDownButton.isEnabled)
                    GalleryImagesKeyNavs[i].onDown = PageNavigationDownButton.gameObject;
                else
                    GalleryImagesKeyNavs[i].onDown = null;
            }
            else
            {
                if (PageNavigationDownButton.isEnabled)
                    GalleryImagesKeyNavs[i].onDown = PageNavigationDownButton.gameObject;
                else
                    GalleryImagesKeyNavs[i].onDown = null;
            }
        }
    }


    /// <summary>
    /// Given a reference array index (0-9), grabs the image at that index, or if that isn't available the next closest one in the same row,
    /// until it finds an available index/button. Returns the GameObject of the found image, or null if there is none.
    /// </summary>
    private GameObject GetClosestEnabledImageInRow(int aRefIndex)
    {
        // The row search is written out for exactly ten slots in two rows of five. It starts at
        // the given index and widens outward, trying the nearer neighbours first. For example,
        // case 2 tries 2, 1, 3, 0 and 4. Indexes outside 0 to 9 fall through to null, as does a
        // row with no usable slot.
        switch (aRefIndex)
        {
            case 0:
                if (CheckEnabledImageIndex(0))
                    return GalleryImages[0].gameObject;
                if (CheckEnabledImageIndex(1))
                    return GalleryImages[1].gameObject;
                if (CheckEnabledImageIndex(2))
                    return GalleryImages[2].gameObject;
                if (CheckEnabledImageIndex(3))
                    return GalleryImages[3].gameObject;
                if (CheckEnabledImageIndex(4))
                    return GalleryImages[4].gameObject;
                break;
            case 1:
                if (CheckEnabledImageIndex(1))
                    return GalleryImages[1].gameObject;
                if (CheckEnabledImageIndex(0))
                    return GalleryImages[0].gameObject;
                if (CheckEnabledImageIndex(2))
                    return GalleryImages[2].gameObject;
                if (CheckEnabledImageIndex(3))
                    return GalleryImages[3].gameObject;
                if (CheckEnabledImageIndex(4))
                    return GalleryImages[4].gameObject;
                break;
            case 2:
                if (CheckEnabledImageIndex(2))
                    return GalleryImages[2].gameObject;
                if (CheckEnabledImageIndex(1))
                    return GalleryImages[1].gameObject;
                if (CheckEnabledImageIndex(3))
                    return GalleryImages[3].gameObject;
                if (CheckEnabledImageIndex(0))
                    return GalleryImages[0].gameObject;
                if (CheckEnabledImageIndex(4))
                    return GalleryImages[4].gameObject;
                break;
            case 3:
                if (CheckEnabledImageIndex(3))
                    return GalleryImages[3].gameObject;
                if (CheckEnabledImageIndex(2))
                    return GalleryImages[2].gameObject;
                if (CheckEnabledImageIndex(4))
                    return GalleryImages[4].gameObject;
                if (CheckEnabledImageIndex(1))
                    return GalleryImages[1].gameObject;
                if (CheckEnabledImageIndex(0))
                    return GalleryImages[0].gameObject;
                break;
            case 4:
                if (CheckEnabledImageIndex(4))
                    return GalleryImages[4].gameObject;
                if (CheckEnabledImageIndex(3))
                    return GalleryImages[3].gameObject;
                if (CheckEnabledImageIndex(2))
                    return GalleryImages[2].gameObject;
                if (CheckEnabledImageIndex(1))
                    return GalleryImages[1].gameObject;
                if (CheckEnabledImageIndex(0))
                    return GalleryImages[0].gameObject;
                break;
            case 5:
                if (CheckEnabledImageIndex(5))
                    return GalleryImages[5].gameObject;
                if (CheckEnabledImageIndex(6))
                    return GalleryImages[6].gameObject;
                if (CheckEnabledImageIndex(7))
                    return GalleryImages[7].gameObject;
                if (CheckEnabledImageIndex(8))
                    return GalleryImages[8].gameObject;
                if (CheckEnabledImageIndex(9))
                    return GalleryImages[9].gameObject;
                break;
            case 6:
                if (CheckEnabledImageIndex(6))
                    return GalleryImages[6].gameObject;
                if (CheckEnabledImageIndex(5))
                    return GalleryImages[5].gameObject;
                if (CheckEnabledImageIndex(7))
                    return GalleryImages[7].gameObject;
                if (CheckEnabledImageIndex(8))
                    return GalleryImages[8].gameObject;
                if (CheckEnabledImageIndex(9))
                    return GalleryImages[9].gameObject;
                break;
            case 7:
                if (CheckEnabledImageIndex(7))
                    return GalleryImages[7].gameObject;
                if (CheckEnabledImageIndex(6))
                    return GalleryImages[6].gameObject;
                if (CheckEnabledImageIndex(8))
                    return GalleryImages[8].gameObject;
                if (CheckEnabledImageIndex(5))
                    return GalleryImages[5].gameObject;
                if (CheckEnabledImageIndex(9))
                    return GalleryImages[9].gameObject;
                break;
            case 8:
                if (CheckEnabledImageIndex(8))
                    return GalleryImages[8].gameObject;
                if (CheckEnabledImageIndex(7))
                    return GalleryImages[7].gameObject;
                if (CheckEnabledImageIndex(9))
                    return GalleryImages[9].gameObject;
                if (CheckEnabledImageIndex(6))
                    return GalleryImages[6].gameObject;
                if (CheckEnabledImageIndex(5))
                    return GalleryImages[5].gameObject;
                break;
            case 9:
                if (CheckEnabledImageIndex(9))
                    return GalleryImages[9].gameObject;
                if (CheckEnabledImageIndex(8))
                    return GalleryImages[8].gameObject;
                if (CheckEnabledImageIndex(7))
                    return GalleryImages[7].gameObject;
                if (CheckEnabledImageIndex(6))
                    return GalleryImages[6].gameObject;
                if (CheckEnabledImageIndex(5))
                    return GalleryImages[5].gameObject;
                break;
        }
        return null;
    }

    /// <summary>
    /// Checks whether an image at the given index exists(is within array bounds) and is not disabled.
    /// </summary>
    private bool CheckEnabledImageIndex(int aIndex)
    {
        // The bounds test comes first, so with fewer than ten slots the missing indexes read as
        // unusable instead of throwing. Callers pass non-negative indexes. GalleryImagesButtons is
        // assumed to be at least as long as GalleryImages.
        if (aIndex < GalleryImages.Length && GalleryImages[aIndex].gameObject.activeInHierarchy && GalleryImagesButtons[aIndex].isEnabled)
            return true;
        return false;
    }

    /// <summary>
    /// Fills each slot for the current page from one tab's parallel lists and sets mMaxPages from
    /// the length of the path list. Locked and empty entries still go through
    /// GalleryImage.SetSprite, with null sprites, so slots reused across pages drop stale art.
    /// </summary>
    private void SetImagesForTab(ref List<bool> aAvailable, ref List<string> aImages, ref List<GalleryImage.EVariationType> aVariations, ref List<string> aIds)
    {
        for (int i = 0; i < GalleryImages.Length; i++)
        {
            // Maps the slot to its image in the tab's lists. With ten slots, slot 3 on page 1
            // shows image 13.
            int imageIndex = mCurrentPage * GalleryImages.Length + i;

            // Slots past the end of the list go to the else branch, which hides them and clears
            // their sprites.
            if (imageIndex < aAvailable.Count)
            {
                Sprite sprite = null;
                Sprite variationSprite = null;
                Sprite variationSprite2 = null;

                if (aAvailable[imageIndex])
                {
                    // One path entry can hold up to three resource paths joined by '+': the base
                    // sprite, a first variation and a second variation. For example, "a+b" loads a
                    // as the sprite and b as variationSprite. Any paths after the third are
                    // ignored. A path with no matching Sprite resource yields null.
                    if (aImages[imageIndex].Contains("+"))
                    {
                        char[] tempChars = new char[] { '+' };
                        var spritePaths = aImages[imageIndex].Split(tempChars);
                        sprite = Resources.Load(spritePaths[0], typeof(Sprite)) as Sprite;
                        if (spritePaths.Length > 1)
                            variationSprite = Resources.Load(spritePaths[1], typeof(Sprite)) as Sprite;
                        if (spritePaths.Length > 2)
                            variationSprite2 = Resources.Load(spritePaths[2], typeof(Sprite)) as Sprite;
                    }
                    else
                        sprite = Resources.Load(aImages[imageIndex], typeof(Sprite)) as Sprite;
                    // An unlocked image hides the lock overlay. It shows the "new" marker unless
                    // its id is empty or already listed in the player's seen-images progress.
                    GalleryImagesLockedSprite[i].enabled = false;
                    GalleryImagesNewSprite[i].enabled = true;
                    if (aIds[imageIndex] == string.Empty || (GeneralManager.Instance.Progress_GalleryImagesSeen != null && GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(aIds[imageIndex])))
                        GalleryImagesNewSprite[i].enabled = false;

                    // An NPC variation type replaces any first variation taken from the '+' path
                    // with the first entry of that NPC's variation list. The second variation is
                    // kept. Variation types not listed here leave the '+' result unchanged.
                    if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcDamien)
                        variationSprite = Resources.Load(mDamienVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcLiam)
                        variationSprite = Resources.Load(mLiamVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcMiranda)
                        variationSprite = Resources.Load(mMirandaVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcPolly)
                        variationSprite = Resources.Load(mPollyVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcScott)
                        variationSprite = Resources.Load(mScottVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcVera)
                        variationSprite = Resources.Load(mVeraVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcCoach)
                        variationSprite = Resources.Load(mCoachVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcCoven)
                        variationSprite = Resources.Load(mCovenVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcHunter)
                        variationSprite = Resources.Load(mHunterVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcPrince)
                        variationSprite = Resources.Load(mPrinceVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcWolfpack)
                        variationSprite = Resources.Load(mWolfpackVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcFirstCalculester)
                        variationSprite = Resources.Load(mFirstCalculesterVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcBlobert)
                        variationSprite = Resources.Load(mBlobertVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcShopkeeper)
                        variationSprite = Resources.Load(mShopkeeperVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcPheel)
                        variationSprite = Resources.Load(mPheelVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcCalculester)
                        variationSprite = Resources.Load(mCalculesterVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcZoe)
                        variationSprite = Resources.Load(mZoeVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcDahlia)
                        variationSprite = Resources.Load(mDahliaVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcLeonard)
                        variationSprite = Resources.Load(mLeonardVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcCouple)
                        variationSprite = Resources.Load(mCoupleVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcDmitri)
                        variationSprite = Resources.Load(mDmitriVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcCult)
                        variationSprite = Resources.Load(mCultVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcBellanda)
                        variationSprite = Resources.Load(mBellandaVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcFellowStudent)
                        variationSprite = Resources.Load(mFellowStudentVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcNorah)
                        variationSprite = Resources.Load(mNorahVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcEvilFaith)
                        variationSprite = Resources.Load(mEvilFaithVariations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcOldHope1)
                        variationSprite = Resources.Load(mOldHope1Variations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcOldHope2)
                        variationSprite = Resources.Load(mOldHope2Variations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcOldHope3)
                        variationSprite = Resources.Load(mOldHope3Variations[0], typeof(Sprite)) as Sprite;
                    else if (aVariations[imageIndex] == GalleryImage.EVariationType.NpcNarratorBody)
                        variationSprite = Resources.Load(mNarratorBodyVariations[0], typeof(Sprite)) as Sprite;
                }
                else
                {
                    // A locked image shows the lock overlay and never the "new" marker. Its
                    // sprites stay null, so its button remains disabled from the reset in
                    // SetCurrentImages.
                    GalleryImagesLockedSprite[i].enabled = true;
                    GalleryImagesNewSprite[i].enabled = false;
                }

                // The variation type is passed even for locked slots, whose sprites are all null.
                GalleryImages[i].SetSprite(sprite, variationSprite, variationSprite2, aVariations[imageIndex]);
                // A button is enabled only when the base sprite actually loaded. A missing
                // resource leaves the slot visible but unclickable, and keyboard navigation then
                // skips it as unusable.
                if (sprite != null)
                    GalleryImagesButtons[i].isEnabled = true;
            }
            else
            {
                GalleryImages[i].gameObject.SetActive(false);
                GalleryImages[i].SetSprite(null, null, null, GalleryImage.EVariationType.None);
            }
        }

        // The page count is the image count divided by ten, rounded up. 10 images give 1 page, 11
        // give 2, and an empty list gives 0.
        if (aImages.Count > 0)
            mMaxPages = ((aImages.Count - 1) / 10) + 1;
        else
            mMaxPages = 0;
    }
    #endregion

    #region PAGE_TRANSITION
    /// <summary>
    /// Increments page index.
    /// </summary>
    public void AdvancePage()
    {
        // The flag is raised before the bounds check and lowered again on the early return, so it
        // stays set only when a transition actually starts.
        mChangingPageFlag = true;
        // This stops on the last page. With 3 pages, pages 0 and 1 advance and page 2 returns.
        // With 0 pages the limit is -2, so no page advances.
        if (mCurrentPage > mMaxPages - 2)
        {
            mChangingPageFlag = false;
            return;
        }

        // Clicks on both page arrows and on every tab button are blocked before the transition
        // coroutine starts.
        PageNavigationUpCollider.enabled = false;
        PageNavigationDownCollider.enabled = false;
        TabEndingsButton.isEnabled = false;
        TabPolaroidsButton.isEnabled = false;
        TabMoreArtButton.isEnabled = false;
        TabFanartButton.isEnabled = false;
        TabMonstersonasButton.isEnabled = false;

        // The page is incremented before the coroutine starts, so the coroutine runs with the new
        // mCurrentPage already set.
        mCurrentPage++;

        StartCoroutine(CoNavigatePageTransition(true));
    }
    #endregion
}
