/*
 * Holds the scene references and runtime state for the map screen: school locations, cafeteria
 * tables, player icons, the shop, challenge and random player ordering, the ending backdrop and
 * the results page. Awake registers the singleton and finds most private references by object
 * name, so every named object has to be active in the scene at that point. Start then calls
 * ResetGame, which reads GameManager.Instance and clears lists that Awake creates, so Awake has to
 * run before it. ResetPlayerTurn and ResetGlobalTurn both map GameManager's current turn type to a
 * navigation mode. ResetGlobalTurn always applies that mode, while ResetPlayerTurn only
 * repositions players when the mode is already in effect.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MapNavigation : MonoBehaviour
{
	
	/// <summary>
	/// Set in Awake, so when more than one instance wakes, the last one to run Awake is the one
	/// every MapNavigation.Instance caller reaches.
	/// </summary>
	public static MapNavigation Instance;
	
	/// <summary>
	/// ResetPlayerTurn compares this against the mode derived from the turn type. ResetGame and
	/// ResetGlobalTurn only pass their chosen mode to SetNavigationMode.
	/// </summary>
	private MapNavigation.ENavigationMode mNavigationMode;
	
	public Sprite MapCafeteria_Empty;
	
	/// <summary>
	/// Daytime map backgrounds, one for each school location plus a None variant. The Evening set
	/// below mirrors the same seven names.
	/// </summary>
	public Sprite MapNone;
	public Sprite MapBathrooms;
	public Sprite MapClass;
	public Sprite MapGym;
	public Sprite MapAuditorium;
	public Sprite MapOutdoors;
	public Sprite MapLibrary;
	
	public Sprite MapEveningNone;
	public Sprite MapEveningBathrooms;
	public Sprite MapEveningClass;
	public Sprite MapEveningGym;
	public Sprite MapEveningAuditorium;
	public Sprite MapEveningOutdoors;
	public Sprite MapEveningLibrary;

	public Sprite MapCity;
	
	/// <summary>
	/// Each location below has a None sprite and one sprite for each of the four player colors.
	/// </summary>
	public Sprite BathroomsNone;
	public Sprite BathroomsBlue;
	public Sprite BathroomsGreen;
	public Sprite BathroomsYellow;
	public Sprite BathroomsRed;

	public Sprite ClassNone;
	public Sprite ClassBlue;
	public Sprite ClassGreen;
	public Sprite ClassYellow;
	public Sprite ClassRed;

	public Sprite GymNone;
	public Sprite GymBlue;
	public Sprite GymGreen;
	public Sprite GymYellow;
	public Sprite GymRed;

	public Sprite AuditoriumNone;
	public Sprite AuditoriumBlue;
	public Sprite AuditoriumGreen;
	public Sprite AuditoriumYellow;
	public Sprite AuditoriumRed;

	public Sprite OutdoorsNone;
	public Sprite OutdoorsBlue;
	public Sprite OutdoorsGreen;
	public Sprite OutdoorsYellow;
	public Sprite OutdoorsRed;

	public Sprite LibraryNone;
	public Sprite LibraryBlue;
	public Sprite LibraryGreen;
	public Sprite LibraryYellow;
	public Sprite LibraryRed;

	/// <summary>
	/// Shop exit and cash box art comes in one variant for each of the four player colors.
	/// </summary>
	public Sprite ShopExitBlue;
	public Sprite ShopExitGreen;
	public Sprite ShopExitRed;
	public Sprite ShopExitYellow;
	public Sprite ShopCashBoxBlue;
	public Sprite ShopCashBoxGreen;
	public Sprite ShopCashBoxRed;
	public Sprite ShopCashBoxYellow;
	
	public Sprite PlayerIconBorderBlue;
	public Sprite PlayerIconBorderGreen;
	public Sprite PlayerIconBorderRed;
	public Sprite PlayerIconBorderYellow;
	
	public Sprite ChallengeNumeralFirst;
	public Sprite ChallengeNumeralSecond;
	public Sprite ChallengeNumeralThird;
	public Sprite ChallengeNumeralFourth;
	
	/// <summary>
	/// The five table tweens pair by number with mTable1Button..mTable5Button and
	/// mTable1Positions..mTable5Positions.
	/// </summary>
	public GameObject CafeteriaTablesContainer;
	public TweenColor CafeteriaTables_TweenTable1;
	public TweenColor CafeteriaTables_TweenTable2;
	public TweenColor CafeteriaTables_TweenTable3;
	public TweenColor CafeteriaTables_TweenTable4;
	public TweenColor CafeteriaTables_TweenTable5;
	
	public GameObject ShopContainer;
	public UI2DSprite ShopExitButtonUiSprite;
	public UI2DSprite ShopCashBoxUiSprite;
	public UILabel ShopCashLabel;
	public GameObject ShopItemsContainer;
	public GameObject ShopLargeItem;
	public UIWidget ShopShopkeeperReference;
	public UIWidget ShopItemInfoReference;
	public AdjustToWidget ShopShopkeeperAdjuster;
	public AdjustToWidget ShopItemInfoAdjuster;
	public TweenPosition ShopShopkeeperTween;
	public TweenPosition ShopItemInfoTween;
	public AdjustToWidget ShopLargeItemAdjuster;
	public UIWidget ShopLargeItemShopReference;
	public UIWidget ShopLargeItemBuyReference;
	public TweenPosition ShopLargeItemTweenP;
	public TweenHeight ShopLargeItemTweenH;
	public UI2DSprite ShopkeeperShopIcon;
	public Transform ShopIconPositionBathrooms;
	public Transform ShopIconPositionClass;
	public Transform ShopIconPositionGym;
	public Transform ShopIconPositionAuditorium;
	public Transform ShopIconPositionOutdoors;
	public Transform ShopIconPositionLibrary;
	
	public GameObject PlayerOrderContainer;
	public GameObject PlayerOrder_ChallengeButtonGO;
	public GameObject PlayerOrder_RandomButtonGO;
	public GameObject ChallengeContainer;
	public GameObject ChallengeButtonsContainer;
	public UILabel ChallengeTextLabel;
	/// <summary>
	/// The challenge layout has separate slot widgets for 4, 3 and 2 players, so a 3-player game
	/// uses only the three Challenge_3Players containers.
	/// </summary>
	public UIWidget Challenge_4Players_Player1Container;
	public UIWidget Challenge_4Players_Player2Container;
	public UIWidget Challenge_4Players_Player3Container;
	public UIWidget Challenge_4Players_Player4Container;
	public UIWidget Challenge_3Players_Player1Container;
	public UIWidget Challenge_3Players_Player2Container;
	public UIWidget Challenge_3Players_Player3Container;
	public UIWidget Challenge_2Players_Player1Container;
	public UIWidget Challenge_2Players_Player2Container;
	public UI2DSprite ChallengePlayer1Sprite;
	public UI2DSprite ChallengePlayer2Sprite;
	public UI2DSprite ChallengePlayer3Sprite;
	public UI2DSprite ChallengePlayer4Sprite;
	public UI2DSprite ChallengePlayer1Darker;
	public UI2DSprite ChallengePlayer2Darker;
	public UI2DSprite ChallengePlayer3Darker;
	public UI2DSprite ChallengePlayer4Darker;
	public UI2DSprite ChallengePlayer1NumeralTag;
	public UI2DSprite ChallengePlayer2NumeralTag;
	public UI2DSprite ChallengePlayer3NumeralTag;
	public UI2DSprite ChallengePlayer4NumeralTag;
	public UILabel ChallengePlayer1NameLabel;
	public UILabel ChallengePlayer2NameLabel;
	public UILabel ChallengePlayer3NameLabel;
	public UILabel ChallengePlayer4NameLabel;
	public UIButton ChallengeRandomButton;
	public GameObject PlayerOrderRandomContainer;
	/// <summary>
	/// The random-order screen repeats the challenge layout's per-player-count slot sets, without
	/// the numeral tags.
	/// </summary>
	public UIWidget Random_4Players_Player1Container;
	public UIWidget Random_4Players_Player2Container;
	public UIWidget Random_4Players_Player3Container;
	public UIWidget Random_4Players_Player4Container;
	public UIWidget Random_3Players_Player1Container;
	public UIWidget Random_3Players_Player2Container;
	public UIWidget Random_3Players_Player3Container;
	public UIWidget Random_2Players_Player1Container;
	public UIWidget Random_2Players_Player2Container;
	public UI2DSprite RandomPlayer1Sprite;
	public UI2DSprite RandomPlayer2Sprite;
	public UI2DSprite RandomPlayer3Sprite;
	public UI2DSprite RandomPlayer4Sprite;
	public UI2DSprite RandomPlayer1Darker;
	public UI2DSprite RandomPlayer2Darker;
	public UI2DSprite RandomPlayer3Darker;
	public UI2DSprite RandomPlayer4Darker;
	public UILabel RandomPlayer1NameLabel;
	public UILabel RandomPlayer2NameLabel;
	public UILabel RandomPlayer3NameLabel;
	public UILabel RandomPlayer4NameLabel;
	public GameObject PlayerOrderRandom_OkButtonGO;
	public GameObject WeekendInteractiveSlots_OkButtonGO;
	public GameObject WeekendInteractiveSlotsContainer;
	public GameObject EndingChooseNpcContainer;
	public GameObject EndingBgContainer;
	public GameObject ResultsPageContainer;
	public GameObject EndingChooseNpc_VanillaNpcsContainer;
	public GameObject EndingChooseNpc_DlcSTNpcsContainer;
	public GameObject LocationsContainer;
	public GameObject TimeContainer;
	
	/// <summary>
	/// Assigned in the inspector rather than in Awake, so its length is whatever the scene
	/// provides.
	/// </summary>
	public UIButton[] ItemsButtons;
	public UIButton ShopExitButton;
	
	public UI2DSprite EndingBg_UpSprite;
	public UI2DSprite EndingBg_DownSprite;
	public UIWidget EndingBg_UpReference;
	public UIWidget EndingBg_DownReference;
	public TweenPosition EndingBg_UpTweenP;
	public TweenPosition EndingBg_DownTweenP;
	
	public UI2DSprite Results_ThisRunBox;
	public UI2DSprite Results_TotalRunsBox;
	public UI2DSprite Results_PlayerAwardBox;
	public UI2DSprite Results_NpcAwardBox;
	public TweenPosition Results_ThisRunBoxTween;
	public TweenPosition Results_TotalRunsBoxTween;
	public TweenPosition Results_PlayerAwardBoxTween;
	public TweenPosition Results_NpcAwardBoxTween;
	public UIWidget Results_ThisRunBoxReference;
	public UIWidget Results_TotalRunsBoxReference;
	public UIWidget Results_PlayerAwardBoxReference;
	public UIWidget Results_NpcAwardBoxReference;
	public UILabel Results_ThisRun_NewSecretEndingsLabel;
	public UILabel Results_ThisRun_NewEventsLabel;
	public UILabel Results_ThisRun_NewOutcomesLabel;
	public UILabel Results_TotalRuns_SecretEndingsLabel;
	public UILabel Results_TotalRuns_EventsLabel;
	public UILabel Results_TotalRuns_OutcomesLabel;
	public UIWidget Results_TotalRuns_SecretEndingsBarReference;
	public UIWidget Results_TotalRuns_EventsBarReference;
	public UIWidget Results_TotalRuns_OutcomesBarReference;
	public UI2DSprite Results_TotalRuns_SecretEndingsBarFiller;
	public UI2DSprite Results_TotalRuns_EventsBarFiller;
	public UI2DSprite Results_TotalRuns_OutcomesBarFiller;
	public ResultsBarFillerHelper Results_TotalRuns_SecretEndingsBarFillerHelper;
	public ResultsBarFillerHelper Results_TotalRuns_EventsBarFillerHelper;
	public ResultsBarFillerHelper Results_TotalRuns_OutcomesBarFillerHelper;
	public UI2DSprite Results_PlayerAwardSprite;
	public UILabel Results_PlayerAwardName;
	public UILabel Results_PlayerAwardText;
	public UI2DSprite Results_NpcAwardSprite;
	public UILabel Results_NpcAwardName;
	public UILabel Results_NpcAwardText;
	public UIButton mTableNarratorButton;
	public Transform mTableNarratorPlayerPosition;
	public UIButton mBackdoorButton;
	
	#region Location Buttons
	
	/// <summary>
	/// The private references from here to the region's end are found in Awake; none are
	/// inspector-assigned.
	/// </summary>
	private UIButton mBathroomsSign;
	private UIButton mClassSign;
	private UIButton mGymSign;
	private UIButton mAuditoriumSign;
	private UIButton mOutdoorsSign;
	private UIButton mLibrarySign;
	
	/// <summary>
	/// These are the colliders on the sign buttons themselves, separate from the per-location
	/// Trigger colliders below.
	/// </summary>
	private Collider mBathroomsSignCollider;
	private Collider mClassSignCollider;
	private Collider mGymSignCollider;
	private Collider mAuditoriumSignCollider;
	private Collider mOutdoorsSignCollider;
	private Collider mLibrarySignCollider;
	
	private Collider mBathroomsTrigger;
	private Collider mClassTrigger;
	private Collider mGymTrigger;
	private Collider mAuditoriumTrigger;
	private Collider mOutdoorsTrigger;
	private Collider mLibraryTrigger;
	
	/// <summary>
	/// Read from the same objects as the signs, so each sign object needs a UIKeyNavigation
	/// component, or its field stays null.
	/// </summary>
	private UIKeyNavigation mBathroomsKeyNav;
	private UIKeyNavigation mClassKeyNav;
	private UIKeyNavigation mGymKeyNav;
	private UIKeyNavigation mAuditoriumKeyNav;
	private UIKeyNavigation mOutdoorsKeyNav;
	private UIKeyNavigation mLibraryKeyNav;
	
	private GameObject mCafeteriaLocationsContainer;
	
	private UIButton mTable1Button;
	private UIButton mTable2Button;
	private UIButton mTable3Button;
	private UIButton mTable4Button;
	private UIButton mTable5Button;
	
	private Collider mTable1ButtonCollider;
	private Collider mTable2ButtonCollider;
	private Collider mTable3ButtonCollider;
	private Collider mTable4ButtonCollider;
	private Collider mTable5ButtonCollider;
	
	private UI2DSprite mMapSprite;
	
	private Transform mStartingPosition;
	private Transform mBathroomsPosition;
	private Transform mClassPosition;
	private Transform mGymPosition;
	private Transform mAuditoriumPosition;
	private Transform mOutdoorsPosition;
	private Transform mLibraryPosition;
	private Transform mStartingPosition_Cafe;
	/// <summary>
	/// Each array holds four seat transforms, filled in Awake from Table{n}_1..4Position objects.
	/// </summary>
	private Transform[] mTable1Positions;
	private Transform[] mTable2Positions;
	private Transform[] mTable3Positions;
	private Transform[] mTable4Positions;
	private Transform[] mTable5Positions;
	
	private Transform mPlayerIconBlue;
	private Transform mPlayerIconGreen;
	private Transform mPlayerIconRed;
	private Transform mPlayerIconYellow;
	
	/// <summary>
	/// These are the UI2DSprite components of the four icon transforms above. ResetGame re-enables
	/// all four.
	/// </summary>
	private UI2DSprite mPlayerIconBlueSprite;
	private UI2DSprite mPlayerIconGreenSprite;
	private UI2DSprite mPlayerIconRedSprite;
	private UI2DSprite mPlayerIconYellowSprite;
	
	private Vector2 mDesiredPlayerIconPosition;
	private float mVelX;
	private float mVelY;

	private float mDesiredPlayerIconPosition_OffsetX;
	/// <summary>
	/// The blue icon's depth, taken in Awake and used as the shared default for all four icons.
	/// </summary>
	private int mDefaultPlayerIconDepth;
	
	/// <summary>
	/// Starts at None with frame -1. ResetPlayerTurn restores both values, and mSfxFrameCheckNone
	/// uses the same -1 starting value.
	/// </summary>
	private NGameConstants.ESchoolLocation mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
	private int mLastLocationHoveredForSfxFrame = -1;
	private int mSfxFrameCheckNone = -1;
	
	#endregion //Location Buttons
	
	#region Runtime Variables
	
	/// <summary>
	/// ResetGame clears this back to string.Empty along with the other online flags.
	/// </summary>
	private string mOnlineSetPresentShopItemToGet = string.Empty;
	
	#region Shopping
	private bool mShopWaitingForAction;
	private bool mShopFinalAction;
	
	private bool mShopOpeningPresent;
	private bool mShopPresentOpened;
	
	/// <summary>
	/// Created once in Awake and only cleared afterwards, so other code can keep references to
	/// these list instances.
	/// </summary>
	private List<NGameConstants.EPlayerColor> mPlayersThatOpenedPresent;
	private List<string> mPresentItemsGotThisRun;
	
	/// <summary>
	/// Created outside the shown methods. ResetGame destroys it and sets it back to null.
	/// </summary>
	private GameObject mAnimatedPresentSprite;
	
	private bool mShopReadyFlag;
	
	#endregion //Shopping
	
	#region Challenge/RandomOrder
	private bool mChallengeWaitingForText;
	private bool mChallengeWaitingToStart;
	
	/// <summary>
	/// mChallengeTextStringsIndex is the read position into this array.
	/// </summary>
	private string[] mChallengeTextStrings;
	private int mChallengeTextStringsIndex;
	private TypewriterEffect mChallengeTextTypewriter;
	
	private int mChallengeNumeralCounter;
	/// <summary>
	/// Unlike the shop lists, this is created lazily by ResetPlayerOrderList, so it stays null
	/// until ResetGame or ResetGlobalTurn has run.
	/// </summary>
	private List<NGameConstants.EPlayerColor> mChallengePlayerOrder;
	#endregion //Challenge/RandomOrder
	
	#region Results
	/// <summary>
	/// The count-up state is held in single fields, so only one target label and one count can be
	/// in progress at a time.
	/// </summary>
	private bool mAuxResultTimer_ActiveFlag;
	private UILabel mAuxResultTimer_TargetLabel;
	private string mAuxResultTimer_StringAux;
	private float mAuxResultTimer_TimeLeft;
	private float mAuxResultTimer_CountCurrent;
	private float mAuxResultTimer_CountTarget;
	private float mAuxResultTimer_CountStep;
	
	private bool mResultsReadyToSkip;
	#endregion //Results
	
	#region 
	private const float PositionTime = 0.15f;
	
	/// <summary>
	/// ResetGame seeds this with GameManager's current player color, so it starts equal to the
	/// active player.
	/// </summary>
	private NGameConstants.EPlayerColor mPreviousPlayer;
	private Vector3 mPreviousPlayerIconDesiredPosition;
	
	private bool mNarratorPlotline_BgTweened;
	private float mBackdoorBGPreviousPosX;
	#endregion
	
	private bool mOnlineSetPlayerLocationFlag;
	private bool mOnlineSetChallengeOrderFlag;
	
	#endregion //Runtime Variables
	
	private void Awake()
	{
		// Assigned before any lookup, so the singleton exists even if a later Find fails and
		// throws.
		Instance = this;
		
		// GameObject.Find only returns active objects. A missing or inactive name yields null, and
		// the chained GetComponent or transform calls below then throw NullReferenceException.
		TimeContainer = GameObject.Find("TimeContainer");
		
		mBathroomsSign = GameObject.Find("BathroomsSign").GetComponent<UIButton>();
		mClassSign = GameObject.Find("ClassSign").GetComponent<UIButton>();
		mGymSign = GameObject.Find("GymSign").GetComponent<UIButton>();
		mAuditoriumSign = GameObject.Find("AuditoriumSign").GetComponent<UIButton>();
		mOutdoorsSign = GameObject.Find("OutdoorsSign").GetComponent<UIButton>();
		mLibrarySign = GameObject.Find("LibrarySign").GetComponent<UIButton>();
		
		// Read from the sign buttons found above, so this has to follow those lookups.
		mBathroomsKeyNav = mBathroomsSign.GetComponent<UIKeyNavigation>();
		mClassKeyNav = mClassSign.GetComponent<UIKeyNavigation>();
		mGymKeyNav = mGymSign.GetComponent<UIKeyNavigation>();
		mAuditoriumKeyNav = mAuditoriumSign.GetComponent<UIKeyNavigation>();
		mOutdoorsKeyNav = mOutdoorsSign.GetComponent<UIKeyNavigation>();
		mLibraryKeyNav = mLibrarySign.GetComponent<UIKeyNavigation>();
		
		mBathroomsSignCollider = mBathroomsSign.GetComponent<Collider>();
		mClassSignCollider = mClassSign.GetComponent<Collider>();
		mGymSignCollider = mGymSign.GetComponent<Collider>();
		mAuditoriumSignCollider = mAuditoriumSign.GetComponent<Collider>();
		mOutdoorsSignCollider = mOutdoorsSign.GetComponent<Collider>();
		mLibrarySignCollider = mLibrarySign.GetComponent<Collider>();
		
		// The trigger colliders live on their own scene objects, found by name and not taken from
		// the signs.
		mBathroomsTrigger = GameObject.Find("BathroomsTrigger").GetComponent<Collider>();
		mClassTrigger = GameObject.Find("ClassTrigger").GetComponent<Collider>();
		mGymTrigger = GameObject.Find("GymTrigger").GetComponent<Collider>();
		mAuditoriumTrigger = GameObject.Find("AuditoriumTrigger").GetComponent<Collider>();
		mOutdoorsTrigger = GameObject.Find("OutdoorsTrigger").GetComponent<Collider>();
		mLibraryTrigger = GameObject.Find("LibraryTrigger").GetComponent<Collider>();
		
		// The background map sprite, the target for the daytime, evening and city map sprites.
		mMapSprite = GameObject.Find("BG_Map").GetComponent<UI2DSprite>();
		
		mStartingPosition = GameObject.Find("StartingPosition").transform;
		mBathroomsPosition = GameObject.Find("BathroomsPosition").transform;
		mClassPosition = GameObject.Find("ClassPosition").transform;
		mGymPosition = GameObject.Find("GymPosition").transform;
		mAuditoriumPosition = GameObject.Find("AuditoriumPosition").transform;
		mOutdoorsPosition = GameObject.Find("OutdoorsPosition").transform;
		mLibraryPosition = GameObject.Find("LibraryPosition").transform;
		
		mCafeteriaLocationsContainer = GameObject.Find("CafeteriaLocationsContainer");
		
		mStartingPosition_Cafe = GameObject.Find("StartingPosition_Cafe").transform;
		
		// Table seats map by name to a zero-based index: Table3_2Position goes to
		// mTable3Positions[1], and Table5_4Position to mTable5Positions[3].
		mTable1Positions = new Transform[4];
		mTable2Positions = new Transform[4];
		mTable3Positions = new Transform[4];
		mTable4Positions = new Transform[4];
		mTable5Positions = new Transform[4];
		
		mTable1Positions[0] = GameObject.Find("Table1_1Position").transform;
		mTable1Positions[1] = GameObject.Find("Table1_2Position").transform;
		mTable1Positions[2] = GameObject.Find("Table1_3Position").transform;
		mTable1Positions[3] = GameObject.Find("Table1_4Position").transform;
		
		mTable2Positions[0] = GameObject.Find("Table2_1Position").transform;
		mTable2Positions[1] = GameObject.Find("Table2_2Position").transform;
		mTable2Positions[2] = GameObject.Find("Table2_3Position").transform;
		mTable2Positions[3] = GameObject.Find("Table2_4Position").transform;
		
		mTable3Positions[0] = GameObject.Find("Table3_1Position").transform;
		mTable3Positions[1] = GameObject.Find("Table3_2Position").transform;
		mTable3Positions[2] = GameObject.Find("Table3_3Position").transform;
		mTable3Positions[3] = GameObject.Find("Table3_4Position").transform;
		
		mTable4Positions[0] = GameObject.Find("Table4_1Position").transform;
		mTable4Positions[1] = GameObject.Find("Table4_2Position").transform;
		mTable4Positions[2] = GameObject.Find("Table4_3Position").transform;
		mTable4Positions[3] = GameObject.Find("Table4_4Position").transform;
		
		mTable5Positions[0] = GameObject.Find("Table5_1Position").transform;
		mTable5Positions[1] = GameObject.Find("Table5_2Position").transform;
		mTable5Positions[2] = GameObject.Find("Table5_3Position").transform;
		mTable5Positions[3] = GameObject.Find("Table5_4Position").transform;
		
		mTable1Button = GameObject.Find("Table1Button").GetComponent<UIButton>();
		mTable2Button = GameObject.Find("Table2Button").GetComponent<UIButton>();
		mTable3Button = GameObject.Find("Table3Button").GetComponent<UIButton>();
		mTable4Button = GameObject.Find("Table4Button").GetComponent<UIButton>();
		mTable5Button = GameObject.Find("Table5Button").GetComponent<UIButton>();
		
		mTable1Button = GameObject.Find("Table1Button").GetComponent<UIButton>();
		// The table colliders are taken from the buttons, so the five button lookups have to come
		// first.
		mTable1ButtonCollider = mTable1Button.GetComponent<Collider>();
		mTable2ButtonCollider = mTable2Button.GetComponent<Collider>();
		mTable3ButtonCollider = mTable3Button.GetComponent<Collider>();
		mTable4ButtonCollider = mTable4Button.GetComponent<Collider>();
		mTable5ButtonCollider = mTable5Button.GetComponent<Collider>();
		
		mPlayerIconBlue = GameObject.Find("PlayerIconBlue").transform;
		mPlayerIconGreen = GameObject.Find("PlayerIconGreen").transform;
		mPlayerIconRed = GameObject.Find("PlayerIconRed").transform;
		mPlayerIconYellow = GameObject.Find("PlayerIconYellow").transform;
		
		mPlayerIconBlueSprite = mPlayerIconBlue.GetComponent<UI2DSprite>();
		mPlayerIconGreenSprite = mPlayerIconGreen.GetComponent<UI2DSprite>();
		mPlayerIconRedSprite = mPlayerIconRed.GetComponent<UI2DSprite>();
		mPlayerIconYellowSprite = mPlayerIconYellow.GetComponent<UI2DSprite>();
		
		// Read only from the blue icon, so the other three icons are expected to share that depth.
		mDefaultPlayerIconDepth = mPlayerIconBlueSprite.depth;
		
		// Created here rather than in ResetGame, because ResetGame only clears them; without this,
		// the Clear calls made through Start would hit null.
		mPlayersThatOpenedPresent = new List<NGameConstants.EPlayerColor>();
		mPresentItemsGotThisRun = new List<string>();
	}
	
	private void Start()
	{
		// Start runs after every Awake in the scene has run, so the references ResetGame touches
		// are already filled.
		this.ResetGame();
	}
	
	public void ResetGame()
	{
		// ResetGame always returns to School mode, whatever the current turn type. Compare
		// ResetGlobalTurn, which derives the mode from GameManager.
		this.SetNavigationMode(MapNavigation.ENavigationMode.School);
		this.DisableAllLocationButtons();
		
		//Challenge
		this.mChallengeWaitingForText = false;
		// Clearing both challenge flags drops any half-finished challenge text or pending start
		// from a previous game.
		this.mChallengeWaitingToStart = false;
		
		//Online
		this.mOnlineSetPlayerLocationFlag = false;
		// The online flags and pending present item are cleared together, so no request from a
		// previous game carries over.
		this.mOnlineSetChallengeOrderFlag = false;
		this.mOnlineSetPresentShopItemToGet = string.Empty;
		
		//Order
		this.ResetPlayerOrderList();
		
		//Player Icons
		mPlayerIconBlueSprite.enabled = true;
		// Turns on all four player icons, including any hidden during the previous game.
		mPlayerIconGreenSprite.enabled = true;
		mPlayerIconRedSprite.enabled = true;
		mPlayerIconYellowSprite.enabled = true;
		
		this.mPreviousPlayer = GameManager.Instance.CurrentPlayerColor;
		
		//Shopping
		this.mShopReadyFlag = false;
		
		// Both shop flags end up false here, so the four calls below all receive true: shop
		// buttons enabled, and items, exit button and cash box shown.
		this.mShopWaitingForAction = false;
		this.mShopFinalAction = false;
		
		this.mShopOpeningPresent = false;
		this.mShopPresentOpened = false;
		
		this.mPlayersThatOpenedPresent.Clear();
		this.mPresentItemsGotThisRun.Clear();
		
		this.EnableOrDisableAllShopButtons(!this.mShopWaitingForAction);
		this.ShopItemsContainer.SetActive(!this.mShopWaitingForAction);
		this.ShopExitButtonUiSprite.gameObject.SetActive(!this.mShopWaitingForAction);
		this.ShopCashBoxUiSprite.gameObject.SetActive(!this.mShopWaitingForAction);
		// Blanks the shop's item description through ShopManager.Instance, so that singleton has
		// to exist before ResetGame runs.
		ShopManager.Instance.ItemInfoDescriptionLabel.text = string.Empty;
		
		// Returns the large item to its shop state: visible, both tweens stopped, and anchored to
		// the shop reference widget rather than the buy one.
		this.ShopLargeItem.SetActive(true);
		this.ShopLargeItemTweenP.enabled = false;
		this.ShopLargeItemTweenH.enabled = false;
		this.ShopLargeItemAdjuster.SetReferenceWidget(this.ShopLargeItemShopReference, false, false);
		this.ShopLargeItem.transform.Find("LargeItemSprite").gameObject.SetActive(true);
		// Only runs when a present sprite was left over from a previous game. Its child must be
		// named PresentAnimation, or animatedTransf is null and the next line throws.
		if (this.mAnimatedPresentSprite != null)
		{
			this.mAnimatedPresentSprite.GetComponent<UI2DSprite>().enabled = true;
			Transform animatedTransf = this.mAnimatedPresentSprite.transform.Find("PresentAnimation");
			
			animatedTransf.GetComponent<CustomUI2DSpriteAnimator>().enabled = false;
			animatedTransf.GetComponent<UI2DSprite>().sprite2D = null;
			
			// DestroyImmediate removes the object during this call rather than at the end of the
			// frame, and the field is then nulled.
			DestroyImmediate(this.mAnimatedPresentSprite);
			
			this.mAnimatedPresentSprite = null;
		}
	}
	
	public void ResetPlayerTurn()
	{
		// School is the fallback, so any turn type other than School or Cafeteria is treated as a
		// school turn.
		MapNavigation.ENavigationMode navigationMode = MapNavigation.ENavigationMode.School;
		
		switch (GameManager.Instance.GetCurrentTurnType())
		{
			case NGameConstants.ETurnType.School:
				navigationMode = MapNavigation.ENavigationMode.School;
				break;
				
			case NGameConstants.ETurnType.Cafeteria:
				navigationMode = MapNavigation.ENavigationMode.Cafeteria;
				break;
		}
		
		// Location and player positions are reset only when the current mode already matches the
		// turn type. For example, in Cafeteria mode during a School turn, nothing is repositioned
		// here; switching modes is done by ResetGlobalTurn.
		if (navigationMode == this.mNavigationMode)
		{
			this.ResetLocation();
			this.SetPlayersInTheirPositions();
		}
		
		// Restores the hover-sound record to its initial values from the field declarations,
		// whether or not the positions were reset.
		this.mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		this.mLastLocationHoveredForSfxFrame = -1;
	}
	
	public void ResetGlobalTurn()
	{
		// Uses the same turn-type mapping as ResetPlayerTurn, with School as the fallback.
		MapNavigation.ENavigationMode navigationMode = MapNavigation.ENavigationMode.School;
		
		switch (GameManager.Instance.GetCurrentTurnType())
		{
			case NGameConstants.ETurnType.School:
				navigationMode = MapNavigation.ENavigationMode.School;
				break;
				
			case NGameConstants.ETurnType.Cafeteria:
				navigationMode = MapNavigation.ENavigationMode.Cafeteria;
				break;
		}
		
		// Unlike ResetPlayerTurn, this always applies the derived mode, then clears the player
		// order and disables every location button.
		this.SetNavigationMode(navigationMode);
		this.ResetPlayerOrderList();
		this.DisableAllLocationButtons();
	}
	
	private void ResetPlayerOrderList()
	{
		// Creates the list on first use and clears it afterwards, so the same instance is reused
		// across global turns and games.
		if (this.mChallengePlayerOrder == null)
		{
			this.mChallengePlayerOrder = new List<NGameConstants.EPlayerColor>();
		}
		else
		{
			this.mChallengePlayerOrder.Clear();
		}
	}
}
