using System.Collections.Generic;
using System.Linq;
using NGameConstants;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// A24: the online lobby (create and join a match); A25: synced online turns through the host.
public class OnlineTests
{
	// GeneralManager and SteamWrapper as the boot leaves them (its popup panel is a blank prefab).
	static GameObject NewManagers()
	{
		EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject());
		GameObject tManagers = new GameObject("Managers");
		tManagers.AddComponent<GeneralManager>();
		tManagers.AddComponent<SteamWrapper>();
		return tManagers;
	}

	// The host's player object, focused and ready, with its RPC fence down, as the lobby leaves it.
	internal static OnlinePlayer NewHost()
	{
		TestSupport.NewEngine();
		GameObject tRoot = new GameObject("UI Root");
		tRoot.AddComponent<UIRoot>();
		GameObject tCamera = new GameObject("Camera");
		tCamera.transform.parent = tRoot.transform;
		tCamera.AddComponent<UICamera>();
		NewManagers().AddComponent<InputManager>();
		new GameObject().AddComponent<NetworkManager>().StartHost();
		GameObject tPlayerGo = new GameObject("Player");
		tPlayerGo.AddComponent<NetworkIdentity>();
		OnlinePlayer tPlayer = tPlayerGo.AddComponent<OnlinePlayer>();
		Network.player.guid								= "0";
		GeneralManager.Instance.IsInOnlineMode			= true;
		GeneralManager.Instance.LocalOnlinePlayer		= tPlayer;
		GeneralManager.Instance.InitOnlinePlayer("0", true, 2);
		GeneralManager.Instance.AdvanceOnlinePlayerWithFocus();
		FenceDown(tPlayer);
		return tPlayer;
	}

	// One RPC fence for the players, down, as the prologue's preparation leaves it.
	static void FenceDown(params OnlinePlayer[] aPlayers)
	{
		ControlledRpcTracker tTracker = new ControlledRpcTracker(aPlayers.Length);
		QueuedOnlineFunctionManager tQueue = new QueuedOnlineFunctionManager(tTracker);
		foreach (OnlinePlayer tPlayer in aPlayers)
		{
			tTracker.ReceiveRPCCallback(Network.player.guid, "");
			TestSupport.Set(tPlayer, "tracker", tTracker);
			TestSupport.Set(tPlayer, "queuedFunctionManager", tQueue);
		}
	}

	// The boot, then the main menu's way to the OnlineLobby scene, which the start builds.
	static LobbyManager_Specific NewLobby()
	{
		TestSupport.NewEngine();
		Program.Setup();
		EngineLoop.Run(5);
		GeneralManager.Instance.LoadSceneWithLoading("OnlineLobby");
		EngineLoop.Run(5);
		return LobbyManager_Specific.Instance;
	}

	static UIButton LobbyButton(string aPath)
	{
		return UIRoot.list[0].transform.Find("OnMatch/" + aPath).GetComponent<UIButton>();
	}

	// The host makes a match and aMachines - 1 more machines of this process join it, one by one:
	// the manager starts a client of the match for each, as its own lobby does once let in (this
	// process shows one lobby screen, the host's). With aKickTheLast the host kicks the last at its
	// slot. Each machine left clicks ready at its slot, which starts the countdown. The game's trace
	// of its online requests is on. Gives the machines left, the last acting.
	static NetworkClient[] ReadyInAMatch(int aMachines, bool aKickTheLast)
	{
		LobbyManager_Specific tLobby = NewLobby();
		TestSupport.Set(GeneralManager.Instance, "iDebug_PrintOnlineRpcRequests", true);
		tLobby.CreateMatchWithNameId();
		EngineLoop.Run(2);
		List<NetworkClient> tMachines = new List<NetworkClient> { tLobby.client };
		while (tMachines.Count < aMachines)
		{
			tMachines.Add(tLobby.StartClient());
			EngineLoop.Run(2);
		}
		if (aKickTheLast)
		{
			tLobby.client = tMachines[0];
			LobbyButton("PlayersList/Player" + aMachines + "/KickButton").OnClick();
			EngineLoop.Run(2);
			tMachines.RemoveAt(aMachines - 1);
		}
		for (int i = 0; i < tMachines.Count; i++)
		{
			tLobby.client = tMachines[i];
			LobbyButton("PlayersList/Player" + (i + 1) + "/ReadyButton").OnClick();
		}
		return tMachines.ToArray();
	}

	// A match of two ready as above (with aKickAThird a third machine joins and is kicked), and the
	// match starts: each machine's copy of the loading scene starts online mode there, the joiner's,
	// then the host's. In Prologue_Start the joiner reports the scene as its own GeneralManager does
	// (this process holds the host's), and the setup's preparation sets the players. Gives the host
	// and the joiner, the host acting.
	static NetworkClient[] MatchOfTwo(bool aKickAThird = false)
	{
		NetworkClient[] tMachines = ReadyInAMatch(aKickAThird ? 3 : 2, aKickAThird);
		LobbyManager_Specific tLobby = LobbyManager_Specific.Instance;
		EngineLoop.Run(240);
		Assert.Equal("LoadingScene_Online", SceneManager.GetActiveScene().name);
		tLobby.client = tMachines[0];
		Scenes.Build("LoadingScene_Online");
		EngineLoop.Run(40);
		PlayerStage.Child<UI2DSprite>("Fader");
		PrepareGameTests.Prepare();
		tLobby.client = tMachines[1];
		Object.FindObjectsOfType<OnlinePlayer>().Single(aPlayer => aPlayer.connectionToClient == tMachines[1].connection).CallCmdRpcLoadedSceneCallback("Prologue_Start");
		tLobby.client = tMachines[0];
		EngineLoop.Run(180);
		return tMachines;
	}

	[Fact]
	public void HostCreatesAMatchWithAFreeIdAndAPlayerJoinsItById()
	{
		LobbyManager_Specific tLobby = NewLobby();
		try
		{
			tLobby.CreateMatchWithNameId();

			UILabel tIdLabel = UIRoot.list[0].transform.Find("OnMatch/MatchNameLabel").GetComponent<UILabel>();
			string tId = tIdLabel.text;
			Assert.Matches("^[0-6]{4}$", tId);
			Assert.True(UIRoot.list[0].transform.Find("OnMatch").gameObject.activeSelf);
			Assert.Equal("-lobby_" + tId, Steamworks.SteamFriends.mRichPresence["connect"]);
			List<UnityEngine.Networking.Match.MatchInfoSnapshot> tFound = null;
			new UnityEngine.Networking.Match.NetworkMatch().ListMatches(0, 9, "#" + tId + "#", false, 0, 0, (aOk, aInfo, aList) => tFound = aList);
			Assert.Single(tFound);

			tIdLabel.text = string.Empty;
			tLobby.JoinMatchByNameId(tId);

			Assert.Equal(tId, tIdLabel.text);
			Assert.True(TestSupport.Get<bool>(tLobby, "mIsMatchClient"));
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	// Ids are 3 to 5 digits; one that no region lists is reported not found. Either way the player
	// is back on the lobby's main screen, searching no more.
	[Fact]
	public void BadOrUnknownMatchIdsLeaveThePlayerOnTheMainScreen()
	{
		LobbyManager_Specific tLobby = NewLobby();
		try
		{
			GameObject tMain = UIRoot.list[0].transform.Find("Main").gameObject;
			foreach (string tId in new[] { "12", "123456", "12a4" })
			{
				tLobby.JoinMatchByNameId(tId);
				Assert.True(tMain.activeSelf && tLobby.matchMaker == null, tId);
			}
			tLobby.JoinMatchByNameId("7777");
			Assert.True(tMain.activeSelf);
			Assert.Equal(string.Empty, TestSupport.Get<string>(tLobby, "mMatchCurrentlySearching"));
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	// Each machine acknowledges the preparation's call to set the players, so its RPC fence comes
	// down and the setup goes on with two players to the game modes. The server's steps are asked
	// for once, by the host, not once more as each machine runs their RPCs.
	[Fact]
	public void TwoMachinesMeetInAMatchAndStartThePrologueWithAPlayerEach()
	{
		try
		{
			NetworkClient[] tMachines = null;
			string tTrace = EventDatabaseTests.Logged(() => tMachines = MatchOfTwo());

			Assert.Equal("Prologue_Start", SceneManager.GetActiveScene().name);
			OnlinePlayer[] tPlayers = Object.FindObjectsOfType<OnlinePlayer>();
			Assert.Equal(tMachines.Select(aMachine => aMachine.connection), tPlayers.Select(aPlayer => aPlayer.connectionToClient).OrderBy(aConnection => aConnection.connectionId));
			Assert.True(GeneralManager.Instance.IsInOnlineMode);
			Assert.Equal(2, GeneralManager.Instance.GetNumberOfUniqueOnlinePlayers());
			Assert.False(TestSupport.Get<ControlledRpcTracker>(tPlayers[0], "tracker").IsRPCFenceActive());
			Assert.Equal(2, PlayerPrefs.GetInt("Players"));
			Assert.True(PrepareGameManager.Instance.GameModesParent.activeSelf);
			Assert.Equal(new[] { ">>R>> Send RESET callback (0)", ">>R>> Send RESET callback (ONLY SERVER) (0)" }, tTrace.Split('\n').Select(aLine => aLine.TrimEnd('\r')).Where(aLine => aLine.StartsWith(">>R>>")));
			Assert.Empty(EngineLoop.Exceptions);
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	// A location sign clicked on the machine with the focus runs there, and the other machine
	// replays the click by the button's name; a machine kicked in the lobby replays nothing.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AButtonClickedOnOneMachineIsReplayedOnTheOther(bool aKickAThird)
	{
		try
		{
			MatchOfTwo(aKickAThird);
			UIButton tSign = new GameObject("LibrarySign").AddComponent<UIButton>();
			List<string> tClicks = new List<string>();
			EventDelegate.Add(tSign.onClick, () => tClicks.Add(Network.player.guid));

			tSign.OnClick();

			Assert.Equal(new[] { "0", "1" }, tClicks);
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	// Of three machines, the second leaves during the countdown as its lobby does (its slot removed,
	// then a frame later its connection closed): the start stops and the host hosts on in the lobby.
	[Fact]
	public void APlayerLeavingDuringTheCountdownStopsTheStartAndTheHostHostsOn()
	{
		try
		{
			NetworkClient[] tMachines = ReadyInAMatch(3, false);
			EngineLoop.Run(2);
			GameObject tCountdown = UIRoot.list[0].transform.Find("OnMatch/StartingMatchMessage").gameObject;
			Assert.True(tCountdown.activeSelf);

			Object.FindObjectsOfType<LobbyPlayer_Specific>().Single(aPlayer => aPlayer.connectionToClient == tMachines[1].connection).PropagateRemovePlayerId();
			EngineLoop.Run(1);
			tMachines[1].connection.Disconnect();
			EngineLoop.Run(240);

			Assert.Equal("OnlineLobby", SceneManager.GetActiveScene().name);
			Assert.False(tCountdown.activeSelf);
			Assert.True(NetworkServer.active);
			Assert.False(PopupHelper.Instance.IsPopupShowed());
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	// The host's add-player button gives its machine a second player, in the next slot.
	[Fact]
	public void TheAddPlayerButtonAddsALocalPlayerToTheHostsSlots()
	{
		LobbyManager_Specific tLobby = NewLobby();
		try
		{
			tLobby.CreateMatchWithNameId();
			EngineLoop.Run(2);

			LobbyButton("AddLocalPlayerButton").OnClick();
			EngineLoop.Run(2);

			Transform tSlots = UIRoot.list[0].transform.Find("OnMatch/PlayersList");
			Assert.True(tSlots.Find("Player2").gameObject.activeSelf);
			Assert.True(tSlots.Find("Player2/LocalLabel").GetComponent<UILabel>().enabled);
			Assert.Equal(tSlots.Find("Player1/ClientLabel").GetComponent<UILabel>().text, tSlots.Find("Player2/ClientLabel").GetComponent<UILabel>().text);
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	// The pause menu's quit, online, cancels the match: online play ends and the main menu is back.
	[Fact]
	public void CancellingTheMatchEndsOnlinePlayAndReturnsToTheMainMenu()
	{
		try
		{
			MatchOfTwo();

			LobbyManager_Specific.Instance.CancelMatch();
			EngineLoop.Run(10);

			Assert.Equal("Logo", SceneManager.GetActiveScene().name);
			Assert.False(GeneralManager.Instance.IsInOnlineMode);
			Assert.False(NetworkServer.active);
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}

	[Fact]
	public void PopQuizAnswerSentOnlineRunsTheLocalHandler()
	{
		OnlinePlayer tPlayer = NewHost();
		try
		{
			GameObject tQuizGo = new GameObject("PopQuiz");
			tQuizGo.SetActive(false);
			PopQuizManager tQuiz = tQuizGo.AddComponent<PopQuizManager>();
			tQuiz.EventTextLabel			= new GameObject("Text").AddComponent<UILabel>();
			tQuiz.CurrentPlayerLabel		= new GameObject("Turn").AddComponent<UILabel>();
			tQuiz.PlayerSprite				= new GameObject("Icon").AddComponent<UI2DSprite>();
			tQuiz.OptionArrow				= new GameObject("Arrow").AddComponent<UI2DSprite>();
			tQuiz.BoxOptionsUiSprites		= new[] { tQuiz.OptionArrow };
			tQuiz.BoxLoveOptionsUiSprites	= new UI2DSprite[0];
			tQuizGo.SetActive(true);
			PopQuizManager.CPopQuizQuestion tOption = new PopQuizManager.CPopQuizQuestion();
			tOption.StatToRaise		= EStat.Smarts;
			tOption.LoveInterests	= new[] { "VERA" };
			PopQuizManager.CPopQuizEvent tQuestion = new PopQuizManager.CPopQuizEvent();
			tQuestion.Options		= new[] { tOption };
			tQuiz.PopQuizQuestions	= new[] { tQuestion };
			TestSupport.Get<List<EPlayerColor>>(tQuiz, "mPlayersPlaying").Add(EPlayerColor.Red);
			TestSupport.Get<List<Dictionary<EStat, int>>>(tQuiz, "mPlayersStatChanges").Add(new Dictionary<EStat, int>());
			TestSupport.Get<List<int>>(tQuiz, "mActiveOptions").AddRange(new[] { 0, 0, 0 });
			TestSupport.Set(tQuiz, "iPlayerIndex", -1);
			PlayerPrefs.DeleteKey("Red_LoveInt_VERA");

			tPlayer.N_ConfirmPopQuizAnswer(0, 1);

			Dictionary<EStat, int> tChanges = TestSupport.Get<List<Dictionary<EStat, int>>>(tQuiz, "mPlayersStatChanges")[0];
			Assert.StartsWith(GameConstants.GetColorTagForPlayer(EPlayerColor.Red), tQuiz.CurrentPlayerLabel.text);
			Assert.Equal(2, tChanges[EStat.Smarts]);
			Assert.Equal(1, PlayerPrefs.GetInt("Red_LoveInt_VERA"));
			// The server picked the stat to lower and its RPC came back to this client.
			Assert.Equal(1, TestSupport.Get<int>(tQuiz, "mOnlineStatDecreaseCounter"));
			Assert.Contains(-1, tChanges.Values);
		}
		finally
		{
			NetworkManager.Shutdown();
		}
	}
}
