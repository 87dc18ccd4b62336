/*
 * Relays game actions between networked players through Unity's UNET high-level API. Each
 * [Command] runs on the server's copy of the calling client's player object, and most just pass
 * their arguments unchanged to a matching [ClientRpc], which then runs on every connected client,
 * the host included. Most client handlers do nothing on the host (AmIServer) and otherwise hand
 * their arguments to the Global_OnlineManager singleton, which holds the game logic, client ids,
 * DLC list and connection status. A few commands do work on the server instead of, or as well as,
 * broadcasting: the generic function call, the RPC acknowledgement, the fatal-error shutdown and
 * the DLC check.
 */
using UnityEngine.Networking;
using System.Collections.Generic;
using UnityEngine;

public partial class OnlinePlayer : NetworkBehaviour
{
    /// <summary>
    /// Runs on the server's copy of the sender's player object, so the NetworkIdentity taken from
    /// gameObject belongs to the sender. The data is handled on the server and nothing is broadcast
    /// from here.
    /// </summary>
    [Command]
    public void CmdCallFunc(string aData)
    {
        Global_OnlineManager.Instance.HandleClientCalledCmdFunc(gameObject.GetComponent<NetworkIdentity> (), aData);
    }

    /// <summary>
    /// Sends the raw data string to every client, host included, through RpcCallFuncOnClient. While
    /// OnlineInfo is null on the server, the call is logged but dropped.
    /// </summary>
    [Command]
    public void CmdCallFuncOnallClients(string aData)
    {
        NGUIDebug.Log("[OnlinePlayer - CmdCallFuncOnallClients] aData : " + aData);
        if (Global_OnlineManager.Instance.OnlineInfo != null)
            RpcCallFuncOnClient(aData);
    }

    

    /// <summary>
    /// Like CmdCallFuncOnallClients, but the sender's client id travels with the data so receivers
    /// can use the queued handler. The log sets that string id beside playerControllerId, which is
    /// the local controller index of this player object, a different value.
    /// </summary>
    [Command]
    public void CmdCallFuncOnAllClientsQueue(string aClientId, string aData)
    {
        NGUIDebug.Log("[OnlinePlayer - CmdCallFuncOnAllClientsQueue] aClientId : " + aClientId + " , ThisClientId = " + GetComponent<NetworkIdentity>().playerControllerId);
        if (Global_OnlineManager.Instance.OnlineInfo != null)
            RpcCallFuncOnClientQueue(aClientId, aData);
    }


    /// <summary>
    /// Tells all clients to enter online map mode, but only once the server's OnlineInfo exists.
    /// </summary>
    [Command]
    public void CmdStartOnlineMode(string aClientId, bool aIsServer)
    {
        if (Global_OnlineManager.Instance.OnlineInfo != null)
            RpcStartOnlineMode();
    }


    /// <summary>
    /// Marks the server's own connection as a fatal inconsistency before telling the clients, so
    /// the server stops as well. The id broadcast is the server's MyClientId, and the clients only
    /// log it.
    /// </summary>
    [Command]
    public void CmdOnlineError_EndOnlineMode()
    {
        Global_OnlineManager.Instance.CurrentConnectionStatus = OnlineManager.ConnectionStatusEnum.FATALERROR_INCONSISTENCY;
        NGUIDebug.Log("[OnlinePlayer - CmdOnlineError_EndOnlineMode] Command Called and MyClientId = " + Global_OnlineManager.Instance.MyClientId + "");
        if (Global_OnlineManager.Instance.OnlineInfo != null)
            RpcOnlineError_EndOnlineMode(Global_OnlineManager.Instance.MyClientId);
    }

    /// <summary>
    /// Acknowledgement path: the server passes the callback straight to ActualRPC_Callback without
    /// broadcasting, so only the server's manager learns which client reported which callstack.
    /// </summary>
    [Command]
    public void CmdActualRpcCallback(string aClientId, string aCallstack)
    {
        Debug.Log("[OnlinePlayer - CmdActualRpcCallback] Successfully received callback : " + aCallstack + " from : " + aClientId);
        Global_OnlineManager.Instance.ActualRPC_Callback(aClientId, aCallstack);

    }

