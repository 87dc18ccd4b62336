/*
 * Runs the map's location phase for the current player. Hovering a location sign or cafeteria
 * table moves the player icon and plays a hover sound. Confirming stores the player's location,
 * recolors the signs, disables the location buttons and starts a coroutine that begins the
 * matching event. In online mode each coroutine sends the choice through the local online player
 * and yields until OnlineSetPlayerCurrentLocation or OnlineSetPlayerCurrentCafeteriaLocation
 * raises the shared mOnlineSetPlayerLocationFlag, then clears it. Both coroutines choose between
 * an ordinary event and the shop, where the shop may give way to the shopkeeper event or a special
 * cafeteria event.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class MapNavigation : MonoBehaviour {

    /// <summary>
    /// Returns at once if the library is taken, so the map, icon and sound stay unchanged. A time
    /// of day of 0 picks MapLibrary and any other value picks the evening map. The hover sprite is
    /// tinted for the current player; a color outside the four cases keeps the earlier hover
    /// sprite.
    /// </summary>
    public void SetLocationLibrary() {
        if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library) == false) {
            return;
        }

        mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0) ? MapLibrary : MapEveningLibrary;

        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mLibrarySign.hoverSprite2D = LibraryBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mLibrarySign.hoverSprite2D = LibraryGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mLibrarySign.hoverSprite2D = LibraryRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mLibrarySign.hoverSprite2D = LibraryYellow;
                    break;
                }
        }

        // Forcing the Hover state makes the tinted hover sprite assigned above appear on the sign.
        mLibrarySign.SetState(UIButtonColor.State.Hover, true);

        this.SetDesiredPlayerIconPosition(mLibraryPosition.position);
        // Setting NGUI's hoveredObject makes the UI treat the library sign as the hovered control.
        UICamera.hoveredObject = mLibrarySign.gameObject;

        // The hover sound plays only when the hovered location differs from the last one recorded,
        // so repeated calls for the library play it once.
        if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Library) {
            AudioController.Play("Game_HoverLocation");
        }

        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Library;
        mLastLocationHoveredForSfxFrame = Time.frameCount;
    }

    /// <summary>
    /// Called from the ConfirmLocation methods after the location is already stored locally.
    /// Offline it runs to the end within the StartCoroutine call, because it never yields. Online
    /// it yields each frame until the acknowledgement flag is raised, and waits for as long as that
    /// takes.
    /// </summary>
    private IEnumerator CoWaitToStartEvent(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aLocationChosen) {
        if (GeneralManager.Instance.IsInOnlineMode) {
            // Sends this machine's network guid with the color and location; the flag below is
            // raised when OnlineSetPlayerCurrentLocation runs.
            GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayerLocation(Network.player.guid, aPlayerColor, aLocationChosen);

            while (mOnlineSetPlayerLocationFlag == false) {
                yield return null;
            }

            // Clears the flag so the next confirmation, location or cafeteria, waits for its own
            // acknowledgement. Both coroutines share this one field.
            mOnlineSetPlayerLocationFlag = false;

            // Key-navigation wrapping is fixed and the buttons disabled again once the
            // acknowledgement arrives, after the same calls in the confirm method.
            this.FixLocationsKeyNavigationWrapping();
            this.DisableAllLocationButtons();
        }

        // start the normal event
        if (GameManager.Instance.GetShopLocationForThisTurn() != aLocationChosen) {
            // Any location other than this turn's shop location starts its standard event,
            // followed by that location's ambient loop. A location with no case below gets the
            // event but no ambient sound.
            EventManager.Instance.StartStandardEvent(aLocationChosen);

            // handle location sfx
            switch (aLocationChosen) {
                case NGameConstants.ESchoolLocation.Auditorium: {
                        AudioController.Play("Ambient_Auditorium");
                        break;
                    }
                case NGameConstants.ESchoolLocation.Bathrooms: {
                        AudioController.Play("Ambient_Bathrooms");
                        break;
                    }
                case NGameConstants.ESchoolLocation.Class: {
                        AudioController.Play("Ambient_Class");
                        break;
                    }
                case NGameConstants.ESchoolLocation.Gym: {
                        AudioController.Play("Ambient_Gym");
                        break;
                    }
                case NGameConstants.ESchoolLocation.Library: {
                        AudioController.Play("Ambient_Library");
                        break;
                    }
                case NGameConstants.ESchoolLocation.Outdoors: {
                        AudioController.Play("Ambient_Outdoors");
                        break;
                    }
            }
        }
        // start the shopping event
        else {
            // Stays true unless the shopkeeper logic below starts an event of its own.
            Boolean lStartShopEvent = true;

            // --- unsuccesfull shop visits management ---
            if (((GeneralManager.Instance.IsInOnlineMode) && (GeneralManager.Instance.IsOnlineShopkeeperUnlocked()))
                || ((GeneralManager.Instance.IsInOnlineMode == false) && (GeneralManager.Instance.Progress_UnlockablesUnlocked != null) && (GeneralManager.Instance.Progress_UnlockablesUnlocked.Contains("UNLOCK_SECRETENDING_SHOPKEEPER")))) {
                // This branch is reached only online with the shopkeeper unlocked, or offline when
                // the progress list exists and holds the unlock id; a null list skips it. With 3
                // or more unsuccessful visits by this player, visit tracking stops and the
                // shopkeeper event starts. With 2, control moves on to the else-if.
                if (GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(aPlayerColor) >= 3) // trigger the shopkeeper event 
                {
                    lStartShopEvent = false;
                    GameManager.Instance.StopManagingUnsuccesfullShopVisits();
                    EventManager.Instance.StartShopkeeperEvent();
                }
                else if (GameManager.Instance.IsUnsuccesfullShopVisitsFulfilled() && (EventManager.Instance.Shopkeeper_SpecialCafeteria >= EventManager.Instance.LastStandardEvent + 1)) {
                    lStartShopEvent = false;
                    EventManager.Instance.StartEvent(EventManager.Instance.Shopkeeper_SpecialCafeteria);
                }
            }

            // --- normal shop visit ---
            if (lStartShopEvent) {
                // Any running event is ended before the navigation mode changes to Shop.
                EventManager.Instance.SafeCheckAndEndAnyActiveEvent();
                this.SetNavigationMode(ENavigationMode.Shop);
            }
        }
    }

    /// <summary>
    /// Network callback that stores the location before raising the flag. This means the
    /// GameManager already holds it when the waiting coroutine resumes on a later frame.
    /// </summary>
    public void OnlineSetPlayerCurrentLocation(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aLocationChosen) {
        GameManager.Instance.SetPlayerCurrentLocation(aPlayerColor, aLocationChosen);
        mOnlineSetPlayerLocationFlag = true;
    }

    /// <summary>
    /// Each ConfirmLocation method follows the same order: reset the current button, tint the
    /// chosen sign's disabled sprite in the player's color, and give every still-enabled other sign
    /// its "None" disabled sprite. It then stores the location, fixes navigation, disables all
    /// buttons, starts the event coroutine and resets hover tracking. After
    /// DisableAllLocationButtons, the disabled sprites are the ones shown.
    /// </summary>
    public void ConfirmLocationBathrooms() {
        this.ResetCurrentLocationButton();
        // hardcoded
        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mBathroomsSign.disabledSprite2D = BathroomsBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mBathroomsSign.disabledSprite2D = BathroomsGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mBathroomsSign.disabledSprite2D = BathroomsRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mBathroomsSign.disabledSprite2D = BathroomsYellow;
                    break;
                }
        }

        // Only enabled signs are reset, so signs already disabled keep the disabled sprite they
        // had.
        if (mClassSign.isEnabled) mClassSign.disabledSprite2D = ClassNone;
        if (mGymSign.isEnabled) mGymSign.disabledSprite2D = GymNone;
        if (mAuditoriumSign.isEnabled) mAuditoriumSign.disabledSprite2D = AuditoriumNone;
        if (mOutdoorsSign.isEnabled) mOutdoorsSign.disabledSprite2D = OutdoorsNone;
        if (mLibrarySign.isEnabled) mLibrarySign.disabledSprite2D = LibraryNone;

        // The location is stored locally before the coroutine also sends it online.
        GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Bathrooms);
        this.FixLocationsKeyNavigationWrapping();
        this.DisableAllLocationButtons();

        // Offline the event starts inside this call, before the confirm sound plays.
        this.StartCoroutine(this.CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Bathrooms));
        AudioController.Play("Game_ConfirmLocation");

        // Clearing hover tracking makes the next hover on any location play its sound again.
        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
        mLastLocationHoveredForSfxFrame = -1;
        mSfxFrameCheckNone = -1;
    }

    /// <summary>
    /// Same sequence as the bathrooms confirmation, with Class as the chosen sign and location.
    /// </summary>
    public void ConfirmLocationClass() {
        this.ResetCurrentLocationButton();
        // hardcoded
        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mClassSign.disabledSprite2D = ClassBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mClassSign.disabledSprite2D = ClassGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mClassSign.disabledSprite2D = ClassRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mClassSign.disabledSprite2D = ClassYellow;
                    break;
                }
        }

        if (mBathroomsSign.isEnabled) mBathroomsSign.disabledSprite2D = BathroomsNone;
        if (mGymSign.isEnabled) mGymSign.disabledSprite2D = GymNone;
        if (mAuditoriumSign.isEnabled) mAuditoriumSign.disabledSprite2D = AuditoriumNone;
        if (mOutdoorsSign.isEnabled) mOutdoorsSign.disabledSprite2D = OutdoorsNone;
        if (mLibrarySign.isEnabled) mLibrarySign.disabledSprite2D = LibraryNone;

        GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Class);
        this.FixLocationsKeyNavigationWrapping();
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Class));
        AudioController.Play("Game_ConfirmLocation");

        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
        mLastLocationHoveredForSfxFrame = -1;
        mSfxFrameCheckNone = -1;
    }

    /// <summary>
    /// Same sequence as the bathrooms confirmation, with Gym as the chosen sign and location.
    /// </summary>
    public void ConfirmLocationGym() {
        this.ResetCurrentLocationButton();
        // hardcoded
        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mGymSign.disabledSprite2D = GymBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mGymSign.disabledSprite2D = GymGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mGymSign.disabledSprite2D = GymRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mGymSign.disabledSprite2D = GymYellow;
                    break;
                }
        }

        if (mBathroomsSign.isEnabled) mBathroomsSign.disabledSprite2D = BathroomsNone;
        if (mClassSign.isEnabled) mClassSign.disabledSprite2D = ClassNone;
        if (mAuditoriumSign.isEnabled) mAuditoriumSign.disabledSprite2D = AuditoriumNone;
        if (mOutdoorsSign.isEnabled) mOutdoorsSign.disabledSprite2D = OutdoorsNone;
        if (mLibrarySign.isEnabled) mLibrarySign.disabledSprite2D = LibraryNone;

        GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Gym);
        this.FixLocationsKeyNavigationWrapping();
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Gym));
        AudioController.Play("Game_ConfirmLocation");

        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
        mLastLocationHoveredForSfxFrame = -1;
        mSfxFrameCheckNone = -1;
    }

    /// <summary>
    /// Same sequence as the other confirmations, except that the other signs' disabled sprites are
    /// not reset to their "None" variants here. Those signs keep whatever disabled sprite they last
    /// had.
    /// </summary>
    public void ConfirmLocationAuditorium() {
        this.ResetCurrentLocationButton();
        // hardcoded
        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mAuditoriumSign.disabledSprite2D = AuditoriumBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mAuditoriumSign.disabledSprite2D = AuditoriumGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mAuditoriumSign.disabledSprite2D = AuditoriumRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mAuditoriumSign.disabledSprite2D = AuditoriumYellow;
                    break;
                }
        }

        // Stored before the navigation fix and the disabling, as in the other confirmations.
        GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Auditorium);
        this.FixLocationsKeyNavigationWrapping();
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Auditorium));
        AudioController.Play("Game_ConfirmLocation");

        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
        mLastLocationHoveredForSfxFrame = -1;
        mSfxFrameCheckNone = -1;
    }

    /// <summary>
    /// Same sequence as the bathrooms confirmation, with Outdoors as the chosen sign and location.
    /// </summary>
    public void ConfirmLocationOutdoors() {
        this.ResetCurrentLocationButton();
        // hardcoded
        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mOutdoorsSign.disabledSprite2D = OutdoorsBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mOutdoorsSign.disabledSprite2D = OutdoorsGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mOutdoorsSign.disabledSprite2D = OutdoorsRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mOutdoorsSign.disabledSprite2D = OutdoorsYellow;
                    break;
                }
        }

        if (mBathroomsSign.isEnabled) mBathroomsSign.disabledSprite2D = BathroomsNone;
        if (mClassSign.isEnabled) mClassSign.disabledSprite2D = ClassNone;
        if (mGymSign.isEnabled) mGymSign.disabledSprite2D = GymNone;
        if (mAuditoriumSign.isEnabled) mAuditoriumSign.disabledSprite2D = AuditoriumNone;
        if (mLibrarySign.isEnabled) mLibrarySign.disabledSprite2D = LibraryNone;

        GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Outdoors);
        this.FixLocationsKeyNavigationWrapping();
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Outdoors));
        AudioController.Play("Game_ConfirmLocation");

        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
        mLastLocationHoveredForSfxFrame = -1;
        mSfxFrameCheckNone = -1;
    }

    /// <summary>
    /// Same sequence as the bathrooms confirmation, with Library as the chosen sign and location.
    /// </summary>
    public void ConfirmLocationLibrary() {
        this.ResetCurrentLocationButton();
        // hardcoded
        switch (GameManager.Instance.CurrentPlayerColor) {
            case NGameConstants.EPlayerColor.Blue: {
                    mLibrarySign.disabledSprite2D = LibraryBlue;
                    break;
                }
            case NGameConstants.EPlayerColor.Green: {
                    mLibrarySign.disabledSprite2D = LibraryGreen;
                    break;
                }
            case NGameConstants.EPlayerColor.Red: {
                    mLibrarySign.disabledSprite2D = LibraryRed;
                    break;
                }
            case NGameConstants.EPlayerColor.Yellow: {
                    mLibrarySign.disabledSprite2D = LibraryYellow;
                    break;
                }
        }

        if (mBathroomsSign.isEnabled) mBathroomsSign.disabledSprite2D = BathroomsNone;
        if (mClassSign.isEnabled) mClassSign.disabledSprite2D = ClassNone;
        if (mGymSign.isEnabled) mGymSign.disabledSprite2D = GymNone;
        if (mAuditoriumSign.isEnabled) mAuditoriumSign.disabledSprite2D = AuditoriumNone;
        if (mOutdoorsSign.isEnabled) mOutdoorsSign.disabledSprite2D = OutdoorsNone;

        GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Library);
        this.FixLocationsKeyNavigationWrapping();
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Library));
        AudioController.Play("Game_ConfirmLocation");

        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
        mLastLocationHoveredForSfxFrame = -1;
        mSfxFrameCheckNone = -1;
    }

    /// <summary>
    /// Moves the icon to the free seat GameManager reports for table 1 this turn. An empty result,
    /// or a seat no longer free, leaves everything unchanged and plays no sound.
    /// </summary>
    public void SetCafeteriaLocationTable1() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(1);
        if ((lLoc == String.Empty) || (GameManager.Instance.IsCafeteriaLocationFree(lLoc) == false)) {
            return;
        }

        // Only the location's last character is parsed, so it must be a digit from 1 to the length
        // of mTable1Positions. A location ending in "3" selects mTable1Positions[2]; a non-digit
        // makes Int32.Parse throw.
        SetDesiredPlayerIconPosition(mTable1Positions[Int32.Parse(lLoc.Substring(lLoc.Length - 1)) - 1].position);

        AudioController.Play("Game_HoverCafeteriaTable");
    }

    /// <summary>
    /// Same lookup and checks as table 1, indexing mTable2Positions.
    /// </summary>
    public void SetCafeteriaLocationTable2() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(2);
        if ((lLoc == String.Empty) || (GameManager.Instance.IsCafeteriaLocationFree(lLoc) == false)) {
            return;
        }

        SetDesiredPlayerIconPosition(mTable2Positions[Int32.Parse(lLoc.Substring(lLoc.Length - 1)) - 1].position);

        AudioController.Play("Game_HoverCafeteriaTable");
    }

    /// <summary>
    /// Same lookup and checks as table 1, indexing mTable3Positions.
    /// </summary>
    public void SetCafeteriaLocationTable3() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(3);
        if ((lLoc == String.Empty) || (GameManager.Instance.IsCafeteriaLocationFree(lLoc) == false)) {
            return;
        }

        SetDesiredPlayerIconPosition(mTable3Positions[Int32.Parse(lLoc.Substring(lLoc.Length - 1)) - 1].position);

        AudioController.Play("Game_HoverCafeteriaTable");
    }

    /// <summary>
    /// Same lookup and checks as table 1, indexing mTable4Positions.
    /// </summary>
    public void SetCafeteriaLocationTable4() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(4);
        if ((lLoc == String.Empty) || (GameManager.Instance.IsCafeteriaLocationFree(lLoc) == false)) {
            return;
        }

        SetDesiredPlayerIconPosition(mTable4Positions[Int32.Parse(lLoc.Substring(lLoc.Length - 1)) - 1].position);

        AudioController.Play("Game_HoverCafeteriaTable");
    }

    /// <summary>
    /// Same lookup and checks as table 1, indexing mTable5Positions.
    /// </summary>
    public void SetCafeteriaLocationTable5() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(5);
        if ((lLoc == String.Empty) || (GameManager.Instance.IsCafeteriaLocationFree(lLoc) == false)) {
            return;
        }

        SetDesiredPlayerIconPosition(mTable5Positions[Int32.Parse(lLoc.Substring(lLoc.Length - 1)) - 1].position);

        AudioController.Play("Game_HoverCafeteriaTable");
    }

    /// <summary>
    /// The narrator table has one fixed position and is not checked for being free.
    /// </summary>
    public void SetCafeteriaLocationTableNarrator() {
        SetDesiredPlayerIconPosition(mTableNarratorPlayerPosition.position);
        AudioController.Play("Game_HoverCafeteriaTable");
    }

    /// <summary>
    /// The cafeteria counterpart of CoWaitToStartEvent. Here aCafeteriaTableIndex is compared with
    /// this turn's shop table, and the location string is used to find which characters sit at the
    /// chosen table.
    /// </summary>
    private IEnumerator CoWaitToStartCafeteriaEvent(NGameConstants.EPlayerColor aPlayerColor, String aCafeteriaLocationChosen, Int32 aCafeteriaTableIndex) {
        if (GeneralManager.Instance.IsInOnlineMode) {
            // Sends the cafeteria location string; OnlineSetPlayerCurrentCafeteriaLocation raises
            // the shared flag.
            GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayerCafeteriaLocation(Network.player.guid, aPlayerColor, aCafeteriaLocationChosen);

            while (mOnlineSetPlayerLocationFlag == false) {
                yield return null;
            }

            mOnlineSetPlayerLocationFlag = false;
            // Unlike the location coroutine, only the buttons are disabled again; key-navigation
            // wrapping is not fixed here.
            this.DisableAllLocationButtons();
        }

        // The narrator table is checked first, so it starts the narrator plotline whatever the
        // shop table is. Its table index is never compared.
        if (aCafeteriaLocationChosen == "TableNarrator") {
            AudioController.Play("Ambient_Cafeteria");
            EventManager.Instance.StartEvent(EventManager.Instance.NarratorPlotline_BigPlotlineStart);
        }
        else if (GameManager.Instance.GetShopCafeteriaTableForThisTurn() != aCafeteriaTableIndex) {
            // Any table other than this turn's shop table gets the cafeteria ambient sound and
            // then one event chosen by the checks below, in order.
            AudioController.Play("Ambient_Cafeteria");

            //start the normal event
            if (GameManager.Instance.WasEventPlayedByPlayer(aPlayerColor, EventManager.Instance.DamienFight_BigPlotlineStart) && GameManager.Instance.IsNpcInCafeteriaTable("DAMIEN", aCafeteriaLocationChosen)) {
                // The Damien special event needs both that this player has played the Damien
                // plotline start and that Damien sits at the chosen table.
                EventManager.Instance.StartEvent(EventManager.Instance.DamienFight_SpecialCafeteria);
            }
            else if (GameManager.Instance.WasEventPlayedByAnyPlayer(EventManager.Instance.FourthWall_BigPlotlineStart)) {
                // Once any player has played the fourth-wall plotline start, a special event may
                // replace the suitable event; this flag records whether one did.
                Boolean lSpecialCafeteriaStarted = false;

                if (EventManager.Instance.HasBannedTag("FOURTHWALL_BAN")) {
                    // With Polly or Scott at the table, the Polly/Scott special needs the POLLY
                    // tag banned. If that tag is not banned, no special starts and the Liam branch
                    // is not tried even when Liam is also there.
                    if (GameManager.Instance.IsNpcInCafeteriaTable("POLLY", aCafeteriaLocationChosen) || GameManager.Instance.IsNpcInCafeteriaTable("SCOTT", aCafeteriaLocationChosen)) {
                        if (EventManager.Instance.HasBannedTag("POLLY")) {
                            lSpecialCafeteriaStarted = true;
                            EventManager.Instance.StartEvent(EventManager.Instance.FourthWall_PollyScott_SpecialCafeteria);
                        }
                    }
                    else if (GameManager.Instance.IsNpcInCafeteriaTable("LIAM", aCafeteriaLocationChosen) && EventManager.Instance.HasBannedTag("LIAM")) {
                        // Reached only when neither Polly nor Scott sits at the table, Liam does,
                        // and the LIAM tag is banned.
                        lSpecialCafeteriaStarted = true;
                        EventManager.Instance.StartEvent(EventManager.Instance.FourthWall_Liam_SpecialCafeteria);
                    }
                }

                // Falls back to the suitable event when none of the fourth-wall specials applied,
                // including when the fourth-wall ban tag is absent.
                if (lSpecialCafeteriaStarted == false) {
                    EventManager.Instance.StartSuitableEvent();
                }
            }
            else {
                EventManager.Instance.StartSuitableEvent();
            }
        }
        else {
            // The shop table follows the same shopkeeper rules as the location coroutine; the
            // 3-visit threshold and the strict comparison with LastStandardEvent are unchanged.
            Boolean lStartShopEvent = true;

            // --- unsuccesfull shop visits management ---
            if (((GeneralManager.Instance.IsInOnlineMode) && (GeneralManager.Instance.IsOnlineShopkeeperUnlocked())) || ((GeneralManager.Instance.IsInOnlineMode == false) && (GeneralManager.Instance.Progress_UnlockablesUnlocked != null) && (GeneralManager.Instance.Progress_UnlockablesUnlocked.Contains("UNLOCK_SECRETENDING_SHOPKEEPER")))) {
                if (GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(aPlayerColor) >= 3) // trigger the shopkeeper event 
                {
                    lStartShopEvent = false;
                    GameManager.Instance.StopManagingUnsuccesfullShopVisits();
                    EventManager.Instance.StartShopkeeperEvent();
                }
                else if (GameManager.Instance.IsUnsuccesfullShopVisitsFulfilled() && (EventManager.Instance.Shopkeeper_SpecialCafeteria >= EventManager.Instance.LastStandardEvent + 1)) {
                    lStartShopEvent = false;
                    // Only this special event plays the cafeteria ambient here; the shopkeeper
                    // event and the plain shop start without it.
                    AudioController.Play("Ambient_Cafeteria");
                    EventManager.Instance.StartEvent(EventManager.Instance.Shopkeeper_SpecialCafeteria);
                }
            }

            // --- normal shop visit ---
            if (lStartShopEvent) {
                // Any running event is ended before switching to Shop navigation mode.
                EventManager.Instance.SafeCheckAndEndAnyActiveEvent();
                this.SetNavigationMode(ENavigationMode.Shop);
            }
        }
    }

    /// <summary>
    /// Stores the cafeteria location before raising the flag that releases the waiting cafeteria
    /// coroutine.
    /// </summary>
    public void OnlineSetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor aPlayerColor, String aCafeteriaLocationChosen) {
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(aPlayerColor, aCafeteriaLocationChosen);
        mOnlineSetPlayerLocationFlag = true;
    }

    /// <summary>
    /// Fetches table 1's free seat again and stores it directly. Unlike SetCafeteriaLocationTable1,
    /// it makes no empty or free check first. The literal 1 is the table index the coroutine
    /// compares with the shop table.
    /// </summary>
    public void ConfirmCafeteriaLocationTable1() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(1);
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lLoc);
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lLoc, 1));
        AudioController.Play("Game_ConfirmCafeteriaTable");
    }

    /// <summary>
    /// Same as table 1, for table 2 and with index 2.
    /// </summary>
    public void ConfirmCafeteriaLocationTable2() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(2);
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lLoc);
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lLoc, 2));
        AudioController.Play("Game_ConfirmCafeteriaTable");
    }

    /// <summary>
    /// Same as table 1, for table 3 and with index 3.
    /// </summary>
    public void ConfirmCafeteriaLocationTable3() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(3);
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lLoc);
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lLoc, 3));
        AudioController.Play("Game_ConfirmCafeteriaTable");
    }

    /// <summary>
    /// Same as table 1, for table 4 and with index 4.
    /// </summary>
    public void ConfirmCafeteriaLocationTable4() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(4);
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lLoc);
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lLoc, 4));
        AudioController.Play("Game_ConfirmCafeteriaTable");
    }

    /// <summary>
    /// Same as table 1, for table 5 and with index 5.
    /// </summary>
    public void ConfirmCafeteriaLocationTable5() {
        String lLoc = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(5);
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lLoc);
        this.DisableAllLocationButtons();

        this.StartCoroutine(this.CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lLoc, 5));
        AudioController.Play("Game_ConfirmCafeteriaTable");
    }

    public void ConfirmCafeteriaLocationTableNarrator() {
        // The literal "TableNarrator" must match the string the coroutine tests for the narrator
        // branch.
        GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, "TableNarrator");
        this.DisableAllLocationButtons();

        // The index 1 passed here has no effect, because the narrator check comes before any
        // comparison with the shop table.
        this.StartCoroutine(this.CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, "TableNarrator", 1));
        AudioController.Play("Game_ConfirmCafeteriaTable");
    }
}
