// What the scenes on the way to online play hold, built as each loads (scenes are not written): the
// loaders of the loading scenes, and the online lobby's screen under the scene's NGUI root, as the
// lobby and its slots look it up, with the lobby's manager, whose fields name its player prefabs.
using UnityEngine;
using UnityEngine.Networking;

public static class Scenes
{
	public static void Build(string aScene)
	{
		if (aScene == "LoadingScene")
		{
			new GameObject("LoadingSceneManager").AddComponent<LoadingSceneManager>();
		}
		else if (aScene == "LoadingScene_Online")
		{
			GameObject tLoader = new GameObject("LoadingSceneManager_Online");
			tLoader.AddComponent<NetworkIdentity>();
			tLoader.AddComponent<LoadingSceneManager_Online>();
		}
		else if (aScene == "OnlineLobby")
		{
			OnlineLobby(UIRoot.list[0].transform);
		}
	}

	static void OnlineLobby(Transform aRoot)
	{
		foreach (string tPath in new[] { "Main", "Waiting/CancelButtonWaiting", "OnMatch/StartingMatchMessage" })
		{
			Widget(aRoot, tPath);
		}
		Widget(aRoot, "Waiting/BackButton").AddComponent<UIButton>();
		Widget(aRoot, "OnMatch/IsHostLabel").AddComponent<UILabel>();
		Widget(aRoot, "OnMatch/MatchNameLabel").AddComponent<UILabel>();
		Widget(aRoot, "OnMatch/VoiceChatNoteBg_Reference").AddComponent<UIWidget>();
		Widget(aRoot, "OnMatch/VoiceChatNoteBg").AddComponent<AdjustToWidget>().gameObject.AddComponent<TweenPosition>();
		EventDelegate.Add(Widget(aRoot, "OnMatch/AddLocalPlayerButton").AddComponent<UIButton>().onClick, () => LobbyManager_Specific.Instance.AddLocalPlayer());
		Widget(aRoot, "RemoveLabelReference").AddComponent<UILabel>().text	= "Remove";
		Widget(aRoot, "KickLabelReference").AddComponent<UILabel>().text	= "Kick";

		// Every slot is there, asleep, before any slot's reference looks at all four.
		Transform tList = Widget(aRoot, "OnMatch/PlayersList").transform;
		for (int i = 1; i <= 4; i++)
		{
			GameObject tSlot = Widget(tList, "Player" + i);
			tSlot.SetActive(false);
			tSlot.AddComponent<UILabel>().text = "Player " + i;
			Widget(tSlot.transform, "ClientLabel").AddComponent<UILabel>();
			Widget(tSlot.transform, "LocalLabel").AddComponent<UILabel>();
			Widget(tSlot.transform, "KickButton/KickLabel1").AddComponent<UILabel>();
			Widget(tSlot.transform, "ReadySprite").AddComponent<UI2DSprite>();
			Widget(tSlot.transform, "ReadyButton").AddComponent<UIButton>();
		}
		for (int i = 0; i < 4; i++)
		{
			Transform tSlot						= tList.GetChild(i);
			OnlinePlayerReference tReference	= tSlot.gameObject.AddComponent<OnlinePlayerReference>();
			tReference.ReadyOkSprite			= Resources.Load<Sprite>("UI/Lobby/ReadyOk");
			tReference.ReadyNoSprite			= Resources.Load<Sprite>("UI/Lobby/ReadyNo");
			EventDelegate.Add(tSlot.Find("KickButton").gameObject.AddComponent<UIButton>().onClick, tReference.KickPlayer);
			EventDelegate.Add(tSlot.Find("ReadyButton").GetComponent<UIButton>().onClick, tReference.OnClickReady);
		}

		GameObject tLobbyPlayer	= EngineLoop.RegisterPrefab("Prefabs/Online/LobbyPlayer", new GameObject("LobbyPlayer"));
		GameObject tGamePlayer	= EngineLoop.RegisterPrefab("Prefabs/Online/OnlinePlayer", new GameObject("OnlinePlayer"));
		tLobbyPlayer.AddComponent<NetworkIdentity>();
		tGamePlayer.AddComponent<NetworkIdentity>();
		tGamePlayer.AddComponent<OnlinePlayer>();
		GameObject tManager		= new GameObject("LobbyManager");
		tManager.SetActive(false);
		LobbyManager_Specific tLobby	= tManager.AddComponent<LobbyManager_Specific>();
		tLobby.lobbyPlayerPrefab		= tLobbyPlayer.AddComponent<LobbyPlayer_Specific>();
		tLobby.gamePlayerPrefab			= tGamePlayer;
		tLobby.lobbyScene				= "OnlineLobby";
		tManager.SetActive(true);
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
}
