/*
 * Sets up the gallery screen in two steps: InitVars caches component references from the scene
 * hierarchy into arrays, and InitData builds starting state and layout from those arrays. The
 * thumbnail, transition-image, slot and page-label arrays are filled from the children of parent
 * transforms in child order, so index i in every per-thumbnail array refers to the same child
 * object. InitData relies on the arrays that InitVars fills, so InitVars is expected to run first.
 * Awake publishes the component through the static Instance field.
 */
using UnityEngine;


public partial class GalleryManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites Instance, so if more than one GalleryManager exists, Instance points
    /// to the last one to wake.
    /// </summary>
    private void Awake()
    {
        Instance = this;       
    }

    public void InitVars()
    {
        TabEndingsButton = TabEndingsSprite.GetComponent<UIButton>();
        TabPolaroidsButton = TabPolaroidsSprite.GetComponent<UIButton>();
        TabMoreArtButton = TabMoreArtSprite.GetComponent<UIButton>();
        TabFanartButton = TabFanartSprite.GetComponent<UIButton>();
        TabMonstersonasButton = TabMonstersonasSprite.GetComponent<UIButton>();

        // Every per-thumbnail array below is sized from GalleryImages.Length, which keeps them
        // parallel. A child without the requested component leaves null in its slot instead of
        // shifting later entries.
        GalleryImages = new GalleryImage[GalleryImagesParent.childCount];
        for (int i = 0; i < GalleryImagesParent.childCount; i++)
            GalleryImages[i] = GalleryImagesParent.GetChild(i).GetComponent<GalleryImage>();

        GalleryImagesAdjusts = new AdjustToWidget[GalleryImages.Length];
        for (int i = 0; i < GalleryImages.Length; i++)
            GalleryImagesAdjusts[i] = GalleryImages[i].GetComponent<AdjustToWidget>();

        GalleryImagesTweenP = new TweenPosition[GalleryImages.Length];
        for (int i = 0; i < GalleryImages.Length; i++)
            GalleryImagesTweenP[i] = GalleryImages[i].GetComponent<TweenPosition>();

        GalleryImagesButtons = new UIButton[GalleryImages.Length];
        for (int i = 0; i < GalleryImages.Length; i++)
            GalleryImagesButtons[i] = GalleryImages[i].GetComponent<UIButton>();

        GalleryImagesLockedSprite = new UI2DSprite[GalleryImages.Length];
        for (int i = 0; i < GalleryImages.Length; i++)
            GalleryImagesLockedSprite[i] = (GalleryImages[i].transform.Find("LockIcon")).GetComponent<UI2DSprite>();

        GalleryImagesKeyNavs = new UIKeyNavigation[GalleryImages.Length];
        for (int i = 0; i < GalleryImages.Length; i++)
            GalleryImagesKeyNavs[i] = GalleryImages[i].GetComponent<UIKeyNavigation>();

        GalleryImagesNewSprite = new UI2DSprite[GalleryImages.Length];
        for (int i = 0; i < GalleryImages.Length; i++)
            GalleryImagesNewSprite[i] = GalleryImages[i].transform.Find("IconNew").GetComponent<UI2DSprite>();

        //-------------------------------------

        GalleryTransitionImages = new GalleryImage[GalleryImagesTransitionsParent.childCount];
        for (int i = 0; i < GalleryImagesTransitionsParent.childCount; i++)
            GalleryTransitionImages[i] = GalleryImagesTransitionsParent.GetChild(i).GetComponent<GalleryImage>();

        GalleryTransitionImagesTweenP = new TweenPosition[GalleryTransitionImages.Length];
        for (int i = 0; i < GalleryTransitionImages.Length; i++)
            GalleryTransitionImagesTweenP[i] = GalleryTransitionImages[i].GetComponent<TweenPosition>();

        GalleryTransitionImagesLockedSprite = new UI2DSprite[GalleryTransitionImages.Length];
        for (int i = 0; i < GalleryTransitionImages.Length; i++)
            GalleryTransitionImagesLockedSprite[i] = (GalleryTransitionImages[i].transform.Find("LockIcon")).GetComponent<UI2DSprite>();

        GalleryTransitionImagesNewSprite = new UI2DSprite[GalleryTransitionImages.Length];
        for (int i = 0; i < GalleryTransitionImages.Length; i++)
            GalleryTransitionImagesNewSprite[i] = GalleryTransitionImages[i].transform.Find("IconNew").GetComponent<UI2DSprite>();

        //-------------------------------------

        GalleryImagesReferences = new UIWidget[GalleryImagesReferencesParent.childCount];
        for (int i = 0; i < GalleryImagesReferencesParent.childCount; i++)
            GalleryImagesReferences[i] = GalleryImagesReferencesParent.GetChild(i).GetComponent<UIWidget>();

        //-------------------------------------

        PageLabels = new UILabel[PageLabelsParent.childCount];
        for (int i = 0; i < PageLabelsParent.childCount; i++)
            PageLabels[i] = PageLabelsParent.GetChild(i).GetComponent<UILabel>();

        PageNavigationUpButton = PageNavigationUp.GetComponent<UIButton>();
        PageNavigationDownButton = PageNavigationDown.GetComponent<UIButton>();

        PageNavigationUpCollider = PageNavigationUp.GetComponent<Collider>();
        PageNavigationDownCollider = PageNavigationDown.GetComponent<Collider>();

        FocusNavigationRightCollider = FocusNavigationRightButton.GetComponent<Collider>();
        FocusNavigationLeftCollider = FocusNavigationLeftButton.GetComponent<Collider>();

        // Resources.Load returns null if no sprite exists at the given path.
        mHopeGroupAnimStartingSprite    = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeGroup/HopeGroup1");
        mHopeDeathsAnimStartingSprite   = Resources.Load<Sprite>("Illustrations/Locations/Anim_HopeDeaths/HopeDeaths1");
    }

    public void InitData()
    {
        ParseGalleryImages();

        // mCurrentTab is set before each CheckTabNewImages call so that every tab is checked in
        // turn. The field is left on Monstersonas until SetTabEndings runs below.
        mCurrentTab = EGalleryTab.Endings;
        CheckTabNewImages();

        mCurrentTab = EGalleryTab.Polaroids;
        CheckTabNewImages();

        mCurrentTab = EGalleryTab.MoreArt;
        CheckTabNewImages();

        mCurrentTab = EGalleryTab.Fanart;
        CheckTabNewImages();

        mCurrentTab = EGalleryTab.Monstersonas;
        CheckTabNewImages();

        mCurrentPage = 0;

        FullscreenImagePanel.SetActive(false);
        FocusImagePanel.SetActive(false);
        MainPanelButtonsParent.SetActive(true);

        SetTabEndings();
      

        // The binding loop indexes GalleryImagesAdjusts by slot index, so having fewer thumbnails
        // than slots would run past the end of the array. For example, 8 thumbnails and 10 slots
        // logs the error and returns, which skips the binding and leaves the transition images
        // active. With 12 thumbnails and 10 slots, the first 10 thumbnails get slots and the last
        // 2 keep no reference.
        if (GalleryImagesAdjusts.Length < GalleryImagesReferences.Length)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR, gallery images not set", true, false);
            return;
        }


        // Each thumbnail that has a slot snaps to the slot with the same child index.
        for (int i = 0; i < GalleryImagesReferences.Length; i++)
            GalleryImagesAdjusts[i].SetReferenceWidget(GalleryImagesReferences[i], false, false);

        // Transition images start hidden, but this line is reached only when the slot check above
        // passes.
        for (int i = 0; i < GalleryTransitionImages.Length; i++)
            GalleryTransitionImages[i].gameObject.SetActive(false);
    }
}
