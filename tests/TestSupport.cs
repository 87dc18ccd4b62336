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
		// A manager left on an inactive holder gets no OnDisable: its open log file is closed here.
		foreach (Object tOld in Resources.FindObjectsOfTypeAll(typeof(GeneralManager)))
		{
			Get<System.IO.StreamWriter>(tOld, "lAutoSpeedTestEventsWriter")?.Close();
			Set(tOld, "lAutoSpeedTestEventsWriter", null);
		}
		if ((object)GeneralManager.Instance != null)
		{
			Get<System.IO.StreamWriter>(GeneralManager.Instance, "lAutoSpeedTestEventsWriter")?.Close();
		}
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		// Managers of earlier tests that were destroyed asleep let go of their log files here.
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
	}

	public static T Get<T>(object aOwner, string aField)
	{
		return (T)aOwner.GetType().GetField(aField, cAny).GetValue(aOwner);
	}

	public static void Set(object aOwner, string aField, object aValue)
	{
		aOwner.GetType().GetField(aField, cAny).SetValue(aOwner, aValue);
	}

	// Links each named field of aOwner as its scene would: to a new object of that name, to a new
	// component of the field's type on it, or to an empty array.
	public static void Link(object aOwner, params string[] aFields)
	{
		foreach (string tField in aFields)
		{
			FieldInfo	tInfo	= aOwner.GetType().GetField(tField, cAny);
			System.Type	tType	= tInfo.FieldType;
			if (tType.IsArray)
			{
				tInfo.SetValue(aOwner, System.Array.CreateInstance(tType.GetElementType(), 0));
				continue;
			}
			GameObject	tGo		= new GameObject(tField);
			tInfo.SetValue(aOwner, tType == typeof(GameObject) ? tGo : tType == typeof(Transform) ? tGo.transform
				: typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(tType).Invoke(tGo, null));
		}
	}

	// Clicks an on-screen key for each character of aText, one a frame; each key hands its label
	// to aKey, as the keyboard's buttons do.
	public static void Type(string aText, System.Action<UILabel> aKey)
	{
		foreach (char tChar in aText)
		{
			UILabel tLabel = new GameObject("Key").AddComponent<UILabel>();
			tLabel.text = tChar.ToString();
			aKey(tLabel);
			EngineLoop.RunFrame();
		}
	}

	public static object Call(object aOwner, string aMethod, params object[] aArgs)
	{
		return aOwner.GetType().GetMethod(aMethod, cAny).Invoke(aOwner, aArgs);
	}

	// A fresh install: no save folder yet.
	public static void DeleteSaves()
	{
		if (System.IO.Directory.Exists(SaveDataManager.GetSavedFilesPath()))
		{
			System.IO.Directory.Delete(SaveDataManager.GetSavedFilesPath(), true);
		}
	}
}
