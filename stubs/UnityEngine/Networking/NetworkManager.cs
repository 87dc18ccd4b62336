// Stand-in for UNet's NetworkManager, NetworkLobbyManager and NetworkLobbyPlayer. They start and
// stop the host in this process, hand out the matchmaker, and raise the callbacks a game's manager
// overrides: match created/joined/destroyed, client connect/disconnect, scene changed, host and
// client stopped, and the lobby's player created/removed/ready and server connect/disconnect.
// Each client started in this process is a machine of its own; `client` is the one the process
// acts as, the last started unless set.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
	public class NetworkManager : MonoBehaviour
	{
		private static NetworkManager mSingleton;
		private static int mLastConnectionId = -1;

		public static string networkSceneName = string.Empty;

		public string offlineScene;
		public int matchPort = 443;
		public NetworkMatch matchMaker;
		public MatchInfo matchInfo;
		public NetworkClient client;

		internal readonly List<NetworkClient> mClients = new List<NetworkClient>();

		public ConnectionConfig connectionConfig { get; } = new ConnectionConfig();

		public static NetworkManager singleton
		{
			get
			{
				if (mSingleton == null)
				{
					mSingleton = FindObjectOfType<NetworkManager>();
				}
				return mSingleton;
			}
		}

		public int numPlayers
		{
			get
			{
				int tCount = 0;
				foreach (NetworkConnection tConnection in NetworkServer.connections)
				{
					tCount += tConnection.mPlayers.FindAll(aPlayer => aPlayer != null).Count;
				}
				return tCount;
			}
		}

		/// <summary>
		/// Every match lives in this process's one list, whichever matchmaking host is named.
		/// </summary>
		public void SetMatchHost(string newHost, int port, bool https) { }

		public void StartMatchMaker()
		{
			if (matchMaker == null)
			{
				matchMaker = new NetworkMatch();
			}
		}

		public void StopMatchMaker()
		{
			matchMaker = null;
		}

		/// <summary>
		/// Starts the server, spawns the objects already there, and connects the local client.
		/// </summary>
		public NetworkClient StartHost()
		{
			mSingleton = this;
			NetworkServer.active = true;
			NetworkIdentity.SpawnSceneObjects();
			return StartClient();
		}

		/// <summary>
		/// The only server a client can reach is one running in this process; without it the
		/// connection drops at once.
		/// </summary>
		public NetworkClient StartClient()
		{
			mSingleton = this;
			NetworkConnection tConnection = new NetworkConnection { connectionId = ++mLastConnectionId, address = "localhost" };
			client = new NetworkClient { connection = tConnection };
			if (!NetworkServer.active)
			{
				OnClientDisconnect(tConnection);
				return client;
			}
			mClients.Add(client);
			NetworkServer.connections.Add(tConnection);
			OnServerConnect(tConnection);
			NetworkClient.active = true;
			OnClientConnect(tConnection);
			return client;
		}

		public void StopHost()
		{
			OnStopHost();
			StopClient();
			NetworkServer.active = false;
			NetworkServer.connections.Clear();
			NetworkIdentity.ClearSpawned();
		}

		/// <summary>
		/// The client leaves: its players go, on the server as on its own side.
		/// </summary>
		public void StopClient()
		{
			OnStopClient();
			if (client != null)
			{
				mClients.Remove(client);
				NetworkServer.connections.Remove(client.connection);
				DestroyPlayers(client.connection);
			}
			NetworkClient.active = false;
			client = null;
		}

		private static void DestroyPlayers(NetworkConnection aConnection)
		{
			foreach (NetworkIdentity tPlayer in aConnection.mPlayers.ToArray())
			{
				if (tPlayer != null)
				{
					Destroy(tPlayer.gameObject);
				}
			}
		}

		public static void Shutdown()
		{
			NetworkServer.active = false;
			NetworkClient.active = false;
			NetworkServer.connections.Clear();
			NetworkIdentity.ClearSpawned();
			mLastConnectionId = -1;
			if (mSingleton != null)
			{
				mSingleton.client = null;
				mSingleton.mClients.Clear();
				mSingleton.matchMaker = null;
			}
			mSingleton = null;
		}

		/// <summary>
		/// The scene loads with the next frame; the host's client is told of the change at once.
		/// </summary>
		public virtual void ServerChangeScene(string newSceneName)
		{
			networkSceneName = newSceneName;
			SceneManager.LoadScene(newSceneName);
			if (client != null)
			{
				OnClientSceneChanged(client.connection);
			}
		}

		internal virtual void OnServerConnect(NetworkConnection conn) { }

		internal virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }

		public virtual void OnServerDisconnect(NetworkConnection conn) { DestroyPlayers(conn); }

		public virtual void OnClientConnect(NetworkConnection conn)
		{
			conn.isReady = true;
			OnServerAddPlayer(conn, 0);
		}

		public virtual void OnClientDisconnect(NetworkConnection conn) { }
		public virtual void OnClientError(NetworkConnection conn, int errorCode) { }
		public virtual void OnClientSceneChanged(NetworkConnection conn) { conn.isReady = true; }
		public virtual void OnStopHost() { }
		public virtual void OnStopClient() { }

		public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
		{
			if (success)
			{
				this.matchInfo = matchInfo;
				StartHost();
			}
		}

		public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
		{
			if (success)
			{
				this.matchInfo = matchInfo;
				StartClient();
			}
		}

		public virtual void OnDestroyMatch(bool success, string extendedInfo) { }
	}

	public class NetworkLobbyManager : NetworkManager
	{
		public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[4];

		public NetworkLobbyPlayer lobbyPlayerPrefab;
		public GameObject gamePlayerPrefab;
		public string lobbyScene;

		public virtual GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId) { return null; }
		public virtual void OnLobbyServerConnect(NetworkConnection conn) { }
		public virtual void OnLobbyServerDisconnect(NetworkConnection conn) { }
		public virtual void OnLobbyServerPlayerRemoved(NetworkConnection conn, short playerControllerId) { }
		public virtual void OnLobbyServerPlayersReady() { }

		internal override void OnServerConnect(NetworkConnection conn)
		{
			OnLobbyServerConnect(conn);
		}

		public override void OnServerDisconnect(NetworkConnection conn)
		{
			base.OnServerDisconnect(conn);
			OnLobbyServerDisconnect(conn);
		}

		/// <summary>
		/// Adds one more player on this machine's connection, as the next controller id.
		/// </summary>
		public void TryToAddPlayer()
		{
			if (NetworkClient.active && client != null)
			{
				OnServerAddPlayer(client.connection, (short)client.connection.mPlayers.Count);
			}
		}

		/// <summary>
		/// Puts the game's lobby player, or else a copy of the lobby player prefab, in the first free
		/// slot, owned by the connection and kept across scenes, and tells it that it entered the lobby.
		/// </summary>
		internal override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
		{
			int tSlot = System.Array.FindIndex(lobbySlots, aPlayer => aPlayer == null);
			if (tSlot < 0)
			{
				Debug.LogError("Lobby is full");
				return;
			}
			GameObject tObject = OnLobbyServerCreateLobbyPlayer(conn, playerControllerId);
			if (tObject == null && lobbyPlayerPrefab != null)
			{
				tObject = (GameObject)Instantiate(lobbyPlayerPrefab.gameObject);
			}
			NetworkLobbyPlayer tPlayer = tObject != null ? tObject.GetComponent<NetworkLobbyPlayer>() : null;
			if (tPlayer == null)
			{
				Debug.LogError("No lobby player to create");
				return;
			}
			DontDestroyOnLoad(tObject);
			NetworkIdentity tIdentity = tObject.GetComponent<NetworkIdentity>();
			tIdentity.Spawn();
			tIdentity.mConnectionToClient = conn;
			conn.mPlayers.Add(tIdentity);
			tPlayer.mPlayerControllerId = playerControllerId;
			lobbySlots[tSlot] = tPlayer;
			tPlayer.OnClientEnterLobby();
		}

		/// <summary>
		/// Away from the lobby scene, once the new scene is there, each lobby player still in play
		/// gives its place on its connection to a copy of the game player prefab.
		/// </summary>
		public override void ServerChangeScene(string newSceneName)
		{
			base.ServerChangeScene(newSceneName);
			if (newSceneName != lobbyScene)
			{
				StartCoroutine(CoAddGamePlayers(newSceneName));
			}
		}

		private IEnumerator CoAddGamePlayers(string aSceneName)
		{
			while (SceneManager.GetActiveScene().name != aSceneName)
			{
				yield return null;
			}
			foreach (NetworkLobbyPlayer tLobbyPlayer in lobbySlots)
			{
				NetworkConnection tConnection = tLobbyPlayer != null ? tLobbyPlayer.connectionToClient : null;
				int tIndex = tConnection != null ? tConnection.mPlayers.IndexOf(tLobbyPlayer.GetComponent<NetworkIdentity>()) : -1;
				if (tIndex >= 0)
				{
					NetworkIdentity tGamePlayer = ((GameObject)Instantiate(gamePlayerPrefab)).GetComponent<NetworkIdentity>();
					tGamePlayer.mConnectionToClient = tConnection;
					tConnection.mPlayers[tIndex] = tGamePlayer;
				}
			}
		}

		internal void PlayerReadyChanged(NetworkLobbyPlayer aPlayer)
		{
			if (aPlayer.readyToBegin && System.Array.TrueForAll(lobbySlots, aSlot => aSlot == null || aSlot.readyToBegin))
			{
				OnLobbyServerPlayersReady();
			}
		}

		internal void PlayerRemoved(NetworkLobbyPlayer aPlayer)
		{
			int tSlot = System.Array.IndexOf(lobbySlots, aPlayer);
			if (tSlot >= 0)
			{
				lobbySlots[tSlot] = null;
			}
			OnLobbyServerPlayerRemoved(aPlayer.connectionToClient, aPlayer.mPlayerControllerId);
		}
	}

	public class NetworkLobbyPlayer : NetworkBehaviour
	{
		internal short mPlayerControllerId;

		public bool readyToBegin;

		public virtual void OnClientEnterLobby() { }
		public virtual void OnClientReady(bool readyState) { }

		public void SendReadyToBeginMessage()		{ SetReadyToBegin(true); }
		public void SendNotReadyToBeginMessage()	{ SetReadyToBegin(false); }

		private void SetReadyToBegin(bool aReady)
		{
			readyToBegin = aReady;
			OnClientReady(aReady);
			NetworkLobbyManager tManager = NetworkManager.singleton as NetworkLobbyManager;
			if (tManager != null)
			{
				tManager.PlayerReadyChanged(this);
			}
		}

		public void RemovePlayer()
		{
			NetworkLobbyManager tManager = NetworkManager.singleton as NetworkLobbyManager;
			if (tManager != null)
			{
				tManager.PlayerRemoved(this);
			}
			Destroy(gameObject);
		}
	}
}
