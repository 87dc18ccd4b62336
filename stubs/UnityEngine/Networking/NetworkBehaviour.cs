// Stand-in for UNet's NetworkIdentity and NetworkBehaviour. This one process is the host: the
// server's copy of an object and each machine's copy of it are the same object, found by netId.
// A player is local to the machine the process acts as (the manager's client). Commands and RPCs
// are encoded by the caller into a NetworkWriter; the send decodes those bytes and runs the
// delegate registered for the message's hash on the object the netId names. While an RPC runs as a
// machine other than the host's, the object is that machine's copy and is not the server's.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public sealed class NetworkIdentity : MonoBehaviour
	{
		private static uint mLastNetId;
		private static readonly Dictionary<uint, NetworkIdentity> mSpawned = new Dictionary<uint, NetworkIdentity>();

		private NetworkInstanceId mNetId;
		internal NetworkConnection mConnectionToClient;
		internal static bool mInClientRpc;

		public NetworkInstanceId netId { get { return mNetId; } }

		internal bool isServer			{ get { return NetworkServer.active && mNetId.Value != 0 && !mInClientRpc; } }
		internal bool hasAuthority		{ get { return isLocalPlayer || (isServer && mConnectionToClient == null); } }

		internal bool isLocalPlayer
		{
			get
			{
				NetworkManager tManager = NetworkManager.singleton;
				return mConnectionToClient != null && tManager != null && tManager.client != null && tManager.client.connection == mConnectionToClient;
			}
		}

		private void Awake()
		{
			if (NetworkServer.active)
			{
				Spawn();
			}
		}

		private void OnDestroy()
		{
			mSpawned.Remove(mNetId.Value);
			if (mConnectionToClient != null)
			{
				mConnectionToClient.mPlayers.Remove(this);
			}
		}

		/// <summary>
		/// Gives the object its netId on the server; the server spawns scene objects when it starts
		/// and objects made while it runs as they wake.
		/// </summary>
		internal void Spawn()
		{
			if (mNetId.Value == 0)
			{
				mNetId = new NetworkInstanceId(++mLastNetId);
			}
			mSpawned[mNetId.Value] = this;
		}

		internal static void SpawnSceneObjects()
		{
			foreach (NetworkIdentity tIdentity in FindObjectsOfType<NetworkIdentity>())
			{
				tIdentity.Spawn();
			}
		}

		internal static void ClearSpawned()
		{
			mSpawned.Clear();
		}

		/// <summary>
		/// Reads the frame header a sender wrote (size placeholder, message type, hash, netId) and
		/// runs the registered delegate on the named object with the reader left at the arguments.
		/// </summary>
		internal static void Dispatch(NetworkWriter aWriter, short aMsgType, Dictionary<(Type, int), NetworkBehaviour.CmdDelegate> aTable, string aName)
		{
			NetworkReader tReader = new NetworkReader(aWriter.ToArray());
			tReader.ReadInt16();
			short tMsgType = tReader.ReadInt16();
			int tHash = (int)tReader.ReadPackedUInt32();
			uint tNetId = tReader.ReadNetworkId().Value;

			NetworkIdentity tIdentity;
			if (tMsgType == aMsgType && mSpawned.TryGetValue(tNetId, out tIdentity) && tIdentity != null)
			{
				// The table is keyed by (class, hash): the first behaviour on the object whose class,
				// or a base of it, registered this hash gets the message.
				foreach (NetworkBehaviour tBehaviour in tIdentity.GetComponents<NetworkBehaviour>())
				{
					for (Type tType = tBehaviour.GetType(); tType != typeof(NetworkBehaviour); tType = tType.BaseType)
					{
						NetworkBehaviour.CmdDelegate tInvoke;
						if (aTable.TryGetValue((tType, tHash), out tInvoke))
						{
							tInvoke(tBehaviour, tReader);
							return;
						}
					}
				}
			}
			Debug.LogError("Found no receiver for " + aName + " (type " + tMsgType + ", hash " + tHash + ", netId " + tNetId + ")");
		}
	}

	[RequireComponent(typeof(NetworkIdentity))]
	public class NetworkBehaviour : MonoBehaviour
	{
		public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

		private static readonly Dictionary<(Type, int), CmdDelegate> mCommands	= new Dictionary<(Type, int), CmdDelegate>();
		private static readonly Dictionary<(Type, int), CmdDelegate> mRpcs		= new Dictionary<(Type, int), CmdDelegate>();

		private NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }

		public bool isServer							{ get { return identity != null && identity.isServer; } }
		public bool isLocalPlayer						{ get { return identity != null && identity.isLocalPlayer; } }
		public bool hasAuthority						{ get { return identity != null && identity.hasAuthority; } }
		public NetworkConnection connectionToClient		{ get { return identity != null ? identity.mConnectionToClient : null; } }

		public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
		public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

		protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
		{
			mCommands[(invokeClass, cmdHash)] = func;
		}

		protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
		{
			mRpcs[(invokeClass, cmdHash)] = func;
		}

		/// <summary>
		/// A command goes from this client to the server's copy of the object: here it runs as the
		/// host's own machine, the first one started.
		/// </summary>
		protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
		{
			NetworkManager tManager = NetworkManager.singleton;
			if (!NetworkClient.active || !NetworkServer.active || tManager == null || tManager.mClients.Count == 0)
			{
				Debug.LogError("Command " + cmdName + " sent with no connection to a server");
				return;
			}
			DispatchAs(tManager, tManager.mClients[0], writer, MsgType.Command, mCommands, cmdName);
		}

		/// <summary>
		/// An RPC goes from the server to the object's copy on every client: here it runs once for
		/// each machine of this process, as that machine.
		/// </summary>
		protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
		{
			if (!NetworkServer.active)
			{
				Debug.LogError("RPC " + rpcName + " sent with no server running");
				return;
			}
			NetworkManager tManager = NetworkManager.singleton;
			if (!NetworkClient.active || tManager == null)
			{
				return;
			}
			foreach (NetworkClient tClient in tManager.mClients.ToArray())
			{
				if (tManager.mClients.Contains(tClient))
				{
					DispatchAs(tManager, tClient, writer, MsgType.Rpc, mRpcs, rpcName);
				}
			}
		}

		/// <summary>
		/// Runs the message as aMachine, then acts again as the machine before, if it still is one.
		/// An RPC run as another machine than the host's sees no server's copy.
		/// </summary>
		private static void DispatchAs(NetworkManager aManager, NetworkClient aMachine, NetworkWriter aWriter, short aMsgType, Dictionary<(Type, int), CmdDelegate> aTable, string aName)
		{
			NetworkClient tActing = aManager.client;
			bool tInClientRpc = NetworkIdentity.mInClientRpc;
			aManager.client = aMachine;
			NetworkIdentity.mInClientRpc = aMsgType == MsgType.Rpc && aMachine != aManager.mClients[0];
			NetworkIdentity.Dispatch(aWriter, aMsgType, aTable, aName);
			NetworkIdentity.mInClientRpc = tInClientRpc;
			if (aManager.mClients.Contains(tActing))
			{
				aManager.client = tActing;
			}
		}
	}
}
