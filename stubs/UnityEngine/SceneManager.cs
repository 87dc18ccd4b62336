// Stand-in for Unity's scene management. Scene content is not written: loading a scene destroys
// the objects not kept by DontDestroyOnLoad, makes it the active scene and raises
// activeSceneChanged, from which the host builds what a scene holds. A load takes effect at the
// end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string mName;
		public string name { get { return mName ?? ""; } }
	}

	public static class SceneManager
	{
		internal static readonly List<AsyncOperation>			sLoads	= new List<AsyncOperation>();
		static Scene											sActive;
		public static event UnityAction<Scene, Scene>			activeSceneChanged;

		public static Scene GetActiveScene() { return sActive; }
		public static void LoadScene(string aName) { LoadSceneAsync(aName).progress = 0.9f; }

		public static AsyncOperation LoadSceneAsync(string aName)
		{
			AsyncOperation tLoad = new AsyncOperation { mScene = aName };
			sLoads.Add(tLoad);
			return tLoad;
		}

		// Loads go in order: the first reaches 0.9 in a frame, then waits for allowSceneActivation.
		internal static void Step()
		{
			while (sLoads.Count > 0)
			{
				AsyncOperation tLoad = sLoads[0];
				if (tLoad.progress < 0.9f)
				{
					tLoad.progress = 0.9f;
				}
				if (!tLoad.allowSceneActivation)
				{
					return;
				}
				sLoads.RemoveAt(0);
				foreach (GameObject tGo in GameObject.sAll.ToArray())
				{
					if (tGo.transform.parent == null && !tGo.mIsAsset && !tGo.mKeep)
					{
						EngineLoop.DestroyNow(tGo);
					}
				}
				Scene tOld		= sActive;
				sActive			= new Scene { mName = tLoad.mScene };
				tLoad.progress	= 1f;
				tLoad.isDone	= true;
				Raise(() => activeSceneChanged?.Invoke(tOld, sActive));
			}
		}

		static void Raise(Action aEvent)
		{
			try
			{
				aEvent();
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
			}
		}

		internal static void Reset()
		{
			sLoads.Clear();
			sActive				= new Scene();
			activeSceneChanged	= null;
		}
	}
}
