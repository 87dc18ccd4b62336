/*
 * Persistent singleton that holds the game's global state across scene loads: display and audio
 * settings kept in PlayerPrefs, the all-time progress lists that SaveDataManager loads and saves,
 * unlockable checks, and online-session bookkeeping. Awake keeps only the first instance and picks
 * a first-launch resolution. Start restores the saved mode and settings, loads progress and hooks
 * OnSceneLoaded, which on every active-scene change fixes the expansion, relabels text, sets input
 * mode and music, and shows unlock popups. Online, scene changes go through the server, and each
 * RPC round closes after one acknowledgement per unique client. Focus changes requested while a
 * round is open are stored and applied when it closes.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lives on a single object kept alive by DontDestroyOnLoad, so every field below keeps its value
/// across scenes. The rest of the code reaches it through the static Instance.
/// </summary>
public class GeneralManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake only by the copy that passes the duplicate check. A copy that arrives with
	/// a later scene destroys itself before reaching the assignment, so Instance keeps pointing at
	/// the first manager.
	/// </summary>
	public static GeneralManager Instance;
	
	public bool UseBlurMode = true;
	
	[HideInInspector] public bool DebugMode = false;
	[HideInInspector] public bool Debug_EnabledLog = false; // Master toggle: toggles all logs below
	[HideInInspector] public bool Debug_LogPlayersData = false;
	[HideInInspector] public bool Debug_LogEventsHistory = false;
	[HideInInspector] public bool Debug_LogSuccessPerTurn = false;
	[HideInInspector] public bool Debug_EncryptionDisabled = false; // For logging purposes
	[HideInInspector] public bool Debug_SucceedEvents = false;
	[HideInInspector] public bool Debug_ForcedEvent = false;
	[HideInInspector] public bool Debug_ForcedEventPermanent = false; // With this toggle each forced event stays forever, instead of disappearing after they occur (0th turn)
	[HideInInspector] public int Debug_ForcedEventIndex = 0;
	[HideInInspector] public bool Debug_AutoSpeedTestEvents = false;
	[HideInInspector] public bool Debug_AutoSpeedFromStart = false;
	[HideInInspector] public bool Debug_AutoSpeedAvoidShop = false;
	[HideInInspector] public bool Debug_AutoSpeedFastTime = false;
	[HideInInspector] public bool Debug_AlwaysShowPlaceholderEvent = false;
	[HideInInspector] public bool Debug_LoopGameCycle = false;
	[HideInInspector] public bool Debug_RandomPopQuizAtStart = false;
	[HideInInspector] public bool Debug_PrintEventsChosen = false;
	// Specific online debug mode toggles:
	private bool Debug_PrintOnlineConsistencyChecks = false;
	private bool Debug_PrintOnlineRpcCallbacks = false;
	/// <summary>
	/// Read-only view of a private flag with no setter, so only this class can turn on request
	/// logging. ResetRpcCallbackCounter reads it before printing each received callback.
	/// </summary>
	[HideInInspector] public bool Debug_PrintOnlineRpcRequests { get { return iDebug_PrintOnlineRpcRequests; } }
	private bool iDebug_PrintOnlineRpcRequests = false;
	[SerializeField, HideInInspector] private bool iDebug_AutoSpeedTestEvents_ChooseChoice = false;
	/// <summary>
	/// The getter also returns true whenever Debug_AutoSpeedFromStart is set, so starting in
	/// auto-speed mode forces choice picking even if the stored flag is false. The setter writes
	/// only the stored flag.
	/// </summary>
	[HideInInspector] public bool Debug_AutoSpeedTestEvents_ChooseChoice
	{
		get {
			return iDebug_AutoSpeedTestEvents_ChooseChoice || Debug_AutoSpeedFromStart;
		}
		set {
			iDebug_AutoSpeedTestEvents_ChooseChoice = value;
		}
	}
	
	public NGameConstants.ELanguage GameLanguage = NGameConstants.ELanguage.English;
	public Font DefaultChineseFont;
	public Font DefaultRussianFont;
	public Texture2D CursorTexture;
	
	public bool UseStandardEventsAnimations = false;
	
	public bool GameEnding { get; private set; }
	public string GameEnding_CreditsScene { get; private set; }
	
	/// <summary>
	/// Serialized backing field for the mode. Writing through the property also stores the enum
	/// name under the "GameMode" key. Start reads that key back, and loading the Logo scene deletes
	/// it.
	/// </summary>
	[SerializeField, HideInInspector] private NGameConstants.EGameMode iCurrentGameMode = NGameConstants.EGameMode.MultiRegular;
	public NGameConstants.EGameMode CurrentGameMode
	{
		get {
			return iCurrentGameMode;
		}
		set {
			iCurrentGameMode = value;
			PlayerPrefs.SetString("GameMode", value.ToString());
		}
	}
	
	/// <summary>
	/// Writes through the property also store the enum name under "GameExpansion". OnSceneLoaded
	/// forces Vanilla on the menu, lobby and prologue scenes, and also when DlcST is active but not
	/// installed.
	/// </summary>
	[SerializeField, HideInInspector] private NGameConstants.EExpansionActive iActiveExpansion = NGameConstants.EExpansionActive.Vanilla;
	public NGameConstants.EExpansionActive ActiveExpansion
	{
		get {
			return iActiveExpansion;
		}
		set {
			iActiveExpansion = value;
			PlayerPrefs.SetString("GameExpansion", value.ToString());
		}
	}
	
	/// <summary>
	/// Each write through the property makes InputManager recompute which input is allowed. Start
	/// and every return to Logo set it back to Share.
	/// </summary>
	[SerializeField, HideInInspector] private NGameConstants.EInputControlMode iCurrentInputControlMode = NGameConstants.EInputControlMode.Share;
	public NGameConstants.EInputControlMode CurrentInputControlMode
	{
		get {
			return iCurrentInputControlMode;
		}
		set {
			iCurrentInputControlMode = value;
			InputManager.Instance.UpdateInputAllowedState();
		}
	}
	
	/// <summary>
	/// Maps each registered local player colour to a 1-based number in registration order. It is
	/// null until Prologue_Start first loads, and cleared on each later load of that scene.
	/// </summary>
	private Dictionary<NGameConstants.EPlayerColor, int> mPlayersLocalNumbers;
	
	/// <summary>
	/// None of the Progress_ fields is serialized by Unity; SaveDataManager fills and writes them.
	/// Lists with a shared prefix are parallel, so index i of EventName, Choices and Expansion
	/// describe one event. DeleteProgress wipes every public field whose name starts with
	/// "Progress_", so a new progress field needs that prefix to be cleared.
	/// </summary>
	[System.NonSerialized] public List<string> Progress_EventsSeenAllTime_EventName;
	/// <summary>
	/// Each bool[4] flags which of the four choice indices has been seen for the event at the same
	/// index. RegisterProgress_SeenEvent merges new sightings into it with OR.
	/// </summary>
	[System.NonSerialized] public List<bool[]> Progress_EventsSeenAllTime_Choices;
	[System.NonSerialized] public List<NGameConstants.EExpansionActive> Progress_EventsSeenAllTime_Expansion;
	[System.NonSerialized] public List<string> Progress_ModEventsSeenAllTime_EventName;
	[System.NonSerialized] public List<bool[]> Progress_ModEventsSeenAllTime_Choices;
	[System.NonSerialized] public List<string> Progress_ModEventsSeenAllTime_Mod;
	/// <summary>
	/// Npc and Count are parallel: Count[i] is how many times the ending with Npc[i] was
	/// registered. The tag "NONE" stands for an ending without an NPC.
	/// </summary>
	[System.NonSerialized] public List<string> Progress_SuccessEndingsSeenAllTime_Npc;
	[System.NonSerialized] public List<int> Progress_SuccessEndingsSeenAllTime_Count;
	[System.NonSerialized] public List<string> Progress_FailureEndingsSeenAllTime_Npc;
	[System.NonSerialized] public List<int> Progress_FailureEndingsSeenAllTime_Count;
	/// <summary>
	/// Four parallel lists keyed by event name, with any "_EXTRA" suffix stripped by
	/// RegisterProgress_SecretEnding before storing.
	/// </summary>
	[System.NonSerialized] public List<string> Progress_SecretEndingsSeenAllTime_EventName;
	[System.NonSerialized] public List<string> Progress_SecretEndingsSeenAllTime_Npc;
	[System.NonSerialized] public List<int> Progress_SecretEndingsSeenAllTime_Count;
	[System.NonSerialized] public List<NGameConstants.EExpansionActive> Progress_SecretEndingsSeenAllTime_Expansion;
	[System.NonSerialized] public List<string> Progress_ModSecretEndingsSeenAllTime_EventName;
	[System.NonSerialized] public List<int> Progress_ModSecretEndingsSeenAllTime_Count;
	[System.NonSerialized] public List<string> Progress_ModSecretEndingsSeenAllTime_Mod;
	[System.NonSerialized] public List<int> Progress_ChallengesSeenAllTime;
	[System.NonSerialized] public List<string> Progress_ItemsBought_ItemName;
	[System.NonSerialized] public List<string> Progress_EventsSeenWithCoven_EventName;
	[System.NonSerialized] public List<string> Progress_EventsSeenWithHunter_EventName;
	[System.NonSerialized] public List<string> Progress_UnlockablesUnlocked;
	/// <summary>
	/// Parallel with the Penalty list below. An entry is removed once its penalty is reduced to
	/// zero or less.
	/// </summary>
	[System.NonSerialized] public List<string> Progress_BigPlotlinePenalties_EventName;
	[System.NonSerialized] public List<int> Progress_BigPlotlinePenalties_Penalty;
	[System.NonSerialized] public List<string> Progress_ThanksForPlayingImagesSeen;
	[System.NonSerialized] public List<string> Progress_GalleryImagesSeen;
	[System.NonSerialized] public List<string> Progress_GalleryImagesUnlocked;
	/// <summary>
	/// Value-type progress counters and flags. DeleteProgress resets them to 0 or false through
	/// Activator.CreateInstance, while the list fields become null and are recreated by the
	/// Register methods on first use.
	/// </summary>
	[System.NonSerialized] public int Progress_RunsFinished;
	[System.NonSerialized] public int Progress_RunsFinished_DlcST;
	[System.NonSerialized] public bool Progress_IsNarratorPlotlineCurrentlyUnlocked;
	[System.NonSerialized] public bool Progress_NarratorPlotline_BlockedWaiting;
	[System.NonSerialized] public int Progress_NarratorPlotline_Penalty;
	
	
	/// <summary>
	/// Inspector-defined unlockables. CheckUnlockables tests each one against progress and fills
	/// LockedItems, LockedEvents and the popup queue.
	/// </summary>
	[SerializeField] public CUnlockableConditions[] UnlockablesConditions;
	/// <summary>
	/// Rebuilt from scratch by every CheckUnlockables call. Item names are stored lowercased; event
	/// names keep their case.
	/// </summary>
	[HideInInspector] public List<string> LockedItems;
	[HideInInspector] public List<string> LockedEvents;
	[HideInInspector] public bool IsPresentValerieUnlocked;
	[HideInInspector] public bool IsPresentBonestormUnlocked;
	
	/// <summary>
	/// Denominators for the EventsSeen percentage requirements. These are assigned elsewhere;
	/// nothing in this class sets them.
	/// </summary>
	[HideInInspector] public int EventsTotalCountForUnlockables_Vanilla;
	[HideInInspector] public int EventsTotalCountForUnlockables_DlcST;
	
	/// <summary>
	/// Queue of unlockables that became unlocked during the latest CheckUnlockables.
	/// CheckShowUnlockUI shows and removes the front entry one at a time.
	/// </summary>
	[SerializeField, HideInInspector] private List<CUnlockableConditions> mUnlockedThisRun;
	
	// Online variables:
	
	private bool iIsInOnlineMode = false;
	/// <summary>
	/// Set only through IsInputLocked, whose setter notifies InputManager on every real change.
	/// </summary>
	private bool iIsInputLocked = false;
	/// <summary>
	/// Seconds the drawn cursor stays visible after a hide is requested (see CheckCursor).
	/// </summary>
	private const float CursorCooldownTime = 0.5f;
	
	/// <summary>
	/// Client id that currently holds control. mCurrentClientIdIndex is its position in
	/// mOnlinePlayers_ClientIds, or -1 when no client has focus.
	/// </summary>
	private string mCurrentOnlineClientOnFocus = string.Empty;
	private int mCurrentClientIdIndex = -1;
	/// <summary>
	/// One entry per registered player slot, so a client with several local players appears more
	/// than once. The server's own id is kept at index 0 by InitOnlinePlayer.
	/// </summary>
	private List<string> mOnlinePlayers_ClientIds;
	/// <summary>
	/// Each client id once. Its count is the number of acknowledgements that closes any RPC round.
	/// </summary>
	private List<string> mOnlinePlayers_UniqueClientIds; // for checking of connections
	/// <summary>
	/// Filled by AssignPlayerColorToClientId and read by the colour-based focus and reorder
	/// methods.
	/// </summary>
	private Dictionary<NGameConstants.EPlayerColor, string> mOnlinePlayers_PlayerColorAssignedToClientIds;
	
	/// <summary>
	/// Player count reported by the lobby. InitOnlinePlayer reports ready only once the slot list
	/// reaches it.
	/// </summary>
	private int mNumberOfLobbyPlayers = 0;
	/// <summary>
	/// When the server asks for a scene before all clients acknowledged the previous one, the
	/// target is parked here. CheckOnlinePendingErrorSceneToLoad loads it from Update once the wait
	/// clears.
	/// </summary>
	private string mOnlinePendingErrorSceneToLoad = string.Empty;
	/// <summary>
	/// True from a tracked ServerChangeScene until every unique client has acknowledged the loaded
	/// scene.
	/// </summary>
	private bool mOnlineWaitingForLoadedScene = false;
	/// <summary>
	/// Name of the scene the server expects next. OnSceneLoaded compares it with the scene that
	/// actually loaded, logs a mismatch and then clears it.
	/// </summary>
	private string mOnlineLoadedSceneFlag = string.Empty;
	private bool mOnlinePendingErrorScene = false;
	
	/// <summary>
	/// Set by the OnlinePlayer script. Control restores and unlock commands all go through it, so
	/// most online paths here need it non-null.
	/// </summary>
	[HideInInspector] public OnlinePlayer LocalOnlinePlayer = null; // seen and set by OnlinePlayer script
	[HideInInspector] public bool IsOnlineServer;
	
	/// <summary>
	/// Acknowledgements received for the current scene load. It goes back to 0 when the round
	/// starts and again when it completes.
	/// </summary>
	private int mRpcLoadedSceneCallback = 0;
	/// <summary>
	/// Acknowledgements for the current generic RPC round. Any value above 0 means a round is open:
	/// focus changes are then deferred and scene loads wait.
	/// </summary>
	private int mRpcCallback = 0;
	/// <summary>
	/// True only after the last generic round completed and before the next one resets it.
	/// CoWaitRpcCallbackToLoadScene polls it.
	/// </summary>
	private bool mAllClientsReady = false;
	/// <summary>
	/// The input-lock round counterpart of mRpcCallback, with its own completion flag below.
	/// </summary>
	private int mRpcInputLockCallback = 0;
	private bool mInputLockAllClientsReady = false;
	/// <summary>
	/// Incremented by AddLocalOnlinePlayer. GetNumberOfLocalPlayers returns it online when no local
	/// numbers are registered.
	/// </summary>
	private int mOnlineLocalPlayersCount = 0;
	
	/// <summary>
	/// Name-to-button registry, created when online mode starts and dropped when it ends. Pending
	/// clicks and state changes arrive by name and are resolved against it in Update.
	/// </summary>
	private Dictionary<string, UIButton> mOnlineButtonsDictionary;
	private bool mAreOnlineButtonsPendingClick = false;
	private List<string> mOnlineButtonsPendingClick_Names;
	private bool mAreOnlineButtonsPendingState = false;
	/// <summary>
	/// The three pending-state lists are parallel: one entry per queued SetState call, holding
	/// name, state value and immediacy.
	/// </summary>
	private List<string> mOnlineButtonsPendingState_Names;
	private List<int> mOnlineButtonsPendingState_States;
	private List<bool> mOnlineButtonsPendingState_IsImmediate;
	
	private Dictionary<string, UIEventTrigger> mOnlineUITriggersDictionary;
	private bool mAreOnlineUITriggersPending = false;
	/// <summary>
	/// Parallel with mOnlineUITriggersPending_IsHoverOver: one entry per queued hover change.
	/// </summary>
	private List<string> mOnlineUITriggersPending_Names;
	private List<bool> mOnlineUITriggersPending_IsHoverOver;
	
	private float mCursorCooldown = 0f;
	/// <summary>
	/// True while the hide countdown in CheckCursor is running.
	/// </summary>
	private bool mCursorCooldownCheckTemp = false;
	
	/// <summary>
	/// Set by SetOnlineFatalError and consumed the next time Logo loads, where online objects are
	/// torn down and online mode is switched off.
	/// </summary>
	private bool mOnlineFatalErrorFlag = false;
	/// <summary>
	/// Lets LoadSceneWithLoading start a load on a non-server client while the game is finishing.
	/// </summary>
	private bool mOnlineFinishingGame = false;
	
	/// <summary>
	/// Slot index to focus once the open RPC rounds complete, or -1 for none.
	/// mOnlinePendingChangePlayerOrder, when set, is applied to the slot list before this index is
	/// used.
	/// </summary>
	private int mOnlinePendingChangePlayerWithFocusIndex = -1;
	private List<string> mOnlinePendingChangePlayerOrder;
	
	/// <summary>
	/// Set once CoScheduleControlRestore starts running, and cleared only when online mode starts
	/// or finishes.
	/// </summary>
	private bool mIsScheduledControlRestore = false;
	
	private bool mOnlineShopkeeperUnlocked = false;
	
	/// <summary>
	/// Shared seed. GetPrearrangedRandom reseeds with it on every online call, so all clients draw
	/// the same value for the same range.
	/// </summary>
	[HideInInspector] public int OnlineRandomSeedSynced;
	
	/// <summary>
	/// The setter acts only on a real change. Switching on creates the button and trigger
	/// registries; switching off clears every online field and stops both coroutines. Setting the
	/// same value again does nothing.
	/// </summary>
	[HideInInspector] public bool IsInOnlineMode
	{
		get {
			return iIsInOnlineMode;
		}
		set {
			if(iIsInOnlineMode != value)
			{
				iIsInOnlineMode = value;
				if(value == false) // finishing
				{
					FinishOnlineMode_ResetVariables();
				}
				else // starting
				{
					StartOnlineMode_ResetVariables();
				}	
			}
		}
	}
	[HideInInspector] public bool IsInputLocked
	{
		get {
			return iIsInputLocked;
		}
		set {
			if(iIsInputLocked != value)
			{
				iIsInputLocked = value;
				InputManager.Instance.UpdateInputAllowedState();
			}
		}
	}
	
	/// <summary>
	/// Set when the communication error sprite is shown. Reset paths check it before hiding the
	/// sprite.
	/// </summary>
	private bool mShowingErrorSpriteFlag = false;
	[HideInInspector] public bool mForceHideCursor = false;
	/// <summary>
	/// The cursor is drawn only while this global flag, the local flag and InputManager's mouse
	/// permission are all true. mCursorCooldownFlag is the resulting state that OnGUI reads.
	/// </summary>
	private bool mCursorVisibleFlag = true;
	private bool mCursorVisibleFlag_Local = true;
	private bool mCursorCooldownFlag = true;
	
	/// <summary>
	/// Lobby id taken from a "-lobby_" command-line argument. It is emptied once the join is
	/// issued.
	/// </summary>
	private string mBypassToLobbyId = string.Empty;
	
	
	/// <summary>
	/// Each width pairs with the height at the same index, and every pair is 16:9. The
	/// windowed-resolution helpers step through these indices.
	/// </summary>
	private int[] Resolutions16_9_w = new int[]{4096, 3840, 3200, 2560, 1920, 1600, 1366, 1280, 1024, 960}; // Keep it disposed from greater to lower
	private int[] Resolutions16_9_h = new int[]{2304, 2160, 1800, 1440, 1080, 900, 768, 720, 576, 540}; // Keep it disposed from greater to lower
	
	
	/// <summary>
	/// Remembered so PlayLastRandomInGameMusicSongChosen can restart the same track.
	/// </summary>
	private string mLastRandomInGameMusicSongChosen = string.Empty;
	
	private void Awake()
	{
		// A manager brought in by a later scene sees two instances and destroys itself
		// immediately, before touching Instance or any state, so the persistent one from the
		// earlier scene survives.
		if(FindObjectsOfType(typeof(GeneralManager)).Length > 1)
		{
			DestroyImmediate(gameObject);
			return;
		}
		GameEnding = false;
		GameEnding_CreditsScene = string.Empty;
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Time.timeScale = 1;
		string[] commArgs = System.Environment.GetCommandLineArgs();
		bool lBypassToLobby = false;
		// Any argument containing "-lobby" turns on the bypass, and the id is that argument with
		// "-lobby_" removed. For example "-lobby_abc" gives "abc". If several arguments match, the
		// last one wins.
		for(int lIndex = 0; lIndex < commArgs.Length; lIndex++)
		{
			if(commArgs[lIndex].Contains("-lobby")) // tries to do an special bypass: go directly to the lobby with this IpAddress
			{
				lBypassToLobby = true;
				mBypassToLobbyId = commArgs[lIndex].Replace("-lobby_", string.Empty);
			}
		}
		if(!lBypassToLobby)
		{
			mBypassToLobbyId = string.Empty;
		}
		// "FirstLauch" is only written at the end of LoadSettings, so this runs on the very first
		// start. Fullscreen resolution is chosen in this order: widest 16:9 mode, then widest
		// 16:10, then widest mode narrower than a 1.8 ratio, then simply the widest mode.
		if(!PlayerPrefs.HasKey("FirstLauch"))
		{
			int lWidth, lHeight;
			bool lCorrect = GetHighestResolutionWithAspect(out lWidth, out lHeight, (float)16 / (float)9);
			if(!lCorrect)
			{
				lCorrect = GetHighestResolutionWithAspect(out lWidth, out lHeight, (float)16 / (float)10);
			}
			if(!lCorrect)
			{
				lCorrect = GetHighestResolutionNoWiderThan16_9(out lWidth, out lHeight);
			}
			if(!lCorrect)
			{
				GetHighestResolution(out lWidth, out lHeight);
			}
			Screen.SetResolution(lWidth, lHeight, true);
		}
		
		// The popup panel prefab is created once here, on the surviving manager only.
		Instantiate(Resources.Load("Prefabs/UI/Popup_Panel", typeof(GameObject)));
	}
	
	
	#region GENERAL
	
	
	/// <summary>
	/// Progress is loaded before LoadSettings and before OnSceneLoaded is first called, because
	/// OnSceneLoaded runs CheckUnlockables against that progress.
	/// </summary>
	private void Start()
	{
		string lLastGameMode = PlayerPrefs.GetString("GameMode", string.Empty);
		if(lLastGameMode != string.Empty)
		{
			try {
				// Parses case-insensitively. An unknown stored name is logged and replaced by
				// MultiRegular, which the setter writes back to PlayerPrefs.
				CurrentGameMode = (NGameConstants.EGameMode)System.Enum.Parse(typeof(NGameConstants.EGameMode), lLastGameMode, true);
			} catch {
				LogToFileOrConsole("ERROR! Unknown game mode! "+lLastGameMode, true);
				CurrentGameMode = NGameConstants.EGameMode.MultiRegular;
			}
		}
		CurrentInputControlMode = NGameConstants.EInputControlMode.Share;
		FaderManager.Instance.UpdateFader();
		SaveDataManager.LoadProgress(false);
		LoadSettings();
		
		// Subscribed once for the life of the manager. The scene already active at startup gets no
		// event, so it is handled by the direct call below.
		SceneManager.activeSceneChanged += OnSceneLoaded;
		
		// With a lobby id on the command line, the current scene is skipped and the lobby loads
		// through the loading screen. The join itself happens in OnSceneLoaded when OnlineLobby
		// becomes active.
		if(mBypassToLobbyId != string.Empty)
		{
			LoadSceneWithLoading("OnlineLobby");
		}
		else
		{
			OnSceneLoaded(SceneManager.GetActiveScene(), SceneManager.GetActiveScene());
		}
		
		// Only the stored value "Chinese" triggers a switch and relabel at startup. Any other
		// value keeps the serialized GameLanguage.
		switch(PlayerPrefs.GetString("GameLanguage", "English"))
		{
			case "Chinese":
				ChangeLanguageChinese();
				break;
		}
	}
	
	/// <summary>
	/// Online, only the server, or any peer while the game is finishing, may start a load; other
	/// clients ignore the call. The target is handed to LoadingScene through
	/// LoadingSceneManager.SceneToLoad.
	/// </summary>
	public void LoadSceneWithLoading(string aSceneToLoad)
	{
		if(!IsInOnlineMode || IsOnlineServer || mOnlineFinishingGame)
		{
			LoadingSceneManager.SceneToLoad = aSceneToLoad;
			LoadSceneDirectly("LoadingScene");
		}
	}
	
	/// <summary>
	/// Offline loads at once. On the server, the load waits for open RPC rounds, starts a new scene
	/// round and calls ServerChangeScene. Other online clients load only during GameEnding and
	/// otherwise do nothing.
	/// </summary>
	public void LoadSceneDirectly(string aSceneToLoad)
	{
		if(!IsInOnlineMode)
		{
			SceneManager.LoadScene(aSceneToLoad);
		}
		else if(IsOnlineServer)
		{
			// The coroutines poll until the open round finishes and then call this method again,
			// so every other check is repeated at that point.
			if(mRpcCallback > 0)
			{
				StartCoroutine(CoWaitRpcCallbackToLoadScene(aSceneToLoad));
				return;
			}
			if(mRpcInputLockCallback > 0)
			{
				StartCoroutine(CoWaitRpcInputLockCallbackToLoadScene(aSceneToLoad));
				return;
			}
			// A local online player that fails CheckOnline cancels the load. Without a local
			// player, input is fully disabled and the load goes ahead.
			if(LocalOnlinePlayer != null)
			{
				if(!LocalOnlinePlayer.CheckOnline())
				{
					return;
				}
			}
			else
			{
				InputManager.Instance.IsFullyDisabled = true;
			}
			
			// A scene change opens a fresh loaded-scene round with its 5-second timeout. The
			// input-lock counter is reset without starting a timeout.
			ResetRpcLoadedSceneCallbackCounter();
			ResetRpcInputLockCallbackCounter(true);
			
			// While clients are still acknowledging the previous scene, the request is parked. For
			// LoadingScene the final target is parked instead and SceneToLoad is cleared, so the
			// later replay loads that target directly.
			if(mOnlineWaitingForLoadedScene)
			{
				LogToFileOrConsole("WARNING! Trying to load a scene before the previous one finished loading online!!", false, true);
				mOnlinePendingErrorScene = true;
				if(aSceneToLoad != "LoadingScene")
				{
					mOnlinePendingErrorSceneToLoad = aSceneToLoad;
				}
				else
				{
					mOnlinePendingErrorSceneToLoad = LoadingSceneManager.SceneToLoad;
					LoadingSceneManager.SceneToLoad = null;
				}
			}
			else
			{
				// LoadingScene_Online is the only scene not tracked: no wait flag and no expected
				// name are set for it.
				if(aSceneToLoad != "LoadingScene_Online")
				{
					mOnlineWaitingForLoadedScene = true;
					mOnlineLoadedSceneFlag = aSceneToLoad;
				}
				NetworkManager.singleton.ServerChangeScene(aSceneToLoad);
			}
		}
		else if(GameEnding)
		{
			SceneManager.LoadScene(aSceneToLoad);
		}
	}
	
	/// <summary>
	/// Polls mAllClientsReady each frame, waits one more frame, then retries LoadSceneDirectly,
	/// which re-checks every condition.
	/// </summary>
	private IEnumerator CoWaitRpcCallbackToLoadScene(string aSceneToLoad) // necessary in case final scene loads faster before everyone receives the message
	{
		while(!mAllClientsReady)
		{
			yield return null;
		}
		yield return null;
		
		LoadSceneDirectly(aSceneToLoad);
	}
	
	/// <summary>
	/// Waits until the input-lock counter drops to zero, then one more frame, then retries
	/// LoadSceneDirectly.
	/// </summary>
	private IEnumerator CoWaitRpcInputLockCallbackToLoadScene(string aSceneToLoad) // necessary in case final scene loads faster before everyone receives the message
	{
		while(mRpcInputLockCallback > 0)
		{
			yield return null;
		}
		yield return null;
		
		LoadSceneDirectly(aSceneToLoad);
	}
	
	/// <summary>
	/// aScene2 is the newly active scene. The expansion check runs first, then online bookkeeping,
	/// per-scene resets, relabelling, unlock popups, cursor, input mode and music. A DlcST load
	/// failure is handled last, with a load of Logo.
	/// </summary>
	private void OnSceneLoaded(Scene aScene1, Scene aScene2)
	{
		bool lError = false;
		// Menu-type scenes always run as Vanilla. Elsewhere, an active DlcST that is not installed
		// is dropped back to Vanilla and flagged, so the method ends by loading Logo.
		if(aScene2.name == "Logo" || aScene2.name == "OnlineLobby" || aScene2.name == "Prologue_Start")
		{
			ActiveExpansion = NGameConstants.EExpansionActive.Vanilla;
		}
		else if(ActiveExpansion == NGameConstants.EExpansionActive.DlcST && !CheckDlcWrapper.HasDlcInstalled_ST())
		{
			ActiveExpansion = NGameConstants.EExpansionActive.Vanilla;
			LogToFileOrConsole("ERROR loading dlc", true);
			lError = true;
		}
		
		// After a fatal online error, arriving at Logo destroys lobby and player objects and
		// clears the player lists. Setting IsInOnlineMode to false then runs
		// FinishOnlineMode_ResetVariables.
		if(mOnlineFatalErrorFlag && aScene2.name == "Logo")
		{
			mOnlineFatalErrorFlag = false;
			DestroyOnlineStuff();
			ResetOnlinePlayers();
			IsInOnlineMode = false;
		}
		
		if(IsInOnlineMode)
		{
			if(LocalOnlinePlayer != null)
			{
				// Each peer reports the scene name through its local online player. On the server,
				// ReceiveRpcLoadedSceneCallback counts these reports.
				LocalOnlinePlayer.CallCmdRpcLoadedSceneCallback(aScene2.name);
			}
			else if(aScene2.name != "LoadingScene_Online" && aScene2.name != "OnlineLobby")
			{
				LogToFileOrConsole("ERROR! LocalOnlinePlayer not set!!", true);
			}
		}
		
		// The expected name is consumed even on a mismatch. A mismatch is only logged as a
		// warning.
		if(mOnlineLoadedSceneFlag != string.Empty)
		{
			if(mOnlineLoadedSceneFlag != aScene2.name)
			{
				LogToFileOrConsole("ERROR! Expected online scene: "+mOnlineLoadedSceneFlag+"; loaded instead: "+aScene2.name, false, true);
			}
			mOnlineLoadedSceneFlag = string.Empty;
		}
		
		if(aScene2.name == "Logo")
		{
			// When a game has ended, Logo passes straight on to the credits scene and returns,
			// skipping music, relabelling and unlock popups for this load.
			if(GameEnding)
			{
				LoadSceneWithLoading(GetCorrectCreditsScene());
				return;
			}
			else
			{
				// Clears the per-game keys: mode, player count and Player1 to Player4. The input
				// mode goes back to Share.
				PlayerPrefs.DeleteKey("GameMode");
				PlayerPrefs.DeleteKey("Players");
				for(int i=1; i<=4; i++)
				{
					if(PlayerPrefs.HasKey("Player"+i))
					{
						PlayerPrefs.DeleteKey("Player"+i);
					}
				}
				
				CurrentInputControlMode = NGameConstants.EInputControlMode.Share;
			}
		}
		else if(aScene2.name == "Prologue_Start")
		{
			// reset player colors
			if(mPlayersLocalNumbers == null)
			{
				// Created here on the first prologue and cleared on later ones, so
				// RegisterLocalPlayer numbers players from 1 again for each new game.
				mPlayersLocalNumbers = new Dictionary<NGameConstants.EPlayerColor, int>();
			}
			else
			{
				mPlayersLocalNumbers.Clear();
			}
		}
		
		if(aScene2.name == "Logo")
		{
			SteamWrapper.Instance.ClearInLobby();
		}
		else if(aScene2.name == "OnlineLobby" && mBypassToLobbyId != string.Empty)
		{
			// The lobby manager may not exist yet in the frame the scene activates, so the join is
			// retried by a coroutine.
			if(LobbyManager_Specific.Instance == null)
			{
				StartCoroutine(CoWaitForLobbyManagerAndJoinLobby());
			}
			else
			{
				LobbyManager_Specific.Instance.JoinMatchByNameId(mBypassToLobbyId); // only useful if we come from the main menu, not lobby wrapper
				mBypassToLobbyId = string.Empty;
			}
		}
		
		// Passing true makes every label save its original font, and English text is left as
		// authored on scene load.
		CheckChangeSceneLabelsTextByLanguage(aScene2.name, true);
		
		// One unlock popup is shown at a time; closing it shows the next, and after the last the
		// gallery popup, if any.
		if(aScene2.name == "Logo" || aScene2.name == "InGame_School") // checks unlockables in the main menu or when a game is finishing, in any other way could cause errors
		{
			// CheckUnlockables rebuilds mUnlockedThisRun from scratch, so the count checked next
			// covers only unlockables that became unlocked now.
			CheckUnlockables();
			if(mUnlockedThisRun.Count > 0)
			{
				CheckShowUnlockUI();
			}
			else
			{
				CheckShowGalleryUnlockUI();
			}
		}
		
		FaderManager.Instance.UpdateFader();
		InputManager.Instance.UpdateUiCamera(false);
		
		// Cursor:
		if(aScene2.name == "LoadingScene" || aScene2.name == "LoadingScene_Online")
		{
			// Loading scenes hide the cursor at once, with no half-second cooldown, by clearing
			// the drawn state and the timer directly.
			SetCursorVisible(false);
			mCursorCooldownFlag = false;
			mCursorCooldownCheckTemp = false;
			mCursorCooldown = 0f;
		}
		
		// InputManager:
		if(aScene2.name == "InGame_School")
		{
			// Only the school scene uses the InGameSchool input mode; every other scene uses
			// Normal.
			InputManager.Instance.SetInputMode(NGameConstants.EInputMode.InGameSchool);
		}
		else
		{
			InputManager.Instance.SetInputMode(NGameConstants.EInputMode.Normal);
		}
		
		// PlayMusicSong does nothing when the song is already playing, so moving between scenes
		// that share a track, such as Logo and OnlineLobby, does not restart it.
		switch(aScene2.name)
		{
			case "Logo":
				PlayMusicSong("Crocotiger");
				break;
			case "OnlineLobby":
				PlayMusicSong("Crocotiger");
				break;
			case "Prologue_Start":
				PlayMusicSong("PolivoxBoxGarage");
				break;
			case "PopQuiz_IntroScene":
				PlayMusicSong("PolivoxBoxGarage");
				break;
			case "PopQuiz":
				PlayMusicSong("PolivoxBoxGarage");
				break;
			case "InGame_School":
				PlayRandomInGameMusicSong();
				break;
		}
		
		if(lError)
		{
			// Queued after all other per-scene work so this load still completes its setup before
			// the return to Logo.
			Instance.LoadSceneWithLoading("Logo");
		}
	}
	
	/// <summary>
	/// Gives the lobby manager up to two frames to appear. If it is still missing after that, the
	/// join is not attempted and the id stays set.
	/// </summary>
	private IEnumerator CoWaitForLobbyManagerAndJoinLobby()
	{
		yield return null; // asumes lobby manager has been instantiated to try to connect
		
		if(LobbyManager_Specific.Instance != null)
		{
			LobbyManager_Specific.Instance.JoinMatchByNameId(mBypassToLobbyId); // only useful if we come from the main menu, not lobby wrapper
			mBypassToLobbyId = string.Empty;
		}
		else // second chance
		{
			yield return null;
			
			if(LobbyManager_Specific.Instance != null)
			{
				LobbyManager_Specific.Instance.JoinMatchByNameId(mBypassToLobbyId); // only useful if we come from the main menu, not lobby wrapper
				mBypassToLobbyId = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Destroys every lobby player, online player and lobby manager object found. Destroy takes
	/// effect at the end of the frame, so the objects still exist until then.
	/// </summary>
	public void DestroyOnlineStuff()
	{
		LobbyPlayer_Specific[] lLobbyPlayerSpecific = FindObjectsOfType(typeof(LobbyPlayer_Specific)) as LobbyPlayer_Specific[];
		for(int i=0; i<lLobbyPlayerSpecific.Length; i++)
		{
			if(lLobbyPlayerSpecific[i] != null && lLobbyPlayerSpecific[i].gameObject != null)
			{
				Destroy(lLobbyPlayerSpecific[i].gameObject);
			}
		}
		OnlinePlayer[] lOnlinePlayers = FindObjectsOfType(typeof(OnlinePlayer)) as OnlinePlayer[];
		for(int i=0; i<lOnlinePlayers.Length; i++)
		{
			if(lOnlinePlayers[i] != null && lOnlinePlayers[i].gameObject != null)
			{
				Destroy(lOnlinePlayers[i].gameObject);
			}
		}
		LobbyManager_Specific[] lLobbyManagerSpecific = FindObjectsOfType(typeof(LobbyManager_Specific)) as LobbyManager_Specific[];
		for(int i=0; i<lLobbyManagerSpecific.Length; i++)
		{
			if(lLobbyManagerSpecific[i] != null && lLobbyManagerSpecific[i].gameObject != null)
			{
				Destroy(lLobbyManagerSpecific[i].gameObject);
			}
		}
	}
	
	/// <summary>
	/// Skipping a song that is already playing keeps it from restarting from the beginning when a
	/// scene asks for it again.
	/// </summary>
	public void PlayMusicSong(string aSongName)
	{
		if(!AudioController.IsPlaying(aSongName))
		{
			AudioController.PlayMusic(aSongName);
		}
	}
	
	/// <summary>
	/// Builds a fixed list of eight songs and removes any that is currently playing. It then picks
	/// one with GetPrearrangedRandom, so online peers with the same playing song pick the same
	/// track. For example, with one song playing, seven remain and the index is drawn from 0 to 6.
	/// </summary>
	public void PlayRandomInGameMusicSong()
	{
		List<string> lPossibleSongs = new List<string>();
		
		lPossibleSongs.Add("Crocotiger");
		lPossibleSongs.Add("Moonrace");
		lPossibleSongs.Add("PolivoxBoxGarage");
		lPossibleSongs.Add("SonOfChupacabra");
		lPossibleSongs.Add("WarParty");
		lPossibleSongs.Add("BackToBermudaTriangle");
		lPossibleSongs.Add("CemeteryBeach");
		lPossibleSongs.Add("PadrePizzicato");
		
		// remove already playing song:
		for(int i=lPossibleSongs.Count-1; i>=0; i--)
		{
			if(AudioController.IsPlaying(lPossibleSongs[i]))
			{
				lPossibleSongs.RemoveAt(i);
			}
		}
		
		if(lPossibleSongs.Count > 0)
		{
			mLastRandomInGameMusicSongChosen = lPossibleSongs[GetPrearrangedRandom(0, lPossibleSongs.Count)];
			PlayMusicSong(mLastRandomInGameMusicSongChosen);
		}
	}
	
	public void PlayLastRandomInGameMusicSongChosen()
	{
		PlayMusicSong(mLastRandomInGameMusicSongChosen);
	}
	
	/// <summary>
	/// Hides the system cursor on every GUI event and draws CursorTexture instead. It is drawn
	/// while the cooldown flag is on, or while paused with mouse control, unless mForceHideCursor
	/// is set.
	/// </summary>
	private void OnGUI()
	{
		Cursor.visible = false;
		if(CursorTexture != null)
		{
			if(mCursorCooldownFlag || (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused() && InputManager.Instance.IsCurrentControlTypeMouse()))
			{
				if(!mForceHideCursor)
				{
					// The size is 6.2% of screen height. At 1080 pixels that gives about 67
					// pixels, and the texture is shifted about 14 pixels left and 4 pixels up from
					// the pointer position.
					float mouseSize = ((float)Screen.height) * 0.062f;
					GUI.DrawTexture(new Rect(Event.current.mousePosition.x - ((13f * mouseSize) * 0.016f), 
						Event.current.mousePosition.y - ((2f * mouseSize) * 0.03f), 
						mouseSize, mouseSize), 
						CursorTexture);
				}
			}
		}
	}
	
	// aString: remember to add "\n" at the begining
	public void LogToFileOrConsole(string aString, bool aIsError = false, bool aIsWarning = false)
	{
		// Sends the message to the Unity console with the matching severity and always appends it
		// to the daily log file. Error and warning lines get a preceding newline and a marker.
		string lPrefix = string.Empty;
		if(aIsError)
		{
			Debug.LogError(aString);
			lPrefix = "\n>>ERROR<< ";
		}
		else if(aIsWarning)
		{
			Debug.LogWarning(aString);
			lPrefix = "\n>>WARNING<< ";
		}
		else
		{
			Debug.Log(aString);
		}
		
		Debug_HistoryTestEvents_Log(lPrefix+aString);
	}
	
	private StreamWriter lAutoSpeedTestEventsWriter;
	/// <summary>
	/// The writer is opened on first use, in append mode, on MPLog_&lt;dd-MM-yy&gt;.txt in an
	/// MPLogs folder beside the data folder. It stays open until OnDisable closes it. aNewLine
	/// false writes without a line break.
	/// </summary>
	public void Debug_HistoryTestEvents_Log(string aLogLine, bool aNewLine = true)
	{
		if(lAutoSpeedTestEventsWriter == null)
		{
			if(!Directory.Exists(Application.dataPath + "/../MPLogs"))
			{
				Directory.CreateDirectory(Application.dataPath + "/../MPLogs");
			}
			lAutoSpeedTestEventsWriter = new StreamWriter(Application.dataPath + "/../MPLogs/MPLog_"+System.DateTime.Now.ToString("dd-MM-yy")+".txt", true);
		}
		
		if(aNewLine)
		{
			lAutoSpeedTestEventsWriter.WriteLine(aLogLine);
		}
		else
		{
			lAutoSpeedTestEventsWriter.Write(aLogLine);
		}
	}
	
	/// <summary>
	/// Progress is saved whenever the manager is disabled, which includes shutdown, and then the
	/// log writer is closed.
	/// </summary>
	private void OnDisable()
	{
		SaveDataManager.SaveProgress();
		if(lAutoSpeedTestEventsWriter != null)
		{
			lAutoSpeedTestEventsWriter.Close();
		}
	}
	
	/// <summary>
	/// Keeps PlayersChoices.txt as one block per turn: a header, a comma list of S and F results, a
	/// summary line and a closing marker. The whole file is read and split into the text before,
	/// the block for aTurn and the text after. One result is appended to that block, its counts are
	/// recomputed, and the three parts are written back over the file.
	/// </summary>
	public void Debug_ChoiceSuccess_Log(int aTurn, bool aIsSuccess)
	{
		string lEntireFile = string.Empty;
		string lStringBefore = string.Empty;
		string lStringThis = string.Empty;
		string lStringAfter = string.Empty;
		
		if(File.Exists(Application.dataPath + "/../MPLogs/PlayersChoices.txt"))
		{
			// Read the file
			StreamReader lEntireFileReader = new StreamReader(Application.dataPath + "/../MPLogs/PlayersChoices.txt");
			string lReadLine;
			while((lReadLine = lEntireFileReader.ReadLine()) != null)
			{
				lEntireFile += lReadLine+"\n";
			}
			lEntireFileReader.Close();
			
			if(lEntireFile.Length > 0) // just in case, if file is empty will be parsed in the next lines as if not existed
			{
				//REMOVE LAST \n
				lEntireFile = lEntireFile.Substring(0, lEntireFile.Length-1);
				
				/// parse
				if(lEntireFile.IndexOf(">TURN " + aTurn + "<") < 0)
				{
					lStringBefore = lEntireFile;
					lStringThis = string.Empty;
					lStringAfter = string.Empty;
				}
				else
				{
					lStringBefore = lEntireFile;
					// The text before the block ends with the two spaces that indent every written
					// header. Trimming them keeps the indent from growing with each rewrite.
					lStringBefore = lStringBefore.Substring(0, lStringBefore.IndexOf(">TURN " + aTurn + "<"));
					while(lStringBefore.Length > 0 && lStringBefore[lStringBefore.Length-1] == ' ')
					{
						lStringBefore = lStringBefore.Substring(0, lStringBefore.Length-1);
					}
					lStringThis = lEntireFile;
					lStringThis = lStringThis.Substring(lStringThis.IndexOf(">TURN " + aTurn + "<"));
					// Everything after the block's closing marker is kept, with its leading
					// newlines stripped. A single newline is added back before writing.
					lStringAfter = lStringThis.Substring(lStringThis.IndexOf(">><<")+4);
					while(lStringAfter.Length > 0 && lStringAfter[0] == '\n')
					{
						lStringAfter = lStringAfter.Substring(1);
					}
					lStringThis = lStringThis.Substring(0, lStringThis.IndexOf(">><<"));
				}
			}
		}
		lStringAfter = "\n"+lStringAfter;
		
		if(lStringThis == string.Empty)
		{
			// Template for a turn not yet in the file. Its second line is empty, so the first
			// result is written without a leading comma.
			lStringThis = ">TURN " + aTurn + "<\n\n\n\n\n>><<\n\n";
		}
		string[] lStringThisSplit = lStringThis.Split('\n');
		// A block read back from the file splits into exactly six lines: header, results, blank,
		// summary, blank and the empty tail before the marker. Fewer lines means the file does not
		// match this layout, and nothing is written.
		if(lStringThisSplit.Length < 6)
		{
			LogToFileOrConsole("ERROR parsing Choice Log", true);
			return;
		}
		
		if(lStringThisSplit[1] == null)
		{
			lStringThisSplit[1] = string.Empty;
		}
		string lNewThisInnerString = lStringThisSplit[1];
		if(lStringThisSplit[1].Length > 0)
		{
			lNewThisInnerString += ",";
		}
		lNewThisInnerString += aIsSuccess ? "S" : "F";
		
		string[] lNewThisInnerStringSplit = lNewThisInnerString.Split(new char[]{','});
		int lSuccessCount = 0;
		int lFailCount = 0;
		for(int i=0; i<lNewThisInnerStringSplit.Length; i++)
		{
			if(lNewThisInnerStringSplit[i] == "S")
			{
				lSuccessCount++;
			}
			else if(lNewThisInnerStringSplit[i] == "F")
			{
				lFailCount++;
			}
		}
		// The ratio is successes over all results, as a percent. A result was just appended, so
		// the total is at least 1. For example, "S,F" plus a new S gives 2 successes, 1 fail and
		// about 66.67 %.
		float lSuccessRate = (float)lSuccessCount+(float)lFailCount;
		lSuccessRate = (float)lSuccessCount / lSuccessRate;
		lSuccessRate *= 100;
		
		string lSuccessDataString = "Success: "+lSuccessCount+" ; Fails: "+lFailCount+" ; Success ratio: "+lSuccessRate+" %";
		
		// The block is rebuilt with the two-space indent, the header, the results, the summary and
		// the closing marker, so the next call can parse it the same way.
		lStringThis = "  >TURN " + aTurn + "<\n" + lNewThisInnerString + "\n\n" + lSuccessDataString + "\n\n>><<\n\n";
		
		if(!Directory.Exists(Application.dataPath + "/../MPLogs"))
		{
			Directory.CreateDirectory(Application.dataPath + "/../MPLogs");
		}
		StreamWriter lNewChoicesLogWriter = new StreamWriter(Application.dataPath + "/../MPLogs/PlayersChoices.txt");
		lNewChoicesLogWriter.Write(lStringBefore);
		lNewChoicesLogWriter.Write(lStringThis);
		lNewChoicesLogWriter.Write(lStringAfter);
		lNewChoicesLogWriter.Close();
	}
	
	private void Update()
	{
		// Cursor state is updated every frame. The online queues are drained only in online mode,
		// because their registries are null otherwise.
		CheckCursor();
		if(IsInOnlineMode)
		{
			CheckOnlineButtonsPendingClick();
			CheckOnlineButtonsPendingState();
			CheckOnlineUITriggersPending();
			CheckOnlinePendingErrorSceneToLoad();
		}
	}
	
	/// <summary>
	/// While the cursor is shown, any hide condition starts a 0.5-second countdown. While it is
	/// hidden or counting down, all show conditions being true show it at once. When the countdown
	/// ends, the shown state is recomputed. For example, a hide at t=0 undone at t=0.3 cancels the
	/// timer, and the cursor never disappears.
	/// </summary>
	private void CheckCursor()
	{
		if(mCursorCooldownFlag && !mCursorCooldownCheckTemp)
		{
			if(!mCursorVisibleFlag || !mCursorVisibleFlag_Local || !InputManager.Instance.IsMouseAllowed())
			{
				mCursorCooldownCheckTemp = true; // timing starts
				mCursorCooldown = CursorCooldownTime;
			}
		}
		else
		{
			if(mCursorVisibleFlag && mCursorVisibleFlag_Local && InputManager.Instance.IsMouseAllowed())
			{
				mCursorCooldownFlag = true; // immediate
				mCursorCooldown = 0f;
				mCursorCooldownCheckTemp = false;
			}
		}
		
		if(mCursorCooldown > 0f)
		{
			mCursorCooldown -= Time.deltaTime;
			if(mCursorCooldown <= 0f)
			{
				mCursorCooldownFlag = mCursorVisibleFlag && mCursorVisibleFlag_Local && InputManager.Instance.IsMouseAllowed();
				mCursorCooldownCheckTemp = false;
			}
		}
	}
	/// <summary>
	/// Volume steps run from 0 to 10 and are stored under the given key, with 10 as the default
	/// when the key is absent.
	/// </summary>
	public void IncreaseVolumeMusic()
	{
		ChangeVolume(true, "MusicVolume", "MUSIC");
	}
	public void DecreaseVolumeMusic()
	{
		ChangeVolume(false, "MusicVolume", "MUSIC");
	}
	public void IncreaseVolumeSfx()
	{
		ChangeVolume(true, "SfxVolume", "SFX");
		AudioController.Play("UI_MenuConfirm");
	}
	public void DecreaseVolumeSfx()
	{
		ChangeVolume(false, "SfxVolume", "SFX");
		AudioController.Play("UI_MenuConfirm");
	}
	/// <summary>
	/// Turning voices on always sets the voice level to 10, whatever voice level was stored before.
	/// </summary>
	public void EnableVoicesSfx()
	{
		PlayerPrefs.SetInt("VoiceEnabled", 1);
		SetVolume(10, "VoiceVolume", "VOICE");
		AudioController.Play("BLUE_SELECT");
	}
	public void DisableVoicesSfx()
	{
		PlayerPrefs.SetInt("VoiceEnabled", 0);
		SetVolume(0, "VoiceVolume", "VOICE");
	}
	/// <summary>
	/// Voice level follows the SFX level one step higher, capped at 10, and is 0 when SFX is 0. For
	/// example, SFX 4 gives voice 5, and SFX 10 gives 10.
	/// </summary>
	private void UpdateVoicesVolume()
	{
		if(PlayerPrefs.GetInt("SfxVolume", 10) > 0)
		{
			SetVolume(Mathf.Min(10, PlayerPrefs.GetInt("SfxVolume", 10) + 1), "VoiceVolume", "VOICE");
		}
		else
		{
			SetVolume(0, "VoiceVolume", "VOICE");
		}
	}
	/// <summary>
	/// Windowed mode reuses the saved size. The first time, it stores the largest 16:9 table entry
	/// that fits the monitor. Fullscreen uses the same resolution fallback chain as the first
	/// launch.
	/// </summary>
	public void SetWindowedMode(bool aIsWindowed)
	{
		if(aIsWindowed)
		{
			PlayerPrefs.SetInt("WindowedMode", 1);
			Screen.fullScreen = false;
			
			if(!PlayerPrefs.HasKey("WindowedMode_W"))
			{
				int lWidth, lHeight;
				GetHighestResolutionWindowed16_9(out lWidth, out lHeight);
				PlayerPrefs.SetInt("WindowedMode_W", lWidth);
				PlayerPrefs.SetInt("WindowedMode_H", lHeight);
				Screen.SetResolution(lWidth, lHeight, false);
			}
			else
			{
				Screen.SetResolution(PlayerPrefs.GetInt("WindowedMode_W", 1024), PlayerPrefs.GetInt("WindowedMode_H", 576), false);
			}
		}
		else
		{
			PlayerPrefs.SetInt("WindowedMode", 0);
			Screen.fullScreen = true;
			int lWidth, lHeight;
			bool lCorrect = GetHighestResolutionWithAspect(out lWidth, out lHeight, (float)16 / (float)9);
			if(!lCorrect)
			{
				lCorrect = GetHighestResolutionWithAspect(out lWidth, out lHeight, (float)16 / (float)10);
			}
			if(!lCorrect)
			{
				lCorrect = GetHighestResolutionNoWiderThan16_9(out lWidth, out lHeight);
			}
			if(!lCorrect)
			{
				GetHighestResolution(out lWidth, out lHeight);
			}
			Screen.SetResolution(lWidth, lHeight, true);
		}
	}
	/// <summary>
	/// Moves the saved windowed size one step up or down the 16:9 table, bounded by the largest
	/// entry that fits the monitor, then saves and applies it.
	/// </summary>
	public void ChangeWindowedResolution(bool aGetUpperOrLower)
	{
		if(!PlayerPrefs.HasKey("WindowedMode_W"))
		{
			int lWidth, lHeight;
			GetHighestResolutionWindowed16_9(out lWidth, out lHeight);
			PlayerPrefs.SetInt("WindowedMode_W", lWidth);
			PlayerPrefs.SetInt("WindowedMode_H", lHeight);
		}
		
		int lTempWidth = PlayerPrefs.GetInt("WindowedMode_W", 1024);
		int lTempHeight = PlayerPrefs.GetInt("WindowedMode_H", 576);
		
		GetResolutionWindowed16_9(aGetUpperOrLower, ref lTempWidth, ref lTempHeight);
		
		PlayerPrefs.SetInt("WindowedMode_W", lTempWidth);
		PlayerPrefs.SetInt("WindowedMode_H", lTempHeight);
		Screen.SetResolution(PlayerPrefs.GetInt("WindowedMode_W", 1024), PlayerPrefs.GetInt("WindowedMode_H", 576), false);
	}
	public void ChangeDisplayScreen(bool aIncreaseOrReduce)
	{
		if(aIncreaseOrReduce) // UnitySelectMonitor  0=primary monitor      we test assuming that the player has 1, 2 or 3 monitors (2 and 3 if he's a true sith lord)
		{
			int lNumberOfMonitors = Display.displays.Length;
			// The index is raised only while it is at most count-2, so it never passes the last
			// display. For example, with two displays 0 becomes 1, and 1 stays 1. Each change
			// reapplies the resolution.
			int lCurrentDisplay = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
			if(lCurrentDisplay <= (lNumberOfMonitors - 2))
			{
				lCurrentDisplay++;
				PlayerPrefs.SetInt("UnitySelectMonitor", lCurrentDisplay);
				ApplyResolutionSettings();
			}
		}
		else
		{
			int lCurrentDisplay = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
			if(lCurrentDisplay > 0)
			{
				lCurrentDisplay--;
				PlayerPrefs.SetInt("UnitySelectMonitor", lCurrentDisplay);
				ApplyResolutionSettings();
			}
		}
	}
	public void ChangeLanguageEnglish()
	{
		GameLanguage = NGameConstants.ELanguage.English;
		PlayerPrefs.SetString("GameLanguage", GameLanguage.ToString());
		// Passing false relabels even in English, which restores English texts after a switch from
		// another language.
		CheckChangeSceneLabelsTextByLanguage(SceneManager.GetActiveScene().name, false);
	}
	public void ChangeLanguageChinese()
	{
		GameLanguage = NGameConstants.ELanguage.Chinese;
		PlayerPrefs.SetString("GameLanguage", GameLanguage.ToString());
		CheckChangeSceneLabelsTextByLanguage(SceneManager.GetActiveScene().name, false);
	}
	/// <summary>
	/// Deletes the main save folder if present, otherwise the alternate folder two levels above
	/// dataPath, and empties the progress in memory, which SaveProgress would otherwise write back.
	/// SaveProgress then writes fresh files.
	/// </summary>
	public void DeleteProgress()
	{
		string lSavedFilesPath = GetSavedFilesPath();
		if(Directory.Exists(lSavedFilesPath))
		{
			Directory.Delete(lSavedFilesPath, true);
		}
		else
		{
			lSavedFilesPath = GetSomeMacSavedFilesPath();
			if(Directory.Exists(lSavedFilesPath))
			{
				Directory.Delete(lSavedFilesPath, true);
			}
		}
		// GetFields() lists the public fields, so every public Progress_ field is reset: value
		// types to their default of 0 or false, lists to null. The Register methods recreate lists
		// when they are next used.
		foreach(System.Reflection.FieldInfo lField in typeof(GeneralManager).GetFields())
		{
			if(lField.Name.StartsWith("Progress_"))
			{
				lField.SetValue(this, lField.FieldType.IsValueType ? System.Activator.CreateInstance(lField.FieldType) : null);
			}
		}
		IsPresentValerieUnlocked = false;
		IsPresentBonestormUnlocked = false;
		
		SaveDataManager.SaveProgress(); // since everything was deleted this will create empty required files
	}
	/// <summary>
	/// On iOS the folder is Documents/UserData two levels above dataPath. Elsewhere it is UserData
	/// beside the data folder, and on macOS and Linux a further "../UserData/" is appended to that
	/// string.
	/// </summary>
	public static string GetSavedFilesPath()
	{
		string DatabasePath = string.Empty;
		
			// IOS
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DatabasePath = Application.dataPath + "/../../Documents/UserData/";
		}
		else
		{
			DatabasePath = Application.dataPath + "/../UserData/";
			// MAC and LINUX
			if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
			{
				DatabasePath += "../UserData/";
			}
		}
		
		return DatabasePath;
	}
	/// <summary>
	/// Fixed alternate location two levels above dataPath. DeleteProgress uses it only when the
	/// main folder does not exist.
	/// </summary>
	public static string GetSomeMacSavedFilesPath()
	{
		string DatabasePath = string.Empty;
		
			// MAC
		DatabasePath = Application.dataPath + "/../../UserData/";
		
		return DatabasePath;
	}
	
	/// <summary>
	/// Applies the resolution and restores the three volumes. VoiceEnabled defaults to on when
	/// absent, and a disabled voice is forced to 0. Before "FirstLauch" is set, all volumes are
	/// forced to 10. Setting it at the end also stops Awake from picking a resolution on later
	/// runs.
	/// </summary>
	private void LoadSettings()
	{
		ApplyResolutionSettings();
		int lMusicVolume = PlayerPrefs.GetInt("MusicVolume", 10);
		int lSfxVolume = PlayerPrefs.GetInt("SfxVolume", 10);
		int lVoiceVolume = PlayerPrefs.GetInt("VoiceVolume", 10);
		SetVolume(lMusicVolume, "MusicVolume", "MUSIC");
		SetVolume(lSfxVolume, "SfxVolume", "SFX");
		if(!PlayerPrefs.HasKey("VoiceEnabled"))
		{
			PlayerPrefs.SetInt("VoiceEnabled", 1);
		}
		if(PlayerPrefs.GetInt("VoiceEnabled", 0) != 0)
		{
			SetVolume(lVoiceVolume, "VoiceVolume", "VOICE");
		}
		else
		{
			SetVolume(0, "VoiceVolume", "VOICE");
		}
		if(PlayerPrefs.GetInt("FirstLauch", 0) != 1)
		{
			SetVolume(10, "MusicVolume", "MUSIC");
			SetVolume(10, "SfxVolume", "SFX");
			SetVolume(10, "VoiceVolume", "VOICE");
		}
		PlayerPrefs.SetInt("FirstLauch", 1);
	}
	
	private void ApplyResolutionSettings()
	{
		// Any non-zero "WindowedMode" value means windowed. The fullscreen branch recomputes the
		// best resolution on every call instead of storing it.
		if(PlayerPrefs.GetInt("WindowedMode", 0) != 0) // true orders windowed mode
		{
			Screen.fullScreen = false;
			
			if(!PlayerPrefs.HasKey("WindowedMode_W"))
			{
				int lWidth, lHeight;
				GetHighestResolutionWindowed16_9(out lWidth, out lHeight);
				PlayerPrefs.SetInt("WindowedMode_W", lWidth);
				PlayerPrefs.SetInt("WindowedMode_H", lHeight);
				Screen.SetResolution(lWidth, lHeight, false);
			}
			else
			{
				Screen.SetResolution(PlayerPrefs.GetInt("WindowedMode_W", 1024), PlayerPrefs.GetInt("WindowedMode_H", 576), false);
			}
		}
		else
		{
			Screen.fullScreen = true;
			int lWidth, lHeight;
			bool lCorrect = GetHighestResolutionWithAspect(out lWidth, out lHeight, (float)16 / (float)9);
			if(!lCorrect)
			{
				lCorrect = GetHighestResolutionWithAspect(out lWidth, out lHeight, (float)16 / (float)10);
			}
			if(!lCorrect)
			{
				lCorrect = GetHighestResolutionNoWiderThan16_9(out lWidth, out lHeight);
			}
			if(!lCorrect)
			{
				GetHighestResolution(out lWidth, out lHeight);
			}
			Screen.SetResolution(lWidth, lHeight, true);
		}
	}
	
	/// <summary>
	/// Sorts the modes by width, widest first, by repeatedly moving the widest remaining one
	/// across. The first entry is the widest mode. With no modes reported it returns 1024x576.
	/// </summary>
	private void GetHighestResolution(out int aWidth, out int aHeight)
	{
		aWidth = 1024;
		aHeight = 576;

		List<Resolution> lResolutions = new List<Resolution>(Screen.resolutions);
		List<Resolution> lDisposedResolutions = new List<Resolution>();
		while(lResolutions.Count > 0)
		{
			int lHighestWidth = 0;
			int lIndex = 0;
			for(int i=0; i<lResolutions.Count; i++)
			{
				if(lResolutions[i].width >= lHighestWidth)
				{
					lHighestWidth = lResolutions[i].width;
					lIndex = i;
				}
			}
			lDisposedResolutions.Add(lResolutions[lIndex]);
			lResolutions.RemoveAt(lIndex);
		}

		if(lDisposedResolutions.Count > 0)
		{
			aWidth = lDisposedResolutions[0].width;
			aHeight = lDisposedResolutions[0].height;
		}
	}
	
	/// <summary>
	/// Both the target and each mode's ratio are rounded to two decimals before comparison. So 16/9
	/// becomes 1.78 and matches both 1920x1080 and 1366x768, while 16/10 becomes 1.6 and matches
	/// 1680x1050. The widest match wins. On false the outputs stay 1024x576.
	/// </summary>
	private bool GetHighestResolutionWithAspect(out int aWidth, out int aHeight, float aAspect)
	{
		aWidth = 1024;
		aHeight = 576;

		List<Resolution> lResolutions = new List<Resolution>(Screen.resolutions);
		List<Resolution> lDisposedResolutions = new List<Resolution>();
		while(lResolutions.Count > 0)
		{
			int lHighestWidth = 0;
			int lIndex = 0;
			for(int i=0; i<lResolutions.Count; i++)
			{
				if(lResolutions[i].width >= lHighestWidth)
				{
					lHighestWidth = lResolutions[i].width;
					lIndex = i;
				}
			}
			lDisposedResolutions.Add(lResolutions[lIndex]);
			lResolutions.RemoveAt(lIndex);
		}

		float lTempAspect = (float)System.Math.Round(aAspect, 2);
		for(int i=0; i<lDisposedResolutions.Count; i++)
		{
			if(Mathf.Approximately(lTempAspect, (float)System.Math.Round((float)lDisposedResolutions[i].width / (float)lDisposedResolutions[i].height, 2)))
			{
				aWidth = lDisposedResolutions[i].width;
				aHeight = lDisposedResolutions[i].height;
				return true;
			}
		}
		return false;
	}
	
	private bool GetHighestResolutionNoWiderThan16_9(out int aWidth, out int aHeight)
	{
		aWidth = 1024;
		aHeight = 576;

		List<Resolution> lResolutions = new List<Resolution>(Screen.resolutions);
		List<Resolution> lDisposedResolutions = new List<Resolution>();
		while(lResolutions.Count > 0)
		{
			int lHighestWidth = 0;
			int lIndex = 0;
			for(int i=0; i<lResolutions.Count; i++)
			{
				if(lResolutions[i].width >= lHighestWidth)
				{
					lHighestWidth = lResolutions[i].width;
					lIndex = i;
				}
			}
			lDisposedResolutions.Add(lResolutions[lIndex]);
			lResolutions.RemoveAt(lIndex);
		}

		for(int i=0; i<lDisposedResolutions.Count; i++)
		{
			// Accepts the widest mode whose rounded ratio is below 1.8. 16:9 (1.78) and narrower
			// modes pass, and a 2560x1080 mode (2.37) does not.
			if((float)System.Math.Round((float)lDisposedResolutions[i].width / (float)lDisposedResolutions[i].height, 2) < 1.8f)
			{
				aWidth = lDisposedResolutions[i].width;
				aHeight = lDisposedResolutions[i].height;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Finds the largest table entry that fits the widest monitor mode. The width step takes the
	/// first entry no wider than it, and the height step then moves down to the first entry no
	/// taller. For example, a widest mode of 2560x1080 first matches 2560, then 1440 is too tall,
	/// so the result is 1920x1080.
	/// </summary>
	private void GetHighestResolutionWindowed16_9(out int aWidth, out int aHeight)
	{
		aWidth = 1024;
		aHeight = 576;

		List<Resolution> lResolutions = new List<Resolution>(Screen.resolutions);
		List<Resolution> lDisposedResolutions = new List<Resolution>();
		while(lResolutions.Count > 0)
		{
			int lHighestWidth = 0;
			int lIndex = 0;
			for(int i=0; i<lResolutions.Count; i++)
			{
				if(lResolutions[i].width >= lHighestWidth)
				{
					lHighestWidth = lResolutions[i].width;
					lIndex = i;
				}
			}
			if(!lDisposedResolutions.Contains(lResolutions[lIndex])) // in some systems (mac for example) we can find the same resolutions with different refresh rates
			{
				lDisposedResolutions.Add(lResolutions[lIndex]);
			}
			lResolutions.RemoveAt(lIndex);
		}

		if(lDisposedResolutions.Count > 0)
		{
			int lIndex16_9 = -1;
			
			// first check the width, because it needs to be higher
			for(int i = 0; i<Resolutions16_9_w.Length; i++)
			{
				if(Resolutions16_9_w[i] <= lDisposedResolutions[0].width)
				{
					lIndex16_9 = i;
					break;
				}
			}
			
			//then find the height
			for(int i = lIndex16_9; i<Resolutions16_9_h.Length; i++)
			{
				if(Resolutions16_9_h[i] <= lDisposedResolutions[0].height)
				{
					lIndex16_9 = i;
					break;
				}
			}
			
			if(lIndex16_9 != -1)
			{
				aWidth = Resolutions16_9_w[lIndex16_9];
				aHeight = Resolutions16_9_h[lIndex16_9];
			}
		}
	}
	
	/// <summary>
	/// A stored width below 1024 is first raised to 1024x576. The upper limit is found as in
	/// GetHighestResolutionWindowed16_9. Upward moves one index larger than the first entry not
	/// wider than the current width, but never above the limit. Downward takes the first strictly
	/// narrower entry, or the next entry when the width matches exactly.
	/// </summary>
	private void GetResolutionWindowed16_9(bool aGetUpperOrLower, ref int aWidth, ref int aHeight)
	{
		if(aWidth < 1024)
		{
			aWidth = 1024;
			aHeight = 576;
		}

		List<Resolution> lResolutions = new List<Resolution>(Screen.resolutions);
		List<Resolution> lDisposedResolutions = new List<Resolution>();
		while(lResolutions.Count > 0)
		{
			int lHighestWidth = 0;
			int lIndex = 0;
			for(int i=0; i<lResolutions.Count; i++)
			{
				if(lResolutions[i].width >= lHighestWidth)
				{
					lHighestWidth = lResolutions[i].width;
					lIndex = i;
				}
			}
			if(!lDisposedResolutions.Contains(lResolutions[lIndex])) // in some systems (mac for example) we can find the same resolutions with different refresh rates
			{
				lDisposedResolutions.Add(lResolutions[lIndex]);
			}
			lResolutions.RemoveAt(lIndex);
		}

		if(lDisposedResolutions.Count > 0)
		{
			int lIndex16_9 = -1;
			
			// first check the width, because it needs to be higher
			for(int i = 0; i<Resolutions16_9_w.Length; i++)
			{
				if(Resolutions16_9_w[i] <= lDisposedResolutions[0].width)
				{
					lIndex16_9 = i;
					break;
				}
			}
			
			//then find the height
			for(int i = lIndex16_9; i<Resolutions16_9_h.Length; i++)
			{
				if(Resolutions16_9_h[i] <= lDisposedResolutions[0].height)
				{
					lIndex16_9 = i;
					break;
				}
			}
			
			if(lIndex16_9 != -1)
			{
				if(aGetUpperOrLower) // get upper
				{
					for(int i = lIndex16_9; i<Resolutions16_9_w.Length; i++)
					{
						if(Resolutions16_9_w[i] <= aWidth)
						{
							// Example: limit at index 4 (1920) and current width 1280 at index 7.
							// The scan stops at 7 and steps to index 6, giving 1366x768.
							int lIndex = Mathf.Max(i - 1, lIndex16_9);
							aWidth = Resolutions16_9_w[lIndex];
							aHeight = Resolutions16_9_h[lIndex];
							break;
						}
					}
				}
				else // get lower
				{
					for(int i = lIndex16_9; i<Resolutions16_9_w.Length; i++)
					{
						// Example: a current width of 1500, not in the table, goes down to
						// 1366x768. A width of 1280 matches exactly and goes to 1024x576. The last
						// entry, 960x540, stays where it is.
						if(Resolutions16_9_w[i] < aWidth)
						{
							aWidth = Resolutions16_9_w[i];
							aHeight = Resolutions16_9_h[i];
							break;
						}
						else if(Resolutions16_9_w[i] == aWidth)
						{
							int lIndex = Mathf.Min(i + 1, Resolutions16_9_w.Length - 1);
							aWidth = Resolutions16_9_w[lIndex];
							aHeight = Resolutions16_9_h[lIndex];
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Steps the stored level by one within 0 to 10. At a limit, nothing is stored or applied.
	/// </summary>
	private void ChangeVolume(bool aIncreaseOrDecrease, string aPlayerPrefsKey, string aAudioCategory)
	{
		int lVolume = PlayerPrefs.GetInt(aPlayerPrefsKey, 10);
		if((aIncreaseOrDecrease && lVolume < 10) || (!aIncreaseOrDecrease && lVolume > 0)) // increase
		{
			if(aIncreaseOrDecrease)
			{
				lVolume++;
			}
			else
			{
				lVolume--;
			}
			SetVolume(lVolume, aPlayerPrefsKey, aAudioCategory);
		}
	}
	
	/// <summary>
	/// Stores the step and maps it to a category volume through AudioObject.TransformVolume. Steps
	/// 0 and 10 set exactly 0 and 1. SFX changes also drive the "SFX_melodic" category. A step
	/// outside 0 to 10 is stored but leaves the category volume unchanged.
	/// </summary>
	private void SetVolume(int aVolume, string aPlayerPrefsKey, string aAudioCategory)
	{
		bool lReloadMusicFlag = false;
		// Detects music going from silent to audible. In that case the menu song is started at the
		// end, since muted music may not be running.
		if(aAudioCategory == "MUSIC" && aVolume > 0 && AudioController.GetCategoryVolume("MUSIC") <= 0f)
		{
			lReloadMusicFlag = true;
		}
		
		PlayerPrefs.SetInt(aPlayerPrefsKey, aVolume);
		switch(aVolume)
		{
			case 0:
				AudioController.SetCategoryVolume(aAudioCategory, 0f);
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", 0f);
				}
				break;
			case 1:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.125f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.125f));
				}
				break;
			case 2:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.2f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.2f));
				}
				break;
			case 3:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.25f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.25f));
				}
				break;
			case 4:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.3f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.3f));
				}
				break;
			case 5:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.35f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.35f));
				}
				break;
			case 6:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.4f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.4f));
				}
				break;
			case 7:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.45f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.45f));
				}
				break;
			case 8:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.55f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.55f));
				}
				break;
			case 9:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.75f));
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", AudioObject.TransformVolume(0.75f));
				}
				break;
			case 10:
				AudioController.SetCategoryVolume(aAudioCategory, 1f);
				if(aAudioCategory == "SFX")
				{
					AudioController.SetCategoryVolume("SFX_melodic", 1f);
				}
				break;
		}
		
		if(lReloadMusicFlag)
		{
			PlayMusicSong("Crocotiger");
		}
	}
	
	/// <summary>
	/// Every TextMesh in the loaded scenes is destroyed, not only an earlier debug text, before a
	/// new DebugText prefab shows the message.
	/// </summary>
	public void ShowDebugText(string aDebugText)
	{
		TextMesh[] lTextMesh = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
		for(int i=0; i<lTextMesh.Length; i++)
		{
			Destroy(lTextMesh[i].gameObject);
		}
		GameObject lDebugText = Instantiate(Resources.Load("DebugText", typeof(GameObject))) as GameObject;
		lDebugText.GetComponent<TextMesh>().text = aDebugText;
	}
	
	/// <summary>
	/// The first colour registered gets 1, the next 2, and so on. Dictionary.Add throws for a
	/// colour that is already registered, and the dictionary is null until Prologue_Start has
	/// loaded.
	/// </summary>
	public void RegisterLocalPlayer(NGameConstants.EPlayerColor aPlayerColor)
	{
		mPlayersLocalNumbers.Add(aPlayerColor, mPlayersLocalNumbers.Count + 1);
	}

	public void AddLocalOnlinePlayer()
	{
		mOnlineLocalPlayersCount++;
	}
	
	/// <summary>
	/// A colour with a local number returns that number. A missing colour returns 1 online when not
	/// strict, and -1 otherwise. A dictionary that was never created always gives -1.
	/// </summary>
	public int GetPlayerLocalNumber(NGameConstants.EPlayerColor aPlayer, bool aStrict = false)
	{
		if (mPlayersLocalNumbers == null)
		{
			return -1;
		}

		int lPlayerLocalNumber;
		if (mPlayersLocalNumbers.TryGetValue(aPlayer, out lPlayerLocalNumber))
		{
			return lPlayerLocalNumber;
		}
		else if (!aStrict)
		{
			return IsInOnlineMode ? 1 : -1; // if strict, returns -1 if not found, otherwise it returns 1 in online mode
		}
		else
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Registered local numbers take priority. Offline it falls back to PrepareGameManager's count;
	/// online it falls back to the count from AddLocalOnlinePlayer. It returns 0 when nothing
	/// answers.
	/// </summary>
	public int GetNumberOfLocalPlayers()
	{
		if(mPlayersLocalNumbers != null && mPlayersLocalNumbers.Count > 0)
		{
			return mPlayersLocalNumbers.Count;
		}
		else if (!IsInOnlineMode)
		{
			if (PrepareGameManager.Instance != null)
			{
				return PrepareGameManager.Instance.GetNumberPlayers();
			}
			else
			{
				LogToFileOrConsole("ERROR, could not get local players number", true);
			}
		}
		else
		{
			return mOnlineLocalPlayersCount;
		}

		return 0;
	}
	
	/// <summary>
	/// Asks whichever scene manager exists, in this order: GameManager, PrepareGameManager,
	/// PopQuizManager. The pop-quiz intro and credits always count as player 1, and -1 means no
	/// known scene manager.
	/// </summary>
	public int GetCurrentPlayerLocalNumber()
	{
		if (GameManager.Instance != null)
		{
			return GetPlayerLocalNumber(GameManager.Instance.CurrentPlayerColor);
		}
		else if (PrepareGameManager.Instance != null)
		{
			return PrepareGameManager.Instance.GetCurrentPlayerNumber();
		}
		else if (PopQuizManager.Instance != null)
		{
			return PopQuizManager.Instance.GetCurrentPlayerNumber();
		}
		else if (PopQuizManager_Intro.Instance != null || CreditsManager.Instance != null)
		{
			return 1;
		}

		return -1;
	}
	
	#endregion
	// ONLINE:
	
	public string GetCurrentOnlineClientOnFocus()
	{
		// An empty string means no client has control, either before setup or after a reset.
		return mCurrentOnlineClientOnFocus;
	}
	public void ResetCurrentOnlineClientOnFocus()
	{
		mCurrentOnlineClientOnFocus = string.Empty;
		mCurrentClientIdIndex = -1;
	}
	/// <summary>
	/// Unlike ResetCurrentOnlineClientOnFocus, this keeps mCurrentClientIdIndex, so the next
	/// advance continues from the same slot.
	/// </summary>
	public void TempSetNoOnlineClientOnFocus()
	{
		mCurrentOnlineClientOnFocus = string.Empty;
	}
	public void SetNumberOfLobbyPlayers(int aNumberOfLobbyPlayers)
	{
		mNumberOfLobbyPlayers = aNumberOfLobbyPlayers;
	}
	/// <summary>
	/// The server's id is kept at slot 0. When it registers into a non-empty list it is appended
	/// and then swapped with the old first entry, so [B,C] plus server A becomes [A,C,B].
	/// Registration is complete when unique clients reach the connection count and slots reach the
	/// lobby count; focus then goes to slot 0.
	/// </summary>
	public NGameConstants.EInitOnlinePlayerOutcome InitOnlinePlayer(string aClientId, bool aIsServer, int aNetworkConnections)
	{
		if(mOnlinePlayers_ClientIds == null)
		{
			mOnlinePlayers_ClientIds = new List<string>();
			mOnlinePlayers_UniqueClientIds = new List<string>();
		}
		if(aIsServer && mOnlinePlayers_ClientIds.Count > 0) // first on list is always first on ClientIds
		{
			mOnlinePlayers_ClientIds.Add(aClientId);
			mOnlinePlayers_ClientIds[mOnlinePlayers_ClientIds.Count - 1] = mOnlinePlayers_ClientIds[0];
			mOnlinePlayers_ClientIds[0] = aClientId;
			if(!mOnlinePlayers_UniqueClientIds.Contains(aClientId)) // unique doesn't care about order
			{
				mOnlinePlayers_UniqueClientIds.Add(aClientId);
			}
		}
		else
		{
			mOnlinePlayers_ClientIds.Add(aClientId);
			if(!mOnlinePlayers_UniqueClientIds.Contains(aClientId))
			{
				mOnlinePlayers_UniqueClientIds.Add(aClientId);
			}
		}
		
		if(mOnlinePlayers_UniqueClientIds.Count >= aNetworkConnections && mOnlinePlayers_ClientIds.Count >= mNumberOfLobbyPlayers) // all players registered
		{
			// A completed registration with a single unique client is rejected, and focus is not
			// set.
			if(mOnlinePlayers_UniqueClientIds.Count <= 1)
			{
				LogToFileOrConsole("ERROR! Not enough players for online mode!", true); // should not happen
				return NGameConstants.EInitOnlinePlayerOutcome.ErrorWithPlayers;
			}
			mCurrentClientIdIndex = 0;
			mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
			return NGameConstants.EInitOnlinePlayerOutcome.ReadyToStartGame;
		}
		return NGameConstants.EInitOnlinePlayerOutcome.PlayerInitCorrect;
	}
	public void ResetOnlinePlayers()
	{
		mOnlinePlayers_ClientIds = null;
		mOnlinePlayers_UniqueClientIds = null;
		mOnlinePlayers_PlayerColorAssignedToClientIds = null;
		ResetCurrentOnlineClientOnFocus();
	}
	/// <summary>
	/// Steps the slot index cyclically until both the index and the client id differ from before,
	/// so focus always lands on another client. For example, in [A,A,B] with focus on slot 0, slot
	/// 1 is skipped because it is still A, and slot 2 (B) gets control.
	/// </summary>
	public void AdvanceOnlineClientWithFocus()
	{
		string lTempOldClient = mCurrentOnlineClientOnFocus;
		int lTempOldClientIndex = mCurrentClientIdIndex;
		
		do {
			mCurrentClientIdIndex = (mCurrentClientIdIndex+1)%(mOnlinePlayers_ClientIds.Count);
			mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
		} while(lTempOldClient == mCurrentOnlineClientOnFocus || lTempOldClientIndex == mCurrentClientIdIndex);
		
		LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
	}
	
	/// <summary>
	/// Moves focus to the next slot even when it belongs to the same client. While a round is open,
	/// only the target index is stored, and CheckOnlinePendingChangeFocus applies it later.
	/// </summary>
	public void AdvanceOnlinePlayerWithFocus()
	{
		if(GameManager.Instance != null)
		{
			LogToFileOrConsole("ERROR! The function AdvanceOnlinePlayerWithFocus should only be used outside the InGame scene.", false, true);
		}
		if(mRpcLoadedSceneCallback > 0)
		{
			LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
		}
		
		if(mRpcCallback > 0 || mRpcInputLockCallback > 0)
		{
			if(mOnlinePendingChangePlayerWithFocusIndex != -1)
			{
				LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
			}
			mOnlinePendingChangePlayerWithFocusIndex = (mCurrentClientIdIndex+1)%(mOnlinePlayers_ClientIds.Count);
		}
		else
		{
			mCurrentClientIdIndex = (mCurrentClientIdIndex+1)%(mOnlinePlayers_ClientIds.Count);
			mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
			LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
		}
	}
	
	public int GetNumberOfUniqueOnlinePlayers()
	{
		return mOnlinePlayers_UniqueClientIds.Count;
	}
	public int GetNumberOfOnlinePlayers()
	{
		return mOnlinePlayers_ClientIds.Count;
	}
	/// <summary>
	/// Looks up the client for the colour and focuses its first slot. If that client already has
	/// focus and nothing is pending, control is only re-granted. While a round is open, the slot
	/// index is stored instead of applied.
	/// </summary>
	public void ChangeOnlineFocusToPlayerColor(NGameConstants.EPlayerColor aPlayerColorToFocus)
	{
		if(mRpcLoadedSceneCallback > 0)
		{
			LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
		}
		
		string lClientId = string.Empty;
		if(!mOnlinePlayers_PlayerColorAssignedToClientIds.TryGetValue(aPlayerColorToFocus, out lClientId))
		{
			LogToFileOrConsole("ERROR! Player color "+aPlayerColorToFocus+" not present in online players list!", true);
		}
		else
		{
			if(lClientId == mCurrentOnlineClientOnFocus && mOnlinePendingChangePlayerWithFocusIndex == -1)
			{
				LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
			}
			else
			{
				if(mRpcCallback > 0 || mRpcInputLockCallback > 0)
				{
					if(mOnlinePendingChangePlayerWithFocusIndex != -1)
					{
						LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
					}
					
					for(int i=0; i<mOnlinePlayers_ClientIds.Count; i++)
					{
						if(mOnlinePlayers_ClientIds[i] == lClientId)
						{
							mOnlinePendingChangePlayerWithFocusIndex = i;
							break;
						}
						else if(i == mOnlinePlayers_ClientIds.Count-1) // not found
						{
							LogToFileOrConsole("ERROR! Client id not found! : "+lClientId, true);
							break;
						}
					}
				}
				else
				{
					for(int i=0; i<mOnlinePlayers_ClientIds.Count; i++)
					{
						if(mOnlinePlayers_ClientIds[i] == lClientId)
						{
							mCurrentClientIdIndex = i;
							mCurrentOnlineClientOnFocus = lClientId;
							LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
							break;
						}
						else if(i == mOnlinePlayers_ClientIds.Count-1) // not found
						{
							LogToFileOrConsole("ERROR! Client id not found! : "+lClientId, true);
							break;
						}
					}
				}
			}
		}
	}
	public void ChangeOnlineFocusToServer()
	{
		if(!IsOnlineServer)
		{
			LogToFileOrConsole("ERROR! ChangeOnlineFocusToServer can only be called on the server!", true);
		}
		else
		{
			// The server's own network guid is the client id it registered with, so focus is
			// already correct when they match.
			if(Network.player.guid == mCurrentOnlineClientOnFocus)
			{
				return;
			}
			
			if(mRpcLoadedSceneCallback > 0)
			{
				LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
			}
			
			if(mRpcCallback > 0 || mRpcInputLockCallback > 0)
			{
				if(mOnlinePendingChangePlayerWithFocusIndex != -1)
				{
					LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
				}
				
				for(int i=0; i<mOnlinePlayers_ClientIds.Count; i++)
				{
					if(Network.player.guid == mOnlinePlayers_ClientIds[i])
					{
						mOnlinePendingChangePlayerWithFocusIndex = i;
						break;
					}
					else if(i == mOnlinePlayers_ClientIds.Count-1) // not found
					{
						LogToFileOrConsole("ERROR! Client id not found for server!", true);
						break;
					}
				}
			}
			else
			{
				for(int i=0; i<mOnlinePlayers_ClientIds.Count; i++)
				{
					if(Network.player.guid == mOnlinePlayers_ClientIds[i])
					{
						mCurrentClientIdIndex = i;
						mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[i];
						LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
						break;
					}
					else if(i == mOnlinePlayers_ClientIds.Count-1) // not found
					{
						LogToFileOrConsole("ERROR! Client id not found for server!", true);
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Rewrites the slot list in the given colour order and focuses slot 0. Colours beyond
	/// aNumberOfPlayers are ignored. An unassigned colour, or a client missing from the list,
	/// returns early with nothing changed. While a round is open, the new order and index 0 are
	/// stored and applied together later.
	/// </summary>
	public void ChangeOnlinePlayerOrderAndFocusToFirstOne(	int aNumberOfPlayers, 
														 	NGameConstants.EPlayerColor aPlayerColorOrder1, 
														 	NGameConstants.EPlayerColor aPlayerColorOrder2, 
													 		NGameConstants.EPlayerColor aPlayerColorOrder3, 
													 		NGameConstants.EPlayerColor aPlayerColorOrder4)
	{
		if(aNumberOfPlayers != mOnlinePlayers_ClientIds.Count)
		{
			LogToFileOrConsole("ERROR! Player number mismatch! Locally: "+mOnlinePlayers_ClientIds.Count+" ; Online: "+aNumberOfPlayers, true);
		}
		else
		{
			List<NGameConstants.EPlayerColor> lNewOrder = new List<NGameConstants.EPlayerColor>();
			lNewOrder.Add(aPlayerColorOrder1);
			if(aNumberOfPlayers >= 2)
			{
				lNewOrder.Add(aPlayerColorOrder2);
			}
			if(aNumberOfPlayers >= 3)
			{
				lNewOrder.Add(aPlayerColorOrder3);
			}
			if(aNumberOfPlayers >= 4)
			{
				lNewOrder.Add(aPlayerColorOrder4);
			}
			
			List<string> lNewOrderClientIds = new List<string>();
			for(int j=0; j<lNewOrder.Count; j++)
			{
				string lClientId = string.Empty;
				if(!mOnlinePlayers_PlayerColorAssignedToClientIds.TryGetValue(lNewOrder[j], out lClientId))
				{
					LogToFileOrConsole("ERROR! Player color "+lNewOrder[j]+" not present in online players list!", true);
					return;
				}
				
				bool lClientFound = false;
				for(int i=0; i<mOnlinePlayers_ClientIds.Count; i++) // iterates the old player list
				{
					if(mOnlinePlayers_ClientIds[i] == lClientId)
					{
						lClientFound = true;
						lNewOrderClientIds.Add(lClientId);
						break;
					}
				}
				if(!lClientFound)
				{
					LogToFileOrConsole("ERROR! Client id not found! : "+lClientId, true);
					return;
				}
			}
			
			if(lNewOrderClientIds.Count != mOnlinePlayers_ClientIds.Count)
			{
				LogToFileOrConsole("ERROR! Player number mismatch! New order: "+lNewOrderClientIds.Count+" ; Old order: "+mOnlinePlayers_ClientIds.Count, true);
			}
			else
			{
				if(mRpcLoadedSceneCallback > 0)
				{
					LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
				}
				
				if(mRpcCallback > 0 || mRpcInputLockCallback > 0)
				{
					if(mOnlinePendingChangePlayerWithFocusIndex != -1)
					{
						LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
					}
					
					mOnlinePendingChangePlayerOrder = lNewOrderClientIds;
					mOnlinePendingChangePlayerWithFocusIndex = 0;
				}
				else
				{
					for(int i=0; i<lNewOrderClientIds.Count; i++)
					{
						mOnlinePlayers_ClientIds[i] = lNewOrderClientIds[i];
					}
					mCurrentClientIdIndex = 0;
					mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
					LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
				}
			}
		}
	}
	/// <summary>
	/// Dictionary.Add throws for a colour that is already assigned. A colour is stored only when
	/// its client already has a slot; otherwise a warning is logged.
	/// </summary>
	public void AssignPlayerColorToClientId(NGameConstants.EPlayerColor aPlayerColor, string aClientId)
	{
		if(mOnlinePlayers_PlayerColorAssignedToClientIds == null)
		{
			mOnlinePlayers_PlayerColorAssignedToClientIds = new Dictionary<NGameConstants.EPlayerColor, string>();
		}

		bool lClientFound = false;
		for(int i = 0; i<mOnlinePlayers_ClientIds.Count; i++)
		{
			if(mOnlinePlayers_ClientIds[i] == aClientId)
			{
				lClientFound = true;
				mOnlinePlayers_PlayerColorAssignedToClientIds.Add(aPlayerColor, aClientId);
				break;
			}
		}
		if(!lClientFound)
		{
			LogToFileOrConsole("ERROR! Client id not found! : "+aClientId, false, true);
		}
	}
	/// <summary>
	/// Opens a scene-load round and restarts the 5-second timeout. The string forms of
	/// StartCoroutine and StopCoroutine are used together because Unity stops by name only
	/// coroutines that were started by name.
	/// </summary>
	public void ResetRpcLoadedSceneCallbackCounter()
	{
		mRpcLoadedSceneCallback = 0;
		if(Debug_PrintOnlineRpcCallbacks)
		{
			Debug.LogWarning("RESET Rpc LoadedScene (0/"+(mOnlinePlayers_UniqueClientIds==null?"0":mOnlinePlayers_UniqueClientIds.Count.ToString())+")");
		}
		if(Debug_PrintOnlineConsistencyChecks)
		{
			Debug.LogWarning("> START consistency check 1");
		}
		StopCoroutine("CoCheckOnlinePlayersConsistency");
		StartCoroutine("CoCheckOnlinePlayersConsistency");
		if(mShowingErrorSpriteFlag)
		{
			EnableOrDisableOnlineCommErrorSprite(false);
		}
	}
	/// <summary>
	/// Each call counts one peer's loaded scene. For example, with three unique clients, the third
	/// call stops the timeout, clears the wait, which releases any parked scene in Update, and
	/// restores control to the focused client.
	/// </summary>
	public void ReceiveRpcLoadedSceneCallback(string aLoadedScene)
	{
		mRpcLoadedSceneCallback++;
		if(Debug_PrintOnlineRpcCallbacks)
		{
			Debug.LogWarning("RECEIVE Rpc LoadedScene ("+mRpcLoadedSceneCallback+"/"+mOnlinePlayers_UniqueClientIds.Count+")");
		}
		if(mRpcLoadedSceneCallback >= mOnlinePlayers_UniqueClientIds.Count)
		{
			if(Debug_PrintOnlineConsistencyChecks)
			{
				Debug.LogWarning("< STOP consistency check 2");
			}
			StopCoroutine("CoCheckOnlinePlayersConsistency");
			if(mShowingErrorSpriteFlag)
			{
				EnableOrDisableOnlineCommErrorSprite(false);
			}
			mRpcLoadedSceneCallback = 0;
			if(Debug_PrintOnlineRpcCallbacks)
			{
				Debug.LogWarning("RESET Rpc LoadedScene (0/"+(mOnlinePlayers_UniqueClientIds==null?"0":mOnlinePlayers_UniqueClientIds.Count.ToString())+")");
			}
			mOnlineWaitingForLoadedScene = false;
			LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
		}
	}
	/// <summary>
	/// False from a tracked scene change until every unique client has acknowledged it.
	/// </summary>
	public bool IsOnlineSceneAllClientsLoaded()
	{
		return !mOnlineWaitingForLoadedScene;
	}
	
	/// <summary>
	/// Applies a stored player order first and then a stored focus index, so the index refers to
	/// the reordered slots. It returns true only when focus moved, and in that case control has
	/// already been restored, so callers skip their own restore.
	/// </summary>
	private bool CheckOnlinePendingChangeFocus()
	{
		bool lReturn = false;
		
		if(mOnlinePendingChangePlayerOrder != null)
		{
			for(int i=0; i<mOnlinePendingChangePlayerOrder.Count; i++)
			{
				mOnlinePlayers_ClientIds[i] = mOnlinePendingChangePlayerOrder[i];
			}
			mOnlinePendingChangePlayerOrder = null;
		}
		if(mOnlinePendingChangePlayerWithFocusIndex != -1)
		{
			lReturn = true;
			mCurrentClientIdIndex = mOnlinePendingChangePlayerWithFocusIndex;
			mOnlinePendingChangePlayerWithFocusIndex = -1;
			mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
			LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
		}
		
		return lReturn;
	}
	
	/// <summary>
	/// Opens a generic RPC round. A round that is still open is logged and abandoned, and any
	/// pending focus change is applied. The timeout restarts unless suppressed, and the 15-second
	/// control-restore loop always restarts.
	/// </summary>
	public void ResetRpcCallbackCounter(string aClientId, bool aDontCheckConsistency = false)
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
		{
			Debug.Log("<<R<< RECEIVED callback from: "+aClientId);
		}
		if(mRpcCallback > 0)
		{
			LogToFileOrConsole("ERROR. Inconsistency with online players communication.", true);
			mRpcCallback = 0;
			CheckOnlinePendingChangeFocus(); // just in case, to avoid problems
		}
		mRpcCallback = 0;
		mAllClientsReady = false;
		if(Debug_PrintOnlineRpcCallbacks)
		{
			Debug.LogWarning("RESET Rpc (0/"+(mOnlinePlayers_UniqueClientIds==null?"0":mOnlinePlayers_UniqueClientIds.Count.ToString())+") : "+aClientId);
		}
		if(Debug_PrintOnlineConsistencyChecks)
		{
			Debug.LogWarning("> START consistency check 3");
		}

		StopCoroutine("CoCheckOnlinePlayersConsistency");
		if(!aDontCheckConsistency)
		{
			StartCoroutine("CoCheckOnlinePlayersConsistency");
		}
		
		StopCoroutine("CoScheduleControlRestore");
		StartCoroutine("CoScheduleControlRestore");
		
		if(mShowingErrorSpriteFlag)
		{
			EnableOrDisableOnlineCommErrorSprite(false);
		}
	}
	
	/// <summary>
	/// Counts one acknowledgement. When every unique client has answered, the round closes and time
	/// scale returns to 1. Calls queued on the local online player run first. Otherwise, if no
	/// input-lock round is open, the timeout stops, the restore loop restarts, and pending focus is
	/// applied or control restored.
	/// </summary>
	public void ReceiveRpcCallback(string aClientId)
	{
		if(mRpcLoadedSceneCallback > 0)
		{
			LogToFileOrConsole("ERROR! Received Rpc callback during scene loading. Some messages won't arrive.", false, true);
		}
		
		mRpcCallback++;
		if(Debug_PrintOnlineRpcCallbacks)
		{
			Debug.LogWarning("RECEIVE Rpc ("+mRpcCallback+"/"+mOnlinePlayers_UniqueClientIds.Count+") : "+aClientId);
		}
		if(mRpcCallback >= mOnlinePlayers_UniqueClientIds.Count)
		{
			mRpcCallback = 0;
			mAllClientsReady = true;

			Time.timeScale = 1f;
			if(Debug_PrintOnlineRpcCallbacks)
			{
				Debug.LogWarning("RESET Rpc (0/"+mOnlinePlayers_UniqueClientIds.Count+")"+(mRpcInputLockCallback==0?string.Empty:" - Waiting for InputLock..."));
			}
			if(LocalOnlinePlayer.HasControlledQueue())
			{
				LocalOnlinePlayer.DequeueAndCallControlled();
			}
			else if(mRpcInputLockCallback == 0) // low priority (see conditions)
			{
				//get controller:
				if(Debug_PrintOnlineConsistencyChecks)
				{
					Debug.LogWarning("< STOP consistency check 4");
				}
				StopCoroutine("CoCheckOnlinePlayersConsistency");
				if(mShowingErrorSpriteFlag)
				{
					EnableOrDisableOnlineCommErrorSprite(false);
				}
				StopCoroutine("CoScheduleControlRestore");
				StartCoroutine("CoScheduleControlRestore");
				if(!CheckOnlinePendingChangeFocus())
				{
					LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
				}
			}
		}
		else
		{
			mAllClientsReady = false;
		}
	}
	
	/// <summary>
	/// Five seconds after a round opens, unless stopped by completion, it logs a timeout and shows
	/// the error sprite. The round itself stays open.
	/// </summary>
	private IEnumerator CoCheckOnlinePlayersConsistency()
	{
		yield return new WaitForSeconds(5f);
		LogToFileOrConsole("TIMEOUT ERROR. Inconsistency with online players communication.", false, true);
		EnableOrDisableOnlineCommErrorSprite(true);
	}

	/// <summary>
	/// Starts another copy without stopping a running one. The reset and receive paths stop and
	/// restart it instead.
	/// </summary>
	public void ScheduleControlRestore()
	{
		StartCoroutine("CoScheduleControlRestore");
	}
	
	/// <summary>
	/// Every 15 seconds it force-closes the input-lock round and calls the unlock command on the
	/// local online player. If no generic round is open, it applies pending focus or restores
	/// control. It loops until stopped by name.
	/// </summary>
	private IEnumerator CoScheduleControlRestore()
	{
		mIsScheduledControlRestore = true;
		
		while(true)
		{
			yield return new WaitForSeconds(15f);
			
			//get controller:
			mRpcInputLockCallback = 0;
			mInputLockAllClientsReady = true;
			LocalOnlinePlayer.CallCmdOnline_InputLockWaitAction_Unlock();
			if(mRpcCallback == 0 && !CheckOnlinePendingChangeFocus())
			{
				LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
			}
		}
	}
	
	public bool IsScheduledControlRestore()
	{
		return mIsScheduledControlRestore;
	}
	
	/// <summary>
	/// The panel, child and sprite are looked up by name on every call. When any of them is
	/// missing, nothing changes.
	/// </summary>
	public void EnableOrDisableOnlineCommErrorSprite(bool aEnableOrDisable)
	{
		GameObject lOnlineReadyStatePanel = GameObject.Find("Online_ReadyState_Panel");
		if(lOnlineReadyStatePanel != null)
		{
			Transform lOnlineCommErrorSpriteTransform = lOnlineReadyStatePanel.transform.Find("Online_CommErrorSprite");
			if(lOnlineCommErrorSpriteTransform != null)
			{
				UI2DSprite lOnlineCommErrorSprite = lOnlineCommErrorSpriteTransform.GetComponent<UI2DSprite>();
				if(lOnlineCommErrorSprite != null)
				{
					lOnlineCommErrorSprite.enabled = aEnableOrDisable;
					if(aEnableOrDisable)
					{
						mShowingErrorSpriteFlag = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Opens an input-lock round. A round still open is logged, the unlock command is sent, and
	/// pending focus is applied before the counter is cleared.
	/// </summary>
	public void ResetRpcInputLockCallbackCounter(bool aDontCheckConsistency = false)
	{
		if(mRpcInputLockCallback > 0)
		{
			LogToFileOrConsole("ERROR. Inconsistency with online players communication.", false, true);
			LocalOnlinePlayer.CallCmdOnline_InputLockWaitAction_Unlock();
			mRpcInputLockCallback = 0;
			CheckOnlinePendingChangeFocus(); // just in case, to avoid problems
		}
		
		mRpcInputLockCallback = 0;
		mInputLockAllClientsReady = false;
		if(Debug_PrintOnlineRpcCallbacks)
		{
			Debug.LogWarning("RESET Rpc InputLock (0/"+(mOnlinePlayers_UniqueClientIds==null?"0":mOnlinePlayers_UniqueClientIds.Count.ToString())+")");
		}
		if(Debug_PrintOnlineConsistencyChecks)
		{
			Debug.LogWarning("> START consistency check 5");
		}

		StopCoroutine("CoCheckOnlinePlayersConsistency");
		if(!aDontCheckConsistency)
		{
			StartCoroutine("CoCheckOnlinePlayersConsistency");
		}
		
		if(mShowingErrorSpriteFlag)
		{
			EnableOrDisableOnlineCommErrorSprite(false);
		}
	}
	
	/// <summary>
	/// Mirrors ReceiveRpcCallback for input locks. On completion the unlock command is sent. If a
	/// generic round is still open, the timeout, restore loop and focus are left for that round's
	/// completion.
	/// </summary>
	public void ReceiveRpcInputLockCallback()
	{
		if(mRpcLoadedSceneCallback > 0)
		{
			LogToFileOrConsole("ERROR! Received Rpc callback during scene loading. Some messages won't arrive.", false, true);
		}
		
		mRpcInputLockCallback++;
		if(Debug_PrintOnlineRpcCallbacks)
		{
			Debug.LogWarning("RECEIVE Rpc InputLock ("+mRpcInputLockCallback+"/"+mOnlinePlayers_UniqueClientIds.Count+")");
		}
		if(mRpcInputLockCallback >= mOnlinePlayers_UniqueClientIds.Count)
		{
			mRpcInputLockCallback = 0;
			mInputLockAllClientsReady = true;

			LocalOnlinePlayer.CallCmdOnline_InputLockWaitAction_Unlock();
			
			if(Debug_PrintOnlineRpcCallbacks)
			{
				Debug.LogWarning("RESET Rpc InputLock (0/"+mOnlinePlayers_UniqueClientIds.Count+")"+(mRpcCallback==0?string.Empty:" - Waiting for Rpc..."));
			}
			
			if(mRpcCallback == 0)
			{
				if(Debug_PrintOnlineConsistencyChecks)
				{
					Debug.LogWarning("< STOP consistency check 6");
				}
				StopCoroutine("CoCheckOnlinePlayersConsistency");
				if(mShowingErrorSpriteFlag)
				{
					EnableOrDisableOnlineCommErrorSprite(false);
				}
				StopCoroutine("CoScheduleControlRestore");
				StartCoroutine("CoScheduleControlRestore");
				if(!CheckOnlinePendingChangeFocus())
				{
					LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
				}
			}
		}
		else
		{
			mInputLockAllClientsReady = false;
		}
	}
	
	/// <summary>
	/// True only when no input-lock round is open and the last one completed. lResult is just the
	/// constant true.
	/// </summary>
	public bool CheckInputLockedCallbacks()
	{
		bool lResult = true;
		return mRpcInputLockCallback == 0 && mInputLockAllClientsReady == lResult;
	}
	
	public bool IsWaitingForRpcCallbacks()
	{
		return mRpcCallback > 0 || mRpcInputLockCallback > 0;
	}
	public bool IsWaitingForNonInputRpcCallbacks()
	{
		return mRpcCallback > 0;
	}
	public bool AreAllClientsReady()
	{
		return mAllClientsReady;
	}
	public bool AreInputLockAllClientsReady()
	{
		return mInputLockAllClientsReady;
	}
	
	/// <summary>
	/// The flag and the stored name are cleared before loading, so LoadSceneDirectly can park a new
	/// target if another wait has started.
	/// </summary>
	private void CheckOnlinePendingErrorSceneToLoad()
	{
		if(mOnlinePendingErrorScene && !mOnlineWaitingForLoadedScene)
		{
			mOnlinePendingErrorScene = false;
			string lNextScene = mOnlinePendingErrorSceneToLoad;
			mOnlinePendingErrorSceneToLoad = string.Empty;
			LoadSceneDirectly(lNextScene);
		}
	}
	
	/// <summary>
	/// A duplicate name is logged and pauses the editor through Debug.Break. The registry exists
	/// only while online mode is on.
	/// </summary>
	public void RegisterOnlineButton(string aButtonName, UIButton aButton)
	{
		if(!mOnlineButtonsDictionary.ContainsKey(aButtonName))
		{
			mOnlineButtonsDictionary.Add(aButtonName, aButton);
		}
		else
		{
			LogToFileOrConsole("HEY! Change button name to a unique one: "+aButtonName+", "+aButton.GetInstanceID(), true); // VERY IMPORTANT TO CHECK
			Debug.Break();
		}
	}
	
	public void UnregisterOnlineButton(string aButtonName)
	{
		UIButton lResult = null;
		if(mOnlineButtonsDictionary.TryGetValue(aButtonName, out lResult))
		{
			mOnlineButtonsDictionary.Remove(aButtonName);
		}
		else
		{
			LogToFileOrConsole("ERROR unregistering online button not present: "+aButtonName, true);
		}
	}
	
	public UIButton GetOnlineButtonByName(string aButtonName)
	{
		UIButton lResult = null;
		if(mOnlineButtonsDictionary.TryGetValue(aButtonName, out lResult))
		{
			return lResult;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Clicks are queued by name so a button that has not registered yet can still receive one.
	/// Update drains the queue.
	/// </summary>
	public void SetPendingOnlineButtonClick(string aButtonName)
	{
		if(mOnlineButtonsPendingClick_Names == null)
		{
			mOnlineButtonsPendingClick_Names = new List<string>();
		}
		
		mOnlineButtonsPendingClick_Names.Add(aButtonName);
		mAreOnlineButtonsPendingClick = true;
		
		if(Instance.Debug_EnabledLog)
		{
			LogToFileOrConsole("> Pending button... "+aButtonName, false, true);
		}
	}
	
	public void SetPendingOnlineButtonState(string aButtonName, int aStateEnum, bool aImmediateState)
	{
		if(mOnlineButtonsPendingState_Names == null)
		{
			mOnlineButtonsPendingState_Names = new List<string>();
			mOnlineButtonsPendingState_States = new List<int>();
			mOnlineButtonsPendingState_IsImmediate = new List<bool>();
		}
		
		mOnlineButtonsPendingState_Names.Add(aButtonName);
		mOnlineButtonsPendingState_States.Add(aStateEnum);
		mOnlineButtonsPendingState_IsImmediate.Add(aImmediateState);
		mAreOnlineButtonsPendingState = true;
	}
	
	/// <summary>
	/// Clicks each queued button that is registered, removes its entry and rescans from the start
	/// by recursion. Names without a registered button stay queued for later frames, and the
	/// pending flag stays on.
	/// </summary>
	private void CheckOnlineButtonsPendingClick()
	{
		if(mAreOnlineButtonsPendingClick)
		{
			for(int i=0; i<mOnlineButtonsPendingClick_Names.Count; i++)
			{
				UIButton lPendingButton = GetOnlineButtonByName(mOnlineButtonsPendingClick_Names[i]);
				if(lPendingButton != null)
				{
					lPendingButton.OnClick();
					mOnlineButtonsPendingClick_Names.RemoveAt(i);
					if(mOnlineButtonsPendingClick_Names.Count <= 0) // there are no more buttons pending to be clicked 
					{
						mAreOnlineButtonsPendingClick = false;
					}
					else
					{
						CheckOnlineButtonsPendingClick(); // recursiveness in case there are more than 1 element in the array
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same draining as the click queue. The three parallel lists are removed at the same index, so
	/// they stay aligned.
	/// </summary>
	private void CheckOnlineButtonsPendingState()
	{
		if(mAreOnlineButtonsPendingState)
		{
			for(int i=0; i<mOnlineButtonsPendingState_Names.Count; i++)
			{
				UIButton lPendingButton = GetOnlineButtonByName(mOnlineButtonsPendingState_Names[i]);
				if(lPendingButton != null)
				{
					lPendingButton.SetState((UIButtonColor.State)mOnlineButtonsPendingState_States[i], mOnlineButtonsPendingState_IsImmediate[i]);
					mOnlineButtonsPendingState_Names.RemoveAt(i);
					mOnlineButtonsPendingState_States.RemoveAt(i);
					mOnlineButtonsPendingState_IsImmediate.RemoveAt(i);
					if(mOnlineButtonsPendingState_Names.Count <= 0) // there are no more buttons pending to be clicked 
					{
						mAreOnlineButtonsPendingState = false;
					}
					else
					{
						CheckOnlineButtonsPendingState(); // recursiveness in case there are more than 1 element in the array
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same uniqueness rule as buttons: a duplicate trigger name is logged and pauses the editor.
	/// </summary>
	public void RegisterOnlineUITrigger(string aUITriggerName, UIEventTrigger aUITrigger)
	{
		if(!mOnlineUITriggersDictionary.ContainsKey(aUITriggerName))
		{
			mOnlineUITriggersDictionary.Add(aUITriggerName, aUITrigger);
		}
		else
		{
			LogToFileOrConsole("HEY! Change UITrigger name to a unique one: "+aUITriggerName+", "+aUITrigger.GetInstanceID(), true); // VERY IMPORTANT TO CHECK
			Debug.Break();
		}
	}
	
	public void UnregisterOnlineUITrigger(string aUITriggerName)
	{
		UIEventTrigger lResult = null;
		if(mOnlineUITriggersDictionary.TryGetValue(aUITriggerName, out lResult))
		{
			mOnlineUITriggersDictionary.Remove(aUITriggerName);
		}
		else
		{
			LogToFileOrConsole("ERROR unregistering online UITrigger not present: "+aUITriggerName, true);
		}
	}
	
	public UIEventTrigger GetOnlineUITriggerByName(string aUITriggerName)
	{
		UIEventTrigger lResult = null;
		if(mOnlineUITriggersDictionary.TryGetValue(aUITriggerName, out lResult))
		{
			return lResult;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Hover changes are queued by name with their direction and applied in Update once the trigger
	/// is registered.
	/// </summary>
	public void SetPendingOnlineUITriggerState(string aUITriggerName, bool aIsHoverOver)
	{
		if(mOnlineUITriggersPending_Names == null)
		{
			mOnlineUITriggersPending_Names = new List<string>();
			mOnlineUITriggersPending_IsHoverOver = new List<bool>();
		}
		
		mOnlineUITriggersPending_Names.Add(aUITriggerName);
		mOnlineUITriggersPending_IsHoverOver.Add(aIsHoverOver);
		mAreOnlineUITriggersPending = true;
	}
	
	/// <summary>
	/// Applies OnHover for each registered queued trigger and removes both parallel entries
	/// together. Unregistered names wait for later frames.
	/// </summary>
	private void CheckOnlineUITriggersPending()
	{
		if(mAreOnlineUITriggersPending)
		{
			for(int i=0; i<mOnlineUITriggersPending_Names.Count; i++)
			{
				UIEventTrigger lPendingUITrigger = GetOnlineUITriggerByName(mOnlineUITriggersPending_Names[i]);
				if(lPendingUITrigger != null)
				{
					lPendingUITrigger.OnHover(mOnlineUITriggersPending_IsHoverOver[i]);
					mOnlineUITriggersPending_Names.RemoveAt(i);
					mOnlineUITriggersPending_IsHoverOver.RemoveAt(i);
					if(mOnlineUITriggersPending_Names.Count <= 0) // there are no more buttons pending to be clicked 
					{
						mAreOnlineUITriggersPending = false;
					}
					else
					{
						CheckOnlineUITriggersPending(); // recursiveness in case there are more than 1 element in the array
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Cleared only when online mode finishes.
	/// </summary>
	public bool IsOnlineShopkeeperUnlocked()
	{
		return mOnlineShopkeeperUnlocked;
	}
	
	public void SetOnlineShopkeeperUnlocked()
	{
		mOnlineShopkeeperUnlocked = true;
	}
	
	/// <summary>
	/// Global visibility request. CheckCursor combines it with the local flag and InputManager's
	/// mouse permission.
	/// </summary>
	public void SetCursorVisible(bool aVisible)
	{
		mCursorVisibleFlag = aVisible;
	}
	public void SetCursorVisible_Local(bool aVisible)
	{
		mCursorVisibleFlag_Local = aVisible;
	}
	
	/// <summary>
	/// Online, it seeds with the shared value, draws, and then reseeds from the current
	/// millisecond, 0 to 999. Because every online call reseeds first, repeated calls with the same
	/// range return the same value until OnlineRandomSeedSynced changes. The integer Range excludes
	/// aTo.
	/// </summary>
	public int GetPrearrangedRandom(int aFrom, int aTo) // synched by seed
	{
		if(IsInOnlineMode)
		{
			Random.InitState(OnlineRandomSeedSynced);
			int lValue = Random.Range(aFrom, aTo);
			Random.InitState(System.DateTime.Now.Millisecond);
			return lValue;
		}
		return Random.Range(aFrom, aTo);
	}
	
	/// <summary>
	/// Reached when IsInOnlineMode turns false. It restores input and cursor state, drops every
	/// player list, counter, registry and queue, and stops both coroutines. mOnlineFatalErrorFlag
	/// and mOnlineFinishingGame are left as they are.
	/// </summary>
	private void FinishOnlineMode_ResetVariables()
	{
		InputManager.Instance.IsFullyDisabled = false;
		IsInputLocked = false;
		mCursorVisibleFlag = true;
		mCursorVisibleFlag_Local = true;
		mCursorCooldownFlag = true;
		mCursorCooldownCheckTemp = false;
		mCursorCooldown = 0f;
		mCurrentOnlineClientOnFocus = string.Empty;
		mCurrentClientIdIndex = -1;
		mOnlinePlayers_ClientIds = null;
		mOnlinePlayers_UniqueClientIds = null;
		mOnlinePlayers_PlayerColorAssignedToClientIds = null;
		mNumberOfLobbyPlayers = 0;
		mOnlineWaitingForLoadedScene = false;
		mOnlinePendingErrorScene = false;
		mOnlinePendingErrorSceneToLoad = string.Empty;
		LocalOnlinePlayer = null;
		IsOnlineServer = false;
		mOnlineLoadedSceneFlag = string.Empty;
		mRpcLoadedSceneCallback = 0;
		mRpcCallback = 0;
		mRpcInputLockCallback = 0;
		mAllClientsReady = false;
		mInputLockAllClientsReady = false;
		mOnlineLocalPlayersCount = 0;
		mOnlineButtonsDictionary = null;
		mAreOnlineButtonsPendingClick = false;
		mOnlineButtonsPendingClick_Names = null;
		mAreOnlineButtonsPendingState = false;
		mOnlineButtonsPendingState_Names = null;
		mOnlineButtonsPendingState_States = null;
		mOnlineButtonsPendingState_IsImmediate = null;
		mOnlineUITriggersDictionary = null;
		mAreOnlineUITriggersPending = false;
		mOnlineUITriggersPending_Names = null;
		mOnlineUITriggersPending_IsHoverOver = null;
		mOnlinePendingChangePlayerWithFocusIndex = -1;
		mOnlinePendingChangePlayerOrder = null;
		mIsScheduledControlRestore = false;
		mOnlineShopkeeperUnlocked = false;
		StopCoroutine("CoCheckOnlinePlayersConsistency");
		StopCoroutine("CoScheduleControlRestore");
	}
	/// <summary>
	/// Creates the registries that RegisterOnlineButton and RegisterOnlineUITrigger need, and stops
	/// any leftover timeout or restore loop.
	/// </summary>
	private void StartOnlineMode_ResetVariables()
	{
		mOnlineButtonsDictionary = new Dictionary<string, UIButton>();
		mOnlineUITriggersDictionary = new Dictionary<string, UIEventTrigger>();
		mIsScheduledControlRestore = false;
		mOnlineFinishingGame = false;
		StopCoroutine("CoCheckOnlinePlayersConsistency");
		StopCoroutine("CoScheduleControlRestore");
	}
	
	public void SetOnlineFatalError()
	{
		mOnlineFatalErrorFlag = true;
	}
	
	public bool IsOnlineFatalError()
	{
		return mOnlineFatalErrorFlag;
	}
	
	public void SetOnlineFinishingGame(bool aValue)
	{
		mOnlineFinishingGame = aValue;
	}
	
	/// <summary>
	/// Clearing IsInOnlineMode last runs the full online reset after the ending state has been
	/// cleared.
	/// </summary>
	public void ClearOnlineInfo()
	{
		SetOnlineFinishingGame(false);
		GameEnding = false;
		GameEnding_CreditsScene = string.Empty;
		IsInOnlineMode = false;
	}
	
	#region PROGRESS
	
	/// <summary>
	/// The first sighting of an event adds an entry and counts one new event and one new outcome
	/// for the run. An out-of-range choice such as -1 leaves all flags false. Later sightings count
	/// only choice flags that were unseen and OR them in. For example, [T,F,F,F] with choice 2
	/// gives one new outcome and [T,F,T,F]. An event with all four choices seen returns early.
	/// </summary>
	public void RegisterProgress_SeenEvent(string aEventName, int aEventChoiceEnum, NGameConstants.EExpansionActive aExpansion)
	{
		if(Progress_EventsSeenAllTime_EventName == null)
		{
			Progress_EventsSeenAllTime_EventName = new List<string>();
			Progress_EventsSeenAllTime_Choices = new List<bool[]>();
			Progress_EventsSeenAllTime_Expansion = new List<NGameConstants.EExpansionActive>();
		}
		
		if(!Progress_EventsSeenAllTime_EventName.Contains(aEventName))
		{
			if(GameManager.Instance != null)
			{
				GameManager.Instance.RegisterThisRunProgress_NewEvent();
				GameManager.Instance.RegisterThisRunProgress_NewOutcomes(1);
			}
			
			bool[] lTempArray = new bool[4];
			lTempArray[0] = false;
			lTempArray[1] = false;
			lTempArray[2] = false;
			lTempArray[3] = false;
			if(aEventChoiceEnum >= 0 && aEventChoiceEnum < 4)
			{
				lTempArray[aEventChoiceEnum] = true;
			}
			
			Progress_EventsSeenAllTime_EventName.Add(aEventName);
			Progress_EventsSeenAllTime_Choices.Add(lTempArray);
			Progress_EventsSeenAllTime_Expansion.Add(aExpansion);
		}
		else
		{
			int lIndex = Progress_EventsSeenAllTime_EventName.IndexOf(aEventName);
			if(Progress_EventsSeenAllTime_Choices[lIndex][0] && 
			   Progress_EventsSeenAllTime_Choices[lIndex][1] && 
			   Progress_EventsSeenAllTime_Choices[lIndex][2] && 
			   Progress_EventsSeenAllTime_Choices[lIndex][3])
			   {
					return;
			   }
			
			bool[] lTempArray = new bool[4];
			lTempArray[0] = false;
			lTempArray[1] = false;
			lTempArray[2] = false;
			lTempArray[3] = false;
			if(aEventChoiceEnum >= 0 && aEventChoiceEnum < 4)
			{
				lTempArray[aEventChoiceEnum] = true;
			}
			int lNewOutcomes = 0;
			if(lTempArray[0] && !Progress_EventsSeenAllTime_Choices[lIndex][0]) { lNewOutcomes++; }
			if(lTempArray[1] && !Progress_EventsSeenAllTime_Choices[lIndex][1]) { lNewOutcomes++; }
			if(lTempArray[2] && !Progress_EventsSeenAllTime_Choices[lIndex][2]) { lNewOutcomes++; }
			if(lTempArray[3] && !Progress_EventsSeenAllTime_Choices[lIndex][3]) { lNewOutcomes++; }
			if(GameManager.Instance != null)
			{
				GameManager.Instance.RegisterThisRunProgress_NewOutcomes(lNewOutcomes);
			}
			
			lTempArray[0] = lTempArray[0] || Progress_EventsSeenAllTime_Choices[lIndex][0];
			lTempArray[1] = lTempArray[1] || Progress_EventsSeenAllTime_Choices[lIndex][1];
			lTempArray[2] = lTempArray[2] || Progress_EventsSeenAllTime_Choices[lIndex][2];
			lTempArray[3] = lTempArray[3] || Progress_EventsSeenAllTime_Choices[lIndex][3];
			
			Progress_EventsSeenAllTime_Choices[lIndex] = lTempArray;
		}
	}
	
	/// <summary>
	/// Same OR merge as RegisterProgress_SeenEvent, keyed by event name alone and without run
	/// counters. A second mod using the same event name shares the entry.
	/// </summary>
	public void RegisterProgress_SeenModEvent(string aEventName, int aEventChoiceEnum, string aModName)
	{
		if(Progress_ModEventsSeenAllTime_EventName == null)
		{
			Progress_ModEventsSeenAllTime_EventName = new List<string>();
			Progress_ModEventsSeenAllTime_Choices = new List<bool[]>();
			Progress_ModEventsSeenAllTime_Mod = new List<string>();
		}
		
		if(!Progress_ModEventsSeenAllTime_EventName.Contains(aEventName))
		{
			bool[] lTempArray = new bool[4];
			lTempArray[0] = false;
			lTempArray[1] = false;
			lTempArray[2] = false;
			lTempArray[3] = false;
			if(aEventChoiceEnum >= 0 && aEventChoiceEnum < 4)
			{
				lTempArray[aEventChoiceEnum] = true;
			}
			
			Progress_ModEventsSeenAllTime_EventName.Add(aEventName);
			Progress_ModEventsSeenAllTime_Choices.Add(lTempArray);
			Progress_ModEventsSeenAllTime_Mod.Add(aModName);
		}
		else
		{
			int lIndex = Progress_ModEventsSeenAllTime_EventName.IndexOf(aEventName);
			if(Progress_ModEventsSeenAllTime_Choices[lIndex][0] && 
			   Progress_ModEventsSeenAllTime_Choices[lIndex][1] && 
			   Progress_ModEventsSeenAllTime_Choices[lIndex][2] && 
			   Progress_ModEventsSeenAllTime_Choices[lIndex][3])
			   {
					return;
			   }
			
			bool[] lTempArray = new bool[4];
			lTempArray[0] = false;
			lTempArray[1] = false;
			lTempArray[2] = false;
			lTempArray[3] = false;
			if(aEventChoiceEnum >= 0 && aEventChoiceEnum < 4)
			{
				lTempArray[aEventChoiceEnum] = true;
			}
			
			lTempArray[0] = lTempArray[0] || Progress_ModEventsSeenAllTime_Choices[lIndex][0];
			lTempArray[1] = lTempArray[1] || Progress_ModEventsSeenAllTime_Choices[lIndex][1];
			lTempArray[2] = lTempArray[2] || Progress_ModEventsSeenAllTime_Choices[lIndex][2];
			lTempArray[3] = lTempArray[3] || Progress_ModEventsSeenAllTime_Choices[lIndex][3];
			
			Progress_ModEventsSeenAllTime_Choices[lIndex] = lTempArray;
		}
	}

	public void RegisterProgress_SeenEventWithCoven(string aEventName)
	{
		if(Progress_EventsSeenWithCoven_EventName == null)
		{
			Progress_EventsSeenWithCoven_EventName = new List<string>();
		}
		
		if(!Progress_EventsSeenWithCoven_EventName.Contains(aEventName))
		{
			Progress_EventsSeenWithCoven_EventName.Add(aEventName);
		}
	}

	public void RegisterProgress_SeenEventWithHunter(string aEventName)
	{
		if(Progress_EventsSeenWithHunter_EventName == null)
		{
			Progress_EventsSeenWithHunter_EventName = new List<string>();
		}
		
		if(!Progress_EventsSeenWithHunter_EventName.Contains(aEventName))
		{
			Progress_EventsSeenWithHunter_EventName.Add(aEventName);
		}
	}

	/// <summary>
	/// Counts distinct names only. The achievement is set when the 17th distinct item is bought,
	/// and again for every later new one.
	/// </summary>
	public void RegisterProgress_ItemBought(string aItemName)
	{
		if(Progress_ItemsBought_ItemName == null)
		{
			Progress_ItemsBought_ItemName = new List<string>();
		}
		
		if(!Progress_ItemsBought_ItemName.Contains(aItemName))
		{
			Progress_ItemsBought_ItemName.Add(aItemName);
			if(Progress_ItemsBought_ItemName.Count >= 17)
			{
				AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.SHOPAHOLIC);
			}
		}
	}

	public void RegisterProgress_ChallengeSeen(int aChallengeId)
	{
		if(Progress_ChallengesSeenAllTime == null)
		{
			Progress_ChallengesSeenAllTime = new List<int>();
		}
		
		if(!Progress_ChallengesSeenAllTime.Contains(aChallengeId))
		{
			Progress_ChallengesSeenAllTime.Add(aChallengeId);
		}
	}

	/// <summary>
	/// Counts endings per NPC tag, with "NONE" meaning no NPC. The last achievement needs six
	/// distinct NPC tags besides "NONE": six entries when "NONE" is absent, seven when it is
	/// present.
	/// </summary>
	public void RegisterProgress_SuccessEnding(string aNpc)
	{
		if(Progress_SuccessEndingsSeenAllTime_Npc == null)
		{
			Progress_SuccessEndingsSeenAllTime_Npc = new List<string>();
			Progress_SuccessEndingsSeenAllTime_Count = new List<int>();
		}
		
		if(!Progress_SuccessEndingsSeenAllTime_Npc.Contains(aNpc))
		{
			Progress_SuccessEndingsSeenAllTime_Npc.Add(aNpc);
			Progress_SuccessEndingsSeenAllTime_Count.Add(1);
		}
		else
		{
			Progress_SuccessEndingsSeenAllTime_Count[Progress_SuccessEndingsSeenAllTime_Npc.IndexOf(aNpc)]++;
		}

		// achievements:
		if(aNpc == "NONE")
		{
			AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.GOOD_ON_MY_OWN);
		}
		else
		{
			AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.CASANOVA);
		}
		if(Progress_SuccessEndingsSeenAllTime_Npc.Count >= 6 && (!Progress_SuccessEndingsSeenAllTime_Npc.Contains("NONE") || Progress_SuccessEndingsSeenAllTime_Npc.Count >= 7))
		{
			AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.POLYAMOROUS);
		}
	}

	public void RegisterProgress_FailureEnding(string aNpc)
	{
		if(Progress_FailureEndingsSeenAllTime_Npc == null)
		{
			Progress_FailureEndingsSeenAllTime_Npc = new List<string>();
			Progress_FailureEndingsSeenAllTime_Count = new List<int>();
		}
		
		if(!Progress_FailureEndingsSeenAllTime_Npc.Contains(aNpc))
		{
			Progress_FailureEndingsSeenAllTime_Npc.Add(aNpc);
			Progress_FailureEndingsSeenAllTime_Count.Add(1);
		}
		else
		{
			Progress_FailureEndingsSeenAllTime_Count[Progress_FailureEndingsSeenAllTime_Npc.IndexOf(aNpc)]++;
		}

		// achievements:
		if(aNpc == "NONE")
		{
			AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.FOREVER_ALONE);
		}
		else
		{
			AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.EPIC_LOSER);
		}
		// Unlike the success case, "NONE" counts toward the six distinct entries here.
		if(Progress_FailureEndingsSeenAllTime_Npc.Count >= 6)
		{
			AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.BEST_AT_FAILING);
		}
	}

	/// <summary>
	/// Only names containing "secretending", in any case, are kept. An "_EXTRA" suffix is cut off,
	/// so "x_secretending_a_EXTRA2" counts as "x_secretending_a". New endings are recorded only
	/// while GameManager exists. A repeated name just raises its count.
	/// </summary>
	public void RegisterProgress_SecretEnding(string aEventName, string aNpc, NGameConstants.EExpansionActive aExpansion)
	{
		if(!aEventName.ToLower().Contains("secretending"))
		{
			return;
		}
		
		if(Progress_SecretEndingsSeenAllTime_EventName == null)
		{
			Progress_SecretEndingsSeenAllTime_EventName = new List<string>();
			Progress_SecretEndingsSeenAllTime_Npc = new List<string>();
			Progress_SecretEndingsSeenAllTime_Count = new List<int>();
			Progress_SecretEndingsSeenAllTime_Expansion = new List<NGameConstants.EExpansionActive>();
		}
		
		if(aEventName.Contains("_EXTRA"))
		{
			aEventName = aEventName.Substring(0, aEventName.IndexOf("_EXTRA"));
		}

		if(!Progress_SecretEndingsSeenAllTime_EventName.Contains(aEventName))
		{
			if(GameManager.Instance != null)
			{
				// unique achievements for ghost (urinal) and orgies
				bool lTempFlag = true;
				// For the ghost and orgy families only the first variant is ever recorded. Another
				// variant of a recorded family is neither added nor counted, and earns no
				// achievement.
				if(aEventName.Contains("secretending_ghost"))
				{
					for(int i=0; i<Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
					{
						if(Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_ghost"))
						{
							lTempFlag = false;
							break;
						}
					}
				}
				else if(aEventName.Contains("secretending_orgy"))
				{
					for(int i=0; i<Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
					{
						if(Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_orgy"))
						{
							lTempFlag = false;
							break;
						}
					}
				}
				else if(lTempFlag && aEventName.Contains("secretending_damien_fight")) // super secret achievement 
				{
					// For this ending the stored NPC tag is replaced by the fixed tag in the code,
					// whatever the caller passed.
					aNpc = "DAMIEN";
				}
				
				if(lTempFlag)
				{
					AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.THAT_WAS_UNEXPECTED);
					
					// Progress for next phase:
					GameManager.Instance.RegisterThisRunProgress_NewSecretEnding();
					
					Progress_SecretEndingsSeenAllTime_EventName.Add(aEventName);
					Progress_SecretEndingsSeenAllTime_Npc.Add(aNpc);
					Progress_SecretEndingsSeenAllTime_Count.Add(1);
					Progress_SecretEndingsSeenAllTime_Expansion.Add(aExpansion);
				}
			}
		}
		else
		{
			Progress_SecretEndingsSeenAllTime_Count[Progress_SecretEndingsSeenAllTime_EventName.IndexOf(aEventName)]++;
		}
	}
	
	/// <summary>
	/// Keyed by the exact event name, with no suffix stripping and no achievements. A repeat only
	/// raises the count.
	/// </summary>
	public void RegisterProgress_ModSecretEnding(string aEventName, string aModName)
	{
		if(!aEventName.ToLower().Contains("secretending"))
		{
			return;
		}
		
		if(Progress_ModSecretEndingsSeenAllTime_EventName == null)
		{
			Progress_ModSecretEndingsSeenAllTime_EventName = new List<string>();
			Progress_ModSecretEndingsSeenAllTime_Count = new List<int>();
			Progress_ModSecretEndingsSeenAllTime_Mod = new List<string>();
		}
		
		if(!Progress_ModSecretEndingsSeenAllTime_EventName.Contains(aEventName))
		{
			Progress_ModSecretEndingsSeenAllTime_EventName.Add(aEventName);
			Progress_ModSecretEndingsSeenAllTime_Count.Add(1);
			Progress_ModSecretEndingsSeenAllTime_Mod.Add(aModName);
		}
		else
		{
			Progress_ModSecretEndingsSeenAllTime_Count[Progress_ModSecretEndingsSeenAllTime_EventName.IndexOf(aEventName)]++;
		}
	}

	/// <summary>
	/// Records the id once. Because CheckUnlockables re-evaluates every unlockable each time,
	/// skipping known ids keeps old unlocks out of this run's popup queue.
	/// </summary>
	public void RegisterProgress_UnlockableUnlocked(CUnlockableConditions aUnlockable)
	{
		if(Progress_UnlockablesUnlocked == null)
		{
			Progress_UnlockablesUnlocked = new List<string>();
		}
		
		if(!Progress_UnlockablesUnlocked.Contains(aUnlockable.cUnlockableNameId))
		{
			if(Instance.Debug_EnabledLog)
			{
				LogToFileOrConsole("UNLOCKABLE UNLOCKED! "+aUnlockable.cUnlockableNameId);
			}
			Progress_UnlockablesUnlocked.Add(aUnlockable.cUnlockableNameId);
			mUnlockedThisRun.Add(aUnlockable);
		}
	}
	
	/// <summary>
	/// A new event gets its penalty, and an existing one is overwritten with the new value rather
	/// than added to.
	/// </summary>
	public void RegisterProgress_BigPlotlinePenalty(string aEventName, int aPenalty)
	{
		if(Progress_BigPlotlinePenalties_EventName == null)
		{
			Progress_BigPlotlinePenalties_EventName = new List<string>();
			Progress_BigPlotlinePenalties_Penalty = new List<int>();
		}
		
		if(!Progress_BigPlotlinePenalties_EventName.Contains(aEventName))
		{
			Progress_BigPlotlinePenalties_EventName.Add(aEventName);
			Progress_BigPlotlinePenalties_Penalty.Add(aPenalty);
		}
		else // if exits, update value:
		{
			int lIndex = Progress_BigPlotlinePenalties_EventName.IndexOf(aEventName);
			Progress_BigPlotlinePenalties_Penalty[lIndex] = aPenalty;
		}
	}
	/// <summary>
	/// Example: a penalty of 2 drops to 1, and the next call removes the entry. Unknown events are
	/// ignored.
	/// </summary>
	public void RegisterProgress_ReduceBigPlotlinePenalty(string aEventName)
	{
		if(Progress_BigPlotlinePenalties_EventName != null && Progress_BigPlotlinePenalties_EventName.Contains(aEventName))
		{
			int lIndex = Progress_BigPlotlinePenalties_EventName.IndexOf(aEventName);
			Progress_BigPlotlinePenalties_Penalty[lIndex]--;
			if(Progress_BigPlotlinePenalties_Penalty[lIndex] <= 0)
			{
				Progress_BigPlotlinePenalties_EventName.RemoveAt(lIndex);
				Progress_BigPlotlinePenalties_Penalty.RemoveAt(lIndex);
			}
		}
	}
	
	/// <summary>
	/// A positive penalty also sets BlockedWaiting, which these methods never clear. A penalty of 0
	/// only stores the value.
	/// </summary>
	public void RegisterProgress_NarratorPenalty(int aPenalty)
	{
		Progress_NarratorPlotline_Penalty = aPenalty;
		if(aPenalty > 0)
		{
			Progress_NarratorPlotline_BlockedWaiting = true;
		}
	}
	/// <summary>
	/// Stops at 0, so extra reductions have no effect.
	/// </summary>
	public void RegisterProgress_ReduceNarratorPenalty()
	{
		if(Progress_NarratorPlotline_Penalty > 0)
		{
			Progress_NarratorPlotline_Penalty--;
		}
	}

	public void RegisterProgress_ThanksForPlayingImageSeen(string aImageName)
	{
		if(Progress_ThanksForPlayingImagesSeen == null)
		{
			Progress_ThanksForPlayingImagesSeen = new List<string>();
		}
		
		if(!Progress_ThanksForPlayingImagesSeen.Contains(aImageName))
		{
			Progress_ThanksForPlayingImagesSeen.Add(aImageName);
		}
	}
	
	public void RegisterProgress_GalleryImagesSeen(string aImageName)
	{
		if(Progress_GalleryImagesSeen == null)
		{
			Progress_GalleryImagesSeen = new List<string>();
		}
		
		// Empty names are ignored and duplicates are kept out.
		if(aImageName != string.Empty && !Progress_GalleryImagesSeen.Contains(aImageName))
		{
			Progress_GalleryImagesSeen.Add(aImageName);
		}
	}
	
	public void RegisterProgress_GalleryImagesUnlocked(string aImageName)
	{
		if(Progress_GalleryImagesUnlocked == null)
		{
			Progress_GalleryImagesUnlocked = new List<string>();
		}
		
		if(aImageName != string.Empty && !Progress_GalleryImagesUnlocked.Contains(aImageName))
		{
			Progress_GalleryImagesUnlocked.Add(aImageName);
		}
	}
	
	/// <summary>
	/// Plain counter that SaveDataManager persists with the other progress fields.
	/// </summary>
	public void RegisterProgress_RunsFinished()
	{
		Progress_RunsFinished++;
	}
	public void RegisterProgress_RunsFinished_DlcST()
	{
		Progress_RunsFinished_DlcST++;
	}

	public void SetGameEndingVars()
	{
		GameEnding = false; // critically important to call this first
		// A credits scene already cached is returned unchanged by GetCorrectCreditsScene.
		// Otherwise the scene is chosen now, which for special endings also rewrites PlayerPrefs,
		// and cached for the Logo redirect.
		GameEnding_CreditsScene = Instance.GetCorrectCreditsScene();
		GameEnding = true;
	}
	
	#region UNLOCKABLES
	
	/// <summary>
	/// Serializable unlockable definition. cUnlockableType decides how cUnlockableData is used: for
	/// an item it is an item name, for an event an event name. Every requirement must pass for the
	/// unlock. cDescription supplies popup text per language.
	/// </summary>
	[System.Serializable]
	public class CUnlockableConditions
	{
		public string cUnlockableNameId;
		public NGameConstants.EUnlockableType cUnlockableType;
		public string cUnlockableData;
		[SerializeField]
		public CUnlockableRequirement[] cUnlockableRequirements;
		
		public string cSpritePath;
		public NGameConstants.TextLangDictionary cDescription;
		
		public CUnlockableConditions(	string aUnlockableNameId, NGameConstants.EUnlockableType aUnlockableType, string aUnlockableData, CUnlockableRequirement[] aUnlockableRequirements, 
										string aSpritePath, NGameConstants.TextLangDictionary aDescription)
		{
			this.cUnlockableNameId = aUnlockableNameId;
			this.cUnlockableType = aUnlockableType;
			this.cUnlockableData = aUnlockableData;
			this.cUnlockableRequirements = aUnlockableRequirements;
			this.cSpritePath = aSpritePath;
			this.cDescription = aDescription;
		}
		
		public CUnlockableConditions(	string aUnlockableNameId, NGameConstants.EUnlockableType aUnlockableType, string aUnlockableData, CUnlockableRequirement[] aUnlockableRequirements, 
										string aSpritePath, string aDescriptionEnglish, string aDescriptionChinese)
		{
			this.cUnlockableNameId = aUnlockableNameId;
			this.cUnlockableType = aUnlockableType;
			this.cUnlockableData = aUnlockableData;
			this.cUnlockableRequirements = aUnlockableRequirements;
			this.cSpritePath = aSpritePath;
			this.cDescription = new NGameConstants.TextLangDictionary();
			// Adds entries for language values 0, 1 and 2 with empty text, then fills English and
			// Chinese, so a third language shows an empty description.
			for(int i = 0; i < 3; i++)
			{
				cDescription.Add((NGameConstants.ELanguage)i, string.Empty);
			}
			cDescription[NGameConstants.ELanguage.English] = aDescriptionEnglish;
			cDescription[NGameConstants.ELanguage.Chinese] = aDescriptionChinese;
		}
	}
	
	/// <summary>
	/// One condition. Its type selects what cUnlockableRequirementData (a tag or a name) and
	/// cUnlockableRequirementNumericalData (a count or a percent) mean in
	/// CheckUnlockableRequirements.
	/// </summary>
	[System.Serializable]
	public class CUnlockableRequirement
	{
		public NGameConstants.EUnlockableRequirementType cUnlockableRequirementType;
		public string cUnlockableRequirementData;
		public int cUnlockableRequirementNumericalData;
		
		public CUnlockableRequirement(NGameConstants.EUnlockableRequirementType aUnlockableRequirementType, string aUnlockableRequirementData, int aUnlockableRequirementNumericalData)
		{
			this.cUnlockableRequirementType = aUnlockableRequirementType;
			this.cUnlockableRequirementData = aUnlockableRequirementData;
			this.cUnlockableRequirementNumericalData = aUnlockableRequirementNumericalData;
		}
	}
	
	/// <summary>
	/// Clears the popup queue and both locked lists, then evaluates every definition. Failing items
	/// and events go to the locked lists; passing ones are registered and queued when new.
	/// "unlock_gallery" is skipped because CheckShowGalleryUnlockUI handles it. Among Special
	/// entries only the two known ids are handled, and the narrator one also sets its current flag.
	/// </summary>
	public void CheckUnlockables()
	{
		if(mUnlockedThisRun == null)
		{
			mUnlockedThisRun = new List<CUnlockableConditions>();
		}
		else
		{
			mUnlockedThisRun.Clear();
		}
		
		if(LockedItems == null)
		{
			LockedItems = new List<string>();
		}
		else
		{
			LockedItems.Clear();
		}
		
		if(LockedEvents == null)
		{
			LockedEvents = new List<string>();
		}
		else
		{
			LockedEvents.Clear();
		}

		for(int i=0; i<UnlockablesConditions.Length; i++)
		{
			// check: equal to unlock_gallery
			if(UnlockablesConditions[i].cUnlockableNameId.ToLower() == "unlock_gallery")
			{
				continue;
			}

			switch(UnlockablesConditions[i].cUnlockableType)
			{
				case NGameConstants.EUnlockableType.Item:
					if(!CheckUnlockableRequirements(UnlockablesConditions[i].cUnlockableRequirements))
					{
						// Add to list of items
						LockedItems.Add(UnlockablesConditions[i].cUnlockableData.ToLower());
					}
					else
					{
						RegisterProgress_UnlockableUnlocked(UnlockablesConditions[i]);
					}
					break;
				case NGameConstants.EUnlockableType.Event:
					if(!CheckUnlockableRequirements(UnlockablesConditions[i].cUnlockableRequirements))
					{
						// Add to list of events
						LockedEvents.Add(UnlockablesConditions[i].cUnlockableData);
					}
					else
					{
						RegisterProgress_UnlockableUnlocked(UnlockablesConditions[i]);
					}
					break;
				case NGameConstants.EUnlockableType.Special:
					// for this cases, checkup:
					if(UnlockablesConditions[i].cUnlockableNameId.ToLower() == "unlock_special_presentvalerie")
					{
						if(IsPresentValerieUnlocked)
						{
							RegisterProgress_UnlockableUnlocked(UnlockablesConditions[i]);
						}
					}
					else if(UnlockablesConditions[i].cUnlockableNameId.ToLower() == "unlock_special_narratorplotline")
					{
						if(!CheckUnlockableRequirements(UnlockablesConditions[i].cUnlockableRequirements))
						{
							Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked = false;
						}
						else
						{
							RegisterProgress_UnlockableUnlocked(UnlockablesConditions[i]);
							Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked = true;
						}
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Every requirement must pass, and the first failure returns false. An empty array returns
	/// true. Any null progress list fails its requirement, even when the required count is 0.
	/// </summary>
	private bool CheckUnlockableRequirements(CUnlockableRequirement[] aRequirements)
	{
		for(int i=0; i<aRequirements.Length; i++)
		{
			switch(aRequirements[i].cUnlockableRequirementType)
			{
				case NGameConstants.EUnlockableRequirementType.EventsSeen_Vanilla:
					// The numerical data is a percentage, and 0 or less skips the check. Only
					// events stored with the Vanilla expansion are counted.
					if(aRequirements[i].cUnlockableRequirementNumericalData > 0)
					{
						if(Progress_EventsSeenAllTime_EventName == null || Progress_EventsSeenAllTime_EventName.Count <= 0)
						{
							return false;
						}
						int lCountEvents = 0;
						for(int j=0; j<Progress_EventsSeenAllTime_Expansion.Count; j++)
						{
							if(Progress_EventsSeenAllTime_Expansion[j] == NGameConstants.EExpansionActive.Vanilla)
							{
								lCountEvents++;
							}
						}
						if(lCountEvents <= 0)
						{
							return false;
						}
						// Percentage of all vanilla events. Example: 150 seen of 300 is 50, so a
						// requirement of 50 passes.
						float lCurrentCountPercent = ((float)lCountEvents * 100f) / (float)EventsTotalCountForUnlockables_Vanilla;
						// Example: 150 Vanilla events seen against a total of 300 is 50 percent,
						// which meets a requirement of 50 but not 51.
						if(lCurrentCountPercent < aRequirements[i].cUnlockableRequirementNumericalData)
						{
							return false;
						}
					}
					break;
				case NGameConstants.EUnlockableRequirementType.EventsSeen_DlcST:
					if(aRequirements[i].cUnlockableRequirementNumericalData > 0)
					{
						if(Progress_EventsSeenAllTime_EventName == null || Progress_EventsSeenAllTime_EventName.Count <= 0)
						{
							return false;
						}
						int lCountEvents = 0;
						for(int j=0; j<Progress_EventsSeenAllTime_Expansion.Count; j++)
						{
							if(Progress_EventsSeenAllTime_Expansion[j] == NGameConstants.EExpansionActive.DlcST)
							{
								lCountEvents++;
							}
						}
						if(lCountEvents <= 0)
						{
							return false;
						}
						// Same percentage rule as Vanilla, counting DlcST events against the DlcST
						// total.
						float lCurrentCountPercent = ((float)lCountEvents * 100f) / (float)EventsTotalCountForUnlockables_DlcST;
						if(lCurrentCountPercent < aRequirements[i].cUnlockableRequirementNumericalData)
						{
							return false;
						}
					}
					break;
				case NGameConstants.EUnlockableRequirementType.EventsSeenWithCoven:
					if(Progress_EventsSeenWithCoven_EventName == null)
					{
						return false;
					}
					if(Progress_EventsSeenWithCoven_EventName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
					{
						return false;
					}
					break;
				case NGameConstants.EUnlockableRequirementType.EventsSeenWithHunter:
					if(Progress_EventsSeenWithHunter_EventName == null)
					{
						return false;
					}
					if(Progress_EventsSeenWithHunter_EventName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
					{
						return false;
					}
					break;
				case NGameConstants.EUnlockableRequirementType.SecretEndingWithNpc:
					if(Progress_SecretEndingsSeenAllTime_Npc == null)
					{
						return false;
					}
					// Tags are compared in upper case and must equal a stored tag exactly.
					// "ALLNPCS" instead requires every lovable NPC tag from GameConstants to
					// appear in the list.
					string lDataTempSecret = aRequirements[i].cUnlockableRequirementData.ToUpper();
					if(lDataTempSecret != "ALLNPCS")
					{
						bool lFound = false;
						for(int j=0; j<Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
						{
							if(Progress_SecretEndingsSeenAllTime_Npc[j] == lDataTempSecret)
							{
								lFound = true;
								break;
							}
						}
						if(!lFound)
						{
							return false;
						}
					}
					else // all lovable npcs:
					{
						List<string> lNpcsTagsTemp = new List<string>(NGameConstants.GameConstants.GetLovableNpcs());
						for(int j=0; j<Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
						{
							if(lNpcsTagsTemp.Contains(Progress_SecretEndingsSeenAllTime_Npc[j]))
							{
								lNpcsTagsTemp.Remove(Progress_SecretEndingsSeenAllTime_Npc[j]);
								if(lNpcsTagsTemp.Count <= 0)
								{
									break;
								}
							}
						}
						if(lNpcsTagsTemp.Count > 0)
						{
							return false;
						}
					}
					break;
				case NGameConstants.EUnlockableRequirementType.SuccessEndingWithNpc:
					if(Progress_SuccessEndingsSeenAllTime_Npc == null)
					{
						return false;
					}
					string lDataTempSuccess = aRequirements[i].cUnlockableRequirementData.ToUpper();
					if(lDataTempSuccess != "ALLNPCS")
					{
						bool lFound = false;
						for(int j=0; j<Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
						{
							if(Progress_SuccessEndingsSeenAllTime_Npc[j] == lDataTempSuccess)
							{
								lFound = true;
								break;
							}
						}
						if(!lFound)
						{
							return false;
						}
					}
					else // all lovable npcs:
					{
						List<string> lNpcsTagsTemp = new List<string>(NGameConstants.GameConstants.GetLovableNpcs());
						for(int j=0; j<Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
						{
							if(lNpcsTagsTemp.Contains(Progress_SuccessEndingsSeenAllTime_Npc[j]))
							{
								lNpcsTagsTemp.Remove(Progress_SuccessEndingsSeenAllTime_Npc[j]);
								if(lNpcsTagsTemp.Count <= 0)
								{
									break;
								}
							}
						}
						if(lNpcsTagsTemp.Count > 0)
						{
							return false;
						}
					}
					break;
				case NGameConstants.EUnlockableRequirementType.SuccessOrSecretEndingWithNpc:
					// An NPC passes if it appears in either the success or the secret list. For
					// "ALLNPCS" the two lists together must cover every lovable NPC.
					string lDataTempSuccessOrSecret = aRequirements[i].cUnlockableRequirementData.ToUpper();
					if(lDataTempSuccessOrSecret != "ALLNPCS")
					{
						bool lFound = false;
						if(Progress_SuccessEndingsSeenAllTime_Npc != null)
						{
							for(int j=0; j<Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
							{
								if(Progress_SuccessEndingsSeenAllTime_Npc[j] == lDataTempSuccessOrSecret)
								{
									lFound = true;
									break;
								}
							}
						}
						if(!lFound && Progress_SecretEndingsSeenAllTime_Npc != null)
						{
							for(int j=0; j<Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
							{
								if(Progress_SecretEndingsSeenAllTime_Npc[j] == lDataTempSuccessOrSecret)
								{
									lFound = true;
									break;
								}
							}
						}
						if(!lFound)
						{
							return false;
						}
					}
					else // all lovable npcs:
					{
						List<string> lNpcsTagsTemp = new List<string>(NGameConstants.GameConstants.GetLovableNpcs());
						if(Progress_SuccessEndingsSeenAllTime_Npc != null)
						{
							for(int j=0; j<Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
							{
								if(lNpcsTagsTemp.Contains(Progress_SuccessEndingsSeenAllTime_Npc[j]))
								{
									lNpcsTagsTemp.Remove(Progress_SuccessEndingsSeenAllTime_Npc[j]);
									if(lNpcsTagsTemp.Count <= 0)
									{
										break;
									}
								}
							}
						}
						if(lNpcsTagsTemp.Count > 0 && Progress_SecretEndingsSeenAllTime_Npc != null)
						{
							for(int j=0; j<Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
							{
								if(lNpcsTagsTemp.Contains(Progress_SecretEndingsSeenAllTime_Npc[j]))
								{
									lNpcsTagsTemp.Remove(Progress_SecretEndingsSeenAllTime_Npc[j]);
									if(lNpcsTagsTemp.Count <= 0)
									{
										break;
									}
								}
							}
						}
						if(lNpcsTagsTemp.Count > 0)
						{
							return false;
						}
					}
					break;
				// Counts distinct stored secret endings, so variants dropped by the family rule
				// and repeats add nothing.
				case NGameConstants.EUnlockableRequirementType.SecretEndingsCount:
					if(Progress_SecretEndingsSeenAllTime_EventName == null)
					{
						return false;
					}
					if(Progress_SecretEndingsSeenAllTime_EventName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
					{
						return false;
					}
					break;
				case NGameConstants.EUnlockableRequirementType.BuyShopItems:
					if(Progress_ItemsBought_ItemName == null)
					{
						return false;
					}
					if(Progress_ItemsBought_ItemName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
					{
						return false;
					}
					break;
				case NGameConstants.EUnlockableRequirementType.SpecificEventSeen:
					if(Progress_EventsSeenAllTime_EventName == null || Progress_EventsSeenAllTime_EventName.Count <= 0)
					{
						return false;
					}
					// The requested name and each seen event are compared case-insensitively, and
					// the match must be exact.
					string lDataTempEvents = aRequirements[i].cUnlockableRequirementData.ToUpper();
					bool lEventfound = false;
					for(int j=0; j<Progress_EventsSeenAllTime_EventName.Count; j++)
					{
						if(Progress_EventsSeenAllTime_EventName[j].ToUpper() == lDataTempEvents)
						{
							lEventfound = true;
							break;
						}
					}
					if(!lEventfound)
					{
						return false;
					}
					break;
				case NGameConstants.EUnlockableRequirementType.SpecificSecretEndingSeen:
					if(Progress_SecretEndingsSeenAllTime_EventName == null)
					{
						return false;
					}
					string lDataTempSecretEvents = aRequirements[i].cUnlockableRequirementData.ToUpper();
					bool lSecretEventFound = false;
					for(int j=0; j<Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
					{
						if(Progress_SecretEndingsSeenAllTime_EventName[j].ToUpper() == lDataTempSecretEvents)
						{
							lSecretEventFound = true;
							break;
						}
					}
					// The generic orgy requirement also passes on any stored name that contains
					// the orgy tag and does not contain "FAIL".
					if(!lSecretEventFound)
					{
						// special condition for generic orgies :
						if(aRequirements[i].cUnlockableRequirementData.ToUpper() == "SECRETENDING_ORGY")
						{
							lSecretEventFound = false;
							for(int j=0; j<Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
							{
								if(Progress_SecretEndingsSeenAllTime_EventName[j].ToUpper().Contains(aRequirements[i].cUnlockableRequirementData.ToUpper()) &&
									!Progress_SecretEndingsSeenAllTime_EventName[j].ToUpper().Contains("FAIL"))
								{
									lSecretEventFound = true;
									break;
								}
							}
							if(!lSecretEventFound)
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
					break;
			} // switch
		} // for i
		
		return true;
	}
	
	/// <summary>
	/// Waits a frame, then shows the next queued unlock popup, or the gallery popup when the queue
	/// is empty. Each call shows at most one popup.
	/// </summary>
	public void CheckMoreUnlockablesThisRun()
	{
		StartCoroutine(CoCheckShowUnlockUI());
	}

	/// <summary>
	/// Requires every shop present item except the date item to have been bought. It also requires
	/// the shopkeeper and blobert secret endings, ignoring "_EXTRA" names. Once set, the flag
	/// short-circuits later calls.
	/// </summary>
	public void CheckSpecialUnlockable_PresentValerie()
	{
		if(IsPresentValerieUnlocked)
		{
			return;
		}
		
		if(Instance.Progress_SecretEndingsSeenAllTime_EventName == null || Instance.Progress_ItemsBought_ItemName == null)
		{
			return;
		}
		
		List<string> lTempChristmasPresents = new List<string>(NGameConstants.GameConstants.ShopChristmasPresentItems);
		lTempChristmasPresents.Remove("valeriedate");
		for(int i=0; i<Instance.Progress_ItemsBought_ItemName.Count; i++)
		{
			string lTempItemBought = Instance.Progress_ItemsBought_ItemName[i].ToLower();
			if(lTempChristmasPresents.Contains(lTempItemBought))
			{
				lTempChristmasPresents.Remove(lTempItemBought);
			}
		}
		
		if(lTempChristmasPresents.Count <= 0)
		{
			bool lShopFound = false;
			bool lBlobFound = false;
			if(Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
			{
				for(int i=0; i<Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
				{
					if(!Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("_EXTRA"))
					{
						if(Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_shopkeeper"))
						{
							lShopFound = true;
							if(lBlobFound)
							{
								break;
							}
						}
						else if(Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_blobert"))
						{
							lBlobFound = true; 
							if(lShopFound)
							{
								break;
							}
						}
					}
				}

				if(lShopFound && lBlobFound)
				{
					IsPresentValerieUnlocked = true;
				}
			}
		}
	}
	
	private IEnumerator CoCheckShowUnlockUI()
	{
		// The one-frame wait lets the loading scene finish its setup before a popup is
		// instantiated.
		yield return null; // for loadingScene in case mods need another frame
		
		if(mUnlockedThisRun.Count > 0)
		{
			CheckShowUnlockUI();
		}
		else
		{
			CheckShowGalleryUnlockUI();
		}
	}
	
	/// <summary>
	/// Shows only the front entry and removes it, even when no UIRoot exists to show it on. English
	/// descriptions are upper-cased, and an empty sprite path clears the sprite.
	/// </summary>
	private void CheckShowUnlockUI()
	{
		if(mUnlockedThisRun.Count > 0)
		{
			if(UIRoot.list != null && UIRoot.list.Count > 0 && UIRoot.list[0] != null)
			{
				GameObject lUnlockUI = Instantiate(Resources.Load("Prefabs/UI/UnlockUI"), UIRoot.list[0].transform) as GameObject;
				UnlockScreenManager lUnlockScript = lUnlockUI.GetComponent<UnlockScreenManager>();
				lUnlockScript.labelToChange.text = mUnlockedThisRun[0].cDescription[Instance.GameLanguage];
				if(Instance.GameLanguage == NGameConstants.ELanguage.English)
				{
					lUnlockScript.labelToChange.text = lUnlockScript.labelToChange.text.ToUpper();
				}
				if(mUnlockedThisRun[0].cSpritePath != string.Empty)
				{
					lUnlockScript.spriteToChange.sprite2D = Resources.Load(mUnlockedThisRun[0].cSpritePath, typeof(Sprite)) as Sprite;
				}
				else
				{
					lUnlockScript.spriteToChange.sprite2D = null;
				}
			}

			mUnlockedThisRun.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// A temporary GalleryManager counts newly unlocked images and is destroyed at the end. When
	/// the count is positive, the popup uses the "unlock_gallery" description with %COUNT% replaced
	/// by the count; for example 3 gives "3".
	/// </summary>
	private void CheckShowGalleryUnlockUI()
	{
		GameObject lGalleryManager = Instantiate(Resources.Load("Prefabs/GalleryManager"), null) as GameObject;
		int lGalleryCheck = lGalleryManager.GetComponent<GalleryManager>().ExternalCheckUnlockedImages();
		if(lGalleryCheck > 0 && UIRoot.list != null && UIRoot.list.Count > 0 && UIRoot.list[0] != null)
		{
			GameObject lUnlockUI = Instantiate(Resources.Load("Prefabs/UI/UnlockUI"), UIRoot.list[0].transform) as GameObject;
			UnlockScreenManager lUnlockScript = lUnlockUI.GetComponent<UnlockScreenManager>();
			for(int i=0; i<UnlockablesConditions.Length; i++) // first get the sprite from the unlockable gallery
			{
				if(UnlockablesConditions[i].cUnlockableNameId.ToLower() == "unlock_gallery")
				{
					lUnlockScript.labelToChange.text = UnlockablesConditions[i].cDescription[Instance.GameLanguage].Replace("%COUNT%", ""+lGalleryCheck);
					if(UnlockablesConditions[i].cSpritePath != string.Empty)
					{
						lUnlockScript.spriteToChange.sprite2D = Resources.Load(UnlockablesConditions[i].cSpritePath, typeof(Sprite)) as Sprite;
					}
					else
					{
						lUnlockScript.spriteToChange.sprite2D = null;
					}
				}
			}
		}
		
		Destroy(lGalleryManager);
	}
	
	#endregion // UNLOCKABLES
	
	/// <summary>
	/// A cached scene wins. Otherwise GameManager's special endings are checked in order; a match
	/// clears the three custom keys and sets the thanks image. Without a match the scene follows
	/// the active expansion.
	/// </summary>
	public string GetCorrectCreditsScene()
	{
		if(GameEnding_CreditsScene != string.Empty)
		{
			return GameEnding_CreditsScene;
		}
		else
		{
			if(GameManager.Instance != null)
			{
				// ### SPECIAL ENDINGS ###
				NGameConstants.EPlayerColor lWinnerColor;
				if(GameManager.Instance.CheckSpecialEnding_Prankmasterz(out lWinnerColor))
				{
					PlayerPrefs.DeleteKey("Custom1");
					PlayerPrefs.DeleteKey("Custom2");
					PlayerPrefs.DeleteKey("Custom3");
					PlayerPrefs.SetString("ThanksForPlayingImage", "ThanksForPlaying_pm");
					return "Credits_PrankMasterz";
				}
				else if(GameManager.Instance.CheckSpecialEnding_EelFail(out lWinnerColor))
				{
					PlayerPrefs.DeleteKey("Custom1");
					PlayerPrefs.DeleteKey("Custom2");
					PlayerPrefs.DeleteKey("Custom3");
					PlayerPrefs.SetString("ThanksForPlayingImage", "ThanksForPlaying_ef");
					return "Credits_EelFail";
				}
			}
			
			if(Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
			{
				return "Credits";
			}
			else if(Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
			{
				return "Credits_DlcST";
			}
			else
			{
				return "Credits"; // default
			}
		}
	}
	
	/// <summary>
	/// Keys are "labelName|parentName". A non-empty text replaces the label's text with "[n]"
	/// turned into line breaks. Text is overridden only when the dictionary has entries, and on
	/// scene load only for languages other than English. Labels without new text get a font check
	/// instead.
	/// </summary>
	private void CheckChangeSceneLabelsTextByLanguage(string aSceneName, bool aIsFromLoadScene)
	{
		Dictionary<string, string> lLabelsTextDictionary = ConstructLabelsTextDictionary(aSceneName, GameLanguage);
		bool lOverrideText = (lLabelsTextDictionary != null && lLabelsTextDictionary.Count > 0 && (!aIsFromLoadScene || GameLanguage != NGameConstants.ELanguage.English));
		
		UILabel[] lLabels = GetSceneLabels();
		for(int i=0; i<lLabels.Length; i++)
		{
			if(aIsFromLoadScene)
			{
				// Each label saves its font before any override, so the original font is available
				// when the language changes later.
				lLabels[i].SaveOriginalFont(); // even children labels fonts disappear
			}
			if(lOverrideText)
			{
				bool lForceCheckFlag = false;
				string lLabelText;
				if(lLabelsTextDictionary.TryGetValue(lLabels[i].name+"|"+lLabels[i].transform.parent.name, out lLabelText) && lLabelText != string.Empty)
				{
					lLabels[i].text = lLabelText.Replace("[n]", "\n");
					lLabels[i].RemoveFromPanel(); // solves a bug with UIPanels and Stencils
					lLabels[i].MarkAsChanged();
					lForceCheckFlag = true;
				}
				if(!lForceCheckFlag)
				{
					lLabels[i].ForceCheckLanguageFont();
				}
			}
		}
	}
	
	/// <summary>
	/// Reads LabelsLanguageFiles/&lt;scene&gt; from Resources. A missing file makes the text access
	/// throw, which is caught and returns null. Each non-empty line is tab-separated: key, English,
	/// Chinese, Russian. A missing translation column falls back to the English text.
	/// </summary>
	private Dictionary<string, string> ConstructLabelsTextDictionary(string aSceneName, NGameConstants.ELanguage aGameLanguage)
	{
		string lEntireFile = string.Empty;
		
		try {
			TextAsset aTextAsset = Resources.Load("LabelsLanguageFiles/" + aSceneName) as TextAsset;
			lEntireFile = aTextAsset.text;
		} catch (System.Exception lEx) {
			Instance.LogToFileOrConsole("ERROR opening file! No .txt File found: LabelsLanguageFiles/"+aSceneName+" ::: "+lEx, false, true);
			return null;
		}

		Dictionary<string, string> lLabelsTextDictionary = new Dictionary<string, string>();

		string[] lLines = lEntireFile.Split('\n');
		for(int i=0; i<lLines.Length; i++)
		{
			// Splitting on '\n' already removes line feeds; stripping '\r' handles files saved
			// with Windows line endings.
			lLines[i] = lLines[i].Replace("\n", string.Empty);
			lLines[i] = lLines[i].Replace("\r", string.Empty);
		}
		
		char[] lCharTab = new char[1];
		lCharTab[0] = '\t';
		
		for(int i=0; i<lLines.Length; i++)
		{
			if(lLines[i].Length > 0)
			{
				string[] lLineDivided = lLines[i].Split(lCharTab);
				if(lLineDivided[0].Length > 0)
				{
					string lText = string.Empty;
					switch(aGameLanguage)
					{
						case NGameConstants.ELanguage.English:
							lText = lLineDivided.Length >= 2 ? lLineDivided[1] : string.Empty; break;
						case NGameConstants.ELanguage.Chinese:
							lText = lLineDivided.Length >= 3 ? lLineDivided[2] : lLineDivided[1]; break;
						case NGameConstants.ELanguage.Russian:
							lText = lLineDivided.Length >= 4 ? lLineDivided[3] : lLineDivided[1]; break;
						default:
							Debug.LogError("UNDEFINED LANGUAGE!"); lText = lLineDivided[1]; break;
					}
					lLabelsTextDictionary.Add(lLineDivided[0], lText);
				}
			}
		}

		return lLabelsTextDictionary;
	}
	
	/// <summary>
	/// Resources.FindObjectsOfTypeAll also returns inactive labels, so hidden panels are relabelled
	/// too, along with labels on loaded prefab assets.
	/// </summary>
	private static UILabel[] GetSceneLabels()
	{
		Object[] lBaseObjects = Resources.FindObjectsOfTypeAll(typeof(UILabel));
		List<UILabel> lReturn = new List<UILabel>();
		for(int i=0; i<lBaseObjects.Length; i++)
		{
			if((lBaseObjects[i] as UILabel) != null)
			{
				lReturn.Add(lBaseObjects[i] as UILabel);
			}
		}
		return lReturn.ToArray();
	}
	
	#endregion // PROGRESS
}
