// Stand-in for the UI plug-in's EventDelegate: a callback that lists of handlers run in order, or,
// kept as a scene keeps it, a target component and the name of its method to call; a copy made by
// Instantiate names the copy's component.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	private Callback		mCallback;

	[SerializeField]
	private MonoBehaviour	mTarget;

	[SerializeField]
	private string			mMethodName;

	public EventDelegate(Callback aCallback)
	{
		mCallback = aCallback;
	}

	public EventDelegate(MonoBehaviour aTarget, string aMethodName)
	{
		mTarget		= aTarget;
		mMethodName	= aMethodName;
	}

	/// <summary>
	/// Calls the callback, or else the named method of the target while the target is there.
	/// </summary>
	public void Execute()
	{
		if (mCallback != null)
			mCallback();
		else if (mTarget != null)
			((Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, mMethodName))();
	}

	/// <summary>
	/// Runs every delegate of the list; a handler may change the list while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> aList)
	{
		if (aList == null)
			return;
		for (int i = 0; i < aList.Count; i++)
			aList[i].Execute();
	}

	public static void Add(List<EventDelegate> aList, Callback aCallback)
	{
		aList.Add(new EventDelegate(aCallback));
	}
}
