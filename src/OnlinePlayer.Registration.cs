/*
 * Sets up how OnlinePlayer takes part in UNET networking: it writes no serialized state of its
 * own, so its traffic goes through remote calls. A static constructor stores an integer id in each
 * kCmd and kRpc field. It then registers the matching Invoke handler under that id: fifty
 * client-to-server commands and thirty-one server-to-client RPCs. Last, it records the behaviour
 * with NetworkCRC. The constructor runs once, before the type is used, so every handler is in the
 * dispatch table before any message can name it. The serialize pair is empty on both sides, so
 * writing and reading this object's stream stay in step.
 */
using UnityEngine;
using UnityEngine.Networking;


public partial class OnlinePlayer : NetworkBehaviour
{
	#region PLAYER RELATED

	/// <summary>
	/// Returning false tells UNET that nothing was written and there are no changes to send. The
	/// forceAll flag, which is set on the first spawn, makes no difference here. Any state of this
	/// behaviour that peers need must travel through the commands and RPCs registered below, not
	/// through this stream.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // No dirty state is ever reported for this object.
        return false;
    }

    /// <summary>
    /// Reads nothing, to match OnSerialize, which writes nothing. If OnSerialize ever starts
    /// writing, this method must read the same values in the same order, for both values of
    /// initialState. Otherwise the reader falls out of step with the writer.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }

    /// <summary>
    /// C# runs this once, before the first OnlinePlayer is created or any static member is touched,
    /// so every handler exists before the first incoming message. Each block first stores an id in
    /// a static field and then registers the handler under that field's value. The store must come
    /// first, because the call reads the field, and a field with no other initializer still holds
    /// 0. For example, swapping the two lines of the first block would file InvokeCmdCmdCallFunc
    /// under 0 and leave -533941546 with no handler.
    /// </summary>
    static OnlinePlayer()
    {
	    // A command runs on the server when a client calls it. RegisterCommandDelegate files the
	    // handler in UNET's lookup table, keyed by this id. When the call arrives, the delegate
	    // receives the target behaviour and a NetworkReader positioned over the call's arguments.
	    kCmdCmdCallFunc = -533941546;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCallFunc, InvokeCmdCmdCallFunc);

	    // The id is the only thing that links an incoming message to its handler. All network
	    // behaviours share one table, so each id has to stay distinct from every other command and
	    // RPC id. A peer that still sends an old value after an id is changed here reaches no
	    // handler.
	    kCmdCmdCallFuncOnallClients = 1518712380;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCallFuncOnallClients, InvokeCmdCmdCallFuncOnallClients);

	    kCmdCmdCallFuncOnAllClientsQueue = 842903573;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCallFuncOnAllClientsQueue, InvokeCmdCmdCallFuncOnAllClientsQueue);

	    // StartOnlineMode is registered twice, as a command here and as an RPC further down, under
	    // different ids: 644546948 for the command and -614336786 for the RPC. The
	    // client-to-server call and the server-to-client call therefore dispatch to separate
	    // handlers.
	    kCmdCmdStartOnlineMode = 644546948;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdStartOnlineMode, InvokeCmdCmdStartOnlineMode);

	    kCmdCmdOnlineError_EndOnlineMode = -367164333;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnlineError_EndOnlineMode, InvokeCmdCmdOnlineError_EndOnlineMode);

	    kCmdCmdActualRpcCallback = 170854600;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdActualRpcCallback, InvokeCmdCmdActualRpcCallback);

	    kCmdCmdOnline_NotifyPlayerFocusChangeAction = -1509081572;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_NotifyPlayerFocusChangeAction, InvokeCmdCmdOnline_NotifyPlayerFocusChangeAction);

	    kCmdCmdOnline_ChangeFocusToPlayerColor = -1407737129;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_ChangeFocusToPlayerColor, InvokeCmdCmdOnline_ChangeFocusToPlayerColor);

	    kCmdCmdOnline_ChangeFocusToServer = -1963113394;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_ChangeFocusToServer, InvokeCmdCmdOnline_ChangeFocusToServer);

	    // RestoreControlToPlayerOnFocus also has both a command and an RPC. The focus commands
	    // just above it, NotifyPlayerFocusChangeAction, ChangeFocusToPlayerColor and
	    // ChangeFocusToServer, have no RPC of the same name in this table.
	    kCmdCmdOnline_RestoreControlToPlayerOnFocus = -14498826;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_RestoreControlToPlayerOnFocus, InvokeCmdCmdOnline_RestoreControlToPlayerOnFocus);

	    kCmdCmdRpcLoadedSceneCallback = 1586749531;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdRpcLoadedSceneCallback, InvokeCmdCmdRpcLoadedSceneCallback);

	    kCmdCmdInputLockWaitAction_ReachStartPoint = -1987407186;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdInputLockWaitAction_ReachStartPoint, InvokeCmdCmdInputLockWaitAction_ReachStartPoint);

	    // InputLockWaitAction_Unlock likewise has both directions. The ReachStartPoint command
	    // just above it has no RPC of the same name, and the RPC list instead has an
	    // InputLockWaitAction_Start entry that has no command.
	    kCmdCmdOnline_InputLockWaitAction_Unlock = -244128261;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_InputLockWaitAction_Unlock, InvokeCmdCmdOnline_InputLockWaitAction_Unlock);

	    kCmdCmdSetOnlinePlayers = -670122191;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetOnlinePlayers, InvokeCmdCmdSetOnlinePlayers);

	    kCmdCmdInputSet = 109797580;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdInputSet, InvokeCmdCmdInputSet);

	    // The four colour-named Confirm commands each get their own id and handler, and none of
	    // them has an RPC counterpart. A message for one colour can only reach that colour's
	    // handler.
	    kCmdCmdConfirmBlueData = -346795280;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmBlueData, InvokeCmdCmdConfirmBlueData);

	    kCmdCmdConfirmGreenData = -2018380031;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmGreenData, InvokeCmdCmdConfirmGreenData);

	    kCmdCmdConfirmRedData = 1779648143;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmRedData, InvokeCmdCmdConfirmRedData);

	    kCmdCmdConfirmYellowData = 1646733066;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmYellowData, InvokeCmdCmdConfirmYellowData);

	    kCmdCmdConfirmPopQuizAnswer = 1633033048;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmPopQuizAnswer, InvokeCmdCmdConfirmPopQuizAnswer);

	    kCmdCmdStartPopQuiz = 1284755480;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdStartPopQuiz, InvokeCmdCmdStartPopQuiz);

	    kCmdCmdPopQuizChooseAndDecreaseStat = -864991648;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdPopQuizChooseAndDecreaseStat, InvokeCmdCmdPopQuizChooseAndDecreaseStat);

	    kCmdCmdShowEventChoiceOptions = -1444298572;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdShowEventChoiceOptions, InvokeCmdCmdShowEventChoiceOptions);

	    kCmdCmdConfirmEventChoice = -311934577;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmEventChoice, InvokeCmdCmdConfirmEventChoice);

	    kCmdCmdOnEventEnd = -185815436;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnEventEnd, InvokeCmdCmdOnEventEnd);

	    // TryFixOnlineInconsistency and CheckFixOnlineInconsistency, registered a few blocks
	    // apart, both have RPCs of the same name further down. Each of the four entries keeps its
	    // own id.
	    kCmdCmdTryFixOnlineInconsistency = -50668686;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdTryFixOnlineInconsistency, InvokeCmdCmdTryFixOnlineInconsistency);

	    kCmdCmdSetNavigationAndEvent = 467281189;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetNavigationAndEvent, InvokeCmdCmdSetNavigationAndEvent);

	    kCmdCmdCheckFixOnlineInconsistency = 1584729087;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCheckFixOnlineInconsistency, InvokeCmdCmdCheckFixOnlineInconsistency);

	    kCmdCmdSetRandomShopLocationForThisTurn = -1659448984;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetRandomShopLocationForThisTurn, InvokeCmdCmdSetRandomShopLocationForThisTurn);

	    kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn = -1774274270;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn, InvokeCmdCmdSetCafeteriaEventsAndNpcsForThisTurn);

	    kCmdCmdAskServerForCafeteriaData = 1748459045;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdAskServerForCafeteriaData, InvokeCmdCmdAskServerForCafeteriaData);

	    kCmdCmdSetPlayerLocation = 444254372;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayerLocation, InvokeCmdCmdSetPlayerLocation);

	    kCmdCmdSetPlayerCafeteriaLocation = -723942078;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayerCafeteriaLocation, InvokeCmdCmdSetPlayerCafeteriaLocation);

	    kCmdCmdChooseStandardEvent = 1705133042;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseStandardEvent, InvokeCmdCmdChooseStandardEvent);

	    kCmdCmdChooseSuitableEvent = 1033206536;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseSuitableEvent, InvokeCmdCmdChooseSuitableEvent);

	    // Registration keys only on the id. The command ChooseItemsAvailable and the RPC
	    // ItemsAvailable are therefore unrelated entries in this table, whatever their names
	    // suggest.
	    kCmdCmdChooseItemsAvailable = 189762420;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseItemsAvailable, InvokeCmdCmdChooseItemsAvailable);

	    kCmdCmdChooseChallenge = 513671416;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseChallenge, InvokeCmdCmdChooseChallenge);

	    kCmdCmdOnlineChangePlayerOrder = 680322550;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnlineChangePlayerOrder, InvokeCmdCmdOnlineChangePlayerOrder);

	    // These two player-order Confirm commands, and ConfirmFinishPlayerOrderChallenge below
	    // them, exist only as commands. ChoosePlayerOrderRandom and OnlineChangePlayerOrder are
	    // the only player-order names that appear in both lists.
	    kCmdCmdConfirmGoToPlayerOrderRandom = 1269724289;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmGoToPlayerOrderRandom, InvokeCmdCmdConfirmGoToPlayerOrderRandom);

	    kCmdCmdConfirmFinishPlayerOrderRandom = 567167601;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmFinishPlayerOrderRandom, InvokeCmdCmdConfirmFinishPlayerOrderRandom);

	    kCmdCmdChoosePlayerOrderRandom = 931883941;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChoosePlayerOrderRandom, InvokeCmdCmdChoosePlayerOrderRandom);

	    kCmdCmdConfirmFinishPlayerOrderChallenge = -1976037387;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmFinishPlayerOrderChallenge, InvokeCmdCmdConfirmFinishPlayerOrderChallenge);

	    kCmdCmdChooseInteractiveWeekend = 2139352624;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseInteractiveWeekend, InvokeCmdCmdChooseInteractiveWeekend);

	    kCmdCmdServerCalculateEndingsForPlayers = -1653617306;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdServerCalculateEndingsForPlayers, InvokeCmdCmdServerCalculateEndingsForPlayers);

	    kCmdCmdChooseEndingForPlayer = -2020738952;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseEndingForPlayer, InvokeCmdCmdChooseEndingForPlayer);

	    kCmdCmdChooseFailureFinalEndingEvent = 1112540124;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseFailureFinalEndingEvent, InvokeCmdCmdChooseFailureFinalEndingEvent);

	    kCmdCmdChooseSuccessFinalEndingEvent = 1815543893;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseSuccessFinalEndingEvent, InvokeCmdCmdChooseSuccessFinalEndingEvent);

	    kCmdCmdChooseResultAwards = -621546626;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseResultAwards, InvokeCmdCmdChooseResultAwards);

	    kCmdCmdSetPresentShopItemToGet = 1096426661;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPresentShopItemToGet, InvokeCmdCmdSetPresentShopItemToGet);

	    // This is the last of the fifty command registrations. The DLC entry on the RPC side is
	    // named DLCCheckDone and is registered last of all.
	    kCmdCmdDLCCheck = -1459501695;
	    RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdDLCCheck, InvokeCmdCmdDLCCheck);

	    // RPCs flow the other way, from the server to clients. RegisterRpcDelegate files each one
	    // in the same shared table, marked as an RPC. There are thirty-one of them, fewer than the
	    // commands, so several commands have no RPC of the same name.
	    kRpcRpcCallFunc = -585326420;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCallFunc, InvokeRpcRpcCallFunc);

	    kRpcRpcStartOnlineMode = -614336786;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcStartOnlineMode, InvokeRpcRpcStartOnlineMode);

	    kRpcRpcOnlineError_EndOnlineMode = -380093123;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnlineError_EndOnlineMode, InvokeRpcRpcOnlineError_EndOnlineMode);

	    kRpcRpcOnline_RestoreControlToPlayerOnFocus = -823774004;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnline_RestoreControlToPlayerOnFocus, InvokeRpcRpcOnline_RestoreControlToPlayerOnFocus);

	    kRpcRpcInputLockWaitAction_Start = 403414041;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcInputLockWaitAction_Start, InvokeRpcRpcInputLockWaitAction_Start);

	    kRpcRpcOnline_InputLockWaitAction_Unlock = -855436059;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnline_InputLockWaitAction_Unlock, InvokeRpcRpcOnline_InputLockWaitAction_Unlock);

	    kRpcRpcSetOnlinePlayers = -1040812281;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetOnlinePlayers, InvokeRpcRpcSetOnlinePlayers);

	    kRpcRpcOnlineStartPopQuizIntroEvent = 1723492303;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnlineStartPopQuizIntroEvent, InvokeRpcRpcOnlineStartPopQuizIntroEvent);

	    kRpcRpcPopQuizChooseAndDecreaseStat = 520482102;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcPopQuizChooseAndDecreaseStat, InvokeRpcRpcPopQuizChooseAndDecreaseStat);

	    kRpcRpcTryFixOnlineInconsistency = -63597476;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcTryFixOnlineInconsistency, InvokeRpcRpcTryFixOnlineInconsistency);

	    kRpcRpcSetNavigationAndEvent = -27663601;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetNavigationAndEvent, InvokeRpcRpcSetNavigationAndEvent);

	    kRpcRpcCheckFixOnlineInconsistency = 2045063785;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCheckFixOnlineInconsistency, InvokeRpcRpcCheckFixOnlineInconsistency);

	    kRpcRpcSetRandomShopLocationForThisTurn = -1263526594;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetRandomShopLocationForThisTurn, InvokeRpcRpcSetRandomShopLocationForThisTurn);

	    kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn = 1711417848;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn, InvokeRpcRpcSetCafeteriaEventsAndNpcsForThisTurn);

	    kRpcRpcAskServerForCafeteriaData = 1735530255;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcAskServerForCafeteriaData, InvokeRpcRpcAskServerForCafeteriaData);

	    kRpcRpcSetPlayerLocation = 1837763470;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayerLocation, InvokeRpcRpcSetPlayerLocation);

	    kRpcRpcSetPlayerCafeteriaLocation = -1124734568;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayerCafeteriaLocation, InvokeRpcRpcSetPlayerCafeteriaLocation);

	    kRpcRpcChooseStandardEvent = 837579868;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseStandardEvent, InvokeRpcRpcChooseStandardEvent);

	    kRpcRpcChooseSuitableEvent = 165653362;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseSuitableEvent, InvokeRpcRpcChooseSuitableEvent);

	    kRpcRpcItemsAvailable = -950701613;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcItemsAvailable, InvokeRpcRpcItemsAvailable);

	    kRpcRpcChooseChallenge = -745212318;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseChallenge, InvokeRpcRpcChooseChallenge);

	    kRpcRpcOnlineChangePlayerOrder = 1779749216;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnlineChangePlayerOrder, InvokeRpcRpcOnlineChangePlayerOrder);

	    kRpcRpcChoosePlayerOrderRandom = 2031310607;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChoosePlayerOrderRandom, InvokeRpcRpcChoosePlayerOrderRandom);

	    kRpcRpcChooseInteractiveWeekend = 1861840902;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseInteractiveWeekend, InvokeRpcRpcChooseInteractiveWeekend);

	    kRpcRpcCalculateEndingsForPlayers = -1891777767;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCalculateEndingsForPlayers, InvokeRpcRpcCalculateEndingsForPlayers);

	    kRpcRpcChooseEndingForPlayer = 1779283554;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseEndingForPlayer, InvokeRpcRpcChooseEndingForPlayer);

	    // The failure and success ending RPC ids sit numerically close to their command ids, for
	    // example 1112540124 against 1112553414. They are still different values, and dispatch
	    // depends only on exact equality.
	    kRpcRpcChooseFailureFinalEndingEvent = 1112553414;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseFailureFinalEndingEvent, InvokeRpcRpcChooseFailureFinalEndingEvent);

	    kRpcRpcChooseSuccessFinalEndingEvent = 1815557183;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseSuccessFinalEndingEvent, InvokeRpcRpcChooseSuccessFinalEndingEvent);

	    kRpcRpcChooseResultAwards = -372437548;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseResultAwards, InvokeRpcRpcChooseResultAwards);

	    kRpcRpcSetPresentShopItemToGet = -2099113969;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPresentShopItemToGet, InvokeRpcRpcSetPresentShopItemToGet);

	    kRpcRpcDLCCheckDone = 617269113;
	    RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcDLCCheckDone, InvokeRpcRpcDLCCheckDone);
	    // This step runs after every delegate is in place. It records the name "OnlinePlayer" with
	    // channel 0 in the NetworkCRC script table, which UNET can compare between client and
	    // server when the script CRC check is enabled.
	    NetworkCRC.RegisterBehaviour("OnlinePlayer", 0);
    }

    #endregion PLAYER_RELATED
}
