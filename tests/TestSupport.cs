using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's managers are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared by the tests: a blank engine, and the fields that a scene would have set.
public static class TestSupport
{
	const BindingFlags cAny = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

	public static void NewEngine()
	{
		EngineLoop.Reset();
	}

	public static T Get<T>(object aOwner, string aField)
	{
		return (T)aOwner.GetType().GetField(aField, cAny).GetValue(aOwner);
	}

	public static void Set(object aOwner, string aField, object aValue)
	{
		aOwner.GetType().GetField(aField, cAny).SetValue(aOwner, aValue);
	}

	public static object Call(object aOwner, string aMethod, params object[] aArgs)
	{
		return aOwner.GetType().GetMethod(aMethod, cAny).Invoke(aOwner, aArgs);
	}
}
