using System;
using UnityEngine;
using Xunit;

// B3 and B11: the mod creator listens to the workshop until the workshop shuts down.
[Collection("Game")]
public class WorkshopShutdownTests
{
	[Fact]
	public void TheCreatorStopsListeningWhenTheWorkshopShutsDown()
	{
		TestSupport.NewEngine();
		WorkshopManager tWorkshop = new GameObject("Workshop").AddComponent<WorkshopManager>();
		new GameObject("Creator").AddComponent<ModToolCreator>();
		EngineLoop.RunFrame();
		Assert.NotNull(TestSupport.Get<Delegate>(tWorkshop, "OnItemCreationSuccess"));

		UnityEngine.Object.Destroy(tWorkshop.gameObject);
		EngineLoop.RunFrame();
		foreach (string tEvent in new[] { "OnItemCreationSuccess", "OnItemCreationFailure", "OnItemDetailsReceived", "OnShutdown" })
		{
			Assert.Null(TestSupport.Get<Delegate>(tWorkshop, tEvent));
		}
	}
}
