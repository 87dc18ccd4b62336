// Stand-in for Unity's Object: the base of every engine-owned object. A destroyed object compares
// equal to null; Instantiate copies a hierarchy; Destroy waits for the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int		sNextId;
		internal int	mId		= ++sNextId;
		internal string	mName	= "";
		internal bool	mDestroyed;

		public string name
		{
			get { GameObject tGo = (this as Component)?.mGameObject; return ReferenceEquals(tGo, null) ? mName : tGo.mName; }
			set { GameObject tGo = (this as Component)?.mGameObject; if (ReferenceEquals(tGo, null)) mName = value; else tGo.mName = value; }
		}

		public int GetInstanceID() { return mId; }
		public override int GetHashCode() { return mId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object aOther) { return (aOther == null || aOther is Object) && this == aOther as Object; }

		static bool Alive(Object aObject) { return !ReferenceEquals(aObject, null) && !aObject.mDestroyed; }
		public static implicit operator bool(Object aObject) { return Alive(aObject); }
		public static bool operator ==(Object aA, Object aB) { return Alive(aA) && Alive(aB) ? ReferenceEquals(aA, aB) : !Alive(aA) && !Alive(aB); }
		public static bool operator !=(Object aA, Object aB) { return !(aA == aB); }

		public static Object Instantiate(Object aOriginal) { return Cloner.Clone(aOriginal, null, false); }
		public static Object Instantiate(Object aOriginal, Transform aParent) { return Cloner.Clone(aOriginal, aParent, true); }
		public static T Instantiate<T>(T aOriginal, Transform aParent) where T : Object { return (T)Cloner.Clone(aOriginal, aParent, true); }
		internal Object ShallowCopy() { Object tCopy = (Object)MemberwiseClone(); tCopy.mId = ++sNextId; return tCopy; }

		public static void Destroy(Object aObject) { Destroy(aObject, 0f); }
		public static void Destroy(Object aObject, float aDelay) { if (aObject) EngineLoop.sDestroyQueue.Add(new KeyValuePair<Object, double>(aObject, Time.sTime + aDelay)); }
		public static void DestroyImmediate(Object aObject) { EngineLoop.DestroyNow(aObject); }

		public static void DontDestroyOnLoad(Object aObject)
		{
			GameObject tGo = aObject is Component tC ? tC.gameObject : aObject as GameObject;
			if (tGo) tGo.transform.Root.gameObject.mKeep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { T[] tAll = FindObjectsOfType<T>(); return tAll.Length > 0 ? tAll[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		// The components of active scene objects, in an array of the asked type (so `as T[]` works).
		public static Object[] FindObjectsOfType(Type aType) { return EngineLoop.Collect(aType, false); }
	}
}
