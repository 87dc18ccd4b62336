/*
 * Each test opens a fresh engine with a new mod named Events, builds only the editor components it
 * needs, then edits events, scenes, endings or items. Results are checked directly, through the
 * popup text, through validation error codes, or after an end-of-frame save followed by LoadMod
 * reopening the mod from its files. Two tests write the events file by hand first, so what the
 * parser keeps or drops can be checked.
 */
using System.Collections.Generic;
using System.IO;
using NGameConstants;
using UnityEngine;
using Xunit;

// B5, B6, B9: events and endings made in the editors, and the validation of a whole mod.
public class ModToolEventTests
{
	/// <summary>
	/// The keyboard made by Open, kept so that tests can type names into selectors wired to it.
	/// </summary>
	ModVirtualKeyboard mKeys;

	/// <summary>
	/// Order matters here: Managers unloads any open mod, and only then does Creator create and
	/// load the new one.
	/// </summary>
	ModToolCreator Open()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		mKeys = ModToolSupport.Keyboard();
		return ModToolSupport.Creator("Events");
	}

	[Fact]
	public void EventIsMadeEditedAndReadBackFromItsScript()
	{
		ModToolCreator tCreator			= Open();
		EventSelector tSelector			= new GameObject("Selector").AddComponent<EventSelector>();
		tSelector.modVirtualKeyboard	= mKeys;
		tSelector.eventEditor			= new GameObject("Editor").AddComponent<EventEditor>();
		tSelector.OnClickCreateNewEvent();
		ModToolSupport.Type(mKeys, "Prank");
		Assert.Equal(ModText.COMPLETED_EVENT_CREATE, ModToolSupport.Popup());

		ModEvent tEvent = ModController.instance.GetEvent("Prank");
		tEvent.SetLocation(ESchoolLocation.Gym);
		tEvent.SetStatOption2(EStat.Charm);
		// After the reload, the name set here is expected back as the option 2 failure continuity.
		tEvent.SetContinuities("Prank2");
		tEvent.GetSceneAtIndex(0).SetTextDialog("Ready?");
		tEvent.GetSceneAtIndex(1).SetTextOption1("Run");
		// One frame saves the edits; LoadMod then rebuilds the event from its script, so tEvent is
		// fetched again below.
		EngineLoop.RunFrame();
		tCreator.LoadMod(ModController.instance.modId);

		tEvent = ModController.instance.GetEvent("Prank");
		Assert.Equal(ESchoolLocation.Gym, tEvent.Location);
		Assert.Equal(EStat.Charm, tEvent.StatRequired_Option2);
		Assert.Equal("Prank2", tEvent.GetContinuityOption2Fail());
		Assert.Equal("Ready?", tEvent.GetSceneAtIndex(0).GetText());
		Assert.Equal("Run", tEvent.GetSceneAtIndex(1).GetText());
		// Scene 0 takes the dialog and scene 1 the option text, and the outcomes are expected at
		// scenes 2 to 5 in the order option 1 success, option 1 failure, option 2 success, option
		// 2 failure.
		Assert.Equal(new[] { 2, 3, 4, 5 }, new[] { tEvent.IndexSceneOfOption1Success, tEvent.IndexSceneOfOption1Failure, tEvent.IndexSceneOfOption2Success, tEvent.IndexSceneOfOption2Failure });
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SceneEditorOpensAndEventsAndScenesStopAtTheirLimits()
	{
		// The data manager made by Open is shared with the panels that are given it below.
		ModDataManager tData	= Open().dataManager;
		EventEditor tEditor		= new GameObject("Editor").AddComponent<EventEditor>();
		tEditor.AddNewEvent("Long");
		ModEvent tEvent = ModController.instance.GetEvent("Long");
		// The scene editor and its panels, with what their scene links.
		tEditor.eventSceneEditor = PlayerStage.Make<EventSceneEditor>(e =>
		{
			e.sceneDialogPanel		= PlayerStage.Make<SceneDialogPanel>(p => { p.modDataManager = tData; PlayerStage.Fill(p); });
			e.sceneOptionPanel		= PlayerStage.Make<SceneOptionsPanel>(p => PlayerStage.Fill(p));
			e.backgroundPanel		= PlayerStage.Make<BackgroundPanel>(p => { p.modDataManager = tData; PlayerStage.Fill(p); });
			e.layoutPanel			= PlayerStage.Make<LayoutPanel>(p => { p.sceneEditor = e; PlayerStage.Fill(p, 0); });
			e.validationPanel		= PlayerStage.Make<ValidationPanel>(p => PlayerStage.Fill(p));
			// The navigation panel points back at the scene editor and its four buttons get
			// UIButton components, since the test clicks add scene through this panel.
			e.sceneNavigationPanel	= PlayerStage.Make<SceneNavigationPanel>(p =>
			{
				p.eventSceneEditor = e;
				PlayerStage.Fill(p);
				foreach (GameObject tButton in new[] { p.nextSceneButton, p.prevSceneButton, p.fastForwardSceneButton, p.fastBackwardsSceneButton })
				{
					tButton.AddComponent<UIButton>();
				}
			});
			PlayerStage.Fill(e);
		}, false);
		PlayerStage.Fill(tEditor);
		SceneNavigationPanel tPanel = tEditor.eventSceneEditor.sceneNavigationPanel;
		// The label numbers scenes from 1, so the first scene shows as SCENE 1.
		tEditor.ShowEventSceneEditor();
		Assert.Equal("SCENE 1", tPanel.sceneIndexLabel.text);
		tPanel.OnClickAddScene();
		Assert.Equal("SCENE 2", tPanel.sceneIndexLabel.text);
		// Scenes are added directly on the event up to 200, bypassing the panel, so the panel's
		// next add meets the cap: the limit popup shows and the count stays at 200.
		while (tEvent.GetNumOfScenes() < 200)
		{
			tEvent.AddScene(false);
		}
		tPanel.OnClickAddScene();
		Assert.Equal(ModText.MAX_NUM_SCENES_REACHED, ModToolSupport.Popup());
		Assert.Equal(200, tEvent.GetNumOfScenes());

		// This adds 449 events; with Long that makes 450 added in this test, and the selector is
		// then expected to refuse a new event with the limit popup.
		for (int i = 1; i < 450; i++)
		{
			ModController.instance.AddEvent(new ModEvent());
		}
		EventSelector tSelector = new GameObject("Selector").AddComponent<EventSelector>();
		tSelector.OnClickCreateNewEvent();
		Assert.Equal(ModText.MAX_NUM_EVENTS_REACHED, ModToolSupport.Popup());
	}

	[Fact]
	public void EndingNeedsAnEventOutcomeAndACharacter()
	{
		// Called only for its setup: engine, managers, keyboard and an open mod.
		Open();
		EndingSelector tSelector		= new GameObject("Selector").AddComponent<EndingSelector>();
		tSelector.modVirtualKeyboard	= mKeys;
		tSelector.endingEditor			= new GameObject("Editor").AddComponent<EndingEditor>();
		new GameObject("Events").AddComponent<EventEditor>().AddNewEvent("Prank");
		tSelector.OnClickCreateNewEnding();
		// The name is refused because an event named Prank exists, so ending names are checked
		// against event names whatever their case; the keyboard stays up for the next try.
		ModToolSupport.Type(mKeys, "prank");
		Assert.Equal(ModText.VAL_ENDING_NAME_REPEATED, ModToolSupport.Popup());
		ModToolSupport.Type(mKeys, "Crowned");
		Assert.Equal(ModText.COMPLETED_ENDING_CREATE, ModToolSupport.Popup());

		ModController tMod	= ModController.instance;
		ModEvent tEnding	= tMod.GetEvent("Crowned");
		// An ending is stored and fetched as an event and is marked as a secret ending.
		Assert.True(tEnding.IsSecretEnding());
		List<ModError> tErrors = new List<ModError>();
		tEnding.ValidateEndingRequirements(tErrors);
		// A new ending lacks both a required event and a character, and the errors are expected in
		// this order.
		Assert.Equal(new[] { ErrorType.EndingConditionEventNotSet, ErrorType.EndingConditionCharacterNotSet }, tErrors.ConvertAll(x => x.code).ToArray());

		// With the event and the NPC set but all four outcome flags false, only the no-outcomes
		// error should remain.
		tMod.SetEndingEventConditions("Crowned", "Prank", false, false, false, false);
		tMod.SetEndingNpcRequirements("Crowned", new[] { "POLLY" });
		tErrors.Clear();
		tEnding.ValidateEndingRequirements(tErrors);
		Assert.Equal(ErrorType.EndingConditionNoOutcomes, Assert.Single(tErrors).code);

		// Setting just the second flag to true is expected to clear every error.
		tMod.SetEndingEventConditions("Crowned", "Prank", false, true, false, false);
		tErrors.Clear();
		tEnding.ValidateEndingRequirements(tErrors);
		Assert.Empty(tErrors);
	}

	[Fact]
	public void InvalidModIsReportedAndNotPublished()
	{
		ModToolCreator tCreator = Open();
		string tBase = ModController.instance.modBasePath;
		// Alpha and Beta each name the other as continuity, a loop the test expects to be reported
		// as a cyclic error.
		File.WriteAllText(ModPath.GetEventsFile(tBase),
			">>>\tAlpha\n>event_type\tNormal\tNone\n>location\tAny\n>continuity_self\tBeta\n>layout\tnone\nNARRATOR\t\tOne.\n\n" +
			">>>\tBeta\n>event_type\tNormal\tNone\n>location\tAny\n>continuity_self\tAlpha\n>layout\tnone\nNARRATOR\t\tTwo.\n");
		Directory.CreateDirectory(ModPath.GetCharacterFolder(tBase, "Ann"));
		// The character file names a mood and an outfit, but no images are written, which is why
		// the character errors appear below.
		File.WriteAllText(ModPath.GetCharacterFile(tBase, "Ann"), "{\"name\":\"Ann\",\"moodIds\":[\"default\"],\"outfitIds\":[\"00\"]}");
		tCreator.LoadMod(ModController.instance.modId);
		Assert.Equal(2, ModController.instance.GetNumOfEvents());

		ModMainMenu tMenu	= new GameObject("Menu").AddComponent<ModMainMenu>();
		// The popup report is checked to contain each error's text, while Validate is expected to
		// return the codes in this order: character errors first, then cyclic ones.
		tMenu.OnClickValidate();
		string tReport		= ModToolSupport.Popup();
		Assert.Contains(ModText.GetError(ErrorType.CharacterErrors), tReport);
		Assert.Contains(ModText.GetError(ErrorType.CyclicErrors), tReport);
		Assert.Equal(new[] { ErrorType.CharacterErrors, ErrorType.CyclicErrors }, ModController.instance.Validate().ConvertAll(x => x.code).ToArray());
		// With errors present, opening the publisher is expected to show the publish-fail popup.
		tMenu.OnClickShowPublisher();
		Assert.Equal(ModText.VAL_PUBLISH_FAIL, ModToolSupport.Popup());

		// The missing body and icon images are what the character lacks.
		Assert.Equal(new[] { ErrorType.CharacterMissingTexture, ErrorType.CharacterMissingSpeakerTexture }, ModController.instance.GetCharacter("Ann").Validate().ConvertAll(x => x.code).ToArray());
	}

	[Fact]
	public void EventThatFollowsAnOption1FailureIsReachable()
	{
		Open();
		EventEditor tEditor = new GameObject("Editor").AddComponent<EventEditor>();
		tEditor.AddNewEvent("Prank");
		tEditor.AddNewEvent("Detention");
		// Prank's option 1 failure is the only link to Detention, and the test expects that link
		// alone to make Detention reachable.
		ModController.instance.GetEvent("Prank").SetContinuityOption1Fail("Detention");
		Assert.DoesNotContain(ErrorType.EventReachabilityErrors, ModController.instance.GetEvent("Detention").Validate().ConvertAll(x => x.code));
	}

	[Fact]
	public void RenamedItemFollowsOnlyTheEventsThatNeedIt()
	{
		Open();
		new GameObject("Items").AddComponent<ItemEditor>().AddNewItem("Rose");
		EventEditor tEditor = new GameObject("Editor").AddComponent<EventEditor>();
		tEditor.AddNewEvent("Gift");
		tEditor.AddNewEvent("Prank");
		// Only Gift is restricted to Rose, so renaming the item should update Gift while Prank
		// still reads NOT_SET.
		ModController.instance.GetEvent("Gift").SetItemRestriction("Rose");
		ModController.instance.GetItem("Rose").SetItemName("Lily");
		Assert.Equal("Lily", ModController.instance.GetEvent("Gift").GetItem());
		Assert.Equal(ModText.NOT_SET, ModController.instance.GetEvent("Prank").GetItem());
	}

	[Fact]
	public void OutfitsOfEveryEventAreReadBack()
	{
		ModToolCreator tCreator	= Open();
		EventEditor tEditor		= new GameObject("Editor").AddComponent<EventEditor>();
		tEditor.AddNewEvent("Party");
		tEditor.AddNewEvent("Prom");
		// Both events get a solo layout with Vera in outfit 01, and the check reads Prom, so an
		// event other than the first must also keep its outfit through the save and reload.
		foreach (ModScene tScene in new[] { ModController.instance.GetEvent("Party").GetSceneAtIndex(5), ModController.instance.GetEvent("Prom").GetSceneAtIndex(0) })
		{
			tScene.SetSceneLayout(EEventLayoutType.Solo);
			tScene.SetLayoutCharacter(0, new ModCharacterData("VERA", "01", "happy"));
		}
		EngineLoop.RunFrame();
		tCreator.LoadMod(ModController.instance.modId);
		Assert.Equal("01", ModController.instance.GetEvent("Prom").GetSceneAtIndex(0).layoutCharacters[0].outfit);
	}

	[Fact]
	public void HeaderWithoutANameDropsOnlyItsEvent()
	{
		ModToolCreator tCreator = Open();
		File.WriteAllText(ModPath.GetEventsFile(ModController.instance.modBasePath),
			">>>\n>event_type\tNormal\tNone\nNARRATOR\t\tOne.\n\n>>>\tBeta\n>event_type\tNormal\tNone\n>location\tAny\n>layout\tnone\nNARRATOR\t\tTwo.\n");
		tCreator.LoadMod(ModController.instance.modId);
		Assert.Equal(1, ModController.instance.GetNumOfEvents());
		Assert.NotNull(ModController.instance.GetEvent("Beta"));
	}
}
