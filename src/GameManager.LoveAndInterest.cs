/*
 * Holds the game manager's cafeteria and shop placement for each turn, each player's love and
 * interest points toward NPCs, big plotline bookkeeping and turn advancement. Cafeteria data
 * reaches OnlineSetCafeteriaEventsAndNpcsForThisTurn either from the server or, offline, from
 * OfflineCalculateAndSetCafeteriaEventsAndNpcsForThisTurn. In online mode it is also saved, so
 * CoAskServerForCafeteriaData can replay it if the NPC icons never appear. Love and interest live
 * in per-player dictionaries keyed by NPC name, created on first write and clamped at zero, and a
 * locked interest overrides the interest lookups. The cafeteria and shop setters raise
 * mOnlineSetNewTurnStuffFlag so the turn work runs on the next update, and AdvanceTurn starts the
 * coroutine for the next player, weekend, ending or results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using NGameConstants;

public partial class GameManager : MonoBehaviour
{
    #region Cafeteria Vars and Functions

    /// <summary>
    /// Applies one turn of cafeteria data. Table events go to the EventManager, the shopkeeper and
    /// each parsed speaker are seated, and the free location strings are stored per table. The
    /// speaker and seat strings must parse to lists of the same shape, since seat [t][n] is read
    /// for every speaker [t][n]; a null table list is skipped. The offline path also calls this
    /// method, and in that case nothing is saved.
    /// </summary>
    public void OnlineSetCafeteriaEventsAndNpcsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
        string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats, int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat,
        string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5, Boolean aIsNarratorPlotlineUnlocked)
    {//ONLINE: el servidor llama un RPC que llama a esto
        if (GeneralManager.Instance.IsInOnlineMode)
        {//guardo todo para el caso en el que la info nunca llegue o se pierda y haya que hacer unos intentos de recuperacion
            mSavedTable1Event = aTable1Event;
            mSavedTable2Event = aTable2Event;
            mSavedTable3Event = aTable3Event;
            mSavedTable4Event = aTable4Event;
            mSavedTable5Event = aTable5Event;
            mSavedStringList_SpeakersPerTable = aStringList_SpeakersPerTable;
            mSavedStringList_SpeakersPerTableSeats = aStringList_SpeakersPerTableSeats;
            mSavedShopCafeteriaTableThisTurn = aShopCafeteriaTableThisTurn;
            mSavedShopCafeteriaSeat = aShopCafeteriaSeat;
            mSavedFreeLocationTable1 = aFreeLocationTable1;
            mSavedFreeLocationTable2 = aFreeLocationTable2;
            mSavedFreeLocationTable3 = aFreeLocationTable3;
            mSavedFreeLocationTable4 = aFreeLocationTable4;
            mSavedFreeLocationTable5 = aFreeLocationTable5;
            mSavedNarratorPlotlineUnlocked = aIsNarratorPlotlineUnlocked;
        }


        EventManager.Instance.OnlineSetCafeteriaEventsForThisTurn(aTable1Event, aTable2Event, aTable3Event, aTable4Event, aTable5Event);

        mShopCafeteriaTableThisTurn = aShopCafeteriaTableThisTurn;
        // The shop table is kept in a field so GetShopCafeteriaTableForThisTurn can report it, and
        // the shopkeeper is seated before any speaker.
        SetNpcInCafeteriaTable("Shopkeeper", mShopCafeteriaTableThisTurn, aShopCafeteriaSeat);

        // A fresh five-slot array is built on every call, index 0 for table 1 through index 4 for
        // table 5, so locations from the previous turn never carry over.
        mCafeteriaFreeLocationsForThisTurn = new string[5];
        mCafeteriaFreeLocationsForThisTurn[0] = aFreeLocationTable1;
        mCafeteriaFreeLocationsForThisTurn[1] = aFreeLocationTable2;
        mCafeteriaFreeLocationsForThisTurn[2] = aFreeLocationTable3;
        mCafeteriaFreeLocationsForThisTurn[3] = aFreeLocationTable4;
        mCafeteriaFreeLocationsForThisTurn[4] = aFreeLocationTable5;

        List<List<string>> _SpeakersPerTable = ParseOnlineString_SpeakersPerTable(aStringList_SpeakersPerTable);
        List<List<int>> _SpeakersPerTableSeats = ParseOnlineString_SpeakersPerTableSeats(aStringList_SpeakersPerTableSeats);

        // Parsed lists are zero-based while tables are numbered from 1, hence t + 1: the third
        // list (t = 2) seats its speakers at table 3.
        for (int t = 0; t < _SpeakersPerTable.Count; t++)
        {
            if(_SpeakersPerTable[t] != null)
            {
                for (int n = 0; n < _SpeakersPerTable[t].Count; n++)
                {
                    SetNpcInCafeteriaTable(_SpeakersPerTable[t][n], t + 1, _SpeakersPerTableSeats[t][n]);
                }
            }            
        }

        Boolean _IsUsingNarratorBackDoor = false;
        // The backdoor is offered only in the DlcST expansion, only when the caller reports the
        // narrator plotline as unlocked, and only while at least four turns remain. With
        // TurnsCount 20 it can appear on turns 0 to 15 only.
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST && aIsNarratorPlotlineUnlocked && CurrentTurn < TurnsCount - 4)
        {//esto no va a funcionar 100% asi si los mods traen eventos Narrator2 o greater, fdp. si no estan online, no funciona 100%
            Boolean _AlreadyHasNarratorEvent = false;
            if(mPlayersEventsPlayed_Event != null)
            {
                for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
                {
                    // A played event counts when it is not a mod event and its upper-cased name,
                    // from the seventh character on, is exactly NARRATOR1. Mod event indices are
                    // filtered out before EventsToUseRuntime is read.
                    if (!EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) && EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Substring(6) == "NARRATOR1")
                    {
                        _AlreadyHasNarratorEvent = true;
                        break;
                    }
                }
            }
            // The backdoor shows only while no such event has been played. The background then
            // keeps its top and bottom anchors on the UI root, drops its left and right targets,
            // and has its position tween turned off.
            if (!_AlreadyHasNarratorEvent)
            {
                _IsUsingNarratorBackDoor = true;
                BG_CafeteriaBackdoor.SetActive(true);
                BG_Sprite.bottomAnchor.target = UIRoot.list[0].transform;
                BG_Sprite.bottomAnchor.relative = 0f;
                BG_Sprite.bottomAnchor.absolute = -4; ;
                BG_Sprite.topAnchor.target = UIRoot.list[0].transform;
                BG_Sprite.topAnchor.relative = 1f;
                BG_Sprite.topAnchor.absolute = 1;
                BG_Sprite.leftAnchor.target = null;
                BG_Sprite.rightAnchor.target = null;
                BG_Sprite_TweenP.enabled = false;
            }
        }
        // This runs when the backdoor is not wanted this turn but is still active from an earlier
        // one. It hides the backdoor and re-anchors all four background sides to the UI root, with
        // side offsets of -4 and 4.
        if(!_IsUsingNarratorBackDoor && BG_CafeteriaBackdoor.activeInHierarchy)
        {
            BG_CafeteriaBackdoor.SetActive(false);
            BG_Sprite.bottomAnchor.target = UIRoot.list[0].transform;
            BG_Sprite.bottomAnchor.relative = 0f;
            BG_Sprite.bottomAnchor.absolute = -4; ;
            BG_Sprite.topAnchor.target = UIRoot.list[0].transform;
            BG_Sprite.topAnchor.relative = 1f;
            BG_Sprite.topAnchor.absolute = 1;
            BG_Sprite.leftAnchor.target = UIRoot.list[0].transform;
            BG_Sprite.leftAnchor.relative = 0f;
            BG_Sprite.leftAnchor.absolute = -4;
            BG_Sprite.rightAnchor.target = UIRoot.list[0].transform;
            BG_Sprite.rightAnchor.relative = 1f;
            BG_Sprite.rightAnchor.absolute = 4;
            BG_Sprite_TweenP.enabled = false;
        }

        mOnlineSetNewTurnStuffFlag = true;//process the calculations about this turn stuff on next update call
    }

    /// <summary>
    /// Hands back the copies saved by the online setter, in the same order as its parameters, so
    /// the same turn data can be fed to it again. The saved fields are written only in online mode.
    /// </summary>
    public void GetSavedCafeteriaData(out int aTable1Event, out int aTable2Event, out int aTable3Event, out int aTable4Event, out int aTable5Event,
        out string aStringList_SpeakersPerTable, out string aStringList_SpeakersPerTableSeats, out int aShopCafeteriaTableThisTurn, out int aShopCafeteriaTableSeat,
        out string aFreeLocationTable1, out string aFreeLocationTable2, out string aFreeLocationTable3, out string aFreeLocationTable4, out string aFreeLocationTable5, out Boolean aSavedNarratorPlotlineUnlocked)
    {
        aTable1Event = mSavedTable1Event;
        aTable2Event = mSavedTable2Event;
        aTable3Event = mSavedTable3Event;
        aTable4Event = mSavedTable4Event;
        aTable5Event = mSavedTable5Event;
        aStringList_SpeakersPerTable = mSavedStringList_SpeakersPerTable;
        aStringList_SpeakersPerTableSeats = mSavedStringList_SpeakersPerTableSeats;
        aShopCafeteriaTableThisTurn = mSavedShopCafeteriaTableThisTurn;
        aShopCafeteriaTableSeat = mSavedShopCafeteriaSeat;
        aFreeLocationTable1 = mSavedFreeLocationTable1;
        aFreeLocationTable2 = mSavedFreeLocationTable2;
        aFreeLocationTable3 = mSavedFreeLocationTable3;
        aFreeLocationTable4 = mSavedFreeLocationTable4;
        aFreeLocationTable5 = mSavedFreeLocationTable5;
        aSavedNarratorPlotlineUnlocked = mSavedNarratorPlotlineUnlocked;
    }

    /// <summary>
    /// Narrator unlock is worked out locally. The plotline must be unlocked, its penalty must be
    /// zero or below, and it must not be blocked waiting; otherwise the setter is told it is locked
    /// and the backdoor is not offered.
    /// </summary>
    private void OfflineCalculateAndSetCafeteriaEventsAndNpcsForThisTurn()
    {//usar en offline. en online el server es el que va a determinar los de toda la cafeteria para todos los jugadores
        int _T1, _T2, _T3, _T4, _T5;
        string _SPTString, _SPTSeats;
        int _ShopCafeteriaTableIndex;
        int _ShopCafeteriaTableSeat;
        string _FLT1, _FLT2, _FLT3, _FLT4, _FLT5;
        Instance.CalculateCafeteriaEventsAndNpcsForThisTurn(out _T1, out _T2, out _T3, out _T4, out _T5, out _SPTString, out _SPTSeats, out _ShopCafeteriaTableIndex, out _ShopCafeteriaTableSeat, out _FLT1, out _FLT2, out _FLT3, out _FLT4, out _FLT5);
        Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(_T1, _T2, _T3, _T4, _T5, _SPTString, _SPTSeats, _ShopCafeteriaTableIndex, _ShopCafeteriaTableSeat, _FLT1, _FLT2, _FLT3, _FLT4, _FLT5, GeneralManager.Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked && GeneralManager.Instance.Progress_NarratorPlotline_Penalty <= 0 && !GeneralManager.Instance.Progress_NarratorPlotline_BlockedWaiting);
    }

    /// <summary>
    /// mAskingServerForCafeteriaData is true only for the five-second wait. It is cleared afterward
    /// whether or not anything was retried.
    /// </summary>
    private IEnumerator CoAskServerForCafeteriaData()
    {
        mAskingServerForCafeteriaData = true;

        yield return new WaitForSeconds(5f);

        if(GeneralManager.Instance.IsInOnlineMode && mCurrentTurnType == ETurnType.Cafeteria && mNpcsIconsCafeteria.Count <= 0)//los icionos todavia no estan instanciados, por lo cual todavia no hay datos de los npc en la cafeteria que definir
        {//no llego la info del server de la cafeteria, intento con la memoria guardada por las dudas
            // Saved data is replayed when either of the first two saved table events is not -1.
            // Otherwise the local online player, if there is one, asks the server again and passes
            // this client's guid.
            if (mSavedTable1Event != -1 || mSavedTable2Event != -1)
            {
                Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(mSavedTable1Event, mSavedTable2Event, mSavedTable3Event, mSavedTable4Event, mSavedTable5Event,
                    mSavedStringList_SpeakersPerTable, mSavedStringList_SpeakersPerTableSeats, mSavedShopCafeteriaTableThisTurn, mSavedShopCafeteriaSeat,
                    mSavedFreeLocationTable1, mSavedFreeLocationTable2, mSavedFreeLocationTable3, mSavedFreeLocationTable4, mSavedFreeLocationTable5, mSavedNarratorPlotlineUnlocked);
            }
            else if (GeneralManager.Instance.LocalOnlinePlayer != null)
            {
                GeneralManager.Instance.LocalOnlinePlayer.N_AskServerForCafeteriaData(Network.player.guid);
            }
        }

        mAskingServerForCafeteriaData = false;
    }

    /// <summary>
    /// Picks this turn's shop location without recording it; OnlineSetRandomShopLocationForThisTurn
    /// adds the chosen value to mShopLocationsThisRun. None is returned once the unsuccessful
    /// visits are fulfilled, on turn 0 unless mod items are in use, on the last turn and after it,
    /// or when no candidate remains.
    /// </summary>
    public ESchoolLocation CalculateRandomShopLocationForThisTurn()
    {
        if (mUnsuccesfullShopVisitsFulfilled)
        {//ya se cumplieron las visitas fallidas random y todos los post, ahora deja de haber random visits
            return ESchoolLocation.None;
        }

        ESchoolLocation _RandomLocationForShopThisTurn = ESchoolLocation.None;
        if (mCurrentTurn != 0 || ShopManager.Instance.IsUsingModItems())//no hay shop random en el turno 0 (salvo que use mods, quizas tiene algo especial)
        {
            if (mCurrentTurn < (Instance.TurnsCount - 1))
            {
                Boolean _IsBloodyQueenDetected = false;
                // Once a BLOODYQUEEN event has been played, Bathrooms goes into the run list so
                // the shop can't be drawn there. The scan is skipped when Bathrooms is already
                // listed.
                if (!mShopLocationsThisRun.Contains(ESchoolLocation.Bathrooms) && mPlayersEventsPlayed_Event != null)
                {
                    for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
                    {
                        if (!EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) && EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("BLOODYQUEEN"))
                        {
                            _IsBloodyQueenDetected = true;
                            mShopLocationsThisRun.Add(ESchoolLocation.Bathrooms);
                            break;
                        }
                    }
                }

                Boolean _IsFloppyDetected = false;
                // Same check for FLOPPY events, which blocks Library.
                if (!mShopLocationsThisRun.Contains(ESchoolLocation.Library) && mPlayersEventsPlayed_Event != null)
                {
                    for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
                    {
                        if (!EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) && EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("FLOPPY"))
                        {
                            _IsFloppyDetected = true;
                            mShopLocationsThisRun.Add(ESchoolLocation.Library);
                            break;
                        }
                    }
                }

                List<ESchoolLocation> _AvailableShopLocations = new List<ESchoolLocation>();
                // Six matches the candidate values scanned below (enum values 0 to 5). When the
                // list reaches that count it restarts, re-adding Bathrooms or Library only if its
                // flag was set earlier in this call.
                if (mShopLocationsThisRun.Count >= 6)//todos las locaciones ya fueron visitadas este run, hay que volver a empezar
                {
                    mShopLocationsThisRun.Clear();
                    if (_IsBloodyQueenDetected)//excepciones del plot de bloody queen y el de floppy, los mantengo en la lista para que no se repita nunca
                    {
                        mShopLocationsThisRun.Add(ESchoolLocation.Bathrooms);
                    }
                    if (_IsFloppyDetected)
                    {
                        mShopLocationsThisRun.Add(ESchoolLocation.Library);
                    }
                }

                // Candidates are the enum values 0 to 5 not yet in the run list. Example: with 0,
                // 2 and 3 listed, the candidates are 1, 4 and 5, and one is drawn by Random.Range,
                // whose integer upper bound is exclusive.
                for (int t = 0; t < 6; t++)
                {
                    if (!mShopLocationsThisRun.Contains((ESchoolLocation)t))
                    {
                        _AvailableShopLocations.Add((ESchoolLocation)t);
                    }
                }

                if (_AvailableShopLocations.Count > 0)
                {
                    ESchoolLocation _Random = _AvailableShopLocations[UnityEngine.Random.Range(0, _AvailableShopLocations.Count)];
                    _RandomLocationForShopThisTurn = _Random;
                }
            }
        }

        return _RandomLocationForShopThisTurn;
    }

    /// <summary>
    /// Records the location chosen for this turn and also appends it to the run list that
    /// CalculateRandomShopLocationForThisTurn avoids. It then refreshes the map icon and flags the
    /// turn work for the next update.
    /// </summary>
    public void OnlineSetRandomShopLocationForThisTurn(ESchoolLocation aShopLocation)
    {
        mShopLocationThisTurn = aShopLocation;
        mShopLocationsThisRun.Add(mShopLocationThisTurn);
        MapNavigation.Instance.UpdateShopLocationIcon();
        mOnlineSetNewTurnStuffFlag = true;
    }

    public ESchoolLocation GetShopLocationForThisTurn()
    {
        return mShopLocationThisTurn;
    }

    public int GetShopCafeteriaTableForThisTurn()
    {
        return mShopCafeteriaTableThisTurn;
    }
    #endregion

    #region Love Vars and Functions

    public ETurnType GetCurrentTurnType()
    {
        return mCurrentTurnType;
    }

    /// <summary>
    /// This subtracts or adds points to the passed npcs for the current player
    /// </summary>
    /// <param name="aLoveModificators">you pass here the modificators array of the event choice, each entry is the name of an npc whose love points are modified</param>
    /// <param name="aIsSuccess"></param>
    public void ApplyLoveModificatorsForCurrentPlayer(string[] aLoveModificators, Boolean aIsSuccess, EEventType aEventType)
    {
        // Interactive A and B events are refused here with a logged error and no change. Their
        // modifier values in ApplyLoveModificatorsForPlayer apply only when that method is called
        // directly for a player.
        if(aEventType == EEventType.Interactive_A_ChoosePlayer || aEventType == EEventType.Interactive_B_HelpOrHarm)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Love points can not be modified for current player on Interactive events Type A and B", true);
            return;
        }

        ApplyLoveModificatorsForPlayer(CurrentPlayerColor, aLoveModificators, aIsSuccess, aEventType);
    }

    /// <summary>
    /// This subtracts or adds points to the passed npcs for the passed player
    /// </summary>
    /// <param name="aPlayerToApply"></param>
    /// <param name="aLoveModificators">you pass here the modificators array of the event choice, each entry is the name of an npc whose love points are modified</param>
    /// <param name="aIsSuccess"></param>
    public void ApplyLoveModificatorsForPlayer(EPlayerColor aPlayerToApply, string[] aLoveModificators, Boolean aIsSuccess, EEventType aEventType)
    {
        // Null or empty input changes nothing. Otherwise one modifier is chosen from the event
        // type and outcome, then added to every named NPC.
        if (aLoveModificators == null || aLoveModificators.Length <= 0)
        {
            return;
        }

        int _Modifier = 0;
        if (aIsSuccess)
        {
            // Success gains by type: LoveChoice +1; Normal, BigPlotline, Item and Interactive C
            // +2; Cafeteria and Interactive A +3; GoodRelationship and Interactive B +4. Any other
            // type gets 0, which still creates the zero entries below.
            switch (aEventType)
            {
                case EEventType.LoveChoice:
                    _Modifier = 1;
                    break;
                case EEventType.Normal:
                case EEventType.BigPlotline:
                case EEventType.Item:
                case EEventType.Interactive_C_OtherPlayersStats:
                    _Modifier = 2;
                    break;
                case EEventType.Cafeteria:
                case EEventType.Interactive_A_ChoosePlayer:
                    _Modifier = 3;
                    break;
                case EEventType.GoodRelationship:
                case EEventType.Interactive_B_HelpOrHarm:
                    _Modifier = 4;
                    break;
            }
        }
        else
        {
            // Failure costs 1 point, or 4 for Interactive B.
            if (aEventType == EEventType.Interactive_B_HelpOrHarm)
            {
                _Modifier = -4;
            }
            else
            {
                _Modifier = -1;
            }
        }

        for (int k = 0; k < aLoveModificators.Length; k++)
        {
            // Empty names in the choice's array are skipped. Both dictionary levels are created on
            // first use with a starting value of 0.
            if (aLoveModificators[k] == string.Empty)
            {//no hay modificador, ignoro
                continue;
            }

            if (!mPlayersLovePoints.ContainsKey(aPlayerToApply))
            {
                mPlayersLovePoints.Add(aPlayerToApply, new Dictionary<string, int>());
            }
            if (!mPlayersLovePoints[aPlayerToApply].ContainsKey(aLoveModificators[k]))
            {
                mPlayersLovePoints[aPlayerToApply].Add(aLoveModificators[k], 0);
            }

            // Points never go below zero: with 2 points and a failed Interactive B event, 2 - 4 =
            // -2 becomes 0.
            int _FinalLovePoints = mPlayersLovePoints[aPlayerToApply][aLoveModificators[k]] + _Modifier;
            if(_FinalLovePoints < 0)
            {
                _FinalLovePoints = 0;
            }
            mPlayersLovePoints[aPlayerToApply][aLoveModificators[k]] = _FinalLovePoints;
        }
    }

    /// <summary>
    /// This gets the love points of the passed player to the passed npc
    /// </summary>
    /// <param name="aNpc"></param>
    public int GetLovePointsFromPlayerToNpc(EPlayerColor aPlayerColor, string aNpc)
    {
        // A missing player or NPC entry reads as 0, the same value a new entry starts at.
        if (mPlayersLovePoints.ContainsKey(aPlayerColor) && mPlayersLovePoints[aPlayerColor].ContainsKey(aNpc))
        {
            return mPlayersLovePoints[aPlayerColor][aNpc];
        }

        return 0;
    }

    /// <summary>
    /// Returns every lovable NPC tied at the highest love score, with that score in oLovePoints.
    /// The list starts with an empty placeholder in slot 0. A strictly higher score shrinks the
    /// list back to that one slot and overwrites it, and an equal score appends. Example: A=0, B=2,
    /// C=2 gives [placeholder, A], then [B], then [B, C] with 2. When all score 0, every lovable
    /// NPC is returned with 0.
    /// </summary>
    public List<string> GetNpcsWithMostLovePoints(EPlayerColor aPlayerColor, out int oLovePoints)
    {
        List<string> _NpcsWithMostLove = new List<string>();
        _NpcsWithMostLove.Add(string.Empty);
        oLovePoints = 0;

        for (int t = 0; t < NGameConstants.GameConstants.GetLovableNpcs().Length; t++)
        {
            int _Points = GetLovePointsFromPlayerToNpc(aPlayerColor, NGameConstants.GameConstants.GetLovableNpcs()[t]);
            if(_Points > oLovePoints)
            {
                oLovePoints = _Points;
                if(_NpcsWithMostLove.Count > 1)
                {
                    _NpcsWithMostLove.Clear();
                    _NpcsWithMostLove.Add(string.Empty);
                }
                _NpcsWithMostLove[0] = NGameConstants.GameConstants.GetLovableNpcs()[t];
            }
            else if(_Points == oLovePoints)
            {
                _NpcsWithMostLove.Add(NGameConstants.GameConstants.GetLovableNpcs()[t]);
            }
        }
        // The placeholder survives only when no NPC beat the starting score of 0.
        if (_NpcsWithMostLove.Contains(string.Empty))
        {
            _NpcsWithMostLove.Remove(string.Empty);
        }

        return _NpcsWithMostLove;
    }

    #endregion

    #region Interest vars and functions

    /// <summary>
    /// This gets the interest points of the passed player to the passed npc
    /// </summary>
    /// <param name="aNpc"></param>
    public int GetInterestPointsFromPlayerToNpc(EPlayerColor aPlayerColor, string aNpc)
    {
        if (mPlayersInterestPoints.ContainsKey(aPlayerColor) && mPlayersInterestPoints[aPlayerColor].ContainsKey(aNpc))
        {
            return mPlayersInterestPoints[aPlayerColor][aNpc];
        }

        return 0;
    }

    /// <summary>
    /// This sets the interest points of the passed player to the passed npc
    /// </summary>
    /// <param name="aNpc"></param>
    public void SetInterestPointsFromPlayerToNpc(EPlayerColor aPlayerColor, string aNpc, int aHowMuch, Boolean aIsRelative)
    {
        // Empty names are ignored. With aIsRelative the amount is added to the current value;
        // otherwise it replaces that value. Either way the result is clamped at 0, so adding -5 to
        // 3 gives 0.
        if (aNpc == string.Empty)
        {
            return;
        }

        if (!mPlayersInterestPoints.ContainsKey(aPlayerColor))
        {
            mPlayersInterestPoints.Add(aPlayerColor, new Dictionary<string, int>());
        }
        if (!mPlayersInterestPoints[aPlayerColor].ContainsKey(aNpc))
        {
            mPlayersInterestPoints[aPlayerColor].Add(aNpc, 0);
        }

        int _Final;
        if (aIsRelative)
        {
            _Final = mPlayersInterestPoints[aPlayerColor][aNpc] + aHowMuch;
        }
        else
        {
            _Final = aHowMuch;
        }

        if (_Final < 0)
        {
            _Final = 0;
        }

        mPlayersInterestPoints[aPlayerColor][aNpc] = _Final;
    }

    /// <summary>
    /// A locked interest wins outright and is reported with 9999 points, unless the caller excludes
    /// it. Otherwise the player's entries are scanned, skipping excluded names, and one of the NPCs
    /// tied at the top score is drawn with GetPrearrangedRandom. A player with no interest entries
    /// gets an empty string and 0.
    /// </summary>
    public string GetAnyHighestInterestNpcFromPlayer(EPlayerColor aPlayerColor, out int oInterestPoints, List<string> aExcludeNpcs = null)
    {
        oInterestPoints = 0;

        if (mPlayersLockedInterest.ContainsKey(aPlayerColor))
        {
            string _LockedNpc = mPlayersLockedInterest[aPlayerColor];
            if (aExcludeNpcs == null || !aExcludeNpcs.Contains(_LockedNpc))
            {//si excluye el que es locked, ignoro
                oInterestPoints = 9999;
                return _LockedNpc;
            }
        }

        if (mPlayersInterestPoints.ContainsKey(aPlayerColor))
        {
            Dictionary<string, int>.Enumerator _DictEnumerator = mPlayersInterestPoints[aPlayerColor].GetEnumerator();
            List<string> _NpcsWithMostInterest = new List<string>();
            _NpcsWithMostInterest.Add(string.Empty);
            // Starting at -1 lets an NPC with 0 points still become the top. If every entry is
            // excluded, only the empty placeholder remains and oInterestPoints stays -1.
            oInterestPoints = -1;

            while (_DictEnumerator.MoveNext())
            {
                if (aExcludeNpcs != null)
                {
                    if (aExcludeNpcs.Contains(_DictEnumerator.Current.Key))
                    {
                        continue;
                    }
                }

                // Same placeholder scheme as GetNpcsWithMostLovePoints: a strictly higher value
                // resets the list to the single slot and overwrites it, and an equal value
                // appends.
                if (_DictEnumerator.Current.Value > oInterestPoints)
                {
                    oInterestPoints = _DictEnumerator.Current.Value;
                    if (_NpcsWithMostInterest.Count > 1)
                    {
                        _NpcsWithMostInterest.Clear();
                        _NpcsWithMostInterest.Add(string.Empty);
                    }
                    _NpcsWithMostInterest[0] = _DictEnumerator.Current.Key;
                }
                else if (_DictEnumerator.Current.Value == oInterestPoints)
                {
                    oInterestPoints = _DictEnumerator.Current.Value;
                    _NpcsWithMostInterest.Add(_DictEnumerator.Current.Key);
                }
            }
            return _NpcsWithMostInterest[GeneralManager.Instance.GetPrearrangedRandom(0, _NpcsWithMostInterest.Count)];
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the top two interest NPCs for the player. The caller's exclusion list is copied and
    /// never modified, and the second lookup excludes the first pick plus the caller's names. A
    /// locked NPC therefore comes first with 9999, and the second slot comes from the normal scan.
    /// </summary>
    public string[] GetAny2HighestInterestNpcsFromPlayer(EPlayerColor aPlayerColor, out int[] oInterestPoints, List<string> aExcludeNpcs = null)
    {
        string[] _Dest = new string[2];
        oInterestPoints = new int[2];

        List<string> _ExcludeNpcs = new List<string>();
        if(aExcludeNpcs != null)
        {
            for (int t = 0; t < aExcludeNpcs.Count; t++)
            {
                _ExcludeNpcs.Add(aExcludeNpcs[t]);
            }
        }

        _Dest[0] = GetAnyHighestInterestNpcFromPlayer(aPlayerColor, out oInterestPoints[0], _ExcludeNpcs);
        // No first pick means no second one, so both slots are empty and oInterestPoints[1] stays
        // 0.
        if(_Dest[0] == string.Empty)
        {
            _Dest[1] = string.Empty;
            return _Dest;
        }
        _ExcludeNpcs.Clear();
        _ExcludeNpcs.Add(_Dest[0]);
        if (aExcludeNpcs != null)
        {
            for (int t = 0; t < aExcludeNpcs.Count; t++)
            {
                _ExcludeNpcs.Add(aExcludeNpcs[t]);
            }
        }
        _Dest[1] = GetAnyHighestInterestNpcFromPlayer(aPlayerColor, out oInterestPoints[1], _ExcludeNpcs);

        return _Dest;
    }

    /// <summary>
    /// With a locked interest, only the locked NPC counts as highest, whatever the points. An NPC
    /// with no entry for the player is never highest.
    /// </summary>
    public Boolean HasHighestInterestPointsFromPlayerToNpc(EPlayerColor aPlayerColor, string aNpc, Boolean aExcludeTies = false)
    {
        if (mPlayersLockedInterest.ContainsKey(aPlayerColor))
        {
            return mPlayersLockedInterest[aPlayerColor] == aNpc;
        }

        if (mPlayersInterestPoints.ContainsKey(aPlayerColor) && mPlayersInterestPoints[aPlayerColor].ContainsKey(aNpc))
        {
            // Ties count here: with A=3 and B=3, both are highest. With aExcludeTies the NPC must
            // strictly beat every other entry, so in that example neither is.
            if (!aExcludeTies)
            {
                int _HighestPoints = 0;
                GetAnyHighestInterestNpcFromPlayer(aPlayerColor, out _HighestPoints);
                return GetInterestPointsFromPlayerToNpc(aPlayerColor, aNpc) >= _HighestPoints;
            }
            else
            {
                int _PlayerPoints = GetInterestPointsFromPlayerToNpc(aPlayerColor, aNpc);
                Dictionary<string, int>.Enumerator _DictEnumerator = mPlayersInterestPoints[aPlayerColor].GetEnumerator();
                while (_DictEnumerator.MoveNext())
                {
                    if (_DictEnumerator.Current.Key == aNpc)
                    {
                        continue;
                    }

                    if (_DictEnumerator.Current.Value >= _PlayerPoints)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A lock is kept in the points as well as in the lock map: the new NPC gets 9999 added, and a
    /// previous lock has 9999 taken back off, clamped at 0. Example: a previous NPC at 3 goes from
    /// 10002 back to 3. Relocking the same NPC subtracts and then adds, leaving its value
    /// unchanged. An empty name is replaced by a lovable NPC drawn from the prearranged random
    /// source.
    /// </summary>
    public void LockMaxInterestFromPlayerToNpc(EPlayerColor aPlayerColor, string aNpc)//lockea el max interest current player to same npc 
    {
        if (aNpc == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Invalid npc, setting a random locked interest", true);
            aNpc = NGameConstants.GameConstants.GetLovableNpcs()[GeneralManager.Instance.GetPrearrangedRandom(0, NGameConstants.GameConstants.GetLovableNpcs().Length)];
        }

        if (!mPlayersLockedInterest.ContainsKey(aPlayerColor))
        {
            mPlayersLockedInterest.Add(aPlayerColor, aNpc);
        }
        else
        {
            SetInterestPointsFromPlayerToNpc(aPlayerColor, mPlayersLockedInterest[aPlayerColor], -9999, true);
            mPlayersLockedInterest[aPlayerColor] = aNpc;
        }

        SetInterestPointsFromPlayerToNpc(aPlayerColor, aNpc, 9999, true);

        if (GeneralManager.Instance.Debug_EnabledLog)
        {
            GeneralManager.Instance.LogToFileOrConsole("INTEREST LOCK: " + aPlayerColor + " -> " + aNpc);
        }
    }

    public string GetPlayerLockedInterest(EPlayerColor aPlayerColor)
    {
        if (mPlayersLockedInterest.ContainsKey(aPlayerColor))
        {
            return mPlayersLockedInterest[aPlayerColor];
        }

        return string.Empty;//ninguno locked
    }

    /// <summary>
    /// Gives one entry per active player, in ActivePlayers order. Each active player must already
    /// have a lock, because the map is indexed directly.
    /// </summary>
    public List<string> GetAllLockedInterests()
    {
        List<string> _NpcsLocked = new List<string>();
        for (int t = 0; t < ActivePlayers.Count; t++)
        {
            _NpcsLocked.Add(mPlayersLockedInterest[ActivePlayers[t]]);
        }

        return _NpcsLocked;
    }

    /// <summary>
    /// Totals every active player's interest per lovable NPC, orders the NPCs from highest to
    /// lowest total by repeatedly taking the maximum, and returns the lowest two, lowest first.
    /// Example: totals A=5, B=0, C=2 order as A, C, B, giving [B, C].
    /// </summary>
    public string[] Get2MostUnpopularNpcs(string aExcludeNpc = "")
    {
        List<string> _LovableNpcs = new List<string>(NGameConstants.GameConstants.GetLovableNpcs());

        List<int> _InterestsPerNpc = new List<int>();
        for (int i = 0; i < _LovableNpcs.Count; i++)
        {
            _InterestsPerNpc.Add(0);
        }        
        for (int t = 0; t < ActivePlayers.Count; t++)
        {
            for (int n = 0; n < _LovableNpcs.Count; n++)//interests
            {
                _InterestsPerNpc[n] += GetInterestPointsFromPlayerToNpc(ActivePlayers[t], _LovableNpcs[n]);
            }
        }      
        List<string> _FinalList = new List<string>();
        while(_LovableNpcs.Count > 0)
        {
            int _BiggestNumber = 0;
            int _BiggestIndex = 0;
            for (int n = 0; n < _LovableNpcs.Count; n++)
            {
                // Using >= makes the later index win ties, so among equal totals the later NPC is
                // extracted first and the earlier one ends up lower in the list.
                if(_InterestsPerNpc[n] >= _BiggestNumber)
                {
                    _BiggestNumber = _InterestsPerNpc[n];
                    _BiggestIndex = n;
                }
            }
            _FinalList.Add(_LovableNpcs[_BiggestIndex]);

            _LovableNpcs.RemoveAt(_BiggestIndex);
            _InterestsPerNpc.RemoveAt(_BiggestIndex);
        }

        // Fewer than two lovable NPCs logs an error and returns null.
        if(_FinalList.Count < 2)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR calculating npcs interest points", true);
            return null;
        }

        string[] _Dest = new string[2];
        _Dest[0] = _FinalList[_FinalList.Count - 1];
        _Dest[1] = _FinalList[_FinalList.Count - 2];

        return _Dest;
    }

    #endregion

    #region big plotline vars and functions

    /// <summary>
    /// Each player can hold one active big plotline, keyed by color to its starting event index. A
    /// second registration is refused and only logs both event names.
    /// </summary>
    public void RegisterNewBigPlotlineActiveForCurrentPlayer(int aBigPlotlineStartEventIndex)
    {
        if (!mActiveBigPlotlines.ContainsKey(CurrentPlayerColor))
        {
            mActiveBigPlotlines.Add(CurrentPlayerColor, aBigPlotlineStartEventIndex);
        }
        else
        {
            int _OldBPEventIndex = TryGetActiveBigPlotlineStartingEventIndexForPlayer(CurrentPlayerColor);
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to start bigplotline for player with an already active one! New: " + EventManager.Instance.EventsToUseRuntime[aBigPlotlineStartEventIndex].EventName + ", old: " + ((_OldBPEventIndex != -1) ? EventManager.Instance.EventsToUseRuntime[_OldBPEventIndex].EventName : "DEFAULT"), true);
        }
    }

    /// <summary>
    /// Ending a plotline moves the player from the active map to the ended list. That list can name
    /// a player more than once, and CurrentPlayerEndedBigPlotlinesCount counts those repeats.
    /// </summary>
    public void EndBigPlotlineForPlayer(EPlayerColor aPlayer)
    {
        if (mActiveBigPlotlines.ContainsKey(aPlayer))
        {
            mActiveBigPlotlines.Remove(aPlayer);
            mPlayersWithEndedBigPlotlines.Add(aPlayer);
            if (GeneralManager.Instance.Debug_EnabledLog)
            {
                GeneralManager.Instance.LogToFileOrConsole("BIG PLOTLINE ENDED for " + aPlayer);
            }
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to end bigplotline for player which does not have one active! " + aPlayer, true);
        }
    }

    public Boolean HasCurrentPlayerAnActiveBigPlotline()
    {
        return mActiveBigPlotlines.ContainsKey(CurrentPlayerColor);
    }
    public Boolean HasPlayerAnActiveBigPlotline(EPlayerColor aPlayer)
    {
        return mActiveBigPlotlines.ContainsKey(aPlayer);
    }
    /// <summary>
    /// Returns -1 when the player has no active big plotline.
    /// </summary>
    public int TryGetActiveBigPlotlineStartingEventIndexForPlayer(EPlayerColor aPlayer)
    {
        int _Dest;
        if (mActiveBigPlotlines.TryGetValue(aPlayer, out _Dest))
        {
            return _Dest;
        }
        return -1;
    }

    public Boolean HasCurrentPlayerAnEndedBigPlotline()
    {
        return mPlayersWithEndedBigPlotlines.Contains(CurrentPlayerColor);
    }
    /// <summary>
    /// Counts how often the current player appears in the ended list; a null list gives 0.
    /// </summary>
    public int CurrentPlayerEndedBigPlotlinesCount()
    {
        int _Dest = 0;
        if(mPlayersWithEndedBigPlotlines != null)
        {
            for (int i = 0; i < mPlayersWithEndedBigPlotlines.Count; i++)
            {
                if(mPlayersWithEndedBigPlotlines[i] == CurrentPlayerColor)
                {
                    _Dest++;
                }
            }
        }

        return _Dest;
    }

    public int GetActiveBigPlotlinesCount()
    {
        return mActiveBigPlotlines.Count;
    }

    #endregion

    #region Set the next turn and current player

    /// <summary>
    /// Advances to the next player or, after the last active player or when forced, to the global
    /// turn work. Example with TurnsCount 10: a non-forced end of a weekend turn starts the
    /// interactive weekend, turn 9 starts the ending NPC choice, turns below 9 start a new global
    /// turn, and a turn of 10 or more ends the game.
    /// </summary>
    public void AdvanceTurn(Boolean aForceAdvanceGlobalTurn = false)
    {
        if (aForceAdvanceGlobalTurn || mCurrentPlayerIndex + 1 == ActivePlayers.Count)//all players played, go to next turn (force global turn just in case)
        {
            if (!aForceAdvanceGlobalTurn && (mCurrentTurn == Instance.FirstWeekendTurnIndex || mCurrentTurn == Instance.SecondWeekendTurnIndex))
            {
                EventManager.Instance.ResetEvent(true);
                StartCoroutine(CoStartInteractiveWeekend());
            }
            else
            {
                if (mCurrentTurn == Instance.TurnsCount - 1)
                {
                    EventManager.Instance.ResetEvent(true);

                    StartCoroutine(CoStartEndingChooseNpc());
                }
                else if (mCurrentTurn + 1 < Instance.TurnsCount)
                {
                    EventManager.Instance.ResetEvent(true);
                    StartCoroutine(CoNewGlobalTurn(0f));
                }
                else//game over last global turn
                {
                    if (GeneralManager.Instance.Debug_EnabledLog)
                    {
                        GeneralManager.Instance.LogToFileOrConsole("\n==== GAME END! ====");
                    }

                    // At game end, online mode is marked as finishing, penalties are reduced and
                    // the results page opens. The run counters, including the DlcST one when that
                    // expansion is active, are registered before progress is saved.
                    if (GeneralManager.Instance.IsInOnlineMode)
                    {
                        GeneralManager.Instance.SetOnlineFinishingGame(true);
                    }

                    EventManager.Instance.ResetEvent(true);
                    EventManager.Instance.PerformPenaltyReductions();

                    MapNavigation.Instance.StartResultsPage();
                    GeneralManager.Instance.SetGameEndingVars();
                    GeneralManager.Instance.RegisterProgress_RunsFinished();
                    if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
                    {
                        GeneralManager.Instance.RegisterProgress_RunsFinished_DlcST();
                    }
                    SaveDataManager.SaveProgress();
                }
            }
        }
        else 
        if (mCurrentPlayerIndex != -1)//-1 means setting up currplayercolor (last player ended its turn so it's global turn)
        {
            // Between players the event reset passes false, unlike the true passed on every global
            // transition above. The next player is the following index in ActivePlayers.
            EventManager.Instance.ResetEvent(false);
            StartCoroutine(CoNewPlayerTurn((mCurrentPlayerIndex + 1) % ActivePlayers.Count, 0f));
        }
    }

    #endregion

}
