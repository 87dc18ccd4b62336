// Stand-in for the UI plug-in's EventDelegate: a callback that lists of handlers run in order.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback	mCallback;

	public EventDelegate(Callback aCallback)
	{
		mCallback = aCallback;
	}

	public void Execute()
	{
		mCallback();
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
