using System.Collections.Generic;
using UnityEngine;
using Xunit;

// B14: a mod loaded into the game; A11: its event shown with the outfits of the time of day.
[Collection("Game")]
public class ModOutfitTests
{
	[Fact]
	public void AnOutfitForcedInAModEventIsKeptWhileTheOthersChange()
	{
		TestSupport.NewEngine();

		// The mod tool writes the outfit line in lower case.
		ModParser tParser = new ModParser();
		Dictionary<string, Sprite> tSprites = new Dictionary<string, Sprite>(), tIcons = new Dictionary<string, Sprite>();
		tParser.SetSpritesDatabase(ref tSprites, ref tIcons);
		List<ModEvent> tModEvents = new List<ModEvent>();
		Assert.True(tParser.UnserializeEvents(Application.persistentDataPath, 42, ">>>\tParty\n>event_type\tNormal\n>location\tLibrary\n>layout\tduo:vera_liam\n>outfit\tvera:01\nVERA\thappy\tHello.\n", ref tModEvents, true));

		GameObject tOutfits = new GameObject("Outfits");
		AlternateOutfitsLoader tLoader	= tOutfits.AddComponent<AlternateOutfitsLoader>();
		tLoader.AlternateOutfitsSprites	= new[] { Resources.Load<Sprite>("Illustrations/NPCs/VERA/04/npc_vera_04_happy"), Resources.Load<Sprite>("Illustrations/NPCs/LIAM/04/npc_liam_04_default") };
		EngineLoop.RunFrame();

		GameObject tHolder = new GameObject("Events");
		tHolder.SetActive(false);
		EventManager tEvents		= tHolder.AddComponent<EventManager>();
		tEvents.EventsToUseRuntime	= new EventManager.CEventFlow[] { new EventManager.CEventFlow(), tModEvents[0] };

		// Formal wear for everyone, as CheckChangeOutfits picks most of the time.
		TestSupport.Call(tEvents, "ChangeOutfitsForEvent_All", 4, 1);

		EventManager.CEventFlow.CEventScene tScene = tModEvents[0].EventScenes[0];
		Assert.Equal("npc_vera_01_happy", tScene.Illustration_NPC_Duo_1.name);
		Assert.Equal("npc_liam_04_default", tScene.Illustration_NPC_Duo_2.name);
	}
}
