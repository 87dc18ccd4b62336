/*
 * Holds the state of a gallery screen as the fields of a MonoBehaviour partial class. These
 * include Inspector-assigned panels, sprites, labels and buttons for a focus view, a fullscreen
 * view, five tabs and page navigation, along with private arrays, per-tab lists, counters and
 * animation state. Only fields are declared here, so the flow of data and the order of calls come
 * from whatever code reads and writes them.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GalleryManager : MonoBehaviour
{
    /// <summary>
    /// This is public and static, so any script can read or replace it. Nothing here assigns it, so
    /// it stays null until something sets it.
    /// </summary>
    public static GalleryManager Instance;

    /// <summary>
    /// The focus view has three image sprites plus one variation sprite, and the fullscreen view
    /// below has the same four slots.
    /// </summary>
    public GameObject FocusImagePanel;
    public UI2DSprite FocusImageSprite;
    public UI2DSprite FocusImageSprite2;
    public UI2DSprite FocusImageSprite3;
    public UI2DSprite FocusImageSpriteVariation;

    public GameObject FullscreenImagePanel;
    public UI2DSprite FullscreenSprite;
    public UI2DSprite FullscreenSprite2;
    public UI2DSprite FullscreenSprite3;
    public UI2DSprite FullscreenSpriteVariation;

    /// <summary>
    /// Each of the five tabs has the same set of fields: a background sprite, a label, a button and
    /// a "new" marker sprite. The buttons are private and not serialized, so the Inspector cannot
    /// fill them and code must look them up.
    /// </summary>
    public UI2DSprite TabEndingsSprite;
    public UILabel TabEndingsLabel;
    private UIButton TabEndingsButton;
    public UI2DSprite TabEndingsNewSprite;
    public UI2DSprite TabPolaroidsSprite;
    public UILabel TabPolaroidsLabel;
    private UIButton TabPolaroidsButton;
    public UI2DSprite TabPolaroidsNewSprite;
    public UI2DSprite TabMoreArtSprite;
    public UILabel TabMoreArtLabel;
    private UIButton TabMoreArtButton;
    public UI2DSprite TabMoreArtNewSprite;
    public UI2DSprite TabFanartSprite;
    public UILabel TabFanartLabel;
    private UIButton TabFanartButton;
    public UI2DSprite TabFanartNewSprite;
    public UI2DSprite TabMonstersonasSprite;
    public UILabel TabMonstersonasLabel;
    private UIButton TabMonstersonasButton;
    public UI2DSprite TabMonstersonasNewSprite;

    public GameObject QuitButton;
    public UIWidget GalleryImagesContainer;
    public Transform GalleryImagesParent;
    public Transform GalleryImagesTransitionsParent;
    public Transform GalleryImagesReferencesParent;
    /// <summary>
    /// These arrays have no initializer, so they stay null until allocated; each one holds a
    /// different component kind for the gallery image slots.
    /// </summary>
    GalleryImage[] GalleryImages;
    AdjustToWidget[] GalleryImagesAdjusts;
    TweenPosition[] GalleryImagesTweenP;
    UIButton[] GalleryImagesButtons;
    UI2DSprite[] GalleryImagesLockedSprite;
    UIKeyNavigation[] GalleryImagesKeyNavs;
    UI2DSprite[] GalleryImagesNewSprite;

    /// <summary>
    /// This is a second set of arrays for transition images, with the same null-until-allocated
    /// rule.
    /// </summary>
    GalleryImage[] GalleryTransitionImages;
    TweenPosition[] GalleryTransitionImagesTweenP;
    UI2DSprite[] GalleryTransitionImagesLockedSprite;
    UI2DSprite[] GalleryTransitionImagesNewSprite;

    UIWidget[] GalleryImagesReferences;

    public GameObject MainPanelButtonsParent;
    public Transform PageLabelsParent;
    UILabel[] PageLabels;
    public Transform PageLabelsLine;
    public UI2DSprite PageNavigationUp;
    public UI2DSprite PageNavigationDown;
    private UIButton PageNavigationUpButton;
    private UIButton PageNavigationDownButton;
    /// <summary>
    /// The page navigation colliders are private and unserialized, like the buttons above.
    /// </summary>
    Collider PageNavigationUpCollider;
    Collider PageNavigationDownCollider;

    public UIButton FocusVariationButton;
    public UIButton FocusFullscreenButton;
    public UIButton FocusCloseButton;
    public UIButton FocusNavigationRightButton;
    public UIButton FocusNavigationLeftButton;
    Collider FocusNavigationRightCollider;
    Collider FocusNavigationLeftCollider;
    public GameObject FocusTextBox;
    public UILabel FocusTextLabel;

    /// <summary>
    /// These fields store the sprite and text colour for a tab in its on and off states.
    /// </summary>
    public Sprite SpriteTabOn;
    public Sprite SpriteTabOff;
    public Color ColorTabTextOn;
    public Color ColorTabTextOff;


    /// <summary>
    /// The screen starts on the Endings tab at page 1 of 4, and the page counter starts at 1, not
    /// 0.
    /// </summary>
    EGalleryTab mCurrentTab = EGalleryTab.Endings;
    int mCurrentPage = 1;
    int mMaxPages = 4;
    /// <summary>
    /// This has no initializer, so it starts at the enum's zero value.
    /// </summary>
    GalleryImage.EVariationType mCurrentFocusVariationType;
    int mCurrentFocusVariationNumber = 0;
    int mCurrentFocusGalleryImageIndex = 0;

    /// <summary>
    /// Each tab has its own name, availability, variation and ID lists. All of them are created
    /// with the object, so they start empty rather than null.
    /// </summary>
    List<string> mImages_Endings = new List<string>();
    List<string> mImages_Polaroids = new List<string>();
    List<string> mImages_MoreArt = new List<string>();
    List<string> mImages_Fanart = new List<string>();
    List<string> mImages_Monstersonas = new List<string>();
    List<bool> mAvailableImages_Endings = new List<bool>();
    List<bool> mAvailableImages_Polaroids = new List<bool>();
    List<bool> mAvailableImages_MoreArt = new List<bool>();
    List<bool> mAvailableImages_Fanart = new List<bool>();
    List<bool> mAvailableImages_Monstersonas = new List<bool>();
    List<GalleryImage.EVariationType> mVariationImages_Endings = new List<GalleryImage.EVariationType>();
    List<GalleryImage.EVariationType> mVariationImages_Polaroids = new List<GalleryImage.EVariationType>();
    List<GalleryImage.EVariationType> mVariationImages_MoreArt = new List<GalleryImage.EVariationType>();
    List<GalleryImage.EVariationType> mVariationImages_Fanart = new List<GalleryImage.EVariationType>();
    List<GalleryImage.EVariationType> mVariationImages_Monstersonas = new List<GalleryImage.EVariationType>();

    List<string> mImagesIds_Endings = new List<string>();
    List<string> mImagesIds_Polaroids = new List<string>();
    List<string> mImagesIds_MoreArt = new List<string>();
    List<string> mImagesIds_Fanart = new List<string>();
    List<string> mImagesIds_Monstersonas = new List<string>();
    /// <summary>
    /// Extra text fields exist only for some tabs: text for MoreArt and Monstersonas, and an author
    /// and nick for Fanart.
    /// </summary>
    List<string> mImagesText_MoreArt = new List<string>();
    List<string> mImagesAuthor_Fanart = new List<string>();
    List<string> mImagesNick_Fanart = new List<string>();
    List<string> mImagesText_Monstersonas = new List<string>();

    /// <summary>
    /// This flag starts false; it marks that a page change is underway.
    /// </summary>
    bool mChangingPageFlag = false;
    int mNavigatingFocusGalleryImageIndex = 0;

    /// <summary>
    /// This list of strings starts empty and is separate from the per-tab lists.
    /// </summary>
    List<string> mGhostSuccessNpcs = new List<string>();



    //animations
    int mAnim_Index = 0;
    /// <summary>
    /// The index, timer and sprite list are one shared set for animation playback.
    /// </summary>
    float mAnim_Timer = 0;
    List<Sprite> mAnim_SpriteList = new List<Sprite>();

    //hope group
    Sprite mHopeGroupAnimStartingSprite;
    /// <summary>
    /// The hope group animation keeps separate playing flags for the focus and fullscreen views,
    /// and both start false.
    /// </summary>
    bool mFocusAnim_HopeGroupPlaying = false;
    bool mFullscreenAnim_HopeGroupPlaying = false;

    //hope deaths
    Sprite mHopeDeathsAnimStartingSprite;
    /// <summary>
    /// The hope deaths animation uses the same split of focus and fullscreen flags as the hope
    /// group.
    /// </summary>
    bool mFocusAnim_HopeDeathsPlaying = false;
    bool mFullscreenAnim_HopeDeathsPlaying = false;
}
