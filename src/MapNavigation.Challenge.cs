/*
 * Runs the challenge screen, where players set the turn order by confirming player cards one at a
 * time. ActivateChallengeButtons clears the screen and lays out one card for each active player.
 * The SetChallengePlayer methods move a preview, made of the darker overlay and the numeral tag,
 * among the cards that are still enabled. Each ConfirmChallengePlayer method adds that card's
 * player to mChallengePlayerOrder, locks the card and counts it in mChallengeNumeralCounter. When
 * one card is left, a coroutine for it is started. When all are taken, the order goes to
 * GameManager.StartNewGlobalTurnCallback. Every Confirm method first returns on online non-server
 * instances, then sends the action through LocalOnlinePlayer if one exists, and otherwise runs the
 * local path.
 */
using NGameConstants;
using UnityEngine;

public partial class MapNavigation : MonoBehaviour
{
    /// <summary>
    /// Puts the challenge screen into its starting state. It first hides all four cards, so only
    /// the branch that matches ActivePlayers.Count shows cards again. With two players, cards 3 and
    /// 4 stay hidden.
    /// </summary>
    public void ActivateChallengeButtons() {
        ChallengeButtonsContainer.SetActive(true);
        // The Confirm methods compare this counter with ActivePlayers.Count to find the last card
        // and the end of selection. A value left over from an earlier round would make them finish
        // too early.
        mChallengeNumeralCounter = 0;
        // The final confirm disables the random button, so it is turned back on here for the new
        // round.
        ChallengeRandomButton.isEnabled = true;
        ChallengePlayer1Sprite.gameObject.SetActive(false);
        ChallengePlayer2Sprite.gameObject.SetActive(false);
        ChallengePlayer3Sprite.gameObject.SetActive(false);
        ChallengePlayer4Sprite.gameObject.SetActive(false);
        // Each case does the same steps for the first N cards, and card k always stands for
        // ActivePlayers[k-1]. The steps are: enable the button, clear the overlay and numeral tag,
        // restart the tag's scale tween, show the card, anchor it to the container for this player
        // count, write the coloured name and set the border.
        switch (GameManager.Instance.ActivePlayers.Count) {
            case 2:
                UIButton playerButton1_2Players = this.ChallengePlayer1Sprite.GetComponent<UIButton>();
                UIButton playerButton2_2Players = this.ChallengePlayer2Sprite.GetComponent<UIButton>();
                playerButton1_2Players.isEnabled = true;
                playerButton2_2Players.isEnabled = true;
                this.ChallengePlayer1Darker.enabled = false;
                this.ChallengePlayer2Darker.enabled = false;
                this.ChallengePlayer1NumeralTag.sprite2D = null;
                this.ChallengePlayer2NumeralTag.sprite2D = null;
                // The confirm step turns this tween off and fixes the scale at one. Turning it on
                // again here lets fresh tags animate.
                this.ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer1Sprite.gameObject.SetActive(true);
                // Each player count has its own set of containers. Anchoring to them places the
                // same four cards in a different layout for two, three or four players.
                this.ChallengePlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_2Players_Player1Container, false, false);
                this.ChallengePlayer2Sprite.gameObject.SetActive(true);
                this.ChallengePlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_2Players_Player2Container, false, false);
                // Wraps the player's name in the colour tag for that player and the closing "[-]",
                // which ends the colour in NGUI markup.
                this.ChallengePlayer1NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[0]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]) + "[-]";
                this.ChallengePlayer2NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[1]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[1]) + "[-]";
                // The border sprite and the button are passed together so the card's look matches
                // the player's colour.
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[0], ChallengePlayer1Sprite, playerButton1_2Players);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[1], ChallengePlayer2Sprite, playerButton2_2Players);
                break;
            case 3:
                UIButton playerButton1_3Players = this.ChallengePlayer1Sprite.GetComponent<UIButton>();
                UIButton playerButton2_3Players = this.ChallengePlayer2Sprite.GetComponent<UIButton>();
                UIButton playerButton3_3Players = this.ChallengePlayer3Sprite.GetComponent<UIButton>();
                playerButton1_3Players.isEnabled = true;
                playerButton2_3Players.isEnabled = true;
                playerButton3_3Players.isEnabled = true;
                this.ChallengePlayer1Darker.enabled = false;
                this.ChallengePlayer2Darker.enabled = false;
                this.ChallengePlayer3Darker.enabled = false;
                this.ChallengePlayer1NumeralTag.sprite2D = null;
                this.ChallengePlayer2NumeralTag.sprite2D = null;
                this.ChallengePlayer3NumeralTag.sprite2D = null;
                this.ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer1Sprite.gameObject.SetActive(true);
                this.ChallengePlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_3Players_Player1Container, false, false);
                this.ChallengePlayer2Sprite.gameObject.SetActive(true);
                this.ChallengePlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_3Players_Player2Container, false, false);
                this.ChallengePlayer3Sprite.gameObject.SetActive(true);
                this.ChallengePlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_3Players_Player3Container, false, false);
                this.ChallengePlayer1NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[0]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]) + "[-]";
                this.ChallengePlayer2NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[1]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[1]) + "[-]";
                this.ChallengePlayer3NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[2]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[2]) + "[-]";
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[0], ChallengePlayer1Sprite, playerButton1_3Players);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[1], ChallengePlayer2Sprite, playerButton2_3Players);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[2], ChallengePlayer3Sprite, playerButton3_3Players);
                break;
            case 4:
                UIButton playerButton1_4Players = this.ChallengePlayer1Sprite.GetComponent<UIButton>();
                UIButton playerButton2_4Players = this.ChallengePlayer2Sprite.GetComponent<UIButton>();
                UIButton playerButton3_4Players = this.ChallengePlayer3Sprite.GetComponent<UIButton>();
                UIButton playerButton4_4Players = this.ChallengePlayer4Sprite.GetComponent<UIButton>();
                playerButton1_4Players.isEnabled = true;
                playerButton2_4Players.isEnabled = true;
                playerButton3_4Players.isEnabled = true;
                playerButton4_4Players.isEnabled = true;
                this.ChallengePlayer1Darker.enabled = false;
                this.ChallengePlayer2Darker.enabled = false;
                this.ChallengePlayer3Darker.enabled = false;
                this.ChallengePlayer4Darker.enabled = false;
                this.ChallengePlayer1NumeralTag.sprite2D = null;
                this.ChallengePlayer2NumeralTag.sprite2D = null;
                this.ChallengePlayer3NumeralTag.sprite2D = null;
                this.ChallengePlayer4NumeralTag.sprite2D = null;
                this.ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer4NumeralTag.GetComponent<TweenScale>().enabled = true;
                this.ChallengePlayer1Sprite.gameObject.SetActive(true);
                this.ChallengePlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_4Players_Player1Container, false, false);
                this.ChallengePlayer2Sprite.gameObject.SetActive(true);
                this.ChallengePlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_4Players_Player2Container, false, false);
                this.ChallengePlayer3Sprite.gameObject.SetActive(true);
                this.ChallengePlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_4Players_Player3Container, false, false);
                this.ChallengePlayer4Sprite.gameObject.SetActive(true);
                this.ChallengePlayer4Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(this.Challenge_4Players_Player4Container, false, false);
                this.ChallengePlayer1NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[0]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[0]) + "[-]";
                this.ChallengePlayer2NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[1]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[1]) + "[-]";
                this.ChallengePlayer3NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[2]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[2]) + "[-]";
                this.ChallengePlayer4NameLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.ActivePlayers[3]) + GameManager.Instance.GetPlayerNameByColor(GameManager.Instance.ActivePlayers[3]) + "[-]";
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[0], ChallengePlayer1Sprite, playerButton1_4Players);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[1], ChallengePlayer2Sprite, playerButton2_4Players);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[2], ChallengePlayer3Sprite, playerButton3_4Players);
                SetPlayerBorderSprite(GameManager.Instance.ActivePlayers[3], ChallengePlayer4Sprite, playerButton4_4Players);
                break;
            // Player counts other than 2 to 4 are only logged. All cards stay hidden, but the
            // focus setup below still runs.
            default:
                GeneralManager.Instance.LogToFileOrConsole("Invalid number of players! " + GameManager.Instance.ActivePlayers.Count, true, false);
                break;
        }
        // In NGUI, assigning UICamera.hoveredObject notifies both the object leaving hover and the
        // one entering it. This sequence moves cards 1 to 3 and the random button through hover on
        // and off, then leaves card 1 hovered.
        UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengeRandomButton.gameObject;
        UICamera.hoveredObject = null;
        UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
        // Makes card 1 the starting point for keyboard and controller navigation on this screen.
        UICamera.defaultNavigationObject = ChallengePlayer1Sprite.gameObject;

        // In online mode, the local online player is notified once the screen has been set up.
        if (GeneralManager.Instance.IsInOnlineMode)
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
    }
    /// <summary>
    /// Clients in an online session that are not the server do nothing. If a LocalOnlinePlayer
    /// exists, the request goes through N_ConfirmGoToChallenge and the local switch is not made
    /// here. Only without one does L_ConfirmGoToChallenge run directly.
    /// </summary>
    public void ConfirmGoToChallenge() {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
            return;

        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmGoToChallenge();
            return;
        }
        this.L_ConfirmGoToChallenge();
    }
    /// <summary>
    /// Carries out the local effect, a switch of the navigation mode to Challenge.
    /// </summary>
    public void L_ConfirmGoToChallenge() {
        SetNavigationMode(ENavigationMode.Challenge);
    }
    /// <summary>
    /// Uses the same gating as ConfirmGoToChallenge. On the local path, OfflineGetPlayerOrderRandom
    /// is called before the mode switch. On the networked path neither call is made here.
    /// </summary>
    public void ConfirmGoToPlayerOrderRandom() {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
            return;

        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmGoToPlayerOrderRandom();
            return;
        }
        this.OfflineGetPlayerOrderRandom();
        this.L_ConfirmGoToPlayerOrderRandom();
    }
    /// <summary>
    /// Switches the navigation mode to PlayerOrderRandom.
    /// </summary>
    public void L_ConfirmGoToPlayerOrderRandom() {
        SetNavigationMode(ENavigationMode.PlayerOrderRandom);
    }
    /// <summary>
    /// Uses the same three-way gate as the other Confirm methods, written as if/else rather than an
    /// early return.
    /// </summary>
    public void ConfirmFinishPlayerOrderRandom() {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
            return;
        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmFinishPlayerOrderRandom();
        } else {
            this.L_ConfirmFinishPlayerOrderRandom();
        }
    }

    /// <summary>
    /// Passes mChallengePlayerOrder to StartNewGlobalTurnCallback. A Confirm method makes the same
    /// call when the last card is chosen.
    /// </summary>
    public void L_ConfirmFinishPlayerOrderRandom() {
        GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
    }
    /// <summary>
    /// Moves the preview to card 1. Every other card whose button is still enabled, meaning it has
    /// not been confirmed, loses its overlay and numeral tag. Confirmed cards are disabled, so they
    /// keep their marks. For example, with three players and card 2 confirmed, this clears only
    /// card 3 and then marks card 1.
    /// </summary>
    public void SetChallengePlayer1() {
        if (this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer2Darker.enabled = false;
            this.ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer3Darker.enabled = false;
            this.ChallengePlayer3NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer4Darker.enabled = false;
            this.ChallengePlayer4NumeralTag.sprite2D = null;
        }
        this.ChallengePlayer1Darker.enabled = true;
        // Sets the numeral sprite on card 1's tag through SetNumeralTagSprite.
        SetNumeralTagSprite(ChallengePlayer1NumeralTag);
    }
    /// <summary>
    /// Does the same as SetChallengePlayer1 for card 2, clearing the previews on cards 1, 3 and 4
    /// if they are still enabled.
    /// </summary>
    public void SetChallengePlayer2() {
        if (this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer1Darker.enabled = false;
            this.ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer3Darker.enabled = false;
            this.ChallengePlayer3NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer4Darker.enabled = false;
            this.ChallengePlayer4NumeralTag.sprite2D = null;
        }
        this.ChallengePlayer2Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer2NumeralTag);
    }
    /// <summary>
    /// Does the same as SetChallengePlayer1 for card 3, clearing the previews on cards 1, 2 and 4
    /// if they are still enabled.
    /// </summary>
    public void SetChallengePlayer3() {
        if (this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer1Darker.enabled = false;
            this.ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer2Darker.enabled = false;
            this.ChallengePlayer2NumeralTag.sprite2D = null;
        }

        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer4Darker.enabled = false;
            this.ChallengePlayer4NumeralTag.sprite2D = null;
        }
        this.ChallengePlayer3Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer3NumeralTag);
    }
    /// <summary>
    /// Does the same as SetChallengePlayer1 for card 4, clearing the previews on cards 1, 2 and 3
    /// if they are still enabled.
    /// </summary>
    public void SetChallengePlayer4() {
        if (this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer1Darker.enabled = false;
            this.ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer2Darker.enabled = false;
            this.ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer3Darker.enabled = false;
            this.ChallengePlayer3NumeralTag.sprite2D = null;
        }
        this.ChallengePlayer4Darker.enabled = true;
        SetNumeralTagSprite(ChallengePlayer4NumeralTag);
    }
    /// <summary>
    /// Clears the preview from every unconfirmed card and marks no card, so only confirmed cards
    /// keep their overlay and numeral.
    /// </summary>
    public void SetChallengePlayerNone() {
        if (this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer1Darker.enabled = false;
            this.ChallengePlayer1NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer2Darker.enabled = false;
            this.ChallengePlayer2NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer3Darker.enabled = false;
            this.ChallengePlayer3NumeralTag.sprite2D = null;
        }
        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            this.ChallengePlayer4Darker.enabled = false;
            this.ChallengePlayer4NumeralTag.sprite2D = null;
        }
    }
    /// <summary>
    /// Confirms card 1, which is ActivePlayers[0]. When a LocalOnlinePlayer exists, the action is
    /// sent as N_ConfirmChallengePlayer(0) and nothing else happens here.
    /// </summary>
    public void ConfirmChallengePlayer1() {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
            return;

        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(0);
            return;
        }
        // The preview is applied first, so the card shows its numeral before it is locked. Then
        // this card's player is added to the end of the order.
        SetChallengePlayer1();
        mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[0]);
        // Stops the tag's pulse and sets the scale to one, so the confirmed numeral keeps a fixed
        // size instead of whatever size the tween reached.
        this.ChallengePlayer1NumeralTag.GetComponent<TweenScale>().enabled = false;
        this.ChallengePlayer1NumeralTag.transform.localScale = Vector3.one;
        // Disabling the button marks the card as taken. The Set methods, the last-card search and
        // the focus step below all read this flag.
        this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled = false;
        // The counter holds the number of confirmed cards. With three players, the first confirm
        // gives 1, which matches neither test, so only the focus moves. The second gives 2 >= 2,
        // which starts the coroutine for the one card left. The third gives 3 >= 3, which disables
        // the random button and starts the turn. With two players, the first confirm already
        // reaches the second test, since 1 >= 1.
        mChallengeNumeralCounter++;
        if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count) {
            ChallengeRandomButton.isEnabled = false;
            GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
        } else if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1) {
            // Picks the first card, in order 1 to 4, that is both shown and enabled. The
            // activeInHierarchy check rules out hidden cards, whose button state
            // ActivateChallengeButtons does not reset.
            if (this.ChallengePlayer1Sprite.gameObject.activeInHierarchy && this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer1());
            } else if (this.ChallengePlayer2Sprite.gameObject.activeInHierarchy && this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer2());
            } else if (this.ChallengePlayer3Sprite.gameObject.activeInHierarchy && this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer3());
            } else if (this.ChallengePlayer4Sprite.gameObject.activeInHierarchy && this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer4());
            }
        }
        // Moves hover, selection and the preview to the first enabled card after this one,
        // checking cards 2, 3 and 4 in that order. It returns after the first match. When every
        // card is disabled, focus is left as it is.
        if (this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer2Sprite.gameObject;
            SetChallengePlayer2();
            return;
        }
        if (this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
            SetChallengePlayer3();
            return;
        }
        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
            SetChallengePlayer4();
            return;
        }
    }
    /// <summary>
    /// Confirms card 2, which is ActivePlayers[1], with index 1 sent on the networked path. The
    /// steps match ConfirmChallengePlayer1.
    /// </summary>
    public void ConfirmChallengePlayer2() {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
            return;

        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(1);
            return;
        }
        // The preview comes before the order entry, then the tween stop and button lock follow, as
        // for card 1.
        SetChallengePlayer2();
        mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[1]);
        this.ChallengePlayer2NumeralTag.GetComponent<TweenScale>().enabled = false;
        this.ChallengePlayer2NumeralTag.transform.localScale = Vector3.one;
        this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled = false;
        // Uses the same counting as ConfirmChallengePlayer1. One confirmed card left out of two
        // players, or two out of three, leads to the last-card search below.
        mChallengeNumeralCounter++;
        if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count) {
            ChallengeRandomButton.isEnabled = false;
            GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
        } else if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1) {
            // The last-card search still lists card 2. It is disabled by now, so the search skips
            // it.
            if (this.ChallengePlayer1Sprite.gameObject.activeInHierarchy && this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer1());
            } else if (this.ChallengePlayer2Sprite.gameObject.activeInHierarchy && this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer2());
            } else if (this.ChallengePlayer3Sprite.gameObject.activeInHierarchy && this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer3());
            } else if (this.ChallengePlayer4Sprite.gameObject.activeInHierarchy && this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer4());
            }
        }
        // Focus goes to the first enabled card among 1, 3 and 4, skipping the card just confirmed.
        if (this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer1Sprite.gameObject;
            SetChallengePlayer1();
            return;
        }
        if (this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer3Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer3Sprite.gameObject;
            SetChallengePlayer3();
            return;
        }
        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
            SetChallengePlayer4();
            return;
        }
    }
    /// <summary>
    /// Confirms card 3, which is ActivePlayers[2], with index 2 sent on the networked path. This
    /// card only exists in layouts for three or four players.
    /// </summary>
    public void ConfirmChallengePlayer3() {
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
            return;

        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmChallengePlayer(2);
            return;
        }
        // The preview comes before the order entry, then the tween stop and button lock follow, as
        // for card 1.
        SetChallengePlayer3();
        mChallengePlayerOrder.Add(GameManager.Instance.ActivePlayers[2]);
        this.ChallengePlayer3NumeralTag.GetComponent<TweenScale>().enabled = false;
        this.ChallengePlayer3NumeralTag.transform.localScale = Vector3.one;
        this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled = false;
        // With four players, confirming this card as the third gives 3 >= 3, so only the
        // auto-confirm branch runs. Confirming it as the fourth gives 4 >= 4, which ends
        // selection.
        mChallengeNumeralCounter++;
        if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count) {
            ChallengeRandomButton.isEnabled = false;
            GameManager.Instance.StartNewGlobalTurnCallback(mChallengePlayerOrder);
        } else if (mChallengeNumeralCounter >= GameManager.Instance.ActivePlayers.Count - 1) {
            // The same first-shown-and-enabled search. Card 3 is already disabled here.
            if (this.ChallengePlayer1Sprite.gameObject.activeInHierarchy && this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer1());
            } else if (this.ChallengePlayer2Sprite.gameObject.activeInHierarchy && this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer2());
            } else if (this.ChallengePlayer3Sprite.gameObject.activeInHierarchy && this.ChallengePlayer3Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer3());
            } else if (this.ChallengePlayer4Sprite.gameObject.activeInHierarchy && this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
                this.StartCoroutine(this.CoAutoConfirmChallengePlayer4());
            }
        }
        // Focus goes to the first enabled card among 1, 2 and 4, skipping the card just confirmed.
        if (this.ChallengePlayer1Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer1Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer1Sprite.gameObject;
            SetChallengePlayer1();
            return;
        }
        if (this.ChallengePlayer2Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer2Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer2Sprite.gameObject;
            SetChallengePlayer2();
            return;
        }
        if (this.ChallengePlayer4Sprite.GetComponent<UIButton>().isEnabled) {
            UICamera.hoveredObject = ChallengePlayer4Sprite.gameObject;
            UICamera.selectedObject = ChallengePlayer4Sprite.gameObject;
            SetChallengePlayer4();
            return;
        }
    }
}
