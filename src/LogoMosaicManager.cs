/*
 * Drives a menu scene: a background of sprite tiles laid out on a staggered grid, plus a main menu
 * and a settings panel that slide in and out with position tweens. Awake builds the grid, picks
 * the sprite set and seeds the tiles. Update then slides alternate diagonals of tiles in opposite
 * directions. Each time the slide covers one diagonal step, the tiles are snapped back and their
 * sprites are shifted one cell along each diagonal, so the motion looks endless. Menu transitions
 * turn colliders off, unbind each AdjustToWidget from its reference widget, tween it, then rebind
 * it and re-enable colliders once the tweens have run. Settings are shown from PlayerPrefs, and
 * most changes go through GeneralManager.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;

/// <summary>
/// Unity calls Awake, Start, Update and OnDestroy on this component. Everything else runs from
/// those or from its public methods, which other code reaches through the static Instance.
/// </summary>
public class LogoMosaicManager : MonoBehaviour
{



    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed. If several instances wake, the last one to wake is kept.
    /// </summary>
    public static LogoMosaicManager Instance;

    public Camera CameraToUse;
    /// <summary>
    /// World-space width (x) and height (y) of one tile. CalculateCellsPositions rejects a size
    /// below 0.001 on either axis and then builds no grid at all.
    /// </summary>
    public Vector2 CellSize = Vector2.one;
    /// <summary>
    /// Slide speed in world units per second, applied along the normalized diagonal vector each
    /// frame.
    /// </summary>
    public float CellsSpeed = 0.1f;
    /// <summary>
    /// Range in seconds (x = minimum, y = maximum) for the random wait before a direction flip is
    /// requested. With y at or below zero, Update never counts down, so the tiles keep their first
    /// direction.
    /// </summary>
    public Vector2 TimeToChangeDirection_Random = Vector2.one;
	
    /// <summary>
    /// Tiles already placed in the scene. Awake reuses them, in order, for the first cells and
    /// instantiates the MosaicIcon prefab for any cells beyond their count.
    /// </summary>
    public UI2DSprite[] MosaicIcons;
    /// <summary>
    /// Common and rare sprite sets for the base game. Awake copies these array references into
    /// SpritesPossibleToUse and SpritesRareToUse unless the DLC sets are chosen.
    /// </summary>
    public Sprite[] SpritesPossible;
    public Sprite[] SpritesRare;

    /// <summary>
    /// Alternative sprite sets, used when CheckDlcWrapper reports the ST content as installed.
    /// </summary>
    public Sprite[] SpritesPossible_DlcST;
    public Sprite[] SpritesRare_DlcST;

    public GameObject MainMenuContainer;
    public GameObject SettingsContainer;

    /// <summary>
    /// LogoSprite and each later AdjustToWidget field is paired with a UIWidget reference of the
    /// same stem. The code unbinds a pair with SetReferenceWidget(null) before a tween moves the
    /// widget, and binds it to its reference again after the tweens have run.
    /// </summary>
    public AdjustToWidget LogoSprite;
    public UIWidget LogoReference;
    public Sprite LogoSpritePicture_DlcST;

    public UIWidget MenuButtonsWidget;

    /// <summary>
    /// Collider switches for the two panels. Every transition disables them first and enables them
    /// again only in the callbacks after the tweens, so no click reaches a widget while it is
    /// moving.
    /// </summary>
    public EnableDisableCollidersHelper MainMenuColliderHelper;
    public EnableDisableCollidersHelper SettingsColliderHelper;

    /// <summary>
    /// Found by name in Awake. Its width and height are the distances each widget is pushed off
    /// screen during transitions.
    /// </summary>
    UIWidget FaderWidget;


    public AdjustToWidget PlayButton;
    public UIWidget PlayButtonReference;
    public AdjustToWidget OnlineButton;
    public UIWidget OnlineButtonReference;
    public AdjustToWidget GalleryButton;
    public UIWidget GalleryButtonReference;
    public AdjustToWidget SettingsButton;
    public UIWidget SettingsButtonReference;
    public AdjustToWidget QuitButton;
    public UIWidget QuitButtonReference;

    public AdjustToWidget ModtoolButton;
    public UIWidget ModtoolButtonReference;

    public AdjustToWidget MusicLabel;
    public UIWidget MusicLabelReference;
    public AdjustToWidget MusicUpButton;
    public UIWidget MusicUpButtonReference;
    public AdjustToWidget MusicBar;
    public UIWidget MusicBarReference;
    public AdjustToWidget MusicDownButton;
    public UIWidget MusicDownButtonReference;

    public AdjustToWidget SfxLabel;
    public UIWidget SfxLabelReference;
    public AdjustToWidget SfxUpButton;
    public UIWidget SfxUpButtonReference;
    public AdjustToWidget SfxBar;
    public UIWidget SfxBarReference;
    public AdjustToWidget SfxDownButton;
    public UIWidget SfxDownButtonReference;

    public AdjustToWidget VoiceLabel;
    public UIWidget VoiceLabelReference;
    public AdjustToWidget EnableVoiceButton;
    public UIWidget EnableVoiceButtonReference;
    public AdjustToWidget VoiceEnabledTag;
    public UIWidget VoiceEnabledTagReference;
    public AdjustToWidget DisableVoiceButton;
    public UIWidget DisableVoiceButtonReference;

    public AdjustToWidget LanguageLabel;
    public UIWidget LanguageLabelReference;
    public AdjustToWidget LanguageLeftButton;
    public UIWidget LanguageLeftButtonReference;
    public AdjustToWidget LanguageSettingTag;
    public UIWidget LanguageSettingTagReference;
    public AdjustToWidget LanguageRightButton;
    public UIWidget LanguageRightButtonReference;

    public AdjustToWidget WindowLabel;
    public UIWidget WindowLabelReference;
    public AdjustToWidget WindowLeftButton;
    public UIWidget WindowLeftButtonReference;
    public AdjustToWidget WindowTagLabel;
    public UIWidget WindowTagLabelReference;
    public AdjustToWidget WindowRightButton;
    public UIWidget WindowRightButtonReference;

    /// <summary>
    /// Parent of the windowed-resolution controls. It is shown only while the stored WindowedMode
    /// value is non-zero.
    /// </summary>
    public GameObject WindowedSettingsParent;
    public AdjustToWidget WindowedLeftButton;
    public UIWidget WindowedLeftButtonReference;
    public AdjustToWidget WindowedTagLabel;
    public UIWidget WindowedTagLabelReference;
    public AdjustToWidget WindowedRightButton;
    public UIWidget WindowedRightButtonReference;

    public AdjustToWidget DisplayLabel;
    public UIWidget DisplayLabelReference;
    public AdjustToWidget DisplayLeftButton;
    public UIWidget DisplayLeftButtonReference;
    public AdjustToWidget DisplayTagLabel;
    public UIWidget DisplayTagLabelReference;
    public AdjustToWidget DisplayRightButton;
    public UIWidget DisplayRightButtonReference;

    public AdjustToWidget BlurLabel;
    public UIWidget BlurLabelReference;
    public AdjustToWidget BlurLeftButton;
    public UIWidget BlurLeftButtonReference;
    public AdjustToWidget BlurTag;
    public UIWidget BlurTagReference;
    public AdjustToWidget BlurRightButton;
    public UIWidget BlurRightButtonReference;

    public AdjustToWidget DeleteProgressButton;
    public UIWidget DeleteProgressButtonReference;
    public AdjustToWidget BackSettingsButton;
    public UIWidget BackSettingsButtonReference;

    /// <summary>
    /// Alpha tween on the backdrop behind the settings panel. It is raised to 0.6549 on entry and
    /// faded back to zero on exit.
    /// </summary>
    public TweenAlpha DarkerTweenA;

    /// <summary>
    /// This and every TweenPosition field below are hidden from the inspector and filled by
    /// SetUiReferences from the matching AdjustToWidget objects. They stay null until that method
    /// has run.
    /// </summary>
    [HideInInspector]
    public TweenPosition LogoTweenP;
    [HideInInspector]
    public TweenPosition PlayButtonTweenP;
    [HideInInspector]
    public TweenPosition OnlineButtonTweenP;
    [HideInInspector]
    public TweenPosition GalleryButtonTweenP;
    [HideInInspector]
    public TweenPosition SettingsButtonTweenP;
    [HideInInspector]
    public TweenPosition QuitButtonTweenP;
    [HideInInspector]
    public TweenPosition ModtoolButtonTweenP;
    [HideInInspector]
    public TweenPosition MusicLabelTweenP;
    [HideInInspector]
    public TweenPosition MusicUpButtonTweenP;
    [HideInInspector]
    public TweenPosition MusicBarTweenP;
    [HideInInspector]
    public TweenPosition MusicDownButtonTweenP;
    [HideInInspector]
    public TweenPosition SfxLabelTweenP;
    [HideInInspector]
    public TweenPosition SfxUpButtonTweenP;
    [HideInInspector]
    public TweenPosition SfxBarTweenP;
    [HideInInspector]
    public TweenPosition SfxDownButtonTweenP;
    [HideInInspector]
    public TweenPosition EnableVoiceButtonTweenP;
    [HideInInspector]
    public TweenPosition VoiceEnabledTagTweenP;
    [HideInInspector]
    public TweenPosition DisableVoiceButtonTweenP;
    [HideInInspector]
    public TweenPosition VoiceLabelTweenP;
    [HideInInspector]
    public TweenPosition LanguageLabelTweenP;
    [HideInInspector]
    public TweenPosition LanguageLeftTweenP;
    [HideInInspector]
    public TweenPosition LanguageTagTweenP;
    [HideInInspector]
    public TweenPosition LanguageRightTweenP;
    [HideInInspector]
    public TweenPosition WindowLabelTweenP;
    [HideInInspector]
    public TweenPosition WindowLeftTweenP;
    [HideInInspector]
    public TweenPosition WindowTagTweenP;
    [HideInInspector]
    public TweenPosition WindowRightTweenP;
    [HideInInspector]
    public TweenPosition WindowedLeftTweenP;
    [HideInInspector]
    public TweenPosition WindowedTagTweenP;
    [HideInInspector]
    public TweenPosition WindowedRightTweenP;
    [HideInInspector]
    public TweenPosition DisplayLabelTweenP;
    [HideInInspector]
    public TweenPosition DisplayLeftTweenP;
    [HideInInspector]
    public TweenPosition DisplayTagTweenP;
    [HideInInspector]
    public TweenPosition DisplayRightTweenP;
    [HideInInspector]
    public TweenPosition BlurLabelTweenP;
    [HideInInspector]
    public TweenPosition BlurLeftTweenP;
    [HideInInspector]
    public TweenPosition BlurTagTweenP;
    [HideInInspector]
    public TweenPosition BlurRightTweenP;
    [HideInInspector]
    public TweenPosition DeleteProgressButtonTweenP;
    [HideInInspector]
    public TweenPosition BackSettingsButtonTweenP;

    /// <summary>
    /// Volume bar parts. The fill is scaled on x to the level fraction, and the marker is placed at
    /// the background width times that fraction.
    /// </summary>
    public UI2DSprite MusicBarBg;
    public UI2DSprite MusicBarFill;
    public UI2DSprite MusicBarMarker;
    public UI2DSprite SfxBarBg;
    public UI2DSprite SfxBarFill;
    public UI2DSprite SfxBarMarker;

    public UILabel VoiceEnabledLabel;
    public UILabel LanguageSettingLabel;
    public UILabel WindowModeTagLabel;
    /// <summary>
    /// Reference labels whose text is copied into WindowModeTagLabel: F for fullscreen and W for
    /// windowed. The tag therefore shows whatever text those labels currently hold.
    /// </summary>
    public UILabel WindowModeTagLabel_LangRef_F;
    public UILabel WindowModeTagLabel_LangRef_W;
    public UILabel WindowedResolutionLabel;
    public UILabel DisplayNumberTagLabel;
    public UILabel BlurTagLabel;
    /// <summary>
    /// Shown after the selected display changes, and hidden again whenever the settings panel opens
    /// or closes.
    /// </summary>
    public GameObject RestartGameNotice;
    /// <summary>
    /// Shown when Chinese is selected while the ST DLC is installed.
    /// </summary>
    public GameObject ChineseDLCNotice;


    /// <summary>
    /// Shuffled copy of SpritesPossibleToUse. In InitSpritesInDiagonals its first half feeds odd
    /// diagonals and its second half feeds even ones.
    /// </summary>
    List<Sprite> mSpritesPossibleRandomized;
    /// <summary>
    /// Unit vectors of the two slide directions, set in CalculateCellsPositions. With CellSize
    /// (1,1), _Left is about (0.447, -0.894), pointing down and to the right, and _Right is about
    /// (-0.447, -0.894), pointing down and to the left.
    /// </summary>
    Vector3 mMovementVector_Left;
    Vector3 mMovementVector_Right;
    /// <summary>
    /// World position of every cell, stored row by row with mColumnsCount cells per row. A cell
    /// index throughout the class indexes this list and the two parallel lists below.
    /// </summary>
    List<Vector2> mMosaicCellPositions;
    /// <summary>
    /// Cells per row, and half of it by integer division. The half caps the size of the refill list
    /// built by CalculateNewSpritesForBorder.
    /// </summary>
    int mColumnsCount;
    int mHalfColumnsCount;
    List<Transform> mMosaicCellTransforms;
    List<UI2DSprite> mMosaicCellSprites;
    /// <summary>
    /// Total slide since the last wrap. Once its length reaches mCellsDiagonalDistance, the tiles
    /// are pulled back by one step.
    /// </summary>
    Vector3 mCellsDisplacement;
    /// <summary>
    /// Length of one diagonal step: the distance from cell 0 to cell mColumnsCount, the first cell
    /// of row 1.
    /// </summary>
    float mCellsDiagonalDistance;
    float mChangeDirectionTimer;
    /// <summary>
    /// Next position in SpritesRareToUse to offer. It wraps back to zero at the end of the array
    /// and is never reset otherwise.
    /// </summary>
    int lRareIndex;
    /// <summary>
    /// Set when the timer runs out. The flip itself waits for the next wrap in
    /// CheckFixCellsOutOfBounds, so tiles are only reset at a step boundary.
    /// </summary>
    bool mChangeDirPending;
    /// <summary>
    /// When true, selects mMovementVector_Right and the _Right diagonal numbering; when false, the
    /// _Left ones. It starts false.
    /// </summary>
    bool mDirectionFlag_Right;
    /// <summary>
    /// Number of tiles currently showing each sprite, recounted on every call of
    /// CalculateNewSpritesForBorder. It holds a key for every sprite in both in-use arrays.
    /// </summary>
    Dictionary<Sprite, int> mSpritesCountDict;

    bool mShowDlcSTStuff;
	
    /// <summary>
    /// Sprite sets the mosaic actually uses. These are the same array objects as the chosen
    /// inspector arrays, so the in-place shuffle of SpritesRareToUse in Awake reorders that
    /// inspector array as well.
    /// </summary>
    public Sprite[] SpritesPossibleToUse;
    public Sprite[] SpritesRareToUse;

    /// <summary>
    /// True when workshop mods are loaded. Start recomputes it, and SetHasModWorkshopItemsLoaded
    /// can overwrite it.
    /// </summary>
    private bool mHasModWorkshopItemsLoaded = false;
    /// <summary>
    /// Set by ConfirmStartModGame so that the second pass through FadeOutAndLoadPrologueScene skips
    /// the mods popup. This class never clears it.
    /// </summary>
    private bool mConfirmModGame = false;

	/// <summary>
	/// Builds the mosaic before Start. Grid positions come first, because the cell loop, sprite
	/// seeding and counting all depend on mColumnsCount and the cell lists.
	/// </summary>
	void Awake()
    {
        Instance = this;
        // GameObject.Find returns null when no object is named Fader, and calling GetComponent on
        // that null would throw. The scene must therefore contain such an object.
        FaderWidget = GameObject.Find("Fader").GetComponent<UIWidget>();
        
        mMosaicCellPositions = new List<Vector2>();
        CalculateCellsPositions();

        mMosaicCellTransforms = new List<Transform>();
        mMosaicCellSprites = new List<UI2DSprite>();
        // One tile per grid position: inspector tiles are used first and the rest come from
        // Resources. For example, 12 columns by 8 rows need 96 tiles; with 40 MosaicIcons, indexes
        // 40 to 95 are instantiated.
        for (int lPositionsIndex = 0; lPositionsIndex < mMosaicCellPositions.Count; lPositionsIndex++)
        {
            if (lPositionsIndex < MosaicIcons.Length)
            {
                MosaicIcons[lPositionsIndex].gameObject.SetActive(true);
                MosaicIcons[lPositionsIndex].transform.position = mMosaicCellPositions[lPositionsIndex];
                MosaicIcons[lPositionsIndex].transform.localScale = Vector3.one;
                mMosaicCellTransforms.Add(MosaicIcons[lPositionsIndex].transform);
                mMosaicCellSprites.Add(MosaicIcons[lPositionsIndex]);
            }
            else
            {
                // The position is set before parenting. Assigning Transform.parent keeps the world
                // position, so the tile stays where it was placed under the first UIRoot. If the
                // prefab is missing, Resources.Load returns null and Instantiate fails.
                GameObject lNewCell = Instantiate(Resources.Load("Prefabs/MosaicIcon")) as GameObject;
                lNewCell.transform.position = mMosaicCellPositions[lPositionsIndex];
                lNewCell.transform.parent = UIRoot.list[0].transform;
                lNewCell.transform.localScale = Vector3.one;
                mMosaicCellTransforms.Add(lNewCell.transform);
                mMosaicCellSprites.Add(lNewCell.GetComponent<UI2DSprite>());
            }
        }

        // The DLC check decides both the logo picture and which sprite arrays drive the mosaic. It
        // must run before InitSpritesInDiagonals and the counting loops read those arrays.
        mShowDlcSTStuff = CheckDlcWrapper.HasDlcInstalled_ST();
        if (mShowDlcSTStuff == true)
        {
            LogoSprite.GetComponent<UI2DSprite>().sprite2D = LogoSpritePicture_DlcST;
            SpritesPossibleToUse = SpritesPossible_DlcST;
            SpritesRareToUse = SpritesRare_DlcST;
        }
        else
        {
            SpritesPossibleToUse = SpritesPossible;
            SpritesRareToUse = SpritesRare;
        }
        
        InitSpritesInDiagonals();

        mCellsDisplacement = Vector3.zero;
        // Random.Range with float arguments can return either bound. This schedules the first flip
        // request.
        mChangeDirectionTimer = UnityEngine.Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);

        // Every sprite from both in-use arrays becomes a key with count zero. Dictionary.Add
        // throws on a duplicate key, so a sprite may appear only once across the two arrays.
        mSpritesCountDict = new Dictionary<Sprite, int>();
        for (int lSpritesPossibleIndex = 0; lSpritesPossibleIndex < SpritesPossibleToUse.Length; lSpritesPossibleIndex++)
            mSpritesCountDict.Add(SpritesPossibleToUse[lSpritesPossibleIndex], 0);
        for (int lSpritesRareIndex = 0; lSpritesRareIndex < SpritesRareToUse.Length; lSpritesRareIndex++)
            mSpritesCountDict.Add(SpritesRareToUse[lSpritesRareIndex], 0);

        // Kept hidden until Start decides whether the mod tool is allowed.
        ModtoolButton.gameObject.SetActive(false);

        // In-place Fisher–Yates shuffle of the rare sprites, so lRareIndex offers them in random
        // order. Integer Random.Range excludes its upper bound, hence n + 1. With 3 sprites: at
        // n=2, slot 2 swaps with a random slot 0..2; at n=1, slot 1 swaps with slot 0 or 1.
        int n = SpritesRareToUse.Length;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            Sprite lTempSprite = SpritesRareToUse[k];
            SpritesRareToUse[k] = SpritesRareToUse[n];
            SpritesRareToUse[n] = lTempSprite;
        }
    }

	// Use this for initialization
	void Start ()
    {
        // Entering this scene always clears online mode, before any menu option is chosen.
        GeneralManager.Instance.IsInOnlineMode = false;

        // Workshop state is recomputed on every Start. Without a WorkshopManager instance it stays
        // false, and the mods popups on the play paths never show.
        this.mHasModWorkshopItemsLoaded = false;
        if (WorkshopManager.instance != null)
        {
            this.mHasModWorkshopItemsLoaded = WorkshopManager.instance.HasSomeWorkshopModItemLoaded();
        }
        
        MainMenuContainer.SetActive(true);
        LogoSprite.GetComponent<UI2DSprite>().alpha = 0.0f;
        MenuButtonsWidget.alpha = 0.0f;
        // The settings container is switched on only while the main-menu references are anchored.
        // It is switched off again before the widgets are bound.
        SettingsContainer.SetActive(true);

        NGameConstants.GameConstants.AssureAnchorPositionY(LogoReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(PlayButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(OnlineButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(GalleryButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SettingsButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(QuitButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(ModtoolButtonReference);

        SettingsContainer.SetActive(false);

        // Each widget is bound to its reference only after AssureAnchorPositionY has run on every
        // main-menu reference.
        LogoSprite.SetReferenceWidget(LogoReference);
        PlayButton.SetReferenceWidget(PlayButtonReference);
        OnlineButton.SetReferenceWidget(OnlineButtonReference);
        GalleryButton.SetReferenceWidget(GalleryButtonReference);
        SettingsButton.SetReferenceWidget(SettingsButtonReference);
        QuitButton.SetReferenceWidget(QuitButtonReference);
        ModtoolButton.SetReferenceWidget(ModtoolButtonReference);

        // Shows at most one error popup left pending in PlayerPrefs.
        CheckPopups();

        // When the mod tool is not yet allowed, a coroutine keeps re-checking for a while instead
        // of leaving the button hidden for good.
        if (ModtoolBlocker.CheckIfModtoolAllowed() == true)
        {
            ModtoolButton.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(CoCheckModtoolButton());
        }
        
        // Parses the saved language name into ELanguage, with "English" when no value is saved.
        // Enum.Parse throws on a string that is not an enum member name. Applying the language
        // through ChangeLanguageEnglish or ChangeLanguageChinese also sets the language label and
        // the language-specific textures at startup.
        ELanguage lCurrentLanguage = (ELanguage)Enum.Parse(typeof(ELanguage), PlayerPrefs.GetString("GameLanguage", "English"));
        switch(lCurrentLanguage)
        {
            case ELanguage.English:
                ChangeLanguageEnglish();
                break;
            case ELanguage.Chinese:
                ChangeLanguageChinese();
                break;
            default:
                Debug.Log("LANGUAGE NOT FOUND");
                break;
        }
        
    }

    /// <summary>
    /// Polls once per second, up to 10 times. It stops early once the button is active in the
    /// hierarchy, and otherwise activates the button as soon as ModtoolBlocker allows it. A button
    /// that is active itself but sits under an inactive parent still fails the activeInHierarchy
    /// test, so the loop then runs all 10 checks.
    /// </summary>
    IEnumerator CoCheckModtoolButton()
    {
        int lCheckCounter = 0;

        while(lCheckCounter < 10.0f)
        {
            yield return new WaitForSeconds(1.0f);

            if (ModtoolButton != null && ModtoolButton.gameObject != null && ModtoolButton.gameObject.activeInHierarchy == true)
            {
                yield break;
            }

            if (ModtoolButton != null && ModtoolButton.gameObject != null && ModtoolBlocker.CheckIfModtoolAllowed() == true)
            {
                ModtoolButton.gameObject.SetActive(true);
            }

            lCheckCounter++;
        }
    }

    /// <summary>
    /// First half of the move from main menu to settings. Colliders go off so no further clicks
    /// land, and the main-menu widgets are unbound and tweened off screen. CoEnterSettings then
    /// brings the settings panel in after a fixed 0.5 s.
    /// </summary>
    public void GoToSettingScreen()
    {
        MainMenuColliderHelper.DisableColliders();
        // Anchor positions of the settings references are ensured here, before CoEnterSettings
        // reads their localPosition as tween start and end points.
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicUpButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicBarReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicDownButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxUpButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxBarReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxDownButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(EnableVoiceButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(VoiceEnabledTagReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisableVoiceButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(VoiceLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(LanguageRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(LanguageSettingTagReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(LanguageLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(LanguageLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DeleteProgressButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(BackSettingsButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowTagLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowedLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowedTagLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowedRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayTagLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(BlurLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(BlurLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(BlurRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(BlurTagReference);

        // Unbinding comes before the tweens below, so the tweens alone place these widgets until
        // MainMenuCallback binds them again.
        LogoSprite.SetReferenceWidget(null);
        PlayButton.SetReferenceWidget(null);
        OnlineButton.SetReferenceWidget(null);
        GalleryButton.SetReferenceWidget(null);
        SettingsButton.SetReferenceWidget(null);
        QuitButton.SetReferenceWidget(null);
        ModtoolButton.SetReferenceWidget(null);

        // The logo rises by one fader height. Quit, Play, Online and Gallery slide left, and
        // Modtool and Settings slide right, each by one fader width from its current position.
        // Play, Online and Gallery are staggered 0.05 s apart, and Settings starts at 0.3 s.
        LogoTweenP.delay = 0.0f;
        LogoTweenP.from = LogoSprite.transform.localPosition;
        LogoTweenP.to = (LogoReference.transform.localPosition + (Vector3.up * FaderWidget.height));
        LogoTweenP.ResetAndPlayForward();

        QuitButtonTweenP.delay = 0.0f;
        QuitButtonTweenP.from = QuitButton.transform.localPosition;
        QuitButtonTweenP.to = (QuitButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        QuitButtonTweenP.ResetAndPlayForward();

        ModtoolButtonTweenP.delay = 0.0f;
        ModtoolButtonTweenP.from = ModtoolButton.transform.localPosition;
        ModtoolButtonTweenP.to = (ModtoolButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        ModtoolButtonTweenP.ResetAndPlayForward();

        PlayButtonTweenP.delay = 0.05f;
        PlayButtonTweenP.from = PlayButton.transform.localPosition;
        PlayButtonTweenP.to = (PlayButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        PlayButtonTweenP.ResetAndPlayForward();

        OnlineButtonTweenP.delay = 0.1f;
        OnlineButtonTweenP.from = OnlineButton.transform.localPosition;
        OnlineButtonTweenP.to = (OnlineButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        OnlineButtonTweenP.ResetAndPlayForward();

        GalleryButtonTweenP.delay = 0.15f;
        GalleryButtonTweenP.from = GalleryButton.transform.localPosition;
        GalleryButtonTweenP.to = (GalleryButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        GalleryButtonTweenP.ResetAndPlayForward();

        SettingsButtonTweenP.delay = 0.3f;
        SettingsButtonTweenP.from = SettingsButton.transform.localPosition;
        SettingsButtonTweenP.to = (SettingsButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SettingsButtonTweenP.ResetAndPlayForward();

        // The wait inside CoEnterSettings is a fixed 0.5 s and does not read these tween
        // durations.
        StartCoroutine(CoEnterSettings());
    }

    /// <summary>
    /// Fills every settings value from PlayerPrefs, darkens the backdrop, then slides all settings
    /// widgets in from the right in a fixed order, each 0.03 s after the one before. The widgets
    /// are bound again once the last tween should have finished.
    /// </summary>
    System.Collections.IEnumerator CoEnterSettings()
    {
        yield return new WaitForSeconds(0.5f);

        // The container must be active before labels and bars are set and before the tweens start.
        SettingsContainer.SetActive(true);
        RestartGameNotice.SetActive(false);

        // The window-mode tag copies whichever localized reference label matches the stored mode.
        // The windowed resolution defaults to 1024 x 576 when none is saved.
        if (PlayerPrefs.GetInt("WindowedMode", 0) != 0)
        {
            WindowedSettingsParent.SetActive(true);
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_W.text;
            WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 1024) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 576);
        }
        else
        {
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_F.text;
            WindowedSettingsParent.SetActive(false);
        }
        // The stored monitor index is zero-based and is shown one-based, so a stored 0 reads as 1.
        DisplayNumberTagLabel.text = (PlayerPrefs.GetInt("UnitySelectMonitor", 0) + 1).ToString();

        // The key stores whether blur is disabled, so 0 (also the default) shows ON.
        BlurTagLabel.text = (PlayerPrefs.GetInt("IsBlurDisabled", 0) == 0 ? "ON" : "OFF");

        // The fill is placed on the bar background, moved 4 local units right, and then scaled to
        // the stored volume.
        MusicBarFill.transform.position = MusicBarBg.transform.position;
        MusicBarFill.transform.localPosition += (Vector3.right * 4.0f);
        SetMusicBarInstant();
        SfxBarFill.transform.position = SfxBarBg.transform.position;
        SfxBarFill.transform.localPosition += (Vector3.right * 4.0f);
        SetSfxBarInstant();

        if (PlayerPrefs.GetInt("VoiceEnabled", 0) != 0)
            VoiceEnabledLabel.text = "ON";
        else
            VoiceEnabledLabel.text = "OFF";

        ChineseDLCNotice.SetActive(false);
        // Here the label follows GeneralManager's current language, whereas Start reads
        // PlayerPrefs. Any language other than English or Chinese shows ???.
        if ((GeneralManager.Instance.GameLanguage == ELanguage.English))
        {
            LanguageSettingLabel.text = "ENGLISH";
        }
        else if (GeneralManager.Instance.GameLanguage == ELanguage.Chinese)
        {
            LanguageSettingLabel.text = "简体中文";
            // The DLC notice is shown only for Chinese and only when the ST DLC check passes.
            if (CheckDlcWrapper.HasDlcInstalled_ST() == true)
            {
                ChineseDLCNotice.SetActive(true);
            }
            
        }
        else
        {
            LanguageSettingLabel.text = "???";
        }


        // Darkens from zero to 0.6549 alpha with no delay. GoBackToMainMenu fades it back from
        // whatever alpha it has reached.
        DarkerTweenA.from = 0.0f;
        DarkerTweenA.to = 0.6549f;
        DarkerTweenA.delay = 0.0f;
        DarkerTweenA.ResetAndPlayForward();

        // Every settings widget is unbound before its tween. SettingsScreenCallback binds them
        // again.
        MusicLabel.SetReferenceWidget(null);
        MusicUpButton.SetReferenceWidget(null);
        MusicBar.SetReferenceWidget(null);
        MusicDownButton.SetReferenceWidget(null);
        SfxLabel.SetReferenceWidget(null);
        SfxUpButton.SetReferenceWidget(null);
        SfxBar.SetReferenceWidget(null);
        SfxDownButton.SetReferenceWidget(null);
        EnableVoiceButton.SetReferenceWidget(null);
        VoiceEnabledTag.SetReferenceWidget(null);
        DisableVoiceButton.SetReferenceWidget(null);
        VoiceLabel.SetReferenceWidget(null);
        LanguageLabel.SetReferenceWidget(null);
        LanguageLeftButton.SetReferenceWidget(null);
        LanguageSettingTag.SetReferenceWidget(null);
        LanguageRightButton.SetReferenceWidget(null);
        WindowLabel.SetReferenceWidget(null);
        WindowLeftButton.SetReferenceWidget(null);
        WindowTagLabel.SetReferenceWidget(null);
        WindowRightButton.SetReferenceWidget(null);
        WindowedLeftButton.SetReferenceWidget(null);
        WindowedTagLabel.SetReferenceWidget(null);
        WindowedRightButton.SetReferenceWidget(null);
        DisplayLabel.SetReferenceWidget(null);
        DisplayLeftButton.SetReferenceWidget(null);
        DisplayTagLabel.SetReferenceWidget(null);
        DisplayRightButton.SetReferenceWidget(null);
        BlurLabel.SetReferenceWidget(null);
        BlurLeftButton.SetReferenceWidget(null);
        BlurTag.SetReferenceWidget(null);
        BlurRightButton.SetReferenceWidget(null);
        DeleteProgressButton.SetReferenceWidget(null);
        BackSettingsButton.SetReferenceWidget(null);

        // Each tween starts lTweenStep after the previous one: Back at 0, MusicLabel at 0.03, and
        // so on through 33 tweens, so DeleteProgress starts at 32 × 0.03 = 0.96 s. Every tween
        // runs from its reference position plus one fader width to the reference position, so
        // entry always starts off screen to the right, wherever the widget was before.
        float lTweenStep = 0.03f;
        float lTweenTotal = 0.0f;


        BackSettingsButtonTweenP.delay = lTweenTotal;
        BackSettingsButtonTweenP.from = (BackSettingsButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BackSettingsButtonTweenP.to = BackSettingsButtonReference.transform.localPosition;
        BackSettingsButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        
        MusicLabelTweenP.delay = lTweenTotal;
        MusicLabelTweenP.from = (MusicLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicLabelTweenP.to = MusicLabelReference.transform.localPosition;
        MusicLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        
        MusicDownButtonTweenP.delay = lTweenTotal;
        MusicDownButtonTweenP.from = (MusicDownButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicDownButtonTweenP.to = MusicDownButtonReference.transform.localPosition;
        MusicDownButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        MusicBarTweenP.delay = lTweenTotal;
        MusicBarTweenP.from = (MusicBarReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicBarTweenP.to = MusicBarReference.transform.localPosition;
        MusicBarTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        
        MusicUpButtonTweenP.delay = lTweenTotal;
        MusicUpButtonTweenP.from = (MusicUpButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicUpButtonTweenP.to = MusicUpButtonReference.transform.localPosition;
        MusicUpButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        SfxLabelTweenP.delay = lTweenTotal;
        SfxLabelTweenP.from = (SfxLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxLabelTweenP.to = SfxLabelReference.transform.localPosition;
        SfxLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        SfxDownButtonTweenP.delay = lTweenTotal;
        SfxDownButtonTweenP.from = (SfxDownButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxDownButtonTweenP.to = SfxDownButtonReference.transform.localPosition;
        SfxDownButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        SfxBarTweenP.delay = lTweenTotal;
        SfxBarTweenP.from = (SfxBarReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxBarTweenP.to = SfxBarReference.transform.localPosition;
        SfxBarTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        SfxUpButtonTweenP.delay = lTweenTotal;
        SfxUpButtonTweenP.from = (SfxUpButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxUpButtonTweenP.to = SfxUpButtonReference.transform.localPosition;
        SfxUpButtonTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        VoiceLabelTweenP.delay = lTweenTotal;
        VoiceLabelTweenP.from = (VoiceLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        VoiceLabelTweenP.to = VoiceLabelReference.transform.localPosition;
        VoiceLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisableVoiceButtonTweenP.delay = lTweenTotal;
        DisableVoiceButtonTweenP.from = (DisableVoiceButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisableVoiceButtonTweenP.to = DisableVoiceButtonReference.transform.localPosition;
        DisableVoiceButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        VoiceEnabledTagTweenP.delay = lTweenTotal;
        VoiceEnabledTagTweenP.from = (VoiceEnabledTagReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        VoiceEnabledTagTweenP.to = VoiceEnabledTagReference.transform.localPosition;
        VoiceEnabledTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        EnableVoiceButtonTweenP.delay = lTweenTotal;
        EnableVoiceButtonTweenP.from = (EnableVoiceButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        EnableVoiceButtonTweenP.to = EnableVoiceButtonReference.transform.localPosition;
        EnableVoiceButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageLabelTweenP.delay = lTweenTotal;
        LanguageLabelTweenP.from = (LanguageLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageLabelTweenP.to = LanguageLabelReference.transform.localPosition;
        LanguageLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageLeftTweenP.delay = lTweenTotal;
        LanguageLeftTweenP.from = (LanguageLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageLeftTweenP.to = LanguageLeftButtonReference.transform.localPosition;
        LanguageLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageTagTweenP.delay = lTweenTotal;
        LanguageTagTweenP.from = (LanguageSettingTagReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageTagTweenP.to = LanguageSettingTagReference.transform.localPosition;
        LanguageTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageRightTweenP.delay = lTweenTotal;
        LanguageRightTweenP.from = (LanguageRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageRightTweenP.to = LanguageRightButtonReference.transform.localPosition;
        LanguageRightTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        WindowLabelTweenP.delay = lTweenTotal;
        WindowLabelTweenP.from = (WindowLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowLabelTweenP.to = WindowLabelReference.transform.localPosition;
        WindowLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowLeftTweenP.delay = lTweenTotal;
        WindowLeftTweenP.from = (WindowLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowLeftTweenP.to = WindowLeftButtonReference.transform.localPosition;
        WindowLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowTagTweenP.delay = lTweenTotal;
        WindowTagTweenP.from = (WindowTagLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowTagTweenP.to = WindowTagLabelReference.transform.localPosition;
        WindowTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowRightTweenP.delay = lTweenTotal;
        WindowRightTweenP.from = (WindowRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowRightTweenP.to = WindowRightButtonReference.transform.localPosition;
        WindowRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowedLeftTweenP.delay = lTweenTotal;
        WindowedLeftTweenP.from = (WindowedLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowedLeftTweenP.to = WindowedLeftButtonReference.transform.localPosition;
        WindowedLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowedTagTweenP.delay = lTweenTotal;
        WindowedTagTweenP.from = (WindowedTagLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowedTagTweenP.to = WindowedTagLabelReference.transform.localPosition;
        WindowedTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowedRightTweenP.delay = lTweenTotal;
        WindowedRightTweenP.from = (WindowedRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowedRightTweenP.to = WindowedRightButtonReference.transform.localPosition;
        WindowedRightTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        DisplayLabelTweenP.delay = lTweenTotal;
        DisplayLabelTweenP.from = (DisplayLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayLabelTweenP.to = DisplayLabelReference.transform.localPosition;
        DisplayLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayLeftTweenP.delay = lTweenTotal;
        DisplayLeftTweenP.from = (DisplayLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayLeftTweenP.to = DisplayLeftButtonReference.transform.localPosition;
        DisplayLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayTagTweenP.delay = lTweenTotal;
        DisplayTagTweenP.from = (DisplayTagLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayTagTweenP.to = DisplayTagLabelReference.transform.localPosition;
        DisplayTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayRightTweenP.delay = lTweenTotal;
        DisplayRightTweenP.from = (DisplayRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayRightTweenP.to = DisplayRightButtonReference.transform.localPosition;
        DisplayRightTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        BlurLabelTweenP.delay = lTweenTotal;
        BlurLabelTweenP.from = (BlurLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurLabelTweenP.to = BlurLabelReference.transform.localPosition;
        BlurLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        BlurLeftTweenP.delay = lTweenTotal;
        BlurLeftTweenP.from = (BlurLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurLeftTweenP.to = BlurLeftButtonReference.transform.localPosition;
        BlurLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        BlurTagTweenP.delay = lTweenTotal;
        BlurTagTweenP.from = (BlurTagReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurTagTweenP.to = BlurTagReference.transform.localPosition;
        BlurTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        BlurRightTweenP.delay = lTweenTotal;
        BlurRightTweenP.from = (BlurRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurRightTweenP.to = BlurRightButtonReference.transform.localPosition;
        BlurRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DeleteProgressButtonTweenP.delay = lTweenTotal;
        DeleteProgressButtonTweenP.from = (DeleteProgressButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DeleteProgressButtonTweenP.to = DeleteProgressButtonReference.transform.localPosition;
        DeleteProgressButtonTweenP.ResetAndPlayForward();

        // The wait uses the DeleteProgress tween's delay plus its duration, because that tween is
        // the last to start.
        yield return new WaitForSeconds(DeleteProgressButtonTweenP.delay + DeleteProgressButtonTweenP.duration);

        SettingsScreenCallback();
        
    }

    /// <summary>
    /// Ends the settings entry by binding each settings widget to its reference. Colliders are
    /// enabled last, so the panel stays unclickable until every widget is bound. The Back button
    /// then gets hover focus.
    /// </summary>
    public void SettingsScreenCallback()
    {
        MusicLabel.SetReferenceWidget(MusicLabelReference);
        MusicUpButton.SetReferenceWidget(MusicUpButtonReference);
        MusicBar.SetReferenceWidget(MusicBarReference);
        MusicDownButton.SetReferenceWidget(MusicDownButtonReference);

        SfxLabel.SetReferenceWidget(SfxLabelReference);
        SfxUpButton.SetReferenceWidget(SfxUpButtonReference);
        SfxBar.SetReferenceWidget(SfxBarReference);
        SfxDownButton.SetReferenceWidget(SfxDownButtonReference);

        VoiceLabel.SetReferenceWidget(VoiceLabelReference);
        EnableVoiceButton.SetReferenceWidget(EnableVoiceButtonReference);
        VoiceEnabledTag.SetReferenceWidget(VoiceEnabledTagReference);
        DisableVoiceButton.SetReferenceWidget(DisableVoiceButtonReference);

        LanguageLabel.SetReferenceWidget(LanguageLabelReference);
        LanguageLeftButton.SetReferenceWidget(LanguageLeftButtonReference);
        LanguageSettingTag.SetReferenceWidget(LanguageSettingTagReference);
        LanguageRightButton.SetReferenceWidget(LanguageRightButtonReference);

        WindowLabel.SetReferenceWidget(WindowLabelReference);
        WindowLeftButton.SetReferenceWidget(WindowLeftButtonReference);
        WindowTagLabel.SetReferenceWidget(WindowTagLabelReference);
        WindowRightButton.SetReferenceWidget(WindowRightButtonReference);

        WindowedLeftButton.SetReferenceWidget(WindowedLeftButtonReference);
        WindowedTagLabel.SetReferenceWidget(WindowedTagLabelReference);
        WindowedRightButton.SetReferenceWidget(WindowedRightButtonReference);

        DisplayLabel.SetReferenceWidget(DisplayLabelReference);
        DisplayLeftButton.SetReferenceWidget(DisplayLeftButtonReference);
        DisplayTagLabel.SetReferenceWidget(DisplayTagLabelReference);
        DisplayRightButton.SetReferenceWidget(DisplayRightButtonReference);

        BlurLabel.SetReferenceWidget(BlurLabelReference);
        BlurLeftButton.SetReferenceWidget(BlurLeftButtonReference);
        BlurTag.SetReferenceWidget(BlurTagReference);
        BlurRightButton.SetReferenceWidget(BlurRightButtonReference);

        DeleteProgressButton.SetReferenceWidget(DeleteProgressButtonReference);
        BackSettingsButton.SetReferenceWidget(BackSettingsButtonReference);

        SettingsColliderHelper.EnableColliders();
        NGameConstants.GameConstants.ForceHoverSelectGO(BackSettingsButton.gameObject);
    }

    /// <summary>
    /// Sets the music bar without animation from the stored level (default 10), which is divided by
    /// 10. The fill scale is capped at 0.98 but the marker is not. Level 7 gives scale 0.7 with the
    /// marker at 0.7 × width; level 10 gives scale 0.98 with the marker at the full width.
    /// </summary>
    void SetMusicBarInstant()
    {
        int lCurrentMusicBarLevel = PlayerPrefs.GetInt("MusicVolume", 10);
        float lFactor =  (float)lCurrentMusicBarLevel / 10.0f;
        MusicBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1.0f, 1.0f);
        MusicBarMarker.transform.localPosition = (Vector3.right * (float)MusicBarBg.width * lFactor);
    }

    /// <summary>
    /// The string form of StopCoroutine only stops coroutines started with the string form of
    /// StartCoroutine, which is why both calls use the name. A new press cancels the running
    /// animation and restarts it from the bar's current scale. The level is read back from
    /// PlayerPrefs, so the bar shows the change only if the volume call before this has already
    /// stored it.
    /// </summary>
    void AnimateMusicBar()
    {
        StopCoroutine("CoAnimateMusicBar");
        StartCoroutine("CoAnimateMusicBar", PlayerPrefs.GetInt("MusicVolume", 10));
    }

    /// <summary>
    /// Moves the fill toward the target fraction at 2.5 scale units per second. It stops before
    /// drawing any frame that would pass the target, then snaps to the target.
    /// </summary>
    System.Collections.IEnumerator CoAnimateMusicBar(int lMusicVolume)
    {
        float lFactor = (float)lMusicVolume / 10.0f;
        float lCurrent = MusicBarFill.transform.localScale.x;
        // This is an exact float comparison, so even a tiny difference takes the animated path.
        if (lCurrent == lFactor)
        {
            MusicBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1.0f, 1.0f);
            MusicBarMarker.transform.localPosition = (Vector3.right * (float)MusicBarBg.width * lFactor);
            yield break;
        }
        // Example at 60 fps (deltaTime about 0.0167, so a step of about 0.042), going from 0.5 to
        // 0.6: frames draw 0.542 and 0.583. The next value, 0.625, passes 0.6, so the loop breaks
        // and the last lines set exactly 0.6.
        bool lIsAdd = (lCurrent < lFactor);
        while (true)
        {
            if (lIsAdd)
                lCurrent += 2.5f * Time.deltaTime;
            else
                lCurrent -= 2.5f * Time.deltaTime;

            if (lIsAdd && lCurrent >= lFactor)
            {
                break;
            }
            else if (!lIsAdd && lCurrent <= lFactor)
            {
                break;
            }

            MusicBarFill.transform.localScale = new Vector3(lCurrent, 1.0f, 1.0f);
            MusicBarMarker.transform.localPosition = (Vector3.right * (float)MusicBarBg.width * lCurrent);

            yield return null;
        }

        // Unlike SetMusicBarInstant, this final snap applies no 0.98 cap, so a level of 10 ends at
        // scale 1.
        MusicBarFill.transform.localScale = new Vector3(lFactor, 1.0f, 1.0f);
        MusicBarMarker.transform.localPosition = (Vector3.right * (float)MusicBarBg.width * lFactor);
    }

    /// <summary>
    /// Same as SetMusicBarInstant, using the SfxVolume key and the sfx bar parts.
    /// </summary>
    void SetSfxBarInstant()
    {
        int lCurrentSfxBarLevel = PlayerPrefs.GetInt("SfxVolume", 10);
        float lFactor = (float)lCurrentSfxBarLevel / 10.0f;
        SfxBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1.0f, 1.0f);
        SfxBarMarker.transform.localPosition = (Vector3.right * (float)SfxBarBg.width * lFactor);
    }

    /// <summary>
    /// Same cancel-and-restart by name as AnimateMusicBar, using the stored SfxVolume.
    /// </summary>
    void AnimateSfxBar()
    {
        StopCoroutine("CoAnimateSfxBar");
        StartCoroutine("CoAnimateSfxBar", PlayerPrefs.GetInt("SfxVolume", 10));
    }

    /// <summary>
    /// Same stepping as CoAnimateMusicBar at 2.5 units per second, applied to the sfx fill and
    /// marker.
    /// </summary>
    System.Collections.IEnumerator CoAnimateSfxBar(int lSfxVolume)
    {
        float lFactor = (float)lSfxVolume / 10.0f;
        float lCurrent = SfxBarFill.transform.localScale.x;
        if (lCurrent == lFactor)
        {
            SfxBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f,lFactor), 1.0f, 1.0f);
            SfxBarMarker.transform.localPosition = (Vector3.right * (float)SfxBarBg.width * lFactor);
            yield break;
        }
        bool lIsAdd = (lCurrent < lFactor);
        while (true)
        {
            if (lIsAdd)
                lCurrent += 2.5f * Time.deltaTime;
            else
                lCurrent -= 2.5f * Time.deltaTime;

            if (lIsAdd && lCurrent >= lFactor)
            {
                break;
            }
            else if (!lIsAdd && lCurrent <= lFactor)
            {
                break;
            }

            SfxBarFill.transform.localScale = new Vector3(lCurrent, 1.0f, 1.0f);
            SfxBarMarker.transform.localPosition = (Vector3.right * (float)SfxBarBg.width * lCurrent);

            yield return null;
        }

        SfxBarFill.transform.localScale = new Vector3(lFactor, 1.0f, 1.0f);
        SfxBarMarker.transform.localPosition = (Vector3.right * (float)SfxBarBg.width * lFactor);
    }


    /// <summary>
    /// Settings back to main menu. Both collider sets go off, and the settings widgets are unbound
    /// and tweened off to the right in reverse order of entry. The backdrop fades out, and
    /// CoEnterMainMenu brings the main menu back once the Back button tween ends.
    /// </summary>
    public void GoBackToMainMenu()
    {
        SettingsColliderHelper.DisableColliders();
        MainMenuColliderHelper.DisableColliders();

        MusicLabel.SetReferenceWidget(null);
        MusicUpButton.SetReferenceWidget(null);
        MusicBar.SetReferenceWidget(null);
        MusicDownButton.SetReferenceWidget(null);
        SfxLabel.SetReferenceWidget(null);
        SfxUpButton.SetReferenceWidget(null);
        SfxBar.SetReferenceWidget(null);
        SfxDownButton.SetReferenceWidget(null);
        EnableVoiceButton.SetReferenceWidget(null);
        VoiceEnabledTag.SetReferenceWidget(null);
        DisableVoiceButton.SetReferenceWidget(null);
        VoiceLabel.SetReferenceWidget(null);
        LanguageLabel.SetReferenceWidget(null);
        LanguageLeftButton.SetReferenceWidget(null);
        LanguageSettingTag.SetReferenceWidget(null);
        LanguageRightButton.SetReferenceWidget(null);
        WindowLabel.SetReferenceWidget(null);
        WindowLeftButton.SetReferenceWidget(null);
        WindowTagLabel.SetReferenceWidget(null);
        WindowRightButton.SetReferenceWidget(null);
        WindowedLeftButton.SetReferenceWidget(null);
        WindowedTagLabel.SetReferenceWidget(null);
        WindowedRightButton.SetReferenceWidget(null);
        DisplayLabel.SetReferenceWidget(null);
        DisplayLeftButton.SetReferenceWidget(null);
        DisplayTagLabel.SetReferenceWidget(null);
        DisplayRightButton.SetReferenceWidget(null);
        BlurLabel.SetReferenceWidget(null);
        BlurLeftButton.SetReferenceWidget(null);
        BlurTag.SetReferenceWidget(null);
        BlurRightButton.SetReferenceWidget(null);
        DeleteProgressButton.SetReferenceWidget(null);
        BackSettingsButton.SetReferenceWidget(null);


        // The fade starts from the sprite's current alpha, so a fade-in that was cut short does
        // not jump. The 0.3 s delay lets the widgets start leaving first.
        DarkerTweenA.from = DarkerTweenA.GetComponent<UI2DSprite>().color.a;
        DarkerTweenA.to = 0.0f;
        DarkerTweenA.delay = 0.3f;
        DarkerTweenA.ResetAndPlayForward();

        // Uses the same 0.03 s stagger as entry: DeleteProgress leaves first at 0 and the Back
        // button last at 0.96 s. Most tweens start from the widget's current position, and only
        // the Back button slides left.
        float lTweenStep = 0.03f;
        float lTweenTotal = 0.0f;
        
        
        DeleteProgressButtonTweenP.delay = lTweenTotal;
        DeleteProgressButtonTweenP.from = DeleteProgressButton.transform.localPosition;
        DeleteProgressButtonTweenP.to = (DeleteProgressButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DeleteProgressButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        
        
        BlurRightTweenP.delay = lTweenTotal;
        BlurRightTweenP.from = BlurRightButton.transform.localPosition;
        BlurRightTweenP.to = (BlurRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        BlurTagTweenP.delay = lTweenTotal;
        BlurTagTweenP.from = BlurTag.transform.localPosition;
        BlurTagTweenP.to = (BlurTagReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        BlurLeftTweenP.delay = lTweenTotal;
        BlurLeftTweenP.from = BlurLeftButton.transform.localPosition;
        BlurLeftTweenP.to = (BlurLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        BlurLabelTweenP.delay = lTweenTotal;
        BlurLabelTweenP.from = BlurLabel.transform.localPosition;
        BlurLabelTweenP.to = (BlurLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        BlurLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayRightTweenP.delay = lTweenTotal;
        DisplayRightTweenP.from = DisplayRightButton.transform.localPosition;
        DisplayRightTweenP.to = (DisplayRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayTagTweenP.delay = lTweenTotal;
        DisplayTagTweenP.from = DisplayTagLabel.transform.localPosition;
        DisplayTagTweenP.to = (DisplayTagLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayLeftTweenP.delay = lTweenTotal;
        DisplayLeftTweenP.from = DisplayLeftButton.transform.localPosition;
        DisplayLeftTweenP.to = (DisplayLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisplayLabelTweenP.delay = lTweenTotal;
        DisplayLabelTweenP.from = DisplayLabel.transform.localPosition;
        DisplayLabelTweenP.to = (DisplayLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisplayLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowedRightTweenP.delay = lTweenTotal;
        WindowedRightTweenP.from = WindowedRightButton.transform.localPosition;
        WindowedRightTweenP.to = (WindowedRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowedRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowedTagTweenP.delay = lTweenTotal;
        WindowedTagTweenP.from = WindowedTagLabel.transform.localPosition;
        WindowedTagTweenP.to = (WindowedTagLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowedTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowedLeftTweenP.delay = lTweenTotal;
        WindowedLeftTweenP.from = WindowedLeftButton.transform.localPosition;
        WindowedLeftTweenP.to = (WindowedLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowedLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowRightTweenP.delay = lTweenTotal;
        WindowRightTweenP.from = WindowRightButton.transform.localPosition;
        WindowRightTweenP.to = (WindowRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowTagTweenP.delay = lTweenTotal;
        WindowTagTweenP.from = WindowTagLabel.transform.localPosition;
        WindowTagTweenP.to = (WindowTagLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowLeftTweenP.delay = lTweenTotal;
        WindowLeftTweenP.from = WindowLeftButton.transform.localPosition;
        WindowLeftTweenP.to = (WindowLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        WindowLabelTweenP.delay = lTweenTotal;
        WindowLabelTweenP.from = WindowLabel.transform.localPosition;
        WindowLabelTweenP.to = (WindowLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        WindowLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        EnableVoiceButtonTweenP.delay = lTweenTotal;
        EnableVoiceButtonTweenP.from = EnableVoiceButton.transform.localPosition;
        EnableVoiceButtonTweenP.to = (EnableVoiceButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        EnableVoiceButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        VoiceEnabledTagTweenP.delay = lTweenTotal;
        VoiceEnabledTagTweenP.from = VoiceEnabledTag.transform.localPosition;
        VoiceEnabledTagTweenP.to = (VoiceEnabledTagReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        VoiceEnabledTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        DisableVoiceButtonTweenP.delay = lTweenTotal;
        DisableVoiceButtonTweenP.from = DisableVoiceButton.transform.localPosition;
        DisableVoiceButtonTweenP.to = (DisableVoiceButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        DisableVoiceButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        VoiceLabelTweenP.delay = lTweenTotal;
        VoiceLabelTweenP.from = VoiceLabel.transform.localPosition;
        VoiceLabelTweenP.to = (VoiceLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        VoiceLabelTweenP.ResetAndPlayForward();

        // The four language widgets start from their reference positions rather than their current
        // ones.
        lTweenTotal += lTweenStep;
        LanguageRightTweenP.delay = lTweenTotal;
        LanguageRightTweenP.from = LanguageRightButtonReference.transform.localPosition;
        LanguageRightTweenP.to = (LanguageRightButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageRightTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageTagTweenP.delay = lTweenTotal;
        LanguageTagTweenP.from = LanguageSettingTagReference.transform.localPosition;
        LanguageTagTweenP.to = (LanguageSettingTagReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageTagTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageLeftTweenP.delay = lTweenTotal;
        LanguageLeftTweenP.from = LanguageLeftButtonReference.transform.localPosition;
        LanguageLeftTweenP.to = (LanguageLeftButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageLeftTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        LanguageLabelTweenP.delay = lTweenTotal;
        LanguageLabelTweenP.from = LanguageLabelReference.transform.localPosition;
        LanguageLabelTweenP.to = (LanguageLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        LanguageLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        SfxUpButtonTweenP.delay = lTweenTotal;
        SfxUpButtonTweenP.from = SfxUpButton.transform.localPosition;
        SfxUpButtonTweenP.to = (SfxUpButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxUpButtonTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        SfxBarTweenP.delay = lTweenTotal;
        SfxBarTweenP.from = SfxBar.transform.localPosition;
        SfxBarTweenP.to = (SfxBarReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxBarTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        SfxDownButtonTweenP.delay = lTweenTotal;
        SfxDownButtonTweenP.from = SfxDownButton.transform.localPosition;
        SfxDownButtonTweenP.to = (SfxDownButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxDownButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        SfxLabelTweenP.delay = lTweenTotal;
        SfxLabelTweenP.from = SfxLabel.transform.localPosition;
        SfxLabelTweenP.to = (SfxLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SfxLabelTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        MusicUpButtonTweenP.delay = lTweenTotal;
        MusicUpButtonTweenP.from = MusicUpButton.transform.localPosition;
        MusicUpButtonTweenP.to = (MusicUpButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicUpButtonTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        MusicBarTweenP.delay = lTweenTotal;
        MusicBarTweenP.from = MusicBar.transform.localPosition;
        MusicBarTweenP.to = (MusicBarReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicBarTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        MusicDownButtonTweenP.delay = lTweenTotal;
        MusicDownButtonTweenP.from = MusicDownButton.transform.localPosition;
        MusicDownButtonTweenP.to = (MusicDownButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicDownButtonTweenP.ResetAndPlayForward();

        lTweenTotal += lTweenStep;
        MusicLabelTweenP.delay = lTweenTotal;
        MusicLabelTweenP.from = MusicLabel.transform.localPosition;
        MusicLabelTweenP.to = (MusicLabelReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        MusicLabelTweenP.ResetAndPlayForward();
        
        lTweenTotal += lTweenStep;
        BackSettingsButtonTweenP.delay = lTweenTotal;
        BackSettingsButtonTweenP.from = BackSettingsButton.transform.localPosition;
        BackSettingsButtonTweenP.to = (BackSettingsButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        BackSettingsButtonTweenP.ResetAndPlayForward();

        // Both notices are hidden here, and CoEnterSettings hides the restart notice again on the
        // next entry.
        RestartGameNotice.SetActive(false);
        ChineseDLCNotice.SetActive(false);

        // The delay passed is the Back button tween's delay plus its duration, because it is the
        // last tween to start.
        StartCoroutine(CoEnterMainMenu(BackSettingsButtonTweenP.delay + BackSettingsButtonTweenP.duration));
    }

    /// <summary>
    /// After the given delay, tweens the logo down from one fader height above, and the buttons in
    /// from the sides, to their reference positions. MainMenuCallback runs once the Settings tween,
    /// the last to start at 0.2 s, should have ended.
    /// </summary>
    System.Collections.IEnumerator CoEnterMainMenu(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        // Colliders are disabled again so nothing is clickable while the entry tweens below run.
        MainMenuColliderHelper.DisableColliders();

        LogoSprite.SetReferenceWidget(null);
        PlayButton.SetReferenceWidget(null);
        OnlineButton.SetReferenceWidget(null);
        GalleryButton.SetReferenceWidget(null);
        SettingsButton.SetReferenceWidget(null);
        QuitButton.SetReferenceWidget(null);
        ModtoolButton.SetReferenceWidget(null);

        LogoTweenP.delay = 0.0f;
        LogoTweenP.from = (LogoReference.transform.localPosition + (Vector3.up * FaderWidget.height));
        LogoTweenP.to = LogoReference.transform.localPosition;
        LogoTweenP.ResetAndPlayForward();

        QuitButtonTweenP.delay = 0.0f;
        QuitButtonTweenP.from = (QuitButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        QuitButtonTweenP.to = QuitButtonReference.transform.localPosition;
        QuitButtonTweenP.ResetAndPlayForward();

        ModtoolButtonTweenP.delay = 0.0f;
        ModtoolButtonTweenP.from = (ModtoolButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        ModtoolButtonTweenP.to = ModtoolButtonReference.transform.localPosition;
        ModtoolButtonTweenP.ResetAndPlayForward();

        PlayButtonTweenP.delay = 0.05f;
        PlayButtonTweenP.from = (PlayButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        PlayButtonTweenP.to = PlayButtonReference.transform.localPosition;
        PlayButtonTweenP.ResetAndPlayForward();

        OnlineButtonTweenP.delay = 0.1f;
        OnlineButtonTweenP.from = (OnlineButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        OnlineButtonTweenP.to = OnlineButtonReference.transform.localPosition;
        OnlineButtonTweenP.ResetAndPlayForward();

        GalleryButtonTweenP.delay = 0.15f;
        GalleryButtonTweenP.from = (GalleryButtonReference.transform.localPosition - (Vector3.right * FaderWidget.width));
        GalleryButtonTweenP.to = GalleryButtonReference.transform.localPosition;
        GalleryButtonTweenP.ResetAndPlayForward();

        SettingsButtonTweenP.delay = 0.2f;
        SettingsButtonTweenP.from = (SettingsButtonReference.transform.localPosition + (Vector3.right * FaderWidget.width));
        SettingsButtonTweenP.to = SettingsButtonReference.transform.localPosition;
        SettingsButtonTweenP.ResetAndPlayForward();

        // The wait covers only the Settings tween, because it starts last.
        yield return new WaitForSeconds(SettingsButtonTweenP.delay + SettingsButtonTweenP.duration);

        MainMenuCallback();

    }

    /// <summary>
    /// Binds the logo and the main buttons and only then enables their colliders, closing the round
    /// trip started by GoToSettingScreen.
    /// </summary>
    public void MainMenuCallback()
    {
        LogoSprite.SetReferenceWidget(LogoReference);
        PlayButton.SetReferenceWidget(PlayButtonReference);
        OnlineButton.SetReferenceWidget(OnlineButtonReference);
        GalleryButton.SetReferenceWidget(GalleryButtonReference);
        SettingsButton.SetReferenceWidget(SettingsButtonReference);
        QuitButton.SetReferenceWidget(QuitButtonReference);
        ModtoolButton.SetReferenceWidget(ModtoolButtonReference);


        MainMenuColliderHelper.EnableColliders();
        
    }

    /// <summary>
    /// Starts a new game. With mods loaded and not yet confirmed, it lists the enabled mod titles
    /// in a popup whose confirm callback re-enters this method through ConfirmStartModGame.
    /// Otherwise it disables menu clicks and either fades out over 2 s into Prologue_Start, if
    /// EverLaunched exists in PlayerPrefs, or shows the voice popup.
    /// </summary>
    public void FadeOutAndLoadPrologueScene()
    {
        if (this.mConfirmModGame == false && this.mHasModWorkshopItemsLoaded == true)
        {
            string lDisplayString = string.Empty;
            // Titles are joined with ", " and the trailing separator is cut off: titles A and B
            // give "A, B, " and then "A, B". An empty title list leaves an empty string, and
            // Substring with a length of -2 throws.
            for (int i = 0; i < WorkshopManager.instance.loader.modsEnabledTitles.Count; i++)
            {
                lDisplayString += WorkshopManager.instance.loader.modsEnabledTitles[i]+", ";
            }
            lDisplayString = lDisplayString.Substring(0, lDisplayString.Length - 2);
            
            // The list goes on a new line after the popup text. Returning here leaves the menu
            // colliders on, so the answer to the popup decides what happens next.
            PopupHelper.Instance.ShowPopupId("modtoolnotifymodsenabled", ConfirmStartModGame, null, "\n"+lDisplayString);
            return;
        }


        MainMenuColliderHelper.DisableColliders();
        if (PlayerPrefs.HasKey("EverLaunched"))
        {
            FaderManager.Instance.FadeOutAndLoadScene(2.0f, "Prologue_Start");
        }
        else
        {
            // Passed false here and true on the online path.
            PopupVoiceHelper.Instance.ShowPopup(false);
        }
    }

    /// <summary>
    /// Popup callback. It sets the confirmation flag before re-entering, so the second pass gets
    /// past the mods check.
    /// </summary>
    public void ConfirmStartModGame()
    {
        this.mConfirmModGame = true;
        this.FadeOutAndLoadPrologueScene();
    }

    /// <summary>
    /// Online play is refused outright while mods are loaded, with no confirm path. Otherwise it
    /// follows the same first-launch check as the new-game path, but targets OnlineLobby.
    /// </summary>
    public void FadeOutAndLoadOnlineScene()
    {
        if (this.mHasModWorkshopItemsLoaded == true)
        {
            PopupHelper.Instance.ShowPopupId("modtoolonlinewithmods");
            return;
        }


        MainMenuColliderHelper.DisableColliders();
        if (PlayerPrefs.HasKey("EverLaunched"))
        {
            FaderManager.Instance.FadeOutAndLoadScene(2.0f, "OnlineLobby");
        }
        else
        {
            PopupVoiceHelper.Instance.ShowPopup(true);
        }
    }

    /// <summary>
    /// This path has no mods check and no first-launch check.
    /// </summary>
    public void FadeOutAndLoadGalleryScene()
    {
        MainMenuColliderHelper.DisableColliders();
        FaderManager.Instance.FadeOutAndLoadScene(2.0f, "Gallery");
    }

    public void FadeOutAndQuit()
    {
        FaderManager.Instance.FadeOutAndQuit(2.0f, false);
    }

    /// <summary>
    /// Each volume change calls GeneralManager first and animates afterwards, because the animation
    /// reads the level back from PlayerPrefs.
    /// </summary>
    public void IncreaseVolumeMusic()
    {
        GeneralManager.Instance.IncreaseVolumeMusic();
        AnimateMusicBar();
    }

    public void DecreaseVolumeMusic()
    {
        GeneralManager.Instance.DecreaseVolumeMusic();
        AnimateMusicBar();
    }

    public void IncreaseVolumeSfx()
    {
        GeneralManager.Instance.IncreaseVolumeSfx();
        AnimateSfxBar();
    }

    public void DecreaseVolumeSfx()
    {
        GeneralManager.Instance.DecreaseVolumeSfx();
        AnimateSfxBar();
    }

    /// <summary>
    /// The label is set directly rather than read back from PlayerPrefs.
    /// </summary>
    public void EnableVoicesSfx()
    {
        GeneralManager.Instance.EnableVoicesSfx();
        VoiceEnabledLabel.text = "ON";
    }

    public void DisableVoicesSfx()
    {
        GeneralManager.Instance.DisableVoicesSfx();
        VoiceEnabledLabel.text = "OFF";
    }

    /// <summary>
    /// GetInt with no default returns 0 for a missing VoiceEnabled key, so a missing key counts as
    /// off and the toggle turns voices on.
    /// </summary>
    public void ToggleVoicesSfx()
    {
        if (PlayerPrefs.GetInt("VoiceEnabled") != 0)
        {
            GeneralManager.Instance.DisableVoicesSfx();
            VoiceEnabledLabel.text = "OFF";
        }
        else
        {
            GeneralManager.Instance.EnableVoicesSfx();
            VoiceEnabledLabel.text = "ON";
        }
    }

    /// <summary>
    /// Moves to the next language by numeric enum value and wraps at 2: id 0 becomes 1, and id 1
    /// becomes 2, which wraps to 0. The switch maps the id back through ELanguage, and any id that
    /// is not English or Chinese only logs.
    /// </summary>
    public void AdvanceChangeLanguage()
    {
        int lCurrentLanguageId = (int)(ELanguage)Enum.Parse(typeof(ELanguage), PlayerPrefs.GetString("GameLanguage", "English"));
        lCurrentLanguageId++;
        if (lCurrentLanguageId >= 2)
            lCurrentLanguageId = 0;

        switch ((ELanguage)lCurrentLanguageId)
        {
            case ELanguage.English:
                ChangeLanguageEnglish();
                break;
            case ELanguage.Chinese:
                ChangeLanguageChinese();
                break;
            default:
                Debug.Log("LANGUAGE NOT FOUND");
                break;
        }
    }

    /// <summary>
    /// Mirror of AdvanceChangeLanguage: id 0 becomes -1 and wraps to 1.
    /// </summary>
    public void GoBackChangeLanguage()
    {
        int lCurrentLanguageId = (int)(ELanguage)Enum.Parse(typeof(ELanguage), PlayerPrefs.GetString("GameLanguage", "English"));
        lCurrentLanguageId--;
        if (lCurrentLanguageId < 0) 
            lCurrentLanguageId = 1;
        
        switch ((ELanguage)lCurrentLanguageId)
        {
            case ELanguage.English:
                ChangeLanguageEnglish();
                break;
            case ELanguage.Chinese:
                ChangeLanguageChinese();
                break;
            default:
                Debug.Log("LANGUAGE NOT FOUND");
                break;
        }
    }


    /// <summary>
    /// The language change goes through GeneralManager first, so UpdateTexturesByLanguage sees the
    /// new GameLanguage.
    /// </summary>
    public void ChangeLanguageEnglish()
    {
        GeneralManager.Instance.ChangeLanguageEnglish();
        LanguageSettingLabel.text = "ENGLISH";
        ChineseDLCNotice.SetActive(false);
        UpdateTexturesByLanguage();
    }

    public void ChangeLanguageChinese()
    {
        GeneralManager.Instance.ChangeLanguageChinese();
        LanguageSettingLabel.text = "简体中文";
        // For Chinese, the DLC notice follows the DLC check directly.
        ChineseDLCNotice.SetActive(CheckDlcWrapper.HasDlcInstalled_ST());
        UpdateTexturesByLanguage();
    }

    /// <summary>
    /// Visits every language-aware sprite and button under the first UIRoot, including inactive
    /// ones (the true argument), so hidden panels are updated too. English restores the originals,
    /// and any other language forces a recheck.
    /// </summary>
    void UpdateTexturesByLanguage()
    {
        if (GeneralManager.Instance.GameLanguage == ELanguage.English)
        {
            TextureByLanguage_UiSprite[] lUi_TByLang_Sprites = UIRoot.list[0].GetComponentsInChildren<TextureByLanguage_UiSprite>(true);
            for (int lUi_TByLang_Sprite_Index = 0; lUi_TByLang_Sprite_Index < lUi_TByLang_Sprites.Length; ++lUi_TByLang_Sprite_Index)
            {
                lUi_TByLang_Sprites[lUi_TByLang_Sprite_Index].TryRestoreOriginal();
            }

            TextureByLanguage_Button[] lUi_TByLang_Buttons = UIRoot.list[0].GetComponentsInChildren<TextureByLanguage_Button>(true);
            for (int lUi_TByLang_Button_Index = 0; lUi_TByLang_Button_Index < lUi_TByLang_Buttons.Length; ++lUi_TByLang_Button_Index)
            {
                lUi_TByLang_Buttons[lUi_TByLang_Button_Index].TryRestoreOriginal();
            }
        }
        else
        {
            TextureByLanguage_UiSprite[] lUi_TByLang_Sprites = UIRoot.list[0].GetComponentsInChildren<TextureByLanguage_UiSprite>(true);
            for (int lUi_TByLang_Sprite_Index = 0; lUi_TByLang_Sprite_Index < lUi_TByLang_Sprites.Length; ++lUi_TByLang_Sprite_Index)
            {
                lUi_TByLang_Sprites[lUi_TByLang_Sprite_Index].ForceRecheck();
            }

            TextureByLanguage_Button[] lUi_TByLang_Buttons = UIRoot.list[0].GetComponentsInChildren<TextureByLanguage_Button>(true);
            for (int lUi_TByLang_Button_Index = 0; lUi_TByLang_Button_Index < lUi_TByLang_Buttons.Length; ++lUi_TByLang_Button_Index)
            {
                lUi_TByLang_Buttons[lUi_TByLang_Button_Index].ForceRecheck();
            }
        }
    }

    /// <summary>
    /// The stored WindowedMode value decides which way to switch, and it is read before
    /// GeneralManager changes it. The tag text is copied from the F or W reference label.
    /// </summary>
    public void ToggleWindowMode()
    {
        if (PlayerPrefs.GetInt("WindowedMode", 0) != 0)
        {
            GeneralManager.Instance.SetWindowedMode(false);
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_F.text;
            WindowedSettingsParent.SetActive(false);
        }
        else
        {
            GeneralManager.Instance.SetWindowedMode(true);
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_W.text;
            WindowedSettingsParent.SetActive(true);
            WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 1024) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 576);
        }
    }

    /// <summary>
    /// GeneralManager picks the new size. The label re-reads it from PlayerPrefs, with 1024 x 576
    /// as the default.
    /// </summary>
    public void ReduceWindowedResolution()
    {
        GeneralManager.Instance.ChangeWindowedResolution(false);
        WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 1024) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 576);
    }

    public void IncreaseWindowedResolution()
    {
        GeneralManager.Instance.ChangeWindowedResolution(true);
        WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 1024) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 576);
    }

    /// <summary>
    /// Compares the stored monitor before and after GeneralManager's change, so the restart notice
    /// appears only when the index actually moved. Once shown, it stays until the panel is opened
    /// or closed again, even if the player goes back to the first display.
    /// </summary>
    public void ReduceDisplayScreen()
    {
        int lOldDisplay = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
        GeneralManager.Instance.ChangeDisplayScreen(false);
        DisplayNumberTagLabel.text = (PlayerPrefs.GetInt("UnitySelectMonitor", 0) + 1).ToString();
        if (PlayerPrefs.GetInt("UnitySelectMonitor", 0) != lOldDisplay)
            RestartGameNotice.SetActive(true);
    }

    /// <summary>
    /// Same as ReduceDisplayScreen, in the other direction.
    /// </summary>
    public void IncreaseDisplayScreen()
    {
        int lOldDisplay = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
        GeneralManager.Instance.ChangeDisplayScreen(true);
        DisplayNumberTagLabel.text = (PlayerPrefs.GetInt("UnitySelectMonitor", 0) + 1).ToString();
        if (PlayerPrefs.GetInt("UnitySelectMonitor", 0) != lOldDisplay)
            RestartGameNotice.SetActive(true);
    }

    /// <summary>
    /// Flips IsBlurDisabled directly in PlayerPrefs. The label shows the opposite of the stored
    /// flag, so 0 means ON.
    /// </summary>
    public void ToggleBlur()
    {
        if (PlayerPrefs.GetInt("IsBlurDisabled", 0) != 0)
        {
            PlayerPrefs.SetInt("IsBlurDisabled", 0);
            BlurTagLabel.text = "ON";
        }
        else
        {
            PlayerPrefs.SetInt("IsBlurDisabled", 1);
            BlurTagLabel.text = "OFF";
        }
    }
    
    public void TryDeleteProgress()
    {
        PopupDeleteProgressHelper.Instance.TogglePopup();
    }

    /// <summary>
    /// Shows at most one pending error popup, in priority order: save-file creation error,
    /// corrupted progress, security copy used, then mod tool not allowed. Each flag key is deleted
    /// when its popup is shown, so it appears once; lower-priority flags stay stored for a later
    /// call. Nothing is shown or deleted while another popup is open or PopupHelper is missing.
    /// </summary>
    public void CheckPopups()
    {
        if (PopupHelper.Instance == null || PopupHelper.Instance.IsPopupShowed() == true)
        {
            return;
        }

        //Error on creating process file
        if (PlayerPrefs.GetInt("UserDataCreateError", 0) != 0)
        {
            PlayerPrefs.DeleteKey("UserDataCreateError");
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId("nosavefile");
            }
        }
        //Corrupted process file
        else if (PlayerPrefs.GetInt("LoadingProgressError", 0) != 0)
        {
            PlayerPrefs.DeleteKey("LoadingProgressError");
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId("savecorrupted");
            }
        }
        //Using Security process file
        else if (PlayerPrefs.GetInt("LoadingProgressUsedSecurity", 0) != 0)
        {
            PlayerPrefs.DeleteKey("LoadingProgressUsedSecurity");
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId("securityfileused");
            }
        }
        //Modtool not allowed
        else if (PlayerPrefs.GetInt("modtoolnotallowed", 0) == 1)
        {
            PlayerPrefs.DeleteKey("modtoolnotallowed");
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId("modtoolnotallowed");
            }
        }
    }

    /// <summary>
    /// Seeds tile sprites so that neighbouring diagonals draw from different halves of a shuffled
    /// sprite list. Cells on odd _Left diagonals cycle through the first half, and cells on even
    /// ones cycle through the second half.
    /// </summary>
    void InitSpritesInDiagonals()
    {
        // The shuffle works on a copy, so SpritesPossibleToUse itself keeps its order.
        List<Sprite> lSpritesPossibleCopy = new List<Sprite>(SpritesPossibleToUse);
        int n = lSpritesPossibleCopy.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            Sprite lTempSprite = lSpritesPossibleCopy[k];
            lSpritesPossibleCopy[k] = lSpritesPossibleCopy[n];
            lSpritesPossibleCopy[n] = lTempSprite;
        }

        mSpritesPossibleRandomized = new List<Sprite>(lSpritesPossibleCopy);

        List<int> lAlreadySetSpritesIndex = new List<int>();
        // Example with 6 sprites: lSpritesLeftA is 3, odd diagonals cycle through indexes 0, 1, 2
        // and even ones through 3, 4, 5. With one sprite, both halves use index 0. An empty list
        // makes the first lookup throw.
        int lSpritesLeftA = mSpritesPossibleRandomized.Count / 2;

        int lCountA = 0;
        int lCountB = lSpritesLeftA;
        // Each cell a starts a walk down its _Left diagonal. Cells already painted by an earlier
        // walk are skipped, so each cell gets exactly one sprite and the counters advance in
        // diagonal order.
        for (int a = 0; a < mMosaicCellSprites.Count; a ++)
        {
            int lCurrentIndex = a;
            int lChangeLine;
            do
            {
                if (!lAlreadySetSpritesIndex.Contains(lCurrentIndex))
                {
                    if ((GetDiagonalForCellIndex_Left(lCurrentIndex) % 2) != 0)
                    {
                        mMosaicCellSprites[lCurrentIndex].sprite2D = mSpritesPossibleRandomized[lCountA];
                        lCountA++;
                        if (lCountA >= lSpritesLeftA)
                            lCountA = 0;
                    }
                    else
                    {
                        mMosaicCellSprites[lCurrentIndex].sprite2D = mSpritesPossibleRandomized[lCountB];
                        lCountB++;
                        if (lCountB >= mSpritesPossibleRandomized.Count)
                            lCountB = lSpritesLeftA;
                    }
                    lAlreadySetSpritesIndex.Add(lCurrentIndex);
                }


                // Steps down the _Left diagonal. Odd rows are shifted half a cell right, so from
                // an odd row the next cell is mColumnsCount + 1 ahead, and from an even row it is
                // mColumnsCount ahead. With 5 columns, cell 1 (row 0) leads to 6 (row 1), then to
                // 12 (row 2).
                if (((lCurrentIndex / mColumnsCount) % 2) == 1)
                {
                    lChangeLine = (mColumnsCount + 1);
                }
                else
                {
                    lChangeLine = mColumnsCount;
                }
                lCurrentIndex += lChangeLine;
            }
            while (lCurrentIndex < mMosaicCellSprites.Count && (GetDiagonalForCellIndex_Left(a) == GetDiagonalForCellIndex_Left(lCurrentIndex)));
        }
    }

    /// <summary>
    /// Builds the staggered grid that covers the camera view plus a margin. Rows run top to bottom
    /// with mColumnsCount cells each, and every second row (1, 3, ...) is shifted half a cell
    /// right. It also sets the two slide vectors and the length of one diagonal step.
    /// </summary>
    void CalculateCellsPositions()
    {
        mMosaicCellPositions.Clear();

        mColumnsCount = 0;
        mMovementVector_Left = Vector3.zero;
        mMovementVector_Right = Vector3.zero;

        // Returns with an empty grid, so Awake creates no tiles.
        if (CellSize.x < 0.001f || CellSize.y < 0.001f)
        {
            Debug.Log("INVALID CELL SIZE!");
            return;
        }

        // Top-left screen corner in world space, moved half a cell left and up so the first tile
        // overhangs the corner.
        Vector2 lPositionStart = CameraToUse.ScreenToWorldPoint(new Vector2(0.0f, CameraToUse.pixelRect.height));
        lPositionStart += new Vector2(CellSize.x * -0.5f, CellSize.y * 0.5f);

        // Width and height are taken as twice the corner's distance from zero, which treats the
        // view as centred on the world origin.
        float lTotalWidth = Mathf.Abs(lPositionStart.x) * 2.0f;
        float lTotalHeight = Mathf.Abs(lPositionStart.y) * 2.0f;

        Vector2 lPositionCurrent = Vector2.zero;
        // Counts columns until the running x passes the width plus one cell. Example: width 10,
        // cell 1: x reaches 12 on the 12th step and 12 > 11, so mColumnsCount is 12 and
        // mHalfColumnsCount is 6.
        while(true)
        {
            mColumnsCount++;
            lPositionCurrent += Vector2.right * CellSize.x;

            if (lPositionCurrent.x > (lTotalWidth + CellSize.x))
            {
                break;
            }
        }

        mHalfColumnsCount = mColumnsCount / 2;

        lPositionCurrent = Vector2.zero;
        int lCurrentRow = 1;
        // Adds full rows until y drops below minus (height + one cell). Example: height 6, cell 1:
        // after row 8, y is -8 < -7, so there are 8 rows. Because the height is never negative, at
        // least two rows are made, which the distance to cell mColumnsCount below requires.
        while (true)
        {
            for (int i = 0; i < mColumnsCount; i++)
            {

                mMosaicCellPositions.Add(lPositionStart + lPositionCurrent);
                
                lPositionCurrent += Vector2.right * CellSize.x;
            }

            lPositionCurrent += Vector2.down * CellSize.y;
            // The next row's x offset is half a cell after an odd-numbered row (lCurrentRow counts
            // from 1) and zero otherwise, giving offsets 0, 0.5, 0, 0.5, and so on.
            lPositionCurrent.x = ((lCurrentRow % 2) == 1 ? CellSize.x * 0.5f : 0.0f);

            // After the first row, lPositionCurrent points from cell 0 to the first cell of row 1,
            // an offset of (0.5w, -h). _Left is that direction. _Right is the direction from cell
            // 1 to that same cell, (-0.5w, -h).
            if (lCurrentRow == 1)
            {
                mMovementVector_Left = (lPositionStart + lPositionCurrent - lPositionStart).normalized;
                mMovementVector_Right = (lPositionStart + lPositionCurrent - (lPositionStart + (Vector2.right * CellSize.x))).normalized;
            }
            
            lCurrentRow++;

            if (lPositionCurrent.y < (-lTotalHeight - CellSize.y))
            {
                break;
            }            
        }

        // Distance from cell 0 to cell mColumnsCount, the length of one diagonal step. With
        // CellSize (1,1) it is about 1.118.
        mCellsDiagonalDistance = Vector3.Distance(mMosaicCellPositions[0], mMosaicCellPositions[mColumnsCount]);
    }

    /// <summary>
    /// Moves the tiles every frame. Cells on odd diagonals of the current numbering move along the
    /// movement vector and cells on even diagonals move against it, so neighbouring diagonals slide
    /// past each other. CheckFixCellsOutOfBounds then wraps them.
    /// </summary>
    void Update ()
    {
        // The timer only requests a flip; the flip itself happens at the next wrap.
        if (TimeToChangeDirection_Random.y > 0.0f)
        {
            mChangeDirectionTimer -= Time.deltaTime;
            if (mChangeDirectionTimer <= 0.0f)
            {
                mChangeDirPending = true;
                mChangeDirectionTimer = UnityEngine.Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);
            }
        }
        
        // This frame's step is unit direction × deltaTime × CellsSpeed. mCellsDisplacement keeps
        // the running total so the wrap knows when a full step has passed.
        Vector3 lMovementVectorDir = (mDirectionFlag_Right ? (mMovementVector_Right * Time.deltaTime * CellsSpeed) : (mMovementVector_Left * Time.deltaTime * CellsSpeed));
        mCellsDisplacement = mCellsDisplacement + lMovementVectorDir;
        for (int i = 0; i < mMosaicCellTransforms.Count; i++)
        {
            // The C# remainder keeps the sign, so a negative diagonal id such as -1 gives -1 % 2 =
            // -1. Testing != 0 rather than == 1 counts such ids as odd.
            if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(i) % 2 != 0) ||
                (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(i) % 2 != 0))
            {
                mMosaicCellTransforms[i].position = mMosaicCellTransforms[i].position + lMovementVectorDir;
            }
            else
            {
                mMosaicCellTransforms[i].position = mMosaicCellTransforms[i].position - lMovementVectorDir;
            }
        }

        CheckFixCellsOutOfBounds();
    }

    /// <summary>
    /// Once the slide reaches one diagonal step, pulls every tile back by exactly one step (odd
    /// diagonals back, even diagonals forward) and keeps the remainder in mCellsDisplacement.
    /// FixMosaicSprites then shifts sprites one cell along each diagonal, so the picture continues
    /// without a jump. At most one step is corrected per call.
    /// </summary>
    void CheckFixCellsOutOfBounds()
    {
        if (mCellsDisplacement.magnitude >= mCellsDiagonalDistance)
        {
            Vector3 lMovementVectorDir = (mDirectionFlag_Right ? (mMovementVector_Right * mCellsDiagonalDistance) : (mMovementVector_Left * mCellsDiagonalDistance));
            mCellsDisplacement = mCellsDisplacement - lMovementVectorDir;
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(i) % 2 != 0) ||
                    (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(i) % 2 != 0))
                {
                    mMosaicCellTransforms[i].position = (mDirectionFlag_Right ? mMosaicCellTransforms[i].position - mMovementVector_Right * mCellsDiagonalDistance : mMosaicCellTransforms[i].position - mMovementVector_Left * mCellsDiagonalDistance);
                }
                else
                {
                    mMosaicCellTransforms[i].position = (mDirectionFlag_Right ? mMosaicCellTransforms[i].position + mMovementVector_Right * mCellsDiagonalDistance : mMosaicCellTransforms[i].position + mMovementVector_Left * mCellsDiagonalDistance);
                }
            }

            FixMosaicSprites();

            // A pending flip is applied only here, right after a wrap. The displacement resets,
            // the direction and diagonal numbering switch, and every tile snaps to its grid
            // position, dropping any remainder.
            if (mChangeDirPending == true)
            {
                mCellsDisplacement = Vector3.zero;
                mChangeDirPending = false;
                mDirectionFlag_Right = !mDirectionFlag_Right;
                for (int i = 0; i < mMosaicCellTransforms.Count; i++)
                {
                    mMosaicCellTransforms[i].position = mMosaicCellPositions[i];
                }
            }
        }
    }

    /// <summary>
    /// Shifts sprites one cell along each diagonal to match the one-step pull-back in
    /// CheckFixCellsOutOfBounds, and fills the cells left without a source. Odd diagonals, which
    /// move forward, copy from one cell up their diagonal and refill row 0. Even diagonals copy
    /// from one cell down and refill the bottom row. Refills come first from a shuffled list from
    /// CalculateNewSpritesForBorder; once that runs out, each cell gets the sprite recorded from
    /// the far end of its diagonal before the shift.
    /// </summary>
    void FixMosaicSprites()
    {
        List<Sprite> lSpritesForBorder = CalculateNewSpritesForBorder();
        if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
        {
            // Fisher–Yates shuffle, so border sprites land in random cells.
            int n = lSpritesForBorder.Count;
            while (n > 1)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                Sprite lTempSprite = lSpritesForBorder[k];
                lSpritesForBorder[k] = lSpritesForBorder[n];
                lSpritesForBorder[n] = lTempSprite;
            }
        }

        List<int> lSpriteToFixIndexes = new List<int>();
        List<Sprite> lSpriteTemp = new List<Sprite>();

        // The two branches mirror each other. Between rows, the _Right numbering steps by
        // mColumnsCount - 1 or mColumnsCount, and the _Left numbering by mColumnsCount or
        // mColumnsCount + 1.
        if (mDirectionFlag_Right)
        {
            // Pass 1 for odd diagonals finds cells with no cell above them on the diagonal. Only
            // row 0 qualifies, because from row 1 a step back of mColumnsCount - 1 never goes
            // below zero. For each such cell it records the sprite at the bottom end of its
            // diagonal before anything is overwritten.
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((GetDiagonalForCellIndex_Right(i) % 2) != 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1)
                    {
                        lValueToAdd = mColumnsCount - 1;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    if ((i - lValueToAdd) < 0)
                    {
                        int lOriginalCheckIndex = i;
                        lValueToAdd = 0;
                        // Walks down the _Right diagonal (mColumnsCount from odd rows,
                        // mColumnsCount - 1 from even rows) until it leaves the grid or the
                        // diagonal, then steps back once to the last cell still on it.
                        do
                        {
                            if (((lOriginalCheckIndex / mColumnsCount) % 2) == 1)
                            {
                                lValueToAdd = mColumnsCount;
                            }
                            else
                            {
                                lValueToAdd = mColumnsCount - 1;
                            }
                            lOriginalCheckIndex += lValueToAdd;
                        }
                        while (lOriginalCheckIndex < mMosaicCellSprites.Count && (GetDiagonalForCellIndex_Right(i) == GetDiagonalForCellIndex_Right(lOriginalCheckIndex)));

                        lOriginalCheckIndex -= lValueToAdd;
                        if (lOriginalCheckIndex < mMosaicCellSprites.Count)
                        {
                            lSpriteToFixIndexes.Add(i);
                            lSpriteTemp.Add(mMosaicCellSprites[lOriginalCheckIndex].sprite2D);
                        }

                    }
                }
            }

            // Pass 2 copies each sprite from the cell above. Iterating from the last index down
            // matters, because each source has a lower index and so has not yet been overwritten
            // in this pass.
            for (int i = (mMosaicCellTransforms.Count - 1); i >= 0; i--)
            {
                if ((GetDiagonalForCellIndex_Right(i) % 2) != 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1)
                    {
                        lValueToAdd = mColumnsCount - 1;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    if ((i - lValueToAdd) >= 0)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i - lValueToAdd].sprite2D;
                    }
                }
            }

            // Pass 3 refills the recorded cells, taking border sprites first and falling back to
            // the sprite recorded from the far end of the diagonal.
            for (int i = 0; i < lSpriteToFixIndexes.Count; i ++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpriteTemp[i];
            }

            lSpriteToFixIndexes.Clear();
            lSpriteTemp.Clear();

            // The same steps for even diagonals, which moved the other way. Cells whose next cell
            // down lies past the end of the list, in the bottom row, record the sprite at the top
            // of their diagonal, found by walking up.
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((GetDiagonalForCellIndex_Right(i) % 2) == 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1 || (i % mColumnsCount) == 0)
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount - 1;
                    }
                    if ((i + lValueToAdd) >= mMosaicCellSprites.Count)
                    {
                        int lOriginalCheckIndex = i;
                        lValueToAdd = 0;
                        do
                        {
                            if (((lOriginalCheckIndex / mColumnsCount) % 2) == 1)
                            {
                                lValueToAdd = mColumnsCount - 1;
                            }
                            else
                            {
                                lValueToAdd = mColumnsCount;
                            }
                            lOriginalCheckIndex -= lValueToAdd;
                        }
                        while (lOriginalCheckIndex >= 0 && (GetDiagonalForCellIndex_Right(i) == GetDiagonalForCellIndex_Right(lOriginalCheckIndex)));

                        lOriginalCheckIndex += lValueToAdd;
                        if (lOriginalCheckIndex < mMosaicCellSprites.Count)
                        {
                            lSpriteToFixIndexes.Add(i);
                            lSpriteTemp.Add(mMosaicCellSprites[lOriginalCheckIndex].sprite2D);
                        }
                    }
                }
            }

            // Copies each sprite from the cell below in ascending order. Sources have higher
            // indexes, so they are still unmodified when read.
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((GetDiagonalForCellIndex_Right(i) % 2) == 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1)
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount - 1;
                    }
                    if ((i + lValueToAdd) < mMosaicCellSprites.Count)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i + lValueToAdd].sprite2D;
                    }
                }
            }

            // The border list is shared by both halves, so sprites left over from the odd pass are
            // used here first.
            for (int i = 0; i < lSpriteToFixIndexes.Count; i++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpriteTemp[i];
            }
        }
        else
        {
            // Left-direction branch: the same passes, stepping up by mColumnsCount from odd rows
            // and by mColumnsCount + 1 from even rows. Again only row 0 lacks a cell above.
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((GetDiagonalForCellIndex_Left(i) % 2) != 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1)
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount + 1;
                    }
                    if ((i - lValueToAdd) < 0)
                    {
                        int lOriginalCheckIndex = i;
                        lValueToAdd = 0;
                        do
                        {
                            if (((lOriginalCheckIndex / mColumnsCount) % 2) == 1)
                            {
                                lValueToAdd = mColumnsCount + 1;
                            }
                            else
                            {
                                lValueToAdd = mColumnsCount;
                            }
                            lOriginalCheckIndex += lValueToAdd;
                        }
                        while (lOriginalCheckIndex < mMosaicCellSprites.Count && (GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(lOriginalCheckIndex)));

                        lOriginalCheckIndex -= lValueToAdd;
                        if (lOriginalCheckIndex < mMosaicCellSprites.Count)
                        {
                            lSpriteToFixIndexes.Add(i);
                            lSpriteTemp.Add(mMosaicCellSprites[lOriginalCheckIndex].sprite2D);
                        }

                    }
                }
            }

            for (int i = (mMosaicCellTransforms.Count - 1); i >= 0; i--)
            {
                if ((GetDiagonalForCellIndex_Left(i) % 2) != 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1)
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount + 1;
                    }
                    if ((i - lValueToAdd) >= 0)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i - lValueToAdd].sprite2D;
                    }
                }
            }

            for (int i = 0; i < lSpriteToFixIndexes.Count; i++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpriteTemp[i];
            }

            lSpriteToFixIndexes.Clear();
            lSpriteTemp.Clear();

            // Bottom-row cells of even _Left diagonals record the sprite at the top of their
            // diagonal before the ascending copy below overwrites anything.
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((GetDiagonalForCellIndex_Left(i) % 2) == 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1 || (i % mColumnsCount) == 0)
                    {
                        lValueToAdd = mColumnsCount + 1;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    if ((i + lValueToAdd) >= mMosaicCellSprites.Count)
                    {
                        int lOriginalCheckIndex = i;
                        lValueToAdd = 0;
                        do
                        {
                            if (((lOriginalCheckIndex / mColumnsCount) % 2) == 1)
                            {
                                lValueToAdd = mColumnsCount;
                            }
                            else
                            {
                                lValueToAdd = mColumnsCount + 1;
                            }
                            lOriginalCheckIndex -= lValueToAdd;
                        }
                        while (lOriginalCheckIndex >= 0 && (GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(lOriginalCheckIndex)));

                        lOriginalCheckIndex += lValueToAdd;
                        if (lOriginalCheckIndex < mMosaicCellSprites.Count)
                        {
                            lSpriteToFixIndexes.Add(i);
                            lSpriteTemp.Add(mMosaicCellSprites[lOriginalCheckIndex].sprite2D);
                        }
                    }
                }
            }

            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((GetDiagonalForCellIndex_Left(i) % 2) == 0)
                {
                    int lValueToAdd = 0;
                    if (((i / mColumnsCount) % 2) == 1)
                    {
                        lValueToAdd = mColumnsCount + 1;
                    }
                    else
                    {
                        lValueToAdd = mColumnsCount;
                    }
                    if ((i + lValueToAdd) < mMosaicCellSprites.Count)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i + lValueToAdd].sprite2D;
                    }
                }
            }

            for (int i = 0; i < lSpriteToFixIndexes.Count; i++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                    mMosaicCellSprites[lSpriteToFixIndexes[i]].sprite2D = lSpriteTemp[i];
            }
        }

    }

    /// <summary>
    /// Numbers the diagonal through a cell that runs along mMovementVector_Right. It walks up the
    /// diagonal to row 0 and returns that column, 0 to mColumnsCount - 1. Going up, an odd row
    /// steps back mColumnsCount - 1 and an even row steps back mColumnsCount. Diagonals that start
    /// on the right edge get ids mColumnsCount, mColumnsCount + 1, and so on. Example with 5
    /// columns: cell 14 (row 2, column 4) steps to 9, the last cell of row 1, which gets id 5; cell
    /// 19, the last of row 3, gets 6.
    /// </summary>
    int GetDiagonalForCellIndex_Right(int aIndex)
    {
        int lRetVal = aIndex;
        while (lRetVal >= mColumnsCount)
        {
            // The last cell of an odd row has no cell above it on this diagonal, because the row
            // is shifted right. lTimes counts the 2 × mColumnsCount blocks needed to reach it: for
            // 5 columns, 9 gives 1 (id 5) and 19 gives 2 (id 6). The ids keep alternating parity
            // across the edge.
            if ((lRetVal % (mColumnsCount * 2)) == ((mColumnsCount * 2) - 1))
            {
                int lTemp = lRetVal;
                int lTimes = 0;
                while (lTemp > -1)
                {
                    lTemp = lTemp - (mColumnsCount * 2);
                    lTimes++;
                }
                lRetVal = mColumnsCount + lTimes - 1;
                break;
            }
            else if (((lRetVal / mColumnsCount) % 2) == 1)
            {
                lRetVal -= (mColumnsCount - 1);
            }
            else
            {
                lRetVal -= mColumnsCount;
            }
        }
        return lRetVal;
    }

    /// <summary>
    /// The same idea for diagonals along mMovementVector_Left: walk up (back mColumnsCount from odd
    /// rows, mColumnsCount + 1 from even rows) to row 0 and return the column. Diagonals that start
    /// at the left edge of an even row get negative ids. Example with 5 columns: cell 16 goes 11,
    /// 5, 0 and gets id 0; cells 10 and 15 get -1; cell 20 gets -2.
    /// </summary>
    int GetDiagonalForCellIndex_Left(int aIndex)
    {
        int lRetVal = aIndex;
        while (lRetVal >= mColumnsCount)
        {
            // First cell of an even row from row 2 on, which has no cell up and to the left.
            // lTimes equals index / (2 × mColumnsCount), so 10 gives 1 and 20 gives 2. The value
            // is negated so that -1 sits next to id 0 with the opposite parity.
            if ((lRetVal % (mColumnsCount * 2)) == 0)
            {
                int lTemp = lRetVal;
                int lTimes = 0;
                while (lTemp > 0)
                {
                    lTemp = lTemp - (mColumnsCount * 2);
                    lTimes++;
                }
                lRetVal = -lTimes;
                break;
            }
            else if (((lRetVal / mColumnsCount) % 2) == 1)
            {
                lRetVal -= mColumnsCount;
            }
            else
            {
                lRetVal -= (mColumnsCount + 1);
            }
        }
         return lRetVal;
    }

    /// <summary>
    /// Chooses fresh sprites for a wrap, favouring sprites that are scarce on screen. It recounts
    /// every tile's sprite and may add one rare sprite. It then walks SpritesPossibleToUse in array
    /// order: 3 copies of a sprite seen at most 3 times, 2 copies for 4 to 6, 1 for 7 to 10, none
    /// above that. It stops once the list holds mHalfColumnsCount, and returns null when nothing
    /// was added.
    /// </summary>
    List<Sprite> CalculateNewSpritesForBorder()
    {
        List<Sprite> lRetVal = null;

        for (int i = 0; i < SpritesPossibleToUse.Length; i ++)
            mSpritesCountDict[SpritesPossibleToUse[i]] = 0;

        for (int i = 0; i < SpritesRareToUse.Length; i++)
            mSpritesCountDict[SpritesRareToUse[i]] = 0;

        bool larePariasOnScreen = false;
        for (int i = 0; i < mMosaicCellSprites.Count; i ++)
        {
            // A tile showing a sprite that is not a key throws KeyNotFoundException. The keys
            // cover both in-use arrays.
            mSpritesCountDict[mMosaicCellSprites[i].sprite2D]++;

            if (larePariasOnScreen == false)
            {
                for (int j = 0; j < SpritesRareToUse.Length; j ++)
                {
                    if (mMosaicCellSprites[i].sprite2D == SpritesRareToUse[j])
                    {
                        larePariasOnScreen = true;
                        break;
                    }
                }
            }
        }
        // When no rare sprite is visible, a 40% chance (Random.value lies in [0,1]) adds the next
        // one from the shuffled rare array, at the front of the list. An empty rare array makes
        // this index throw.
        if (larePariasOnScreen == false && UnityEngine.Random.value < 0.4f)
        {
            if (lRetVal == null)
                lRetVal = new List<Sprite>();
            lRetVal.Add(SpritesRareToUse[lRareIndex]);
            lRareIndex ++;
            if (lRareIndex >= SpritesRareToUse.Length)
                lRareIndex = 0;
        }

        // Example with mHalfColumnsCount 6 and counts 2, 5, 12, 8: A is added three times and B
        // twice, C is skipped, D is added once, and the loop stops at 6. Because of the cap and
        // the array order, sprites early in the array get first claim.
        for (int i = 0; i < SpritesPossibleToUse.Length; i ++ )
        {
            int lSpriteCount = mSpritesCountDict[SpritesPossibleToUse[i]];
            if (lSpriteCount <= 3)
            {
                if (lRetVal == null)
                    lRetVal = new List<Sprite>();
                lRetVal.Add(SpritesPossibleToUse[i]);
                if (lRetVal.Count >= mHalfColumnsCount)
                    break;
                lRetVal.Add(SpritesPossibleToUse[i]);
                if (lRetVal.Count >= mHalfColumnsCount)
                    break;
                lRetVal.Add(SpritesPossibleToUse[i]);
                if (lRetVal.Count >= mHalfColumnsCount)
                    break;
            }
            else if (lSpriteCount <= 6)
            {
                if (lRetVal == null)
                    lRetVal = new List<Sprite>();
                lRetVal.Add(SpritesPossibleToUse[i]);
                if (lRetVal.Count >= mHalfColumnsCount)
                    break;
                lRetVal.Add(SpritesPossibleToUse[i]);
                if (lRetVal.Count >= mHalfColumnsCount)
                    break;
            }
            else if (lSpriteCount <= 10)
            {
                if (lRetVal == null)
                    lRetVal = new List<Sprite>();
                lRetVal.Add(SpritesPossibleToUse[i]);
                if (lRetVal.Count >= mHalfColumnsCount)
                    break;
            }
        }
        return lRetVal;
    }

    /// <summary>
    /// Setter for other code. Start overwrites the value with its own check, so a call made before
    /// Start has no lasting effect.
    /// </summary>
    public void SetHasModWorkshopItemsLoaded(bool aHasItems)
    {
        this.mHasModWorkshopItemsLoaded = aHasItems;
    }

    /// <summary>
    /// Caches the TweenPosition of each animated widget in the hidden fields. It must have run
    /// before any menu transition, since the transitions read these fields directly. GetComponent
    /// returns null for a widget that has no TweenPosition.
    /// </summary>
    public void SetUiReferences()
    {
        LogoTweenP = LogoSprite.GetComponent<TweenPosition>();
        PlayButtonTweenP = PlayButton.GetComponent<TweenPosition>();
        OnlineButtonTweenP = OnlineButton.GetComponent<TweenPosition>();
        GalleryButtonTweenP = GalleryButton.GetComponent<TweenPosition>();
        SettingsButtonTweenP = SettingsButton.GetComponent<TweenPosition>();
        QuitButtonTweenP = QuitButton.GetComponent<TweenPosition>();
        ModtoolButtonTweenP = ModtoolButton.GetComponent<TweenPosition>();
        MusicLabelTweenP = MusicLabel.GetComponent<TweenPosition>();
        MusicUpButtonTweenP = MusicUpButton.GetComponent<TweenPosition>();
        MusicBarTweenP = MusicBar.GetComponent<TweenPosition>();
        MusicDownButtonTweenP = MusicDownButton.GetComponent<TweenPosition>();
        SfxLabelTweenP = SfxLabel.GetComponent<TweenPosition>();
        SfxUpButtonTweenP = SfxUpButton.GetComponent<TweenPosition>();
        SfxBarTweenP = SfxBar.GetComponent<TweenPosition>();
        SfxDownButtonTweenP = SfxDownButton.GetComponent<TweenPosition>();
        EnableVoiceButtonTweenP = EnableVoiceButton.GetComponent<TweenPosition>();
        VoiceEnabledTagTweenP = VoiceEnabledTag.GetComponent<TweenPosition>();
        DisableVoiceButtonTweenP = DisableVoiceButton.GetComponent<TweenPosition>();
        VoiceLabelTweenP = VoiceLabel.GetComponent<TweenPosition>();
        LanguageLabelTweenP = LanguageLabel.GetComponent<TweenPosition>();
        LanguageLeftTweenP = LanguageLeftButton.GetComponent<TweenPosition>();
        LanguageTagTweenP = LanguageSettingTag.GetComponent<TweenPosition>();
        LanguageRightTweenP = LanguageRightButton.GetComponent<TweenPosition>();
        WindowLabelTweenP = WindowLabel.GetComponent<TweenPosition>();
        WindowLeftTweenP = WindowLeftButton.GetComponent<TweenPosition>();
        WindowTagTweenP = WindowTagLabel.GetComponent<TweenPosition>();
        WindowRightTweenP = WindowRightButton.GetComponent<TweenPosition>();
        WindowedLeftTweenP = WindowedLeftButton.GetComponent<TweenPosition>();
        WindowedTagTweenP = WindowedTagLabel.GetComponent<TweenPosition>();
        WindowedRightTweenP = WindowedRightButton.GetComponent<TweenPosition>();
        DisplayLabelTweenP = DisplayLabel.GetComponent<TweenPosition>();
        DisplayLeftTweenP = DisplayLeftButton.GetComponent<TweenPosition>();
        DisplayTagTweenP = DisplayTagLabel.GetComponent<TweenPosition>();
        DisplayRightTweenP = DisplayRightButton.GetComponent<TweenPosition>();
        BlurLabelTweenP = BlurLabel.GetComponent<TweenPosition>();
        BlurLeftTweenP = BlurLeftButton.GetComponent<TweenPosition>();
        BlurTagTweenP = BlurTag.GetComponent<TweenPosition>();
        BlurRightTweenP = BlurRightButton.GetComponent<TweenPosition>();
        DeleteProgressButtonTweenP = DeleteProgressButton.GetComponent<TweenPosition>();
        BackSettingsButtonTweenP = BackSettingsButton.GetComponent<TweenPosition>();
    }

    /// <summary>
    /// Clears the static handle so callers do not reach a destroyed instance through it.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }
}
