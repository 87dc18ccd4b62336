/*
 * Turns calls on an OnlinePlayer into command messages for the server, and turns messages that
 * arrive back into calls on the right OnlinePlayer. A CallCmd* sender runs on a client: outside an
 * active client it only logs, and otherwise it frames the command id, the object's netId and the
 * arguments, then hands the frame to SendCommandInternal on channel 0. An InvokeCmdCmd* handler
 * runs on the server and reads the same arguments back with matching readers before calling the
 * Cmd* method. The static k* ids are the only state the two sides share, so each id must hold its
 * value before its first send or dispatch. InvokeRpcRpcCallFunc makes the trip the other way, from
 * server to client, for RpcCallFunc.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The weaver-style glue the other pieces use: the command and RPC ids that OnlinePlayer.Registration.cs
/// assigns, the CallCmd* senders, the InvokeCmdCmd* handlers missing from OnlinePlayer_Modified.cs
/// and InvokeRpcRpcCallFunc. A sender writes the same frame as the CallRpc* senders, with the
/// command message type and this command's hash; its handler reads the arguments back in the
/// order they were written.
/// </summary>
public partial class OnlinePlayer : NetworkBehaviour
{
    /// <summary>
    /// Command ids, one per command. As static ints they start at 0, so a sender that runs before
    /// its id is set writes 0 as the hash. A sender and its handler must name the same field.
    /// </summary>
    private static int kCmdCmdCallFunc;
    /// <summary>
    /// This id and kCmdCmdCallFuncOnAllClientsQueue below are separate fields.
    /// CallCmdCallFuncOnallClients writes this one, and CallCmdCallFuncOnAllClientsQueue writes the
    /// Queue one.
    /// </summary>
    private static int kCmdCmdCallFuncOnallClients;
    private static int kCmdCmdCallFuncOnAllClientsQueue;
    private static int kCmdCmdStartOnlineMode;
    private static int kCmdCmdOnlineError_EndOnlineMode;
    private static int kCmdCmdActualRpcCallback;
    private static int kCmdCmdOnline_NotifyPlayerFocusChangeAction;
    private static int kCmdCmdOnline_ChangeFocusToPlayerColor;
    private static int kCmdCmdOnline_ChangeFocusToServer;
    private static int kCmdCmdOnline_RestoreControlToPlayerOnFocus;
    private static int kCmdCmdRpcLoadedSceneCallback;
    private static int kCmdCmdInputLockWaitAction_ReachStartPoint;
    private static int kCmdCmdOnline_InputLockWaitAction_Unlock;
    private static int kCmdCmdSetOnlinePlayers;
    private static int kCmdCmdInputSet;
    private static int kCmdCmdConfirmBlueData;
    private static int kCmdCmdConfirmGreenData;
    private static int kCmdCmdConfirmRedData;
    private static int kCmdCmdConfirmYellowData;
    private static int kCmdCmdConfirmPopQuizAnswer;
    private static int kCmdCmdStartPopQuiz;
    private static int kCmdCmdPopQuizChooseAndDecreaseStat;
    private static int kCmdCmdShowEventChoiceOptions;
    private static int kCmdCmdConfirmEventChoice;
    private static int kCmdCmdOnEventEnd;
    private static int kCmdCmdTryFixOnlineInconsistency;
    private static int kCmdCmdSetNavigationAndEvent;
    private static int kCmdCmdCheckFixOnlineInconsistency;
    private static int kCmdCmdSetRandomShopLocationForThisTurn;
    private static int kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn;
    private static int kCmdCmdAskServerForCafeteriaData;
    private static int kCmdCmdSetPlayerLocation;
    private static int kCmdCmdSetPlayerCafeteriaLocation;
    private static int kCmdCmdChooseStandardEvent;
    private static int kCmdCmdChooseSuitableEvent;
    private static int kCmdCmdChooseItemsAvailable;
    private static int kCmdCmdChooseChallenge;
    private static int kCmdCmdOnlineChangePlayerOrder;
    private static int kCmdCmdConfirmGoToPlayerOrderRandom;
    private static int kCmdCmdConfirmFinishPlayerOrderRandom;
    private static int kCmdCmdChoosePlayerOrderRandom;
    private static int kCmdCmdConfirmFinishPlayerOrderChallenge;
    private static int kCmdCmdChooseInteractiveWeekend;
    private static int kCmdCmdServerCalculateEndingsForPlayers;
    private static int kCmdCmdChooseEndingForPlayer;
    private static int kCmdCmdChooseFailureFinalEndingEvent;
    private static int kCmdCmdChooseSuccessFinalEndingEvent;
    private static int kCmdCmdChooseResultAwards;
    private static int kCmdCmdSetPresentShopItemToGet;
    private static int kCmdCmdDLCCheck;
    /// <summary>
    /// RPC ids, for messages the server sends to clients. Because the fields are static, every
    /// OnlinePlayer instance shares one value per RPC. kRpcRpcCallFunc goes with
    /// InvokeRpcRpcCallFunc below.
    /// </summary>
    private static int kRpcRpcCallFunc;
    private static int kRpcRpcStartOnlineMode;
    private static int kRpcRpcOnlineError_EndOnlineMode;
    private static int kRpcRpcOnline_RestoreControlToPlayerOnFocus;
    private static int kRpcRpcInputLockWaitAction_Start;
    private static int kRpcRpcOnline_InputLockWaitAction_Unlock;
    private static int kRpcRpcSetOnlinePlayers;
    private static int kRpcRpcOnlineStartPopQuizIntroEvent;
    private static int kRpcRpcPopQuizChooseAndDecreaseStat;
    private static int kRpcRpcTryFixOnlineInconsistency;
    private static int kRpcRpcSetNavigationAndEvent;
    private static int kRpcRpcCheckFixOnlineInconsistency;
    private static int kRpcRpcSetRandomShopLocationForThisTurn;
    private static int kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn;
    private static int kRpcRpcAskServerForCafeteriaData;
    private static int kRpcRpcSetPlayerLocation;
    private static int kRpcRpcSetPlayerCafeteriaLocation;
    private static int kRpcRpcChooseStandardEvent;
    private static int kRpcRpcChooseSuitableEvent;
    private static int kRpcRpcItemsAvailable;
    private static int kRpcRpcChooseChallenge;
    private static int kRpcRpcOnlineChangePlayerOrder;
    private static int kRpcRpcChoosePlayerOrderRandom;
    private static int kRpcRpcChooseInteractiveWeekend;
    private static int kRpcRpcCalculateEndingsForPlayers;
    private static int kRpcRpcChooseEndingForPlayer;
    private static int kRpcRpcChooseFailureFinalEndingEvent;
    private static int kRpcRpcChooseSuccessFinalEndingEvent;
    private static int kRpcRpcChooseResultAwards;
    private static int kRpcRpcSetPresentShopItemToGet;
    private static int kRpcRpcDLCCheckDone;

    /// <summary>
    /// Sends a client id and a call stack string. Every sender below follows this same sequence.
    /// Only the id field, the arguments and their encodings, and the name passed to
    /// SendCommandInternal change.
    /// </summary>
    public void CallCmdActualRpcCallback(string aClientId, string aCallstack)
    {
        // Commands go from a client to the server, so without an active client nothing is written
        // or sent. The caller gets no error back, only this log line.
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdActualRpcCallback called on server.");
            return;
        }
        // A new writer on each call, so no bytes from an earlier frame carry into this one.
        NetworkWriter writer = new NetworkWriter();
        // A zero short fills the frame's first two bytes, ahead of the message type. Without it
        // every later field would sit two bytes earlier than the receiver expects.
        writer.Write((short)0);
        // The message type marks the frame as a command, so it is dispatched to a command handler
        // and not to an RPC or other message handler.
        writer.Write(MsgType.Command);
        // The id is written packed, so its length in bytes depends on its value. The receiving
        // side finds the handler by this number.
        writer.WritePackedUInt32((uint)kCmdCmdActualRpcCallback);
        // The netId tells the server which networked object, and so which OnlinePlayer, runs the
        // command. It is read from this object's NetworkIdentity when the frame is built, so that
        // component must be on the object.
        writer.Write(GetComponent<NetworkIdentity>().netId);
        // The arguments start here, in the order the matching InvokeCmd* handler reads them back.
        writer.Write(aClientId);
        writer.Write(aCallstack);
        // The frame goes out on channel 0. The last argument names the command for the library.
        SendCommandInternal(writer, 0, "CmdActualRpcCallback");
    }

    /// <summary>
    /// Writes only the client id after the netId. InvokeCmdCmdAskServerForCafeteriaData reads that
    /// one string back.
    /// </summary>
    public void CallCmdAskServerForCafeteriaData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdAskServerForCafeteriaData called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdAskServerForCafeteriaData);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdAskServerForCafeteriaData");
    }

    /// <summary>
    /// Writes two strings, the client id and then the data. Because both are strings, writing them
    /// in the other order would still read without error and would only hand each value to the
    /// wrong parameter.
    /// </summary>
    public void CallCmdCallFuncOnAllClientsQueue(string aClientId, string aData)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCallFuncOnAllClientsQueue called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdCallFuncOnAllClientsQueue);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.Write(aData);
        SendCommandInternal(writer, 0, "CmdCallFuncOnAllClientsQueue");
    }

    /// <summary>
    /// Carries only the data string, with no client id in front. Its id is
    /// kCmdCmdCallFuncOnallClients, not the Queue id used in the sender above.
    /// </summary>
    public void CallCmdCallFuncOnallClients(string aData)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCallFuncOnallClients called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdCallFuncOnallClients);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aData);
        SendCommandInternal(writer, 0, "CmdCallFuncOnallClients");
    }

    /// <summary>
    /// Writes the client id only. InvokeCmdCmdCheckFixOnlineInconsistency reads it back with one
    /// ReadString.
    /// </summary>
    public void CallCmdCheckFixOnlineInconsistency(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCheckFixOnlineInconsistency called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdCheckFixOnlineInconsistency);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdCheckFixOnlineInconsistency");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdChooseChallenge reads that single string back.
    /// </summary>
    public void CallCmdChooseChallenge(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseChallenge called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseChallenge);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChooseChallenge");
    }

    /// <summary>
    /// The player color goes out as a fixed four-byte Int32, not packed, so its handler must use
    /// ReadInt32 before casting back to EPlayerColor. Casting an int to an enum does no check, so a
    /// value outside the enum arrives unchanged.
    /// </summary>
    public void CallCmdChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayer)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseEndingForPlayer called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseEndingForPlayer);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.Write((int)aPlayer);
        SendCommandInternal(writer, 0, "CmdChooseEndingForPlayer");
    }

    /// <summary>
    /// Writes the client id only. The success variant further down also writes an NPC string, so
    /// the two handlers read different layouts.
    /// </summary>
    public void CallCmdChooseFailureFinalEndingEvent(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseFailureFinalEndingEvent called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseFailureFinalEndingEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChooseFailureFinalEndingEvent");
    }

    /// <summary>
    /// Writes the client id only. InvokeCmdCmdChooseInteractiveWeekend reads it back with a single
    /// ReadString.
    /// </summary>
    public void CallCmdChooseInteractiveWeekend(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseInteractiveWeekend called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseInteractiveWeekend);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChooseInteractiveWeekend");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdChooseItemsAvailable reads it back.
    /// </summary>
    public void CallCmdChooseItemsAvailable(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseItemsAvailable called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseItemsAvailable);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChooseItemsAvailable");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdChoosePlayerOrderRandom reads it back.
    /// </summary>
    public void CallCmdChoosePlayerOrderRandom(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChoosePlayerOrderRandom called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChoosePlayerOrderRandom);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChoosePlayerOrderRandom");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdChooseResultAwards reads it back.
    /// </summary>
    public void CallCmdChooseResultAwards(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseResultAwards called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseResultAwards);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChooseResultAwards");
    }

    /// <summary>
    /// The location goes out packed, so a small value such as 3 fits in one byte. The int is cast
    /// to uint to be written and cast back to int when read. A negative value such as -1 travels as
    /// 4294967295 and comes back as -1, in the longest packed form.
    /// </summary>
    public void CallCmdChooseStandardEvent(string aClientId, int aEnumPlayerLocation)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseStandardEvent called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseStandardEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aEnumPlayerLocation);
        SendCommandInternal(writer, 0, "CmdChooseStandardEvent");
    }

    /// <summary>
    /// Writes the client id and then the NPC name, both strings.
    /// InvokeCmdCmdChooseSuccessFinalEndingEvent reads them in that order, so the NPC must stay
    /// second on both sides.
    /// </summary>
    public void CallCmdChooseSuccessFinalEndingEvent(string aClientId, string aNpc)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseSuccessFinalEndingEvent called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseSuccessFinalEndingEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.Write(aNpc);
        SendCommandInternal(writer, 0, "CmdChooseSuccessFinalEndingEvent");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdChooseSuitableEvent reads it back.
    /// </summary>
    public void CallCmdChooseSuitableEvent(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdChooseSuitableEvent called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdChooseSuitableEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdChooseSuitableEvent");
    }

    /// <summary>
    /// Writes the client id only. The Green, Red and Yellow senders below have the same layout and
    /// differ only in their id fields.
    /// </summary>
    public void CallCmdConfirmBlueData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmBlueData called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmBlueData);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdConfirmBlueData");
    }

    /// <summary>
    /// The choice index goes out packed after the client id, and the handler casts it back to int.
    /// A negative index comes through unchanged, as in the location example above.
    /// </summary>
    public void CallCmdConfirmEventChoice(string aClientId, int aChoiceSelected)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmEventChoice called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmEventChoice);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aChoiceSelected);
        SendCommandInternal(writer, 0, "CmdConfirmEventChoice");
    }

    /// <summary>
    /// Writes a player count and then all four color slots, all packed, whatever the count is. With
    /// two players the last two slots are still sent. The handler always reads five packed values
    /// after the client id, so this layout must never shrink.
    /// </summary>
    public void CallCmdConfirmFinishPlayerOrderChallenge(string aClientId, int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmFinishPlayerOrderChallenge called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmFinishPlayerOrderChallenge);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aPlayerNumber);
        writer.WritePackedUInt32((uint)aEnumPlayerColor1);
        writer.WritePackedUInt32((uint)aEnumPlayerColor2);
        writer.WritePackedUInt32((uint)aEnumPlayerColor3);
        writer.WritePackedUInt32((uint)aEnumPlayerColor4);
        SendCommandInternal(writer, 0, "CmdConfirmFinishPlayerOrderChallenge");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdConfirmFinishPlayerOrderRandom reads it back.
    /// </summary>
    public void CallCmdConfirmFinishPlayerOrderRandom(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmFinishPlayerOrderRandom called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmFinishPlayerOrderRandom);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdConfirmFinishPlayerOrderRandom");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdConfirmGoToPlayerOrderRandom reads it back.
    /// </summary>
    public void CallCmdConfirmGoToPlayerOrderRandom(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmGoToPlayerOrderRandom called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmGoToPlayerOrderRandom);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdConfirmGoToPlayerOrderRandom");
    }

    /// <summary>
    /// Writes the client id only. Its layout matches the Blue sender, and only
    /// kCmdCmdConfirmGreenData tells the two apart on the server.
    /// </summary>
    public void CallCmdConfirmGreenData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmGreenData called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmGreenData);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdConfirmGreenData");
    }

    /// <summary>
    /// Writes the player index and then the option, both packed after the client id. Both are ints
    /// in the same encoding, so only the handler reading them in this same sequence keeps them
    /// apart.
    /// </summary>
    public void CallCmdConfirmPopQuizAnswer(string aClientId, int aPlayerIndex, int aOption)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmPopQuizAnswer called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmPopQuizAnswer);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aPlayerIndex);
        writer.WritePackedUInt32((uint)aOption);
        SendCommandInternal(writer, 0, "CmdConfirmPopQuizAnswer");
    }

    /// <summary>
    /// Writes the client id only, and kCmdCmdConfirmRedData routes it to its own handler.
    /// </summary>
    public void CallCmdConfirmRedData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmRedData called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmRedData);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdConfirmRedData");
    }

    /// <summary>
    /// Writes the client id only, and kCmdCmdConfirmYellowData routes it to its own handler.
    /// </summary>
    public void CallCmdConfirmYellowData(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdConfirmYellowData called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdConfirmYellowData);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdConfirmYellowData");
    }

    /// <summary>
    /// Sends one bool and no client id. The bool takes a single byte and is read back with
    /// ReadBoolean.
    /// </summary>
    public void CallCmdDLCCheck(bool has)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdDLCCheck called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdDLCCheck);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(has);
        SendCommandInternal(writer, 0, "CmdDLCCheck");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdInputLockWaitAction_ReachStartPoint reads it
    /// back.
    /// </summary>
    public void CallCmdInputLockWaitAction_ReachStartPoint(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdInputLockWaitAction_ReachStartPoint called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdInputLockWaitAction_ReachStartPoint);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdInputLockWaitAction_ReachStartPoint");
    }

    /// <summary>
    /// Has no arguments, so the frame ends after the netId. The server learns only which object
    /// sent the command.
    /// </summary>
    public void CallCmdInputSet()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdInputSet called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdInputSet);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdInputSet");
    }

    /// <summary>
    /// The index of the event that ended goes out packed after the client id, and
    /// InvokeCmdCmdOnEventEnd reads it in that order.
    /// </summary>
    public void CallCmdOnEventEnd(string aClientId, int aEventEnded)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnEventEnd called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnEventEnd);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aEventEnded);
        SendCommandInternal(writer, 0, "CmdOnEventEnd");
    }

    /// <summary>
    /// Uses the same layout as CallCmdConfirmFinishPlayerOrderChallenge: a count and four packed
    /// color slots, all written even when fewer players take part.
    /// </summary>
    public void CallCmdOnlineChangePlayerOrder(string aClientId, int aNumberOfPlayers, int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnlineChangePlayerOrder called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnlineChangePlayerOrder);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aNumberOfPlayers);
        writer.WritePackedUInt32((uint)aEnumPlayerColorOrder1);
        writer.WritePackedUInt32((uint)aEnumPlayerColorOrder2);
        writer.WritePackedUInt32((uint)aEnumPlayerColorOrder3);
        writer.WritePackedUInt32((uint)aEnumPlayerColorOrder4);
        SendCommandInternal(writer, 0, "CmdOnlineChangePlayerOrder");
    }

    /// <summary>
    /// Has no arguments, so the frame ends after the netId.
    /// </summary>
    public void CallCmdOnlineError_EndOnlineMode()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnlineError_EndOnlineMode called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnlineError_EndOnlineMode);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdOnlineError_EndOnlineMode");
    }

    /// <summary>
    /// The color to focus goes out packed here, while CallCmdChooseEndingForPlayer writes its color
    /// as a fixed Int32. Each handler must use the reader that matches its own sender.
    /// </summary>
    public void CallCmdOnline_ChangeFocusToPlayerColor(int aEnumPlayerColorToFocus)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnline_ChangeFocusToPlayerColor called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnline_ChangeFocusToPlayerColor);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.WritePackedUInt32((uint)aEnumPlayerColorToFocus);
        SendCommandInternal(writer, 0, "CmdOnline_ChangeFocusToPlayerColor");
    }

    /// <summary>
    /// Has no arguments, so only the id and the netId are written.
    /// </summary>
    public void CallCmdOnline_ChangeFocusToServer()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnline_ChangeFocusToServer called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnline_ChangeFocusToServer);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdOnline_ChangeFocusToServer");
    }

    /// <summary>
    /// Has no arguments, so only the id and the netId are written.
    /// </summary>
    public void CallCmdOnline_InputLockWaitAction_Unlock()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnline_InputLockWaitAction_Unlock called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnline_InputLockWaitAction_Unlock);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdOnline_InputLockWaitAction_Unlock");
    }

    /// <summary>
    /// Has no arguments, so only the id and the netId are written.
    /// </summary>
    public void CallCmdOnline_NotifyPlayerFocusChangeAction()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnline_NotifyPlayerFocusChangeAction called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnline_NotifyPlayerFocusChangeAction);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdOnline_NotifyPlayerFocusChangeAction");
    }

    /// <summary>
    /// Has no arguments, so only the id and the netId are written.
    /// </summary>
    public void CallCmdOnline_RestoreControlToPlayerOnFocus()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdOnline_RestoreControlToPlayerOnFocus called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdOnline_RestoreControlToPlayerOnFocus);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdOnline_RestoreControlToPlayerOnFocus");
    }

    /// <summary>
    /// Writes the player index and then the excluded stat, both packed, with no client id in front
    /// of them.
    /// </summary>
    public void CallCmdPopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumExcluded)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdPopQuizChooseAndDecreaseStat called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdPopQuizChooseAndDecreaseStat);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.WritePackedUInt32((uint)aPlayerIndex);
        writer.WritePackedUInt32((uint)aStatEnumExcluded);
        SendCommandInternal(writer, 0, "CmdPopQuizChooseAndDecreaseStat");
    }

    /// <summary>
    /// Sends the loaded scene's name as its only string, with no client id.
    /// </summary>
    public void CallCmdRpcLoadedSceneCallback(string aLoadedScene)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdRpcLoadedSceneCallback called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdRpcLoadedSceneCallback);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aLoadedScene);
        SendCommandInternal(writer, 0, "CmdRpcLoadedSceneCallback");
    }

    /// <summary>
    /// Has no arguments, so the frame ends after the netId.
    /// </summary>
    public void CallCmdServerCalculateEndingsForPlayers()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdServerCalculateEndingsForPlayers called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdServerCalculateEndingsForPlayers);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdServerCalculateEndingsForPlayers");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdSetCafeteriaEventsAndNpcsForThisTurn reads it
    /// back.
    /// </summary>
    public void CallCmdSetCafeteriaEventsAndNpcsForThisTurn(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetCafeteriaEventsAndNpcsForThisTurn called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdSetCafeteriaEventsAndNpcsForThisTurn");
    }

    /// <summary>
    /// Mixes three encodings in order: the client id string, the navigation mode as a fixed Int32,
    /// the active event string, then the scene index packed. If the handler read the mode packed it
    /// would take the wrong number of bytes and misplace every field after it.
    /// </summary>
    public void CallCmdSetNavigationAndEvent(string aClientId, MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetNavigationAndEvent called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetNavigationAndEvent);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.Write((int)aNavMode);
        writer.Write(aEventActive);
        writer.WritePackedUInt32((uint)aEventScene);
        SendCommandInternal(writer, 0, "CmdSetNavigationAndEvent");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdSetOnlinePlayers reads it back.
    /// </summary>
    public void CallCmdSetOnlinePlayers(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetOnlinePlayers called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetOnlinePlayers);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdSetOnlinePlayers");
    }

    /// <summary>
    /// Writes the client id, the color packed, and then the cafeteria location as a string. The
    /// string is written last, so the packed color must be read before it.
    /// </summary>
    public void CallCmdSetPlayerCafeteriaLocation(string aClientId, int aEnumPlayerColor, string aPlayerCafeteriaLocation)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetPlayerCafeteriaLocation called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetPlayerCafeteriaLocation);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aEnumPlayerColor);
        writer.Write(aPlayerCafeteriaLocation);
        SendCommandInternal(writer, 0, "CmdSetPlayerCafeteriaLocation");
    }

    /// <summary>
    /// Writes the color and then the location, both packed. As two ints in the same encoding, they
    /// must keep this order on both sides.
    /// </summary>
    public void CallCmdSetPlayerLocation(string aClientId, int aEnumPlayerColor, int aEnumPlayerLocation)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetPlayerLocation called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetPlayerLocation);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aEnumPlayerColor);
        writer.WritePackedUInt32((uint)aEnumPlayerLocation);
        SendCommandInternal(writer, 0, "CmdSetPlayerLocation");
    }

    /// <summary>
    /// Writes two bools after the client id. Because both have the same type, writing them in the
    /// other order would still read without error but would swap the two flags.
    /// </summary>
    public void CallCmdSetPresentShopItemToGet(string aClientId, bool aIsBonestormUnlocked, bool aIsValerieDateUnlocked)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetPresentShopItemToGet called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetPresentShopItemToGet);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.Write(aIsBonestormUnlocked);
        writer.Write(aIsValerieDateUnlocked);
        SendCommandInternal(writer, 0, "CmdSetPresentShopItemToGet");
    }

    /// <summary>
    /// Writes the client id only, and InvokeCmdCmdSetRandomShopLocationForThisTurn reads it back.
    /// </summary>
    public void CallCmdSetRandomShopLocationForThisTurn(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetRandomShopLocationForThisTurn called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdSetRandomShopLocationForThisTurn);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        SendCommandInternal(writer, 0, "CmdSetRandomShopLocationForThisTurn");
    }

    /// <summary>
    /// The option scene index goes out packed after the client id.
    /// </summary>
    public void CallCmdShowEventChoiceOptions(string aClientId, int aOptionSceneIndex)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdShowEventChoiceOptions called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdShowEventChoiceOptions);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.WritePackedUInt32((uint)aOptionSceneIndex);
        SendCommandInternal(writer, 0, "CmdShowEventChoiceOptions");
    }

    /// <summary>
    /// Writes the client id and then the aIsServer bool as one byte.
    /// </summary>
    public void CallCmdStartOnlineMode(string aClientId, bool aIsServer)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdStartOnlineMode called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdStartOnlineMode);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        writer.Write(aClientId);
        writer.Write(aIsServer);
        SendCommandInternal(writer, 0, "CmdStartOnlineMode");
    }

    /// <summary>
    /// Has no arguments, so the frame ends after the netId.
    /// </summary>
    public void CallCmdStartPopQuiz()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdStartPopQuiz called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdStartPopQuiz);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdStartPopQuiz");
    }

    /// <summary>
    /// Has no arguments, so the frame ends after the netId.
    /// </summary>
    public void CallCmdTryFixOnlineInconsistency()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdTryFixOnlineInconsistency called on server.");
            return;
        }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write(MsgType.Command);
        writer.WritePackedUInt32((uint)kCmdCmdTryFixOnlineInconsistency);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(writer, 0, "CmdTryFixOnlineInconsistency");
    }

    /// <summary>
    /// Runs on the server for each incoming CmdSetOnlinePlayers. obj is the object that the frame's
    /// netId named, and the reader starts at the first argument. The cast throws if that object is
    /// not an OnlinePlayer.
    /// </summary>
    protected static void InvokeCmdCmdSetOnlinePlayers(NetworkBehaviour obj, NetworkReader reader)
    {
        // Commands are handled only on the server, so a process without an active server logs here
        // and the call is dropped.
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetOnlinePlayers called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetOnlinePlayers(reader.ReadString());
    }

    /// <summary>
    /// CallCmdInputSet writes no arguments, so nothing is read before the call.
    /// </summary>
    protected static void InvokeCmdCmdInputSet(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdInputSet called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdInputSet();
    }

    /// <summary>
    /// Reads the single client id string that CallCmdConfirmBlueData writes.
    /// </summary>
    protected static void InvokeCmdCmdConfirmBlueData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmBlueData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmBlueData(reader.ReadString());
    }

    /// <summary>
    /// Reads the single client id string that CallCmdConfirmGreenData writes.
    /// </summary>
    protected static void InvokeCmdCmdConfirmGreenData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmGreenData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmGreenData(reader.ReadString());
    }

    /// <summary>
    /// Reads the single client id string that CallCmdConfirmRedData writes.
    /// </summary>
    protected static void InvokeCmdCmdConfirmRedData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmRedData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmRedData(reader.ReadString());
    }

    /// <summary>
    /// Reads the single client id string that CallCmdConfirmYellowData writes.
    /// </summary>
    protected static void InvokeCmdCmdConfirmYellowData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmYellowData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmYellowData(reader.ReadString());
    }

    /// <summary>
    /// C# evaluates arguments left to right, so the first ReadPackedUInt32 yields the player index
    /// and the second yields the option. That is the order CallCmdConfirmPopQuizAnswer wrote them.
    /// </summary>
    protected static void InvokeCmdCmdConfirmPopQuizAnswer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmPopQuizAnswer called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmPopQuizAnswer(reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads nothing, matching a sender that writes no arguments.
    /// </summary>
    protected static void InvokeCmdCmdStartPopQuiz(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStartPopQuiz called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdStartPopQuiz();
    }

    /// <summary>
    /// Reads two packed values, the player index and then the excluded stat, with no client id
    /// before them.
    /// </summary>
    protected static void InvokeCmdCmdPopQuizChooseAndDecreaseStat(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdPopQuizChooseAndDecreaseStat called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdPopQuizChooseAndDecreaseStat((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads a string and then a packed int, the client id and then the option scene index.
    /// </summary>
    protected static void InvokeCmdCmdShowEventChoiceOptions(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdShowEventChoiceOptions called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdShowEventChoiceOptions(reader.ReadString(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the client id and then the packed choice. Casting back to int restores a negative
    /// choice, so 4294967295 becomes -1.
    /// </summary>
    protected static void InvokeCmdCmdConfirmEventChoice(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmEventChoice called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmEventChoice(reader.ReadString(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the client id and then the packed index of the event that ended.
    /// </summary>
    protected static void InvokeCmdCmdOnEventEnd(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnEventEnd called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnEventEnd(reader.ReadString(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads nothing, matching a sender that writes no arguments.
    /// </summary>
    protected static void InvokeCmdCmdTryFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdTryFixOnlineInconsistency called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdTryFixOnlineInconsistency();
    }

    /// <summary>
    /// Reads in the sender's exact order: a string, an Int32 cast to ENavigationMode with no range
    /// check, a string, and the packed scene index.
    /// </summary>
    protected static void InvokeCmdCmdSetNavigationAndEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetNavigationAndEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetNavigationAndEvent(reader.ReadString(), (MapNavigation.ENavigationMode)reader.ReadInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdCheckFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCheckFixOnlineInconsistency called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCheckFixOnlineInconsistency(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdSetRandomShopLocationForThisTurn(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetRandomShopLocationForThisTurn called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetRandomShopLocationForThisTurn(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdSetCafeteriaEventsAndNpcsForThisTurn(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetCafeteriaEventsAndNpcsForThisTurn called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetCafeteriaEventsAndNpcsForThisTurn(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdAskServerForCafeteriaData(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAskServerForCafeteriaData called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdAskServerForCafeteriaData(reader.ReadString());
    }

    /// <summary>
    /// Reads the client id and then two packed ints, the color first and the location second, in
    /// the order they were written.
    /// </summary>
    protected static void InvokeCmdCmdSetPlayerLocation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayerLocation called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayerLocation(reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the client id, the packed color and then the location string. This order of string,
    /// packed int and string matches the sender.
    /// </summary>
    protected static void InvokeCmdCmdSetPlayerCafeteriaLocation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayerCafeteriaLocation called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayerCafeteriaLocation(reader.ReadString(), (int)reader.ReadPackedUInt32(), reader.ReadString());
    }

    /// <summary>
    /// Reads the client id and then the packed location.
    /// </summary>
    protected static void InvokeCmdCmdChooseStandardEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseStandardEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseStandardEvent(reader.ReadString(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdChooseSuitableEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseSuitableEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseSuitableEvent(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdChooseItemsAvailable(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseItemsAvailable called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseItemsAvailable(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdChooseChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseChallenge called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseChallenge(reader.ReadString());
    }

    /// <summary>
    /// Reads the client id and then five packed values: the count followed by four color slots, all
    /// present whatever the count.
    /// </summary>
    protected static void InvokeCmdCmdOnlineChangePlayerOrder(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnlineChangePlayerOrder called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnlineChangePlayerOrder(reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdConfirmGoToPlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmGoToPlayerOrderRandom called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmGoToPlayerOrderRandom(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdConfirmFinishPlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmFinishPlayerOrderRandom called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmFinishPlayerOrderRandom(reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdChoosePlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChoosePlayerOrderRandom called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChoosePlayerOrderRandom(reader.ReadString());
    }

    /// <summary>
    /// Uses the same five packed reads as the change-order handler: the count, then four color
    /// slots.
    /// </summary>
    protected static void InvokeCmdCmdConfirmFinishPlayerOrderChallenge(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdConfirmFinishPlayerOrderChallenge called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdConfirmFinishPlayerOrderChallenge(reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdChooseInteractiveWeekend(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseInteractiveWeekend called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseInteractiveWeekend(reader.ReadString());
    }

    /// <summary>
    /// Reads nothing, matching a sender that writes no arguments.
    /// </summary>
    protected static void InvokeCmdCmdServerCalculateEndingsForPlayers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdServerCalculateEndingsForPlayers called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdServerCalculateEndingsForPlayers();
    }

    /// <summary>
    /// Reads the color with ReadInt32, because its sender writes it as a fixed Int32 and not
    /// packed.
    /// </summary>
    protected static void InvokeCmdCmdChooseEndingForPlayer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseEndingForPlayer called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseEndingForPlayer(reader.ReadString(), (NGameConstants.EPlayerColor)reader.ReadInt32());
    }

    /// <summary>
    /// Reads the one client id string. This variant carries no NPC.
    /// </summary>
    protected static void InvokeCmdCmdChooseFailureFinalEndingEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseFailureFinalEndingEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseFailureFinalEndingEvent(reader.ReadString());
    }

    /// <summary>
    /// Reads two strings, the client id and then the NPC, in the order
    /// CallCmdChooseSuccessFinalEndingEvent writes them.
    /// </summary>
    protected static void InvokeCmdCmdChooseSuccessFinalEndingEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseSuccessFinalEndingEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseSuccessFinalEndingEvent(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Reads the one client id string.
    /// </summary>
    protected static void InvokeCmdCmdChooseResultAwards(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdChooseResultAwards called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdChooseResultAwards(reader.ReadString());
    }

    /// <summary>
    /// Reads the client id and then two booleans. The first goes to the first flag parameter, as
    /// left-to-right argument evaluation guarantees.
    /// </summary>
    protected static void InvokeCmdCmdSetPresentShopItemToGet(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPresentShopItemToGet called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPresentShopItemToGet(reader.ReadString(), reader.ReadBoolean(), reader.ReadBoolean());
    }

    /// <summary>
    /// Reads the single boolean, with no client id before it.
    /// </summary>
    protected static void InvokeCmdCmdDLCCheck(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdDLCCheck called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdDLCCheck(reader.ReadBoolean());
    }

    /// <summary>
    /// Runs the other way from the handlers above: on a client, for an incoming RpcCallFunc, it
    /// reads the one string the server wrote.
    /// </summary>
    protected static void InvokeRpcRpcCallFunc(NetworkBehaviour obj, NetworkReader reader)
    {
        // RPCs are handled only on clients, so a process without an active client logs here and
        // drops the call.
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcCallFunc called on server.");
            return;
        }
        ((OnlinePlayer)obj).RpcCallFunc(reader.ReadString());
    }
}
