// The engine's part that the host program and the tests drive: prefabs for Resources.Load, the
// frame loop (Start, Update, coroutines, LateUpdate, scene loads, end of frame, destroys), and a
// reset to a blank engine. Exceptions thrown by scripts are logged and kept in Exceptions.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static readonly List<Exception>							Exceptions		= new List<Exception>();
		internal static readonly List<KeyValuePair<Object, double>>	sDestroyQueue	= new List<KeyValuePair<Object, double>>();
		static bool														sQuitSent;

		// Makes aPrefab an asset that Resources.Load(aPath) returns: it takes no part in the scene;
		// Instantiate gives a live copy. Add its components after this call, so that none wakes.
		public static GameObject RegisterPrefab(string aPath, GameObject aPrefab)
		{
			aPrefab.mIsAsset			= true;
			Refresh(aPrefab);
			Resources.sPrefabs[aPath]	= aPrefab;
			return aPrefab;
		}

		public static void RunFrame()
		{
			Time.Advance();
			for (bool tAny = true; tAny; )
			{
				tAny = false;
				foreach (MonoBehaviour tB in MonoBehaviour.sAll.ToArray())
				{
					if (tB.mOn && !tB.mStarted && !tB.mDestroyed)
					{
						tB.mStarted	= true;
						tAny		= true;
						tB.Send("Start");
					}
				}
			}
			Call("Update");
			Coroutine.Step(false);
			Call("LateUpdate");
			SceneManager.Step();
			Coroutine.Step(true);
			for (int i = 0; i < sDestroyQueue.Count; i++)
			{
				if (sDestroyQueue[i].Value <= Time.sTime + 1e-9)
				{
					Object tObject = sDestroyQueue[i].Key;
					sDestroyQueue.RemoveAt(i--);
					DestroyNow(tObject);
				}
			}
			SendQuit();
		}

		static void SendQuit()
		{
			if (Application.sQuitting && !sQuitSent)
			{
				sQuitSent = true;
				foreach (MonoBehaviour tB in MonoBehaviour.sAll.ToArray())
				{
					if (tB.mAwoken && !tB.mDestroyed)
					{
						tB.Send("OnApplicationQuit");
					}
				}
			}
		}

		// Runs frames until Application.Quit or aMaxFrames; gives the number of frames run.
		public static int Run(int aMaxFrames)
		{
			int tFrames = 0;
			for (; tFrames < aMaxFrames && !Application.sQuitting; tFrames++)
			{
				RunFrame();
			}
			SendQuit();
			return tFrames;
		}

		// Destroys every object and forgets prefabs, loads, time, scene and static event handlers.
		public static void Reset()
		{
			// What a script makes while the others go (in OnDisable or OnDestroy) goes in a further pass.
			for (int tPass = 0; tPass < 3 && GameObject.sAll.Count > 0; tPass++)
			{
				foreach (GameObject tGo in GameObject.sAll.ToArray())
				{
					if (tGo.mTransform.mParent == null)
					{
						DestroyNow(tGo);
					}
				}
			}
			GameObject.sAll.Clear();
			MonoBehaviour.sAll.Clear();
			Coroutine.sAll.Clear();
			sDestroyQueue.Clear();
			Resources.sPrefabs.Clear();
			Resources.sLoaded.Clear();
			AssetBundle.sOpen.Clear();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Application.sQuitting	= sQuitSent = false;
			Exceptions.Clear();
		}

		static void Call(string aMessage)
		{
			foreach (MonoBehaviour tB in MonoBehaviour.sAll.ToArray())
			{
				if (tB.mOn && tB.mStarted && !tB.mDestroyed)
				{
					tB.Send(aMessage);
				}
			}
		}

		internal static void Report(Exception aException)
		{
			Exceptions.Add(aException);
			Debug.LogError(aException);
		}

		internal static void Refresh(GameObject aGo)
		{
			foreach (Component tC in aGo.mComponents.ToArray())
			{
				(tC as MonoBehaviour)?.Refresh();
			}
			foreach (Transform tChild in aGo.mTransform.mChildren.ToArray())
			{
				Refresh(tChild.gameObject);
			}
		}

		// OnDisable and OnDestroy run first, for the whole tree, then everything in it becomes null.
		internal static void DestroyNow(Object aObject)
		{
			if (!aObject || aObject is Transform || (aObject as GameObject)?.mDying == true)
			{
				return;
			}
			if (aObject is GameObject tGo)
			{
				Kill(tGo);
				tGo.mTransform.mParent?.mChildren.Remove(tGo.mTransform);
				Bury(tGo);
				GameObject.sAll.RemoveAll(g => g.mDestroyed);
			}
			else if (aObject is Component tC)
			{
				(tC as MonoBehaviour)?.Die();
				tC.mGameObject.mComponents.Remove(tC);
			}
			aObject.mDestroyed = true;
			MonoBehaviour.sAll.RemoveAll(b => b.mDestroyed);
		}

		static void Kill(GameObject aGo)
		{
			aGo.mDying = true;
			foreach (Component tC in aGo.mComponents.ToArray())
			{
				(tC as MonoBehaviour)?.Die();
			}
			foreach (Transform tChild in aGo.mTransform.mChildren.ToArray())
			{
				Kill(tChild.gameObject);
			}
		}

		static void Bury(GameObject aGo)
		{
			aGo.mDestroyed = true;
			foreach (Component tC in aGo.mComponents)
			{
				tC.mDestroyed = true;
			}
			foreach (Transform tChild in aGo.mTransform.mChildren)
			{
				Bury(tChild.gameObject);
			}
		}

		// Components (and objects) of aType; scene objects only, and active ones, unless aAll.
		internal static Object[] Collect(Type aType, bool aAll)
		{
			List<Object> tList = new List<Object>();
			foreach (GameObject tGo in GameObject.sAll)
			{
				if (aAll || tGo.activeInHierarchy)
				{
					if (aType.IsInstanceOfType(tGo))
					{
						tList.Add(tGo);
					}
					tList.AddRange(tGo.mComponents.FindAll(aType.IsInstanceOfType));
				}
			}
			Object[] tArray = (Object[])Array.CreateInstance(aType, tList.Count);
			tList.CopyTo(tArray);
			return tArray;
		}
	}
}
