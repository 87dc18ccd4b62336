using System.Collections.Generic;
using System.IO;
using NGameConstants;
using UnityEngine;
using Xunit;

// A6: unlockables whose requirement is a share of the vanilla or DLC events seen.
[Collection("Game")]
public class UnlockableTotalsTests
{
	[Fact]
	public void EventsSeenSharesCountOnlyTheEventsOfTheirExpansion()
	{
		TestSupport.NewEngine();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "unlockables_conditions.tsv"),
			">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>REQUIREMENT\tEventsSeen_Vanilla:50%\n" +
			">>>\tunlock_cap\n>UNLOCK\tItem:cap\n>REQUIREMENT\tEventsSeen_DlcST:100%\n");

		// The helper finds the scene's GeneralManager, which makes the popup panel as it wakes.
		EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject());
		GeneralManager tGeneral	= new GameObject("General").AddComponent<GeneralManager>();
		GameObject tHolder		= new GameObject("Managers");
		tHolder.SetActive(false);
		EventManager tEvents	= tHolder.AddComponent<EventManager>();

		// The built events: standard, two vanilla and a special one, then two of the DLC.
		EEventType[] tTypes = { EEventType.Standard, EEventType.Normal, EEventType.Cafeteria, EEventType.Special, EEventType.Normal, EEventType.LoveChoice };
		tEvents.Events = new EventManager.CEventFlow[tTypes.Length];
		for (int i = 0; i < tTypes.Length; i++)
		{
			tEvents.Events[i]			= new EventManager.CEventFlow();
			tEvents.Events[i].EventType	= tTypes[i];
		}
		tEvents.LastVanillaEvent = 3;
		tHolder.AddComponent<EventManagerEditor_Helper>().Safe_CheckAndWriteUnlockablesConditions(tEvents);

		// One of the two vanilla events and one of the two DLC events were seen.
		tGeneral.Progress_EventsSeenAllTime_EventName	= new List<string> { "GYM", "STORM" };
		tGeneral.Progress_EventsSeenAllTime_Expansion	= new List<EExpansionActive> { EExpansionActive.Vanilla, EExpansionActive.DlcST };
		tGeneral.CheckUnlockables();
		Assert.Equal(new[] { "UNLOCK_HAT" }, tGeneral.Progress_UnlockablesUnlocked.ToArray());
		Assert.Equal(new[] { "cap" }, tGeneral.LockedItems.ToArray());
	}
}
