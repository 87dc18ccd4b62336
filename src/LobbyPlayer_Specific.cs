/*
 * Keeps each lobby player registered, with the same data, in LobbyManager_Specific on the server
 * and on every client, using UNET Commands and ClientRpcs. On entering the lobby, the local player
 * waits until the server has sent its connection id through RpcSetID. It then sends its net id,
 * that id, its local player count and its Steam name to the server. The server tags the id,
 * rebroadcasts every registered player and then broadcasts the new one to all clients. Ready
 * state, removal and the starting-match panel use the same relay from Command to ClientRpc, so
 * each client's manager receives the same calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LobbyPlayer_Specific : NetworkLobbyPlayer
{
	private NetworkIdentity mThisNetworkIdentity;
	/// <summary>
	/// Stays empty until SetClientId is called; TogglePlayerReady passes it as it stands.
	/// </summary>
	private string mThisClientId = string.Empty;
	/// <summary>
	/// Holds -1 until SetLocalPlayerCount stores a real count.
	/// </summary>
	private int mThisLocalPlayerCount = -1;

	/// <summary>
	/// Only OnClientReady writes this, so it follows the ready state that the base lobby class
	/// confirms, not the request made by TogglePlayerReady.
	/// </summary>
	private bool mIsReadyToBegin;

	/// <summary>
	/// Only RpcSetID on the local player sets this; Awake and OnClientEnterLobby clear it.
	/// </summary>
	private bool mHasId;

	private void Awake()
	{
		mThisNetworkIdentity = GetComponent<NetworkIdentity>();
		mHasId = false;
	}

	public override void OnClientEnterLobby()
	{
		base.OnClientEnterLobby();
		if (isLocalPlayer)
		{
			// Clears any id left from an earlier lobby, so the wait in CoOnClientEnterLobby has to
			// see a fresh RpcSetID.
			mHasId = false;
			Network.player.guid = null;
		}
		StartCoroutine(CoOnClientEnterLobby());
	}

	/// <summary>
	/// The host's own player never receives RpcSetID, because that call is sent only for players
	/// that are not local, so being the server counts as having an id.
	/// </summary>
	private bool HasServerSentID()
	{
		return isServer || mHasId;
	}

	private IEnumerator CoOnClientEnterLobby()
	{
		// Holds the rest of the setup back by one frame.
		yield return null;
		if (isLocalPlayer)
		{
			GeneralManager.Instance.IsOnlineServer = isServer;
			LobbyManager_Specific.Instance.SetLocalLobbyPlayer(this);
			string lPlayerName = "Player";
			lPlayerName = SteamWrapper.Instance.GetSteamPersonaName();
			// Polls once per frame until the id arrives or this instance is the server.
			while(!HasServerSentID())
			{
				yield return null;
			}
			// Uses "Player" when the Steam persona name comes back empty.
			if (lPlayerName == string.Empty)
			{
				lPlayerName = "Player";
			}
			CmdPropagateAddPlayerIdWithLocalCount(mThisNetworkIdentity.netId.Value, Network.player.guid, LobbyManager_Specific.Instance.GetLocalPlayerCounter(), lPlayerName);
		}
		// The server's copy of a remote player sends that client its connection id as text; for
		// example, connection 3 becomes "3".
		if (isServer && !isLocalPlayer)
		{
			RpcSetID(connectionToClient.connectionId.ToString());
		}
	}

	[ClientRpc]
	private void RpcSetID(string id)
	{
		Debug.Log("Received ID, is Local Player? " + isLocalPlayer);
		if (isLocalPlayer)
		{
			Network.player.guid = id;
			mHasId = true;
		}
	}

	/// <summary>
	/// Only asks the manager to change the state; mIsReadyToBegin changes later, in OnClientReady.
	/// </summary>
	public void TogglePlayerReady()
	{
		if (!mIsReadyToBegin)
		{
			LobbyManager_Specific.Instance.SetPlayersReadyForThisClient(mThisClientId, true);
		}
		else
		{
			LobbyManager_Specific.Instance.SetPlayersReadyForThisClient(mThisClientId, false);
		}
	}

	/// <summary>
	/// The local player also relays its state through the server, so that every client's manager
	/// records it.
	/// </summary>
	public override void OnClientReady(bool readyState)
	{
		base.OnClientReady(readyState);
		mIsReadyToBegin = readyState;
		if (isLocalPlayer)
		{
			CmdSetPlayerReadyState(mThisNetworkIdentity.netId.Value, mIsReadyToBegin);
		}
		LobbyManager_Specific.Instance.CheckActiveKickButtons();
		LobbyManager_Specific.Instance.CheckStartingMatch();
	}

	public bool IsClientReady()
	{
		return mIsReadyToBegin;
	}

	/// <summary>
	/// Removes the local player itself; on the server, a remote player is kicked and banned
	/// instead.
	/// </summary>
	public void OnRemovePlayerClick()
	{
		if(isLocalPlayer)
		{
			RemovePlayer();
		}
		else if (isServer)
		{
			LobbyManager_Specific.Instance.KickPlayerAndBan(connectionToClient, "kicked");
		}
	}

	public void OnDestroy()
	{
		if(LobbyManager_Specific.Instance != null)
		{
			LobbyManager_Specific.Instance.RemovePlayer(mThisNetworkIdentity.netId.Value);
		}
	}

	/// <summary>
	/// Runs on the server. It resends every registered player to all clients before it broadcasts
	/// the joining player together with its tag.
	/// </summary>
	[Command]
	private void CmdPropagateAddPlayerIdWithLocalCount(uint aNetId, string aClientId, int aLocalPlayerCounter, string aPlayerName)
	{
		string lClientTag = LobbyManager_Specific.Instance.GetAndProcessClientTag(aClientId);
		CmdGetAndAddPlayersListFromServer();
		RpcPropagateAddPlayerIdWithLocalCount(aNetId, aClientId, aLocalPlayerCounter, lClientTag, aPlayerName);
	}

	[ClientRpc]
	private void RpcPropagateAddPlayerIdWithLocalCount(uint aNetId, string aClientId, int aLocalPlayerCounter, string aClientTag, string aPlayerName)
	{
		LobbyManager_Specific.Instance.AddPlayer(aNetId, aClientId, aLocalPlayerCounter, aClientTag, aPlayerName);
	}

	public void PropagateRemovePlayerId()
	{
		CmdPropagateRemovePlayerId(mThisNetworkIdentity.netId.Value);
	}

	[Command]
	private void CmdPropagateRemovePlayerId(uint aNetId)
	{
		RpcPropagateRemovePlayerId(aNetId);
	}

	[ClientRpc]
	private void RpcPropagateRemovePlayerId(uint aNetId)
	{
		LobbyManager_Specific.Instance.RemovePlayer(aNetId);
	}

	public void GetAndAddPlayersListFromServer()
	{
		CmdGetAndAddPlayersListFromServer();
	}

	/// <summary>
	/// The manager fills five parallel lists, in which index i of each describes one player; each
	/// player is rebroadcast to all clients.
	/// </summary>
	[Command]
	private void CmdGetAndAddPlayersListFromServer()
	{
		List<uint> lNetIds = new List<uint>();
		List<string> lClientIds = new List<string>();
		List<int> lLocalPlayerCounts = new List<int>();
		List<string> lClientTags = new List<string>();
		List<string> lPlayerNames = new List<string>();
		LobbyManager_Specific.Instance.GetRegisteredPlayers(ref lNetIds, ref lClientIds, ref lLocalPlayerCounts, ref lClientTags, ref lPlayerNames);
		for (int i = 0; i < lNetIds.Count; i++)
		{
			RpcPropagateAddPlayerIdWithLocalCount(lNetIds[i], lClientIds[i], lLocalPlayerCounts[i], lClientTags[i], lPlayerNames[i]);
		}
	}

	[Command]
	private void CmdSetPlayerReadyState(uint aNetId, bool aIsReady)
	{
		LobbyManager_Specific.Instance.CheckStartingMatch();
		RpcSetPlayerReadyState(aNetId, aIsReady);
	}

	[ClientRpc]
	private void RpcSetPlayerReadyState(uint aNetId, bool aIsReady)
	{
		LobbyManager_Specific.Instance.CheckStartingMatch();
		LobbyManager_Specific.Instance.SetPlayerReadyState(aNetId, aIsReady);
	}

	public void PropagateShowStartingMatch(bool aShow)
	{
		CmdShowStartingMatch(aShow);
	}

	[Command]
	private void CmdShowStartingMatch(bool aShow)
	{
		RpcShowStartingMatch(aShow);
	}

	[ClientRpc]
	private void RpcShowStartingMatch(bool aShow)
	{
		LobbyManager_Specific.Instance.ShowStartingMatchContainer(aShow);
	}

	public NetworkIdentity GetNetworkIdentity()
	{
		return mThisNetworkIdentity;
	}

	public string GetClientId()
	{
		return mThisClientId;
	}

	public int GetLocalPlayerCount()
	{
		return mThisLocalPlayerCount;
	}

	public void SetClientId(string aClientId)
	{
		mThisClientId = aClientId;
	}

	public void SetLocalPlayerCount(int aLocalPlayerCount)
	{
		mThisLocalPlayerCount = aLocalPlayerCount;
	}
}
