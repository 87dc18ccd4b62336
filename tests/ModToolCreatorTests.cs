/*
 * Drives the selector and the on-screen keyboard as a user would, and reads the results from the
 * popup text, the controller and the files on disk. Mods are reopened with a fresh creator or with
 * LoadMod, so the checks see what was written rather than what is held in memory.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// B3, B10: create, name, open, rename and delete a mod; the autosave of what was edited.
public class ModToolCreatorTests
{
	[Fact]
	public void ModIsCreatedOpenedRenamedAndDeleted()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModToolCreator tCreator		= ModToolSupport.Creator(null);
		ModVirtualKeyboard tKeys	= ModToolSupport.Keyboard();
		ModSelector tSelector		= new GameObject("Selector").AddComponent<ModSelector>();
		tSelector.modVirtualKeyboard	= tKeys;
		tSelector.modEditor			= new GameObject("Editor").AddComponent<ModEditor>();
		// The selector and its editor are both given the same creator, whose data manager supplies
		// the default preview.
		TestSupport.Set(tSelector, "modToolCreator", tCreator);
		TestSupport.Set(tSelector.modEditor, "modToolCreator", tCreator);

		tSelector.OnClickCreateNewMod();
		// Submitting the typed name is what creates the mod and shows the completion popup.
		ModToolSupport.Type(tKeys, "Prom");

		Assert.Equal(ModText.COMPLETED_MOD_CREATE, ModToolSupport.Popup());
		Assert.Equal("Prom", ModController.instance.GetModName());
		string tId		= ModController.instance.modId.ToString();
		string tFolder	= ModPath.GetModFolder(tId);
		foreach (string tSub in new[] { "backgrounds", "characters", "items", "sounds" })
		{
			Assert.True(Directory.Exists(Path.Combine(tFolder, tSub)));
		}
		// Width 16 matches the 16 by 16 default texture set in ModToolSupport.Creator, so the new
		// mod is expected to have been given that default preview.
		Assert.Equal(16, FileSystem.LoadTexture(ModPath.GetPreviewFile(tFolder)).width);

		// The scene is entered again: the mods are read from their descriptors.
		tCreator.RenameMod("Prom", "Dance");
		ModToolCreator tAgain			= new GameObject("Again").AddComponent<ModToolCreator>();
		List<PagedListRowData> tRows	= new List<PagedListRowData>();
		tAgain.GetAvailableMods(ref tRows);
		// The row must match both the new title and the old id, so renaming is expected to keep
		// the mod's id.
		Assert.Contains(tRows, x => x.title == "Dance" && x.id.ToString() == tId);

		tAgain.RemoveMod(ulong.Parse(tId));
		Assert.False(Directory.Exists(tFolder));
		Assert.False(File.Exists(ModPath.GetModDescriptorFile(tId)));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void NamesMustBeNewNotEmptyNotNumbersNorTags()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModVirtualKeyboard tKeys	= ModToolSupport.Keyboard();
		string tGiven				= null;
		// Taken is the only name in use, the callback records the submitted new name, and "empty"
		// and "used" are the messages the loop below expects in the popup.
		tKeys.Show("Old", "", 16, "empty", "used", new List<string> { "Taken" }, (o, n) => tGiven = n);

		// Each case pairs typed text with its expected popup: empty text, a taken name in other
		// letter case, digits only, and "normal", which is refused as a forbidden code name.
		foreach (string[] tCase in new[] { new[] { "", "empty" }, new[] { "TAKEN", "used" }, new[] { "123", ModText.VAL_NUMERIC_CODENAME }, new[] { "normal", ModText.VAL_FORBIDDEN_CODENAME } })
		{
			ModToolSupport.Type(tKeys, tCase[0]);
			Assert.Equal(tCase[1], ModToolSupport.Popup());
		}
		// None of the four refused names reached the callback; the accepted one below does.
		Assert.Null(tGiven);
		ModToolSupport.Type(tKeys, "Fresh");
		Assert.Equal("Fresh", tGiven);
	}

	[Fact]
	public void EditsAreSavedAtTheEndOfTheFrameAndReadBackOnOpen()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModToolCreator tCreator	= ModToolSupport.Creator("Autosave");
		ModController tMod		= ModController.instance;
		new GameObject("Characters").AddComponent<CharacterEditor>().AddNewCharacter("Ann");
		new GameObject("Items").AddComponent<ItemEditor>().AddNewItem("Rose");
		new GameObject("Events").AddComponent<EventEditor>().AddNewEvent("Prank");
		new GameObject("Endings").AddComponent<EndingEditor>().AddNewEnding("Crowned");
		tMod.SetEndingEventConditions("Crowned", "Prank", true, false, false, false);
		tMod.SetEndingNpcRequirements("Crowned", new[] { "POLLY" });

		// The files are expected only after a frame has run, because the edits are saved at the
		// end of the frame.
		EngineLoop.RunFrame();

		string tBase = tMod.modBasePath;
		Assert.True(File.Exists(ModPath.GetCharacterFile(tBase, "Ann")));
		Assert.True(File.Exists(ModPath.GetItemFile(tBase, "Rose")));
		// The assertions after LoadMod read the values as they come back when the mod is opened.
		tCreator.LoadMod(tMod.modId);
		Assert.Equal(ModTag.TAG_DEFAULTMOOD, tMod.GetCharacter("Ann").moodIds[0]);
		Assert.Equal(ModTag.SHOPKEEPER_MOOD_HELLO, tMod.GetItem("Rose").shopkeeperMood);
		// Six scenes matches the layout checked in ModToolEventTests, where the four outcomes
		// follow the first two scenes.
		Assert.Equal(6, tMod.GetNumOfScenesInEvent("Prank"));
		Assert.Equal(new[] { "Crowned" }, tMod.GetEndingEventNames().ToArray());
		Assert.Equal("Prank", tMod.GetEventCondition("Crowned").requiredEvent);
		Assert.Equal(new[] { "POLLY" }, tMod.GetNpcRequirements("Crowned"));

		// With no events left, their files go.
		tMod.RemoveEvent("Prank");
		// The ending is removed with RemoveEvent as well, and once no events are left both the
		// events file and the secret-ending file are expected to be gone.
		tMod.RemoveEvent("Crowned");
		EngineLoop.RunFrame();
		Assert.False(File.Exists(ModPath.GetEventsFile(tBase)));
		Assert.False(File.Exists(ModPath.GetSECFile(tBase)));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
