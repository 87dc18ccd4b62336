/*
 * Carries remote calls from the server to clients for the networked player object, with both the
 * sending and the receiving side of one shared wire format. On the server, each CallRpc method
 * checks that a server is running. It then writes a size placeholder, the message type, the
 * numeric call id, this object's network id and the arguments in a fixed order, and hands the
 * writer to the base class for sending. On a client, each static InvokeRpc handler checks that a
 * client is running, casts the target to OnlinePlayer, reads the arguments back in the same order
 * and encodings, and calls the matching Rpc method. A call and its handler share only the id
 * constant and the argument layout. Any change to the order or types on one side must be made on
 * the other, or every later field is misread.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour {

    //All player code is tied to a single OnlinePlayer Network object:
    #region GENERIC CLIENT-SERVER SYSTEM
    /*
     * Server and client are handled through functions:
     * - NetworkServer.active is the server
     * - NetworkClient.active is the client
     * - The server indicates the client through a special function type, a RPC:
     *   CallRpcName writes the arguments and sends them to the clients,
     *   InvokeRpcRpcName reads them on the client and runs RpcName.
     * 
     * - The OnlinePlayer component in this GameObject is this client instance
     * - Each time the server contacts a client via RPC, activate this component in the client
     * - Then activate the client code that was replicated in the server
     */


    #endregion

    #region CLIENT CODE - RECEIVE INFORMATION FROM SERVER - RPCs

    protected static void InvokeRpcRpcStartOnlineMode(NetworkBehaviour obj, NetworkReader reader)
    {
        // The handler runs only while a client is active; on a process that is only a server, the
        // call is logged and dropped. On a host both server and client are active, so the handler
        // still runs there.
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcStartOnlineMode called on server.");
            return;
        }
        // The cast throws InvalidCastException if the target behaviour is not an OnlinePlayer, and
        // that happens before any argument is read.
        OnlinePlayer player = (OnlinePlayer)obj;
        // The focus string is read first because the sender writes it before the seed; swapping
        // these two reads would misread both fields.
        string currentOnlinePlayerOnFocus = reader.ReadString();
        // The seed travels as a packed unsigned value, and the cast back to int restores negative
        // seeds under unchecked conversion. For example, a seed of -1 is sent as 4294967295 and
        // read back as -1.
        int randomSeed = (int)reader.ReadPackedUInt32();
        player.RpcStartOnlineMode(currentOnlinePlayerOnFocus, randomSeed);
    }

    /// <summary>
    /// This call carries no arguments, so the reader is left untouched and the handler only
    /// forwards the call to the target player.
    /// </summary>
    protected static void InvokeRpcRpcOnlineError_EndOnlineMode(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcOnlineError_EndOnlineMode called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcOnlineError_EndOnlineMode();
    }

    /// <summary>
    /// Reads the single focus string the sender writes after the network id, then passes it on
    /// unchanged.
    /// </summary>
    protected static void InvokeRpcRpcOnline_RestoreControlToPlayerOnFocus(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcOnline_RestoreControlToPlayerOnFocus called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        string currentOnlinePlayerOnFocus = reader.ReadString();
        player.RpcOnline_RestoreControlToPlayerOnFocus(currentOnlinePlayerOnFocus);
    }

    /// <summary>
    /// The reader is ignored because the sender writes nothing after the network id.
    /// </summary>
    protected static void InvokeRpcRpcInputLockWaitAction_Start(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInputLockWaitAction_Start called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcInputLockWaitAction_Start();
    }

    /// <summary>
    /// The reader is ignored here too; the message is only the call id and the target.
    /// </summary>
    protected static void InvokeRpcRpcOnline_InputLockWaitAction_Unlock(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcOnline_InputLockWaitAction_Unlock called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcOnline_InputLockWaitAction_Unlock();
    }

    /// <summary>
    /// The call has no payload; the target player is the only input to the forwarded call.
    /// </summary>
    protected static void InvokeRpcRpcSetOnlinePlayers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetOnlinePlayers called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcSetOnlinePlayers();
    }

    /// <summary>
    /// The call has no arguments, so only the target cast and the forward happen here.
    /// </summary>
    protected static void InvokeRpcRpcOnlineStartPopQuizIntroEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcOnlineStartPopQuizIntroEvent called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcOnlineStartPopQuizIntroEvent();
    }

    /// <summary>
    /// Carries two packed integers, a player index and a stat enum value, in that order.
    /// </summary>
    protected static void InvokeRpcRpcPopQuizChooseAndDecreaseStat(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcPopQuizChooseAndDecreaseStat called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The index is read before the stat because the sender writes it first; each packed value
        // is cast back to int, so a negative index survives the round trip.
        int playerIndex = (int)reader.ReadPackedUInt32();
        int statEnumToDecrease = (int)reader.ReadPackedUInt32();
        player.RpcPopQuizChooseAndDecreaseStat(playerIndex, statEnumToDecrease);
    }

    /// <summary>
    /// The call has no arguments; the handler only forwards the request to the target player.
    /// </summary>
    protected static void InvokeRpcRpcTryFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcTryFixOnlineInconsistency called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcTryFixOnlineInconsistency();
    }

    /// <summary>
    /// Carries three fields of mixed encoding, so the read calls must match the sender's writes one
    /// by one.
    /// </summary>
    protected static void InvokeRpcRpcSetNavigationAndEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetNavigationAndEvent called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The navigation mode is sent as a fixed four-byte int, not a packed one, so it must be
        // read with ReadInt32. Reading it as packed would shift the event string and scene number
        // that follow.
        MapNavigation.ENavigationMode navMode = (MapNavigation.ENavigationMode)reader.ReadInt32();
        string eventActive = reader.ReadString();
        int eventScene = (int)reader.ReadPackedUInt32();
        player.RpcSetNavigationAndEvent(navMode, eventActive, eventScene);
    }

    /// <summary>
    /// The call has no arguments, so nothing is read before forwarding.
    /// </summary>
    protected static void InvokeRpcRpcCheckFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcCheckFixOnlineInconsistency called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcCheckFixOnlineInconsistency();
    }

    /// <summary>
    /// Carries one packed integer holding the shop location enum value.
    /// </summary>
    protected static void InvokeRpcRpcSetRandomShopLocationForThisTurn(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetRandomShopLocationForThisTurn called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The packed value is cast back to int and passed as a plain number, so the called method
        // receives the raw enum value.
        int enumRandomShopLocation = (int)reader.ReadPackedUInt32();
        player.RpcSetRandomShopLocationForThisTurn(enumRandomShopLocation);
    }

    /// <summary>
    /// Carries fifteen fields for the per-turn cafeteria setup, with integers, strings and a bool
    /// interleaved.
    /// </summary>
    protected static void InvokeRpcRpcSetCafeteriaEventsAndNpcsForThisTurn(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetCafeteriaEventsAndNpcsForThisTurn called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The five table events come first, each as a packed value. The rest follows in this
        // order: two speaker strings, the shop table and seat, five free-location strings and the
        // narrator flag. This mirrors the write order in the call exactly.
        int table1Event = (int)reader.ReadPackedUInt32();
        int table2Event = (int)reader.ReadPackedUInt32();
        int table3Event = (int)reader.ReadPackedUInt32();
        int table4Event = (int)reader.ReadPackedUInt32();
        int table5Event = (int)reader.ReadPackedUInt32();
        // The speaker data arrives as single strings, and this handler passes them through without
        // splitting or checking them.
        string speakersPerTable = reader.ReadString();
        string speakersPerTableSeats = reader.ReadString();
        // The shop table and seat sit between the speaker strings and the free-location strings,
        // so they are read here and not at the end.
        int shopCafeteriaTableThisTurn = (int)reader.ReadPackedUInt32();
        int shopCafeteriaSeat = (int)reader.ReadPackedUInt32();
        string freeLocationTable1 = reader.ReadString();
        string freeLocationTable2 = reader.ReadString();
        string freeLocationTable3 = reader.ReadString();
        string freeLocationTable4 = reader.ReadString();
        string freeLocationTable5 = reader.ReadString();
        // The flag is the last field written, so it must be read last.
        bool isNarratorPlotlineUnlocked = reader.ReadBoolean();
        player.RpcSetCafeteriaEventsAndNpcsForThisTurn(table1Event, table2Event, table3Event, table4Event, table5Event,
            speakersPerTable, speakersPerTableSeats, shopCafeteriaTableThisTurn, shopCafeteriaSeat,
            freeLocationTable1, freeLocationTable2, freeLocationTable3, freeLocationTable4, freeLocationTable5,
            isNarratorPlotlineUnlocked);
    }

    /// <summary>
    /// Uses the same layout as the per-turn cafeteria message, with one client id string added at
    /// the front.
    /// </summary>
    protected static void InvokeRpcRpcAskServerForCafeteriaData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcAskServerForCafeteriaData called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The client id must be read before the table events, because the sender writes it
        // directly after the network id; reading it later would shift every field.
        string clientId = reader.ReadString();
        int table1Event = (int)reader.ReadPackedUInt32();
        int table2Event = (int)reader.ReadPackedUInt32();
        int table3Event = (int)reader.ReadPackedUInt32();
        int table4Event = (int)reader.ReadPackedUInt32();
        int table5Event = (int)reader.ReadPackedUInt32();
        string speakersPerTable = reader.ReadString();
        string speakersPerTableSeats = reader.ReadString();
        int shopCafeteriaTableThisTurn = (int)reader.ReadPackedUInt32();
        int shopCafeteriaSeat = (int)reader.ReadPackedUInt32();
        string freeLocationTable1 = reader.ReadString();
        string freeLocationTable2 = reader.ReadString();
        string freeLocationTable3 = reader.ReadString();
        string freeLocationTable4 = reader.ReadString();
        string freeLocationTable5 = reader.ReadString();
        // The trailing bool is passed on as the saved narrator flag, at the same position as the
        // narrator flag in the per-turn message.
        bool savedNarratorPlotlineUnlocked = reader.ReadBoolean();
        player.RpcAskServerForCafeteriaData(clientId, table1Event, table2Event, table3Event, table4Event, table5Event,
            speakersPerTable, speakersPerTableSeats, shopCafeteriaTableThisTurn, shopCafeteriaSeat,
            freeLocationTable1, freeLocationTable2, freeLocationTable3, freeLocationTable4, freeLocationTable5,
            savedNarratorPlotlineUnlocked);
    }

    /// <summary>
    /// Carries two packed integers: the player color first, then the location.
    /// </summary>
    protected static void InvokeRpcRpcSetPlayerLocation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetPlayerLocation called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The color is read before the location to match the sender's order, and both are passed
        // on as raw enum numbers.
        int enumPlayerColor = (int)reader.ReadPackedUInt32();
        int enumPlayerLocation = (int)reader.ReadPackedUInt32();
        player.RpcSetPlayerLocation(enumPlayerColor, enumPlayerLocation);
    }

    /// <summary>
    /// Carries a packed color value followed by a location string.
    /// </summary>
    protected static void InvokeRpcRpcSetPlayerCafeteriaLocation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetPlayerCafeteriaLocation called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int enumPlayerColor = (int)reader.ReadPackedUInt32();
        // The cafeteria location is a string here, unlike the packed integer location in the plain
        // location call.
        string cafeteriaLocation = reader.ReadString();
        player.RpcSetPlayerCafeteriaLocation(enumPlayerColor, cafeteriaLocation);
    }

    /// <summary>
    /// Carries one packed event index.
    /// </summary>
    protected static void InvokeRpcRpcChooseStandardEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseStandardEvent called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The index is cast back to int and forwarded without a range check.
        int eventIndex = (int)reader.ReadPackedUInt32();
        player.RpcChooseStandardEvent(eventIndex);
    }

    /// <summary>
    /// Carries one packed event index.
    /// </summary>
    protected static void InvokeRpcRpcChooseSuitableEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseSuitableEvent called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int eventIndex = (int)reader.ReadPackedUInt32();
        player.RpcChooseSuitableEvent(eventIndex);
    }

    /// <summary>
    /// Carries a single string for the available items, passed through as is.
    /// </summary>
    protected static void InvokeRpcRpcItemsAvailable(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcItemsAvailable called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        string items = reader.ReadString();
        player.RpcItemsAvailable(items);
    }

    /// <summary>
    /// Carries one packed challenge index.
    /// </summary>
    protected static void InvokeRpcRpcChooseChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseChallenge called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int challengeIndex = (int)reader.ReadPackedUInt32();
        player.RpcChooseChallenge(challengeIndex);
    }

    /// <summary>
    /// Carries five packed integers, read in the order value1 to value5.
    /// </summary>
    protected static void InvokeRpcRpcOnlineChangePlayerOrder(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcOnlineChangePlayerOrder called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The five values must be read in the same order they were written, because the reader has
        // no field names, only positions.
        int value1 = (int)reader.ReadPackedUInt32();
        int value2 = (int)reader.ReadPackedUInt32();
        int value3 = (int)reader.ReadPackedUInt32();
        int value4 = (int)reader.ReadPackedUInt32();
        int value5 = (int)reader.ReadPackedUInt32();
        player.RpcOnlineChangePlayerOrder(value1, value2, value3, value4, value5);
    }

    /// <summary>
    /// Has the same five-integer layout as the player order change, but it is a separate call id
    /// and invokes a different method.
    /// </summary>
    protected static void InvokeRpcRpcChoosePlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChoosePlayerOrderRandom called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int value1 = (int)reader.ReadPackedUInt32();
        int value2 = (int)reader.ReadPackedUInt32();
        int value3 = (int)reader.ReadPackedUInt32();
        int value4 = (int)reader.ReadPackedUInt32();
        int value5 = (int)reader.ReadPackedUInt32();
        player.RpcChoosePlayerOrderRandom(value1, value2, value3, value4, value5);
    }

    /// <summary>
    /// Carries five packed integers in fixed positional order.
    /// </summary>
    protected static void InvokeRpcRpcChooseInteractiveWeekend(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseInteractiveWeekend called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int value1 = (int)reader.ReadPackedUInt32();
        int value2 = (int)reader.ReadPackedUInt32();
        int value3 = (int)reader.ReadPackedUInt32();
        int value4 = (int)reader.ReadPackedUInt32();
        int value5 = (int)reader.ReadPackedUInt32();
        player.RpcChooseInteractiveWeekend(value1, value2, value3, value4, value5);
    }

    /// <summary>
    /// Carries eight strings, read in order value1 to value8.
    /// </summary>
    protected static void InvokeRpcRpcCalculateEndingsForPlayers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcCalculateEndingsForPlayers called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The strings are read strictly in sequence, so the first string written arrives as value1
        // and the eighth as value8.
        string value1 = reader.ReadString();
        string value2 = reader.ReadString();
        string value3 = reader.ReadString();
        string value4 = reader.ReadString();
        string value5 = reader.ReadString();
        string value6 = reader.ReadString();
        string value7 = reader.ReadString();
        string value8 = reader.ReadString();
        player.RpcCalculateEndingsForPlayers(value1, value2, value3, value4, value5, value6, value7, value8);
    }

    /// <summary>
    /// Carries a packed player index followed by an ending string.
    /// </summary>
    protected static void InvokeRpcRpcChooseEndingForPlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseEndingForPlayer called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int playerIndex = (int)reader.ReadPackedUInt32();
        string ending = reader.ReadString();
        player.RpcChooseEndingForPlayer(playerIndex, ending);
    }

    /// <summary>
    /// Carries one packed event index.
    /// </summary>
    protected static void InvokeRpcRpcChooseFailureFinalEndingEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseFailureFinalEndingEvent called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int eventIndex = (int)reader.ReadPackedUInt32();
        player.RpcChooseFailureFinalEndingEvent(eventIndex);
    }

    /// <summary>
    /// Carries one packed event index.
    /// </summary>
    protected static void InvokeRpcRpcChooseSuccessFinalEndingEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseSuccessFinalEndingEvent called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        int eventIndex = (int)reader.ReadPackedUInt32();
        player.RpcChooseSuccessFinalEndingEvent(eventIndex);
    }

    /// <summary>
    /// Carries a player color followed by three strings.
    /// </summary>
    protected static void InvokeRpcRpcChooseResultAwards(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChooseResultAwards called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The color is read as a fixed four-byte int, not a packed value, then cast to the enum.
        // An integer without a matching enum member still casts without error.
        NGameConstants.EPlayerColor playerColor = (NGameConstants.EPlayerColor)reader.ReadInt32();
        string value1 = reader.ReadString();
        string value2 = reader.ReadString();
        string value3 = reader.ReadString();
        player.RpcChooseResultAwards(playerColor, value1, value2, value3);
    }

    /// <summary>
    /// Carries one item string, passed through as is.
    /// </summary>
    protected static void InvokeRpcRpcSetPresentShopItemToGet(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetPresentShopItemToGet called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        string item = reader.ReadString();
        player.RpcSetPresentShopItemToGet(item);
    }

    /// <summary>
    /// Carries a single bool result.
    /// </summary>
    protected static void InvokeRpcRpcDLCCheckDone(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcDLCCheckDone called on server.");
            return;
        }
        OnlinePlayer player = (OnlinePlayer)obj;
        // The bool is the only field after the network id, so one read consumes the whole payload.
        bool result = reader.ReadBoolean();
        player.RpcDLCCheckDone(result);
    }

    #endregion

    #region SERVER CODE - SEND INFORMATION TO CLIENT - RPCs

    /// <summary>
    /// Sends one string to clients under the RpcCallFunc id, using the same header layout as every
    /// call below.
    /// </summary>
    public void CallRpcCallFunc(string aData)
    {
        // Sending is allowed only while a server is active; on a process that is only a client,
        // the call is logged and nothing is written.
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCallFunc called on client.");
            return;
        }
        // Each call builds its own writer, so no buffer is shared between sends.
        NetworkWriter writer = new NetworkWriter();
        // Reserves the two-byte size slot at the front of the message. The length is filled in
        // when the writer is finished before sending, so this placeholder must be written first.
        writer.Write((short)0);
        // The message type routes the message to the remote-call dispatch on the receiving side.
        writer.Write(MsgType.Rpc);
        // The call id selects which InvokeRpc handler runs on the client. It is written packed, so
        // small ids take fewer bytes than a fixed int.
        writer.WritePackedUInt32((uint)kRpcRpcCallFunc);
        // The network id tells each client which spawned object the call targets.
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The payload follows the header; its encoding must match the reads in the client handler.
        writer.Write(aData);
        // Hands the finished writer to the base class on channel 0; the name string labels the
        // message.
        SendRPCInternal(writer, 0, "RpcCallFunc");
    }

    /// <summary>
    /// Sends the focused player string and the shared random seed, in that order.
    /// </summary>
    public void CallRpcStartOnlineMode(string aCurrentOnlinePlayerOnFocus, int aRandomSeed)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcStartOnlineMode called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcStartOnlineMode);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aCurrentOnlinePlayerOnFocus);
        // The seed is cast to uint for packed writing. Negative seeds become large unsigned values
        // and take the longest packed form, but the client's cast back to int restores them.
        writer.WritePackedUInt32((uint)aRandomSeed);
        SendRPCInternal(writer, 0, "RpcStartOnlineMode");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcOnlineError_EndOnlineMode()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnlineError_EndOnlineMode called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcOnlineError_EndOnlineMode);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcOnlineError_EndOnlineMode");
    }

    /// <summary>
    /// Sends the focused player string after the network id.
    /// </summary>
    public void CallRpcOnline_RestoreControlToPlayerOnFocus(string aCurrentOnlinePlayerOnFocus)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnline_RestoreControlToPlayerOnFocus called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcOnline_RestoreControlToPlayerOnFocus);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aCurrentOnlinePlayerOnFocus);
        SendRPCInternal(writer, 0, "RpcOnline_RestoreControlToPlayerOnFocus");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcInputLockWaitAction_Start()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInputLockWaitAction_Start called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcInputLockWaitAction_Start);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcInputLockWaitAction_Start");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcOnline_InputLockWaitAction_Unlock()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnline_InputLockWaitAction_Unlock called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcOnline_InputLockWaitAction_Unlock);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcOnline_InputLockWaitAction_Unlock");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcSetOnlinePlayers()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetOnlinePlayers called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcSetOnlinePlayers);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcSetOnlinePlayers");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcOnlineStartPopQuizIntroEvent()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnlineStartPopQuizIntroEvent called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcOnlineStartPopQuizIntroEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcOnlineStartPopQuizIntroEvent");
    }

    /// <summary>
    /// Sends the player index and the stat enum value as two packed integers.
    /// </summary>
    public void CallRpcPopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumToDecrease)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcPopQuizChooseAndDecreaseStat called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcPopQuizChooseAndDecreaseStat);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The index is written before the stat; the client handler reads them in the same order.
        writer.WritePackedUInt32((uint)aPlayerIndex);
        writer.WritePackedUInt32((uint)aStatEnumToDecrease);
        SendRPCInternal(writer, 0, "RpcPopQuizChooseAndDecreaseStat");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcTryFixOnlineInconsistency()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcTryFixOnlineInconsistency called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcTryFixOnlineInconsistency);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcTryFixOnlineInconsistency");
    }

    /// <summary>
    /// Sends the navigation mode, the event string and the event scene, each with its own encoding.
    /// </summary>
    public void CallRpcSetNavigationAndEvent(MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetNavigationAndEvent called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcSetNavigationAndEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The mode is written as a fixed four-byte int to match the ReadInt32 in the client
        // handler; writing it packed would break decoding on the client.
        writer.Write((int)aNavMode);
        writer.Write(aEventActive);
        // The scene is written packed, unlike the mode, and the client reads it with
        // ReadPackedUInt32 to match.
        writer.WritePackedUInt32((uint)aEventScene);
        SendRPCInternal(writer, 0, "RpcSetNavigationAndEvent");
    }

    /// <summary>
    /// Sends the header only, with no payload.
    /// </summary>
    public void CallRpcCheckFixOnlineInconsistency()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCheckFixOnlineInconsistency called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcCheckFixOnlineInconsistency);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(writer, 0, "RpcCheckFixOnlineInconsistency");
    }

    /// <summary>
    /// Sends the shop location enum value as one packed integer.
    /// </summary>
    public void CallRpcSetRandomShopLocationForThisTurn(int aEnumRandomShopLocation)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetRandomShopLocationForThisTurn called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcSetRandomShopLocationForThisTurn);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.WritePackedUInt32((uint)aEnumRandomShopLocation);
        SendRPCInternal(writer, 0, "RpcSetRandomShopLocationForThisTurn");
    }

    /// <summary>
    /// Sends the full per-turn cafeteria state in fifteen positional fields.
    /// </summary>
    public void CallRpcSetCafeteriaEventsAndNpcsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event, string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats, int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5, bool aIsNarratorPlotlineUnlocked)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetCafeteriaEventsAndNpcsForThisTurn called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The five table events are written first, one packed value per table, in table order.
        writer.WritePackedUInt32((uint)aTable1Event);
        writer.WritePackedUInt32((uint)aTable2Event);
        writer.WritePackedUInt32((uint)aTable3Event);
        writer.WritePackedUInt32((uint)aTable4Event);
        writer.WritePackedUInt32((uint)aTable5Event);
        // Each speaker list travels as one string, and the client receives it unchanged.
        writer.Write(aStringList_SpeakersPerTable);
        writer.Write(aStringList_SpeakersPerTableSeats);
        // The shop table and seat go between the speaker strings and the free-location strings, as
        // the client handler expects.
        writer.WritePackedUInt32((uint)aShopCafeteriaTableThisTurn);
        writer.WritePackedUInt32((uint)aShopCafeteriaSeat);
        writer.Write(aFreeLocationTable1);
        writer.Write(aFreeLocationTable2);
        writer.Write(aFreeLocationTable3);
        writer.Write(aFreeLocationTable4);
        writer.Write(aFreeLocationTable5);
        // The narrator flag is written last, matching the final read in the client handler.
        writer.Write(aIsNarratorPlotlineUnlocked);
        SendRPCInternal(writer, 0, "RpcSetCafeteriaEventsAndNpcsForThisTurn");
    }

    /// <summary>
    /// Sends the same cafeteria layout as the per-turn call, with a client id string added in
    /// front.
    /// </summary>
    public void CallRpcAskServerForCafeteriaData(string aClientId, int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event, string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats, int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5, bool aSavedNarratorPlotlineUnlocked)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAskServerForCafeteriaData called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcAskServerForCafeteriaData);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The client id is written before any cafeteria field, matching the handler's first read
        // after the header.
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aTable1Event);
        writer.WritePackedUInt32((uint)aTable2Event);
        writer.WritePackedUInt32((uint)aTable3Event);
        writer.WritePackedUInt32((uint)aTable4Event);
        writer.WritePackedUInt32((uint)aTable5Event);
        writer.Write(aStringList_SpeakersPerTable);
        writer.Write(aStringList_SpeakersPerTableSeats);
        writer.WritePackedUInt32((uint)aShopCafeteriaTableThisTurn);
        writer.WritePackedUInt32((uint)aShopCafeteriaSeat);
        writer.Write(aFreeLocationTable1);
        writer.Write(aFreeLocationTable2);
        writer.Write(aFreeLocationTable3);
        writer.Write(aFreeLocationTable4);
        writer.Write(aFreeLocationTable5);
        // The saved narrator flag closes the message in the same final position as the per-turn
        // flag.
        writer.Write(aSavedNarratorPlotlineUnlocked);
        SendRPCInternal(writer, 0, "RpcAskServerForCafeteriaData");
    }

    /// <summary>
    /// Sends a player color and a location as two packed enum values.
    /// </summary>
    public void CallRpcSetPlayerLocation(int aEnumPlayerColor, int aEnumPlayerLocation)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetPlayerLocation called on client.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Rpc);
        writer.WritePackedUInt32((uint)kRpcRpcSetPlayerLocation);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The color is written before the location; the client handler reads them in the same
        // order.
        writer.WritePackedUInt32((uint)aEnumPlayerColor);
        writer.WritePackedUInt32((uint)aEnumPlayerLocation);
        SendRPCInternal(writer, 0, "RpcSetPlayerLocation");
    }

    #endregion
}
