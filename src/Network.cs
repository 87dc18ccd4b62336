/*
 * Exposes one shared Player whose guid is the value set explicitly, or, while none is set, the
 * lobby client's connection ID as a string.
 */
using UnityEngine;

public static class Network
{
	public struct Player
	{
		private string _clientGuid;

		public string guid
		{
			get 
			{ 
				if (_clientGuid == null)
				{
					return LobbyManager_Specific.Instance.client.connection.connectionId.ToString();
				}
				else
				{
					return _clientGuid;
				}
			} 

			set 
			{ 
				_clientGuid = value;
			}
		}
	}

	public static Player player;
}
