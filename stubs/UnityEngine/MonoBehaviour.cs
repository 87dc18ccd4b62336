// Stand-in for Unity's MonoBehaviour: the game's scripts. Messages (Awake, Start, Update, ...) are
// methods found by name through reflection, public or not; coroutines run per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Refresh is where Awake, OnEnable and OnDisable are sent, by comparing the object's state
	/// with mAwoken and mOn. Die marks the script as dying so that Refresh disables it before
	/// OnDestroy. Method lookups are cached per type, including lookups that find nothing, and a
	/// coroutine stops by being marked done so that Coroutine.Step drops it.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour>						sAll		= new List<MonoBehaviour>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>>		sMethods	= new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal bool	mAwoken;
		internal bool	mStarted;
		internal bool	mOn;
		internal bool	mDying;

		// Brings Awake, OnEnable and OnDisable in line with the object's active and enabled state.
		internal void Refresh()
		{
			bool tActive = !mDestroyed && !mDying && gameObject.activeInHierarchy;
			if (tActive && !mAwoken)
			{
				mAwoken = true;
				Send("Awake");
			}
			tActive		= !mDestroyed && !mDying && gameObject.activeInHierarchy;
			bool tOn	= tActive && mEnabled && mAwoken;
			if (tOn != mOn)
			{
				mOn = tOn;
				Send(tOn ? "OnEnable" : "OnDisable");
			}
			if (!tActive)
			{
				StopAllCoroutines();
			}
		}

		internal void Die()
		{
			mDying = true;
			Refresh();
			if (mAwoken)
			{
				mAwoken = false;
				Send("OnDestroy");
			}
		}

		internal static MethodInfo Method(Type aType, string aName)
		{
			if (!sMethods.TryGetValue(aType, out Dictionary<string, MethodInfo> tKnown))
			{
				sMethods[aType] = tKnown = new Dictionary<string, MethodInfo>();
			}
			if (!tKnown.TryGetValue(aName, out MethodInfo tFound))
			{
				for (Type tT = aType; tFound == null && tT != typeof(MonoBehaviour); tT = tT.BaseType)
				{
					tFound = tT.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == aName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
						.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				}
				tKnown[aName] = tFound;
			}
			return tFound;
		}

		// Calls the named method if this script has one; one returning IEnumerator runs as a coroutine.
		internal bool Send(string aName, object aValue = null)
		{
			MethodInfo tMethod = Method(GetType(), aName);
			if (tMethod == null)
			{
				return false;
			}
			try
			{
				object tResult = tMethod.Invoke(this, tMethod.GetParameters().Length == 0 ? null : new[] { aValue });
				if (tResult is IEnumerator tRoutine)
				{
					StartCoroutine(tRoutine);
				}
			}
			catch (TargetInvocationException e)
			{
				EngineLoop.Report(e.InnerException);
			}
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator aRoutine) { return Begin(aRoutine, null); }

		public Coroutine StartCoroutine(string aMethod, object aValue = null)
		{
			MethodInfo tMethod = Method(GetType(), aMethod);
			if (tMethod == null)
			{
				Debug.LogError("Coroutine '" + aMethod + "' couldn't be started!");
				return null;
			}
			return Begin((IEnumerator)tMethod.Invoke(this, tMethod.GetParameters().Length == 0 ? null : new[] { aValue }), aMethod);
		}

		Coroutine Begin(IEnumerator aRoutine, string aName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return new Coroutine(this, aRoutine, aName);
		}

		public void StopCoroutine(string aMethod) { Stop(c => c.mName == aMethod); }
		public void StopCoroutine(IEnumerator aRoutine) { Stop(c => c.mRoot == aRoutine); }
		public void StopAllCoroutines() { Stop(c => true); }

		void Stop(Predicate<Coroutine> aMatch)
		{
			foreach (Coroutine tC in Coroutine.sAll)
			{
				if (tC.mOwner == this && aMatch(tC))
				{
					tC.mDone = true;
				}
			}
		}
	}
}
