// Stand-in for UNet's NetworkServer, NetworkClient and NetworkConnection. The host's server and
// its local client share one connection object: what one side sends on it, the other side's
// handler registered on it receives, decoded from the bytes.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class NetworkServer
	{
		public static bool active { get; internal set; }

		public static List<NetworkConnection> connections { get; } = new List<NetworkConnection>();
	}

	public class NetworkClient
	{
		public static bool active { get; internal set; }

		public NetworkConnection connection { get; internal set; }
	}

	public class NetworkConnection
	{
		private readonly Dictionary<short, NetworkMessageDelegate> mHandlers = new Dictionary<short, NetworkMessageDelegate>();
		internal readonly List<NetworkIdentity> mPlayers = new List<NetworkIdentity>();

		public int connectionId { get; internal set; }
		public string address { get; internal set; }
		public bool isReady { get; internal set; }

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			mHandlers[msgType] = handler;
		}

		public virtual bool Send(short msgType, MessageBase msg)
		{
			NetworkMessageDelegate tHandler;
			if (!mHandlers.TryGetValue(msgType, out tHandler))
			{
				Debug.LogError("No handler for message type " + msgType + " on connection " + connectionId);
				return false;
			}
			NetworkWriter tWriter = new NetworkWriter();
			msg.Serialize(tWriter);
			tHandler(new NetworkMessage { conn = this, reader = new NetworkReader(tWriter.ToArray()) });
			return true;
		}

		/// <summary>
		/// Both ends of the connection are in this process, so both learn of the disconnect; its
		/// client is no longer one of the process's machines.
		/// </summary>
		public virtual void Disconnect()
		{
			if (NetworkServer.connections.Remove(this) && NetworkManager.singleton != null)
			{
				NetworkManager.singleton.mClients.RemoveAll(aClient => aClient.connection == this);
				NetworkManager.singleton.OnServerDisconnect(this);
				if (NetworkManager.singleton.client != null && NetworkManager.singleton.client.connection == this)
				{
					NetworkManager.singleton.OnClientDisconnect(this);
				}
			}
		}
	}
}
