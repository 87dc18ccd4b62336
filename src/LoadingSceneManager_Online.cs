/*
 * Half a second after Start, finds every OnlinePlayer in the scene and calls StartOnlineMode with
 * the local Network.player guid and a flag set only for the local player on the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LoadingSceneManager_Online : NetworkBehaviour
{
    void Start()
    {
        StartCoroutine(CoInitOnlinePlayers());    
    }

    private IEnumerator CoInitOnlinePlayers()
    {
        yield return new WaitForSeconds(0.5f);

        OnlinePlayer[] lPlayers = GameObject.FindObjectsOfType<OnlinePlayer>();

        for (int i = 0; i < lPlayers.Length; i++)
        {
            lPlayers[i].StartOnlineMode(Network.player.guid, (lPlayers[i].isLocalPlayer && base.isServer));
        }
    }
}
