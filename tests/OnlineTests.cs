using System.Collections.Generic;
using NGameConstants;
using UnityEngine;
using UnityEngine.Networking;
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
		ControlledRpcTracker tTracker = new ControlledRpcTracker(1);
		tTracker.ReceiveRPCCallback("0", "");
		TestSupport.Set(tPlayer, "tracker", tTracker);
		TestSupport.Set(tPlayer, "queuedFunctionManager", new QueuedOnlineFunctionManager(tTracker));
		return tPlayer;
	}

	// The OnlineLobby scene's widgets that the lobby looks up by path under the UI root.
	static LobbyManager_Specific NewLobby()
	{
		TestSupport.NewEngine();
		UnityEngine.SceneManagement.SceneManager.LoadScene("OnlineLobby");
		EngineLoop.RunFrame();
		Transform tRoot = new GameObject("UI Root").AddComponent<UIRoot>().transform;
		foreach (string tPath in new[] { "Main", "Waiting/CancelButtonWaiting", "Waiting/BackButton", "OnMatch/StartingMatchMessage", "OnMatch/VoiceChatNoteBg_Reference" })
		{
			Widget(tRoot, tPath);
		}
		Widget(tRoot, "OnMatch/IsHostLabel").AddComponent<UILabel>();
		Widget(tRoot, "OnMatch/MatchNameLabel").AddComponent<UILabel>();
		Widget(tRoot, "OnMatch/VoiceChatNoteBg").AddComponent<AdjustToWidget>();
		Widget(tRoot, "OnMatch/AddLocalPlayerButton").AddComponent<UIButton>();
		for (int i = 1; i <= 4; i++)
		{
			Widget(tRoot, "OnMatch/PlayersList/Player" + i + "/ClientLabel").AddComponent<UILabel>();
			Widget(tRoot, "OnMatch/PlayersList/Player" + i + "/LocalLabel").AddComponent<UILabel>();
			GameObject tSlot = Widget(tRoot, "OnMatch/PlayersList/Player" + i);
			tSlot.SetActive(false);
			tSlot.AddComponent<UILabel>();
			tSlot.AddComponent<OnlinePlayerReference>();
		}
		NewManagers();
		return new GameObject("Lobby").AddComponent<LobbyManager_Specific>();
	}

	// Finds or makes each step of aPath under aParent.
	static GameObject Widget(Transform aParent, string aPath)
	{
		foreach (string tName in aPath.Split('/'))
		{
			Transform tChild = aParent.Find(tName);
			if (tChild == null)
			{
				tChild			= new GameObject(tName).transform;
				tChild.parent	= aParent;
			}
			aParent = tChild;
		}
		return aParent.gameObject;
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
