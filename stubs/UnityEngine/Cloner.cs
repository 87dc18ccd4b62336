// Instantiate for the engine stand-in: copies an object, its children and components the way the
// engine serializes them (public or [SerializeField] fields, not [NonSerialized]; arrays, lists and
// [Serializable] classes copied deep); references to objects inside the copy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// CopyTree first maps every original object in the tree to its copy; fields are copied only
	/// afterwards, so a reference to any part of the tree finds its copy.
	/// </summary>
	static class Cloner
	{
		static readonly object kSkip = new object();

		internal static Object Clone(Object aOriginal, Transform aParent, bool aKeepLocal)
		{
			if (!aOriginal)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject tSource = aOriginal is Component tC ? tC.gameObject : aOriginal as GameObject;
			if (tSource == null)
			{
				return aOriginal.ShallowCopy();
			}
			Dictionary<Object, Object> tMap = new Dictionary<Object, Object>();
			GameObject tCopy = CopyTree(tSource, tMap);
			tCopy.mName = tSource.mName + "(Clone)";
			foreach (KeyValuePair<Object, Object> tPair in tMap)
			{
				if (tPair.Key is Component && !(tPair.Key is Transform))
				{
					CopyFields(tPair.Key, tPair.Value, tMap, 0);
				}
			}
			if (!aKeepLocal)
			{
				tCopy.mTransform.localPosition = tSource.mTransform.position;
			}
			tCopy.mTransform.SetParent(aParent, false);
			EngineLoop.Refresh(tCopy);
			return tMap[aOriginal];
		}

		static GameObject CopyTree(GameObject aSource, Dictionary<Object, Object> aMap)
		{
			GameObject tCopy			= new GameObject(aSource.mName) { tag = aSource.tag, mActiveSelf = aSource.mActiveSelf };
			Transform tT				= tCopy.mTransform;
			tT.localPosition			= aSource.mTransform.localPosition;
			tT.localScale				= aSource.mTransform.localScale;
			tT.localRotation			= aSource.mTransform.localRotation;
			aMap[aSource]				= tCopy;
			aMap[aSource.mTransform]	= tT;
			foreach (Component tC in aSource.mComponents)
			{
				if (!(tC is Transform))
				{
					Component tNew = tCopy.AddComponent(tC.GetType(), false);
					if (tC is Behaviour tB)
					{
						((Behaviour)tNew).mEnabled = tB.mEnabled;
					}
					aMap[tC] = tNew;
				}
			}
			foreach (Transform tChild in aSource.mTransform.mChildren)
			{
				Transform tNewChild	= CopyTree(tChild.gameObject, aMap).mTransform;
				tNewChild.mParent	= tT;
				tT.mChildren.Add(tNewChild);
			}
			return tCopy;
		}

		static void CopyFields(object aFrom, object aTo, Dictionary<Object, Object> aMap, int aDepth)
		{
			for (Type tT = aFrom.GetType(); tT != null; tT = tT.BaseType)
			{
				foreach (FieldInfo tF in tT.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!tF.IsInitOnly && !tF.IsNotSerialized && (tF.IsPublic || tF.IsDefined(typeof(SerializeField), true)))
					{
						object tValue = Copy(tF.GetValue(aFrom), aMap, aDepth);
						if (tValue != kSkip)
						{
							tF.SetValue(aTo, tValue);
						}
					}
				}
			}
		}

		static object Copy(object aValue, Dictionary<Object, Object> aMap, int aDepth)
		{
			Type tT = aValue?.GetType();
			// A null stays null; the engine instead gives a null field of a [Serializable] class a
			// new instance.
			if (aValue == null || aValue is string || tT.IsPrimitive || tT.IsEnum)
			{
				return aValue;
			}
			if (aValue is Object tObject)
			{
				return aMap.TryGetValue(tObject, out Object tCopy) ? tCopy : tObject;
			}
			if (aValue is Array tArray && tArray.Rank == 1)
			{
				Array tNew = Array.CreateInstance(tT.GetElementType(), tArray.Length);
				for (int i = 0; i < tArray.Length; i++)
				{
					object tItem = Copy(tArray.GetValue(i), aMap, aDepth);
					if (tItem == kSkip)
					{
						return kSkip;
					}
					tNew.SetValue(tItem, i);
				}
				return tNew;
			}
			if (tT.IsGenericType && tT.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList tNew = (IList)Activator.CreateInstance(tT);
				foreach (object tItem in (IList)aValue)
				{
					object tElement = Copy(tItem, aMap, aDepth);
					if (tElement == kSkip)
					{
						return kSkip;
					}
					tNew.Add(tElement);
				}
				return tNew;
			}
			if (aDepth >= 10 || !tT.IsSerializable || aValue is Delegate || (tT.Namespace ?? "").StartsWith("System"))
			{
				// A struct is copied here even without [Serializable], where the engine would not
				// copy it.
				return tT.IsValueType ? aValue : kSkip;
			}
			object tDeep;
			try
			{
				tDeep = Activator.CreateInstance(tT, true);
			}
			catch (MissingMethodException)
			{
				tDeep = FormatterServices.GetUninitializedObject(tT);
			}
			CopyFields(aValue, tDeep, aMap, aDepth + 1);
			return tDeep;
		}
	}
}
