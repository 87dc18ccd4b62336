/*
 * Keeps every client of an online match in step for player order, the interactive weekend, the
 * ending-NPC choice, endings, final-room awards, the shop, synced UI text, emojis, the expansion
 * check and scene loading. Three paths carry the data. In the first, a [Command] computes a result
 * on the server and a [ClientRpc] hands it to every client, so all apply the same outcome. In the
 * second, a call is encoded by nFM into a string and queued through CmdCallFuncOnAllClientsQueue;
 * each [NetworkFunction] receiver then acknowledges through CmdRpcCallback. In the third,
 * CmdCallFuncOnallClients broadcasts with no acknowledgement. Several choose-commands act only for
 * the client on focus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public partial class OnlinePlayer : NetworkBehaviour
{
	// Let's not confuse things with the function prefixes. N_ = call server, L_ = pass local, anything else = receiving side

	#region ScreenInputSync

    public void N_OnlineChangePlayerOrder(string aClientId, int aNumberOfPlayers, NGameConstants.EPlayerColor aPlayerColorOrder1, NGameConstants.EPlayerColor aPlayerColorOrder2, NGameConstants.EPlayerColor aPlayerColorOrder3, NGameConstants.EPlayerColor aPlayerColorOrder4)
    {
        // The colours are sent as ints. The command and the RPC cast them back, so both ends need
        // the same EPlayerColor numbering. This sender has no CheckOnline guard, unlike most of
        // the N_ methods below.
        CallCmdOnlineChangePlayerOrder(aClientId, aNumberOfPlayers, (int)aPlayerColorOrder1, (int)aPlayerColorOrder2, (int)aPlayerColorOrder3, (int)aPlayerColorOrder4);
    }

    [Command]
    private void CmdOnlineChangePlayerOrder(string aClientId, int aNumberOfPlayers, int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4)
    {
        // The server applies the new order and moves focus to the first player through
        // GeneralManager. It then broadcasts the order, and each client applies it through
        // GameManager. On a host, the ClientRpc also runs locally.
        GeneralManager.Instance.ChangeOnlinePlayerOrderAndFocusToFirstOne(aNumberOfPlayers, 
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder1,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder2,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder3,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder4);
        CallRpcOnlineChangePlayerOrder(aNumberOfPlayers, aEnumPlayerColorOrder1, aEnumPlayerColorOrder2, aEnumPlayerColorOrder3, aEnumPlayerColorOrder4);
    }

    [ClientRpc]
    private void RpcOnlineChangePlayerOrder(int aNumberOfPlayers, int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4)
    {
        GameManager.Instance.OnlineSetNewPlayerOrder(aNumberOfPlayers,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder1,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder2,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder3,
            (NGameConstants.EPlayerColor)aEnumPlayerColorOrder4);
    }

    #endregion

    #region Map Navigation

    #region Player Order (Random)

    /// <summary>
    /// Returns without doing anything when CheckOnline fails. Otherwise it sends this client's guid
    /// as the id of the request's originator.
    /// </summary>
    public void N_ConfirmGoToPlayerOrderRandom()
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

        CallCmdConfirmGoToPlayerOrderRandom(Network.player.guid);
	}

    [Command]
    private void CmdConfirmGoToPlayerOrderRandom(string aClientId)
    {
        int playerNumber, enumPlayerColor1, enumPlayerColor2, enumPlayerColor3, enumPlayerColor4;

        // The order is drawn once, on the server, so every client receives identical colours
        // rather than rolling its own. The player count travels alongside all four colour slots.
        MapNavigation.Instance.CalculateAndGetPlayerOrderRandom(out playerNumber, out enumPlayerColor1, out enumPlayerColor2, out enumPlayerColor3, out enumPlayerColor4);

		// The first argument identifies the client that started the step. The encoded string names
		// the [NetworkFunction] receiver, and its arguments must match that receiver's parameters
		// in count, type and order.
		CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmGoToPlayerOrderRandom", playerNumber, enumPlayerColor1, enumPlayerColor2, enumPlayerColor3, enumPlayerColor4));
	}

    [NetworkFunction]
    private void RpcConfirmGoToPlayerOrderRandom(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log("==R== RPC. " + Network.player.guid);

	    // The chosen order is stored before the confirm step runs, so
	    // L_ConfirmGoToPlayerOrderRandom works with the server's order and not a stale local one.
	    MapNavigation.Instance.OnlineSetChosenPlayerOrderRandom(aPlayerNumber, (NGameConstants.EPlayerColor)aEnumPlayerColor1, (NGameConstants.EPlayerColor)aEnumPlayerColor2, (NGameConstants.EPlayerColor)aEnumPlayerColor3, (NGameConstants.EPlayerColor)aEnumPlayerColor4);
        MapNavigation.Instance.L_ConfirmGoToPlayerOrderRandom();

		// Acknowledges, under this client's guid, that the queued step has run here. Every queued
		// receiver in this class ends the same way.
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}
    
    public void N_ConfirmFinishPlayerOrderRandom()
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

        CallCmdConfirmFinishPlayerOrderRandom(Network.player.guid);
	}

	[Command]
    private void CmdConfirmFinishPlayerOrderRandom(string aClientId)
    {
        // Clears the server's focused client before the finish step is queued. The Choose*
        // commands compare their caller against that focus.
        GeneralManager.Instance.TempSetNoOnlineClientOnFocus();

        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmFinishPlayerOrderRandom"));
	}

    [NetworkFunction]
    private void RpcConfirmFinishPlayerOrderRandom()
    {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log("==R== RPC. " + Network.player.guid);

	    MapNavigation.Instance.L_ConfirmFinishPlayerOrderRandom();

		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    /// <summary>
    /// No CheckOnline guard here. The caller passes the client id that the command compares with
    /// the current focus.
    /// </summary>
    public void N_ChoosePlayerOrderRandom(string aClientId)
    {
        CallCmdChoosePlayerOrderRandom(aClientId);
    }

    [Command]
    private void CmdChoosePlayerOrderRandom(string aClientId)
    {
        // Requests from any client but the one on focus are dropped silently, with no reply sent
        // back.
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            int playerNumber, enumPlayerColor1, enumPlayerColor2, enumPlayerColor3, enumPlayerColor4;

            MapNavigation.Instance.CalculateAndGetPlayerOrderRandom(out playerNumber, out enumPlayerColor1, out enumPlayerColor2, out enumPlayerColor3, out enumPlayerColor4);

            // A direct ClientRpc outside the queue, so clients do not acknowledge it.
            CallRpcChoosePlayerOrderRandom(playerNumber, enumPlayerColor1, enumPlayerColor2, enumPlayerColor3, enumPlayerColor4);
        }
    }

    [ClientRpc]
    private void RpcChoosePlayerOrderRandom(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        MapNavigation.Instance.OnlineSetChosenPlayerOrderRandom(aPlayerNumber, (NGameConstants.EPlayerColor)aEnumPlayerColor1, (NGameConstants.EPlayerColor)aEnumPlayerColor2, (NGameConstants.EPlayerColor)aEnumPlayerColor3, (NGameConstants.EPlayerColor)aEnumPlayerColor4);
    }

    #endregion

    #region Interactive Weekend

    public void N_ConfirmGoToChallenge()
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

		// Nothing is computed on the server for this step. The call goes straight into the queue
		// under this client's own guid.
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmGoToChallenge"));
	}

    [NetworkFunction]
    private void RpcConfirmGoToChallenge()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log("==R== RPC. " + Network.player.guid);

        MapNavigation.Instance.L_ConfirmGoToChallenge();

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    public void N_ConfirmChallengePlayer(int aPlayerIndex)
    {
        if (!CheckOnline())
            return;

        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

        // The player index is carried as a plain int to every client's MapNavigation.
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmChallengePlayer", aPlayerIndex));
    }

    [NetworkFunction]
    private void RpcConfirmChallengePlayer(int aPlayerIndex)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log("==R== RPC. " + Network.player.guid);

        MapNavigation.Instance.L_ConfirmChallengePlayer(aPlayerIndex);

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

	public void N_ConfirmFinishPlayerOrderChallenge(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

        // Unlike the random path, the order here comes from the caller's arguments. The server
        // only clears focus and relays it.
        CallCmdConfirmFinishPlayerOrderChallenge(Network.player.guid, aPlayerNumber, aEnumPlayerColor1, aEnumPlayerColor2, aEnumPlayerColor3, aEnumPlayerColor4);
    }

	[Command]
    private void CmdConfirmFinishPlayerOrderChallenge(string aClientId, int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        GeneralManager.Instance.TempSetNoOnlineClientOnFocus();

        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmFinishPlayerOrderChallenge", aPlayerNumber, aEnumPlayerColor1, aEnumPlayerColor2, aEnumPlayerColor3, aEnumPlayerColor4));
	}

    [NetworkFunction]
	private void RpcConfirmFinishPlayerOrderChallenge(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log("==R== RPC. " + Network.player.guid);

	    // Reuses the random-order setter to store the challenge result, then runs the finish step
	    // that depends on it.
	    MapNavigation.Instance.OnlineSetChosenPlayerOrderRandom(aPlayerNumber, (NGameConstants.EPlayerColor)aEnumPlayerColor1, (NGameConstants.EPlayerColor)aEnumPlayerColor2, (NGameConstants.EPlayerColor)aEnumPlayerColor3, (NGameConstants.EPlayerColor)aEnumPlayerColor4);
        MapNavigation.Instance.L_ConfirmFinishPlayerOrderChallenge();

		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }
    
    /// <summary>
    /// Same focus-gated pattern as N_ChoosePlayerOrderRandom: the server decides the weekend and
    /// broadcasts it.
    /// </summary>
    public void N_ChooseInteractiveWeekend(string aClientId)
    {
        CallCmdChooseInteractiveWeekend(aClientId);
    }

    [Command]
    private void CmdChooseInteractiveWeekend(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // The event starts one past the last standard event; for example, a LastStandardEvent
            // of 5 gives 6. The four player fields start at -1. All five go by ref, so
            // CalculateInteractiveWeekend may overwrite them or leave these starting values.
            int eventChosen = EventManager.Instance.LastStandardEvent + 1;
            int enumPlayerToPlay, enumInteractivePreviousPlayerToPlay2P, enumInteractivePlayer1, enumInteractivePlayer2;

            enumPlayerToPlay = enumInteractivePreviousPlayerToPlay2P = enumInteractivePlayer1 = enumInteractivePlayer2 = -1;

            EventManager.Instance.CalculateInteractiveWeekend(ref eventChosen, ref enumPlayerToPlay, ref enumInteractivePreviousPlayerToPlay2P, ref enumInteractivePlayer1, ref enumInteractivePlayer2);

	        // The server moves focus to the player chosen to play before telling clients. Later
	        // focus-gated commands then accept that player's client.
	        GeneralManager.Instance.ChangeOnlineFocusToPlayerColor((NGameConstants.EPlayerColor)enumPlayerToPlay);

            CallRpcChooseInteractiveWeekend(eventChosen, enumPlayerToPlay, enumInteractivePreviousPlayerToPlay2P, enumInteractivePlayer1, enumInteractivePlayer2);
        }
    }

    [ClientRpc]
    private void RpcChooseInteractiveWeekend(int aEventChosen, int aEnumPlayerToPlay, int aEnumInteractivePreviousPlayerToPlay2P, int aEnumInteractivePlayer1, int aEnumInteractivePlayer2)
    {
        // Clients receive every value the server settled on, including any still at its starting
        // value, and apply them unchanged.
        EventManager.Instance.OnlineSetChosenInteractiveWeekend(aEventChosen, aEnumPlayerToPlay, aEnumInteractivePreviousPlayerToPlay2P, aEnumInteractivePlayer1, aEnumInteractivePlayer2);
    }

    #endregion

    #region Choose NPC (Shortly before Ending)

    public void N_EndingChooseNpc_SelectNpc(string aNpc)
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

		// The NPC is sent as a string and handed as-is to each client's EndingChooseNpcManager.
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcEndingChooseNpc_SelectNpc", aNpc));
	}

    [NetworkFunction]
    private void RpcEndingChooseNpc_SelectNpc(string aNpc)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log("==R== RPC. " + Network.player.guid);

        EndingChooseNpcManager.Instance.L_SelectNpc(aNpc);

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    public void N_EndingChooseNpc_ConfirmNpcChosen(string aNpc)
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

        // Confirming follows the same queued path as selecting, so every client reaches
        // L_ConfirmNpcChosen with the same NPC string.
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcEndingChooseNpc_ConfirmNpcChosen", aNpc));
	}

    [NetworkFunction]
    private void RpcEndingChooseNpc_ConfirmNpcChosen(string aNpc)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log("==R== RPC. " + Network.player.guid);

        EndingChooseNpcManager.Instance.L_ConfirmNpcChosen(aNpc);

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    public void N_CancelChooseNpc()
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");

		// Cancelling is queued as well, which keeps its order relative to any select or confirm
		// steps already in the queue.
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelChooseNpc"));
	}

    [NetworkFunction]
    private void RpcCancelChooseNpc()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log("==R== RPC. " + Network.player.guid);

        EndingChooseNpcManager.Instance.L_CancelChooseNpc();

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    #endregion

    #region Ending Order and Secret Endings
    public void N_ServerCalculateEndingsForPlayers()
    {
        if(!CheckOnline())
            return;

		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
	        Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        
        // Guarded by CheckOnline but not by focus. Whichever client calls this makes the server
        // compute the endings.
        CallCmdServerCalculateEndingsForPlayers();
    }

    [Command]
    private void CmdServerCalculateEndingsForPlayers()
    {
        // The endings are calculated on the server only. Clients never run
        // CalculateEndingsForPlayers on this path; they receive the results as strings.
        GameManager.Instance.CalculateEndingsForPlayers();

		// We must serialize everything here
		string playerOrder = GameManager.Instance.ConvertToOnlineString_EndingPlayerOrder();
		string playersWithSuccessOrSecretEnding = GameManager.Instance.ConvertToOnlineString_PlayersWithSuccesOrSecretEnding();

		string endingPlayersEnding_P;
		string endingPlayersEnding_E;
		// Each dictionary is split into two strings, _P for the player keys and _E or _N for the
		// values. The matching parser must receive them as the same pair.
		GameManager.Instance.ConvertToOnlineString_PlayersEndings(out endingPlayersEnding_P, out endingPlayersEnding_E);

		string endingSecretEndings_P;
		string endingSecretEndings_E;
		GameManager.Instance.ConvertToOnlineString_SecretEndingsNpcs(out endingSecretEndings_P, out endingSecretEndings_E);

		string endingPlayerEndingNpcChosen_P;
		string endingPlayerEndingNpcChosen_N;
		GameManager.Instance.ConvertToOnlineString_PlayersEndingNpcChosen(out endingPlayerEndingNpcChosen_P, out endingPlayerEndingNpcChosen_N);

		// The eight strings must stay in this order. The RPC's parameters pair them positionally,
		// and a swap would feed one table's keys or values into another.
		CallRpcCalculateEndingsForPlayers(playerOrder, playersWithSuccessOrSecretEnding, endingPlayersEnding_P, endingPlayersEnding_E, endingSecretEndings_P, endingSecretEndings_E, endingPlayerEndingNpcChosen_P, endingPlayerEndingNpcChosen_N);
    }

    [ClientRpc]
    private void RpcCalculateEndingsForPlayers(string aPlayerOrder, string aPlayersWithSuccessOrSecret, string aPlayersEndings_P, string aPlayersEndings_E, string aSecretEndingsNpcs_P, string aSecretEndingsNpcs_E, string aPlayersEndingNpcChosen_P, string aPlayersEndingNpcChosen_N)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
            Debug.Log("==R== RPC. " + Network.player.guid);

		// Unserialize everything here
		List<NGameConstants.EPlayerColor> playerOrder = GameManager.Instance.ParseOnlineString_EndingPlayerOrder_PlayersWithSuccesOrSecretEnding(aPlayerOrder);
		// The player order and the success-or-secret list share a string format, so one parser
		// rebuilds both.
		List<NGameConstants.EPlayerColor> playersWithSuccessOrSecretEnding = GameManager.Instance.ParseOnlineString_EndingPlayerOrder_PlayersWithSuccesOrSecretEnding(aPlayersWithSuccessOrSecret);

		Dictionary<NGameConstants.EPlayerColor, int> endingPlayersEnding = GameManager.Instance.ParseOnlineString_PlayersEndings(aPlayersEndings_P, aPlayersEndings_E);

		// Both string-valued tables share a format, so one parser rebuilds the secret-ending NPCs
		// and the NPC each player chose.
		Dictionary<NGameConstants.EPlayerColor, string> endingSecretEndings = GameManager.Instance.ParseOnlineString_SecretEndingsNpcs_PlayersEndingNpcChosen(aSecretEndingsNpcs_P, aSecretEndingsNpcs_E);
		Dictionary<NGameConstants.EPlayerColor, string> endingPlayerEndingNpcChosen = GameManager.Instance.ParseOnlineString_SecretEndingsNpcs_PlayersEndingNpcChosen(aPlayersEndingNpcChosen_P, aPlayersEndingNpcChosen_N);

		// All five tables are handed over together, so GameManager receives the whole ending state
		// in one call.
		GameManager.Instance.OnlineSetEndings(playerOrder, playersWithSuccessOrSecretEnding, endingPlayersEnding, endingSecretEndings, endingPlayerEndingNpcChosen);
    }
    
    public void N_ChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayer)
    {
        CallCmdChooseEndingForPlayer(aClientId, aPlayer);
    }

    [Command]
    private void CmdChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayer)
    {
        // Only the focused client's request is answered. The ending itself is looked up on the
        // server.
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
	        string secretEndingLover;
	        // GetEndingForPlayer returns the ending event and also fills the secret-ending lover
	        // through the out parameter. Both values travel to clients.
	        int endingEventChosenClient = GameManager.Instance.GetEndingForPlayer(aPlayer, out secretEndingLover);

            CallRpcChooseEndingForPlayer(endingEventChosenClient, secretEndingLover);
        }
    }

    [ClientRpc]
    private void RpcChooseEndingForPlayer(int aEventChosenByServer, string aSecretEndingLover)
    {
        GameManager.Instance.OnlineSetChosenEnding(aEventChosenByServer, aSecretEndingLover);
    }

    public void N_ChooseFailureFinalEndingEvent(string aClientId)
    {
        CallCmdChooseFailureFinalEndingEvent(aClientId);
    }

    [Command]
    private void CmdChooseFailureFinalEndingEvent(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // The failure ending is chosen on the server, and only its event number is broadcast.
            int endingEvent = EventManager.Instance.CalculateAndGetFailureFinalEnding();

            CallRpcChooseFailureFinalEndingEvent(endingEvent);
        }
    }

    [ClientRpc]
    private void RpcChooseFailureFinalEndingEvent(int aEventChosenByServer)
    {
        EventManager.Instance.OnlineSetChosenFailureFinalEnding(aEventChosenByServer);
    }

    public void N_ChooseSuccessFinalEndingEvent(string aClientId, string aNpc)
    {
        CallCmdChooseSuccessFinalEndingEvent(aClientId, aNpc);
    }

    [Command]
    private void CmdChooseSuccessFinalEndingEvent(string aClientId, string aNpc)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // The NPC string from the focused client feeds the server's choice of success ending.
            int endingEvent = EventManager.Instance.CalculateAndGetSuccessFinalEnding(aNpc);

            CallRpcChooseSuccessFinalEndingEvent(endingEvent);
        }
    }

    [ClientRpc]
    private void RpcChooseSuccessFinalEndingEvent(int aEventChosenByServer)
    {
        EventManager.Instance.OnlineSetChosenSuccessFinalEnding(aEventChosenByServer);
    }

    #endregion

    #region Final Room

    public void N_ChooseResultAwards(string aClientId)
    {
        CallCmdChooseResultAwards(aClientId);
    }

    [Command]
    private void CmdChooseResultAwards(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            NGameConstants.EPlayerColor aPlayer;
            string aPlayerAward, aNpc, aNpcAward;

            // The award recipients and award names come from one server calculation. That keeps
            // both awards the same on every client.
            MapNavigation.Instance.CalculateAndGetResultAwards(out aPlayer, out aPlayerAward, out aNpc, out aNpcAward);

            // The player colour is passed as the enum itself here, unlike the int-cast colours
            // elsewhere in this class.
            CallRpcChooseResultAwards(aPlayer, aPlayerAward, aNpc, aNpcAward);
        }
    }

    [ClientRpc]
    private void RpcChooseResultAwards(NGameConstants.EPlayerColor aPlayer, string aPlayerAward, string aNpc, string aNpcAward)
    {
        MapNavigation.Instance.OnlineSetChosenResultAwards(aPlayer, aPlayerAward, aNpc, aNpcAward);
    }
    #endregion

    #endregion
    
    public void N_Propagate_IsOnlineShopkeeperUnlocked()
    {
        // An unqueued broadcast. The receiver only sets a flag and sends no CmdRpcCallback.
        CallCmdCallFuncOnallClients(nFM.EncodeAndTransmit("RpcPropagate_IsOnlineShopkeeperUnlocked")); 
    }

    [NetworkFunction]
    private void RpcPropagate_IsOnlineShopkeeperUnlocked()
    {
        GeneralManager.Instance.SetOnlineShopkeeperUnlocked();
    }

    public void N_SetPresentShopItemToGet(string aClientId, bool aIsBonestormUnlocked, bool aIsValerieDateUnlocked)
    {
        CallCmdSetPresentShopItemToGet(aClientId, aIsBonestormUnlocked, aIsValerieDateUnlocked);
    }

    [Command]
    private void CmdSetPresentShopItemToGet(string aClientId, bool aIsBonestormUnlocked, bool aIsValerieDateUnlocked)
    {
        // The unlock flags come from the focused client's call, and the server picks the present
        // item from them.
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            string itemToGet = MapNavigation.Instance.CalculatePresentItemToGet(aIsBonestormUnlocked, aIsValerieDateUnlocked);
            CallRpcSetPresentShopItemToGet(itemToGet);
        }
    }

    [ClientRpc]
    private void RpcSetPresentShopItemToGet(string aPresentItemToGet)
    {
        MapNavigation.Instance.OnlineSetPresentShopItemToGet(aPresentItemToGet);
    }

    #region UIInputSync

    public void N_SetUIInputText(int[] guid, string to)
    {
        // The four ints of the field's guid are unpacked into separate arguments. guid must
        // therefore hold at least four elements. The sender's own guid is appended so receivers
        // can tell who typed.
        CallCmdCallFuncOnallClients(nFM.EncodeAndTransmit("RPCSetUIInputText", guid[0], guid[1], guid[2], guid[3], to, Network.player.guid)); 
    }

    [NetworkFunction]
    private void RPCSetUIInputText(int guid0, int guid1, int guid2, int guid3, string to, string clientId)
    {
        // The sender skips its own broadcast, because its field already holds the text.
        if (clientId == Network.player.guid)
            return;

        // Rebuilds the four-part guid so UIInputSync can find the matching field.
        int[] guid = {guid0, guid1, guid2, guid3};
        UIInputSync.SetTextFromSync(guid, to);
    }
    #endregion

    #region EmojiWheel

    public void SendShowEmoji(int anchor, int type, int emojiToShow)
    {
		CallCmdCallFuncOnallClients(nFM.EncodeAndTransmit("RPCShowEmoji", anchor, type, emojiToShow));
    }

    [NetworkFunction]
    void RPCShowEmoji(int anchor, int type, int emojiToShow)
    {
        // Expects an EmojiWheel in the loaded scene. It uses the first one FindObjectOfType
        // returns.
        Object.FindObjectOfType<EmojiWheel>().ShowFromRPC(anchor, type, emojiToShow);
    }

    #endregion

    #region EventManager
    [NetworkFunction]
    void RpcSetEventSyncedRandom(int seed)
    {
        // Hands the server-supplied seed to EventManager so each client's synced event state
        // starts from the same value.
        EventManager.Instance.SetSyncedState(seed);
    }

    #endregion

    #region CleanCallbackSystem

    [Command]
    public void CmdDLCCheck(bool has)
    {
        // The counter lives on GeneralManager's LocalOnlinePlayer, not on the player object that
        // sent the command. All reports therefore add to one shared counter on the server.
        OnlinePlayer player = GeneralManager.Instance.LocalOnlinePlayer;
        // -1 marks a check that has already failed. After that, later reports change nothing.
        // Example: with three unique players and the counter at 0, reports of true, true, true
        // count 1, 2, 3. At 3, the result true is broadcast.
        if (has && player.mDLCCount != -1)
        {
            player.mDLCCount++;
            // The threshold is the number of unique online players, so each player is expected to
            // report once.
            if (player.mDLCCount >= GeneralManager.Instance.GetNumberOfUniqueOnlinePlayers())
            {
                CallRpcDLCCheckDone(true);
            }
        }
        else if (player.mDLCCount != -1) // any 0 all 0
        {
            // The first report of false ends the check for everyone. Example: true, then false,
            // broadcasts false and sets -1, so a later true is ignored.
            CallRpcDLCCheckDone(false);
            player.mDLCCount = -1;
        }
    }

    [ClientRpc]
    public void RpcDLCCheckDone(bool result)
    {
        // Every client shows or skips the expansion together, according to the server's single
        // verdict.
        if (result)
            PrepareGameManager.Instance.ActuallyShowGameExpansion();
        else
            PrepareGameManager.Instance.SkipGameExpansion();
    }

    /// <summary>
    /// Queued under this client's guid, so every client must confirm it has the scene before the
    /// queue moves on.
    /// </summary>
    public void SceneLoadSync(string scene)
    {
        // Synced state
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RPCCallbackWhenSceneLoaded", scene));
    }

    [NetworkFunction]
    public void RPCCallbackWhenSceneLoaded(string scene)
    {
        // A client already in the named scene acknowledges at once. Others leave it to
        // LobbyManager_Specific.RpcCallbackOnScene, and NotifySceneLoaded can acknowledge later.
        if(SceneManager.GetActiveScene().name == scene)
            CmdRpcCallback(Network.player.guid);
        else
            LobbyManager_Specific.Instance.RpcCallbackOnScene(scene);
    }
    /// <summary>
    /// Sends the same acknowledgement as the scene check above, without comparing scene names.
    /// </summary>
    public void NotifySceneLoaded()
    {
        CmdRpcCallback(Network.player.guid);
    }

    #endregion
    private void UNetVersion()
    {
    }

    /// <summary>
    /// Each invoker refuses to run unless NetworkServer is active, and logs an error when it
    /// refuses. It then reads the command's arguments from the NetworkReader in parameter order and
    /// calls the matching command on the cast OnlinePlayer.
    /// </summary>
    protected static void InvokeCmdCmdCallFunc(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCallFunc called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCallFunc(reader.ReadString());
    }

    protected static void InvokeCmdCmdCallFuncOnallClients(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCallFuncOnallClients called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCallFuncOnallClients(reader.ReadString());
    }

    /// <summary>
    /// Reads two strings, the originating client id and then the encoded call. This matches the
    /// argument order of CmdCallFuncOnAllClientsQueue.
    /// </summary>
    protected static void InvokeCmdCmdCallFuncOnAllClientsQueue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCallFuncOnAllClientsQueue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCallFuncOnAllClientsQueue(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// The string is read before the boolean. The writer must use the same order, or the values
    /// will be read into the wrong parameters.
    /// </summary>
    protected static void InvokeCmdCmdStartOnlineMode(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStartOnlineMode called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdStartOnlineMode(reader.ReadString(), reader.ReadBoolean());
    }

    protected static void InvokeCmdCmdOnlineError_EndOnlineMode(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnlineError_EndOnlineMode called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnlineError_EndOnlineMode();
    }

    /// <summary>
    /// Reads two strings in the order CmdActualRpcCallback takes them. Any other order would swap
    /// the values.
    /// </summary>
    protected static void InvokeCmdCmdActualRpcCallback(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdActualRpcCallback called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdActualRpcCallback(reader.ReadString(), reader.ReadString());
    }

    protected static void InvokeCmdCmdOnline_NotifyPlayerFocusChangeAction(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_NotifyPlayerFocusChangeAction called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_NotifyPlayerFocusChangeAction();
    }

    /// <summary>
    /// The colour arrives as a packed unsigned int and is cast to int before
    /// CmdOnline_ChangeFocusToPlayerColor receives it.
    /// </summary>
    protected static void InvokeCmdCmdOnline_ChangeFocusToPlayerColor(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_ChangeFocusToPlayerColor called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_ChangeFocusToPlayerColor((int)reader.ReadPackedUInt32());
    }

    protected static void InvokeCmdCmdOnline_ChangeFocusToServer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_ChangeFocusToServer called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_ChangeFocusToServer();
    }

    protected static void InvokeCmdCmdOnline_RestoreControlToPlayerOnFocus(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_RestoreControlToPlayerOnFocus called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_RestoreControlToPlayerOnFocus();
    }

    /// <summary>
    /// Reads one string, which is the whole argument list of CmdRpcLoadedSceneCallback.
    /// </summary>
    protected static void InvokeCmdCmdRpcLoadedSceneCallback(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdRpcLoadedSceneCallback called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdRpcLoadedSceneCallback(reader.ReadString());
    }

    /// <summary>
    /// Reads one string before calling CmdInputLockWaitAction_ReachStartPoint. That is the only
    /// argument the command takes.
    /// </summary>
    protected static void InvokeCmdCmdInputLockWaitAction_ReachStartPoint(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdInputLockWaitAction_ReachStartPoint called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdInputLockWaitAction_ReachStartPoint(reader.ReadString());
    }

    protected static void InvokeCmdCmdOnline_InputLockWaitAction_Unlock(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_InputLockWaitAction_Unlock called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_InputLockWaitAction_Unlock();
    }
}
