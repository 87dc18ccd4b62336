/*
 * Server-side senders that push game decisions from the host to every client copy of this player
 * object. Each public method does nothing but log an error if the server is not running. Otherwise
 * it builds one message: a fixed header, the id of the remote call, this object's netId, and then
 * the arguments in parameter order. It passes the message to SendRPCInternal on channel 0. No
 * state is kept between calls, and the receiving side must read the fields in exactly this order,
 * so the argument order is the wire format.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
    /// <summary>
    /// Sends a player's colour value and a location string.
    /// </summary>
    public void CallRpcSetPlayerCafeteriaLocation(int aEnumPlayerColor, string aPlayerCafeteriaLocation)
    {
        // On a client, or before the server has started, the call logs and returns without
        // sending. Callers get no return value or exception, so a skipped send is visible only in
        // the log.
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetPlayerCafeteriaLocation called on client.");
            return;
        }
        // Each call builds a new writer, so messages from separate calls never share a buffer.
        NetworkWriter networkWriter = new NetworkWriter();
        // The zero short and the 2 after it form the message header; 2 is the value UNET's MsgType
        // uses for Rpc messages.
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        // The per-call constant tells the receiver which handler to run, so it must match the
        // constant the receiving code checks.
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetPlayerCafeteriaLocation);
        // The netId makes the call land on the matching OnlinePlayer instance on each client
        // rather than on some other networked object.
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        // The int is cast to uint and packed. Small non-negative values such as 3 take one byte,
        // but -1 would wrap to 4294967295 and take five bytes.
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor);
        // The string goes after the colour, so the reader must take the packed uint first and then
        // the string.
        networkWriter.Write(aPlayerCafeteriaLocation);
        // Sends on channel index 0, the same channel every sender here uses.
        this.SendRPCInternal(networkWriter, 0, "RpcSetPlayerCafeteriaLocation");
    }

    /// <summary>
    /// Sends one server-chosen integer; the packed value is the only payload after the netId.
    /// </summary>
    public void CallRpcChooseStandardEvent(int aStandardEventChosenByServer)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseStandardEvent called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseStandardEvent);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aStandardEventChosenByServer);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseStandardEvent");
    }

    /// <summary>
    /// Same layout as the standard-event sender. The two messages differ only in their call
    /// constant, so the receiver tells them apart by that constant alone.
    /// </summary>
    public void CallRpcChooseSuitableEvent(int aEventChosenByServer)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseSuitableEvent called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseSuitableEvent);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosenByServer);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseSuitableEvent");
    }

    /// <summary>
    /// The item selection travels as one string. Any structure inside it is left for the receiving
    /// handler to parse.
    /// </summary>
    public void CallRpcItemsAvailable(string aItemsChosenString)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcItemsAvailable called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcItemsAvailable);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aItemsChosenString);
        this.SendRPCInternal(networkWriter, 0, "RpcItemsAvailable");
    }

    /// <summary>
    /// Sends one server-chosen challenge number as a packed uint.
    /// </summary>
    public void CallRpcChooseChallenge(int aChallengeChosenByServer)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseChallenge called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseChallenge);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aChallengeChosenByServer);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseChallenge");
    }

    /// <summary>
    /// The count is written first, and all four order slots are always written whatever the count.
    /// With 2 players, the third and fourth values are still sent and must still be read.
    /// </summary>
    public void CallRpcOnlineChangePlayerOrder(int aNumberOfPlayers, int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnlineChangePlayerOrder called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcOnlineChangePlayerOrder);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aNumberOfPlayers);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder1);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder2);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder3);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder4);
        this.SendRPCInternal(networkWriter, 0, "RpcOnlineChangePlayerOrder");
    }

    /// <summary>
    /// Same five-value layout as the order-change sender, under a different call constant, so both
    /// receivers must read five packed values.
    /// </summary>
    public void CallRpcChoosePlayerOrderRandom(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChoosePlayerOrderRandom called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChoosePlayerOrderRandom);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aPlayerNumber);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor1);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor2);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor3);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor4);
        this.SendRPCInternal(networkWriter, 0, "RpcChoosePlayerOrderRandom");
    }

    /// <summary>
    /// Writes five packed ints in parameter order. Swapping two arguments still compiles, because
    /// all are int, but the receiver would assign the wrong players.
    /// </summary>
    public void CallRpcChooseInteractiveWeekend(int aEventChosen, int aEnumPlayerToPlay, int aEnumInteractivePreviousPlayerToPlay2P, int aEnumInteractivePlayer1, int aEnumInteractivePlayer2)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseInteractiveWeekend called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseInteractiveWeekend);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosen);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerToPlay);
        networkWriter.WritePackedUInt32((uint)aEnumInteractivePreviousPlayerToPlay2P);
        networkWriter.WritePackedUInt32((uint)aEnumInteractivePlayer1);
        networkWriter.WritePackedUInt32((uint)aEnumInteractivePlayer2);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseInteractiveWeekend");
    }

    /// <summary>
    /// Writes eight strings in a fixed sequence. Because every argument is a string, a misordered
    /// call compiles cleanly and only the receiver's reads would go wrong.
    /// </summary>
    public void CallRpcCalculateEndingsForPlayers(string aPlayerOrder, string aPlayersWithSuccessOrSecret, string aPlayersEndings_P, string aPlayersEndings_E, string aSecretEndingsNpcs_P, string aSecretEndingsNpcs_E, string aPlayersEndingNpcChosen_P, string aPlayersEndingNpcChosen_N)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCalculateEndingsForPlayers called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCalculateEndingsForPlayers);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aPlayerOrder);
        networkWriter.Write(aPlayersWithSuccessOrSecret);
        networkWriter.Write(aPlayersEndings_P);
        networkWriter.Write(aPlayersEndings_E);
        networkWriter.Write(aSecretEndingsNpcs_P);
        networkWriter.Write(aSecretEndingsNpcs_E);
        networkWriter.Write(aPlayersEndingNpcChosen_P);
        networkWriter.Write(aPlayersEndingNpcChosen_N);
        this.SendRPCInternal(networkWriter, 0, "RpcCalculateEndingsForPlayers");
    }

    /// <summary>
    /// Writes the packed event number and then the string, so the receiver reads the uint before
    /// the string.
    /// </summary>
    public void CallRpcChooseEndingForPlayer(int aEventChosenByServer, string aSecretEndingLover)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseEndingForPlayer called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseEndingForPlayer);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosenByServer);
        networkWriter.Write(aSecretEndingLover);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseEndingForPlayer");
    }

    /// <summary>
    /// Same single-int layout as the success-ending sender below; only the call constant separates
    /// failure from success.
    /// </summary>
    public void CallRpcChooseFailureFinalEndingEvent(int aEventChosenByServer)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseFailureFinalEndingEvent called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseFailureFinalEndingEvent);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosenByServer);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseFailureFinalEndingEvent");
    }

    /// <summary>
    /// Sends the chosen success ending as a single packed uint after the netId.
    /// </summary>
    public void CallRpcChooseSuccessFinalEndingEvent(int aEventChosenByServer)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseSuccessFinalEndingEvent called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseSuccessFinalEndingEvent);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosenByServer);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseSuccessFinalEndingEvent");
    }

    /// <summary>
    /// Sends a player colour followed by three strings.
    /// </summary>
    public void CallRpcChooseResultAwards(NGameConstants.EPlayerColor aPlayer, string aPlayerAward, string aNpc, string aNpcAward)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseResultAwards called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseResultAwards);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        // The enum goes out through the plain int overload, as four fixed bytes rather than packed
        // like the other senders. The receiver must therefore use the matching fixed-width int
        // read here.
        networkWriter.Write((int)aPlayer);
        networkWriter.Write(aPlayerAward);
        networkWriter.Write(aNpc);
        networkWriter.Write(aNpcAward);
        this.SendRPCInternal(networkWriter, 0, "RpcChooseResultAwards");
    }

    /// <summary>
    /// Sends one string naming the present item, with nothing after it.
    /// </summary>
    public void CallRpcSetPresentShopItemToGet(string aPresentItemToGet)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetPresentShopItemToGet called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetPresentShopItemToGet);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aPresentItemToGet);
        this.SendRPCInternal(networkWriter, 0, "RpcSetPresentShopItemToGet");
    }

    /// <summary>
    /// Sends a single bool outcome to clients.
    /// </summary>
    public void CallRpcDLCCheckDone(bool result)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcDLCCheckDone called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcDLCCheckDone);
        networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
        // Written with the bool overload as a single value after the netId, so the receiver reads
        // a bool, not a packed int.
        networkWriter.Write(result);
        this.SendRPCInternal(networkWriter, 0, "RpcDLCCheckDone");
    }
}