    //*****************************RPC Focus to player functions*******************************
    [Command]
    public void CmdOnline_NotifyPlayerFocusChangeAction()
    {
        // Plain relay. The server adds no checks, and the Rpc ignores the call on the host.
        RpcOnline_NotifyPlayerFocusChangeAction();
    }


    /// <summary>
    /// The focus colour travels as a plain int and is not range-checked here, so any value reaches
    /// the clients.
    /// </summary>
    [Command]
    public void CmdOnline_ChangeFocusToPlayerColor(int aEnumPlayerColorToFocus)
    {
        RpcOnline_ChangeFocusToPlayerColor(aEnumPlayerColorToFocus);
    }


    [Command]
    public void CmdOnline_ChangeFocusToServer()
    {
        RpcOnline_ChangeFocusToServer();
    }
    

    [Command]
    public void CmdOnline_RestoreControlToPlayerOnFocus()
    {
        RpcOnline_RestoreControlToPlayerOnFocus();
    }

    /// <summary>
    /// The loaded-scene callback and the two input-lock relays below reach every client, host
    /// included, because their Rpc handlers have no AmIServer check.
    /// </summary>
    [Command]
    public void CmdRpcLoadedSceneCallback(string aLoadedScene)
    {
        RpcRpcLoadedSceneCallback(aLoadedScene);
    }
    
    /// <summary>
    /// The id says which client reached the start point and is passed on unchanged.
    /// </summary>
    [Command]
    public void CmdInputLockWaitAction_ReachStartPoint(string aClientId)
    {
        RpcInputLockWaitAction_ReachStartPoint(aClientId);
        
    }

    [Command]
    public void CmdOnline_InputLockWaitAction_Unlock()
    {
        RpcOnline_InputLockWaitAction_Unlock();
    }

    //***********************RequestFix Desync*************
   
    [Command(channel = 3)]
    public void CmdTryFixOnlineInconsistency()
    {
        // This and every command below is sent on channel index 3 of the network configuration,
        // the same channel as every ClientRpc here, so each relayed call and its broadcast follow
        // that channel's delivery rules.
        RpcTryFixOnlineInconsistency();
    }
    
	/// <summary>
	/// The navigation mode travels as the MapNavigation enum. Only two of its values lead to any
	/// action in RpcSetNavigationAndEvent, and the event string and position are passed along with
	/// it.
	/// </summary>
	[Command(channel = 3)]
    public void CmdSetNavigationAndEvent(string aClientId, MapNavigation.ENavigationMode aNavigationMode, string aEventString, int aEventPosition)
    {
        RpcSetNavigationAndEvent(aClientId, aNavigationMode, aEventString, aEventPosition);
    }


    /// <summary>
    /// Names the client whose consistency is to be checked. Every non-host client receives the id
    /// and the manager acts on it.
    /// </summary>
    [Command(channel = 3)]
    public void CmdCheckFixOnlineInconsistency(string aClientIdToFindOutConsistency)
    {
        RpcCheckFixOnlineInconsistency(aClientIdToFindOutConsistency); 
    }


    /// <summary>
    /// These turn-setup requests carry only a client id and no game data, so the state they set has
    /// to come from the manager on the receiving side.
    /// </summary>
    [Command(channel = 3)]
    public void CmdSetRandomShopLocationForThisTurn(string aClientId)
    {
        RpcSetRandomShopLocationForThisTurn(aClientId); 
    }


    [Command(channel = 3)]
    public void CmdSetCafeteriaEventsAndNpcsForThisTurn(string aClientId)
    {
        RpcSetCafeteriaEventsAndNpcsForThisTurn(aClientId);
    }

    [Command(channel = 3)]
    public void CmdAskServerForCafeteriaData(string aClientId)
    {
        RpcAskServerForCafeteriaData(aClientId);
    }

