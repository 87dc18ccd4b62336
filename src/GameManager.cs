/*
 * Runs the game board scene for this class: it loads the player setup from PlayerPrefs, caches the
 * turn-banner and roadmap widgets, picks turn counts and thresholds for the current game mode, and
 * builds the roadmap icon sequence before ResetGame starts play. Play advances through two private
 * setters. Setting mCurrentTurn sets the turn type, and that step sets up the shop location or
 * cafeteria data for the turn, either locally or through the online player object. Setting
 * mCurrentPlayerIndex moves the focus to that player's color and refreshes the stats, map
 * positions and HUD label. Many dictionaries keyed by player color hold each player's run state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake. Other components can read it in their own Start,
    /// because Unity runs every Awake in a scene before any Start.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Filled for all four colors, including colors that are not in ActivePlayers. Each value comes
    /// from the "&lt;Color&gt;_Name" PlayerPrefs key and falls back to the color's own name.
    /// </summary>
    public Dictionary<NGameConstants.EPlayerColor, string> PlayerNames;
    /// <summary>
    /// Uppercased pronoun per color. Like the names, it has an entry for all four colors.
    /// </summary>
    public Dictionary<NGameConstants.EPlayerColor, string> PlayerPronouns;

    //Players
    [HideInInspector]
    public List<NGameConstants.EPlayerColor> ActivePlayers;
    /// <summary>
    /// Cached copy of ActivePlayers[mCurrentPlayerIndex]. Only the mCurrentPlayerIndex setter
    /// writes it, and only for an index in range.
    /// </summary>
    private NGameConstants.EPlayerColor mCurrentPlayerColor;
    public NGameConstants.EPlayerColor CurrentPlayerColor
    {
        get { return mCurrentPlayerColor; }
    }
    /// <summary>
    /// Backing store for mCurrentPlayerIndex. It takes the new value even when that value is out of
    /// range.
    /// </summary>
    private int iCurrentPlayerIndex;
    /// <summary>
    /// Index into ActivePlayers. Assigning it is what switches turns between players, because the
    /// setter pushes the new color to the stats, map and label systems.
    /// </summary>
    private int mCurrentPlayerIndex
    {
        get { return iCurrentPlayerIndex; }
        set
        {
            iCurrentPlayerIndex = value;
            // For an out-of-range value, the index is still stored but the color and UI are left
            // as they were, and only an error is logged. For example, 4 with three active players
            // falls into this case.
            if (value >= 0 && value < ActivePlayers.Count)
            {
                mCurrentPlayerColor = ActivePlayers[value];

                // The color field is set first so that the stats, map and label calls that follow
                // all see the new player.
                StatsManager.Instance.SetCurrentPlayer(mCurrentPlayerColor);
                StatsManager.Instance.UpdateLabelsWithStats();
                MapNavigation.Instance.SetPlayersInTheirPositions();
                // The label text is the color tag string for the player followed by their name
                // from PlayerNames. The player's color must therefore have an entry in
                // PlayerNames.
                mCurrentPlayerLabel.text = NGameConstants.GameConstants.GetColorTagForPlayer(mCurrentPlayerColor) + PlayerNames[mCurrentPlayerColor];

                if (GeneralManager.Instance.IsInOnlineMode)
                {
                    // The focus change is sent for every switch except index 0 on turn 0, that is,
                    // the very first player at the start of the game.
                    if (mCurrentTurn != 0 || value != 0)
                    {
                        GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToPlayerColor(mCurrentPlayerColor);
                    }
                }
            }
            else
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR!! Invalid player! " + value, true);
            }
        }
    }

    //Event sprites
    public Sprite Event_BG_Bathrooms;
    /// <summary>
    /// Background sprites for event scenes, one per school location, plus a generic fallback.
    /// </summary>
    public Sprite Event_BG_Class;
    public Sprite Event_BG_Gym;
    public Sprite Event_BG_Auditorium;

    public Sprite Event_BG_Outdoors;
    public Sprite Event_BG_Library;
    public Sprite Event_BG_Cafeteria;

    /// <summary>
    /// Foreground sprites for event scenes, with fewer locations than the background set.
    /// </summary>
    public Sprite Event_BG_Generic;
    public Sprite Event_FG_Bathrooms;
    public Sprite Event_FG_Class;
    public Sprite Event_FG_Gym;
    public Sprite Event_FG_Auditorium;

    public Sprite Event_FG_Outdoors;
    public Sprite Event_FG_Library;

    /// <summary>
    /// Inspector-hidden sprite slots, set from code rather than in the editor.
    /// </summary>
    [HideInInspector]
    public Sprite Loc_Bathroom_BG_CH;
    [HideInInspector]
    public Sprite Loc_Cafeteria_BG_CH;
    [HideInInspector]
    public Sprite Loc_Ending_Success_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Bitcoins_Blue_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Bitcoins_Green_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Bitcoins_Red_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Bitcoins_Yellow_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Kickstarter_Blue_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Kickstarter_Green_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Kickstarter_Red_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Kickstarter_Yellow_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Poker_Blue_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Poker_Green_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Poker_Red_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Poker_Yellow_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Scam_Blue_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Scam_Green_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Scam_Red_BG_CH;
    [HideInInspector]
    public Sprite Loc_Library_Scam_Yellow_BG_CH;
    [HideInInspector]
    public Sprite Loc_secretending_liam_promking_CH;

    //MainCharacters
    public Sprite Event_Ending_Failure_POLLY;
    /// <summary>
    /// Ending portraits, failure set, one per main character.
    /// </summary>
    public Sprite Event_Ending_Failure_VERA;
    public Sprite Event_Ending_Failure_LIAM;
    public Sprite Event_Ending_Failure_DAMIEN;
    public Sprite Event_Ending_Failure_SCOTT;
    public Sprite Event_Ending_Failure_MIRANDA;
    public Sprite Event_Ending_Failure_ZOE;
    public Sprite Event_Ending_Failure_CALCULESTER;

    /// <summary>
    /// Ending portraits, success set, paired with the failure set above.
    /// </summary>
    public Sprite Event_Ending_Success_POLLY;
    public Sprite Event_Ending_Success_VERA;
    public Sprite Event_Ending_Success_LIAM;
    public Sprite Event_Ending_Success_DAMIEN;
    public Sprite Event_Ending_Success_SCOTT;
    public Sprite Event_Ending_Success_MIRANDA;
    public Sprite Event_Ending_Success_ZOE;
    public Sprite Event_Ending_Success_CALCULESTER;

    //Mood icons
    public Sprite Event_Ending_Failure_BLUE;
    /// <summary>
    /// Failure mood icons, one per player color plus a ghost variant.
    /// </summary>
    public Sprite Event_Ending_Failure_GREEN;
    public Sprite Event_Ending_Failure_RED;
    public Sprite Event_Ending_Failure_YELLOW;
    public Sprite Event_Ending_Failure_GHOST;

    public Sprite Event_Ending_Success_BLUE;
    public Sprite Event_Ending_Success_GREEN;
    public Sprite Event_Ending_Success_RED;
    public Sprite Event_Ending_Success_YELLOW;
    public Sprite Event_Ending_Success_GHOST;

    //HUD
    public Sprite PlayerIconBorder_Blue;
    /// <summary>
    /// Border sprites for the player icons, one per color.
    /// </summary>
    public Sprite PlayerIconBorder_Green;
    public Sprite PlayerIconBorder_Red;
    public Sprite PlayerIconBorder_Yellow;

    /// <summary>
    /// HUD icons of the current player, one per color.
    /// </summary>
    public UI2DSprite CurrentPlayerIcon_Blue;
    public UI2DSprite CurrentPlayerIcon_Green;
    public UI2DSprite CurrentPlayerIcon_Red;
    public UI2DSprite CurrentPlayerIcon_Yellow;

    public UIWidget CharIconReference;
    public UIWidget GlobalTurnSpriteReference;

    /// <summary>
    /// Banner sprites, one for each kind of turn.
    /// </summary>
    public Sprite Turn_School;
    public Sprite Turn_Cafeteria;
    public Sprite Turn_Weekend;
    public Sprite Turn_Prom;

    /// <summary>
    /// Time-of-day sprites shown on the roadmap icons.
    /// </summary>
    public Sprite Turn_Time_Morning;
    public Sprite Turn_Time_Noon;
    public Sprite Turn_Time_Evening;
    public Sprite Turn_Time_Night;

    public TweenAlpha TurnRoadmapTweenA;

    /// <summary>
    /// The roadmap's arrow and the two reference widgets that mark where the roadmap starts and
    /// ends.
    /// </summary>
    public UI2DSprite TurnRoadmapArrow;
    public UIWidget TurnRoadmapReferenceStart;
    public UIWidget TurnRoadmapReferenceEnd;
    public GameObject TurnRoadmapSpritesParent;
    public GameObject TurnRoadmapLinesParent;
    /// <summary>
    /// Position tween of the roadmap arrow, cached in Start from TurnRoadmapArrow.
    /// </summary>
    private TweenPosition mTurnArrowTweenP;
    /// <summary>
    /// Parallel arrays filled in Start, indexed by child order under TurnRoadmapSpritesParent.
    /// Index i in each array belongs to the same roadmap slot.
    /// </summary>
    private UI2DSprite[] mTurnRoadmapSprites;
    private UI2DSprite[] mTurnRoadmapFrameSprites;
    private UI2DSprite[] mTurnRoadmapTimeSprites;
    private UI2DSprite[] mTurnRoadmapTimeLinesSprites;

    /// <summary>
    /// Color tweens that match the frame, icon, time and line sprite arrays index for index.
    /// </summary>
    private TweenColor[] mTurnRoadmap_FrameTweenC;
    private TweenColor[] mTurnRoadmap_IconTweenC;
    private TweenColor[] mTurnRoadmap_TimeTweenC;
    private TweenColor[] mTurnRoadmap_LineTweenC;

    /// <summary>
    /// Roadmap entries in display order, built in Start from TurnRoadmap. This list also holds the
    /// weekend entries and a final prom entry, so it can be longer than TurnRoadmap.
    /// </summary>
    private List<NGameConstants.ETurnRoadmapType> mTurnRoadmapForIcons;
    /// <summary>
    /// Position in mTurnRoadmapForIcons.
    /// </summary>
    private int mTurnRoadmapForIconsIndex;

    /// <summary>
    /// Second roadmap for the cheat sheet, with the same layout as the main one.
    /// </summary>
    public UI2DSprite CheatSheetTurnRoadmapArrow;
    public UIWidget CheatSheetTurnRoadmapReferenceStart;
    public UIWidget CheatSheetTurnRoadmapReferenceEnd;
    public GameObject CheatSheetTurnRoadmapSpritesParent;
    public GameObject CheatSheetTurnRoadmapLinesParent;
    /// <summary>
    /// Filled in Start in the same way as the main roadmap arrays, but without color tweens.
    /// </summary>
    private UI2DSprite[] mCheatSheetTurnRoadmapSprites;
    private UI2DSprite[] mCheatSheetTurnRoadmapFrameSprites;
    private UI2DSprite[] mCheatSheetTurnRoadmapTimeSprites;
    private UI2DSprite[] mCheatSheetTurnLinesSprites;

    ////Turns
    private NGameConstants.ETurnType iCurrentTurnType;
    /// <summary>
    /// Backing store for mCurrentTurn.
    /// </summary>
    private int iCurrentTurn;

    /// <summary>
    /// Index of the global turn. The setter also derives the turn type from TurnRoadmap.
    /// </summary>
    private int mCurrentTurn
    {
        get { return iCurrentTurn; }
        set
        {
            // The backing field is written before mCurrentTurnType is assigned, because the
            // turn-type setter reads iCurrentTurn to skip setup on turn 0.
            iCurrentTurn = value;
            // If the turn is past the end of TurnRoadmap, the previous turn type stays as it was.
            // For example, with a 9-entry roadmap, turn 9 keeps turn 8's type.
            if (value < Instance.TurnRoadmap.Length)
            {
                mCurrentTurnType = Instance.TurnRoadmap[value];
            }
        }
    }

    /// <summary>
    /// Read-only view of the turn index for other classes.
    /// </summary>
    public int CurrentTurn
    {
        get { return mCurrentTurn; }
    }

    /// <summary>
    /// The setter stores the type and then, outside turn 0, prepares the data the turn needs.
    /// </summary>
    private NGameConstants.ETurnType mCurrentTurnType
    {
        get { return iCurrentTurnType; }
        set
        {
            iCurrentTurnType = value;

            // Turn 0 gets no shop location and no cafeteria events from this setter.
            if (iCurrentTurn != 0)
            {
                switch (value)
                {
                    case NGameConstants.ETurnType.School:
                        {
                            // In online mode the local online player object is asked to set the
                            // shop location, passing its own network guid, instead of calculating
                            // one here.
                            if (GeneralManager.Instance.IsInOnlineMode)
                            {
                                GeneralManager.Instance.LocalOnlinePlayer.N_SetRandomShopLocationForThisTurn(Network.player.guid);
                            }
                            else
                            {
                                // Offline, the shop location is picked for this turn. It is also
                                // appended to the run history, so the history gets one entry per
                                // offline School turn after turn 0.
                                mShopLocationThisTurn = CalculateRandomShopLocationForThisTurn();
                                mShopLocationsThisRun.Add(mShopLocationThisTurn);
                            }
                            break;
                        }
                    case NGameConstants.ETurnType.Cafeteria:
                        {
                            // Cafeteria turns follow the same split: the online player object
                            // handles them in online mode, and the local method handles them
                            // offline.
                            if (GeneralManager.Instance.IsInOnlineMode)
                            {
                                GeneralManager.Instance.LocalOnlinePlayer.N_SetCafeteriaEventsAndNpcsForThisTurn(Network.player.guid);
                            }
                            else
                            {
                                OfflineCalculateAndSetCafeteriaEventsAndNpcsForThisTurn();
                            }
                            break;
                        }
                }
            }
        }
    }

    //Weekend
    public GameObject BG_CafeteriaBackdoor;
    /// <summary>
    /// Weekend background objects and the main background sprite with its position tween.
    /// </summary>
    public UI2DSprite BG_CafeteriaBackdoor_Sprite;
    public UI2DSprite BG_Sprite;
    public TweenPosition BG_Sprite_TweenP;
    /// <summary>
    /// The label and banner widgets below are found by GameObject name in Start.
    /// </summary>
    private UILabel mCurrentPlayerLabel;
    private UI2DSprite PlayerTurnSprite;
    private TweenPosition PlayerTurnTween;
    private UILabel PlayerTurnLabel;
    private UI2DSprite GlobalTurnEndSprite;
    private TweenPosition GlobalTurnEndTween;
    private UI2DSprite GlobalTimeTurnSprite;
    private TweenPosition GlobalTimeTurnTween;
    private UI2DSprite EndingTurnSprite;
    private TweenPosition EndingTurnTween;
    private UI2DSprite WeekendTurnSprite;
    private TweenPosition WeekendTurnTween;
    /// <summary>
    /// Shown in Start only when a workshop mod item is loaded.
    /// </summary>
    public GameObject ModtoolWaterMark;

    /// <summary>
    /// Weekend interactive state flag.
    /// </summary>
    private bool mWeekendInteractivePlaying;

    /// <summary>
    /// School location of each player this turn.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, NGameConstants.ESchoolLocation> mPlayersCurrentLocation;

    //Cafeteria
    //----- Temp storage of data
    private Dictionary<string, string> mAllCharactersInCafeteriaTables;
    /// <summary>
    /// Cafeteria working data: characters keyed by table and the NPC icon objects that were
    /// spawned.
    /// </summary>
    private Dictionary<string, List<string>> mCharactersPerCafeteriaTable;
    private List<GameObject> mNpcsIconsCafeteria;
    /// <summary>
    /// Free cafeteria spots for the turn and the shop location picked for it.
    /// </summary>
    private string[] mCafeteriaFreeLocationsForThisTurn;
    private NGameConstants.ESchoolLocation mShopLocationThisTurn;
    /// <summary>
    /// Shop locations picked offline during the run, one per School turn after turn 0.
    /// </summary>
    private List<NGameConstants.ESchoolLocation> mShopLocationsThisRun;
    /// <summary>
    /// Cafeteria table that hosts the shop this turn.
    /// </summary>
    private int mShopCafeteriaTableThisTurn;

    //Interactable variables
    private Dictionary<NGameConstants.EPlayerColor, Dictionary<string, int>> mPlayersLovePoints;
    /// <summary>
    /// Interest points per player per NPC name, filled by InitializeInterestPoints from
    /// PlayerPrefs.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, Dictionary<string, int>> mPlayersInterestPoints;
    /// <summary>
    /// Locked interest NPC per player, along with the items each player holds.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, string> mPlayersLockedInterest;
    private Dictionary<NGameConstants.EPlayerColor, List<string>> mPlayersItems;
    /// <summary>
    /// Big plotline per player, and the list of players whose big plotlines have ended.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, int> mActiveBigPlotlines;
    private List<NGameConstants.EPlayerColor> mPlayersWithEndedBigPlotlines;
    private Dictionary<NGameConstants.EPlayerColor, string> mPlayersEndingNpcChosen;
    /// <summary>
    /// Three parallel lists with one entry per event played: the player, the event number and the
    /// choice made. The same index in each list describes the same event.
    /// </summary>
    private List<NGameConstants.EPlayerColor> mPlayersEventsPlayed_Player;
    private List<int> mPlayersEventsPlayed_Event;
    private List<NGameConstants.EEventChoiceSelected> mPlayersEventsPlayed_Choice;
    /// <summary>
    /// Count of unsuccessful shop visits for each player.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, int> mNumberOfUnsuccesfulShopVisits;
    private bool mUnsuccesfullShopVisitsFulfilled; //Once fulfilled, this variable will make the event appear although the player may not meet the conditions anymore
    /// <summary>
    /// Location history and cafeteria NPC count for each player.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, NGameConstants.ESchoolLocation[]> mPlayersLocationsHistory;
    private Dictionary<NGameConstants.EPlayerColor, int> mPlayersCafeteriaNpcCount;

    //Saved data
    private int mSavedTable1Event;
    /// <summary>
    /// Saved values for the cafeteria tables, the shop table and seat, the speakers, and the free
    /// locations.
    /// </summary>
    private int mSavedTable2Event;
    private int mSavedTable3Event;
    private int mSavedTable4Event;
    private int mSavedTable5Event;
    private int mSavedShopCafeteriaTableThisTurn;
    private int mSavedShopCafeteriaSeat;
    /// <summary>
    /// Speaker lists stored as single strings.
    /// </summary>
    private string mSavedStringList_SpeakersPerTable;
    private string mSavedStringList_SpeakersPerTableSeats;
    private string mSavedFreeLocationTable1;
    private string mSavedFreeLocationTable2;
    private string mSavedFreeLocationTable3;
    private string mSavedFreeLocationTable4;
    private string mSavedFreeLocationTable5;
    private bool mSavedNarratorPlotlineUnlocked;

    //Online data
    private bool mOnlineSetNewTurnStuffFlag;
    private bool mAskingServerForCafeteriaData;
    
    //Endgame events and Ending Audios
    [HideInInspector]
    public NGameConstants.ETurnType[] TurnRoadmap;
    [HideInInspector]
    public int TurnsCount;
    [HideInInspector]
    public int[] StatThresholds;
    [HideInInspector]
    public int[] StatLowThresholds;
    [HideInInspector]
    public int LovePointsNeededForGoodRelationship;
    [HideInInspector]
    public int StatsSumPointsNeededForSuccessEndingNone;
    [HideInInspector]
    public int FirstWeekendTurnIndex;
    [HideInInspector]
    public int SecondWeekendTurnIndex;
    
    /// <summary>
    /// Ending per player, and the order in which players reach their ending.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, int> mPlayersEndings;
    private List<NGameConstants.EPlayerColor> mEndingPlayerOrder;

    //Secret endings progress
    private Dictionary<NGameConstants.EPlayerColor, string> mSecretEndingsNpcs;

    //Post endings End game screen
    private List<NGameConstants.EPlayerColor> mPlayersWithSuccesOrSecretEnding;
    /// <summary>
    /// Starts at -1 until an ending is chosen.
    /// </summary>
    private int mThisChosenEnding = -1;
    /// <summary>
    /// New events, outcomes and secret endings unlocked this run.
    /// </summary>
    private int mProgressThisRun_NewEvents;
    private int mProgressThisRun_NewOutcomes;
    private int mProgressThisRun_NewSecretEndings;
    /// <summary>
    /// Lover for the secret ending progress, empty until one is set.
    /// </summary>
    private string mProgressSecretEndingLover = string.Empty;

    /// <summary>
    /// Tracks whether the online endings have been set.
    /// </summary>
    private bool mOnlineEndingsSet;    

    /// <summary>
    /// Registers the singleton before any other script's Start can read it.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        //Player and Turn Moves
        mCurrentPlayerLabel = GameObject.Find("CurrentPlayerLabel").GetComponent<UILabel>();

        // Each banner is found by GameObject name with its TweenPosition. A missing object or
        // component here throws at startup.
        PlayerTurnSprite = GameObject.Find("PlayerTurn").GetComponent<UI2DSprite>();
        PlayerTurnTween = PlayerTurnSprite.GetComponent<TweenPosition>();
        PlayerTurnLabel = GameObject.Find("PlayerTurnLabel").GetComponent<UILabel>();

        GlobalTurnEndSprite = GameObject.Find("GlobalTurnEnd").GetComponent<UI2DSprite>();
        GlobalTurnEndTween = GlobalTurnEndSprite.GetComponent<TweenPosition>();

        GlobalTimeTurnSprite = GameObject.Find("GlobalTurn").GetComponent<UI2DSprite>();
        GlobalTimeTurnTween = GlobalTimeTurnSprite.GetComponent<TweenPosition>();

        EndingTurnSprite = GameObject.Find("EndingTurn").GetComponent<UI2DSprite>();
        EndingTurnTween = EndingTurnSprite.GetComponent<TweenPosition>();

        WeekendTurnSprite = GameObject.Find("WeekendTurn").GetComponent<UI2DSprite>();
        WeekendTurnTween = WeekendTurnSprite.GetComponent<TweenPosition>();
        
        //Turn Roadmap
        mTurnRoadmapSprites = new UI2DSprite[TurnRoadmapSpritesParent.transform.childCount];
        // Every roadmap array gets the child count of its parent, so the arrays stay the same
        // length as the slots they cache.
        mTurnRoadmapTimeSprites = new UI2DSprite[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmapFrameSprites = new UI2DSprite[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmap_FrameTweenC = new TweenColor[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmap_IconTweenC = new TweenColor[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmap_TimeTweenC = new TweenColor[TurnRoadmapSpritesParent.transform.childCount];

        // Line arrays use a different parent, so their length may differ from the slot arrays.
        mTurnRoadmapTimeLinesSprites = new UI2DSprite[TurnRoadmapLinesParent.transform.childCount];
        mTurnRoadmap_LineTweenC = new TweenColor[TurnRoadmapLinesParent.transform.childCount];

        // Each slot child must have a "TurnIcon" child, and that child must have a "time" child.
        // Transform.Find returns null otherwise, and the GetComponent call then throws.
        for (int i = 0; i < TurnRoadmapSpritesParent.transform.childCount; i++)
        {
            Transform child = TurnRoadmapSpritesParent.transform.GetChild(i);
            mTurnRoadmapFrameSprites[i] = child.GetComponent<UI2DSprite>();
            mTurnRoadmapSprites[i] = child.Find("TurnIcon").GetComponent<UI2DSprite>();
            mTurnRoadmapTimeSprites[i] = mTurnRoadmapSprites[i].transform.Find("time").GetComponent<UI2DSprite>();

            // Tweens are read from the same objects as the sprites, which keeps the tween and
            // sprite arrays in step index for index.
            mTurnRoadmap_FrameTweenC[i] = mTurnRoadmapFrameSprites[i].GetComponent<TweenColor>();
            mTurnRoadmap_IconTweenC[i] = mTurnRoadmapSprites[i].GetComponent<TweenColor>();
            mTurnRoadmap_TimeTweenC[i] = mTurnRoadmapTimeSprites[i].GetComponent<TweenColor>();
        }

        // Lines are cached in child order, matching the order of their slots.
        for (int i = 0; i < TurnRoadmapLinesParent.transform.childCount; i++)
        {
            Transform child = TurnRoadmapLinesParent.transform.GetChild(i);
            mTurnRoadmapTimeLinesSprites[i] = child.GetComponent<UI2DSprite>();
            mTurnRoadmap_LineTweenC[i] = child.GetComponent<TweenColor>();
        }

        // The arrow's position tween is cached here.
        mTurnArrowTweenP = TurnRoadmapArrow.GetComponent<TweenPosition>();

        //Cheat Sheet Turn Roadmap
        mCheatSheetTurnRoadmapSprites = new UI2DSprite[CheatSheetTurnRoadmapSpritesParent.transform.childCount];
        // Cheat sheet arrays are sized and filled the same way, except that no tweens are cached.
        mCheatSheetTurnRoadmapFrameSprites = new UI2DSprite[CheatSheetTurnRoadmapSpritesParent.transform.childCount];
        mCheatSheetTurnRoadmapTimeSprites = new UI2DSprite[CheatSheetTurnRoadmapSpritesParent.transform.childCount];

        mCheatSheetTurnLinesSprites = new UI2DSprite[CheatSheetTurnRoadmapLinesParent.transform.childCount];

        for (int i = 0; i < CheatSheetTurnRoadmapSpritesParent.transform.childCount; i++)
        {
            Transform child = CheatSheetTurnRoadmapSpritesParent.transform.GetChild(i);
            mCheatSheetTurnRoadmapFrameSprites[i] = child.GetComponent<UI2DSprite>();
            mCheatSheetTurnRoadmapSprites[i] = child.Find("TurnIcon").GetComponent<UI2DSprite>();
            mCheatSheetTurnRoadmapTimeSprites[i] = mCheatSheetTurnRoadmapSprites[i].transform.Find("time").GetComponent<UI2DSprite>();
        }

        for (int i = 0; i < CheatSheetTurnRoadmapLinesParent.transform.childCount; i++)
        {
            Transform child = CheatSheetTurnRoadmapLinesParent.transform.GetChild(i);
            mCheatSheetTurnLinesSprites[i] = child.GetComponent<UI2DSprite>();
        }

        // Each of the four cases sets the same eight values: the roadmap, turn count, both
        // threshold arrays, love points, stat sum and both weekend indices.
        switch (GeneralManager.Instance.CurrentGameMode)
        {
            case NGameConstants.EGameMode.MultiRegular:
                {
                    // Example for MultiRegular: 9 turns, 7 love points, a stat sum of 52, and
                    // weekends after roadmap indices 2 and 5.
                    TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_RegularMulti;
                    TurnsCount = 9;
                    StatThresholds = NGameConstants.GameConstants.StatThresholds_RegularMulti;
                    StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_RegularMulti;
                    LovePointsNeededForGoodRelationship = 7;
                    StatsSumPointsNeededForSuccessEndingNone = 52;
                    FirstWeekendTurnIndex = 2;
                    SecondWeekendTurnIndex = 5;
                }
                break;
            case NGameConstants.EGameMode.MultiShort:
                {
                    TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_ShortMulti;
                    TurnsCount = 6;
                    StatThresholds = NGameConstants.GameConstants.StatThresholds_ShortMulti;
                    StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_ShortMulti;
                    LovePointsNeededForGoodRelationship = 5;
                    StatsSumPointsNeededForSuccessEndingNone = 43;
                    FirstWeekendTurnIndex = 2;
                    // The short multiplayer mode has only one weekend, after index 2.
                    SecondWeekendTurnIndex = 999;
                }
                break;
            case NGameConstants.EGameMode.SingleRegular:
                {
                    TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_RegularSingle;
                    TurnsCount = 18;
                    StatThresholds = NGameConstants.GameConstants.StatThresholds_RegularSingle;
                    LovePointsNeededForGoodRelationship = 15;
                    StatsSumPointsNeededForSuccessEndingNone = 72;
                    StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_RegularSingle;
                    // Single-player modes set both weekend indices to 999.
                    FirstWeekendTurnIndex = 999;
                    SecondWeekendTurnIndex = 999;
                }
                break;
            case NGameConstants.EGameMode.SingleShort:
                {
                    TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_ShortSingle;
                    TurnsCount = 9;
                    StatThresholds = NGameConstants.GameConstants.StatThresholds_ShortSingle;
                    StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_ShortSingle;
                    LovePointsNeededForGoodRelationship = 7;
                    StatsSumPointsNeededForSuccessEndingNone = 50;
                    FirstWeekendTurnIndex = 999;
                    SecondWeekendTurnIndex = 999;
                }
                break;
        }

        // Converts TurnRoadmap into the icon sequence. School turns alternate between morning and
        // evening, cafeteria turns become noon, weekends are inserted, and prom is added at the
        // end.
        mTurnRoadmapForIcons = new List<NGameConstants.ETurnRoadmapType>();
        // Starts false, so the first School turn becomes SchoolMorning, the next one
        // SchoolEvening, and so on. Cafeteria turns do not flip it.
        bool bTurnRoadmapForIcons_IsMorning = false;
        for (int i = 0; i < TurnRoadmap.Length; i++)
        {
            switch (TurnRoadmap[i])
            {
                case NGameConstants.ETurnType.School:
                    {
                        if (!bTurnRoadmapForIcons_IsMorning)
                        {
                            mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.SchoolMorning);
                        }
                        else
                        {
                            mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.SchoolEvening);
                        }
                        // The flip happens only on School turns, so a cafeteria turn between two
                        // school turns does not break the morning and evening alternation.
                        bTurnRoadmapForIcons_IsMorning = !bTurnRoadmapForIcons_IsMorning;
                        break;
                    }
                case NGameConstants.ETurnType.Cafeteria:
                    {
                        mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.CafeteriaNoon);
                        break;
                    }
            }

            // The weekend icon goes after the icon for index i. For example, School, Cafeteria,
            // School with FirstWeekendTurnIndex 2 gives SchoolMorning, CafeteriaNoon,
            // SchoolEvening, WeekendNight.
            if (i == FirstWeekendTurnIndex || i == SecondWeekendTurnIndex)
            {
                mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.WeekendNight);
            }
        }
        // Prom is always the last icon, one more than the converted turns and weekends.
        mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.Prom);

        // On failure the scene load to "Logo" is requested, but the rest of Start still runs with
        // the empty collections created here.
        if (!TryGetPersistentSavedPrefs())
        {
            GeneralManager.Instance.LogToFileOrConsole("FATAL ERROR! Players not initialized!", true);
            // Empty collections are created so that the code after this block, including
            // ResetGame, finds non-null player data.
            ActivePlayers = new List<NGameConstants.EPlayerColor>();
            PlayerNames = new Dictionary<NGameConstants.EPlayerColor, string>();
            PlayerPronouns = new Dictionary<NGameConstants.EPlayerColor, string>();
            // Online play is marked as a fatal error and online mode is switched off before the
            // scene changes.
            if (GeneralManager.Instance.IsInOnlineMode)
            {
                GeneralManager.Instance.SetOnlineFatalError();
                GeneralManager.Instance.IsInOnlineMode = false;
            }
            GeneralManager.Instance.LoadSceneWithLoading("Logo");
        }
        // The workshop singleton may be null, so it is checked before the call.
        if (WorkshopManager.instance != null && WorkshopManager.instance.HasSomeWorkshopModItemLoaded())
        {
            ModtoolWaterMark.SetActive(true);
        }

        // Localization bundles are loaded only for languages other than English. A failed load is
        // logged, and the scene keeps running.
        if (GeneralManager.Instance.GameLanguage != NGameConstants.ELanguage.English && !LocalizationBundleLoader.LoadLocalizationBundle_InGameSchool())
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR LOADING LOCALIZATION TEXTURES!", true);
        }

        // ResetGame runs after the mode values, roadmap icons and player data above are all in
        // place.
        ResetGame();

        FaderManager.Instance.FadeIn(10, true, true);
    }

    /// <summary>
    /// Reads the player setup saved in PlayerPrefs. It returns false when no "Players" count is
    /// saved or when any "Player&lt;i&gt;" entry fails to parse as a color.
    /// </summary>
    private bool TryGetPersistentSavedPrefs()
    {
        // Blur is on when "IsBlurDisabled" is 0 or has never been saved.
        GeneralManager.Instance.UseBlurMode = PlayerPrefs.GetInt("IsBlurDisabled", 0) == 0;

        // -1 is the default, meaning no count was saved. A saved count of 0 passes this check and
        // gives an empty ActivePlayers list.
        int AllPlayersCount = PlayerPrefs.GetInt("Players", -1);
        if (AllPlayersCount != -1)
        {
            List<NGameConstants.EPlayerColor> AllPlayers = new List<NGameConstants.EPlayerColor>();

            // Reads the keys "Player1" to "Player<count>". For example, a count of 3 reads
            // Player1, Player2 and Player3.
            for (int i = 1; i < (AllPlayersCount + 1); i++) //Starts at 1 because Blue is always the missing player (0)
            {
                try
                {
                    // Enum.Parse throws on a missing, empty or unknown string. The catch below
                    // turns that into a false result.
                    NGameConstants.EPlayerColor SelectedPlayer = (NGameConstants.EPlayerColor)Enum.Parse(typeof(NGameConstants.EPlayerColor), PlayerPrefs.GetString("Player" + i));
                    AllPlayers.Add(SelectedPlayer);
                }
                catch (Exception e)
                {
                    // The method returns early, before ActivePlayers is touched, so a bad entry
                    // leaves the previous list in place.
                    GeneralManager.Instance.LogToFileOrConsole("Invalid player " + i + ": " + PlayerPrefs.GetString("Player" + i) + " :: " + e, true);
                    return false;
                }
            }

            // ActivePlayers is replaced only after every entry has parsed, so it is never left
            // half filled.
            ActivePlayers = new List<NGameConstants.EPlayerColor>();
            for (int i = 0; i < AllPlayers.Count; i++)
            {
                ActivePlayers.Add(AllPlayers[i]);
            }

            // The keys are built from the enum names, for example "Blue_Name".
            PlayerNames = new Dictionary<NGameConstants.EPlayerColor, string>();
            PlayerNames.Add(NGameConstants.EPlayerColor.Blue, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Blue + "_Name", "Blue"));
            PlayerNames.Add(NGameConstants.EPlayerColor.Green, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Green + "_Name", "Green"));
            PlayerNames.Add(NGameConstants.EPlayerColor.Red, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Red + "_Name", "Red"));
            PlayerNames.Add(NGameConstants.EPlayerColor.Yellow, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Yellow + "_Name", "Yellow"));

            PlayerPronouns = new Dictionary<NGameConstants.EPlayerColor, string>();
            // Pronouns are uppercased, so a stored "she" becomes "SHE". The defaults alternate
            // between SHE and HE by color.
            PlayerPronouns.Add(NGameConstants.EPlayerColor.Blue, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Blue + "_Pronoun", "SHE").ToUpper());
            PlayerPronouns.Add(NGameConstants.EPlayerColor.Green, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Green + "_Pronoun", "HE").ToUpper());
            PlayerPronouns.Add(NGameConstants.EPlayerColor.Red, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Red + "_Pronoun", "SHE").ToUpper());
            PlayerPronouns.Add(NGameConstants.EPlayerColor.Yellow, PlayerPrefs.GetString(NGameConstants.EPlayerColor.Yellow + "_Pronoun", "HE").ToUpper());

            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds each active player's interest points from PlayerPrefs keys of the form
    /// "&lt;Color&gt;_LoveInt_&lt;npc&gt;". It needs mPlayersInterestPoints to exist and to be
    /// empty.
    /// </summary>
    private void InitializeInterestPoints()
    {
        // A non-empty dictionary is only logged here. Adding a player who is already present then
        // throws in Dictionary.Add below.
        if (mPlayersInterestPoints.Count > 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("Error! Not reseted interest points!", true);
        }

        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            Dictionary<string, int> PlayerLoveInterests = new Dictionary<string, int>();
            // An NPC gets an entry only if its key exists, so each player's dictionary can hold
            // fewer NPCs than the lovable list.
            for (int j = 0; j < NGameConstants.GameConstants.GetLovableNpcs().Length; j++)
            {
                string lovePrefs = ActivePlayers[i] + "_LoveInt_" + NGameConstants.GameConstants.GetLovableNpcs()[j];

                if (PlayerPrefs.HasKey(lovePrefs))
                {
                    PlayerLoveInterests.Add(NGameConstants.GameConstants.GetLovableNpcs()[j], PlayerPrefs.GetInt(lovePrefs, 0));
                }
            }
            // Every active player gets an entry, even when none of their keys exist, in which case
            // the inner dictionary is empty.
            mPlayersInterestPoints.Add(ActivePlayers[i], PlayerLoveInterests);
        }
    }
}
