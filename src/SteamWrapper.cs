/*
 * Wraps the Steamworks API for the game: user identity, achievements, lobby rich presence, the
 * invite overlay and a DLC check. Start registers three stats callbacks and builds an achievement
 * cache once Steam is initialized. Update keeps requesting stats until the request is accepted,
 * and only after OnUserStatsReceived reports success does it flush pending stores and watch the
 * Steam process. SetAchievement and ResetAllAchievementsAndStats only raise m_bStoreStats, leaving
 * the actual StoreStats call to Update. Most public calls catch exceptions from Steam, log a
 * warning and return a default result.
 */
using UnityEngine;
using Steamworks;

public class SteamWrapper : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; other code reaches the wrapper through this field.
    /// </summary>
    public static SteamWrapper Instance;

    #region Steam Variables

    /// <summary>
    /// App id of the running game, compared with each callback's game id so that results for other
    /// games are ignored.
    /// </summary>
    CGameID m_GameID;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    /// <summary>
    /// True once RequestCurrentStats has been accepted; Update retries the request every frame
    /// until then.
    /// </summary>
    bool m_bRequestedStats;
    /// <summary>
    /// Set by a successful OnUserStatsReceived; until then Update returns before storing stats or
    /// checking the Steam process.
    /// </summary>
    bool m_bStatsValid;
    /// <summary>
    /// Pending-store flag: set after a change and cleared by Update only when StoreStats succeeds,
    /// so a failed store is retried on the next frame.
    /// </summary>
    bool m_bStoreStats;   

    /// <summary>
    /// Number of cached achievements; array index i holds enum value (EAchievement)i, so enum
    /// values 0 to 48 are the ones tracked.
    /// </summary>
    private const int ACHIEVEMENT_COUNT = 49;
    private const uint DLC_ST_APP_ID = 0u; // placeholder

    //Sa kreiramo jednu veliku listu svih achievement-a tako da mozemo vrsiti indexaciju po TAchievement strukturama               
    private struct TAchievement
    {
        public NGameConstants.EAchievement Achievement;
        public bool Unlocked;

        public TAchievement(NGameConstants.EAchievement aType)
        {
            Achievement = aType;
            Unlocked = false;
        }
    }    

    /// <summary>
    /// Local cache of unlock flags, read by GetAchievement and filled only in OnUserStatsReceived;
    /// SetAchievement does not update it.
    /// </summary>
    private TAchievement[] mAchievements;

    /// <summary>
    /// Seconds accumulated toward the next once-per-second Steam process check in Update.
    /// </summary>
    private float mSteamProcessCheckTimer;
    /// <summary>
    /// Set after one failed process check; a second consecutive failure quits the application.
    /// </summary>
    private bool mSteamNotDetectedFlag;
    /// <summary>
    /// The bundle check runs once and its result is cached, whether Start or HasDlcInstalled_ST
    /// reaches it first.
    /// </summary>
    private bool mBundlesChecked, mBundlesCorrect;

    #endregion

    void Awake()
    {
        // Instance is assigned only when the scene holds at most one InputManager; otherwise it
        // keeps its previous value.
        InputManager[] lTemp = FindObjectsOfType<InputManager>();
        if (lTemp.Length > 1) return;
        Instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        #region RESETOVANJE PROMENLJIVIH (Steam)
        
        // While SteamManager.Initialized is false nothing here is set up and mAchievements stays
        // null.
        if (SteamManager.Initialized)
        {
            m_GameID = new CGameID(SteamUtils.GetAppID());
            // The callback objects are kept in fields so their registrations remain for as long as
            // this component exists.
            m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
            m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            m_bRequestedStats = false;
            m_bStatsValid = false;
            m_bStoreStats = false;

            //kreiramo listu svih achievement-a
            mAchievements = new TAchievement[ACHIEVEMENT_COUNT];
            for (int i = 0; i < ACHIEVEMENT_COUNT; i++)
            {
                // Array position and enum value match, which lets OnUserStatsReceived fill entry i
                // by casting i back to the enum.
                mAchievements[i] = new TAchievement((NGameConstants.EAchievement)i);
            }

            mSteamProcessCheckTimer = 0f;

            if (!mBundlesChecked)
            {
                mBundlesCorrect = BundleChecker.CheckBundle();
                mBundlesChecked = true;
            }
        }        
        #endregion
    }

    public bool IsSteamManagerInitialized()
    {
        return SteamManager.Initialized;
    }

    #region GetSteamUserID_string
    public string GetSteamUserID()
    {
        if (SteamManager.Initialized)
        {
            try
            {
                CSteamID steamIDUser = SteamUser.GetSteamID();
                return steamIDUser.ToString();
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        }

        return string.Empty;
    }
    #endregion

    #region GetSteamPersonaName
    public string GetSteamPersonaName()
    {
        if (SteamManager.Initialized)
        {
            try
            {
                return SteamFriends.GetPersonaName().ToString();
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        }

        return string.Empty;
    }    
    #endregion

    #region GetSteamID64_string
    public string GetSteamID64_string()
    {
        if (SteamManager.Initialized)
        {
            try
            {
                CSteamID steamIDUser = SteamUser.GetSteamID();
                return steamIDUser.m_SteamID.ToString();
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        }

        return string.Empty;
    }    
    #endregion

    #region SetAchievement
    public void SetAchievement(NGameConstants.EAchievement aAchievement)
    {
        if (SteamManager.Initialized)
        {
            try
            {
                // The Steam API name is the enum member's name, so enum names must match the
                // achievement names configured on Steam. The unlock reaches the servers later,
                // when Update calls StoreStats.
                SteamUserStats.SetAchievement(aAchievement.ToString());

                m_bStoreStats = true; 
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        }
    }    
    #endregion

    #region GetAchievement
    public bool GetAchievement(NGameConstants.EAchievement aAchievement)
    {
        if (SteamManager.Initialized)
        {
            // Linear search over the cache; the result is false when Steam is uninitialized or no
            // entry matches.
            for (int i = 0; i < mAchievements.Length; i++)
            {
                if (mAchievements[i].Achievement == aAchievement)
                {
                    return mAchievements[i].Unlocked;
                }
            } 
        }

        return false;
    }     
    #endregion

    #region ResetAllAchievementsAndStats
    public void ResetAllAchievementsAndStats()
    {
        if (SteamManager.Initialized)
        {
            try
            {
                // Passing true resets achievements as well as stats; m_bStoreStats makes Update
                // commit the reset.
                SteamUserStats.ResetAllStats(true);

                m_bStoreStats = true;

                Debug.Log("[ STEAM WRAPPER ] : ResetAllAchievementsAndStats()");
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        }             
    }    
    #endregion

    #region OnAchievementStored
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A max progress of 0 marks a full unlock; nonzero values report progress, logged as a
            // pair such as (3,10).
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("[ STEAM WRAPPER ] : OnAchievementStored() - Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("[ STEAM WRAPPER ] : OnAchievementStored() - Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }    
    #endregion

    #region OnUserStatsReceived
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("[STEAM WRAPPER] : OnUserStatsReceived() - Received stats and achievements from Steam");

                // Set before loading so that Update starts storing and process checks from the
                // next frame.
                m_bStatsValid = true;

                // load achievements
                for (int i = 0; i < ACHIEVEMENT_COUNT; i++)
                {
                    try
                    {
                        // The out parameter writes straight into the cached entry's Unlocked
                        // field; a failure on one achievement is logged and the loop continues
                        // with the next.
                        SteamUserStats.GetAchievement(((NGameConstants.EAchievement)i).ToString(), out mAchievements[i].Unlocked);
                    }
                    catch
                    {
                        GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
                    }
                }
            }
            else
            {
                Debug.Log("[STEAM WRAPPER] : OnUserStatsReceived() - failed, " + pCallback.m_eResult);
            }
        }
    }    
    #endregion

    #region OnUserStatsStored
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("[STEAM WRAPPER] : OnUserStatsStored() - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("[STEAM WRAPPER] : OnUserStatsStored() - some failed to validate");
                // Fake up a callback here so that we re-recieve stats
                UserStatsReceived_t callback = new UserStatsReceived_t();
                // A synthetic OK result carrying our own game id passes the filter in
                // OnUserStatsReceived, so the cache is reloaded from Steam's reverted values.
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("[STEAM WRAPPER] : OnUserStatsStored() - failed, " + pCallback.m_eResult);
            }
        }
    }    
    #endregion

    #region SetInLobby / ClearInLobby
    public void SetInLobby(string aLobbyId)
    {
        if (SteamManager.Initialized)
        {
            try
            {
                // The connect value is what Steam passes to a friend's game when they join; lobby
                // id 42 gives "-lobby_42".
                SteamFriends.SetRichPresence("connect", "-lobby_" + aLobbyId);
                SteamFriends.SetRichPresence("status", "In online lobby: " + aLobbyId);
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            } 
        }            
    }

    public void ClearInLobby()
    {
        if (SteamManager.Initialized)
        {
            try
            {
                // Removes every rich presence key for this user, including both keys set by
                // SetInLobby.
                SteamFriends.ClearRichPresence();
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        }            
    }
    #endregion

    #region Steam Overlay
    public void OpenSteamOverlayInvite()
    {
        if (SteamManager.Initialized)
        {
            try
            {
                SteamFriends.ActivateGameOverlayInviteDialog(new CSteamID());
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);
            }
        } 
    }
    #endregion

    #region DLC
    public bool HasDlcInstalled_ST()
    {
        if (SteamManager.Initialized)
        {
            if (!mBundlesChecked)
            {
                mBundlesCorrect = BundleChecker.CheckBundle();
                mBundlesChecked = true;
            }

            // A failed bundle check reports the DLC as absent without asking Steam.
            if (!mBundlesCorrect)
            {
                Debug.Log("DlcST Berror");
                return false;
            }

            try
            {
                bool value = SteamApps.BIsDlcInstalled(new AppId_t(DLC_ST_APP_ID));
                Debug.Log("DlcST: " + value);
                return value;
            }
            catch
            {
                GeneralManager.Instance.LogToFileOrConsole("WARNING, Steam not detected!", false, true);                
            }                       
        }

        // Reached when Steam is uninitialized or BIsDlcInstalled threw.
        Debug.Log("DlcST Serror");
        return false;
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        if (SteamManager.Initialized)
        {
            if (!m_bRequestedStats)
            {
                // The request is repeated every frame until Steam accepts it.
                bool bSuccess = SteamUserStats.RequestCurrentStats();
                m_bRequestedStats = bSuccess;
            }

            if (!m_bStatsValid)
                return;

            // Store stats if necessary
            if (m_bStoreStats)
            {
                bool bSuccess = SteamUserStats.StoreStats();
                m_bStoreStats = !bSuccess;
            }

            //check steam process
            mSteamProcessCheckTimer += Time.deltaTime;
            // Example: a miss at the first check sets the flag, and a second miss one second later
            // quits; a success in between clears the flag.
            if (mSteamProcessCheckTimer >= 1f)
            {
                mSteamProcessCheckTimer = 0f;

                if (!IsSteamProcessActive())
                {
                    if (!mSteamNotDetectedFlag)
                    {
                        mSteamNotDetectedFlag = true;
                    }
                    else
                    {
                        Application.Quit();
                    }
                }
                else
                {
                    mSteamNotDetectedFlag = false;
                }
            }
        }
    }

    public bool IsSteamProcessActive()
    {
        bool lReturnValue = false;

        if (SteamManager.Initialized)
        {
            // Returns false without querying Steam when the Steam manager is not initialized.
            lReturnValue = SteamAPI.IsSteamRunning();
        }

        return lReturnValue;
    }

    void OnDestroy()
    {
        // Clears the static reference so that Instance no longer points at this destroyed
        // component.
        Instance = null;
    }
}
