using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

// Shared by the player-job tests: what a scene holds, built as the scene would build it.
public static class PlayerStage
{
	// A blank engine and empty preferences; GeneralManager kept across loads on an inactive object,
	// so no Awake or Start asks for the boot scene. Never enabled, it would never close its log, so
	// it logs to the console alone. aScene, if given, is made the active scene.
	public static GeneralManager Managers(string aScene = null)
	{
		TestSupport.NewEngine();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GameObject.DontDestroyOnLoad(tHolder);
		GeneralManager.Instance = tHolder.AddComponent<GeneralManager>();
		TestSupport.Set(GeneralManager.Instance, "lAutoSpeedTestEventsWriter", System.IO.StreamWriter.Null);
		if (aScene != null)
		{
			SceneManager.LoadScene(aScene);
			EngineLoop.RunFrame();
		}
		return GeneralManager.Instance;
	}

	// A scene object whose serialized fields aSet fills before it wakes.
	public static T Make<T>(Action<T> aSet = null, bool aActive = true) where T : Component
	{
		GameObject tGo = new GameObject(typeof(T).Name);
		tGo.SetActive(false);
		T tC = tGo.AddComponent<T>();
		aSet?.Invoke(tC);
		tGo.SetActive(aActive);
		return tC;
	}

	public static T Child<T>(string aName, Transform aParent = null) where T : Component
	{
		GameObject tGo = new GameObject(aName);
		tGo.transform.parent = aParent;
		return tGo.transform as T ?? tGo.AddComponent<T>();
	}

	// A scene's UI root with its camera and its fader, clear, then the input, fader and Steam
	// managers that stay with GeneralManager. With aSceneChanges, GeneralManager handles each
	// scene change, the active scene first, as its Start has it.
	public static void Ui(bool aSceneChanges = false)
	{
		Transform tRoot = new GameObject("UI Root").AddComponent<UIRoot>().transform;
		Child<UICamera>("Camera", tRoot);
		Child<UI2DSprite>("Fader", Child<UIPanel>("FaderPanel", tRoot).transform).alpha = 0f;
		GameObject.DontDestroyOnLoad(Make<InputManager>());
		GameObject.DontDestroyOnLoad(Make<FaderManager>());
		GameObject.DontDestroyOnLoad(Make<SteamWrapper>());
		if (aSceneChanges)
		{
			UnityAction<Scene, Scene> tHandler = (UnityAction<Scene, Scene>)Delegate.CreateDelegate(typeof(UnityAction<Scene, Scene>), GeneralManager.Instance, "OnSceneLoaded");
			SceneManager.activeSceneChanged += tHandler;
			tHandler(SceneManager.GetActiveScene(), SceneManager.GetActiveScene());
		}
	}

	// Fills each public field of aOwner that its scene would link and the test left empty: a new
	// object, or a component on one named after the field, aCount of them for an array; and, as
	// the engine does, a plain serialized class (filled the same way) or an empty array of them.
	public static void Fill(object aOwner, int aCount = 3)
	{
		foreach (FieldInfo tField in aOwner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type tType = tField.FieldType.IsArray ? tField.FieldType.GetElementType() : tField.FieldType;
			bool tPlain = tType.IsClass && tType.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(tType) && tType.GetConstructor(Type.EmptyTypes) != null;
			if (tField.GetValue(aOwner) != null || tType.IsAbstract || !(tPlain || tType == typeof(GameObject) || typeof(Component).IsAssignableFrom(tType)))
			{
				continue;
			}
			Array tArray = Array.CreateInstance(tType, tField.FieldType.IsArray ? (tPlain ? 0 : aCount) : 1);
			for (int i = 0; i < tArray.Length; i++)
			{
				object tValue = tPlain ? Activator.CreateInstance(tType) : new GameObject(tField.Name + i);
				if (tPlain)
				{
					Fill(tValue, aCount);
				}
				else if (tType != typeof(GameObject))
				{
					tValue = tType == typeof(Transform) ? ((GameObject)tValue).transform : typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(tType).Invoke(tValue, null);
				}
				tArray.SetValue(tValue, i);
			}
			tField.SetValue(aOwner, tField.FieldType.IsArray ? tArray : tArray.GetValue(0));
		}
	}

	// The scenes made active from now on, in order; the loading scene gets its LoadingSceneManager.
	public static List<string> Scenes()
	{
		List<string> tScenes = new List<string>();
		SceneManager.activeSceneChanged += (aOld, aNew) =>
		{
			tScenes.Add(aNew.name);
			if (aNew.name == "LoadingScene")
			{
				new GameObject("LoadingSceneManager").AddComponent<LoadingSceneManager>();
			}
		};
		return tScenes;
	}
}
