using NGameConstants;
using UnityEngine;
using Xunit;

// A7, A17, B14: events started or ended by name (prologue, epilogue lines) once mods are loaded.
[Collection("Game")]
public class EventLookupTests
{
	static EventManager.CEventFlow Event(string aName)
	{
		EventManager.CEventFlow tEvent	= new EventManager.CEventFlow();
		tEvent.EventName				= aName;
		tEvent.EventType				= EEventType.Normal;
		return tEvent;
	}

	[Fact]
	public void AnEventEndedByNameIsTheNamedOneWithModsAndTheDlc()
	{
		TestSupport.NewEngine();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager tGeneral				= GeneralManager.Instance = tHolder.AddComponent<GeneralManager>();
		tGeneral.ActiveExpansion			= EExpansionActive.DlcST;
		ModEventManager.Instance			= tHolder.AddComponent<ModEventManager>();
		ModEventManager.Instance.ModEvents	= new[] { Event("9999: 42_Party") };

		// Vanilla, then the DLC; the mod event goes in between at run time.
		EventManager tEvents	= tHolder.AddComponent<EventManager>();
		tEvents.Events			= new[] { Event("0000__Standard"), Event("0001__Library"), Event("0002__Stage") };
		tEvents.LastVanillaEvent = 1;
		tEvents.UseModEvents();

		tEvents.EndForcedEventByName("STAGE");

		Assert.Equal(new[] { "Stage" }, tGeneral.Progress_EventsSeenAllTime_EventName);
		Assert.Equal(EExpansionActive.DlcST, Assert.Single(tGeneral.Progress_EventsSeenAllTime_Expansion));
		Assert.Null(tGeneral.Progress_ModEventsSeenAllTime_EventName);
	}
}
