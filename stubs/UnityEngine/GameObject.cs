// Stand-in for Unity's GameObject: a named, tagged node with components and an active state.
// Objects whose root is a registered prefab are assets: never active, found or updated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Components find their owner through sAdding while their constructors run, and scripts also
	/// join MonoBehaviour.sAll. A change in activeInHierarchy is passed down the tree through
	/// EngineLoop.Refresh, so each script wakes, enables or disables to match.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject>	sAll			= new List<GameObject>();
		internal static GameObject					sAdding;
		internal readonly List<Component>			mComponents		= new List<Component>();
		internal Transform							mTransform;
		internal bool								mActiveSelf		= true;
		internal bool								mIsAsset;
		internal bool								mKeep;
		internal bool								mDying;
		public string								tag				= "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string aName)
		{
			mName		= aName;
			sAll.Add(this);
			mTransform	= (Transform)AddComponent(typeof(Transform), false);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return mActiveSelf && (mTransform.mParent != null ? mTransform.mParent.gameObject.activeInHierarchy : !mIsAsset); } }

		public void SetActive(bool aValue)
		{
			if (mActiveSelf == aValue)
			{
				return;
			}
			bool tWas	= activeInHierarchy;
			mActiveSelf	= aValue;
			if (tWas != activeInHierarchy)
			{
				EngineLoop.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

		internal Component AddComponent(Type aType, bool aLive)
		{
			GameObject tPrevious	= sAdding;
			sAdding					= this;
			Component tComponent;
			try
			{
				tComponent = (Component)Activator.CreateInstance(aType, true);
			}
			finally
			{
				sAdding = tPrevious;
			}
			tComponent.mGameObject = this;
			mComponents.Add(tComponent);
			if (tComponent is MonoBehaviour tBehaviour)
			{
				MonoBehaviour.sAll.Add(tBehaviour);
				if (aLive)
				{
					tBehaviour.Refresh();
				}
			}
			return tComponent;
		}

		public T GetComponent<T>()
		{
			foreach (Component tComponent in mComponents)
			{
				if (tComponent is T tFound)
				{
					return tFound;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() { return mComponents.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		public T GetComponentInChildren<T>(bool aIncludeInactive = false)
		{
			T[] tAll = GetComponentsInChildren<T>(aIncludeInactive);
			return tAll.Length > 0 ? tAll[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool aIncludeInactive = false)
		{
			List<T> tList = new List<T>();
			if (aIncludeInactive || mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy))
			{
				Collect(tList, aIncludeInactive);
			}
			return tList.ToArray();
		}

		void Collect<T>(List<T> aList, bool aIncludeInactive)
		{
			aList.AddRange(GetComponents<T>());
			foreach (Transform tChild in mTransform.mChildren)
			{
				if (aIncludeInactive || tChild.gameObject.mActiveSelf)
				{
					tChild.gameObject.Collect(aList, aIncludeInactive);
				}
			}
		}

		// Calls the method of that name on every script of this object (public or not).
		public void SendMessage(string aMethod, object aValue = null, SendMessageOptions aOptions = SendMessageOptions.RequireReceiver)
		{
			bool tFound = false;
			foreach (Component tComponent in mComponents.ToArray())
			{
				if (tComponent is MonoBehaviour tBehaviour && !tBehaviour.mDestroyed)
				{
					tFound |= tBehaviour.Send(aMethod, aValue);
				}
			}
			if (!tFound && aOptions == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + aMethod + " has no receiver!");
			}
		}

		// An active scene object by name.
		public static GameObject Find(string aName)
		{
			return sAll.Find(g => g.mName == aName && g.activeInHierarchy);
		}
	}
}