    /// <summary>
    /// Colour and location are raw ints and are not bounds-checked on the server.
    /// </summary>
    [Command(channel = 3)]
    public void CmdSetPlayerLocation(string aClientId, int aEnumPlayerColor, int aLocationInt)
    {
        RpcSetPlayerLocation(aClientId, aEnumPlayerColor, aLocationInt);
    }
    /// <summary>
    /// The cafeteria position is given by the table's name string, not by an index.
    /// </summary>
    [Command(channel = 3)]
    public void CmdSetPlayerCafeteriaLocation(string aClientId, int aEnumPlayerColor, string aTableNameString)
    {
        RpcSetPlayerCafeteriaLocation(aClientId, aEnumPlayerColor, aTableNameString);
    }

    /// <summary>
    /// The standard, suitable, item and challenge choices each send the sender's id to all non-host
    /// clients. Only the standard event also carries a colour.
    /// </summary>
    [Command(channel = 3)]
    public void CmdChooseStandardEvent(string aClientSenderId, int aEnumPlayerColor)
    {
        RpcChooseStandardEvent(aClientSenderId, aEnumPlayerColor);
    }

    [Command(channel = 3)]
    public void CmdChooseSuitableEvent(string aClientSenderId)
    {
        RpcChooseSuitableEvent(aClientSenderId);
    }

    [Command(channel = 3)]
    public void CmdChooseItemsAvailable(string aClientSenderId)
    {
        RpcChooseItemsAvailable(aClientSenderId);
    }

    [Command(channel = 3)]
    public void CmdChooseChallenge(string aClientSenderId)
    {
        RpcChooseChallenge(aClientSenderId);
    }

    /// <summary>
    /// The five order slots travel as separate ints, first to fifth. The Rpc applies them one slot
    /// at a time in that same order.
    /// </summary>
    [Command(channel = 3)]
    public void CmdOnlineChangePlayerOrder(string aClientId, int aFirstOrder, int aSecondOrder, int aThirdOrder, int aFourthOrder, int aFifthOrder)
    {
        RpcOnlineChangePlayerOrder(aClientId, aFirstOrder, aSecondOrder, aThirdOrder, aFourthOrder, aFifthOrder); 
    }

    /// <summary>
    /// In the random player-order flow, the go-to confirm, the finish confirm and the choose step
    /// each carry only the confirming client's id.
    /// </summary>
    [Command(channel = 3)]
    public void CmdConfirmGoToPlayerOrderRandom(string aClientConfirmerId)
    {
        RpcConfirmGoToPlayerOrderRandom(aClientConfirmerId);
    }

    [Command(channel = 3)]
    public void CmdConfirmFinishPlayerOrderRandom(string aClientConfirmerId)
    {
        RpcConfirmFinishPlayerOrderRandom(aClientConfirmerId);
    }

    [Command(channel = 3)]
    public void CmdChoosePlayerOrderRandom(string aClientConfirmerId)
    {
        RpcChoosePlayerOrderRandom(aClientConfirmerId);
        
    }


	/// <summary>
	/// Unlike the random flow, finishing the challenge order sends all five slots, so receivers
	/// start the challenge with that order.
	/// </summary>
	[Command(channel = 3)]
    public void CmdConfirmFinishPlayerOrderChallenge(string aClientConfirmerId, int aFirstOrder, int aSecondOrder, int aThirdOrder, int aFourthOrder, int aFifthOrder)
    {
        RpcConfirmFinishPlayerOrderChallenge(aClientConfirmerId, aFirstOrder, aSecondOrder, aThirdOrder, aFourthOrder, aFifthOrder); 
    }
	
    [Command(channel = 3)]
    public void CmdChooseInteractiveWeekend(string aClientId)
    {
        RpcChooseInteractiveWeekend(aClientId);
    }

    [Command(channel = 3)]
    public void CmdServerCalculateEndingsForPlayers()
    {
        RpcServerCalculateEndingsForPlayers();
    }

