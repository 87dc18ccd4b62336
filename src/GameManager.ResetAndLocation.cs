/*
 * Resets all per-run state when a game starts, checks the active player list, loads Steam Workshop
 * mod data when offline, and then starts the first player's turn. It also records each player's
 * school location for every turn, and on the final turn grants an achievement to players who
 * visited only one location. Cafeteria seating is stored in two string-keyed dictionaries: one
 * maps a player (as its enum name) to a table location, and the other maps that location to the
 * players seated there. The `Get` methods read these dictionaries and never create them, so
 * `ResetGame` must run before any of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NGameConstants;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Collections that already exist are cleared in place, and missing ones are created. Interest
    /// points, the other managers and mod data are all prepared before the players are checked, so
    /// an invalid player list still leaves the state reset, but no turn is started.
    /// </summary>
    private void ResetGame()
    {
        mWeekendInteractivePlaying = false;

        mShopLocationThisTurn = ESchoolLocation.None;
        // This list must exist before `TryConstructModData` runs below, because that method may
        // add this turn's shop location to it.
        mShopLocationsThisRun = new List<ESchoolLocation>();

        mOnlineSetNewTurnStuffFlag = false;

        mCurrentTurn = 0;
        mTurnRoadmapForIconsIndex = 0;

        mProgressThisRun_NewEvents = 0;
        mProgressThisRun_NewOutcomes = 0;
        mProgressThisRun_NewSecretEndings = 0;

        SetCheatSheetTurnRoadmap();

        // The per-player location history arrays are created lazily by `SetPlayerCurrentLocation`,
        // each sized to `TurnsCount`.
        mPlayersLocationsHistory = new Dictionary<EPlayerColor, ESchoolLocation[]>();
        mPlayersCafeteriaNpcCount = new Dictionary<EPlayerColor, int>();

        if (mPlayersCurrentLocation == null)
        {
            mPlayersCurrentLocation = new Dictionary<EPlayerColor, ESchoolLocation>();
        }

        else
        {
            mPlayersCurrentLocation.Clear();
        }

        if (mPlayersLovePoints == null)
        {
            mPlayersLovePoints = new Dictionary<EPlayerColor, Dictionary<string, int>>();
        }

        else
        {
            mPlayersLovePoints.Clear();
        }

        if (mActiveBigPlotlines == null)
        {
            mActiveBigPlotlines = new Dictionary<EPlayerColor, int>();
        }

        else
        {
            mActiveBigPlotlines.Clear();
        }

        if (mPlayersWithEndedBigPlotlines == null)
        {
            mPlayersWithEndedBigPlotlines = new List<EPlayerColor>();
        }

        else
        {
            mPlayersWithEndedBigPlotlines.Clear();
        }

        if (mPlayersInterestPoints == null)
        {
            mPlayersInterestPoints = new Dictionary<EPlayerColor, Dictionary<string, int>>();
        }

        else
        {
            mPlayersInterestPoints.Clear();
        }

        if (mPlayersLockedInterest == null)
        {
            mPlayersLockedInterest = new Dictionary<EPlayerColor, string>();
        }

        else
        {
            mPlayersLockedInterest.Clear();
        }

        if (mPlayersEndingNpcChosen == null)
        {
            mPlayersEndingNpcChosen = new Dictionary<EPlayerColor, string>();
        }

        else
        {
            mPlayersEndingNpcChosen.Clear();
        }

        if (mPlayersItems == null)
        {
            mPlayersItems = new Dictionary<EPlayerColor, List<string>>();
        }

        else
        {
            mPlayersItems.Clear();
        }

        if (mAllCharactersInCafeteriaTables == null)
        {
            mAllCharactersInCafeteriaTables = new Dictionary<string, string>();
        }

        else
        {
            mAllCharactersInCafeteriaTables.Clear();
        }

        if (mCharactersPerCafeteriaTable == null)
        {
            mCharactersPerCafeteriaTable = new Dictionary<string, List<string>>();
        }

        else
        {
            mCharactersPerCafeteriaTable.Clear();
        }

        if (mNpcsIconsCafeteria == null)
        {
            mNpcsIconsCafeteria = new List<GameObject>();
        }

        else
        {
            // Each icon GameObject is destroyed before the list is cleared; clearing alone would
            // drop the references but leave the objects in the scene.
            for (int i = 0; i < mNpcsIconsCafeteria.Count; ++i)
            {
                GameObject.Destroy(mNpcsIconsCafeteria[i]);
            }

            mNpcsIconsCafeteria.Clear();
        }

        // These three lists run in parallel, with entry i of each describing one played event.
        // Only the first list is null-checked, so all three must always be created and cleared
        // together.
        if (mPlayersEventsPlayed_Player == null)
        {
            mPlayersEventsPlayed_Player = new List<EPlayerColor>();
            mPlayersEventsPlayed_Event = new List<int>();
            mPlayersEventsPlayed_Choice = new List<EEventChoiceSelected>();
        }

        else
        {
            mPlayersEventsPlayed_Player.Clear();
            mPlayersEventsPlayed_Event.Clear();
            mPlayersEventsPlayed_Choice.Clear();
        }

        if (mNumberOfUnsuccesfulShopVisits == null)
        {
            mNumberOfUnsuccesfulShopVisits = new Dictionary<EPlayerColor, int>();
        }

        else
        {
            mNumberOfUnsuccesfulShopVisits.Clear();
        }

        mUnsuccesfullShopVisitsFulfilled = false;

        // A value of -1 or an empty string marks a saved cafeteria slot as holding nothing.
        mSavedTable1Event = -1;
        mSavedTable2Event = -1;
        mSavedTable3Event = -1;
        mSavedTable4Event = -1;
        mSavedTable5Event = -1;
        mSavedStringList_SpeakersPerTable = string.Empty;
        mSavedStringList_SpeakersPerTableSeats = string.Empty;
        mSavedShopCafeteriaTableThisTurn = -1;
        mSavedShopCafeteriaSeat = -1;
        mSavedFreeLocationTable1 = string.Empty;
        mSavedFreeLocationTable2 = string.Empty;
        mSavedFreeLocationTable3 = string.Empty;
        mSavedFreeLocationTable4 = string.Empty;
        mSavedFreeLocationTable5 = string.Empty;

        mSavedNarratorPlotlineUnlocked = false;

        // Method: Must be called before who_plays to make sure all npcs have 0 points
        InitializeInterestPoints();

        EventManager.Instance.ResetGame();
        StatsManager.Instance.InitStats(ActivePlayers);

        MapNavigation.Instance.ResetGame();
        InputManager.Instance.SetInputMode(EInputMode.InGameSchool);
        InputManager.Instance.SetForbidPause(false);

        // Mod shit
        TryConstructModData();

        // Check if data is valid

        // Basic checks
        bool lIsDataValid = true;
        // The player count must be between 1 and `GameConstants.UniquePlayersCount`, inclusive.
        if (ActivePlayers.Count <= 0 || ActivePlayers.Count > GameConstants.UniquePlayersCount)
        {
            lIsDataValid = false;
        }

        // Check if one player is repeated in many slots
        List<EPlayerColor> lUniquePlayers = new List<EPlayerColor>();
        // Duplicates are detected by rebuilding a list of distinct players; for example, [Red,
        // Blue, Red] is flagged when the second Red is reached.
        for (int i = 0; i < ActivePlayers.Count; ++i)
        {
            if (!lUniquePlayers.Contains(ActivePlayers[i]))
            {
                lUniquePlayers.Add(ActivePlayers[i]);
            }
            else
            {
                lIsDataValid = false;
            }
        }

        if (!lIsDataValid)
        {
            GeneralManager.Instance.LogToFileOrConsole("INVALID PLAYERS!", true, false);
            GeneralManager.Instance.LogToFileOrConsole("Players:", false, false);

            for (int i = 0; i < ActivePlayers.Count; ++i)
            {
                GeneralManager.Instance.LogToFileOrConsole(i + " -> " + ActivePlayers[i], false, false);
            }

            // Nothing after this point runs for invalid data: the current player index is not
            // reset and no turn coroutine starts.
            return;
        }

        // Start!
        mCurrentPlayerIndex = 0;

        // In `MultiShort` mode, each player's interest is locked at the start to a
        // highest-interest NPC, using the freshly initialised interest points. The NPC index
        // returned through the out parameter is not used.
        if (GeneralManager.Instance.CurrentGameMode == EGameMode.MultiShort)
        {
            for (int j = 0; j < ActivePlayers.Count; ++j)
            {
                int lNpcIndex = 0;
                string lInterest = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(ActivePlayers[j], out lNpcIndex, null);
                GameManager.Instance.LockMaxInterestFromPlayerToNpc(ActivePlayers[j], lInterest);
            }
        }

        // The first turn begins with the player at index 0, and 0.25f is passed to the turn
        // coroutine.
        StartCoroutine(CoNewPlayerTurn(mCurrentPlayerIndex, 0.25f));
    }

    /// <summary>
    /// The watermark is shown whenever any workshop item is loaded, even online. Mod content is
    /// built only offline, and only when `ModEventManager` and `WorkshopManager` exist and workshop
    /// data is present. For each kind of content, the mod data is built before the matching manager
    /// switches over to it: events, then endings, then items.
    /// </summary>
    public void TryConstructModData()
    {
        if (WorkshopManager.instance != null)
        {
            if (WorkshopManager.instance.HasSomeWorkshopModItemLoaded())
            {
                ModtoolWaterMark.SetActive(true);
            }
        }

        // Reset mods info that has to be computed when a new game starts and not when a beat is going to take place ( Mods can be unsubscribed, and we do not expect a reset )
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            if (ModEventManager.Instance != null && WorkshopManager.instance != null && WorkshopManager.instance.GetWorkshopData() != null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Workshop mods: Loading mod data...", false, false);
                ModEventManager.Instance.ConstructModEvents(WorkshopManager.instance.GetWorkshopData());
                EventManager.Instance.UseModEvents();
                ModEventManager.Instance.ConstructModEndings(WorkshopManager.instance.GetWorkshopData());
                EventManager.Instance.UseModEndings();
                ModShopManager.Instance.ConstructModItems(WorkshopManager.instance.GetWorkshopData());
                ShopManager.Instance.UseModItems();

                // A shop location is chosen only when mod items are active. A result of `None`
                // means no shop this turn and is not added to the run's list.
                if (ShopManager.Instance.IsUsingModItems())
                {
                    mShopLocationThisTurn = CalculateRandomShopLocationForThisTurn();
                    if (mShopLocationThisTurn != ESchoolLocation.None)
                    {
                        mShopLocationsThisRun.Add(mShopLocationThisTurn);
                    }

                    MapNavigation.Instance.UpdateShopLocationIcon();
                    // The icon is updated immediately, then again two frames later by
                    // `CoUpdateShopPos`.
                    StartCoroutine(CoUpdateShopPos()); // Call twice
                }
            }
        }
    }

    /// <summary>
    /// Waits two frames by yielding null twice, then refreshes the shop icon position a second
    /// time.
    /// </summary>
    IEnumerator CoUpdateShopPos()
    {
        yield return null;
        yield return null;
        MapNavigation.Instance.UpdateShopLocationIcon();
    }

    /// <summary>
    /// Inserts or overwrites the player's current location, then writes it into that player's
    /// history slot for `mCurrentTurn`. `mCurrentTurn` must lie in 0..`TurnsCount`-1, or the array
    /// write throws.
    /// </summary>
    public void SetPlayerCurrentLocation(EPlayerColor aPlayerColor, ESchoolLocation aLocation)
    {
        if (mPlayersCurrentLocation.ContainsKey(aPlayerColor))
        {
            mPlayersCurrentLocation[aPlayerColor] = aLocation;
        }

        else
        {
            mPlayersCurrentLocation.Add(aPlayerColor, aLocation);
        }

        if(mPlayersLocationsHistory.ContainsKey(aPlayerColor))
        {
            mPlayersLocationsHistory[aPlayerColor][mCurrentTurn] = aLocation;
        }

        else
        {
            // A new history array starts with every turn set to `None`, so turns before the
            // player's first recorded location stay `None`.
            ESchoolLocation[] lArray = new ESchoolLocation[Instance.TurnsCount];
            for (int i = 0; i < lArray.Length; ++i)
            {
                lArray[i] = ESchoolLocation.None;
            }

            lArray[mCurrentTurn] = aLocation;

            mPlayersLocationsHistory.Add(aPlayerColor, lArray);
        }

        // The achievement check runs only on the last turn.
        if (mCurrentTurn == Instance.TurnsCount - 1)
        {
            // Every player's history is compared against `aLocation`, the location just set, not
            // against each player's own location. Any player whose whole history matches it
            // therefore qualifies as well.
            foreach (KeyValuePair<EPlayerColor, ESchoolLocation[]> tEntry in mPlayersLocationsHistory)
            {
                // Must have checked last turn
                bool lHasAchievement = false;
                // The final turn must equal `aLocation`, and every other non-`None` entry must
                // equal it too. With three turns, [Gym, None, Gym] qualifies for `DODGEBALL_GOD`,
                // but [Gym, Library, Gym] does not.
                if (tEntry.Value[Instance.TurnsCount-1] == aLocation)
                {
                    // Current last turn
                    lHasAchievement = true;

                    // Check others (could make early exit)
                    for (int i = 0; i < tEntry.Value.Length; ++i)
                    {
                        if (tEntry.Value[i] != ESchoolLocation.None)
                        {
                            // Only could be the location we checked
                            if (tEntry.Value[i] != aLocation)
                            {
                                lHasAchievement = false;
                                break;

                            }
                        }
                    }
                }

                // Did these many turns in the same location?
                if (lHasAchievement)
                {
                    // Locations with no case below grant no achievement.
                    switch (aLocation)
                    {
                        case ESchoolLocation.Auditorium:
                            AchievementsWrapper.SetAchievement(EAchievement.MONSTER_PROM_THE_MUSICAL);
                            break;
                        case ESchoolLocation.Bathrooms:
                            AchievementsWrapper.SetAchievement(EAchievement.SMALL_BLADDER);
                            break;
                        case ESchoolLocation.Class:
                            AchievementsWrapper.SetAchievement(EAchievement.NERD);
                            break;
                        case ESchoolLocation.Gym:
                            AchievementsWrapper.SetAchievement(EAchievement.DODGEBALL_GOD);
                            break;
                        case ESchoolLocation.Library:
                            AchievementsWrapper.SetAchievement(EAchievement.BOOKWORM);
                            break;
                        case ESchoolLocation.Outdoors:
                            AchievementsWrapper.SetAchievement(EAchievement.PARTY_24H);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns `None` if the dictionary was never created or has no entry for the player.
    /// </summary>
    public ESchoolLocation GetPlayerCurrentLocation(EPlayerColor aPlayerColor)
    {
        if (mPlayersCurrentLocation == null)
        {
            return ESchoolLocation.None;
        }

        ESchoolLocation lLocation = ESchoolLocation.None;
        if (mPlayersCurrentLocation.TryGetValue(aPlayerColor, out lLocation))
        {
            return lLocation;
        }

        return ESchoolLocation.None;
    }

    /// <summary>
    /// The player is stored under its enum name, and a location is stored as the table key. The
    /// name is added to the table's list only if it is not already there, so repeated calls never
    /// duplicate it.
    /// </summary>
    public void SetPlayerCurrentCafeteriaLocation(EPlayerColor aPlayerColor, string aCafeteriaLocation)
    {
        if (mAllCharactersInCafeteriaTables.ContainsKey(aPlayerColor.ToString()))
        {
            mAllCharactersInCafeteriaTables[aPlayerColor.ToString()] = aCafeteriaLocation;
        }

        else
        {
            mAllCharactersInCafeteriaTables.Add(aPlayerColor.ToString(), aCafeteriaLocation);
        }

        // Add char to table
        if (mCharactersPerCafeteriaTable.ContainsKey(aCafeteriaLocation))
        {
            if (!mCharactersPerCafeteriaTable[aCafeteriaLocation].Contains(aPlayerColor.ToString()))
            {
                mCharactersPerCafeteriaTable[aCafeteriaLocation].Add(aPlayerColor.ToString());
            }
        }

        else
        {
            List<string> lChars = new List<string>();
            lChars.Add(aPlayerColor.ToString());

            mCharactersPerCafeteriaTable.Add(aCafeteriaLocation, lChars);
        }
    }

    public string GetPlayerCurrentCafeteriaLocation(EPlayerColor aPlayerColor)
    {
        string lCafeteriaLocation = string.Empty;
        // `TryGetValue` sets its out value to null when the key is missing, so an unseated player
        // yields null, not an empty string.
        mAllCharactersInCafeteriaTables.TryGetValue(aPlayerColor.ToString(), out lCafeteriaLocation);

        return lCafeteriaLocation;
    }

    /// <summary>
    /// Returns the table number read from the location string, or -1 when the player has no
    /// recorded location or the string cannot be parsed.
    /// </summary>
    public int GetPlayerCurrentCafeteriaLocation_Table(EPlayerColor aPlayerColor)
    {
        string lCafeteriaLocation = string.Empty;
        bool lFoundLocation = mAllCharactersInCafeteriaTables.TryGetValue(aPlayerColor.ToString(), out lCafeteriaLocation);

        if (lFoundLocation)
        {
            int lTable = -1;
            try
            {
                // Only the single character just before the first underscore is parsed, so a value
                // shaped like "X3_Y" gives 3, and "X12_Y" gives 2. With no underscore, or one at
                // index 0, the start index is negative and `Substring` throws. A non-digit
                // character makes `int.Parse` throw. Both exceptions are caught below and turn
                // into -1.
                lTable = int.Parse(lCafeteriaLocation.Substring(lCafeteriaLocation.IndexOf('_') - 1, 1));
            }
            catch (System.Exception e)
            {
                GeneralManager.Instance.LogToFileOrConsole("Invalid table! " + lCafeteriaLocation + " :: " +  e, true, false);
                return -1;
            }

            return lTable;
        }

        return -1;
    }
}
