// Stand-in for the SteamManager script that comes with the Steam client API's C# binding. The first
// question whether the client is up starts it on a holder kept across scenes, which runs the
// client's callbacks each frame and shuts the client down when it is destroyed.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
	static SteamManager	sHolder;
	bool				mRunning;

	public static bool Initialized
	{
		get
		{
			if (sHolder == null)
			{
				GameObject tHolder	= new GameObject("Steam client");
				DontDestroyOnLoad(tHolder);
				sHolder				= tHolder.AddComponent<SteamManager>();
				sHolder.mRunning	= SteamAPI.Init();
			}
			return sHolder.mRunning;
		}
	}

	void Update()
	{
		if (mRunning)
			SteamAPI.RunCallbacks();
	}

	void OnDestroy()
	{
		if (mRunning)
			SteamAPI.Shutdown();
	}
}