    /// <summary>
    /// The player colour crosses the network as the NGameConstants enum itself, not as an int.
    /// </summary>
    [Command(channel = 3)]
    public void CmdChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayerColor)
    {
        RpcChooseEndingForPlayer(aClientId, aPlayerColor);
    }

	[Command(channel = 3)]
    public void CmdChooseFailureFinalEndingEvent(string aClientId)
    {
        RpcChooseFailureFinalEndingEvent(aClientId);
    }

    /// <summary>
    /// The student name string is forwarded to clients as it is.
    /// </summary>
    [Command(channel = 3)]
    public void CmdChooseSuccessFinalEndingEvent(string aClientId, string aStudentName)
    {
        RpcChooseSuccessFinalEndingEvent(aClientId, aStudentName);
    }
    [Command(channel = 3)]
    public void CmdChooseResultAwards(string aClientId)
    {
        RpcChooseResultAwards(aClientId);
    }

    /// <summary>
    /// Both present flags go to non-host clients together with the sender's id.
    /// </summary>
    [Command(channel = 3)]
    public void CmdSetPresentShopItemToGet(string aClientId, bool aIsPresentAutoReset, bool aIsPresentOpened)
    {
        RpcSetPresentShopItemToGet(aClientId, aIsPresentAutoReset, aIsPresentOpened);
    }

    /// <summary>
    /// Runs on the server. The key comes from MyClientId of the Global_OnlineManager in the process
    /// running the command, passed through NGUIDebug.GetEnabledChildGameObjectName. The list is
    /// capped and keeps no duplicates. With 2 keys, a new key makes 3. Once it holds 3, no further
    /// key is added, and a key already present is never added again.
    /// </summary>
    [Command(channel = 3)]
    public void CmdDLCCheck(bool aIsDLCActive)
    {
        // If got DLC and not confirmed 3 times
        if (aIsDLCActive
            && Global_OnlineManager.Instance.ConfirmedExistenceOfDLCPlayers.Count < 3
            && !Global_OnlineManager.Instance.ConfirmedExistenceOfDLCPlayers.Contains(NGUIDebug.GetEnabledChildGameObjectName(Global_OnlineManager.Instance.MyClientId)))
        {
            Global_OnlineManager.Instance.ConfirmedExistenceOfDLCPlayers.Add(NGUIDebug.GetEnabledChildGameObjectName(Global_OnlineManager.Instance.MyClientId));
            
        }   

        // Sent whether or not a key was added, and even when aIsDLCActive is false, so every
        // client re-checks its DLC state after each check.
        RpcUpdateDLCExistency();
        
    }

    //*******************************************************************************************
    //***************************_RPC DEFINATIONS _****************************************

    [ClientRpc(channel=3)]
    public void RpcCallFuncOnClient(string aData)
    {
        // Runs on every client, host included. The manager picks the function to invoke from the
        // data string.
        Global_OnlineManager.Instance.CheckCallFunctionToInvoke(aData);
    }





    /// <summary>
    /// Queued variant: the sender's id arrives with the data, so the manager knows who sent it.
    /// </summary>
    [ClientRpc(channel=3)]
    public void RpcCallFuncOnClientQueue(string aClientId, string aData)
    {
        Global_OnlineManager.Instance.CheckCallFunctionToInvoke_Queue(aClientId, aData); 
    }

    [ClientRpc(channel = 3)]
    public void RpcStartOnlineMode()
    {
        // The status is set on every client, host included, before the log replay below.
        Global_OnlineManager.Instance.CurrentConnectionStatus = OnlineManager.ConnectionStatusEnum.CONNECTION_ESTABLISHED_MAP;
		if (!Global_OnlineManager.Instance.AmIServer)
        {
            // Non-host clients clear the on-screen debug output, then reload the saved log and
            // print each line again with a prefix, so earlier entries show again after the clear.
            NGUIDebug.Clear();
            List<string> lMyLog = NGUIDebug.LoadLog();
            foreach (string lString in lMyLog)
            {
                NGUIDebug.Log("[OnlinePlayer Sent Logs] " + lString);
            }
        }
    }

    /// <summary>
    /// Every client logs the call, but only non-host clients shut down. The host already set its
    /// status in CmdOnlineError_EndOnlineMode.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcOnlineError_EndOnlineMode(string aClientId)
    {
        NGUIDebug.Log("[OnlinePlayer - RpcOnlineError_EndOnlineMode] Called with clientId : " + aClientId);
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            NGUIDebug.Log("[OnlinePlayer - RpcOnlineError_EndOnlineMode] Called in a client side where clientId is : " + Global_OnlineManager.Instance.MyClientId);
            
            Global_OnlineManager.Instance.CurrentConnectionStatus = OnlineManager.ConnectionStatusEnum.FATALERROR_INCONSISTENCY;
            // Saving happens before the summary window opens and before MyClientId is replaced, so
            // both steps run while the client id is still the real one.
            Global_OnlineManager.Instance.SaveCurrentDebugLog();
            
            OnlineManager.OpenDebugLogSummaryWindow();
            
            Global_OnlineManager.Instance.MyClientId = "?"; // To mark client as dc'ed so nothing will happen from now
        }

    }

    /// <summary>
    /// Broadcast handler whose work happens only on the host; other clients ignore it. It ends in
    /// the same ActualRPC_Callback that CmdActualRpcCallback calls directly.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcActualRpcCallback(string aClientId, string aCallstack)
    {
		
		//Only Server Reports To Client After receiving CmdActualRpcCallback...
        if (Global_OnlineManager.Instance.AmIServer)
        {
            NGUIDebug.Log("[OnlinePlayer - RpcActualRpcCallback] Received Something from : " + aClientId + " , aCallstack : " + aCallstack + ".");
            Global_OnlineManager.Instance.ActualRPC_Callback(aClientId, aCallstack);
        }
    }

    /// <summary>
    /// Notify and restore both start the same restore-control coroutine on non-host clients. It is
    /// started on CoroutineMono, so it runs on that MonoBehaviour rather than on this player
    /// object.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcOnline_NotifyPlayerFocusChangeAction()
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.CoroutineMono.StartCoroutine(Global_OnlineManager.Instance.ActualRPCCOROUTINE_RestoreControlToLocalPlayerMarkedFocused());
        }

    }



    /// <summary>
    /// Non-host clients only. The int colour goes to the manager unchanged.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcOnline_ChangeFocusToPlayerColor(int aEnumPlayerColorToFocus)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.InvokeActualOnlineRPC_OnlineChangeFocusToPlayerColor(aEnumPlayerColorToFocus);
            
        }

    }

    [ClientRpc(channel = 3)]
    public void RpcOnline_ChangeFocusToServer()
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.InvokeActualOnlineRPC_OnlineChangeFocusToServer();
        }
    }



    [ClientRpc(channel = 3)]
    public void RpcOnline_RestoreControlToPlayerOnFocus()
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.CoroutineMono.StartCoroutine(Global_OnlineManager.Instance.ActualRPCCOROUTINE_RestoreControlToLocalPlayerMarkedFocused());
        }
    }

    /// <summary>
    /// Runs on every client, host included, and passes the scene name to the manager.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcRpcLoadedSceneCallback(string aLoadedScene)
    {
        Global_OnlineManager.Instance.ActualRPC_LoadedSceneCallback(aLoadedScene);
        
    }

    [ClientRpc(channel = 3)]
    public void RpcInputLockWaitAction_ReachStartPoint(string aClientId)
    {
        Global_OnlineManager.Instance.ActualRPC_InputLockWaitAction_ReachStartPoint(aClientId);
    }

    /// <summary>
    /// Also reaches the host, so every side runs the unlock from the same broadcast.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcOnline_InputLockWaitAction_Unlock()
    {
        Global_OnlineManager.Instance.ActualOnlineRPC_InputLockWaitAction_Unlock();
    }

    //**************Desync Stuff
   
    [ClientRpc(channel = 3)]
    public void RpcTryFixOnlineInconsistency()
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            // MyClientId is set to an empty string before the fix routine runs, so the routine
            // starts with no client id set.
            Global_OnlineManager.Instance.MyClientId = "";
            Global_OnlineManager.Instance.ActualRPCCOROUTINE__TryFixOnlineInconsistency();
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcSetNavigationAndEvent(string aClientId, MapNavigation.ENavigationMode aNavigationMode, string aEventString, int aEventPosition)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            // Only NavModLeft and OnlyMoveBack are handled. Any other navigation mode is received
            // and has no effect.
            if (aNavigationMode == MapNavigation.ENavigationMode.NavModLeft)
            {

                Global_OnlineManager.Instance.ActualRPC_SetPlayerNavModLeftForRemote(aClientId, aEventString, aEventPosition);
            }
            else if (aNavigationMode == MapNavigation.ENavigationMode.OnlyMoveBack)
            {
                Global_OnlineManager.Instance.ActualRPC_SetPlayerNavModOnlyMoveBackForRemote(aClientId, aEventString, aEventPosition);
            }
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcCheckFixOnlineInconsistency(string aClientIdToFindOutConsistency)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_CheckFixOnlineInconsisitency(aClientIdToFindOutConsistency);
        }
    }


    [ClientRpc(channel = 3)]
    public void RpcSetRandomShopLocationForThisTurn(string aClientId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_SetRandomShopLocationForThisTurn(aClientId);
        }

    }

    [ClientRpc(channel = 3)]
    public void RpcSetCafeteriaEventsAndNpcsForThisTurn(string aClientId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_SetCafeteriaEventsAndNpcsForThisTurn(aClientId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcAskServerForCafeteriaData(string aClientId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_AskServerForCafeteriaData(aClientId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcSetPlayerLocation(string aClientId, int aEnumPlayerColor, int aLocationInt)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_SetPlayerLocation(aClientId, aEnumPlayerColor, aLocationInt);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcSetPlayerCafeteriaLocation(string aClientId, int aEnumPlayerColor, string aTableNameString)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_SetPlayerCafeteriaLocation(aClientId, aEnumPlayerColor, aTableNameString);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseStandardEvent(string aClientSenderId, int aEnumPlayerColor)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseStandardEvent(aClientSenderId, aEnumPlayerColor);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseSuitableEvent(string aClientSenderId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseSuitableEvent(aClientSenderId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseItemsAvailable(string aClientSenderId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseItemsAvailable(aClientSenderId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseChallenge(string aClientSenderId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseChallenge(aClientSenderId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcOnlineChangePlayerOrder(string aClientId, int aFirstOrder, int aSecondOrder, int aThirdOrder, int aFourthOrder, int aFifthOrder)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            // Slots are applied first to fifth, each by its own manager call with the same client
            // id.
            Global_OnlineManager.Instance.ActualRPC_SetChallengeOrderFirst(aClientId, aFirstOrder); 
            Global_OnlineManager.Instance.ActualRPC_SetChallengeOrderSecond(aClientId, aSecondOrder);
            Global_OnlineManager.Instance.ActualRPC_SetChallengeOrderThird(aClientId, aThirdOrder);
            Global_OnlineManager.Instance.ActualRPC_SetChallengeOrderFourth(aClientId, aFourthOrder);
            Global_OnlineManager.Instance.ActualRPC_SetChallengeOrderFifth(aClientId, aFifthOrder);
            
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcConfirmGoToPlayerOrderRandom(string aClientConfirmerId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ConfirmGoToPlayerOrderRandom(aClientConfirmerId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcConfirmFinishPlayerOrderRandom(string aClientConfirmerId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ConfirmPlayerInputFinishPlayerOrderRandom(aClientConfirmerId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChoosePlayerOrderRandom(string aClientConfirmerId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            // The sender's remote state is recorded first, then the random order is applied for
            // all players.
            Global_OnlineManager.Instance.ActualRPC_SetRemoteClientsState(aClientConfirmerId);
            Global_OnlineManager.Instance.ActualRPC_SetAllPlayerOrderRandom();
        }
    }
    [ClientRpc(channel = 3)]
    public void RpcConfirmFinishPlayerOrderChallenge(string aClientConfirmerId, int aFirstOrder, int aSecondOrder, int aThirdOrder, int aFourthOrder, int aFifthOrder)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChallengeStartFromRemote(aClientConfirmerId, aFirstOrder, aSecondOrder, aThirdOrder, aFourthOrder, aFifthOrder);
        }
    }
    [ClientRpc(channel = 3)]
    public void RpcChooseInteractiveWeekend(string aClientId)
    {
		if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseInteractiveWeekend(aClientId);
        }
    }

    /// <summary>
    /// Carries eight int values for the feature choice. Non-host clients pass them to the manager
    /// unchanged and in the same order.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcChoosePartOfTheFeatures(string aClientId, int aHVlaue, int aGValue, int aQValue, int aMValue, int aHaveGoodEq, int aResetLevel, int aShowExtraLevelScene, int aTopValue)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPCCOROUTINE_ChoosePartOfTheFeaturesOnce(aClientId, aHVlaue, aGValue, aQValue, aMValue, aHaveGoodEq, aResetLevel, aShowExtraLevelScene, aTopValue);
        }

    }

    /// <summary>
    /// Non-host clients only. The ending phase number is forwarded along with the sender's id.
    /// </summary>
    [ClientRpc(channel = 3)]
    public void RpcChooseEndingPhaseNumber(string aClientId, int aValue)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPCCOROUTINE_ChooseEndingPhaseNumber(aClientId, aValue);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcServerCalculateEndingsForPlayers()
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ServerCalculateEndingsForPlayers();
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayerColor)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseEndingForPlayer(aClientId, aPlayerColor);
        }
    }

	[ClientRpc(channel = 3)]
    public void RpcChooseFailureFinalEndingEvent(string aClientId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseFailureFinalEndingEvent(aClientId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseSuccessFinalEndingEvent(string aClientId, string aStudentName)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseSuccessFinalEndingEvent(aClientId, aStudentName);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcChooseResultAwards(string aClientId)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_ChooseResultAwards(aClientId);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcSetPresentShopItemToGet(string aClientId, bool aIsPresentAutoReset, bool aIsPresentOpened)
    {
        if (!Global_OnlineManager.Instance.AmIServer)
        {
            Global_OnlineManager.Instance.ActualRPC_SetPresentShopItemToGet(aClientId, aIsPresentAutoReset, aIsPresentOpened);
        }
    }

    [ClientRpc(channel = 3)]
    public void RpcUpdateDLCExistency()
    {

        // AmIDLC is true only when this process's own key, built the same way as in CmdDLCCheck,
        // is in ConfirmedExistenceOfDLCPlayers.
        Global_OnlineManager.Instance.AmIDLC = Global_OnlineManager.Instance.ConfirmedExistenceOfDLCPlayers.Contains(NGUIDebug.GetEnabledChildGameObjectName(Global_OnlineManager.Instance.MyClientId));
        Debug.ContinueLog("DLC Confirmed, IsDLC : " + Global_OnlineManager.Instance.AmIDLC.ToString() + " CNT : " + Global_OnlineManager.Instance.ConfirmedExistenceOfDLCPlayers.Count + " Build : " + DebugMenu.IsBuildDLC().ToString());

        //User is DLC... and num of player who responded that they are dlc is less than or equal to 3
        if (Global_OnlineManager.Instance.AmIDLC && Global_OnlineManager.Instance.ConfirmedExistenceOfDLCPlayers.Count <= 3)
        {
            // The player flag follows the build's DLC flag, not AmIDLC. A listed player on a build
            // where IsBuildDLC returns false still gets SetIsDLC(false), while others are told
            // AmIDLC, which is true.
            Global_OnlineManager.Instance.PlayerScript.SetIsDLC(DebugMenu.IsBuildDLC()); 
            Debug.ContinueLog("MySelf is DLC, PlayerScript.GetIsDLC() : " + Global_OnlineManager.Instance.PlayerScript.GetIsDLC().ToString());

            //Set Other clients' Normal User dlc
            Global_OnlineManager.Instance.ActualRPC_SetIsDLC(NGUIDebug.GetEnabledChildGameObjectName(Global_OnlineManager.Instance.MyClientId), Global_OnlineManager.Instance.AmIDLC);

            //Restore General Values for members of style every time a DLC user is detected
            DLCManager.RestoreGeneralValuesForMembersOfStyle();
        }
        else
        {
            // If the key is missing, or the list holds more than 3 keys, the player is set to
            // non-DLC, others are told false, and style members go back to their original values.
            Global_OnlineManager.Instance.PlayerScript.SetIsDLC(false); 
            Global_OnlineManager.Instance.ActualRPC_SetIsDLC(NGUIDebug.GetEnabledChildGameObjectName(Global_OnlineManager.Instance.MyClientId), false);

            //Restore to Original Values for members of style every time a non DLC user is detected
            DLCManager.RestoreStyleMembersToOriginalValue();
        }
    }


}
