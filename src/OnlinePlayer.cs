using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public partial class OnlinePlayer : NetworkBehaviour {
	private bool mInconsistencyFixFlag = false;

	private NetworkFunctionManager nFM;//Only on Awake, which only happens for players on Lobby, but needs to be before anything else... ugh... Well, that is only causing problems in Editor anyways... right?.
	private QueuedOnlineFunctionManager queuedFunctionManager;
	private OnHoverBuffer mOnHoverBuffer;

	private int mDLCCount;

	private ControlledRpcTracker tracker;
	
	void Awake()
	{
    	// The player object survives scene loads, for example into Prologue_Start.
    	DontDestroyOnLoad (gameObject);

		// This must exist before any Rpc or Command decodes data, because every dispatch goes
		// through it.
		nFM = new NetworkFunctionManager(typeof(OnlinePlayer), this);
		
		mOnHoverBuffer = gameObject.AddComponent<OnHoverBuffer>();
		
		mOnHoverBuffer.SetPlayer(this);
	}
	
	//Do not use anywhere but inside the "NetworkFunction*" functions.
	[ClientRpc]
	public void RpcCallFunc(string aData){
		// Decodes the named function and its arguments and invokes it on this object.
		nFM.DecodeAndDispatch(aData);
	}

	[Command]
	private void CmdCallFunc(string aData){
		nFM.DecodeAndDispatch(aData);
	}
			
	[Command]
	private void CmdCallFuncOnallClients(string aData){
		
		// Relays a client's encoded call to all clients without going through the queue or the
		// fence.
		CallRpcCallFunc(aData);		
	}
	
	///<summary>
	///Called by a client to request a RpcCallFunc(...) call, but on all clients (including itself).
	///This is necessary because the UNet system doesn't know the client object until it is in
	///its final form (meaning, after it has been instantiated and destroyed on network spawn).
	///Even a server has to call its own client Rpc function this way (because servers can be clients themselves).
	///</summary>
	[Command]
	private void CmdCallFuncOnAllClientsQueue(string aClientId, string aData){
		
		// Every request is queued first. It is dispatched right away only when no non-input
		// callbacks are pending and the RPC fence is down. Otherwise it waits in the queue until
		// DequeueAndCallControlled is called.
		queuedFunctionManager.Enqueue(this, aClientId, aData);
		
		if(
			! GeneralManager.Instance.IsWaitingForNonInputRpcCallbacks() &&
			! tracker.IsRPCFenceActive()
		){
			queuedFunctionManager.DequeueAndCallControlled();
		}
	}
	
	private bool AreAllClientsReady(){
		if(
			GeneralManager.Instance.AreAllClientsReady() !=
			! tracker.IsRPCFenceActive()
		){
			Debug.LogErrorFormat("GeneralManager ready does not match RPC Fence Active");
		}

		// The tracker's fence decides readiness. A disagreement with GeneralManager is only logged
		// and does not change the result.
		return ! tracker.IsRPCFenceActive();
	}
	
	public bool HasControlledQueue(){
		return queuedFunctionManager.HasControlledQueue();
	}
	
	public void DequeueAndCallControlled(){
		queuedFunctionManager.DequeueAndCallControlled();
	}

	#region Manage online modes and errors
	//Also called by clients (via LobbyManagerFull).
	public void StartOnlineMode(string aClientId, bool aIsServer){
		SteamWrapper.Instance.ClearInLobby();

		GeneralManager.Instance.IsInOnlineMode = true;

		InputManager.Instance.IsFullyDisabled = true;
		
		//Only run on client objects.
		if(isLocalPlayer){
			// Only the local player object registers itself. Acknowledgements are later sent
			// through LocalOnlinePlayer.
			GeneralManager.Instance.LocalOnlinePlayer = this;
			GeneralManager.Instance.IsOnlineServer = isServer;

			GeneralManager.Instance.AddLocalOnlinePlayer();
			
			CallCmdStartOnlineMode(aClientId, aIsServer);
		}
	}
	
	[Command]
	private void CmdStartOnlineMode(string aClientId, bool aIsServer){
		GeneralManager.Instance.IsInOnlineMode = true;
		GeneralManager.Instance.ResetCurrentOnlineClientOnFocus();
		
		int tTotalReadyPlayers = 0;
		// Only non-null connections that are marked ready count toward the total passed to
		// InitOnlinePlayer.
		for(int i = 0; i < NetworkServer.connections.Count; i++){
			if(
				NetworkServer.connections[i] != null &&
				NetworkServer.connections[i].isReady
			){
				tTotalReadyPlayers++;
			}
		}

		switch(GeneralManager.Instance.InitOnlinePlayer(aClientId, aIsServer, tTotalReadyPlayers)){
		case NGameConstants.EInitOnlinePlayerOutcome.ErrorWithPlayers:
			//If this happens, something went really wrong on the client CmdEnd... function.
			OnlineError_EndOnlineMode();
			break;

		case NGameConstants.EInitOnlinePlayerOutcome.ReadyToStartGame:
			// The server picks the seed and stores it before broadcasting, so it uses the same
			// value as every client. Millisecond only yields 0 to 999, so there are at most 1000
			// distinct seeds.
			GeneralManager.Instance.OnlineRandomSeedSynced = System.DateTime.Now.Millisecond;
			CallRpcStartOnlineMode(GeneralManager.Instance.GetCurrentOnlineClientOnFocus(), GeneralManager.Instance.OnlineRandomSeedSynced);
			GeneralManager.Instance.LoadSceneDirectly("Prologue_Start");
			break;
		}
	}
	
	//Called on local client of LocalPlayer.
	[ClientRpc]
	private void RpcStartOnlineMode(string aCurrentOnlinePlayerOnFocus, int aRandomSeed){
		GeneralManager.Instance.OnlineRandomSeedSynced = aRandomSeed;
		
		// Input is enabled only on the client whose guid matches the focused client id. Every
		// other client stays disabled.
		InputManager.Instance.IsFullyDisabled = (aCurrentOnlinePlayerOnFocus != Network.player.guid);
	}

	public void OnlineError_EndOnlineMode(){
		GeneralManager.Instance.IsInOnlineMode = false;
		
		//This should run only on the client-side.
		CallCmdOnlineError_EndOnlineMode();
	}

	[Command]
	private void CmdOnlineError_EndOnlineMode(){
		//Only runs on server object.

		GeneralManager.Instance.IsInOnlineMode = false;
		GeneralManager.Instance.ResetOnlinePlayers();
		
		CallRpcOnlineError_EndOnlineMode();
	}
	
	[ClientRpc]
	private void RpcOnlineError_EndOnlineMode(){
		//Runs only on client-side.
		

		//This is done by the server, but we are doing it from the client to make sure it happens.
		LobbyManager_Specific.Instance.NetworkManagerShutdown();

		
		GeneralManager.Instance.IsInOnlineMode = false;
		GeneralManager.Instance.SetOnlineFatalError();
		GeneralManager.Instance.LoadSceneWithLoading("Logo");
	}
	#endregion

	#region Client-side only functions
	/// <summary>
	/// Static, so it can end the session without an OnlinePlayer instance. It clears the online
	/// flag before and after the lobby teardown.
	/// </summary>
	public static void DestroyAndEndOnlineMode(){
		GeneralManager.Instance.IsInOnlineMode = false;
		LobbyManager_Specific.Instance.DestroyAndEndOnlineMode();
		
		GeneralManager.Instance.IsInOnlineMode = false;
		GeneralManager.Instance.ResetOnlinePlayers();
		
		GeneralManager.Instance.DestroyOnlineStuff();
	}
	
	public bool CheckOnline(){
		// Input stays disabled on success. The caller waits for the round trip before control is
		// restored.
		InputManager.Instance.IsFullyDisabled = true;
		
		//If of the two player object was destroyed, it ends the game while the other is still waiting for a callback.
		if(! GeneralManager.Instance.IsInOnlineMode){
			GeneralManager.Instance.LogToFileOrConsole("ERROR! GeneralManager not in online mode!", true, false);
			InputManager.Instance.IsFullyDisabled = false;
			
			GeneralManager.Instance.ResetOnlinePlayers();
			LobbyManager_Specific.Instance.NetworkManagerShutdown();
			
			GeneralManager.Instance.SetOnlineFatalError();
			GeneralManager.Instance.LoadSceneWithLoading("Logo");
			
			// The object is destroyed and false is returned, so callers must stop sending.
			Destroy(gameObject);
			return false;
		}
		
		return true;
	}

	private void CmdRpcCallback(string aClientId){

		// StackTrace(1) skips this frame, so the trace sent to the tracker begins at the RPC that
		// is acknowledging.
		System.Diagnostics.StackTrace tStackTrace = new System.Diagnostics.StackTrace(1);
		CallCmdActualRpcCallback(aClientId, tStackTrace.ToString());
	}
	
	//Also runs on local client objects.
	[Command]
	private void CmdActualRpcCallback(string aClientId, string aCallstack){
		//Only on server.
		tracker.ReceiveRPCCallback(aClientId, aCallstack);

		//Works with the methods to manage/wait for callback functions in GeneralManager.
		GeneralManager.Instance.ReceiveRpcCallback(aClientId);
	}
	#endregion
	
	#region Online Input Manager
	public void Online_NotifyPlayerFocusChangeAction(){
		InputManager.Instance.IsFullyDisabled = true;
		// Input is disabled until the server decides who gets focus next.
		CallCmdOnline_NotifyPlayerFocusChangeAction(); //Run only on local player object.
	}
	
	[Command]
	private void CmdOnline_NotifyPlayerFocusChangeAction(){
		//Only called on server side.
		//Everyone gets this callback, but only the next right player gets access to input.
		GeneralManager.Instance.AdvanceOnlinePlayerWithFocus();
	}
	
	
	public void Online_ChangeFocusToPlayerColor(NGameConstants.EPlayerColor aPlayerColorToFocus){
		InputManager.Instance.IsFullyDisabled = true;
		CallCmdOnline_ChangeFocusToPlayerColor((int) aPlayerColorToFocus);
	}
	
	[Command]
	private void CmdOnline_ChangeFocusToPlayerColor(int aEnumPlayerColorToFocus){
		// The enum is sent as an int and cast back here. Both ends must agree on its values.
		GeneralManager.Instance.ChangeOnlineFocusToPlayerColor((NGameConstants.EPlayerColor) aEnumPlayerColorToFocus); //Server.
	}
	
	public void Online_ChangeFocusToServer(){
		InputManager.Instance.IsFullyDisabled = true;
		CallCmdOnline_ChangeFocusToServer(); //Run only on local player object.
	}
	
	[Command]
	private void CmdOnline_ChangeFocusToServer(){
		//The server should be the one enabling the var to client objects once they are instantiated.
		GeneralManager.Instance.ChangeOnlineFocusToServer(); //Runs only on server.
	}
	
	
	public void Online_RestoreControlToPlayerOnFocus(){
		CallCmdOnline_RestoreControlToPlayerOnFocus();
	}
	
	[Command]
	private void CmdOnline_RestoreControlToPlayerOnFocus(){
		if(GeneralManager.Instance.IsWaitingForRpcCallbacks()){
			// Input is locked for everyone while callbacks are still outstanding. The coroutine
			// below hands control back once they clear.
			CallRpcOnline_RestoreControlToPlayerOnFocus(string.Empty);
			
			//Wait X seconds before checking again, if why losing control was a delayed Callback.
			StartCoroutine(CoWaitAndRestoreControlToPlayerOnFocus());
		}
		else{
			CallRpcOnline_RestoreControlToPlayerOnFocus(GeneralManager.Instance.GetCurrentOnlineClientOnFocus());
		}
	}
	
	[ClientRpc]
	private void RpcOnline_RestoreControlToPlayerOnFocus(string aCurrentOnlinePlayerOnFocus){
		// An empty id matches no guid, so this call disables input on every client.
		InputManager.Instance.IsFullyDisabled = (aCurrentOnlinePlayerOnFocus != Network.player.guid);
	}

	private IEnumerator CoWaitAndRestoreControlToPlayerOnFocus(){
		while(GeneralManager.Instance.IsWaitingForRpcCallbacks()){
			yield return null;
		}

		//Wait 1 more second waiting for any Commands requested to do actions, like going to a minigame by clicking on the button and closing the win screen.
		yield return new WaitForSeconds(1.0f);

		//After the wait, check again if it is no longer waiting.
		if(! GeneralManager.Instance.IsWaitingForRpcCallbacks()){
			CallRpcOnline_RestoreControlToPlayerOnFocus(GeneralManager.Instance.GetCurrentOnlineClientOnFocus());
		}
		else{//We waited for one second, but it is still waiting?? Lets try waiting again.
			// If callbacks are still pending after the extra second, the Command is sent again.
			// That path starts a fresh wait coroutine.
			Online_RestoreControlToPlayerOnFocus();
		}
	}

	[Command]
	public void CmdRpcLoadedSceneCallback(string aLoadedScene){
		//Only on server.
		
		//Works with the methods to manage/wait for callback functions in GeneralManager.
		GeneralManager.Instance.ReceiveRpcLoadedSceneCallback(aLoadedScene);
	}
	#endregion
	
	#region Online InputLock
	public void Online_InputLockWaitAction_ReachStartPoint(){
		//This may run on a player object that was destroyed when it waits for all rpc callbacks.
		if(
			! CheckOnline()
		){
			return;
		}
	
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>IL>> Send InputLock (" + Network.player.guid + ")");
		// This client's guid is sent so the server can count its input-lock callback.
		CallCmdInputLockWaitAction_ReachStartPoint(Network.player.guid);
	}
	
	[Command]
	private void CmdInputLockWaitAction_ReachStartPoint(string aClientId){
		//Only on server.
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("<<IL<< RECEIVED InputLock from: " + aClientId);
		
		if(GeneralManager.Instance.CheckInputLockedCallbacks()){
			// Once every input-lock callback has arrived, the counter is reset before the lock is
			// broadcast. This client's callback is then counted after the reset.
			GeneralManager.Instance.ResetRpcInputLockCallbackCounter(false); //'ReceiveRpcCallbacks counter will get to 0 in IL' || RpcInputLockWaitAction_Start has it's own RPC callbacks.
			CallRpcInputLockWaitAction_Start();
			GeneralManager.Instance.ReceiveRpcInputLockCallback();
		}
		else{
			GeneralManager.Instance.ReceiveRpcInputLockCallback();
		}
	}
	
	[ClientRpc]
	private void RpcInputLockWaitAction_Start(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==IL== RPC Input locked. " + Network.player.guid);
		
		GeneralManager.Instance.IsInputLocked = true;
	}
	
	
	[Command]
	public void CmdOnline_InputLockWaitAction_Unlock(){
		CallRpcOnline_InputLockWaitAction_Unlock();
	}
	
	[ClientRpc]
	private void RpcOnline_InputLockWaitAction_Unlock(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==IL== RPC Input UNlocked. " + Network.player.guid);
		
		GeneralManager.Instance.IsInputLocked = false;
	}
	#endregion
	
	#region Online Actions
	public void N_OnClickButton(string aClientId, string aGOName){
		if(! CheckOnline()){
			return;
		}
		
		//LOCKnLOAD: Use server to force a reliable RPC call to all objects.
		CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcOnClickButton", aClientId, aGOName));
	}
	
	[NetworkFunction]
	private void RpcOnClickButton(string aClientId, string aGOName){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);

		// The acknowledgement goes out before the click is replayed. The client that made the
		// click skips the replay, because its own click already happened locally.
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);


		//Don't try to send a runnning function when it's being skipped!!!
		if(Network.player.guid != aClientId){

			//Check if button exists first.
			UIButton tButton = GeneralManager.Instance.GetOnlineButtonByName(aGOName);
			if(tButton != null){
				tButton.OnClick();
			}
			else{
				// If the button is not in the scene yet, the click is stored as pending instead of
				// being dropped.
				GeneralManager.Instance.SetPendingOnlineButtonClick(aGOName);
			}
		}
	}
	
	public void N_SetButtonState(string aClientId, string aGOName, int aStateEnum, bool aImmediateState){
		//LOCKnLOAD: Use server to force a reliable RPC call to all objects.
		CallCmdCallFuncOnallClients(nFM.EncodeAndTransmit("RpcSetButtonState", aClientId, aGOName, aStateEnum, aImmediateState));
	}
	
	[NetworkFunction]
	private void RpcSetButtonState(string aClientId, string aGOName, int aStateEnum, bool aImmediateState){
		if(Network.player.guid != aClientId){

			//Check if button exists first.
			UIButton tButton = GeneralManager.Instance.GetOnlineButtonByName(aGOName);
			if(tButton != null){
				tButton.SetState((UIButtonColor.State)aStateEnum, aImmediateState);
			}
			else{
				// A missing button keeps its state as pending, in the same way as clicks.
				GeneralManager.Instance.SetPendingOnlineButtonState(aGOName, aStateEnum, aImmediateState);
			}
		}
	}
	
	public void N_SetUITriggerHover(string aClientId, string aGOName, bool aIsHoverOver){
		// Hover changes go through the buffer rather than straight to the network. The buffer is
		// given this player in Awake.
		mOnHoverBuffer.SetHoverObject(aClientId, aGOName, aIsHoverOver);
	}

	public void SendHoverState(string aClientId, string aGOName, bool aIsHoverOver){
		//LOCKnLOAD: We need to make sure RPCs are guaranteed for hover, we can't just keep waiting until we get new events for objects.
		CallCmdCallFuncOnallClients(nFM.EncodeAndTransmit("RpcSetUITriggerHover", aClientId, aGOName, aIsHoverOver));
	}
	
	[NetworkFunction]
	private void RpcSetUITriggerHover(string aClientId, string aGOName, bool aIsHoverOver){
		if(Network.player.guid != aClientId){

			//Check if trigger exists first.
			UIEventTrigger tTrigger = GeneralManager.Instance.GetOnlineUITriggerByName(aGOName);
			if(tTrigger != null){
				tTrigger.OnHover(aIsHoverOver);
			}
			else{
				GeneralManager.Instance.SetPendingOnlineUITriggerState(aGOName, aIsHoverOver);
			}
		}
	}
	#endregion
	
	#region Prologue Preparation
	public void N_WaitAndSetPlayers(){
		InputManager.Instance.IsFullyDisabled = true;
		
		//Prevent player2 (non-server) from getting in here.
		if(isServer && ! PrepareGameManager.Instance.ArePlayersSet()){
			
			// One tracker and one queue are created on the server and shared by every OnlinePlayer
			// object, so all objects gate on the same fence. Queued calls and AreAllClientsReady
			// depend on these fields being set first.
			tracker = new ControlledRpcTracker(GeneralManager.Instance.GetNumberOfUniqueOnlinePlayers());

			queuedFunctionManager = new QueuedOnlineFunctionManager(tracker);

			OnlinePlayer[] tPlayers = FindObjectsOfType<OnlinePlayer>();

			for(int i = 0; i < tPlayers.Length; i++){

				tPlayers[i].tracker = tracker;
				tPlayers[i].queuedFunctionManager = queuedFunctionManager;
			}

			StartCoroutine(CoWaitAndSetPlayers());
		}
	}
	
	private IEnumerator CoWaitAndSetPlayers(){
		//Wait for all callbacks first.... There are only two. That is why we are waiting for a class attribute in GeneralManager.
		while(! GeneralManager.Instance.IsOnlineSceneAllClientsLoaded()){
			yield return null;
		}
		
		//Wait 2 seconds to make sure no more RPCs from the start of the game are sent (or being sent (so need the extra time)).
		yield return new WaitForSeconds(2.0f);
		
		//All Rpcs should get cleared by now, and no more RPCs from loading scene are coming.
		CallRpcSetOnlinePlayers();
	}
	
	[ClientRpc]
	private void RpcSetOnlinePlayers(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);

		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		//Prevent player2 (non-server) from getting in here.
		if(isServer && ! PrepareGameManager.Instance.ArePlayersSet()){
			StartCoroutine(CoSetOnlinePlayers());
		}
	}
	
	private IEnumerator CoSetOnlinePlayers(){
		while(! AreAllClientsReady()){
			yield return null;
		}
		// One extra frame after readiness, for slow clients.
		yield return null; //Extra startup time for slow clients.
		

		if(! CheckOnline()){
			yield break;
		}

		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdSetOnlinePlayers(Network.player.guid);
	}
	
	[Command]
	private void CmdSetOnlinePlayers(string aClientId){
		//On Server only.
		
		string tStringCall = string.Empty;
		
		switch(GeneralManager.Instance.GetNumberOfOnlinePlayers()){
		case 2:
			//Set back this client first!
			tStringCall = nFM.EncodeAndTransmit("RpcSetPlayers_2");
			break;


		case 3:
			tStringCall = nFM.EncodeAndTransmit("RpcSetPlayers_3");
			break;


		case 4:
			tStringCall = nFM.EncodeAndTransmit("RpcSetPlayers_4");
			break;
		}
		
		CallCmdCallFuncOnAllClientsQueue(aClientId, tStringCall);
	}
	#region OnlineCallbacks
	public void N_SetPlayers_2(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetPlayers_2"));
	}
	
	[NetworkFunction]
	private void RpcSetPlayers_2(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);

		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
		PrepareGameManager.Instance.L_SetPlayers_2();
	}

	public void N_SetPlayers_3(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetPlayers_3"));
	}
	
	[NetworkFunction]
	private void RpcSetPlayers_3(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);

		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
		PrepareGameManager.Instance.L_SetPlayers_3();
	}

	public void N_SetPlayers_4(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetPlayers_4"));
	}
	
	[NetworkFunction]
	private void RpcSetPlayers_4(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);

		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
		PrepareGameManager.Instance.L_SetPlayers_4();
	}
	#endregion
	
	
	public void N_WaitAndShowGameMode(){
		//Only in server!
		if(isServer){
			
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");
			
			StartCoroutine(CoWaitAndShowGameMode());
		}
	}
	
	private IEnumerator CoWaitAndShowGameMode(){
		//Wait for all callbacks first.... There are only two. That is why we are waiting for a class attribute in GeneralManager.
		while(! AreAllClientsReady()){
			yield return null;
		}
		
		if(! CheckOnline()){
			yield break;
		}
		
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcShowGameMode"));
	}
	
	[NetworkFunction]
	private void RpcShowGameMode(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
		
		PrepareGameManager.Instance.ShowGameMode();
	}
	
	public void N_WaitAndShowControllerMode(){
		//Only in server!
		if(isServer){
			
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");
			
			StartCoroutine(CoWaitAndShowControllerMode());
		}
	}
	
	private IEnumerator CoWaitAndShowControllerMode(){
		//Wait for all callbacks first.... There are only two. That is why we are waiting for a class attribute in GeneralManager.
		while(! AreAllClientsReady()){
			yield return null;
		}
		
		if(! CheckOnline()){
			yield break;
		}
		
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcShowControllerMode"));
	}
	
	[NetworkFunction]
	private void RpcShowControllerMode(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
		
		PrepareGameManager.Instance.ShowControllerMode();
	}
	
	public void N_WaitAndStartPrologueEvent(){

		StartCoroutine(SendCmdInputSetWhenHasFocus());
	}

	private IEnumerator SendCmdInputSetWhenHasFocus(){
		bool inputSet = false;

		while(!inputSet){
			// Polls once per frame until local input is enabled. The Command is then sent exactly
			// once.
			yield return true;
			if(!InputManager.Instance.IsFullyDisabled){
				inputSet = true;
				CallCmdInputSet();
			}
		}
	}
	
	//Call by the client with focus to set the value that synchronizes starting the event (this method can be called by repeating clients!).
	[Command]
	public void CmdInputSet(){
		
		//Check if this object is running online on current client.
		if(this != GeneralManager.Instance.LocalOnlinePlayer){
			//Not the same, send an update/request to the local client version of the object.
			GeneralManager.Instance.LocalOnlinePlayer.CallCmdInputSet();

			return;
		}

		GeneralManager.Instance.AdvanceOnlineClientWithFocus();
		
		// Only the client that now has focus starts the prologue wait.
		if(GeneralManager.Instance.GetCurrentOnlineClientOnFocus() == Network.player.guid){
			//On local client of focused player.
			StartCoroutine(CoWaitAndStartPrologueEvent());
		}
	}

	private IEnumerator CoWaitAndStartPrologueEvent(){
		//Wait for all callbacks first.... There are only two. That is why we are waiting for a class attribute in GeneralManager.
		while(! AreAllClientsReady()){
			yield return null;
		}
		
		if(! CheckOnline()){
			yield break;
		}
		
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcStartPrologueEvent"));
	}
	
	[NetworkFunction]
	private void RpcStartPrologueEvent(){
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
		
		PrepareGameManager.Instance.StartPrologueEvent();
	}


	public void N_SetCurrentPlayerCharacter_Blue(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetCurrentPlayer", (int)NGameConstants.EPlayerColor.Blue));
		
	}

	[NetworkFunction]
	private void RpcSetCurrentPlayer(int playerColor)
	{
		// The color travels as an int, so enum values must match on every client.
		NGameConstants.EPlayerColor pc = (NGameConstants.EPlayerColor)playerColor;
		switch(pc){
			case NGameConstants.EPlayerColor.Blue:
				PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Blue();
				break;
			case NGameConstants.EPlayerColor.Green:
				PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Green();
				break;
			case NGameConstants.EPlayerColor.Red:
				PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Red();
				break;
			case NGameConstants.EPlayerColor.Yellow:
				PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Yellow();
				break;
			default:
			Debug.LogError("Unknown player color: " + pc);
				return;
		}

		// The acknowledgement is sent only after a known color has been applied. An unknown value
		// returns without acknowledging.
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	public void N_SetCurrentPlayerCharacter_Green(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetCurrentPlayer", (int)NGameConstants.EPlayerColor.Green));
	}
	
	public void N_SetCurrentPlayerCharacter_Red(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetCurrentPlayer", (int)NGameConstants.EPlayerColor.Red));
	}
	
	public void N_SetCurrentPlayerCharacter_Yellow(){
		if(! CheckOnline()){
			return;
		}
		
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcSetCurrentPlayer", (int)NGameConstants.EPlayerColor.Yellow));
	}


	#endregion
}
