// Stand-in for Unity's Component, Behaviour and Transform. A Transform keeps plain local values;
// its world position is the parent's world position plus its local one (no scale or rotation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject = GameObject.sAdding;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.mTransform; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool aIncludeInactive = false) { return mGameObject.GetComponentInChildren<T>(aIncludeInactive); }
		public T[] GetComponentsInChildren<T>(bool aIncludeInactive = false) { return mGameObject.GetComponentsInChildren<T>(aIncludeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value)
				{
					mEnabled = value;
					(this as MonoBehaviour)?.Refresh();
				}
			}
		}
	}

	public class Transform : Component
	{
		internal Transform					mParent;
		internal readonly List<Transform>	mChildren		= new List<Transform>();
		public Vector3						localPosition	{ get; set; }
		public Vector3						localScale		{ get; set; } = Vector3.one;
		public Quaternion					localRotation	{ get; set; } = Quaternion.identity;

		// Nothing is drawn: a rotation is kept as it is set, with no parent's rotation applied.
		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value); }
		}

		internal Transform Root { get { return mParent == null ? this : mParent.Root; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int aIndex) { return mChildren[aIndex]; }

		public void SetParent(Transform aParent, bool aWorldPositionStays = true)
		{
			Vector3 tWorld	= position;
			bool tWasActive	= gameObject.activeInHierarchy;
			mParent?.mChildren.Remove(this);
			mParent			= aParent;
			aParent?.mChildren.Add(this);
			if (aWorldPositionStays)
			{
				position = tWorld;
			}
			if (tWasActive != gameObject.activeInHierarchy)
			{
				EngineLoop.Refresh(gameObject);
			}
		}

		// A descendant by a path of child names "a/b"; inactive children are found too.
		public Transform Find(string aPath)
		{
			Transform tT = this;
			foreach (string tName in aPath.Split('/'))
			{
				tT = tT.mChildren.Find(c => c.gameObject.mName == tName);
				if (tT == null)
				{
					return null;
				}
			}
			return tT;
		}
	}
}
