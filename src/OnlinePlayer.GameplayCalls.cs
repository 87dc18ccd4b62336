/*
 * Keeps turn-based gameplay in step across networked players by routing pop quiz steps, event
 * scenes and choices, cafeteria and shop setup, challenges and state repair through the server and
 * replaying them on every client. A flow starts at a public N_ method, passes through a [Command]
 * that runs on the server, and ends either in a [ClientRpc] or in a [NetworkFunction] method. For
 * the latter, the method name and arguments go through nFM.EncodeAndTransmit and are queued for
 * all clients by CallCmdCallFuncOnAllClientsQueue. Random picks such as questions, events, shop
 * items and coin flips are made once on the server and broadcast, so every client passes identical
 * values to the manager singletons' L_ or Online methods. Queued handlers acknowledge through
 * CmdRpcCallback, and server coroutines wait on AreAllClientsReady before sending the next
 * broadcast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/*
 * Solving the problem of permanently moved object:
 * "You can only get the new transform for an object that is not a network prefab instance if you have chenged its position from a non-authority client."
 * -> Create network-relative movement methods
 */
public partial class OnlinePlayer : NetworkBehaviour
{
    #region Pop quiz
    #region Intro
    /// <summary>
    /// Each client receives this ClientRpc, but only the server's copy acts, and only while the
    /// intro has not played yet, so the intro sequence is driven from the server alone.
    /// </summary>
    [ClientRpc]
    void RpcOnlineStartPopQuizIntroEvent()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        if (isServer && !PopQuizManager_Intro.Instance.IsIntroEventPlayed())
        {
            if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")"); }
            StartCoroutine(CoPlayPopQuizIntroEvent());
        }
    }

    /// <summary>
    /// Server-side coroutine. It waits until AreAllClientsReady reports true and then waits one
    /// more frame before broadcasting.
    /// </summary>
    IEnumerator CoPlayPopQuizIntroEvent()
    {
        while (!AreAllClientsReady()) { yield return null; }

        yield return null;  // To let the Callback finish first

        // If CheckOnline fails after the wait, nothing is broadcast and the intro does not start.
        if (!CheckOnline()) { yield break; }

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcPlayPopQuizIntroEvent"));
        // The random value is drawn on the server so every client receives the same number;
        // integer Random.Range excludes its upper bound, so it lies between int.MinValue and
        // int.MaxValue - 1. It goes through CallCmdCallFuncOnallClients, not the queued route, and
        // carries no client id.
        CallCmdCallFuncOnallClients(nFM.EncodeAndTransmit("RpcSetEventSyncedRandom", Random.Range(int.MinValue, int.MaxValue)));
        #endregion Broadcast decoded function
    }

    /// <summary>
    /// Runs on each client when the queued intro entry arrives.
    /// </summary>
    [NetworkFunction]
    void RpcPlayPopQuizIntroEvent()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        // The acknowledgment goes through GeneralManager's LocalOnlinePlayer rather than this,
        // because this handler may run on another player's object, and a Command can only be sent
        // from the object the local client has authority over.
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        PopQuizManager_Intro.Instance.L_StartPopQuizIntroEvent();
    }
    #endregion Intro

    /// <summary>
    /// The answer is not applied locally here. It reaches every client, the caller included, only
    /// through the server's queued broadcast.
    /// </summary>
    public void N_ConfirmPopQuizAnswer(int aPlayerIndex, int aOption)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }

        CallCmdConfirmPopQuizAnswer(Network.player.guid, aPlayerIndex, aOption);
    }

    /// <summary>
    /// Runs on the server. It calls Online_NotifyPlayerFocusChangeAction before queuing, and the
    /// queued entry is tagged with the requester's aClientId, not the server's guid.
    /// </summary>
    [Command]
    void CmdConfirmPopQuizAnswer(string aClientId, int aPlayerIndex, int aOption)
    {
        Online_NotifyPlayerFocusChangeAction();

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmPopQuizAnswer", aPlayerIndex, aOption));
        #endregion Broadcast decoded function
    }

    /// <summary>
    /// aPlayerIndex and aOption arrive exactly as the requesting client sent them and reach
    /// PopQuizManager unchanged.
    /// </summary>
    [NetworkFunction]
    void RpcConfirmPopQuizAnswer(int aPlayerIndex, int aOption)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        PopQuizManager.Instance.L_ConfirmPopQuizAnswer(aPlayerIndex, aOption);
    }

    /// <summary>
    /// No server Command sits in between: the calling client queues the step broadcast itself,
    /// tagged with its own guid.
    /// </summary>
    public void N_AdvanceStepPopQuiz()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcAdvanceStepPopQuiz", Network.player.guid));
        #endregion Broadcast decoded function
    }

    /// <summary>
    /// The local step runs before the acknowledgment, the reverse of the other queued handlers
    /// here, so CmdRpcCallback goes out only after L_AdvanceStepPopQuiz returns.
    /// </summary>
    [NetworkFunction]
    void RpcAdvanceStepPopQuiz()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }
        
        PopQuizManager.Instance.L_AdvanceStepPopQuiz();

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    /// <summary>
    /// Every caller disables all input at once, but only the server instance starts the wait
    /// coroutine that drives the quiz start.
    /// </summary>
    public void N_WaitAndStartPopQuiz()
    {
        InputManager.Instance.IsFullyDisabled = true;

        if (isServer)
        {
            if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")"); }
            StartCoroutine(CoWaitToStartPopQuiz());
        }        
    }

    /// <summary>
    /// Server wait in two stages: first until IsOnlineSceneAllClientsLoaded is true, then a fixed
    /// two seconds, before the start request is queued to all clients.
    /// </summary>
    IEnumerator CoWaitToStartPopQuiz()
    {
        while (!GeneralManager.Instance.IsOnlineSceneAllClientsLoaded()) { yield return null; }

        yield return new WaitForSeconds(2f); // Because the login and scene loading may take some time, we make sure every client has loaded and call this OnlinePlayerManager to start the resetting

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcWaitAndStartPopQuiz"));
        #endregion Broadcast decoded function
    }

    /// <summary>
    /// Each client acknowledges. The server's copy also starts CoStartPopQuiz, which waits for
    /// those acknowledgments before the quiz content is picked.
    /// </summary>
    [NetworkFunction]
    void RpcWaitAndStartPopQuiz()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        if (isServer)
        {
            StartCoroutine(CoStartPopQuiz());
        }
    }

    /// <summary>
    /// Waits for every client to be ready plus half a second, checks CheckOnline again, and then
    /// asks the server to pick the quiz content.
    /// </summary>
    IEnumerator CoStartPopQuiz()
    {
        while (!AreAllClientsReady()) { yield return null; }

        yield return new WaitForSeconds(.5f); // To let the Callback finish first

        if (!CheckOnline()) { yield break; }

        CallCmdStartPopQuiz();
    }

    /// <summary>
    /// The server picks all quiz content in one go so every client shows the same questions. It
    /// picks four question indices, three answer indices for questions 1 and 2 and six for
    /// questions 3 and 4, which makes 4 + 3 + 3 + 6 + 6 = 22 integers.
    /// </summary>
    [Command]
    void CmdStartPopQuiz()
    {
        int lQuestionIndex1; int lAnswerIndex1_1; int lAnswerIndex1_2; int lAnswerIndex1_3;
        int lQuestionIndex2; int lAnswerIndex2_1; int lAnswerIndex2_2; int lAnswerIndex2_3;
        int lQuestionIndex3; int lAnswerIndex3_1; int lAnswerIndex3_2; int lAnswerIndex3_3; int lAnswerIndex3_4; int lAnswerIndex3_5; int lAnswerIndex3_6;
        int lQuestionIndex4; int lAnswerIndex4_1; int lAnswerIndex4_2; int lAnswerIndex4_3; int lAnswerIndex4_4; int lAnswerIndex4_5; int lAnswerIndex4_6;

        PopQuizManager.Instance.Online_PrecalculateQuestionIndices(
            out lQuestionIndex1, out lAnswerIndex1_1, out lAnswerIndex1_2, out lAnswerIndex1_3,
            out lQuestionIndex2, out lAnswerIndex2_1, out lAnswerIndex2_2, out lAnswerIndex2_3,
            out lQuestionIndex3, out lAnswerIndex3_1, out lAnswerIndex3_2, out lAnswerIndex3_3, out lAnswerIndex3_4, out lAnswerIndex3_5, out lAnswerIndex3_6,
            out lQuestionIndex4, out lAnswerIndex4_1, out lAnswerIndex4_2, out lAnswerIndex4_3, out lAnswerIndex4_4, out lAnswerIndex4_5, out lAnswerIndex4_6
            );

        // The 22 values are queued positionally. Their order must match the parameter order of
        // RpcStartPopQuiz and of Online_SetPrecalculatedQuestionIndices, or answers would attach
        // to the wrong questions.
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcStartPopQuiz",
            lQuestionIndex1, lAnswerIndex1_1, lAnswerIndex1_2, lAnswerIndex1_3,
            lQuestionIndex2, lAnswerIndex2_1, lAnswerIndex2_2, lAnswerIndex2_3,
            lQuestionIndex3, lAnswerIndex3_1, lAnswerIndex3_2, lAnswerIndex3_3, lAnswerIndex3_4, lAnswerIndex3_5, lAnswerIndex3_6,
            lQuestionIndex4, lAnswerIndex4_1, lAnswerIndex4_2, lAnswerIndex4_3, lAnswerIndex4_4, lAnswerIndex4_5, lAnswerIndex4_6));
    }

    /// <summary>
    /// Receives the 22 indices in the order they were queued. The indices are stored before
    /// L_StartQuiz is called so the quiz starts from the server's selection, and the acknowledgment
    /// is sent last.
    /// </summary>
    [NetworkFunction]
    void RpcStartPopQuiz(int aQuestionIndex1, int aAnswerIndex1_1, int aAnswerIndex1_2, int aAnswerIndex1_3,
        int aQuestionIndex2, int aAnswerIndex2_1, int aAnswerIndex2_2, int aAnswerIndex2_3,
        int aQuestionIndex3, int aAnswerIndex3_1, int aAnswerIndex3_2, int aAnswerIndex3_3, int aAnswerIndex3_4, int aAnswerIndex3_5, int aAnswerIndex3_6,
        int aQuestionIndex4, int aAnswerIndex4_1, int aAnswerIndex4_2, int aAnswerIndex4_3, int aAnswerIndex4_4, int aAnswerIndex4_5, int aAnswerIndex4_6)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        PopQuizManager.Instance.Online_SetPrecalculatedQuestionIndices(
            aQuestionIndex1, aAnswerIndex1_1, aAnswerIndex1_2, aAnswerIndex1_3,
            aQuestionIndex2, aAnswerIndex2_1, aAnswerIndex2_2, aAnswerIndex2_3,
            aQuestionIndex3, aAnswerIndex3_1, aAnswerIndex3_2, aAnswerIndex3_3, aAnswerIndex3_4, aAnswerIndex3_5, aAnswerIndex3_6,
            aQuestionIndex4, aAnswerIndex4_1, aAnswerIndex4_2, aAnswerIndex4_3, aAnswerIndex4_4, aAnswerIndex4_5, aAnswerIndex4_6);
        PopQuizManager.Instance.L_StartQuiz();        

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    /// <summary>
    /// Goes to the server without a CheckOnline test. The stat to lower for aPlayerIndex is chosen
    /// by the server, not by the caller.
    /// </summary>
    public void N_PopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumExcluded)
    {
        CallCmdPopQuizChooseAndDecreaseStat(aPlayerIndex, aStatEnumExcluded);
    }

    /// <summary>
    /// aStatEnumExcluded, an enum passed as int, is handed to GetStatEnumToDecrease. The result is
    /// sent by plain ClientRpc rather than the acknowledged queue, so no CmdRpcCallback follows.
    /// </summary>
    [Command]
    void CmdPopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumExcluded)
    {
        int lStatNumber = PopQuizManager.Instance.GetStatEnumToDecrease(aPlayerIndex, aStatEnumExcluded);
        CallRpcPopQuizChooseAndDecreaseStat(aPlayerIndex, lStatNumber);
    }

    /// <summary>
    /// Every client applies the same decrease, using the stat number picked on the server.
    /// </summary>
    [ClientRpc]
    void RpcPopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumToDecrease)
    {
        PopQuizManager.Instance.OnlineDecreaseStat(aPlayerIndex, aStatEnumToDecrease);
    }
    #endregion Pop quiz

    #region Event
    /// <summary>
    /// Queues an event step for all clients under the caller's guid. aForceNextScene and
    /// aNewSceneIndex pass through unchanged to each client's EventManager.
    /// </summary>
    public void N_AdvanceStepCurrentEvent(bool aForceNextScene, int aNewSceneIndex)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcAdvanceStepCurrentEvent", aForceNextScene, aNewSceneIndex));
        #endregion Broadcast decoded function
    }

    [NetworkFunction]
    void RpcAdvanceStepCurrentEvent(bool aForceNextScene, int aNewSceneIndex)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        EventManager.Instance.L_AdvanceStepCurrentEvent(aForceNextScene, aNewSceneIndex);
    }

    /// <summary>
    /// Any client may call this, but the server acts only when aClientId, the id passed in rather
    /// than the caller's own guid, is the client currently on focus. Other requests are dropped
    /// without a reply.
    /// </summary>
    public void N_ShowEventChoiceOptions(string aClientId, int aOptionSceneIndex)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> ¿? Send RESET callback ¿? (only works for focus client) (" + Network.player.guid + ")"); }

        CallCmdShowEventChoiceOptions(aClientId, aOptionSceneIndex);
    }

    [Command]
    void CmdShowEventChoiceOptions(string aClientId, int aOptionSceneIndex)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            StartCoroutine(CoWaitToResetAndShowEventChoiceOptions(aClientId, aOptionSceneIndex));
        }        
    }

    /// <summary>
    /// Waits on the server until all clients are ready, then queues the choice screen under the
    /// focus client's id.
    /// </summary>
    IEnumerator CoWaitToResetAndShowEventChoiceOptions(string aClientId, int aOptionSceneIndex)
    {
        while (!AreAllClientsReady()) { yield return null; }

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcShowEventChoiceOptions", aOptionSceneIndex));
        #endregion Broadcast decoded function
    }

    /// <summary>
    /// Each client acknowledges and then opens the same option scene index.
    /// </summary>
    [NetworkFunction]
    void RpcShowEventChoiceOptions(int aOptionSceneIndex)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        EventManager.Instance.L_ShowEventChoiceOptions(aOptionSceneIndex);
    }

    /// <summary>
    /// Follows the same focus gate and ready wait as N_ShowEventChoiceOptions, but also adds a
    /// server coin flip to the broadcast.
    /// </summary>
    public void N_ConfirmEventChoice(string aClientId, int aChoiceSelected)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> ¿? Send RESET callback ¿? (only works for focus client) (" + Network.player.guid + ")"); }

        CallCmdConfirmEventChoice(aClientId, aChoiceSelected);
    }

    [NetworkFunction]
    void TestForNetworkFunction(string stringToPrint, int timesToPrint)
    {
        for (int i = 0; i < timesToPrint; i++)
        {
            Debug.Log(stringToPrint);
        }
    }

    [Command]
    void CmdConfirmEventChoice(string aClientId, int aChoiceSelected)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            StartCoroutine(CoWaitToResetAndConfirmEventChoice(aClientId, aChoiceSelected));
        }
    }

    /// <summary>
    /// Server-side wait for readiness before the choice is broadcast.
    /// </summary>
    IEnumerator CoWaitToResetAndConfirmEventChoice(string aClientId, int aChoiceSelected)
    {
        while (!AreAllClientsReady()) { yield return null; }

        #region Broadcast decoded function
        // The coin flip is drawn on the server once per confirmed choice and shipped with it, so
        // L_ConfirmEventChoice receives the same bool on every client. Random.value lies in [0,
        // 1], so the flip is true for 0.5 and above; for example, 0.5 gives true and 0.49 gives
        // false.
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmEventChoice", aChoiceSelected, (Random.value >= .5f)));
        #endregion Broadcast decoded function
    }

    /// <summary>
    /// Acknowledges first and then applies the server's choice and coin flip locally.
    /// </summary>
    [NetworkFunction]
    void RpcConfirmEventChoice(int aChoiceSelected, bool aServerCoinFlip)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        EventManager.Instance.L_ConfirmEventChoice(aChoiceSelected, aServerCoinFlip);
    }

    /// <summary>
    /// Ends the current event under the same focus gate and readiness wait as the choice flow.
    /// </summary>
    public void N_OnEventEnd(string aClientId, int aEventEnded)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> ¿? Send RESET callback ¿? (only works for focus client) (" + Network.player.guid + ")"); }

        CallCmdOnEventEnd(aClientId, aEventEnded);
    }

    [Command]
    void CmdOnEventEnd(string aClientId, int aEventEnded)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            StartCoroutine(CoWaitToResetAndEventEnd(aClientId, aEventEnded));
        }
    }

    IEnumerator CoWaitToResetAndEventEnd(string aClientId, int aEventEnded)
    {
        while (!AreAllClientsReady()) { yield return null; }

        #region Broadcast decoded function
        // aEventEnded is forwarded unchanged and reaches every client's L_OnEventEnd in this
        // queued entry.
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcOnEventEnd", aEventEnded));
        #endregion Broadcast decoded function
    }

    [NetworkFunction]
    void RpcOnEventEnd(int aEventEnded)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        EventManager.Instance.L_OnEventEnd(aEventEnded);
    }
    #endregion Event


    #region Network consistency check
    /* NetworkConsistent : check that all clients are at the correct state while game is in progress    
     */
    public void N_TryFixOnlineInconsistency()
    {
        // Starts a repair round. The server asks every client to report its own navigation mode
        // and active event, and only the focus client's report is then pushed to all clients.
        if (!CheckOnline()) { return; }    
        
        CallCmdTryFixOnlineInconsistency();
    }

    [Command]
    void CmdTryFixOnlineInconsistency()
    {
        CallRpcTryFixOnlineInconsistency();
    }

    /// <summary>
    /// Runs on each client. It reads state only when the local player, MapNavigation and
    /// EventManager all exist, so a client that is still loading sends no report.
    /// </summary>
    [ClientRpc]
    void RpcTryFixOnlineInconsistency()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null && MapNavigation.Instance != null && EventManager.Instance != null)
        {
            MapNavigation.ENavigationMode lNavMode = MapNavigation.Instance.GetNavigationMode();
            string lEventActive = EventManager.Instance.GetCurrentActiveEventName();
            int lEventScene = EventManager.Instance.GetCurrentActiveEventScene();

            // The report goes through the local player, since only that object can send Commands
            // from this client. It is tagged with this machine's guid so the server can filter by
            // focus.
            GeneralManager.Instance.LocalOnlinePlayer.N_SetNavigationAndEvent(Network.player.guid, lNavMode, lEventActive, lEventScene);
        }        
    }

    public void N_SetNavigationAndEvent(string aClientId, MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        if (!CheckOnline()) { return; }
        CallCmdSetNavigationAndEvent(aClientId, aNavMode, aEventActive, aEventScene);
    }

    /// <summary>
    /// Of all the reports, only the focus client's passes, so its navigation and event state
    /// becomes the reference for everyone.
    /// </summary>
    [Command]
    void CmdSetNavigationAndEvent(string aClientId, MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            CallRpcSetNavigationAndEvent(aNavMode, aEventActive, aEventScene);
        }
    }

    /// <summary>
    /// Each client overwrites its navigation and event state with the focus client's values. If it
    /// has a local player, it then reports back through N_CheckFixOnlineInconsistency.
    /// </summary>
    [ClientRpc]
    void RpcSetNavigationAndEvent(MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        if (MapNavigation.Instance != null)
        {
            MapNavigation.Instance.OnlineSafeSetNavigationAndEvent(aNavMode, aEventActive, aEventScene);

            if (GeneralManager.Instance.LocalOnlinePlayer != null)
            {
                GeneralManager.Instance.LocalOnlinePlayer.N_CheckFixOnlineInconsistency(Network.player.guid);
            }            
        }
    }

    public void N_CheckFixOnlineInconsistency(string aClientId)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }

        CallCmdCheckFixOnlineInconsistency(Network.player.guid);
    }

    [Command]
    void CmdCheckFixOnlineInconsistency(string aClientId)
    {
        if (!mInconsistencyFixFlag)
        {
            Debug.LogError("Hit Check Fix Online Inconsistencies, temporarily disabled");
        }
    }

    [ClientRpc]
    void RpcCheckFixOnlineInconsistency()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }

    IEnumerator CoWaitToFixOnlineInconsistency()
    {
        while (!AreAllClientsReady()) { yield return null; }
        mInconsistencyFixFlag = false;
    }
    #endregion Network consistent

    #region Generate Next Cafeteria Data (Shop, Speakers etc.)
    /// <summary>
    /// No CheckOnline guard. The server draws a shop location only for a request from the focus
    /// client and broadcasts it.
    /// </summary>
    public void N_SetRandomShopLocationForThisTurn(string aClientId)
    {
        CallCmdSetRandomShopLocationForThisTurn(aClientId);
    }

    [Command]
    void CmdSetRandomShopLocationForThisTurn(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            NGameConstants.ESchoolLocation lCafeteriaLocation = GameManager.Instance.CalculateRandomShopLocationForThisTurn();
            // The location enum is cast to int for transport and cast back to ESchoolLocation on
            // each client.
            CallRpcSetRandomShopLocationForThisTurn((int)lCafeteriaLocation);
        }
    }

    [ClientRpc]
    void RpcSetRandomShopLocationForThisTurn(int aEnumRandomShopLocation)
    {
        GameManager.Instance.OnlineSetRandomShopLocationForThisTurn((NGameConstants.ESchoolLocation)aEnumRandomShopLocation);
    }

    public void N_SetCafeteriaEventsAndNpcsForThisTurn(string aClientId)
    {
        CallCmdSetCafeteriaEventsAndNpcsForThisTurn(aClientId);
    }

    /// <summary>
    /// This gate compares aClientId with Network.player.guid rather than the focus client. Because
    /// Commands run on the server, that is the server's own id, so only a request carrying the
    /// host's id is processed.
    /// </summary>
    [Command]
    void CmdSetCafeteriaEventsAndNpcsForThisTurn(string aClientId)
    {
        if (aClientId == Network.player.guid)
        {
            int lTable1Event, lTable2Event, lTable3Event, lTable4Event, lTable5Event;
            string lStringList_SpeakersPerTable;
            int lShopCafeteriaTableThisTurn, lShopCafeteriaSeat;
            string lStringList_SpeakersPerTableSeats, lFreeLocationTable1, lFreeLocationTable2, lFreeLocationTable3, lFreeLocationTable4, lFreeLocationTable5;

            // All cafeteria data for the turn is computed once on the server: one event per table
            // for five tables, the speaker lists and their seats as strings, the shop's table and
            // seat, and a free-location string for each table.
            GameManager.Instance.CalculateCafeteriaEventsAndNpcsForThisTurn(out lTable1Event, out lTable2Event, out lTable3Event, out lTable4Event, out lTable5Event, 
                                                                            out lStringList_SpeakersPerTable, out lStringList_SpeakersPerTableSeats, 
                                                                            out lShopCafeteriaTableThisTurn, out lShopCafeteriaSeat, out lFreeLocationTable1, out lFreeLocationTable2, out lFreeLocationTable3, out lFreeLocationTable4, out lFreeLocationTable5);

            // The narrator flag comes from the server's progress. It is true only when the
            // plotline is unlocked, its penalty is 0 or below, and it is not blocked waiting; for
            // example, an unlocked plotline with penalty 1 gives false.
            CallRpcSetCafeteriaEventsAndNpcsForThisTurn(lTable1Event, lTable2Event, lTable3Event, lTable4Event, lTable5Event,
                                                        lStringList_SpeakersPerTable, lStringList_SpeakersPerTableSeats,
                                                        lShopCafeteriaTableThisTurn, lShopCafeteriaSeat, lFreeLocationTable1, lFreeLocationTable2, lFreeLocationTable3, lFreeLocationTable4, lFreeLocationTable5,
                                                        (GeneralManager.Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked && GeneralManager.Instance.Progress_NarratorPlotline_Penalty <= 0 && !GeneralManager.Instance.Progress_NarratorPlotline_BlockedWaiting));
        }
    }

    /// <summary>
    /// Each client stores the server's values. The argument order here must stay aligned with both
    /// CalculateCafeteriaEventsAndNpcsForThisTurn and OnlineSetCafeteriaEventsAndNpcsForThisTurn,
    /// because every field is passed positionally.
    /// </summary>
    [ClientRpc]
    void RpcSetCafeteriaEventsAndNpcsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
                                                string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats,
                                                int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5,
                                                bool aIsNarratorPlotlineUnlocked)
    {
        GameManager.Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(aTable1Event, aTable2Event, aTable3Event, aTable4Event, aTable5Event,
                                                                        aStringList_SpeakersPerTable, aStringList_SpeakersPerTableSeats,
                                                                        aShopCafeteriaTableThisTurn, aShopCafeteriaSeat, aFreeLocationTable1, aFreeLocationTable2, aFreeLocationTable3, aFreeLocationTable4, aFreeLocationTable5,
                                                                        aIsNarratorPlotlineUnlocked);
    }

    public void N_AskServerForCafeteriaData(string aClientId)
    {
        CallCmdAskServerForCafeteriaData(aClientId);
    }

    /// <summary>
    /// Returns the server's saved cafeteria state to the requesting client. This Command has no
    /// focus gate, so any client can ask.
    /// </summary>
    [Command]
    void CmdAskServerForCafeteriaData(string aClientId)
    {
        int lSavedTable1Event, lSavedTable2Event, lSavedTable3Event, lSavedTable4Event, lSavedTable5Event;
        string lSavedStringList_SpeakersPerTable; 
        int lSavedShopCafeteriaTableThisTurn, lSavedShopCafeteriaSeat;
        string lSavedStringList_SpeakersPerTableSeats, lSavedFreeLocationTable1, lSavedFreeLocationTable2, lSavedFreeLocationTable3, lSavedFreeLocationTable4, lSavedFreeLocationTable5;
        bool lSavedNarratorPlotlineUnlocked;

        GameManager.Instance.GetSavedCafeteriaData(out lSavedTable1Event, out lSavedTable2Event, out lSavedTable3Event, out lSavedTable4Event, out lSavedTable5Event,
                                                    out lSavedStringList_SpeakersPerTable, out lSavedStringList_SpeakersPerTableSeats,
                                                    out lSavedShopCafeteriaTableThisTurn, out lSavedShopCafeteriaSeat, out lSavedFreeLocationTable1, out lSavedFreeLocationTable2, out lSavedFreeLocationTable3, out lSavedFreeLocationTable4, out lSavedFreeLocationTable5,
                                                    out lSavedNarratorPlotlineUnlocked);

        if (lSavedTable1Event != -1) // If cafeteria does not exist, table1 will be -1, and not send rpc
        {
            // Sent as a ClientRpc, so the data reaches every client. aClientId travels with it so
            // that receivers can filter.
            CallRpcAskServerForCafeteriaData(aClientId, lSavedTable1Event, lSavedTable2Event, lSavedTable3Event, lSavedTable4Event, lSavedTable5Event,
                                                        lSavedStringList_SpeakersPerTable, lSavedStringList_SpeakersPerTableSeats,
                                                        lSavedShopCafeteriaTableThisTurn, lSavedShopCafeteriaSeat, lSavedFreeLocationTable1, lSavedFreeLocationTable2, lSavedFreeLocationTable3, lSavedFreeLocationTable4, lSavedFreeLocationTable5,
                                                        lSavedNarratorPlotlineUnlocked);
        }
    }

    [ClientRpc]
    void RpcAskServerForCafeteriaData(string aClientId, int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
                                                string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats,
                                                int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5,
                                                bool aSavedNarratorPlotlineUnlocked)
    {
        // Only the client whose guid matches the requester applies the data; every other client
        // ignores its copy.
        if (aClientId == Network.player.guid)
        {
            GameManager.Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(aTable1Event, aTable2Event, aTable3Event, aTable4Event, aTable5Event,
                                                                        aStringList_SpeakersPerTable, aStringList_SpeakersPerTableSeats,
                                                                        aShopCafeteriaTableThisTurn, aShopCafeteriaSeat, aFreeLocationTable1, aFreeLocationTable2, aFreeLocationTable3, aFreeLocationTable4, aFreeLocationTable5,
                                                                        aSavedNarratorPlotlineUnlocked);
        }
    }
    #endregion Generate Next Cafeteria Data (Shop, Speakers etc.)

    #region Cafeteria
    /// <summary>
    /// The colour and location enums are sent as ints. The server relays only the focus client's
    /// request, and every client then records that location for that colour.
    /// </summary>
    public void N_SetPlayerLocation(string aClientId, NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aPlayerLocation)
    {
        CallCmdSetPlayerLocation(aClientId, (int)aPlayerColor, (int)aPlayerLocation);
    }

    [Command]
    void CmdSetPlayerLocation(string aClientId, int aEnumPlayerColor, int aEnumPlayerLocation)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            CallRpcSetPlayerLocation(aEnumPlayerColor, aEnumPlayerLocation);
        }
    }

    [ClientRpc]
    void RpcSetPlayerLocation(int aEnumPlayerColor, int aEnumPlayerLocation)
    {
        MapNavigation.Instance.OnlineSetPlayerCurrentLocation((NGameConstants.EPlayerColor)aEnumPlayerColor, (NGameConstants.ESchoolLocation)aEnumPlayerLocation);
    }

    /// <summary>
    /// Cafeteria positions travel as a string rather than an enum, with the same focus gate and
    /// broadcast as N_SetPlayerLocation.
    /// </summary>
    public void N_SetPlayerCafeteriaLocation(string aClientId, NGameConstants.EPlayerColor aPlayerColor, string aPlayerCafeteriaLocation)
    {
        CallCmdSetPlayerCafeteriaLocation(aClientId, (int)aPlayerColor, aPlayerCafeteriaLocation);
    }

    [Command]
    void CmdSetPlayerCafeteriaLocation(string aClientId, int aEnumPlayerColor, string aPlayerCafeteriaLocation)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            CallRpcSetPlayerCafeteriaLocation(aEnumPlayerColor, aPlayerCafeteriaLocation);
        }
    }

    [ClientRpc]
    void RpcSetPlayerCafeteriaLocation(int aEnumPlayerColor, string aPlayerCafeteriaLocation)
    {
        MapNavigation.Instance.OnlineSetPlayerCurrentCafeteriaLocation((NGameConstants.EPlayerColor)aEnumPlayerColor, aPlayerCafeteriaLocation);
    }

    #region Standard event selection in logical container
    public void N_ChooseStandardEvent(string aClientId, int aEnumPlayerLocation)
    {
        CallCmdChooseStandardEvent(aClientId, aEnumPlayerLocation);
    }

    [Command]
    void CmdChooseStandardEvent(string aClientId, int aEnumPlayerLocation)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // The server picks the standard event for the location the client sent, so every
            // client sets the same event index instead of drawing its own.
            int lStandardEvent = EventManager.Instance.CalculateAndGetStandardEvent((NGameConstants.ESchoolLocation)aEnumPlayerLocation);
            CallRpcChooseStandardEvent(lStandardEvent);
        }
    }

    [ClientRpc]
    void RpcChooseStandardEvent(int aStandardEventChosenByServer)
    {
        EventManager.Instance.OnlineSetChosenStandardEvent(aStandardEventChosenByServer);
    }
    #endregion Standard event selection in logical container

    #region Regular events selection in logical container
    public void N_ChooseSuitableEvent(string aClientId)
    {
        CallCmdChooseSuitableEvent(aClientId);
    }

    [Command]
    void CmdChooseSuitableEvent(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // Same server-side pick and broadcast as the standard event. The pick takes no
            // location, and the result goes to OnlineSetChosenEvent.
            int lEventChosenByServer = EventManager.Instance.CalculateAndGetSuitableEvent();
            CallRpcChooseSuitableEvent(lEventChosenByServer);
        }
    }

    [ClientRpc]
    void RpcChooseSuitableEvent(int aEventChosenByServer)
    {
        EventManager.Instance.OnlineSetChosenEvent(aEventChosenByServer);
    }
    #endregion Regular events selection in logical container


    #region Challenge Mode
    /// <summary>
    /// Queued like the event steps. aIsSceneTextFinished passes unchanged to
    /// MapNavigation.L_AdvanceStepChallenge on every client.
    /// </summary>
    public void N_AdvanceStepChallenge(bool aIsSceneTextFinished)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcAdvanceStepChallenge", aIsSceneTextFinished));
        #endregion Broadcast decoded function
    }

    [NetworkFunction]
    void RpcAdvanceStepChallenge(bool aIsSceneTextFinished)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        MapNavigation.Instance.L_AdvanceStepChallenge(aIsSceneTextFinished);
    }

    /// <summary>
    /// Same queued pattern as N_AdvanceStepChallenge, but each client's step goes to
    /// L_AdvanceStepShop.
    /// </summary>
    public void N_AdvanceStepShop(bool aIsSceneTextFinished)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }

        #region Broadcast decoded function
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcAdvanceStepShop", aIsSceneTextFinished));
        #endregion Broadcast decoded function
    }

    [NetworkFunction]
    void RpcAdvanceStepShop(bool aIsSceneTextFinished)
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }

        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

        MapNavigation.Instance.L_AdvanceStepShop(aIsSceneTextFinished);
    }

    #region Shop randomization
    public void N_ChooseItemsAvailable(string aClientId)
    {
        if (!CheckOnline()) { return; }
        CallCmdChooseItemsAvailable(aClientId);
    }

    [Command]
    void CmdChooseItemsAvailable(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // The shop stock is computed with GeneralManager.LockedItems as read on the server,
            // not as held by the requesting client.
            int[] lItems = ShopManager.Instance.CalculateItemsAvailable(GeneralManager.Instance.LockedItems);
            // The index array is flattened into a string for the ClientRpc and parsed back into an
            // array on each client, so ConvertToOnlineString_ItemsAvailableIndices and
            // ParseOnlineString_ItemsAvailableIndices must agree on the format.
            string lItemsString = ShopManager.Instance.ConvertToOnlineString_ItemsAvailableIndices(lItems);

            CallRpcItemsAvailable(lItemsString);
        }
    }

    [ClientRpc]
    void RpcItemsAvailable(string aItemsChosenString)
    {
        int[] lItems = ShopManager.Instance.ParseOnlineString_ItemsAvailableIndices(aItemsChosenString);
        ShopManager.Instance.OnlineSetItemsAvailableInShop(lItems);
    }
    #endregion Shop randomization

    public void N_ChooseChallenge(string aClientId)
    {
        CallCmdChooseChallenge(aClientId);
    }

    [Command]
    void CmdChooseChallenge(string aClientId)
    {
        if (aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus())
        {
            // The server picks the challenge for the focus client's request, and every client
            // stores that same index through OnlineSetChosenChallenge.
            int lChallengeChosenByServer = EventManager.Instance.CalculateAndGetChallenge();
            CallRpcChooseChallenge(lChallengeChosenByServer);
        }
    }

    [ClientRpc]
    void RpcChooseChallenge(int aChallengeChosenByServer)
    {
        EventManager.Instance.OnlineSetChosenChallenge(aChallengeChosenByServer);
    }
    #endregion Challenge Mode
    #endregion Cafeteria
}
