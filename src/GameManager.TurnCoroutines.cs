/*
 * Drives the timed on-screen transitions between turns: the banner for each player's turn, the
 * banner for a new global turn, the interactive weekend intro and its per-player turns, the round
 * where each player chooses an ending NPC, and the online hand-off of ending results. Most steps
 * are coroutines that disable map input, fade the screen, play a tween with matching sounds, and
 * then either hand control to MapNavigation or EventManager or start the next coroutine. They
 * share mCurrentPlayerIndex, mCurrentTurn and several flags that other code sets and these
 * coroutines poll frame by frame. The ending round runs CoStartEndingChooseNpc, then
 * CoNewPlayerEndingChooseNpc once per player through AdvanceTurnEndingChooseNpc, and finishes with
 * CoNewGlobalTurn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NGameConstants;

public partial class GameManager : MonoBehaviour
{
    #region Instances and Data

    /// <summary>
    /// Shows the banner for the player at aPlayerIndex and then returns the map to that player; the
    /// whole banner takes about 0.25 + 1.5 + 0.2 seconds after aDelay.
    /// </summary>
    private IEnumerator CoNewPlayerTurn(int aPlayerIndex, float aDelay)
    {
        // The map is cleared before and after a one-frame yield, with the location buttons
        // disabled in between, so nothing on the map can be clicked during the waits that follow.
        MapNavigation.Instance.TemporarySetMapToNone();

        yield return null;

        MapNavigation.Instance.DisableAllLocationButtons();

        MapNavigation.Instance.TemporarySetMapToNone();

        // Online, only the first player of a turn waits for mOnlineSetNewTurnStuffFlag. Turn 0 and
        // any turn past the last skip the wait: with TurnsCount 10 and mCurrentTurn 10, 10 <= 9 is
        // false and the loop never runs.
        if(GeneralManager.Instance.IsInOnlineMode && aPlayerIndex == 0)
        { 
            while (!mOnlineSetNewTurnStuffFlag && mCurrentTurn != 0 && mCurrentTurn <= Instance.TurnsCount - 1)
            {
                yield return null;
            }

            // The flag is cleared whether or not the loop waited, so each later turn waits for a
            // new signal.
            mOnlineSetNewTurnStuffFlag = false;
        }

        yield return new WaitForSeconds(aDelay);

        FaderManager.Instance.FadeToAlpha(GameConstants.FaderAlpha_NewPlayerTurn, GameConstants.FaderSpeed_NewPlayerTurn, 0.0f, 1);

        yield return new WaitForSeconds(0.25f);

        // The index is only updated once the fade has started and 0.25 seconds have passed, so
        // code reading mCurrentPlayerIndex during the delay still sees the previous player.
        mCurrentPlayerIndex = aPlayerIndex;

        PlayerTurnSprite.enabled = true;

        PlayerTurnLabel.enabled = true;

        // The name is looked up by mCurrentPlayerColor, and the switch below then puts the colour
        // tag of ActivePlayers[aPlayerIndex] in front of it.
        PlayerTurnLabel.text = PlayerNames[mCurrentPlayerColor];

        // A colour outside these four cases keeps the previous sprite, gets no tag and plays no
        // sound.
        switch (ActivePlayers[aPlayerIndex])
        {
            case EPlayerColor.Blue:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Blue;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Blue + PlayerTurnLabel.text;
                AudioController.Play("BLUE_NewTurn");
                break;
            case EPlayerColor.Green:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Green;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Green + PlayerTurnLabel.text;
                AudioController.Play("GREEN_NewTurn");
                break;
            case EPlayerColor.Red:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Red;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Red + PlayerTurnLabel.text;
                AudioController.Play("RED_NewTurn");
                break;
            case EPlayerColor.Yellow:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Yellow;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Yellow + PlayerTurnLabel.text;
                AudioController.Play("YELLOW_NewTurn");
                break;
        }

        UICamera.SetHoveredObjectToNull();

        MapNavigation.Instance.TryTweenCafeteriaBackdoorOut();

        AudioController.Play("Game_NewPlayerTurn_in");

        // The waits of 1.06 and 0.44 seconds below add up to this 1.5-second duration, so the out
        // sound plays near the end of the tween.
        PlayerTurnTween.duration = 1.50f;

        PlayerTurnTween.enabled = true;

        PlayerTurnTween.ResetAndPlayForward();

        yield return new WaitForSeconds(1.06f);

        AudioController.Play("Game_NewPlayerTurn_out");

        yield return new WaitForSeconds(0.44f);

        // The fade only clears while turns remain. After the final turn the screen stays faded for
        // the ending sequence started below.
        if (mCurrentTurn <= Instance.TurnsCount - 1)
        {
            FaderManager.Instance.FadeToAlpha(0.0f, 2.0f, 0.0f, 1);
        }

        yield return new WaitForSeconds(0.2f);

        PlayerTurnLabel.enabled = false;

        MapNavigation.Instance.ResetPlayerTurn();

        // Once mCurrentTurn is past the last index (TurnsCount - 1), this player's ending starts
        // instead of normal play.
        if (mCurrentTurn > Instance.TurnsCount - 1)
        {
            StartCoroutine(CoManageEndingForPlayer(CurrentPlayerColor));
        }

        // Online, reaching this point lifts the local input lock wait, after the banner is done.
        if(GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }
    }

    /// <summary>
    /// Starts a new global turn. There are three cases: before the last turn, on the last turn, and
    /// past it. With TurnsCount 12, turns 0 to 10 take the first case, turn 11 computes endings,
    /// and turn 12 or later only logs.
    /// </summary>
    private IEnumerator CoNewGlobalTurn(float aDelay)
    {
        // Weekend turns keep the player icons and the current map. Every other turn shows the
        // icons and clears the map, and clears it again one frame later.
        if (mCurrentTurn != Instance.FirstWeekendTurnIndex && mCurrentTurn != Instance.SecondWeekendTurnIndex)
        {
            MapNavigation.Instance.ShowPlayerIcons();

            MapNavigation.Instance.TemporarySetMapToNone();
        }

        yield return null;

        if (mCurrentTurn != Instance.FirstWeekendTurnIndex && mCurrentTurn != Instance.SecondWeekendTurnIndex)
        {
            MapNavigation.Instance.TemporarySetMapToNone();
        }

        MapNavigation.Instance.DisableAllLocationButtons();

        StatsManager.Instance.HideInteractiveLockedSprite();

        UICamera.SetHoveredObjectToNull();

        MapNavigation.Instance.TryTweenCafeteriaBackdoorOut();

        // Multiplayer modes wait aDelay before doing anything, while single-player modes run the
        // turn logic at once and wait aDelay only at the end.
        if (GeneralManager.Instance.CurrentGameMode == EGameMode.MultiRegular || GeneralManager.Instance.CurrentGameMode == EGameMode.MultiShort)
        {
            yield return new WaitForSeconds(aDelay);

            MapNavigation.Instance.EndingChooseNpcContainer.SetActive(false);

            if (mCurrentTurn < Instance.TurnsCount - 1)
            {
                if (mCurrentTurn != Instance.FirstWeekendTurnIndex && mCurrentTurn != Instance.SecondWeekendTurnIndex)
                {
                    // Weekend turns get no fade here, though the banner still plays.
                    FaderManager.Instance.FadeToAlpha(GameConstants.FaderAlpha_NewGlobalTurn, GameConstants.FaderSpeed_NewGlobalTurn, 0.0f, 1);
                }

                // The banner runs 0.5 seconds before its in sound, 1.25 seconds to its out sound,
                // and 0.75 seconds before it is hidden.
                yield return new WaitForSeconds(0.5f);

                GlobalTurnEndTween.enabled = true;

                GlobalTurnEndTween.ResetAndPlayForward();

                GlobalTurnEndSprite.enabled = true;

                AudioController.Play("Game_NoticeTurn_in");

                yield return new WaitForSeconds(1.0f);

                yield return new WaitForSeconds(0.25f);

                AudioController.Play("Game_NoticeTurn_out");

                yield return new WaitForSeconds(0.5f);

                yield return new WaitForSeconds(0.25f);

                GlobalTurnEndSprite.enabled = false;

                // Online, focus passes to the server and navigation waits in PlayerOrder mode.
                // Offline play confirms the challenge directly.
                if (GeneralManager.Instance.IsInOnlineMode)
                {
                    GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToServer();
                    MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.PlayerOrder);
                }
                else
                {
                    MapNavigation.Instance.ConfirmGoToChallenge();
                }
            }
            else if (mCurrentTurn == Instance.TurnsCount - 1)
            {
                //Ending
                CalculateEndingsForPlayers();

                // Multiplayer orders the ending turns by mEndingPlayerOrder, while the
                // single-player branch uses ActivePlayers.
                NewGlobalTurnLogic(mEndingPlayerOrder);

                // StartCoroutine runs CoNewPlayerTurn up to its first yield and then comes back.
                // This method does not wait for it, so the containers below are hidden in the same
                // frame.
                StartCoroutine(CoNewPlayerTurn(0, 0.50f));

                MapNavigation.Instance.TimeContainer.SetActive(false);
                MapNavigation.Instance.LocationsContainer.SetActive(false);
                MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
            }
            else
            {
                //End of the run!
                GeneralManager.Instance.LogToFileOrConsole("RUN ENDED");

            }
        }
        else if (GeneralManager.Instance.CurrentGameMode == EGameMode.SingleRegular || GeneralManager.Instance.CurrentGameMode == EGameMode.SingleShort)
        {
            if (mCurrentTurn < Instance.TurnsCount - 1)
            {
                // Single-player turns before the last one skip the banner and go straight to the
                // callback.
                StartNewGlobalTurnCallback(ActivePlayers);
            }
            else if (mCurrentTurn == Instance.TurnsCount - 1)
            {
                //Ending
                CalculateEndingsForPlayers();

                NewGlobalTurnLogic(ActivePlayers);

                StartCoroutine(CoNewPlayerTurn(0, 0.50f));

                MapNavigation.Instance.TimeContainer.SetActive(false);
                MapNavigation.Instance.LocationsContainer.SetActive(false);
                MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
            }
            else
            {
                //End of the run!
                GeneralManager.Instance.LogToFileOrConsole("RUN ENDED");
            }

            // In single-player modes the ending NPC container is hidden only after aDelay, once
            // the turn logic above has already started.
            yield return new WaitForSeconds(aDelay);

            MapNavigation.Instance.EndingChooseNpcContainer.SetActive(false);
        }
    }
    #endregion

    #region Online Only

    /// <summary>
    /// Polls each frame until OnlineSetEndings has run, then starts the ending turns in the
    /// received order the same way the offline last turn does.
    /// </summary>
    private IEnumerator CoOnlineShowEndings()
    {
        while(!mOnlineEndingsSet)
        {
            yield return null;
        }

        if(GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }

        NewGlobalTurnLogic(mEndingPlayerOrder);

        StartCoroutine(CoNewPlayerTurn(0, 0.50f));

        MapNavigation.Instance.TimeContainer.SetActive(false);
        MapNavigation.Instance.LocationsContainer.SetActive(false);
        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the given lists and dictionaries by reference, with no copies. The ready flag is set
    /// last, after all five fields are assigned.
    /// </summary>
    public void OnlineSetEndings(List<EPlayerColor> aPlayerOrder, List<EPlayerColor> aPlayersWithSuccessOrSecret,
        Dictionary<EPlayerColor, int> aPlayersEndings, Dictionary<EPlayerColor, string> aSecretEndingsNpcs,
        Dictionary<EPlayerColor, string> aPlayersEndingNpcChosen)
    {
        mEndingPlayerOrder = aPlayerOrder;

        mPlayersWithSuccesOrSecretEnding = aPlayersWithSuccessOrSecret;

        mPlayersEndings = aPlayersEndings;

        mSecretEndingsNpcs = aSecretEndingsNpcs;

        mPlayersEndingNpcChosen = aPlayersEndingNpcChosen;

        mOnlineEndingsSet = true;
    }

    #endregion

    #region Interactive Weekend Events

    /// <summary>
    /// Opens an interactive weekend. It moves the roadmap icon index forward and marks a weekend as
    /// playing before any yield, then waits for EventManager to report a chosen event before
    /// switching to slot selection.
    /// </summary>
    private IEnumerator CoStartInteractiveWeekend()
    {
        mTurnRoadmapForIconsIndex++;

        SetCheatSheetTurnRoadmap();

        mWeekendInteractivePlaying = true;

        MapNavigation.Instance.TemporarySetMapToNone();

        yield return null;

        MapNavigation.Instance.DisableAllLocationButtons();

        MapNavigation.Instance.TemporarySetMapToNone();

        // Choosing the event starts here, and the loop further down waits for it to finish.
        EventManager.Instance.ChooseInteractiveWeekend();

        yield return new WaitForSeconds(0.50f);

        // The screen fades to full opacity, so the map swap 1.5 seconds later happens out of
        // sight.
        FaderManager.Instance.FadeToAlpha(1.0f, 1.5f, 0.0f, 2);

        yield return new WaitForSeconds(0.5f);

        WeekendTurnTween.enabled = true;

        WeekendTurnTween.ResetAndPlayForward();

        WeekendTurnSprite.enabled = true;

        AudioController.Play("Game_NoticeTurn_in");

        yield return new WaitForSeconds(1.0f);

        BlurBackground.Instance.ForceImmediateDeactivateBuildTexture();

        //Make sure the container itself is ALWAYS active, it's never off,
        //as it's always disabled inside the mapnav function every turn before coming here
        MapNavigation.Instance.SetMapToCity();

        MapNavigation.Instance.LocationsContainer.SetActive(false);

        MapNavigation.Instance.TimeContainer.SetActive(false);

        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);

        MapNavigation.Instance.HidePlayerIcons();

        yield return new WaitForSeconds(0.25f);

        AudioController.Play("Game_NoticeTurn_out");

        yield return new WaitForSeconds(0.25f);

        yield return new WaitForSeconds(0.25f);

        WeekendTurnSprite.enabled = false;

        // The wait can last any number of frames. Once the choice is reported, the flag is reset
        // so the next weekend waits again.
        while (!EventManager.Instance.IsChosenInteractiveWeekend())
        {
            yield return null;
        }

        // The fade lightens to 0.75 so the slot selection shows through.
        FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f, 2);

        EventManager.Instance.ResetInteractiveWeekendChosenFlag();

        MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.WeekendInteractiveSlots);

        MapNavigation.Instance.LocationsContainer.SetActive(false);

        MapNavigation.Instance.TimeContainer.SetActive(false);

        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
    }

    #endregion

    #region Ending ChooseNpc

    /// <summary>
    /// Opens the ending NPC choice round with the same clear, fade and banner pattern, then starts
    /// the first player at index 0.
    /// </summary>
    private IEnumerator CoStartEndingChooseNpc()
    {
        MapNavigation.Instance.TemporarySetMapToNone();

        MapNavigation.Instance.TimeContainer.SetActive(false);
        MapNavigation.Instance.LocationsContainer.SetActive(false);
        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);

        MapNavigation.Instance.HidePlayerIcons();

        yield return null;

        MapNavigation.Instance.DisableAllLocationButtons();

        MapNavigation.Instance.TemporarySetMapToNone();

        yield return new WaitForSeconds(0.50f);

        FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0.0f, 2);

        yield return new WaitForSeconds(0.5f);

        EndingTurnTween.enabled = true;

        EndingTurnTween.ResetAndPlayForward();

        EndingTurnSprite.enabled = true;

        AudioController.Play("Game_NoticeTurn_in");

        yield return new WaitForSeconds(1.0f);

        yield return new WaitForSeconds(0.25f);

        AudioController.Play("Game_NoticeTurn_out");

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.25f);

        EndingTurnSprite.enabled = false;

        mCurrentPlayerIndex = 0;

        StartCoroutine(CoNewPlayerEndingChooseNpc(0));
    }

    /// <summary>
    /// Shows one player's banner for the NPC choice and then opens the chooser for that player. It
    /// waits two frames first and plays no per-colour sound.
    /// </summary>
    private IEnumerator CoNewPlayerEndingChooseNpc(int aPlayerIndex)
    {
        yield return null;

        yield return null;

        // The sprite depth is raised to 1005 for this banner.
        PlayerTurnSprite.depth = 1005;

        PlayerTurnSprite.enabled = true;

        PlayerTurnLabel.enabled = true;

        PlayerTurnLabel.text = PlayerNames[ActivePlayers[aPlayerIndex]];

        switch (ActivePlayers[aPlayerIndex])
        {
            case EPlayerColor.Blue:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Blue;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Blue + PlayerTurnLabel.text;
                break;
            case EPlayerColor.Green:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Green;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Green + PlayerTurnLabel.text;
                break;
            case EPlayerColor.Red:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Red;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Red + PlayerTurnLabel.text;
                break;
            case EPlayerColor.Yellow:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Yellow;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Yellow + PlayerTurnLabel.text;
                break;
        }

        PlayerTurnTween.duration = 1.00f;

        PlayerTurnTween.enabled = true;

        PlayerTurnTween.ResetAndPlayForward();

        // The two waits add up to the 1.0-second tween duration.
        yield return new WaitForSeconds(0.72f);

        yield return new WaitForSeconds(0.28f);

        // The index changes only after the banner, so CurrentPlayerColor on the next lines already
        // refers to the new player.
        mCurrentPlayerIndex = aPlayerIndex;

        MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.EndingChooseNpc);

        EndingChooseNpcManager.Instance.FadeInEndingChooseNpc(CurrentPlayerColor);

        PlayerTurnLabel.enabled = false;
    }
    #endregion

    #region Generic

    /// <summary>
    /// Selects the first slot in ActivePlayers that holds aPlayer. If the colour is absent,
    /// mCurrentPlayerIndex stays as it was.
    /// </summary>
    public void ForceSetPlayer(EPlayerColor aPlayer)
    {
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            if (ActivePlayers[i] == aPlayer)
            {
                mCurrentPlayerIndex = i;
                return;
            }
        }
    }

    #endregion

    #region Weekend Interactive Player Turn

    /// <summary>
    /// Per-player banner for interactive weekends. It skips the online wait and the map clearing,
    /// and at the end fades the screen out, hides the OK button and starts the chosen event.
    /// </summary>
    private IEnumerator CoWeekendInteractiveNewPlayerTurn(int aPlayerIndex, float aDelay)
    {
        MapNavigation.Instance.DisableAllLocationButtons();

        yield return new WaitForSeconds(aDelay);

        mCurrentPlayerIndex = aPlayerIndex;

        PlayerTurnSprite.enabled = true;

        PlayerTurnLabel.enabled = true;

        PlayerTurnLabel.text = PlayerNames[mCurrentPlayerColor];

        switch (ActivePlayers[aPlayerIndex])
        {
            case EPlayerColor.Blue:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Blue;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Blue + PlayerTurnLabel.text;
                AudioController.Play("BLUE_NewTurn");
                break;
            case EPlayerColor.Green:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Green;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Green + PlayerTurnLabel.text;
                AudioController.Play("GREEN_NewTurn");
                break;
            case EPlayerColor.Red:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Red;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Red + PlayerTurnLabel.text;
                AudioController.Play("RED_NewTurn");
                break;
            case EPlayerColor.Yellow:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Yellow;
                PlayerTurnLabel.text = GameConstants.PlayerColorTag_Yellow + PlayerTurnLabel.text;
                AudioController.Play("YELLOW_NewTurn");
                break;
        }

        AudioController.Play("Game_NewPlayerTurn_in");

        PlayerTurnTween.duration = 1.50f;

        PlayerTurnTween.enabled = true;

        PlayerTurnTween.ResetAndPlayForward();

        // The waits add up to 1.06 + 0.44 + 0.2 = 1.7 seconds before the label is hidden.
        yield return new WaitForSeconds(1.06f);

        AudioController.Play("Game_NewPlayerTurn_out");

        yield return new WaitForSeconds(0.44f);

        yield return new WaitForSeconds(0.2f);

        PlayerTurnLabel.enabled = false;

        FaderManager.Instance.FadeToAlpha(0.0f, 2.0f, 0.0f, 2);

        MapNavigation.Instance.WeekendInteractiveSlots_OkButtonGO.SetActive(false);

        EventManager.Instance.StartChosenInteractiveEvent();
    }

    #endregion

    #region Weekend Interactive Start

    /// <summary>
    /// Starts the weekend turn for the first slot holding aPlayerColor, with no delay.
    /// </summary>
    public void StartWeekendInteractiveEvent(EPlayerColor aPlayerColor)
    {
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            if (ActivePlayers[i] == aPlayerColor)
            {
                StartCoroutine(CoWeekendInteractiveNewPlayerTurn(i, 0.00f));

                return;
            }
        }

        // If the colour is not found, the error is logged and the global turn callback runs with
        // all active players.
        GeneralManager.Instance.LogToFileOrConsole("ERROR! Player not found! " + aPlayerColor, true);

        StartCoroutine(CoNewGlobalTurnCallback(ActivePlayers));
    }

    #endregion

    #region Ending Methods

    /// <summary>
    /// Stores the current player's pick, replacing any earlier one, so each colour keeps exactly
    /// one entry. Then it moves on to the next player, or after the last player it resets the event
    /// keeping its background, and ends the global turn.
    /// </summary>
    public void AdvanceTurnEndingChooseNpc(string aNpcChosen)
    {
        // Dictionary.Add throws on an existing key, so the old entry is removed first.
        if (mPlayersEndingNpcChosen.ContainsKey(CurrentPlayerColor))
        {
            mPlayersEndingNpcChosen.Remove(CurrentPlayerColor);
        }

        mPlayersEndingNpcChosen.Add(CurrentPlayerColor, aNpcChosen);

        if (!IsCurrentPlayerLast())
        {
            // The next player is taken as the following index in ActivePlayers.
            StartCoroutine(CoNewPlayerEndingChooseNpc(mCurrentPlayerIndex + 1));
        }
        else
        {
            EventManager.Instance.ResetEvent(true);

            // In multiplayer modes CoNewGlobalTurn waits this 0.5 seconds before checking the
            // turn.
            StartCoroutine(CoNewGlobalTurn(0.50f));
        }
    }

    #endregion
}
