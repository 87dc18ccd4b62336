/*
 * Runs the online lobby on top of the networking lobby manager. It creates and joins four-player
 * matches by a short numeric id through the matchmaking service, shows the lobby panels and four
 * player slots, and drives ready state, match start and teardown. Creating lists matches on each
 * regional host in UnityMatchmakingServers order, falls back to UnityNearestMatchmakingServer,
 * gathers the ids already taken and then creates the match. Joining walks the same hosts with a
 * name filter until one match answers, then checks its language and version before joining.
 * mUnityServerIndex, mLastUnityServerChecked and mMatchCurrentlySearching carry that walk across
 * the asynchronous list callbacks, and cancelling sets mPendingContainer so that OnStopHost or
 * OnStopClient shows that panel, or starts CoDestroy while mDestroying is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Types;
using UnityEngine.SceneManagement;

public partial class LobbyManager_Specific : NetworkLobbyManager
{

    /// <summary>
    /// Panels of the lobby scene chosen by SetContainer. Waiting shows the cancel button, while
    /// WaitingCancel shows the waiting panel with no buttons. NONE is used only as the value of
    /// mPendingContainer, meaning no panel is queued for the next stop callback.
    /// </summary>
    public enum ELobbyContainer
    {
        Main,
        OnMatch,
        Waiting,
        WaitingCancel,
        NONE
    }

    /// <summary>
    /// Network message the server sends to one client under KickMsgType. The client's
    /// KickedMessageHandler uses its text as a popup id, as with "matchfull" from
    /// OnLobbyServerConnect.
    /// </summary>
    private class KickMsg : MessageBase
    {
        public string messageToShow;

        public KickMsg()
        {
        }

        /// <summary>
        /// Writes the single string field. Deserialize must read the same fields in the same order,
        /// or the client gets a wrong or failed read.
        /// </summary>
        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(messageToShow);
        }

        public override void Deserialize(NetworkReader reader)
        {
            messageToShow = reader.ReadString();
        }
    };

    /// <summary>
    /// Regional matchmaking hosts. Both the create and the join search try them in array order by
    /// mUnityServerIndex before the nearest host below.
    /// </summary>
    public static string[] UnityMatchmakingServers = new string[]{"us1-mm.unet.unity3d.com",
                                                                  "eu1-mm.unet.unity3d.com",
                                                                  "ap1-mm.unet.unity3d.com"
                                                                  };
    /// <summary>
    /// Last fallback host in both searches. When mLastUnityServerChecked equals it, the search is
    /// on its final attempt, and a failure there ends the operation.
    /// </summary>
    public static string UnityNearestMatchmakingServer = "mm.unet.unity3d.com";
    
    /// <summary>
    /// Seconds the Waiting panel stays up before Update shows its quit button. SetContainer
    /// restarts the count.
    /// </summary>
    private static float TimeToWaitQuit = 3.0f;

    /// <summary>
    /// The one surviving manager. OnEnable sets it, lobby-scene copies call InitScene through it,
    /// and OnDestroy clears it only when it still points at the destroyed object.
    /// </summary>
    public static LobbyManager_Specific Instance;
    /// <summary>
    /// Name of the current match. The host stores mMatchIDPrefix + "#id#ver#lang" without the game
    /// prefix, and a client stores the full listed name. Either way Split('#')[1] yields the id;
    /// for example "Standalone#0361#1.2#En" gives "0361".
    /// </summary>
    private string mCreatedMatchAtHost = string.Empty;
    /// <summary>
    /// Panel that OnStopHost or OnStopClient switches to. The cancel methods set it to Main before
    /// stopping, and those callbacks reset it to NONE after applying it.
    /// </summary>
    private ELobbyContainer mPendingContainer = ELobbyContainer.NONE;
    /// <summary>
    /// Set only by CancelMatch. It sends InitScene, CoDestroy and the load-failure path to the
    /// fatal-error Logo route, and it stops disconnect and error popups from showing.
    /// </summary>
    private bool GameCancel = false;
    /// <summary>
    /// Id under which KickPlayer sends KickMsg and under which OnClientConnect registers
    /// KickedMessageHandler. Both sides must use the same value.
    /// </summary>
    public const short KickMsgType = 48;

    /// <summary>
    /// Lazily found local lobby player. While the backing field is null, each read rescans the
    /// visible slots through GetLocalLobbyPlayer, so it stays null until the slot whose client id
    /// matches this machine is shown. CoTryCheckPlayersInMatch polls it this way.
    /// </summary>
    private LobbyPlayer_Specific mLocalLobbyPlayer
    {
        get
        {
            if (iLocalLobbyPlayer == null)
            {
                GetLocalLobbyPlayer();
            }
            return iLocalLobbyPlayer;
        }

        set
        {
            iLocalLobbyPlayer = value;
        }
    }

    /// <summary>
    /// Sprites for a slot's ready and not-ready states.
    /// </summary>
    public Sprite Online_Sprite_ReadyState;
    public Sprite Online_Sprite_NotReadyState;

    /// <summary>
    /// Scene objects of the OnlineLobby UI, looked up by TryGetLocalInstances. They are null until
    /// that scene is loaded, and a null MainContainer is the signal to look them all up again.
    /// </summary>
    GameObject MainContainer, OnMatchContainer, WaitingContainer;
    UILabel mIsHostingLabel, mMatchNameLabel;
    /// <summary>
    /// Four slot references, index 0 to 3 for Player1 to Player4. The label arrays below are
    /// parallel to this array by index.
    /// </summary>
    OnlinePlayerReference[] mPlayerContainers;
    UILabel[] mPlayerClientLabels, mPlayerNameLabels;
    /// <summary>
    /// Label texts captured when the slots are first found. AddPlayer falls back to them when a
    /// client sends an empty name or "Player".
    /// </summary>
    string[] mOriginalPlayerNames;
    UILabel[] mIsLocalPlayerLabels;
    GameObject mWaitingCancelButton;
    GameObject mWaitingQuitButton;
    GameObject mStartingMatchLabel;
    AdjustToWidget mVoiceChatNote;
    UIWidget mVoiceChatNoteReference;
    TweenPosition mVoiceChatNoteTweenP;
    UIButton mAddLocalPlayerButton;

    /// <summary>
    /// Count of filled slots. AddPlayer raises it and RemovePlayer lowers it.
    /// OnLobbyServerCreateLobbyPlayer uses it to unlist a full match, and OnLobbyServerPlayersReady
    /// passes it to GeneralManager.
    /// </summary>
    private int _playerNumber = 0;

    /// <summary>
    /// Set when StopHost_Cancel asks the service to destroy the match. OnDestroyMatch then stops
    /// the matchmaker and the host, and clears the flag.
    /// </summary>
    protected bool _disconnectServer = false;
    /// <summary>
    /// True between starting the matchmaker and the end of a cancel or a return to Main. The stop
    /// methods stop the matchmaker only while it is set.
    /// </summary>
    private bool _isMatchmaking = false;
    /// <summary>
    /// Network id of the match this host created, stored in OnMatchCreate. Zero means no known
    /// match, and the attribute-change paths then cancel hosting instead of calling the service.
    /// </summary>
    protected ulong _currentMatchID;
    /// <summary>
    /// True after the host unlisted the match because it filled. The removal and disconnect
    /// overrides relist it and clear the flag.
    /// </summary>
    private bool mMatchHidden = false;
    /// <summary>
    /// Chooses the host or the client path in CancelCurrentWaitingOperation. It stays false while
    /// listing and becomes true once the host picks a name and creates the match.
    /// </summary>
    private bool mIsCurrentOperationHost = false;
    /// <summary>
    /// mDestroying marks a teardown in progress. mDestroyingFlag makes sure CoDestroy or the
    /// failure scene load starts only once, however many stop callbacks arrive.
    /// </summary>
    private bool mDestroying = false;
    private bool mDestroyingFlag = false;

    /// <summary>
    /// True after JoinMatch and false after OnMatchCreate. ExitFromMatch uses it to pick the client
    /// or host exit.
    /// </summary>
    private bool mIsMatchClient;
    /// <summary>
    /// Maps a client id to a short tag "1", "2" and so on, in order of first request.
    /// ClearClientTags resets it together with mClientCounter.
    /// </summary>
    private Dictionary<string, string> mClientTags;
    private int mClientCounter;

    /// <summary>
    /// Names of listed matches of this game with mMatchPrefix removed, gathered across every host
    /// queried, so a new id avoids them.
    /// </summary>
    private List<string> mExistingMatchesToCheck;
    /// <summary>
    /// Index into UnityMatchmakingServers of the host being queried.
    /// </summary>
    private int mUnityServerIndex = 0;
    private LobbyPlayer_Specific iLocalLobbyPlayer;
    
    /// <summary>
    /// Host being queried in the current search. It is empty when no search runs, and equal to the
    /// nearest host when the last fallback is in use.
    /// </summary>
    private string mLastUnityServerChecked = string.Empty;
    /// <summary>
    /// Name filter of the running join search, reused for every host. It is cleared when the search
    /// ends.
    /// </summary>
    private string mMatchCurrentlySearching = string.Empty;
    /// <summary>
    /// Id the user typed, kept for log lines and popups after the search state is reset.
    /// </summary>
    private string mLastMatchSearched = string.Empty;
    /// <summary>
    /// Reset by SetContainer and SetNoneContainer, and advanced by Update while the Waiting panel
    /// is active.
    /// </summary>
    private float mWaitingTimer;
    /// <summary>
    /// True from CoStartMatch until CheckStartingMatch stops the countdown. OnServerDisconnect
    /// reacts only while it is set.
    /// </summary>
    private bool mInGame;

    /// <summary>
    /// Addresses recorded by KickPlayerAndBan.
    /// </summary>
    private List<string> bannedPlayers = new List<string> ();

    /// <summary>
    /// Popup id kept when a disconnect happens while no PopupHelper exists. InitScene shows it and
    /// clears it.
    /// </summary>
    private string mShowOnPopupInstanceExists = string.Empty;

    /// <summary>
    /// mMatchIDPrefix is the platform tag inside every name, and mMatchPrefix puts the game's
    /// prefix before it. The postfixes hold "major.minor" and a two-letter language code.
    /// </summary>
    private string mMatchPrefix;
    private string mMatchIDPrefix;
    private string mMatchIDPostfixVer = string.Empty;
    private string mMatchIDPostfixLang = string.Empty;
    /// <summary>
    /// Scene name given by RpcCallbackOnScene. OnClientSceneChanged notifies the local online
    /// player once when the network scene equals it.
    /// </summary>
    private string mSceneToNotifyOn = string.Empty;

    /// <summary>
    /// Build version read in OnEnable. OnMatchList_JoinId compares it with the version field of a
    /// found match.
    /// </summary>
    int majorVersion, minorVersion;

    void OnEnable ()
    {
        // A duplicate copy also runs these lines, but it is destroyed right after, so only the
        // surviving instance's values stay in use.
        mMatchIDPrefix = "Standalone";
        mMatchPrefix = "MonsterProm_" + mMatchIDPrefix;

        // If the build info can't be parsed, mMatchIDPostfixVer stays empty. OnMatchList_JoinId
        // then skips the version comparison on this side.
        if (GetVersionNumber (out majorVersion, out minorVersion)) {
            mMatchIDPostfixVer = string.Format ("{0}.{1}", majorVersion, minorVersion);
        }

        Debug.LogFormat ("Version number: {0}", mMatchIDPostfixVer);

        // The first two characters of the language enum name; for example, a value named English
        // gives "En". This is compared with the fourth field of a found match's name.
        mMatchIDPostfixLang = GeneralManager.Instance.GameLanguage.ToString().Substring(0,2);
        // With no offline scene, stopping the host or client loads no scene by itself. This class
        // loads every scene explicitly.
        offlineScene = null;

        // A copy of this object loaded again with the lobby scene hands the scene start to the
        // surviving object, which keeps its state across scene loads, and destroys itself.
        if (FindObjectsOfType<LobbyManager_Specific>().Length > 1)
        {
            Instance.InitScene();
            Destroy(gameObject);
            return;
        }
        
        Instance = this;
        // Keeps this object and its state across scene loads. Reloading the lobby scene therefore
        // brings in a copy that goes through the duplicate branch above.
        DontDestroyOnLoad(gameObject);

        connectionConfig.NetworkDropThreshold = 50;
        connectionConfig.OverflowDropThreshold = 10;

        // Created only on the surviving instance, before InitScene, which clears it.
        mExistingMatchesToCheck = new List<string>();

        InitScene();
    }

    /// <summary>
    /// Reads the language again after every object's OnEnable has run. The result replaces the
    /// value set in OnEnable.
    /// </summary>
    void Start ()
    {
        mMatchIDPostfixLang = GeneralManager.Instance.GameLanguage.ToString().Substring(0,2);
        Debug.LogFormat ("Language: {0}", mMatchIDPostfixLang);
    }

    /// <summary>
    /// Resets the search state and picks what follows a lobby scene load. The game's ending goes to
    /// credits, a cancel goes to a fatal error and the Logo scene, and a normal start shows the
    /// Main panel. Teardown or an earlier online fatal error shows the buttonless WaitingCancel
    /// panel.
    /// </summary>
    public void InitScene()
    {
        mUnityServerIndex = 0;
        mLastUnityServerChecked = string.Empty;
        mMatchCurrentlySearching = string.Empty;
        mExistingMatchesToCheck.Clear ();

        if (GeneralManager.Instance.GameEnding)
        {
            GeneralManager.Instance.LoadSceneWithLoading(GeneralManager.Instance.GetCorrectCreditsScene());
        }
        else if (GameCancel)
        {
            // Cleared first, so the cancel route runs once per CancelMatch.
            GameCancel = false;
            GeneralManager.Instance.IsInOnlineMode = false;
            GeneralManager.Instance.SetOnlineFatalError();

            if (Instance != null)
            {
                Instance.NetworkManagerShutdown();
            }
            GeneralManager.Instance.LoadSceneWithLoading("Logo");
			
		}
        else if (!mDestroying && !GeneralManager.Instance.IsOnlineFatalError())
        {
            // A normal entry. The null assignment makes the local-player property rescan, and
            // client tags restart from "1".
            GeneralManager.Instance.IsInOnlineMode = true;
            mPendingContainer = ELobbyContainer.NONE;
            SetContainer(ELobbyContainer.Main);
            mLocalLobbyPlayer = null;
            ClearClientTags();
        }
        else
        {
            // WaitingCancel shows no buttons, so the user waits while the teardown finishes.
            SetContainer(ELobbyContainer.WaitingCancel);
        }

        // Shows a popup deferred by a disconnect that happened while no PopupHelper existed.
        if (mShowOnPopupInstanceExists != string.Empty)
        {
            PopupHelper.Instance.ShowPopupId(mShowOnPopupInstanceExists, null, null, string.Empty);
            mShowOnPopupInstanceExists = string.Empty;
        }
    }

    /// <summary>
    /// Creates the map on first use and otherwise empties it. The counter reset makes the next tag
    /// "1" again.
    /// </summary>
    public void ClearClientTags()
    {
        if (mClientTags == null)
        {
            mClientTags = new Dictionary<string, string>();
        }
        else
        {
            mClientTags.Clear();
        }
        mClientCounter = 0;
    }

    /// <summary>
    /// Returns false outside the OnlineLobby scene, so every panel method does nothing there. It
    /// looks up all UI references once, keyed on MainContainer being null. If any lookup fails, it
    /// leaves online mode, loads credits or the Logo scene once, and destroys this object.
    /// </summary>
    private bool TryGetLocalInstances()
    {
        if (SceneManager.GetActiveScene().name != "OnlineLobby")
        {
            return false;
        }

        if (MainContainer == null) // Check if there is any null obj
        {
            try
            {
                // Transform.Find returns null for a missing child, so reading .gameObject or
                // GetComponent on it throws NullReferenceException. The catch below turns that
                // into the teardown path.
                MainContainer = UIRoot.list[0].transform.Find("Main").gameObject;
                OnMatchContainer = UIRoot.list[0].transform.Find("OnMatch").gameObject;
                WaitingContainer = UIRoot.list[0].transform.Find("Waiting").gameObject;
                mWaitingCancelButton = WaitingContainer.transform.Find("CancelButtonWaiting").gameObject;
                mWaitingQuitButton = WaitingContainer.transform.Find("BackButton").gameObject;

                mIsHostingLabel = OnMatchContainer.transform.Find("IsHostLabel").GetComponent<UILabel>();
                mMatchNameLabel = OnMatchContainer.transform.Find("MatchNameLabel").GetComponent<UILabel>();
                mStartingMatchLabel = OnMatchContainer.transform.Find("StartingMatchMessage").gameObject;
                mVoiceChatNote = OnMatchContainer.transform.Find("VoiceChatNoteBg").GetComponent<AdjustToWidget>();
                mVoiceChatNoteReference = OnMatchContainer.transform.Find("VoiceChatNoteBg_Reference").GetComponent<UIWidget>();
                mVoiceChatNoteTweenP = mVoiceChatNote.GetComponent<TweenPosition>();
                mAddLocalPlayerButton = OnMatchContainer.transform.Find("AddLocalPlayerButton").GetComponent<UIButton>();

                // The arrays are built in slot order 0 to 3, and every later loop relies on all
                // four arrays sharing those indexes.
                mPlayerContainers = new OnlinePlayerReference[4];
                Transform playerListTransform = OnMatchContainer.transform.Find("PlayersList");
                mPlayerContainers[0] = playerListTransform.Find("Player1").GetComponent<OnlinePlayerReference>();
                mPlayerContainers[1] = playerListTransform.Find("Player2").GetComponent<OnlinePlayerReference>();
                mPlayerContainers[2] = playerListTransform.Find("Player3").GetComponent<OnlinePlayerReference>();
                mPlayerContainers[3] = playerListTransform.Find("Player4").GetComponent<OnlinePlayerReference>();
                
                mPlayerNameLabels = new UILabel[4];
                mPlayerNameLabels[0] = mPlayerContainers[0].GetComponent<UILabel>();
                mPlayerNameLabels[1] = mPlayerContainers[1].GetComponent<UILabel>();
                mPlayerNameLabels[2] = mPlayerContainers[2].GetComponent<UILabel>();
                mPlayerNameLabels[3] = mPlayerContainers[3].GetComponent<UILabel>();

                // Captured before any AddPlayer writes a client name over these labels.
                this.mOriginalPlayerNames = new string[4];
                this.mOriginalPlayerNames[0] = this.mPlayerNameLabels[0].text;
                this.mOriginalPlayerNames[1] = this.mPlayerNameLabels[1].text;
                this.mOriginalPlayerNames[2] = this.mPlayerNameLabels[2].text;
                this.mOriginalPlayerNames[3] = this.mPlayerNameLabels[3].text;
                mPlayerClientLabels = new UILabel[4];
                mPlayerClientLabels[0] = mPlayerContainers[0].transform.Find("ClientLabel").GetComponent<UILabel>();
                mPlayerClientLabels[1] = mPlayerContainers[1].transform.Find("ClientLabel").GetComponent<UILabel>();
                mPlayerClientLabels[2] = mPlayerContainers[2].transform.Find("ClientLabel").GetComponent<UILabel>();
                mPlayerClientLabels[3] = mPlayerContainers[3].transform.Find("ClientLabel").GetComponent<UILabel>();
                mIsLocalPlayerLabels = new UILabel[4];
                mIsLocalPlayerLabels[0] = mPlayerContainers[0].transform.Find("LocalLabel").GetComponent<UILabel>();
                mIsLocalPlayerLabels[1] = mPlayerContainers[1].transform.Find("LocalLabel").GetComponent<UILabel>();
                mIsLocalPlayerLabels[2] = mPlayerContainers[2].transform.Find("LocalLabel").GetComponent<UILabel>();
                mIsLocalPlayerLabels[3] = mPlayerContainers[3].transform.Find("LocalLabel").GetComponent<UILabel>();
                // All slots start hidden. AddPlayer treats a hidden slot with no lobby player as
                // free.
                mPlayerContainers[0].gameObject.SetActive(false);
                mPlayerContainers[1].gameObject.SetActive(false);
                mPlayerContainers[2].gameObject.SetActive(false);
                mPlayerContainers[3].gameObject.SetActive(false);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Error while loading scene: {0}", e);
                GeneralManager.Instance.LogToFileOrConsole("ERROR loading OnlineLobby scene.", true);
                // Set on every failure, so InitScene shows WaitingCancel. The flag check below
                // lets only the first failure load a scene and destroy the object.
                mDestroying = true;
                if (!mDestroyingFlag)
                {
                    mDestroyingFlag = true;
                    GeneralManager.Instance.IsInOnlineMode = false;

                    if (GeneralManager.Instance.GameEnding)
                    {
                        GeneralManager.Instance.LoadSceneWithLoading(GeneralManager.Instance.GetCorrectCreditsScene());
                    }
                    else if (GameCancel)
                    {
                        GameCancel = false;
                        GeneralManager.Instance.IsInOnlineMode = false;
                        GeneralManager.Instance.SetOnlineFatalError ();

                        if (Instance != null)
                        {
                            Instance.NetworkManagerShutdown();
                        }
                        GeneralManager.Instance.LoadSceneWithLoading("Logo");

                    }
                    else
                    {
                        GeneralManager.Instance.SetOnlineFatalError ();
                        GeneralManager.Instance.LoadSceneWithLoading("Logo");
                    }

                    // Destroyed after the scene load is requested. The method still returns false
                    // so the caller stops.
                    Destroy(gameObject);
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Hides every panel and slot without showing any.
    /// </summary>
    public void SetNoneContainer()
    {
        mWaitingTimer = 0;
        if (!TryGetLocalInstances())
        {
            return;
        }

        MainContainer.SetActive(false);
        OnMatchContainer.SetActive(false);
        WaitingContainer.SetActive(false);
        mPlayerContainers[0].gameObject.SetActive(false);
        mPlayerContainers[1].gameObject.SetActive(false);
        mPlayerContainers[2].gameObject.SetActive(false);
        mPlayerContainers[3].gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every panel and all four slots, then shows the chosen one. Slots are hidden too, so
    /// after switching to OnMatch the roster must be filled again through AddPlayer. The waiting
    /// timer restarts on every call.
    /// </summary>
    public void SetContainer(ELobbyContainer aContainer)
    {
        mWaitingTimer = 0;

        if (!TryGetLocalInstances ())
        {
            return;
        }

        MainContainer.SetActive (false);
        OnMatchContainer.SetActive (false);
        WaitingContainer.SetActive (false);
        mPlayerContainers[0].gameObject.SetActive(false);
        mPlayerContainers[1].gameObject.SetActive(false);
        mPlayerContainers[2].gameObject.SetActive(false);
        mPlayerContainers[3].gameObject.SetActive(false);

        switch (aContainer)
        {
            case ELobbyContainer.Main:
                MainContainer.SetActive(true);
                // Returning to Main ends matchmaking, so later stop calls don't stop a matchmaker
                // again.
                _isMatchmaking = false;
                break;
            case ELobbyContainer.OnMatch:
                // A new match view starts with no client tags.
                ClearClientTags();
                OnMatchContainer.SetActive(true);
                mStartingMatchLabel.SetActive(false);
                break;
            case ELobbyContainer.Waiting:
                WaitingContainer.SetActive(true);
                mWaitingCancelButton.SetActive(true);
                // Update shows the quit button after TimeToWaitQuit seconds.
                mWaitingQuitButton.SetActive(false);
                break;
            case ELobbyContainer.WaitingCancel:
                WaitingContainer.SetActive(true);
                mWaitingCancelButton.SetActive(false);
                mWaitingQuitButton.SetActive(false);
                break;
        }
    }


    /// <summary>
    /// Starts hosting. It lists matches on every host to collect taken ids, then
    /// OnMatchList_CreateId creates the match. The host flag stays false until a name is picked, so
    /// a cancel during listing takes the client path.
    /// </summary>
    public void CreateMatchWithNameId()
    {
        mPendingContainer = ELobbyContainer.OnMatch;
        SetContainer(ELobbyContainer.Waiting);
        mIsCurrentOperationHost = false;
        // Creates matchMaker, which SetMatchHost and ListMatches below use.
        base.StartMatchMaker();
        _isMatchmaking = true;
        mMatchHidden = false;

        // The id list starts empty and the walk starts at the first regional host.
        mUnityServerIndex = 0;
        mExistingMatchesToCheck.Clear ();
        mLastUnityServerChecked = UnityMatchmakingServers[mUnityServerIndex];
        SetMatchHost (mLastUnityServerChecked, base.matchPort, true);

        // First page of up to 500 matches, with no name filter and private matches kept. Each
        // answer returns to OnMatchList_CreateId.
        matchMaker.ListMatches (0, 500, string.Empty, false, 0, 0, OnMatchList_CreateId);

    }

    /// <summary>
    /// Handles each host's answer in the create walk. A failed regional host jumps straight to the
    /// nearest host and skips the remaining regions, while a failure at the nearest host cancels. A
    /// success adds this game's names, then moves to the next region or, after the last region or
    /// at the nearest host, picks an id. Example: regions 0 and 1 succeed and region 2 fails, so
    /// the nearest host is asked, and a success there shows "regionerror" and creates the match.
    /// </summary>
    public void OnMatchList_CreateId (bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        if (!success)
        {
            if (mLastUnityServerChecked == UnityNearestMatchmakingServer)
            {
                GeneralManager.Instance.LogToFileOrConsole ("ERROR RETRIEVING SERVERS LIST: " + extendedInfo);

                if (PopupHelper.Instance != null)
                {
                    PopupHelper.Instance.ShowPopupId ("serverserror");
                }

                CancelClientOperation();
            }
            else
            {
                GeneralManager.Instance.LogToFileOrConsole ("COULD NOT ACCESS SERVER FROM OTHER REGIONS, TRYING LOCAL REGION... : " + extendedInfo);
                mLastUnityServerChecked = UnityNearestMatchmakingServer;
                SetMatchHost (mLastUnityServerChecked, base.matchPort, true);

                matchMaker.ListMatches (0, 500, string.Empty, false, 0, 0, OnMatchList_CreateId);
            }
            return;
        }

        if (matches.Count > 0)
        {
            for (int i = 0; i < matches.Count; i++)
            {
                // Only names holding mMatchPrefix count. Removing the prefix leaves
                // "#0361#1.2#En", which ChooseMatchNameIdAndCreateMatch checks with
                // StartsWith("#id#").
                if (matches[i].name.Contains (mMatchPrefix))
                {
                    mExistingMatchesToCheck.Add (matches [i].name.Replace (mMatchPrefix, string.Empty));
                }
            }
        }

        // The nearest host is reached only after a regional failure, so this popup warns that the
        // match is listed only there.
        if (mLastUnityServerChecked == UnityNearestMatchmakingServer)
        {
            GeneralManager.Instance.LogToFileOrConsole ("COULD NOT ACCESS SERVER FROM OTHER REGIONS, MATCH CREATED ONLY WITHIN LOCAL REGION: " + extendedInfo);
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("regionerror");
            }
        }

        // Advances while the walk is still on regional hosts and one remains.
        if (mLastUnityServerChecked != UnityNearestMatchmakingServer && mUnityServerIndex < (UnityMatchmakingServers.Length -1))
        {
            mUnityServerIndex++;
            mLastUnityServerChecked = UnityMatchmakingServers[mUnityServerIndex];
            SetMatchHost (mLastUnityServerChecked, base.matchPort, true);

            matchMaker.ListMatches (0, 500, string.Empty, false, 0, 0, OnMatchList_CreateId);
        }
        else
        {
            // The walk is over, so its state is cleared before creating.
            mUnityServerIndex = 0;
            mLastUnityServerChecked = string.Empty;
            ChooseMatchNameIdAndCreateMatch ();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, so each digit is 0 to 6 and leading zeros stay.
    /// Four digits give 7^4 = 2401 possible ids, such as "0361".
    /// </summary>
    private string GenerateRandomMatchNameId(int aDigits)
    {
        string result = string.Empty;
        for (int i = 0; i < aDigits; i++)
        {
            result += UnityEngine.Random.Range (0, 7);
        }

        return result;
    }

    /// <summary>
    /// Picks a 4-digit id that no listed match of this game holds (the lists hold "#id#ver#lang"),
    /// and creates the match as prefix#id#version#language.
    /// </summary>
    private void ChooseMatchNameIdAndCreateMatch ()
    {
        // Draws again while any collected name starts with "#id#". For example, "0361" is rejected
        // if "#0361#1.2#En" was listed on any host.
        string tMatchNameId;
        do
        {
            tMatchNameId = GenerateRandomMatchNameId (4);
        } while (mExistingMatchesToCheck.Exists (aName => aName.StartsWith ("#" + tMatchNameId + "#")));

        // For example, "#0361#1.2#En". The version field is empty when the build info couldn't be
        // read.
        string tMatchNamePostfix = "#" + tMatchNameId + "#" + mMatchIDPostfixVer + "#" + mMatchIDPostfixLang;
        // Stored without the game prefix but with mMatchIDPrefix, so Split('#')[1] in
        // OnMatchCreate is still the id.
        mCreatedMatchAtHost = mMatchIDPrefix + tMatchNamePostfix;
        // From here a cancel goes the host path.
        mIsCurrentOperationHost = true;

        // Match of four slots, advertised, with no password. OnMatchCreate receives the result.
        matchMaker.CreateMatch (mMatchPrefix + tMatchNamePostfix, 4, true, string.Empty, string.Empty, string.Empty, 0, 0, OnMatchCreate);
    }

    /// <summary>
    /// Joins by the id the user typed. It accepts 3 to 5 characters that int.Parse accepts: "0361"
    /// passes, "12" is too short and "12a4" fails parsing. Either rejection returns to Main without
    /// starting the matchmaker.
    /// </summary>
    public void JoinMatchByNameId(string aMatchName)
    {
        if (aMatchName.Length < 3 || aMatchName.Length > 5 || aMatchName == "...")
        {
            GeneralManager.Instance.LogToFileOrConsole ("MATCH ID NOT SET");
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("invalidmatch");
            }

            mPendingContainer = ELobbyContainer.NONE;
            SetContainer (ELobbyContainer.Main);

            return;
        }

        try
        {
            int.Parse(aMatchName);
        }
        catch
        {
            GeneralManager.Instance.LogToFileOrConsole ("INVALID MATCH ID: " + aMatchName);
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("invalidmatch", aExtraInfo: ": " + aMatchName);
            }

            mPendingContainer = ELobbyContainer.NONE;
            SetContainer (ELobbyContainer.Main);

            return;
        }

        // Validation passed, so the matchmaker starts and the walk begins at the first regional
        // host.
        _isMatchmaking = true;

        base.StartMatchMaker ();
        SetContainer(ELobbyContainer.Waiting);
        mIsCurrentOperationHost = false;

        mLastMatchSearched = aMatchName;

        if (GeneralManager.Instance.Debug_EnabledLog)
        {
            GeneralManager.Instance.LogToFileOrConsole ("Trying to join match... #" + aMatchName + "#");
        }

        mUnityServerIndex = 0;
        mLastUnityServerChecked = UnityMatchmakingServers[mUnityServerIndex];
        SetMatchHost (mLastUnityServerChecked, base.matchPort, true);

        // For example, the filter "Standalone#0361#". The service matches names against it, and
        // every host in the walk reuses it.
        mMatchCurrentlySearching = mMatchIDPrefix + "#" + aMatchName + "#";

        // A page of three is enough to tell one match from a conflict.
        matchMaker.ListMatches (0, 3, mMatchCurrentlySearching, false, 0, 0, OnMatchList_JoinId);
    }

    /// <summary>
    /// Handles each host's answer in the join walk. Unlike the create walk, a failed listing falls
    /// through to the next host like an empty result. Exactly one match is checked for language and
    /// version and then joined, and more than one is a conflict that cancels. None moves on to the
    /// next region, then the nearest host, and ends with "matchnotfound".
    /// </summary>
    public void OnMatchList_JoinId (bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        if (!success)
        {
            GeneralManager.Instance.LogToFileOrConsole ("COULD NOT ACCESS SERVER FROM OTHER REGIONS, TRYING NEXT REGION... : " + extendedInfo);
        }

        if (success && matches.Count == 1)
        {
            // Empty entries are dropped, so for "<prefix>Standalone#0361#1.2#En" index 2 is "1.2"
            // and index 3 is "En".
            string[] matchNameSplitted = matches [0].name.Split (new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries);
            string matchLang = string.Empty;
            bool hasLangMatch = true;

            // Language is compared only when this build has a code and the name has a fourth
            // field. Names with fewer fields pass.
            if (!string.IsNullOrEmpty (mMatchIDPostfixLang) && matchNameSplitted.Length > 3)
            {
                matchLang = matchNameSplitted [3];
                if (mMatchIDPostfixLang != matchLang)
                {
                    hasLangMatch = false;
                }
            }

            int matchMajorVersion = 0, matchMinorVersion = 0;
            bool hasVersionMatch = true;

            if (hasLangMatch)
            {
                // Version is skipped when this build has none or the name has no third field.
                if (string.IsNullOrEmpty (mMatchIDPostfixVer) || matchNameSplitted.Length <= 2)
                {
                    hasVersionMatch = true;
                }
                else
                {
                    // Major and minor must both be equal. For example, 1.2 against 1.3 fails, and
                    // the popup shows the match's " v1.3". An unparsable field fails and shows "
                    // v0.0".
                    if (GetVersionNumberFromString (matchNameSplitted [2], out matchMajorVersion, out matchMinorVersion))
                    {
                        if (majorVersion == matchMajorVersion && minorVersion == matchMinorVersion)
                        {
                            hasVersionMatch = true;
                        }
                        else
                        {
                            hasVersionMatch = false;
                        }

                    }
                    else
                    {
                        hasVersionMatch = false;
                    }

                }
            }


            if (!hasVersionMatch)
            {
                PopupHelper.Instance.ShowPopupId ("versionmismatch", aExtraInfo: string.Format (" v{0}.{1}", matchMajorVersion, matchMinorVersion));
                CancelClientOperation ();
            }
            else if (!hasLangMatch)
            {
                string langText = string.Empty;
                // Codes other than these two leave langText empty, so the popup shows no language
                // name.
                switch (matchLang)
                {
                    case "En":
                        langText = "English";
                        break;
                    case "Ch":
                        langText = "Chinese";
                        break;
                }

                PopupHelper.Instance.ShowPopupId ("languagemismatch", aExtraInfo: " " + langText);
                CancelClientOperation ();
            }
            else
            {
                JoinMatch (matches [0].networkId, matches [0].name);
            }
            // A single match ends the walk whether it was joined or rejected.
            mMatchCurrentlySearching = string.Empty;
            mUnityServerIndex = 0;
            mLastUnityServerChecked = string.Empty;
        }
        else if (success && matches.Count > 1)
        {
            GeneralManager.Instance.LogToFileOrConsole ("CONFLICTING MATCHES: " + mLastMatchSearched);

            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("matchconflict", aExtraInfo: ": " + mLastMatchSearched);
            }

            CancelClientOperation ();
            mMatchCurrentlySearching = string.Empty;
            mUnityServerIndex = 0;
            mLastUnityServerChecked = string.Empty;
        }
        else
        {
            // Moves to the next regional host while the walk is still on regional hosts.
            if (mLastUnityServerChecked != UnityNearestMatchmakingServer && mUnityServerIndex < (UnityMatchmakingServers.Length -1))
            {
                mUnityServerIndex++;
                mLastUnityServerChecked = UnityMatchmakingServers[mUnityServerIndex];
                SetMatchHost (mLastUnityServerChecked, base.matchPort, true);

                matchMaker.ListMatches (0, 3, mMatchCurrentlySearching, false, 0, 0, OnMatchList_JoinId);
            }
            else
            {
                // All regions are done: the nearest host is tried once, and a second miss there
                // ends the search.
                if (mLastUnityServerChecked != UnityNearestMatchmakingServer)
                {
                    mLastUnityServerChecked = UnityNearestMatchmakingServer;
                    SetMatchHost (mLastUnityServerChecked, base.matchPort, true);

                    matchMaker.ListMatches (0, 3, mMatchCurrentlySearching, false, 0, 0, OnMatchList_JoinId);
                }
                else
                {
                    GeneralManager.Instance.LogToFileOrConsole ("MATCH NOT FOUND: " + mLastMatchSearched);
                    if (PopupHelper.Instance != null)
                    {
                        PopupHelper.Instance.ShowPopupId ("matchnotfound", aExtraInfo: ": " + mLastMatchSearched);
                    }

                    // The matchmaker is pointed back at the nearest host before the operation is
                    // cancelled.
                    SetMatchHost (UnityNearestMatchmakingServer, base.matchPort, true);
                    mMatchCurrentlySearching = string.Empty;
                    mUnityServerIndex = 0;
                    mLastUnityServerChecked = string.Empty;
                    // mIsCurrentOperationHost is false in a join, so this takes the client cancel.
                    CancelCurrentWaitingOperation ();
                }

            }

        } 

    }

    /// <summary>
    /// The joined name is kept like a created one, so OnMatchJoined shows its id.
    /// </summary>
    private void JoinMatch (NetworkID aNetworkId, string aMatchName)
    {
        // Set before the request, so an exit at any later point takes the client path.
        mIsMatchClient = true;
        mCreatedMatchAtHost = aMatchName;
        matchMaker.JoinMatch (aNetworkId, string.Empty, string.Empty, string.Empty, 0, 0, OnMatchJoined);
    }

    /// <summary>
    /// The base call runs first; on success the networking manager starts the client with
    /// matchInfo. A failure shows "joinmatcherror" and cancels as a client.
    /// </summary>
    public override void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        base.OnMatchJoined(success, extendedInfo, matchInfo);

        if (!success)
        {
            GeneralManager.Instance.LogToFileOrConsole ("ERROR JOINING MATCH: " + mLastMatchSearched + " : " + extendedInfo);
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("joinmatcherror", aExtraInfo: ": " + mLastMatchSearched);
            }

            CancelClientOperation();
	        return;
        }
        
        if (GeneralManager.Instance.Debug_EnabledLog)
        {
            GeneralManager.Instance.LogToFileOrConsole ("Joined match: " + mLastMatchSearched);
        }

        // OnMatch clears the client tags and hides all slots until AddPlayer fills them. With NONE
        // pending, a later stop callback changes no panel unless a cancel queues one.
        SetContainer (ELobbyContainer.OnMatch);
        mPendingContainer = ELobbyContainer.NONE;

        // Clients don't show the hosting label.
        mIsHostingLabel.enabled = false;
        if (mCreatedMatchAtHost.Contains("#"))
        {
            // The joined full name splits with the id at index 1. For example,
            // "<prefix>Standalone#0361#1.2#En" gives "0361", which is shown and set as lobby
            // presence.
            string idMatch = mCreatedMatchAtHost.Split('#')[1];
            mMatchNameLabel.text = idMatch.ToString();
            SteamWrapper.Instance.SetInLobby (idMatch);
        }
        else if (!mIsMatchClient)
        {
            mMatchNameLabel.text = "Match name: " + mCreatedMatchAtHost;
        }
        // The player list is requested once the local lobby player exists.
        StartCoroutine(CoTryCheckPlayersInMatch());
    }

    /// <summary>
    /// Polls once a second for the local lobby player after a half-second delay, then asks it to
    /// fetch the roster from the server. It stops quietly if matchInfo or its address changes,
    /// since that means a different match. The tenth try, about 9.5 seconds in, shows
    /// "playerserror" and cancels as a client.
    /// </summary>
    private IEnumerator CoTryCheckPlayersInMatch()
    {
        Debug.Log ("Starting to check for matchip " + matchInfo.address.ToString ());
        string matchIp = matchInfo.address.ToString ();
        yield return new WaitForSeconds (0.5f);

        int lTriesCount = 0;
        while (mLocalLobbyPlayer == null)
        {
            lTriesCount++;
            if (matchInfo == null || matchInfo.address == null || matchIp != matchInfo.address.ToString ())
            {
                Debug.Log ("Giving up, wrong match");
                yield break;
            }

            Debug.Log ("Still in match " + matchInfo.address.ToString ());
            if (lTriesCount >= 10)
            {
                GeneralManager.Instance.LogToFileOrConsole ("ERROR RETRIEVING PLAYERS");
                if (PopupHelper.Instance != null)
                {
                    PopupHelper.Instance.ShowPopupId ("playerserror");
                }
                CancelClientOperation ();
                yield break;
            }

            yield return new WaitForSeconds (1);
        }

        mLocalLobbyPlayer.GetAndAddPlayersListFromServer();
    }

    /// <summary>
    /// Clears lobby presence, then leaves. With aImmediate, or as host, the cancel runs at once.
    /// Otherwise a client first tells the others to remove its players, through
    /// CoPropagateExitFromMatch.
    /// </summary>
    public void ExitFromMatch(bool aImmediate = false)
    {
        SteamWrapper.Instance.ClearInLobby();

        if (aImmediate)
        {
            if (mIsMatchClient)
            {
                CancelClientOperation ();
            }
            else
            {
                CancelHostOperation ();
            }
            return;
        }

        if (mIsMatchClient)
        {
            StartCoroutine(CoPropagateExitFromMatch ());
        }
        else
        {
            CancelHostOperation ();
        }
    }

    /// <summary>
    /// Leaves any match and tears the lobby down; OnStopHost or OnStopClient then starts CoDestroy,
    /// which loads the main menu.
    /// </summary>
    public void ReturnToMainMenu ()
    {
        mDestroying = true;
        ExitFromMatch (true);
    }

    /// <summary>
    /// Sends the removal of this client's players, waits one frame, then stops the client. Without
    /// a local lobby player it stops at once.
    /// </summary>
    private IEnumerator CoPropagateExitFromMatch()
    {
        if (mLocalLobbyPlayer != null)
        {
            mLocalLobbyPlayer.PropagateRemovePlayerId ();
            yield return null;
            CancelClientOperation ();
        }
        else
        {
            CancelClientOperation ();
        }
    }

    /// <summary>
    /// The base call runs first; on success the networking manager starts the host with matchInfo.
    /// A failure shows "creatematcherror" and cancels hosting.
    /// </summary>
    public override void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        base.OnMatchCreate(success, extendedInfo, matchInfo);

        Network.player.guid = null;

        if (!success)
        {
            GeneralManager.Instance.LogToFileOrConsole ("ERROR CREATING MATCH: " + extendedInfo);
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("creatematcherror");
            }

            CancelHostOperation();
	        return;
        }

        // Kept for SetMatchAttributes and DestroyMatch. Zero would make those paths treat the
        // match as unknown.
        _currentMatchID = (System.UInt64)matchInfo.networkId;
        // From here exits take the host path.
        mIsMatchClient = false;

        SetContainer(ELobbyContainer.OnMatch);

        mIsHostingLabel.enabled = true;

        // The host's stored name "Standalone#0361#1.2#En" splits to "0361", which is shown and set
        // as lobby presence.
        if (mCreatedMatchAtHost.Contains("#"))
        {
            string idMatch = mCreatedMatchAtHost.Split('#')[1];
            mMatchNameLabel.text = idMatch.ToString();

            if (GeneralManager.Instance.Debug_EnabledLog)
            {
                GeneralManager.Instance.LogToFileOrConsole ("Match created: " + mCreatedMatchAtHost + " ::: " + idMatch);
            }

            SteamWrapper.Instance.SetInLobby (idMatch);
        }
        else
        {
            mMatchNameLabel.text = "Match name: " + mCreatedMatchAtHost;
            if (GeneralManager.Instance.Debug_EnabledLog)
            {
                GeneralManager.Instance.LogToFileOrConsole ("Match created: " + mCreatedMatchAtHost);
            }
        }
    }

    /// <summary>
    /// Called by the service after DestroyMatch. While tearing down, it restarts CoDestroy,
    /// stopping any running copy so only one runs, and stops matchmaker, client and host. Otherwise
    /// it forgets the match id and, when StopHost_Cancel asked for it, stops the matchmaker and the
    /// host.
    /// </summary>
    public override void OnDestroyMatch(bool success, string extendedInfo)
    {
        base.OnDestroyMatch(success, extendedInfo);
        if (mDestroying)
        {
            StopCoroutine("CoDestroy");
            StartCoroutine("CoDestroy");
            StopMatchMaker();
            StopClient();
            StopHost();
        }
        else
        {
            // Zero marks that no match is known any more.
            _currentMatchID = 0;

            if (_disconnectServer)
            {
                _disconnectServer = false;
                StopMatchMaker();
                StopHost();
            }
        }
    }

    /// <summary>
    /// Takes the first visible slot whose client id equals Network.player.guid and stores it
    /// through the property. A null slot ends the scan, and no match leaves the field null.
    /// </summary>
    void GetLocalLobbyPlayer ()
    {
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i] == null)
            {
                return;
            }

            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                if (mPlayerContainers[i].GetLobbyPlayer().GetClientId() == Network.player.guid)
                {
                    mLocalLobbyPlayer = mPlayerContainers[i].GetLobbyPlayer();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Every slot whose client id equals the local player's, meaning every player added from this
    /// machine, shows not ready and sends not-ready. Other slots only get the not-ready sprite on
    /// this screen. Called after any roster change, so everyone must ready again.
    /// </summary>
    private void UnreadyAllPlayers()
    {
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i] == null)
            {
                return;
            }

            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null
                && mLocalLobbyPlayer != null && mLocalLobbyPlayer.GetClientId() == mPlayerContainers[i].GetLobbyPlayer().GetClientId())
            {
                mPlayerContainers[i].ShowReadyState(false);
                mPlayerContainers[i].GetLobbyPlayer().SendNotReadyToBeginMessage();
            }
            else
            {
                mPlayerContainers[i].transform.Find("ReadySprite").GetComponent<UI2DSprite>().sprite2D = mPlayerContainers[i].ReadyNoSprite;
            }
        }
    }

    /// <summary>
    /// Finds the visible slot whose lobby player has this net id, hides it, lowers the count,
    /// rechecks remove buttons and unreadies. If no slot matches, it still unreadies and logs an
    /// error.
    /// </summary>
    public void RemovePlayer(uint aNetId)
    {
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i] == null)
            {
                return;
            }

            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                if (mPlayerContainers[i].GetLobbyPlayer().GetComponent<NetworkIdentity>().netId.Value == aNetId)
                {
                    mPlayerContainers[i].gameObject.SetActive(false);
                    _playerNumber--;
                    CheckActiveKickButtons();
                    UnreadyAllPlayers();

                    AudioController.Play("Event_FailureChoice");
                    return;
                }
            }
        }

        UnreadyAllPlayers();
        GeneralManager.Instance.LogToFileOrConsole("ERROR REMOVING PLAYER");
    }

    /// <summary>
    /// Tags the lobby object with this net id with its client id and local player count. If a
    /// visible slot already shows that net id, it only logs a mismatch and returns. Otherwise it
    /// fills the first hidden, empty slot with the client tag and name, and marks it local when the
    /// lobby object is this machine's. With all four slots used it shows "addplayererror".
    /// </summary>
    public void AddPlayer(uint aNetId, string aClientId, int aLocalPlayerCount, string aClientTag = "", string aClientName = "")
    {
        LobbyPlayer_Specific tFoundLobbyObject = null;
        LobbyPlayer_Specific[] tPlayerObjects = GameObject.FindObjectsOfType<LobbyPlayer_Specific>();

        for (int u = 0; u < tPlayerObjects.Length; u++)
        {
            if (tPlayerObjects [u].GetComponent<NetworkIdentity> ().netId.Value == aNetId)
            {
                tFoundLobbyObject = tPlayerObjects [u];
                tPlayerObjects[u].SetClientId(aClientId);
                tPlayerObjects[u].SetLocalPlayerCount(aLocalPlayerCount);
                break;
            }
        }

        if (tFoundLobbyObject == null)
        {
            GeneralManager.Instance.LogToFileOrConsole ("LOBBYPLAYER NOT FOUND!!");
        }

        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                if (mPlayerContainers[i].GetLobbyPlayer().GetComponent<NetworkIdentity>().netId.Value == aNetId)
                {
                    if (mPlayerContainers[i].GetLobbyPlayer().GetClientId() != aClientId || mPlayerContainers[i].GetLobbyPlayer().GetLocalPlayerCount() != aLocalPlayerCount)
                    {
                        GeneralManager.Instance.LogToFileOrConsole ("ERROR! LOBBYPLAYER MISMATCH!! " + aNetId + " :: " + mPlayerContainers [i].GetLobbyPlayer().GetClientId () + " vs " + aClientId + " , " + mPlayerContainers [i].GetLobbyPlayer().GetLocalPlayerCount () + " vs " + aLocalPlayerCount, true);
                    }
                    return;
                }
            }
        }

        int iFreeSlot = -1;
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (!mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() == null)
            {
                iFreeSlot = i;
                break;
            }
        }
        if (iFreeSlot == -1)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR ADDING PLAYER");
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId("addplayererror");
            }
            return;
        }

        mPlayerContainers[iFreeSlot].gameObject.SetActive(true);
        mPlayerContainers[iFreeSlot].SetLobbyPlayer(tFoundLobbyObject);
        mPlayerClientLabels[iFreeSlot].text = aClientTag;

        // Both empty and the default "Player" fall back to the slot's original label text.
        if (aClientName != string.Empty && aClientName != "Player")
        {
            mPlayerNameLabels[iFreeSlot].text = aClientName;
        }
        else
        {
            mPlayerNameLabels[iFreeSlot].text = mOriginalPlayerNames[iFreeSlot];
        }

        if (tFoundLobbyObject.isLocalPlayer)
        {
            mIsLocalPlayerLabels[iFreeSlot].enabled = true;
        }
        else
        {
            mIsLocalPlayerLabels[iFreeSlot].enabled = false;
        }

        // The counter is raised only after a slot is filled, so a duplicate or a full roster
        // doesn't change it.
        _playerNumber++;
        CheckActiveKickButtons();
        UnreadyAllPlayers();
        AudioController.Play("Event_SuccessChoice");
    }

    /// <summary>
    /// Shows the ready state on the slot with this net id. A local player's slot also gets its
    /// ready buttons back. An unknown net id is only logged.
    /// </summary>
    public void SetPlayerReadyState(uint aNetId, bool aIsReady)
    {
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i] == null)
            {
                return;
            }

            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                if (mPlayerContainers[i].GetLobbyPlayer().GetComponent<NetworkIdentity>().netId.Value == aNetId)
                {
                    mPlayerContainers[i].ShowReadyState(aIsReady);

                    if (mPlayerContainers[i].GetLobbyPlayer().isLocalPlayer)
                    {
                        mPlayerContainers[i].EnableReadyButtons();
                    }
                    return;
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR SETTING PLAYER READY: " + aNetId + ", " + aIsReady);
    }

    /// <summary>
    /// Sends ready or not-ready for every visible slot with this client id. Before that, if every
    /// visible slot's client is ready or every visible slot shows ready, and the slots carry more
    /// than one client tag, nothing is sent. In that case only the first filled slot's buttons are
    /// re-enabled, if that slot is local. Example: one client with two local players, all showing
    /// ready, counts one tag, so the messages are still sent.
    /// </summary>
    public void SetPlayersReadyForThisClient(string aClientId, bool aIsReady)
    {
        bool tAllReady = true;
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null && !mPlayerContainers[i].GetLobbyPlayer().IsClientReady())
            {
                tAllReady = false;
                break;
            }
        }
        bool tAllLocalReady = true;
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy && !mPlayerContainers[i].IsShowingReady())
            {
                tAllLocalReady = false;
                break;
            }
        }
        if (tAllReady || tAllLocalReady)
        {
            if (CountLocalDifferentTags() > 1)
            {
                for (int h = 0; h < mPlayerContainers.Length; h++)
                {
                    if (mPlayerContainers[h].gameObject.activeInHierarchy && mPlayerContainers[h].GetLobbyPlayer() != null)
                    {
                        if (mPlayerContainers [h].GetLobbyPlayer ().isLocalPlayer)
                        {
                            mPlayerContainers[h].EnableReadyButtons();
                        }
                        break;
                    }
                }
                return;
            }
        }
        
        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i] == null)
            {
                return;
            }

            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                if (mPlayerContainers[i].GetLobbyPlayer().GetClientId() == aClientId)
                {
                    if (aIsReady)
                    {
                        mPlayerContainers[i].GetLobbyPlayer().SendReadyToBeginMessage();
                    }
                    else
                    {
                        mPlayerContainers[i].GetLobbyPlayer().SendNotReadyToBeginMessage();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Counts distinct text before the first comma across visible, non-empty client labels. For
    /// example, "1", "1" and "2" give 2.
    /// </summary>
    int CountLocalDifferentTags()
    {
        List<string> tDifferentTags = new List<string>();

        for (int i = 0; i < mPlayerClientLabels.Length; i++)
        {
            if (mPlayerClientLabels[i].gameObject.activeInHierarchy && mPlayerClientLabels[i].text != string.Empty)
            {
                string tClientTag = mPlayerClientLabels[i].text;
                string[] splitTag = tClientTag.Split(',');
                if (!tDifferentTags.Contains(splitTag[0]))
                {
                    tDifferentTags.Add(splitTag[0]);
                }
            }
        }

        return tDifferentTags.Count;
    }

    /// <summary>
    /// Groups visible slots by client id. A client holding exactly one slot keeps its remove button
    /// disabled, so its last player can't be removed. Slots of clients with several players get the
    /// button enabled unless the client is ready. Example: client A in slots 0 and 1 and B in slot
    /// 2, so slot 2 stays disabled and slots 0 and 1 are enabled unless A is ready.
    /// </summary>
    public void CheckActiveKickButtons()
    {
        Dictionary<string, List<int>> tDictionary = new Dictionary<string, List<int>>();
        List<string> tClientIds = new List<string>();

        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                string tClientId = mPlayerContainers[i].GetLobbyPlayer().GetClientId();
                if (tDictionary.ContainsKey(tClientId))
                {
                    tDictionary[tClientId].Add(i);
                }
                else
                {
                    List<int> tLobbyContainerRef = new List<int>();
                    tLobbyContainerRef.Add(i);
                    tDictionary.Add(tClientId, tLobbyContainerRef);
                    tClientIds.Add(tClientId);
                }
            }
        }

        // Walks backwards so RemoveAt doesn't shift entries not yet visited.
        for(int i = tClientIds.Count - 1; i >= 0; i--)
        {
            if (tDictionary[tClientIds[i]].Count > 1)
            {
                tDictionary.Remove(tClientIds[i]);
                tClientIds.RemoveAt(i);
            }
        }

        // Holds the slot index of each client that has a single slot.
        List<int> tSafeContainers = new List<int>();
        for (int i = 0; i < tClientIds.Count; i++)
        {
            tSafeContainers.Add(tDictionary[tClientIds[i]][0]);
        }

        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                if(mPlayerContainers[i].GetLobbyPlayer().IsClientReady() || tSafeContainers.Contains(i))
                    mPlayerContainers[i].CheckDisableRemoveButton_Solo();
                else
                    mPlayerContainers[i].CheckEnableRemoveButton_Solo();
            }
        }
    }

    /// <summary>
    /// Sets the lazily found local player directly, so the property no longer scans.
    /// </summary>
    public void SetLocalLobbyPlayer (LobbyPlayer_Specific aLocalPlayer)
    {
        mLocalLobbyPlayer = aLocalPlayer;
    }

    /// <summary>
    /// Empties the five lists, then appends one entry per visible filled slot in slot order, so
    /// index i describes the same player in every list. The lists must already exist. A null slot
    /// ends the scan early.
    /// </summary>
    public void GetRegisteredPlayers(ref List<uint> aNetIds, ref List<string> aClientIds, ref List<int> aLocalPlayerCounts, ref List<string> aClientTags, ref List<string> aClientNames)
    {
        aNetIds.Clear();
        aClientIds.Clear();
        aLocalPlayerCounts.Clear();
        aClientTags.Clear();
        aClientNames.Clear();

        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i] == null)
            {
                return;
            }

            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer() != null)
            {
                aNetIds.Add(mPlayerContainers[i].GetLobbyPlayer().GetComponent<NetworkIdentity>().netId.Value);
                aClientIds.Add(mPlayerContainers[i].GetLobbyPlayer().GetClientId());
                aLocalPlayerCounts.Add(mPlayerContainers[i].GetLobbyPlayer().GetLocalPlayerCount());
                aClientTags.Add(mPlayerContainers[i].GetClientTag());
                aClientNames.Add(mPlayerContainers[i].GetClientName());
            }
        }
    }

    /// <summary>
    /// Kicks, then records the connection's address in bannedPlayers.
    /// </summary>
    public void KickPlayerAndBan (NetworkConnection conn, string message)
    {
        KickPlayer(conn, message);

        bannedPlayers.Add (conn.address);
    }

	public void KickPlayer (NetworkConnection conn, string message)
	{
		// Sent only on this connection; the client's KickedMessageHandler reads it.
		conn.Send (KickMsgType, new KickMsg () { messageToShow = message });
	}

    public void AddLocalPlayer()
    {
        TryToAddPlayer ();
    }

    /// <summary>
    /// Counts the new player as one more than _playerNumber. When that reaches four, for example
    /// three filled slots plus this one, the match is unlisted so searches stop finding it. With no
    /// known match id, hosting is cancelled instead.
    /// </summary>
    public override GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId)
    {
        GameObject gameObject = base.OnLobbyServerCreateLobbyPlayer(conn, playerControllerId);
        
        if(!mMatchHidden && _playerNumber + 1 >= 4)
        {
            if (_currentMatchID == 0)
            {
                GeneralManager.Instance.LogToFileOrConsole ("ERROR: Unkown match");
            
                if (PopupHelper.Instance != null)
                {
                    PopupHelper.Instance.ShowPopupId ("unkownmatch");
                }
                
                CancelHostOperation ();
            }
            else
            {
                mMatchHidden = true;
                matchMaker.SetMatchAttributes((NetworkID)_currentMatchID, false, 0, OnMatchAttributesChanged);
            }
        }

        return gameObject;
    }

    /// <summary>
    /// A player leaving a hidden match makes it listed again, or cancels hosting when the match id
    /// is unknown.
    /// </summary>
    public override void OnLobbyServerPlayerRemoved(NetworkConnection conn, short playerControllerId)
    {
        base.OnLobbyServerPlayerRemoved(conn, playerControllerId);

        if(mMatchHidden)
        {
            if (_currentMatchID == 0)
            {
                GeneralManager.Instance.LogToFileOrConsole ("ERROR: Unkown match.");

                if (PopupHelper.Instance != null)
                {
                    PopupHelper.Instance.ShowPopupId ("unkownmatch");
                }
            
                CancelHostOperation ();
            }
            else
            {
                mMatchHidden = false;
                matchMaker.SetMatchAttributes((NetworkID)_currentMatchID, true, 0, OnMatchAttributesChanged);
            }
        }
    }

    /// <summary>
    /// Runs without the base call. With four or more players already present, the connection is
    /// sent a kick with popup id "matchfull".
    /// </summary>
    public override void OnLobbyServerConnect(NetworkConnection conn)
    {
        if (numPlayers >= 4)
        {
            KickPlayer (conn, "matchfull");
        }
    }

    /// <summary>
    /// After the base handling, a disconnect relists a hidden match, like a player removal does.
    /// </summary>
    public override void OnLobbyServerDisconnect(NetworkConnection conn)
    {
        base.OnLobbyServerDisconnect (conn);

        if (mMatchHidden)
        {
            if (_currentMatchID == 0)
            {
                GeneralManager.Instance.LogToFileOrConsole ("ERROR: Unkown match.");
            
                if (PopupHelper.Instance != null)
                {
                    PopupHelper.Instance.ShowPopupId ("unkownmatch");
                }

                CancelHostOperation();
            }
            else
            {
                mMatchHidden = false;
                matchMaker.SetMatchAttributes((NetworkID)_currentMatchID, true, 0, OnMatchAttributesChanged);
            }
        }
    }

    /// <summary>
    /// Callback for listing changes. A failure shows "startmatcherror" and cancels hosting, and a
    /// success does nothing.
    /// </summary>
    public void OnMatchAttributesChanged(bool success, string extendedInfo)
    {
        if (!success)
        {
            GeneralManager.Instance.LogToFileOrConsole ("ERROR starting match: " + extendedInfo);

            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("startmatcherror");
            }
            
            CancelHostOperation ();
	        return;
        }
    }

    /// <summary>
    /// The kick handler is registered on each new client connection after the base handling.
    /// </summary>
    public override void OnClientConnect(NetworkConnection conn)
    {
        base.OnClientConnect(conn);

        conn.RegisterHandler(KickMsgType, KickedMessageHandler);
    }

    /// <summary>
    /// Shows the kick text as a popup id, then drops the connection that carried it.
    /// </summary>
    public void KickedMessageHandler(NetworkMessage netMsg)
    {
        GeneralManager.Instance.LogToFileOrConsole("KICKED FROM MATCH");

        if (PopupHelper.Instance != null)
        {
            PopupHelper.Instance.ShowPopupId (netMsg.ReadMessage<KickMsg> ().messageToShow);
        }

        netMsg.conn.Disconnect();
    }

    /// <summary>
    /// Acts only while the countdown or the game runs. It gives input back and, unless the game is
    /// ending or was cancelled, shows or defers "disconnected", leaves online mode, cancels hosting
    /// and reloads the lobby scene. The reload lets the scene's copy call InitScene on this
    /// instance.
    /// </summary>
    public override void OnServerDisconnect(NetworkConnection conn)
    {
        base.OnServerDisconnect(conn);

        Debug.Log ("OnServerDisconnect");
        if (mInGame)
        {
            InputManager.Instance.ForceOverrideSetInputAllowed ();
            if (!GeneralManager.Instance.GameEnding && !GameCancel)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR: DISCONNECTED");
                // A popup already on screen keeps it, and nothing is shown or deferred.
                if (PopupHelper.Instance != null && !PopupHelper.Instance.IsPopupShowed())
                {
                    PopupHelper.Instance.ShowPopupId ("disconnected");
                }
                else if (PopupHelper.Instance == null)
                {
                    mShowOnPopupInstanceExists = "disconnected";
                }
                GeneralManager.Instance.IsInOnlineMode = false;
                CancelHostOperation();

                SceneManager.LoadScene("OnlineLobby");
            }
        }
    }

    /// <summary>
    /// Unlike the server side, this runs in the lobby as well as in game. It stops the client,
    /// gives input back and, unless the game is ending or was cancelled, reports the disconnect,
    /// cancels as client and reloads the lobby scene.
    /// </summary>
    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        StopClient();

        InputManager.Instance.ForceOverrideSetInputAllowed();
        if (!GeneralManager.Instance.GameEnding && !GameCancel)
        {
            GeneralManager.Instance.LogToFileOrConsole ("ERROR: DISCONNECTED");
            if (PopupHelper.Instance != null && !PopupHelper.Instance.IsPopupShowed ())
            {
                PopupHelper.Instance.ShowPopupId ("disconnected");
            }
            else if (PopupHelper.Instance == null)
            {
                mShowOnPopupInstanceExists = "disconnected";
            }
            GeneralManager.Instance.IsInOnlineMode = false;
            CancelClientOperation();

            SceneManager.LoadScene("OnlineLobby");
        }
    }

    /// <summary>
    /// Only reports the error code, and not while ending or cancelling.
    /// </summary>
    public override void OnClientError(NetworkConnection conn, int errorCode)
    {
        base.OnClientError(conn, errorCode);

        if (!GeneralManager.Instance.GameEnding && !GameCancel)
        {
            GeneralManager.Instance.LogToFileOrConsole ("UNSUPPORTED ERROR: " + errorCode);
            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupString ("UNSUPPORTED ERROR: " + errorCode);
            }
        }
    }

    /// <summary>
    /// Marks a cancel and reloads the lobby scene, where InitScene takes the cancel branch through
    /// the scene's copy.
    /// </summary>
    public void CancelMatch ()
    {
        GameCancel = true;
        SceneManager.LoadScene ("OnlineLobby");
    }

    /// <summary>
    /// Waits two seconds, shuts down networking, leaves online mode, loads credits or the Logo
    /// scene, and destroys this object. OnStopHost, OnStopClient and OnDestroyMatch start it by
    /// name, so StopCoroutine("CoDestroy") can end a running copy.
    /// </summary>
    private IEnumerator CoDestroy ()
    {
        yield return new WaitForSeconds (2.0f);
        NetworkManager.Shutdown();
        GeneralManager.Instance.IsInOnlineMode = false;
        if (GeneralManager.Instance.GameEnding)
        {
            GeneralManager.Instance.LoadSceneWithLoading(GeneralManager.Instance.GetCorrectCreditsScene());
        }
        else if (GameCancel)
        {
            GameCancel = false;
            GeneralManager.Instance.IsInOnlineMode = false;
            GeneralManager.Instance.SetOnlineFatalError ();

            if (Instance != null)
            {
                Instance.NetworkManagerShutdown();
            }
            GeneralManager.Instance.LoadSceneWithLoading("Logo");

        }
        else
        {
            GeneralManager.Instance.SetOnlineFatalError ();
            GeneralManager.Instance.LoadSceneWithLoading("Logo");
        }
        Destroy(gameObject);
    }

    public void NetworkManagerShutdown ()
    {
        NetworkManager.Shutdown ();
    }

    /// <summary>
    /// Sets both teardown flags, so later stop callbacks don't start CoDestroy. It marks a fatal
    /// error unless ending or cancelling, clears the network scene name before shutting down, and
    /// destroys this object.
    /// </summary>
    public void DestroyAndEndOnlineMode ()
    {
        mDestroying = true;
        mDestroyingFlag = true;

        if (!GeneralManager.Instance.GameEnding && !GameCancel)
        {
            GeneralManager.Instance.SetOnlineFatalError ();
        }
        
        GeneralManager.Instance.IsInOnlineMode = false;

        NetworkManager.networkSceneName = string.Empty;
        NetworkManager.Shutdown();

        Destroy(gameObject);
    }

    /// <summary>
    /// Counts visible slots whose lobby player is local to this machine. Update allows adding local
    /// players while it is below three.
    /// </summary>
    public int GetLocalPlayerCounter ()
    {
        int tRes = 0;

        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy && mPlayerContainers[i].GetLobbyPlayer().isLocalPlayer)
            {
                tRes++;
            }
        }

        return tRes;
    }

    /// <summary>
    /// Returns the tag already given to this client id, or gives the next number. Example: ids a,
    /// b, a get "1", "2", "1". mClientTags must exist, which ClearClientTags from InitScene or
    /// SetContainer ensures.
    /// </summary>
    public string GetAndProcessClientTag (string aClientId)
    {
        string resStr;
        if (!mClientTags.TryGetValue (aClientId, out resStr))
        {
            mClientCounter++;
            resStr = mClientCounter.ToString ();
            mClientTags.Add (aClientId, resStr);
        }

        return resStr;
    }

    /// <summary>
    /// Replaces the base handling, so no scene change starts here. It requires every occupied lobby
    /// slot to be ready and at least two distinct client ids among visible slots, so one machine
    /// with only local players can't start. It then unlists the match and continues in
    /// OnMatchReadyToBegin.
    /// </summary>
    public override void OnLobbyServerPlayersReady()
    {

        bool lAllReady = true;

        for (int i = 0; i < lobbySlots.Length; i++)
        {
            if (lobbySlots[i] != null)
            {
                lAllReady &= lobbySlots[i].readyToBegin;
            }
        }

        if (lAllReady)
        {
            List<string> tDifferentClientIds = new List<string>();

            for (int h = 0; h < mPlayerContainers.Length; h++)
            {
                if (mPlayerContainers[h].gameObject.activeInHierarchy && mPlayerContainers[h].GetLobbyPlayer() != null
                    && !tDifferentClientIds.Contains(mPlayerContainers[h].GetLobbyPlayer().GetClientId()))
                {
                    tDifferentClientIds.Add(mPlayerContainers[h].GetLobbyPlayer().GetClientId());
                }
            }
            
            if (tDifferentClientIds.Count > 1)
            {
                if (_currentMatchID == 0)
                {
                    GeneralManager.Instance.LogToFileOrConsole("ERROR: Unkown match.");

                    if (PopupHelper.Instance != null)
                    {
                        PopupHelper.Instance.ShowPopupId("unkownmatch");
                    }

                    CancelHostOperation();
                }
                else
                {
                    // Filled-slot count handed to GeneralManager before the start.
                    GeneralManager.Instance.SetNumberOfLobbyPlayers (_playerNumber);
                    matchMaker.SetMatchAttributes((NetworkID)_currentMatchID, false, 0, OnMatchReadyToBegin);
                }
            }
        }
    }

    /// <summary>
    /// A failure leaves the match at once. A success shows the starting message here and on the
    /// other clients and starts the countdown by name, so CheckStartingMatch can stop it with
    /// StopCoroutine("CoStartMatch").
    /// </summary>
    public void OnMatchReadyToBegin(bool success, string extendedInfo)
    {
        if (!success)
        {
            GeneralManager.Instance.LogToFileOrConsole ("ERROR starting match: " + extendedInfo);

            if (PopupHelper.Instance != null)
            {
                PopupHelper.Instance.ShowPopupId ("startmatcherror");
            }

            ExitFromMatch (true);
        }
        else
        {
            ShowStartingMatchContainer(true);

            if (mLocalLobbyPlayer != null)
            {
                mLocalLobbyPlayer.PropagateShowStartingMatch(true);
            }
            StartCoroutine("CoStartMatch");
        }
    }

    /// <summary>
    /// Blocks input and sets mInGame, so a server disconnect during the countdown is handled. After
    /// three seconds it loads the online loading scene.
    /// </summary>
    private IEnumerator CoStartMatch ()
    {
        InputManager.Instance.IsFullyDisabled = true;
        mInGame = true;
        yield return new WaitForSeconds (3.0f);
        GeneralManager.Instance.LoadSceneDirectly("LoadingScene_Online");
    }

    /// <summary>
    /// Shows or hides the starting message, slides the voice chat note away or back, and disables
    /// or enables the ready buttons of every visible slot.
    /// </summary>
    public void ShowStartingMatchContainer (bool aShow)
    {
        if (aShow)
        {
            mStartingMatchLabel.SetActive(true);
            HideVoiceChatNote();
        }
        else
        {
            mStartingMatchLabel.SetActive(false);
            ResetVoiceChatNote ();
        }

        for (int i = 0; i < mPlayerContainers.Length; i++)
        {
            if (mPlayerContainers[i].gameObject.activeInHierarchy)
            {
                if(aShow)
                    mPlayerContainers[i].DisableReadyButtons();
                else
                    mPlayerContainers[i].EnableReadyButtons();
            }
        }


    }

    /// <summary>
    /// Re-runs the lookup when a reference is missing and returns if one is still missing. It then
    /// stops the slide and anchors the note to its reference widget again.
    /// </summary>
    public void ResetVoiceChatNote ()
    {
        if (mVoiceChatNote == null || mVoiceChatNoteTweenP == null || mVoiceChatNoteReference == null)
        {
            TryGetLocalInstances();
        }

        if (mVoiceChatNote == null || mVoiceChatNoteTweenP == null || mVoiceChatNoteReference == null)
        {
            return;
        }

        mVoiceChatNoteTweenP.enabled = false;
        mVoiceChatNote.SetReferenceWidget (mVoiceChatNoteReference, false, false);
    }

    /// <summary>
    /// Detaches the note from its reference and slides it right by the reference width. For
    /// example, a widget at x 0 with width 300 tweens from 0 to 300.
    /// </summary>
    public void HideVoiceChatNote()
    {
        mVoiceChatNote.SetReferenceWidget (null, false, false);
        mVoiceChatNoteTweenP.from = mVoiceChatNoteReference.transform.localPosition;
        mVoiceChatNoteTweenP.to = mVoiceChatNoteReference.transform.localPosition + (Vector3.right * mVoiceChatNoteReference.width);

        mVoiceChatNoteTweenP.ResetAndPlayForward();

        AudioController.Play("UI_Unpause");
    }
    
    /// <summary>
    /// Someone leaving during the countdown stops the start on every client, gives input back and
    /// leaves the game not in progress.
    /// This runs only if the starting label is showing.
    /// </summary>
    public void CheckStartingMatch()
    {
        // Acts only while the starting message is active, so calls outside the countdown do
        // nothing.
        if (mStartingMatchLabel != null && mStartingMatchLabel.activeInHierarchy)
        {
            ShowStartingMatchContainer(false);

            if (mLocalLobbyPlayer != null)
            {
                mLocalLobbyPlayer.PropagateShowStartingMatch(false);
            }
            StopCoroutine("CoStartMatch");
            InputManager.Instance.IsFullyDisabled = false;
            mInGame = false;
        }
    }

    /// <summary>
    /// Cancels through whichever side the current operation is on, as set by the create or join
    /// flow.
    /// </summary>
    public void CancelCurrentWaitingOperation ()
    {
        if (mIsCurrentOperationHost)
        {
            CancelHostOperation ();
        }
        else
        {
            CancelClientOperation ();
        }
    }

    /// <summary>
    /// Shows the buttonless waiting panel now. OnStopHost switches to Main once the host has
    /// stopped.
    /// </summary>
    public void CancelHostOperation ()
    {
        mPendingContainer = ELobbyContainer.Main;
        SetContainer (ELobbyContainer.WaitingCancel);
        StopHost_Cancel ();
    }

    /// <summary>
    /// Clears lobby presence. While tearing down, it starts CoDestroy once, guarded by
    /// mDestroyingFlag; otherwise it shows and clears the pending panel.
    /// </summary>
    public override void OnStopHost ()
    {
        base.OnStopHost ();

        SteamWrapper.Instance.ClearInLobby();

        if (mDestroying)
        {
            if (!mDestroyingFlag)
            {
                mDestroyingFlag = true;
                StopCoroutine ("CoDestroy");
                StartCoroutine ("CoDestroy");
            }
        }
        else
        {
            if (mPendingContainer != ELobbyContainer.NONE)
            {
                SetContainer (mPendingContainer);
                mPendingContainer = ELobbyContainer.NONE;
            }
        }
    }

    /// <summary>
    /// A created match is destroyed first, and OnDestroyMatch stops the matchmaker and the host;
    /// with no match yet the host is stopped here.
    /// </summary>
    public void StopHost_Cancel ()
    {
        if (_isMatchmaking && _currentMatchID != 0)
        {
            _disconnectServer = true;
            matchMaker.DestroyMatch ((NetworkID)_currentMatchID, 0, OnDestroyMatch);
        }
        else
        {
            StopHost ();

            if (_isMatchmaking)
            {
                StopMatchMaker ();
            }
        }
        // Cleared on both paths, so a second cancel doesn't stop the matchmaker again.
        _isMatchmaking = false;
    }

    /// <summary>
    /// Same order as CancelHostOperation: Main is queued, the buttonless panel shows, and
    /// OnStopClient applies Main.
    /// </summary>
    public void CancelClientOperation ()
    {
        mPendingContainer = ELobbyContainer.Main;
        SetContainer (ELobbyContainer.WaitingCancel);
        StopClient_Cancel ();
    }

    /// <summary>
    /// Stops the client and, if matchmaking was started, the matchmaker.
    /// </summary>
    public void StopClient_Cancel ()
    {
        StopClient ();

        if (_isMatchmaking)
        {
            StopMatchMaker ();
        }
        _isMatchmaking = false;
    }

    /// <summary>
    /// Clears lobby presence. While tearing down, it starts CoDestroy once and returns. Otherwise
    /// it applies the pending panel and clears the network scene name.
    /// </summary>
    public override void OnStopClient ()
    {
        base.OnStopClient ();
        SteamWrapper.Instance.ClearInLobby();

        if (mDestroying)
        {
            if (!mDestroyingFlag)
            {
                mDestroyingFlag = true;
                StopCoroutine ("CoDestroy");
                StartCoroutine ("CoDestroy");
            }
            return;
        }
        else
        {
            if (mPendingContainer != ELobbyContainer.NONE)
            {
                SetContainer (mPendingContainer);
                mPendingContainer = ELobbyContainer.NONE;
            }
        }

        NetworkManager.networkSceneName = string.Empty;
    }

    /// <summary>
    /// Shows the waiting panel's quit button after TimeToWaitQuit seconds. It also keeps the
    /// add-local-player button enabled only while a slot is hidden and fewer than three local
    /// players are shown, changing it only when its state differs.
    /// </summary>
    void Update ()
    {
        if (WaitingContainer != null && WaitingContainer.activeInHierarchy)
        {
            mWaitingTimer += Time.deltaTime;
            if (mWaitingTimer >= TimeToWaitQuit)
            {
                mWaitingQuitButton.SetActive(true);
                mWaitingQuitButton.GetComponent<UIButton>().HelperEnableButton();
            }
        }
        
        if (mAddLocalPlayerButton != null)
        {
            if (mAddLocalPlayerButton.isEnabled)
            {
                bool someInactive = false;
                for (int i = 0; i < mPlayerContainers.Length; i++)
                {
                    if (!mPlayerContainers[i].gameObject.activeInHierarchy)
                    {
                        someInactive = true;
                        break;
                    }
                }
                if (!someInactive || GetLocalPlayerCounter() >= 3)
                {
                    mAddLocalPlayerButton.isEnabled = false;
                }
            }
            else
            {
                for (int i = 0; i < mPlayerContainers.Length; i++)
                {
                    if (!mPlayerContainers[i].gameObject.activeInHierarchy && GetLocalPlayerCounter() < 3)
                    {
                        mAddLocalPlayerButton.isEnabled = true;
                        break;
                    }
                }
            }
        }
    }

    public void OpenSteamOverlayInvite()
    {
        SteamWrapper.Instance.OpenSteamOverlayInvite();
    }

    /// <summary>
    /// Only the registered instance clears Instance, so a destroyed duplicate leaves the survivor
    /// in place.
    /// </summary>
    void OnDestroy ()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Parses "major.minor" from the first two dot-separated parts. For example, "1.2" and "1.2.5"
    /// both give 1 and 2, while "x.2" returns false.
    /// </summary>
    bool GetVersionNumberFromString (string str, out int majorVersion, out int minorVersion)
    {
        majorVersion = minorVersion = 0;

        string[] split = str.Split('.');

        if (int.TryParse (split [0], out majorVersion) && int.TryParse (split [1], out minorVersion))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the third comma-separated field of the build_info text resource as the version. For
    /// example, "a,b,1.2" gives 1 and 2.
    /// </summary>
    bool GetVersionNumber (out int majorVersion, out int minorVersion)
    {
        TextAsset file = Resources.Load("AppInfo/build_info") as TextAsset;
        string text = file.text;
        string[] split = text.Split(',');


        return GetVersionNumberFromString (split[2], out majorVersion, out minorVersion);
    }

    /// <summary>
    /// Remembers a scene name, so the local online player is notified when the client reaches it.
    /// </summary>
    public void RpcCallbackOnScene (string scene)
    {
        mSceneToNotifyOn = scene;
    }

    /// <summary>
    /// After the base handling, compares the new network scene with the remembered name. It
    /// notifies once and then clears the name, so later scene changes don't notify again.
    /// </summary>
    public override void OnClientSceneChanged(NetworkConnection conn)
    {
        base.OnClientSceneChanged(conn);

        Debug.LogFormat ("Client scene changed for {0} to {1}", conn.connectionId, NetworkManager.networkSceneName);
        if (NetworkManager.networkSceneName == mSceneToNotifyOn)
        {
            mSceneToNotifyOn = string.Empty;
            GeneralManager.Instance.LocalOnlinePlayer.NotifySceneLoaded();
        }
    }
}
