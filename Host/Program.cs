// The start: does the engine's part of booting the game. It makes the boot scene's objects and the
// prefabs the boot loads through Resources, runs frames until the game quits or the number given on
// the command line (beside it may stand -lobby_<id>, which the game reads), then quits as the engine
// does: OnApplicationQuit, then every object destroyed. Lines starting "[host]" tell what the boot
// has done so far.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] aArgs)
	{
		bool tFirstLaunch = !PlayerPrefs.HasKey("FirstLauch");
		Setup();
		Debug.Log("[host] awake: GeneralManager " + (GeneralManager.Instance != null) + ", first launch " + tFirstLaunch + " (screen " + Screen.width + "x" + Screen.height + "), Popup_Panel " + (PopupHelper.Instance != null));
		EngineLoop.Run(1);
		Debug.Log("[host] started: progress loaded " + (GeneralManager.Instance.Progress_UnlockablesUnlocked != null) + ", FirstLauch " + PlayerPrefs.GetInt("FirstLauch") + ", Steam " + SteamManager.Initialized + ", workshop " + (WorkshopManager.instance != null));
		string tFrames = Array.Find(aArgs, aArg => !aArg.StartsWith("-lobby_"));
		EngineLoop.Run(tFrames != null ? int.Parse(tFrames) - 1 : 59);
		Debug.Log("[host] frame " + Time.frameCount + ": scene " + SceneManager.GetActiveScene().name + ", unlockables checked " + (GeneralManager.Instance.LockedItems != null) + ", mods loaded " + (WorkshopManager.instance.GetWorkshopData() != null) + ", mod content " + WorkshopManager.instance.HasSomeWorkshopModItemLoaded());
		string tSave	= Path.GetFullPath(SaveDataManager.GetSavedFilesPath() + SaveDataManager.GetFilePrefix() + "GameProgress.xml");
		DateTime tLast	= File.GetLastWriteTimeUtc(tSave);
		int tErrors		= EngineLoop.Exceptions.Count;
		Quit();
		Debug.Log("[host] quit: progress saved " + (File.GetLastWriteTimeUtc(tSave) > tLast) + " to " + tSave + "; script exceptions " + tErrors);
		return tErrors;
	}

	// The prefabs the boot loads, then the boot scene. Each scene holds an NGUI root with its camera
	// and what Scenes builds for it, made before the game hears of the scene.
	public static void Setup()
	{
		SceneManager.activeSceneChanged += (aOld, aNew) => UiRoot(aNew.name);

		GameObject tManagers	= EngineLoop.RegisterPrefab("Prefabs/GeneralManager", new GameObject("GeneralManager"));
		tManagers.AddComponent<GeneralManager>().UnlockablesConditions = new GeneralManager.CUnlockableConditions[0];
		tManagers.AddComponent<InputManager>();
		tManagers.AddComponent<FaderManager>();
		tManagers.AddComponent<SteamWrapper>();
		tManagers.AddComponent<WorkshopManager>();

		GameObject tPanel			= EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject("Popup_Panel"));
		tPanel.AddComponent<UIPanel>();
		PopupHelper tPopup			= tPanel.AddComponent<PopupHelper>();
		tPopup.ScreenReference		= Part<UI2DSprite>(tPanel, "ScreenReference");
		tPopup.BoxReference			= Part<UIWidget>(tPanel, "BoxReference");
		tPopup.PopupTween			= Part<TweenPosition>(tPanel, "Popup");
		GameObject tBox				= tPopup.PopupTween.gameObject;
		tPopup.PopupSprite			= Part<UI2DSprite>(tBox, "Sprite");
		tPopup.PopupMessageLabel	= Part<UILabel>(tBox, "Message");
		tPopup.PopupButtons			= new[] { Part<UIButton>(tBox, "Ok"), Part<UIButton>(tBox, "Yes"), Part<UIButton>(tBox, "No") };
		tPopup.PopupOkButton		= tPopup.PopupButtons[0].gameObject;
		tPopup.PopupYesButton		= tPopup.PopupButtons[1].gameObject;
		tPopup.PopupNoButton		= tPopup.PopupButtons[2].gameObject;

		GameObject tNotice			= EngineLoop.RegisterPrefab("Prefabs/UI/UnlockUI", new GameObject("UnlockUI"));
		UnlockScreenManager tUnlock	= tNotice.AddComponent<UnlockScreenManager>();
		tUnlock.labelToChange		= Part<UILabel>(tNotice, "Label");
		tUnlock.spriteToChange		= Part<UI2DSprite>(tNotice, "Sprite");
		Part<UIButton>(tNotice, "Button").onClick.Add(new EventDelegate(tUnlock, "CloseUnlockScreen"));

		EngineLoop.RegisterPrefab("Prefabs/GalleryManager", new GameObject("GalleryManager")).AddComponent<GalleryManager>();

		UiRoot(null);
		// The Logo loader starts first, so that its load, held until the loader lets it in, goes
		// before the one GeneralManager's start asks for with -lobby_<id>. The other way round that
		// load would destroy the loader and leave its held load in the way of every later one.
		GameObject tBoot = new GameObject("Boot");
		tBoot.AddComponent<LoadingSceneManager_Logo>();
		tBoot.AddComponent<GeneralManager_Instancer>();
	}

	// Quits as the engine does: OnApplicationQuit, then OnDisable and OnDestroy on every object.
	public static void Quit()
	{
		Application.Quit();
		EngineLoop.Run(0);
		EngineLoop.Reset();
	}

	static void UiRoot(string aScene)
	{
		if (aScene != null)
		{
			Debug.Log("[host] scene " + aScene + " loaded");
		}
		Part<UICamera>(new GameObject("UI Root"), "Camera").transform.parent.gameObject.AddComponent<UIRoot>();
		Scenes.Build(aScene);
	}

	// A child object of aParent holding a new T.
	static T Part<T>(GameObject aParent, string aName) where T : Component
	{
		GameObject tPart = new GameObject(aName);
		tPart.transform.SetParent(aParent.transform, false);
		return tPart.AddComponent<T>();
	}
}
