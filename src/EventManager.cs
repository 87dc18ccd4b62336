/*
 * Holds the state and scene references of an event system as one component that publishes itself
 * through the static Instance. Awake sets up the history, continuity, speaker, transition and
 * stat-change collections and caches UI components. It also precomputes which event indices are
 * reached as continuations of other events. Start fills in the expansion of every secret ending
 * recorded in saved progress. ResetGame prepares a new run: it clears per-run history, then
 * rebuilds the seen, failed, penalised and locked event index lists from saved progress by
 * matching names against the events after LastStandardEvent. Awake must run before ResetGame,
 * since ResetGame clears lists that Awake creates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UnityEngine;


public partial class EventManager : MonoBehaviour
{
    #region VARIABLES

    // singleton
    public static EventManager Instance;


	#region PERSISTENT VARIABLES

	// fade speeds
	private float mFadeOutSpeed = 2;
	private float mFadeInSpeed = 2;


    // random management
	private static UnityEngine.Random.State mSyncedState;


    // speakers sprites (editor fixed dimensions)
    private const int mSpeakerSpriteWidth_Unfocused = 680;
    /// <summary>
    /// The focused width exceeds the unfocused one by 54 pixels, about 8 percent (734 / 680 ≈
    /// 1.079), and both widths share the single aspect constant below.
    /// </summary>
    private const int mSpeakerSpriteWidth_Focused = 734;
    private const float mSpeakerSpriteAspect = 0.52593f;
    private const int mLargeSpeakerSpriteWidth_Unfocused = 890;
    /// <summary>
    /// For the large variant the focused width exceeds the unfocused one by 122 pixels, about 14
    /// percent (1012 / 890 ≈ 1.137), a bigger jump than for the normal sprite.
    /// </summary>
    private const int mLargeSpeakerSpriteWidth_Focused = 1012;
    private const float mLargeSpeakerSpriteAspect = 0.7037f;


    // speaker sprite order
    const int mSpriteOrderForFocused = 23;
    const int mSpriteOrderForUnfocused = 22;


    // standard event variables
    [HideInInspector]
    public int[]    Standard_Class_Blue;
    [HideInInspector]
    public int[]    Standard_Class_Green;
    [HideInInspector]
    public int[]    Standard_Class_Red;
    [HideInInspector]
    public int[]    Standard_Class_Yellow;
    [HideInInspector]
    public int[]    Standard_Gym_Blue;
    [HideInInspector]
    public int[]    Standard_Gym_Green;
    [HideInInspector]
    public int[]    Standard_Gym_Red;
    [HideInInspector]
    public int[]    Standard_Gym_Yellow;
    [HideInInspector]
    public int[]    Standard_Outdoors_Blue;
    [HideInInspector]
    public int[]    Standard_Outdoors_Green;
    [HideInInspector]
    public int[]    Standard_Outdoors_Red;
    [HideInInspector]
    public int[]    Standard_Outdoors_Yellow;
    [HideInInspector]
    public int[]    Standard_Auditorium_Blue;
    [HideInInspector]
    public int[]    Standard_Auditorium_Green;
    [HideInInspector]
    public int[]    Standard_Auditorium_Red;
    [HideInInspector]
    public int[]    Standard_Auditorium_Yellow;
    [HideInInspector]
    public int[]    Standard_Bathrooms_Blue;
    [HideInInspector]
    public int[]    Standard_Bathrooms_Green;
    [HideInInspector]
    public int[]    Standard_Bathrooms_Red;
    [HideInInspector]
    public int[]    Standard_Bathrooms_Yellow;
    /// <summary>
    /// The library has four sub-groups, each again split by the four colors, so the standard arrays
    /// number 36 in all: five plain locations times four colors, plus four library groups times
    /// four colors.
    /// </summary>
    [HideInInspector]
    public int[]    Standard_Library_KS_Blue;
    [HideInInspector]
    public int[]    Standard_Library_KS_Green;
    [HideInInspector]
    public int[]    Standard_Library_KS_Red;
    [HideInInspector]
    public int[]    Standard_Library_KS_Yellow;
    [HideInInspector]
    public int[]    Standard_Library_Poker_Blue;
    [HideInInspector]
    public int[]    Standard_Library_Poker_Green;
    [HideInInspector]
    public int[]    Standard_Library_Poker_Red;
    [HideInInspector]
    public int[]    Standard_Library_Poker_Yellow;
    [HideInInspector]
    public int[]    Standard_Library_Bitcoin_Blue;
    [HideInInspector]
    public int[]    Standard_Library_Bitcoin_Green;
    [HideInInspector]
    public int[]    Standard_Library_Bitcoin_Red;
    [HideInInspector]
    public int[]    Standard_Library_Bitcoin_Yellow;
    [HideInInspector]
    public int[]    Standard_Library_Scam_Blue;
    [HideInInspector]
    public int[]    Standard_Library_Scam_Green;
    [HideInInspector]
    public int[]    Standard_Library_Scam_Red;
    [HideInInspector]
    public int[]    Standard_Library_Scam_Yellow;


    // event default variables
    [HideInInspector]
    public int LastStandardEvent;


    // non standard ending variables
    [HideInInspector]
    public int Shopkeeper_SpecialCafeteria;
    [HideInInspector]
    public int DamienFight_BigPlotlineStart;
    [HideInInspector]
    public int DamienFight_SpecialCafeteria;


    // secret ending variables
    [HideInInspector]
    public int Blobert_Ending;
    [HideInInspector]
    public int Coven_Ending;
    [HideInInspector]
    public int Zgord_Ending;
    [HideInInspector]
    public int FirstCalculester_Ending;
    [HideInInspector]
    public int Shopkeeper_Ending;
    [HideInInspector]
    public int FourthWall_BigPlotlineStart;
    [HideInInspector]
    public int FourthWall_PollyScott_SpecialCafeteria;
    [HideInInspector]
    public int FourthWall_Liam_SpecialCafeteria;
    [HideInInspector]
    public int NarratorPlotline_BigPlotlineStart;
    [HideInInspector]
    public int Dahlia_Ending;
    [HideInInspector]
    public int Hunter_Ending;
    [HideInInspector]
    public int Faith_Ending;
    [HideInInspector]
    public int Hope_Ending;
    [HideInInspector]
    public int Narrator_Ending;


    // event manager settings
    [SerializeField]
    public CEventFlow[]                       Events;
    /// <summary>
    /// Awake assigns Events to this field, so both names refer to the same array instance and a
    /// change to an element through one is seen through the other until this field is reassigned.
    /// </summary>
    public CEventFlow[]                       EventsToUseRuntime;
    /// <summary>
    /// Awake copies this value into LastModEvent, so both start equal on every new component.
    /// </summary>
    [HideInInspector]
    public int                                LastVanillaEvent;
    [HideInInspector]
    public int                                LastModEvent;


    // secret ending events manager settings
    [SerializeField]
    public CSecretEndingConditions[]          SecretEndingsConditions;
    /// <summary>
    /// Like EventsToUseRuntime, Awake points this at the very same array as SecretEndingsConditions
    /// rather than a copy.
    /// </summary>
    public CSecretEndingConditions[]          SecretEndingsConditionsToUseRuntime;


    // event manager settings
    [SerializeField]
    public CTextArray[]                       Challenges;
    [HideInInspector]
    public int                                LastVanillaChallenge;


    // award manager settings
    [SerializeField]
    public CAward[]                         Awards;
    [HideInInspector]
    public int                              LastVanillaAward;


    // events public references
    public Sprite                SpriteOptionArrow_Blue;
    public Sprite                SpriteOptionArrow_Green;
    public Sprite                SpriteOptionArrow_Red;
    public Sprite                SpriteOptionArrow_Yellow;
    public Sprite                SpriteOptionDialogBox_Black;
    public Sprite                SpriteOptionDialogBox_Blue;
    public Sprite                SpriteOptionDialogBox_Green;
    public Sprite                SpriteOptionDialogBox_Red;
    public Sprite                SpriteOptionDialogBox_Yellow;
    public Sprite                SpriteSticker_Narrator;
    public Sprite                SpriteSticker_Damien;
    public Sprite                SpriteSticker_Liam;
    public Sprite                SpriteSticker_Scott;
    public Sprite                SpriteSticker_Vera;
    public Sprite                SpriteSticker_Polly;
    public Sprite                SpriteSticker_Miranda;
    public Sprite                SpriteSticker_Pheel;
    public Sprite                SpriteSticker_Zoe;
    public Sprite                SpriteSticker_Calculester;
    public Sprite                SpriteSticker_Shopkeeper;
    public Sprite                SpriteSticker_Coach;
    public Sprite                SpriteSticker_Coven;
    public Sprite                SpriteSticker_Hunter;
    public Sprite                SpriteSticker_Prince;
    public Sprite                SpriteSticker_WolfPack;
    public Sprite                SpriteSticker_Blobert;
    public Sprite                SpriteSticker_FirstCalculester;
    public Sprite                SpriteSticker_Faith;
    public Sprite                SpriteSticker_Hope;
    public Sprite                SpriteSticker_Couple;
    public Sprite                SpriteSticker_CoupleT;
    public Sprite                SpriteSticker_CoupleV;
    public Sprite                SpriteSticker_Leonard;
    public Sprite                SpriteSticker_Dahlia;
    public Sprite                SpriteSticker_Dmitri;
    public Sprite                SpriteSticker_Cult;
    public Sprite                SpriteSticker_FellowStudent;
    public Sprite                SpriteSticker_Bellanda;
    public Sprite                SpriteSticker_Norah;
    public Sprite                SpriteSticker_EvilFaith;
    public Sprite                SpriteSticker_OldHope1;
    public Sprite                SpriteSticker_OldHope2;
    public Sprite                SpriteSticker_OldHope3;
    public Sprite                SpriteSticker_Blue;
    public Sprite                SpriteSticker_Green;
    public Sprite                SpriteSticker_Red;
    public Sprite                SpriteSticker_Yellow;
    public Sprite                SpriteStatFeedback_Smarts_Good;
    public Sprite                SpriteStatFeedback_Smarts_Bad;
    public Sprite                SpriteStatFeedback_Boldness_Good;
    public Sprite                SpriteStatFeedback_Boldness_Bad;
    public Sprite                SpriteStatFeedback_Creativity_Good;
    public Sprite                SpriteStatFeedback_Creativity_Bad;
    public Sprite                SpriteStatFeedback_Charm_Good;
    public Sprite                SpriteStatFeedback_Charm_Bad;
    public Sprite                SpriteStatFeedback_Fun_Good;
    public Sprite                SpriteStatFeedback_Fun_Bad;
    public Sprite                SpriteStatFeedback_Money_Good;
    public Sprite                SpriteStatFeedback_Money_Bad;
    [HideInInspector]
    public GameObject            EventContainer;
    [HideInInspector]
    public GameObject            NormalEventContainer;
    [HideInInspector]
    public GameObject            OptionsEventContainer;
    [HideInInspector]
    public GameObject            BorderStickersContainer;
    [HideInInspector]
    public UILabel               EventTextLabel;
    [HideInInspector]
    public UILabel               EventTextOption1Label;
    [HideInInspector]
    public UILabel               EventTextOption2Label;
    [HideInInspector]
    public UI2DSprite            OptionArrow;
    [HideInInspector]
    public UIWidget              OptionArrowReference;
    [HideInInspector]
    public Transform             BoxOption1;
    [HideInInspector]
    public Transform             BoxOption2;
    [HideInInspector]
    public UI2DSprite            BoxOption1UiSprite;
    [HideInInspector]
    public UI2DSprite            BoxOption2UiSprite;
    /// <summary>
    /// Private and not serialized; Awake fills both from the UIButton on BoxOption1 and BoxOption2,
    /// so those transforms must carry that component.
    /// </summary>
    private UIButton             mBoxOption1Button;
    private UIButton             mBoxOption2Button;
    [HideInInspector]
    public UI2DSprite            UISprite_Frame;
    [HideInInspector]
    public UI2DSprite            UISprite_BG;
    [HideInInspector]
    public UI2DSprite            UISprite_FG;
    [HideInInspector]
    public UI2DSprite            UISprite_Player;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Solo_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Duo_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Duo_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Trio_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Trio_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Trio_3;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Quartet_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Quartet_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Quartet_3;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Quartet_4;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to2_T1_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to2_T2_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to2_T2_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to1_T1_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to1_T1_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to1_T2_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to2_T1_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to2_T1_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to2_T2_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team2to2_T2_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to3_T1_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to3_T2_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to3_T2_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team1to3_T2_3;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team3to1_T1_1;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team3to1_T1_2;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team3to1_T1_3;
    [HideInInspector]
    public CNPCSprite            UISprite_NPC_Team3to1_T2_1;
    [HideInInspector]
    public CTransitionSprite[]   UISprite_NPC_Transitions;
    [HideInInspector]
    public UI2DSprite            WhoSpeaksSticker;
    [HideInInspector]
    public UIWidget              StatFeedbackReference;
    [HideInInspector]
    public UI2DSprite            StatFeedbackSprite;
    /// <summary>
    /// Not serialized; Awake looks them up as children named "heart" and "heartbreak" under
    /// StatFeedbackSprite.
    /// </summary>
    UI2DSprite                   StatFeedbackHeart;
    UI2DSprite                   StatFeedbackHeartBreak;
    public GameObject            FourthwallBlackoutParent;


	// standard event outcome variables
	TypewriterEffect                                                   mEventTypewriterText;
	bool                                                               mEventActive               = false;
	int                                                                mEventIndexActive;
	int                                                                mEventSceneCounter         = 0;
	/// <summary>
	/// These chosen indices start at -1, which lies outside any valid array index.
	/// </summary>
	int                                                                mThisChosenEvent           = -1;
	int                                                                mThisChosenStandardEvent   = -1;
	int                                                                mThisChosenChallenge       = -1;
	int                                                                mThisChosenFinalEnding     = -1;
    /// <summary>
    /// These six lists run in parallel: position i in each list describes the same pending stat
    /// change, so entries must be added and removed together or the lists fall out of step.
    /// </summary>
    List<NGameConstants.EPlayerColor>                                  mPendingStatChanges_PlayerToChange;
    List<bool>                                                         mPendingStatChanges_IncreaseOrDecrease;
    List<string>                                                       mPendingStatChanges_StatString;
    List<int>                                                          mPendingStatChanges_HowMuch;
    List<bool>                                                         mPendingStatChanges_AlsoInteractive;
    List<NGameConstants.EPlayerColor>                                  mPendingStatChanges_InteractivePlayer;
	int                                                                mSelectedEventOption;


	// events history variables
	int                                                                mLastEventChoiceEnum;
	bool                                                               mLastEventHadCoven         = false;
	bool                                                               mLastEventHadHunter        = false;
	/// <summary>
	/// Cleared by ResetGame at the start of every run.
	/// </summary>
	List<int>                                                          mEventsOccurredInThisRun;
    /// <summary>
    /// Six lists, one per location; the library has a single list although its standard arrays come
    /// in four groups.
    /// </summary>
    List<int>                                                          mStandardEventsOccurredInThisRun_Auditorium;
    List<int>                                                          mStandardEventsOccurredInThisRun_Class;
    List<int>                                                          mStandardEventsOccurredInThisRun_Outdoors;
    List<int>                                                          mStandardEventsOccurredInThisRun_Gym;
    List<int>                                                          mStandardEventsOccurredInThisRun_Bathrooms;
    List<int>                                                          mStandardEventsOccurredInThisRun_Library;
    List<int>                                                          mChallengesOccurredInThisRun;
    /// <summary>
    /// Both lists hold indices into Events above LastStandardEvent and are allocated afresh on
    /// every ResetGame from saved progress, so they stay null until the first ResetGame.
    /// </summary>
    List<int>                                                          mPastProgressEventsFailed;
    List<int>                                                          mPastProgressEventsSeen;
    /// <summary>
    /// Maps an event index to a penalty read from saved progress; rebuilt by ResetGame, and when
    /// two progress entries name the same event only the first one is kept.
    /// </summary>
    Dictionary<int, int>                                               mBigPlotlinePenalties;
    List<int>                                                          mBigPlotlinesForbidden;
    bool                                                               mVisitedAuditorium         = false;
    bool                                                               mVisitedClass              = false;
    bool                                                               mVisitedOutdoors           = false;
    bool                                                               mVisitedGym                = false;
    bool                                                               mVisitedBathrooms          = false;
    /// <summary>
    /// Filled once at the end of Awake from the event data; ResetGame leaves it untouched.
    /// </summary>
    List<int>                                                          mContinuationEvents;
    /// <summary>
    /// Cleared by ResetGame, so the record of default outfits starts over on each run.
    /// </summary>
    Dictionary<string, bool>                                           mNpcShowedDefaultOutfit;


	// speakers history variables
	NGameConstants.EEventLayoutType                                    mPreviousSceneLayout       = NGameConstants.EEventLayoutType.Solo;
	List<string>                                                       mSpeakersInThisScene;
    int                                                                mInteractiveEventIndexChosen                = 0;
    NGameConstants.EPlayerColor                                        mInteractive_PlayerToPlay                   = NGameConstants.EPlayerColor.Blue;
    NGameConstants.EPlayerColor                                        mInteractive_Player1                        = NGameConstants.EPlayerColor.Blue;
    NGameConstants.EPlayerColor                                        mInteractive_Player2                        = NGameConstants.EPlayerColor.Blue;
    NGameConstants.EPlayerColor                                        mInteractive_PreviousPlayerToPlay2P         = NGameConstants.EPlayerColor.Blue;
	List<string>                                                       mPreviousSceneSpeakers;


	// transition variables
	bool                                                               mIsTransitioning;
	List<CNPCSprite>                                                   mSpritesToCheckTransition;
	List<CNPCSprite>                                                   mSpritesWaitingForLayoutTransition;
	Dictionary<CNPCSprite, CTransitionSprite>                          mTransitionSpritesCorrespondency;


	// animation variables
	GameObject                                                         mCurrentStandardAnimationGO;
	float                                                              mChoicesShownTimer;


    // continuity
    private List<SActiveContinuity>                                    mActiveContinuities;


    // repeat control
    private Dictionary<int, int>                                       mCafeteriaEventsChosenForThisTurn;
    /// <summary>
    /// Both tag lists are cleared by ResetGame together with the continuities.
    /// </summary>
    private List<string>                                               mBannedTags;
    private List<string>                                               mMoreTags;
    private int                                                        mLastEventSceneAdvanced     = -1;
    /// <summary>
    /// Null until CheckLockedEvents first runs; from then on it is cleared and refilled rather than
    /// reallocated.
    /// </summary>
    private List<int>                                                  mLockedEventsIndices;
    private bool                                                       mGoodRelationshipCalculatedFlag = false;
    private List<NGameConstants.EPlayerColor>                          mGoodRelationshipPlayersChosen;
    private List<string>                                               mGoodRelationshipPlayersChosen_Npcs;
    private int                                                        mEpilogueCustomLineCount;


	// misc settings

	// control npc video sound and other stuff
	string                                                             mLastLoveNpc;
	/// <summary>
	/// ResetGame sets both NPC names to string.Empty, not null.
	/// </summary>
	string                                                             mLastCafeteriaNpcForChangingLock;

    
	// background animation variables
	bool                                                               mCheckingBgAnim_HopeGroup   = false;
	bool                                                               mCheckingBgAnim_HopeDeaths  = false;
	bool                                                               mEnabledBgAnim              = false;
	List<Sprite>                                                       mBgAnimSprites;
	int                                                                mBgAnimSpritesIndex;
	float                                                              mBgAnimTimeStep             = 1;
	float                                                              mBgAnimTimer;


	// fourthwall blackout variables
    bool                                                               mCheckingBg_FourthWallBlackout   = false;
    bool                                                               mEnabled_FourthWallBlackout      = false;


    // mod variables
    bool                                                               mUseModEvents = false;
    bool                                                               mUseModEndings = false;
    bool                                                               mInteractiveWeekendSetFlag = false;

    #endregion
    #endregion


    #region PUBLIC METHODS


    // Unity    
	void Awake()
	{
		// singleton
		Instance = this;


		// components
		mEventTypewriterText = EventTextLabel.GetComponent<TypewriterEffect>();


		// history
		mEventsOccurredInThisRun                    = new List<int>();
        // ResetGame clears these lists instead of reallocating them, so any reference to them
        // stays valid across runs.
        mStandardEventsOccurredInThisRun_Auditorium = new List<int>();
        mStandardEventsOccurredInThisRun_Bathrooms  = new List<int>();
        mStandardEventsOccurredInThisRun_Class      = new List<int>();
        mStandardEventsOccurredInThisRun_Gym        = new List<int>();
        mStandardEventsOccurredInThisRun_Outdoors   = new List<int>();
        mStandardEventsOccurredInThisRun_Library    = new List<int>();
        mChallengesOccurredInThisRun                = new List<int>();


        // continuity
        mActiveContinuities                         = new List<SActiveContinuity>();
        mBannedTags                                 = new List<string>();
        mMoreTags                                   = new List<string>();


        // repeat control
        mContinuationEvents                         = new List<int>();
        mCafeteriaEventsChosenForThisTurn           = new Dictionary<int, int>();
        mNpcShowedDefaultOutfit                     = new Dictionary<string, bool>();


		// speakers history
		mSpeakersInThisScene                        = new List<string>();
		mPreviousSceneSpeakers                      = new List<string>();


		// transition
		mSpritesWaitingForLayoutTransition          = new List<CNPCSprite>();
		mSpritesToCheckTransition                   = new List<CNPCSprite>();
		mTransitionSpritesCorrespondency            = new Dictionary<CNPCSprite, CTransitionSprite>();


        // stat changes
        mPendingStatChanges_PlayerToChange           = new List<NGameConstants.EPlayerColor>();
        mPendingStatChanges_IncreaseOrDecrease       = new List<bool>();
        mPendingStatChanges_StatString               = new List<string>();
        mPendingStatChanges_HowMuch                  = new List<int>();
        mPendingStatChanges_AlsoInteractive          = new List<bool>();
        mPendingStatChanges_InteractivePlayer        = new List<NGameConstants.EPlayerColor>();


		// cache
		mBoxOption1Button                           = BoxOption1.GetComponent<UIButton>();
		mBoxOption2Button                           = BoxOption2.GetComponent<UIButton>();


        // feedback cache
        StatFeedbackHeart                           = StatFeedbackSprite.transform.Find("heart").GetComponent<UI2DSprite>();
        StatFeedbackHeartBreak                      = StatFeedbackSprite.transform.Find("heartbreak").GetComponent<UI2DSprite>();


        // mods
        mUseModEvents                               = false;
        mUseModEndings                              = false;
        EventsToUseRuntime                          = Events;
        SecretEndingsConditionsToUseRuntime         = SecretEndingsConditions;

        // The mod boundary starts at the vanilla boundary.
        LastModEvent                                = LastVanillaEvent;
        // Scans only entries after LastStandardEvent and gathers every distinct continuity target.
        // Example: an event with Option1Success 40, Option1Failure -1, Option2Success 40 and
        // Option2Failure 41 adds 40 and 41 once each.
        for (int contToSearch = LastStandardEvent + 1; contToSearch < EventsToUseRuntime.Length; ++contToSearch)
        {
            // ignore standards
            if (EventsToUseRuntime[contToSearch].ContinuityData == null || !EventsToUseRuntime[contToSearch].ContinuityData.Initialized)
            {
                // Events with no continuity data, or with data not marked Initialized, contribute
                // nothing.
                continue;
            }

            // add to list
            if (EventsToUseRuntime[contToSearch].ContinuityData.Option1Success_ContinuityIndex != -1 && !mContinuationEvents.Contains(EventsToUseRuntime[contToSearch].ContinuityData.Option1Success_ContinuityIndex))
            {
                // -1 marks an outcome with no continuation; the Contains check keeps the list free
                // of duplicates across all four outcomes and all events.
                mContinuationEvents.Add(EventsToUseRuntime[contToSearch].ContinuityData.Option1Success_ContinuityIndex);
            }
            if (EventsToUseRuntime[contToSearch].ContinuityData.Option1Failure_ContinuityIndex != -1 && !mContinuationEvents.Contains(EventsToUseRuntime[contToSearch].ContinuityData.Option1Failure_ContinuityIndex))
            {
                mContinuationEvents.Add(EventsToUseRuntime[contToSearch].ContinuityData.Option1Failure_ContinuityIndex);
            }
            if (EventsToUseRuntime[contToSearch].ContinuityData.Option2Success_ContinuityIndex != -1 && !mContinuationEvents.Contains(EventsToUseRuntime[contToSearch].ContinuityData.Option2Success_ContinuityIndex))
            {
                mContinuationEvents.Add(EventsToUseRuntime[contToSearch].ContinuityData.Option2Success_ContinuityIndex);
            }
            if (EventsToUseRuntime[contToSearch].ContinuityData.Option2Failure_ContinuityIndex != -1 && !mContinuationEvents.Contains(EventsToUseRuntime[contToSearch].ContinuityData.Option2Failure_ContinuityIndex))
            {
                // The last of the four outcome slots follows the same rule: skip -1 and skip
                // targets already listed.
                mContinuationEvents.Add(EventsToUseRuntime[contToSearch].ContinuityData.Option2Failure_ContinuityIndex);
            }
        }
    }


	/// <summary>
	/// Gives each secret ending seen in saved progress the expansion of the ending condition with
	/// the same name, writing into the parallel expansion list of GeneralManager.Instance position
	/// by position. A null name list means nothing was recorded, and the method does nothing.
	/// </summary>
	void Start()
	{
        // assign the expansion of each secret ending seen
        if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
        {
            // Writes into Progress_SecretEndingsSeenAllTime_Expansion at each index i, so that
            // list must be at least as long as the name list.
            for (int i = 0; i < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; ++i)
            {
                // Vanilla is the default kept when no condition carries this name.
                NGameConstants.EExpansionActive thisEventExpansion = NGameConstants.EExpansionActive.Vanilla;

                for (int jj = 0; jj < Instance.SecretEndingsConditions.Length; ++jj)
                {
                    // Upper-casing both sides makes the match case-insensitive. This reads
                    // SecretEndingsConditions rather than the runtime field, though after Awake
                    // both name the same array.
                    if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].ToUpper() == Instance.SecretEndingsConditions[jj].cSecretEndingName.ToUpper())
                    {
                        thisEventExpansion = Instance.SecretEndingsConditions[jj].cExpansion;

                        // The first condition with a matching name wins, so later duplicates are
                        // ignored.
                        break;
                    }
                }

                // Assigned even when nothing matched, so unknown names are set back to Vanilla.
                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion[i] = thisEventExpansion;
            }
        }
	}

    // reset the game: clear the occurred events list
    public void ResetGame()
    {
        // The current event is reset before any history is cleared.
        ResetEvent(false);

        // clear all held data
        mEventsOccurredInThisRun.Clear();

        // Each per-location standard history is emptied so that standard events become eligible
        // again in the new run.
        mStandardEventsOccurredInThisRun_Auditorium.Clear();
        mStandardEventsOccurredInThisRun_Bathrooms.Clear();
        mStandardEventsOccurredInThisRun_Class.Clear();
        mStandardEventsOccurredInThisRun_Gym.Clear();
        mStandardEventsOccurredInThisRun_Outdoors.Clear();
        mStandardEventsOccurredInThisRun_Library.Clear();

        mChallengesOccurredInThisRun.Clear();

        // Continuities from the previous run are dropped.
        mActiveContinuities.Clear();

        mBannedTags.Clear();
        mMoreTags.Clear();

        mNpcShowedDefaultOutfit.Clear();

        // The chained assignment sets all five visited flags to false in one statement.
        mVisitedAuditorium = mVisitedClass = mVisitedOutdoors = mVisitedGym = mVisitedBathrooms = false;

		mLastLoveNpc = mLastCafeteriaNpcForChangingLock = string.Empty;

        // All six parallel stat-change lists are cleared together, so they stay aligned for the
        // next run.
        mPendingStatChanges_PlayerToChange.Clear();
        mPendingStatChanges_IncreaseOrDecrease.Clear();
        mPendingStatChanges_StatString.Clear();
        mPendingStatChanges_HowMuch.Clear();
        mPendingStatChanges_AlsoInteractive.Clear();
        mPendingStatChanges_InteractivePlayer.Clear();

        // check conditions for locked events
        CheckLockedEvents();

        // get events not to be used (previously done)
        mPastProgressEventsFailed = new List<int>();
        // Both lists are allocated anew here; if no saved names exist they stay empty but not
        // null.
        mPastProgressEventsSeen = new List<int>();
        // A null name list means no progress was recorded, so both lists stay empty.
        if (GeneralManager.Instance.Progress_EventsSeenAllTime_EventName != null)
        {
            for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Count; ++i)
            {
                // -1 marks a saved name with no matching event; such names are skipped.
                int thisIndex = -1;

                // Only events after LastStandardEvent are searched, and the lookup uses Events
                // rather than EventsToUseRuntime.
                for (int j = LastStandardEvent + 1; j < Events.Length; ++j)
                {
                    // Substring(6) drops the first six characters of the event name before
                    // comparing, so "XXXXXXGymParty" matches a saved "GymParty". Every searched
                    // name must have at least six characters, or Substring throws.
                    if (Events[j].EventName.Substring(6) == GeneralManager.Instance.Progress_EventsSeenAllTime_EventName[i])
                    {
                        thisIndex = j;

                        // The first matching event wins.
                        break;
                    }
                }

                if (thisIndex != -1)
                {
                    // Each saved name has a bool array at the same position i, and at least three
                    // elements are read. If element 0 or element 2 is true, the event counts as
                    // seen; otherwise it counts as failed. For example, {false, true, false} makes
                    // the event failed.
                    if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][0] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][2])
                    {
                        mPastProgressEventsSeen.Add(thisIndex);
                    }
                    else
                    {
                        mPastProgressEventsFailed.Add(thisIndex);
                    }
                }
            }
        }

        // get big plotline penalties
        mBigPlotlinePenalties = new Dictionary<int, int>();
        // A null penalty name list leaves the dictionary empty.
        if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName != null)
        {
            for (int i = 0; i < GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count; ++i)
            {
                int thisIndex = -1;

                for (int j = LastStandardEvent + 1; j < Events.Length; ++j)
                {
                    if (Events[j].EventName.Substring(6) == GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[i])
                    {
                        thisIndex = j;

                        break;
                    }
                }

                // Dictionary.Add throws on a repeated key, so the ContainsKey check keeps the
                // first penalty. If two entries name the same event with penalties 3 and 5, the
                // stored value is 3.
                if (thisIndex != -1 && !mBigPlotlinePenalties.ContainsKey(thisIndex))
                {
                    // The penalty comes from the parallel Progress_BigPlotlinePenalties_Penalty
                    // list at the same position i.
                    mBigPlotlinePenalties.Add(thisIndex, GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty[i]);
                }
            }
        }
    }

    /// <summary>
    /// Turns the locked event names in GeneralManager.Instance.LockedEvents into indices of events
    /// after LastStandardEvent, comparing each name without its first six characters. The list is
    /// created on the first call and cleared on later calls. Names that match no event add nothing,
    /// and a name listed twice adds its index twice.
    /// </summary>
    private void CheckLockedEvents()
    {
        // clear
        if (mLockedEventsIndices == null)  mLockedEventsIndices = new List<int>();
        else  mLockedEventsIndices.Clear();

        // check
        for (int jj = 0; jj < GeneralManager.Instance.LockedEvents.Count; ++jj)
        {
            for (int kk = LastStandardEvent + 1; kk < Events.Length; ++kk)
            {
                // Instance.Events is this component's array once Awake has set Instance to this
                // object.
                if (GeneralManager.Instance.LockedEvents[jj] == Instance.Events[kk].EventName.Substring(6))
                {
                    mLockedEventsIndices.Add(kk);

                    // Stops at the first matching event, so each locked name adds at most one
                    // index.
                    break;
                }
            }
        }
    }

    #endregion
}
