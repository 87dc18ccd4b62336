using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary kept in two parallel lists, the keys and the values, which Unity serializes as
/// it does any field, so a concrete subclass is saved and shown with the object that holds it.
/// Lookups walk the lists, which suits the few entries it holds (one per language).
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue>
{
	[SerializeField] List<TKey>		mKeys	= new List<TKey>();
	[SerializeField] List<TValue>	mValues	= new List<TValue>();

	public int Count
	{
		get { return mKeys.Count; }
	}

	/// <summary>
	/// Reading a missing key throws; writing one adds it.
	/// </summary>
	public TValue this[TKey aKey]
	{
		get
		{
			int tIndex = mKeys.IndexOf(aKey);
			if (tIndex < 0)
			{
				throw new KeyNotFoundException("Key not found: " + aKey);
			}
			return mValues[tIndex];
		}
		set
		{
			int tIndex = mKeys.IndexOf(aKey);
			if (tIndex < 0)
			{
				Add(aKey, value);
			}
			else
			{
				mValues[tIndex] = value;
			}
		}
	}

	/// <summary>
	/// Throws if the key is already there.
	/// </summary>
	public void Add(TKey aKey, TValue aValue)
	{
		if (mKeys.Contains(aKey))
		{
			throw new ArgumentException("Key already added: " + aKey);
		}
		mKeys.Add(aKey);
		mValues.Add(aValue);
	}

	public bool ContainsKey(TKey aKey)
	{
		return mKeys.Contains(aKey);
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		for (int i = 0; i < mKeys.Count; i++)
		{
			yield return new KeyValuePair<TKey, TValue>(mKeys[i], mValues[i]);
		}
	}
}
