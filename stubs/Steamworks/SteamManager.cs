// Stand-in for the SteamManager script that comes with the Steam client API's C# binding: one
// kept-alive object, made on first use, that starts the client and runs its callbacks each frame.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
	static SteamManager mInstance;
	bool mInitialized;

	public static bool Initialized
	{
		get
		{
			if (mInstance == null)
				new GameObject("SteamManager").AddComponent<SteamManager>();
			return mInstance.mInitialized;
		}
	}

	void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		mInitialized = SteamAPI.Init();
	}

	void Update()
	{
		if (mInitialized)
			SteamAPI.RunCallbacks();
	}

	void OnDestroy()
	{
		if (mInstance != this)
			return;
		mInstance = null;
		if (mInitialized)
			SteamAPI.Shutdown();
	}
}
