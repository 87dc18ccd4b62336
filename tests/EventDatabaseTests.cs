/*
 * Builds the event database from a script in the checker scene. Debug_EventsCheckerHelper checks
 * the script and logs a verdict, EventManagerEditor_Helper writes it into an EventManager on an
 * inactive holder, and the report tool counts the events. The manager starts with only the
 * standard event, so the length of Events shows whether a write took place. Console output is
 * captured so the verdicts can be read.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// C1, C2: the event database built from a script (refused on a structural or content error); its report.
public class EventDatabaseTests
{
	/// <summary>
	/// Two Special events, in Class and Gym. Written after the standard event, they take indexes 1
	/// and 2.
	/// </summary>
	const string cScript =
		">>>\t0001__Hello\n>EVENT_TYPE\tSpecial\n>LOCATION\tClass\nNARRATOR\t\tHello.\n" +
		">>>\t0002__Bye\n>EVENT_TYPE\tSpecial\n>LOCATION\tGym\nNARRATOR\t\tBye.\n";

	Debug_EventsCheckerHelper mChecker;

	// The checker scene: its events manager (asleep), the helper that builds and a log viewer.
	EventManager Prepare(string aScript)
	{
		TestSupport.NewEngine();
		UnityEngine.SceneManagement.SceneManager.LoadScene("DEBUG_EventsChecker");
		EngineLoop.RunFrame();
		ModToolSupport.Managers();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "events.tsv"), aScript);
		GameObject tHolder			= new GameObject("Events");
		tHolder.SetActive(false);
		mChecker					= new GameObject("Checker").AddComponent<Debug_EventsCheckerHelper>();
		mChecker.mEventManager		= tHolder.AddComponent<EventManager>();
		mChecker.mEventChecker		= mChecker.gameObject.AddComponent<EventManagerEditor_Helper>();
		new GameObject("Log").AddComponent<Reporter>();
		EventManager.CEventFlow tStandard	= new EventManager.CEventFlow();
		tStandard.EventName					= "0000__Standard";
		tStandard.EventScenes				= new EventManager.CEventFlow.CEventScene[0];
		mChecker.mEventManager.Events		= new[] { tStandard };
		return mChecker.mEventManager;
	}

	/// <summary>
	/// Sends standard output and standard error to one StringWriter while aAction runs, and returns
	/// the text. The finally block restores the previous writers even if aAction throws, so later
	/// tests still write to the real console.
	/// </summary>
	internal static string Logged(Action aAction)
	{
		TextWriter tOut = Console.Out, tError = Console.Error;
		StringWriter tLog = new StringWriter();
		Console.SetOut(tLog);
		Console.SetError(tLog);
		try
		{
			aAction();
		}
		finally
		{
			Console.SetOut(tOut);
			Console.SetError(tError);
		}
		return tLog.ToString();
	}

	[Fact]
	public void ScriptIsCheckedThenWrittenIntoTheDatabase()
	{
		EventManager tEvents = Prepare(cScript);
		// Checking alone writes nothing: Events still holds only the standard event.
		Assert.Contains("EVENTS CORRECT!", Logged(mChecker.CheckEvents));
		Assert.Single(tEvents.Events);

		mChecker.mEventChecker.Safe_CheckAndWriteEvents(tEvents, "events", false, true);

		Assert.Equal(new[] { "0000__Standard", "0001__Hello", "0002__Bye" }, Array.ConvertAll(tEvents.Events, x => x.EventName));
		Assert.Equal(NGameConstants.ESchoolLocation.Gym, tEvents.Events[2].Location);
		Assert.Equal("Bye.", tEvents.Events[2].EventScenes[0].Text[NGameConstants.ELanguage.English]);
	}

	[Fact]
	public void StructuralOrContentErrorLeavesTheDatabaseAsItWas()
	{
		// Two faulty scripts, one whose second header has lost its name and one with the unknown
		// location Moon. Each is checked, and then a write is attempted.
		foreach (string tScript in new[] { cScript.Replace(">>>\t0002__Bye", ">>>"), cScript.Replace(">LOCATION\tGym", ">LOCATION\tMoon") })
		{
			EventManager tEvents = Prepare(tScript);
			Assert.Contains("EVENTS HAVE ERRORS.", Logged(mChecker.CheckEvents));
			mChecker.mEventChecker.Safe_CheckAndWriteEvents(tEvents, "events", false, true);
			Assert.Single(tEvents.Events);
		}
	}

	[Fact]
	public void SpeakerRowWithoutTextIsWarnedAndStillWritten()
	{
		// The third event's NARRATOR row has an empty text column.
		EventManager tEvents = Prepare(cScript + ">>>\t0003__Quiet\n>EVENT_TYPE\tSpecial\n>LOCATION\tGym\nNARRATOR\t\n");
		Assert.Contains("scene does not have dialogue", Logged(mChecker.CheckEvents));
		mChecker.mEventChecker.Safe_CheckAndWriteEvents(tEvents, "events", false, true);
		Assert.Equal(4, tEvents.Events.Length);
	}

	// An event that continues into itself on one path and into a last event on the other.
	[Fact]
	public void ContinuityLoopIsReportedNotWalkedForever()
	{
		Prepare(cScript + ">>>\t0003__Loop\n>EVENT_TYPE\tCafeteria\n>LOCATION\tANY\n>LAYOUT\tSolo:VERA\nVERA\t\tHi.\nCHOICE_OPTION1\t\tSit.\n"
			+ "CHOICE_OPTION2\t\tLeave.\nOPTION1_SUCCESS\t\n>CONTINUITY\t0003__Loop\nNARRATOR\t\tAgain.\nOPTION2_SUCCESS\t\n>CONTINUITY\t0002__Bye\nNARRATOR\t\tBye.\n");
		string tLog = null;
		// The check runs on a background thread with a 20-second limit. An endless walk then fails
		// the test instead of hanging it, and the thread cannot keep the process alive.
		Thread tCheck = new Thread(() => tLog = Logged(mChecker.CheckEvents)) { IsBackground = true };
		tCheck.Start();
		Assert.True(tCheck.Join(20000));
		Assert.Contains("Continuity loop found at event: 0003__Loop", tLog);
	}

	[Fact]
	public void StatisticsReportCountsTheEventsByTypeAndNpc()
	{
		// Generating the report also writes the script into the manager. Events grows from one to
		// four, while the report counts only the three script events.
		EventManager tEvents	= Prepare(cScript + ">>>\t0003__Table\n>EVENT_TYPE\tCafeteria\n>LOCATION\tANY\n>LAYOUT\tSolo:VERA\nVERA\t\tHi.\nCHOICE_OPTION1\t\tSit.\n"
			+ "CHOICE_OPTION2\t\tLeave.\nOPTION1_SUCCESS\t\n>LOVE\tVERA\nNARRATOR\t\tNice.\nOPTION2_SUCCESS\t\nNARRATOR\t\tBye.\n");
		string tFolder			= Path.GetFullPath(Path.Combine(Application.dataPath, ".."));
		// Old reports are deleted first, because the new one is found by its prefix and exactly
		// one may exist.
		foreach (string tOld in Directory.GetFiles(tFolder, "EventsStatisticReport_*"))
		{
			File.Delete(tOld);
		}

		mChecker.GenerateEventsStatisticReport();

		string tReport = File.ReadAllText(Assert.Single(Directory.GetFiles(tFolder, "EventsStatisticReport_*")));
		Assert.Contains("Events count: 3", tReport);
		Assert.Contains("- Special :: 2", tReport);
		Assert.Contains("- VERA :: TOTAL: 1\nCafeteria: 1", tReport);
		Assert.Equal(4, tEvents.Events.Length);
	}
}
