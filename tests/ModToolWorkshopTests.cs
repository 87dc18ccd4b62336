/*
 * Tests of the mod tool's workshop flow, each starting a fresh engine and the mod tool managers,
 * building editor, publisher, importer or loader components on bare GameObjects, and driving them
 * frame by frame with EngineLoop. The two helpers act on whatever mod ModController.instance
 * holds, so a creator must have opened one first. Results are checked on disk, in the Steam UGC
 * install info and in the runtime event lists, and every test ends by asserting the engine loop
 * logged no exceptions.
 */
using System.Collections.Generic;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

// B11-B14: publish to the local workshop, import from another mod, enable mods, load them into the game.
public class ModToolWorkshopTests
{
	/// <summary>
	/// The editor adds the event to the open mod, and the event is then fetched back from the
	/// controller by the same name.
	/// </summary>
	static ModEvent Event(string aName)
	{
		new GameObject("Events").AddComponent<EventEditor>().AddNewEvent(aName);
		return ModController.instance.GetEvent(aName);
	}

	// The publisher screen, as the user fills it in and presses publish.
	static void Publish(string aTitle, string aDescription)
	{
		// The publisher's named references are linked before its first frame runs, because Show
		// and the publish click read them.
		ModPublisher tPublisher		= new GameObject("Publisher").AddComponent<ModPublisher>();
		TestSupport.Link(tPublisher, "uploadModOverlay", "modNameLabel", "lastUpdateLabel", "publishButtonLabel", "modTitleInput", "modDescriptionInput", "modChangeNotesInput",
			"modVisibilityLabel", "modVisibilityPopupList", "seeMyModButton", "previewSprite", "backButtonNav", "seeMyModButtonNav", "publishButtonNav");
		TestSupport.Link(tPublisher.uploadModOverlay, "uiCamera", "uploadText");
		// One frame lets the component's start-up run before the screen is shown.
		EngineLoop.RunFrame();
		tPublisher.Show();
		// Assigning the input's value inside the call keeps the text field and the publisher's
		// title equal, as typing would.
		tPublisher.SetModTitle(tPublisher.modTitleInput.value = aTitle);
		tPublisher.SetModDescription(tPublisher.modDescriptionInput.value = aDescription);
		tPublisher.OnClickPublishMod();
		// Half a second of engine time lets the upload finish before a test reads the popup.
		ModToolSupport.Wait(0.5f);
	}

	[Fact]
	public void ModIsPublishedSubscribedAndInstalled()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModToolCreator tCreator		= ModToolSupport.Creator("Shared");
		Event("Prank");
		Publish("Shared prank", "One prank.");

		Assert.Equal(ModText.MOD_UPLOAD_OK, ModToolSupport.Popup());
		// The descriptor is read back from its file, so the published id checked is the one that
		// was saved.
		ModDescriptor tMod = ModHelpers_IO.ReadDescriptorFromJSON(ModPath.GetModDescriptorFile(ModController.instance.modId.ToString()));
		Assert.NotEqual(0UL, tMod.publishedId);
		Assert.True(tMod.HasBeenPublished());
		ulong tSize; uint tTime; string tFolder;
		// 1024 is the buffer size for the folder path; true means the item is installed, and
		// tFolder then names its install folder.
		Assert.True(SteamUGC.GetItemInstallInfo(new PublishedFileId_t(tMod.publishedId), out tSize, out tFolder, 1024, out tTime));
		Assert.Contains(">>>\tPrank", File.ReadAllText(ModPath.GetEventsFile(tFolder)));
		WorkshopItemData tItem = WorkshopManager.instance.loader.GetSubscribedMods().Find(x => x.publishedId == tMod.publishedId);
		Assert.Equal("Shared prank", tItem.title);
		Assert.True(WorkshopItemState.ShouldBeEnabled(tItem.state));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PublishedModDeletedAfterTheCreatorIsEnteredAgainStaysDeleted()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModToolSupport.Creator("Prom");
		Publish("Prom", "A dance.");
		Assert.Equal(ModText.MOD_UPLOAD_OK, ModToolSupport.Popup());

		// Back to the menu and into the creator again, where the mod is deleted.
		string tId = ModController.instance.modId.ToString();
		UnityEngine.SceneManagement.SceneManager.LoadScene("ModTool_MainMenu");
		EngineLoop.RunFrame();
		ModToolCreator tAgain			= ModToolSupport.Creator(null);
		List<PagedListRowData> tRows	= new List<PagedListRowData>();
		// The creator's list of mods is filled first, as its screen does before a removal.
		tAgain.GetAvailableMods(ref tRows);
		tAgain.RemoveMod(ulong.Parse(tId));
		ModToolSupport.Wait(0.5f);
		Assert.False(File.Exists(ModPath.GetModDescriptorFile(tId)));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ContentIsImportedFromAnotherModsFolder()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModToolCreator tCreator	= ModToolSupport.Creator("Source");
		ModController tMod		= ModController.instance;
		new GameObject("Characters").AddComponent<CharacterEditor>().AddNewCharacter("Ann");
		tMod.StoreCharacterImage(ModToolSupport.Png("body.png", 568, 1080), "Ann", ModTag.TAG_DEFAULTOUTFIT, ModTag.TAG_DEFAULTMOOD);
		new GameObject("Items").AddComponent<ItemEditor>().AddNewItem("Rose");
		tMod.StoreBackgroundImage("Roof", ModToolSupport.Png("bg.png", 1276, 1076));
		tMod.StoreSfx("Bell", ModToolSupport.Wav("bell.wav", 1f));
		EngineLoop.RunFrame();
		// The source mod is described only by its install folder, which is the current mod's base
		// path.
		WorkshopItemData tSource	= new WorkshopItemData { installFolder = tMod.modBasePath };
		// A mod's id is the millisecond it was made in.
		System.Threading.Thread.Sleep(2);
		// The controller instance is reused, so from here on tMod holds "Target" and the imports
		// land in it.
		tCreator.LoadMod(tCreator.CreateMod("Target"));

		ModImporter tImporter = new GameObject("Importer").AddComponent<ModImporter>();
		Assert.Equal(new[] { "Ann" }, tImporter.GetModCharacterNames(tSource.installFolder).ToArray());
		Assert.Equal(new[] { "Rose" }, tImporter.GetModItems(tSource.installFolder).ToArray());
		Assert.Equal(new[] { "Roof" }, tImporter.GetModBackgrounds(tSource.installFolder).ToArray());
		Assert.Equal(new[] { "Bell" }, tImporter.GetModSfxs(tSource.installFolder).ToArray());
		tImporter.ImportCharacter(tSource, "Ann");
		tImporter.ImportItem(tSource, "Rose");
		tImporter.ImportBackground(tSource, "Roof");
		tImporter.ImportSfx(tSource, "Bell");

		Assert.Equal("Target", tMod.GetModName());
		Assert.NotNull(tMod.GetCharacter("Ann").GetOutfit(0).GetMood(0).sprite);
		Assert.Equal("Rose", tMod.GetItem("Rose").itemName);
		// 1076 is the height given to bg.png above, so the imported sprite keeps the source
		// image's size.
		Assert.Equal(1076, tMod.GetBackground("Roof").sprite.rect.height);
		// The clip length of 1 second comes from the Wav made above.
		Assert.Equal(1f, tMod.GetSfxByDisplayName("Bell").clip.length);
		Assert.True(File.Exists(ModPath.GetCharacterImage(tMod.modBasePath, "Ann", ModTag.TAG_DEFAULTOUTFIT, ModTag.TAG_DEFAULTMOOD)));

		// What is there already is not imported twice.
		ContentImportContentSelect tSelect = new GameObject("Select").AddComponent<ContentImportContentSelect>();
		// "Ann" is now in the target mod, so it is refused; "Tulip" was never added, so it may be
		// imported.
		Assert.Equal(CanImportType.NoAlreadyUsed, TestSupport.Call(tSelect, "CanCharacterBeImported", "Ann"));
		Assert.Equal(CanImportType.Yes, TestSupport.Call(tSelect, "CanItemBeImported", "Tulip"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void EnabledModsAreLoadedIntoTheGameAndDisabledOnesAreNot()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		// The mod folder is built by hand: items and SFX folders, plus an events file holding one
		// event, "Gala".
		string tFolder = Path.Combine(Application.persistentDataPath, "GalaMod");
		Directory.CreateDirectory(ModPath.GetItemsFolder(tFolder));
		Directory.CreateDirectory(ModPath.GetSFXsFolder(tFolder));
		File.WriteAllText(ModPath.GetEventsFile(tFolder), ">>>\tGala\n>event_type\tNormal\tNone\n>location\tAny\n>layout\tnone\nNARRATOR\t\tThe gala.\n");
		WorkshopManager tWorkshop = new GameObject("Workshop").AddComponent<WorkshopManager>();
		ulong tId = 0;
		// The new item's id arrives through this callback, once the frame after CreateItem has
		// run.
		tWorkshop.OnItemCreationSuccess += (d, id) => tId = id;
		tWorkshop.CreateItem(new ModDescriptor(1, "Gala"));
		EngineLoop.RunFrame();
		tWorkshop.PublishItem(tId, "Gala", "", "Public", null, "", tFolder, null);
		tWorkshop.SubscribeItem(tId);
		ModToolSupport.Wait(0.2f);
		// Runtime mod events are named by the published id and the event name, e.g. id 7 gives
		// names ending in "7_Gala".
		string tName = tId + "_Gala";
		Assert.Contains(tWorkshop.GetWorkshopData().events, x => x.EventName.EndsWith(tName));

		// The loader scene's list: a click turns the mod off, and the choice is kept in mods.mpd.
		GameObject tGo = new GameObject("Loader");
		// The object stays inactive so the activator's start-up does not run before its loader and
		// rows are set.
		tGo.SetActive(false);
		ModActivator tActivator			= tGo.AddComponent<ModActivator>();
		tActivator.loader				= tWorkshop.loader;
		List<PagedListRowData> tRows	= new List<PagedListRowData>();
		tWorkshop.loader.GetAvailableMods(ref tRows);
		TestSupport.Set(tActivator, "availableMods", tRows);
		tActivator.OnClickEdit(tId);
		EngineLoop.RunFrame();
		Assert.DoesNotContain(tWorkshop.GetWorkshopData().events, x => x.EventName.EndsWith(tName));
		// The disabled state is read back from the saved mods file, not from memory.
		Assert.False(System.Array.Find(ModHelpers_IO.ReadItemDescriptors(ModPath.GetWidFile()), x => x.publishedId == tId).enabled);
		// A second click turns the mod on again, so the restarted game below finds it enabled.
		tActivator.OnClickEdit(tId);
		EngineLoop.RunFrame();

		// The game starts again: the enabled mods are read and their events join the game's.
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		GameObject tHolder				= new GameObject("Game");
		// The managers are created on an inactive holder and registered as instances before the
		// new WorkshopManager loads the enabled mods.
		tHolder.SetActive(false);
		GameManager.Instance			= tHolder.AddComponent<GameManager>();
		TestSupport.Link(GameManager.Instance, "ModtoolWaterMark");
		EventManager tEvents			= EventManager.Instance = tHolder.AddComponent<EventManager>();
		tEvents.Events					= new[] { new EventManager.CEventFlow { EventName = "0000__Standard" } };
		TestSupport.Set(tEvents, "mContinuationEvents", new List<int>());
		tEvents.SecretEndingsConditions	= new EventManager.CSecretEndingConditions[0];
		ShopManager.Instance			= tHolder.AddComponent<ShopManager>();
		ModEventManager.Instance		= tHolder.AddComponent<ModEventManager>();
		ModShopManager.Instance			= tHolder.AddComponent<ModShopManager>();
		new GameObject("Workshop").AddComponent<WorkshopManager>();
		EngineLoop.RunFrame();

		Assert.Contains(tEvents.EventsToUseRuntime, x => x.EventName.EndsWith(tName));
		// With the single base event, the runtime list must hold 1 plus the mod's events, none of
		// them lost or doubled.
		Assert.Equal(tEvents.Events.Length + ModEventManager.Instance.ModEvents.Length, tEvents.EventsToUseRuntime.Length);
		Assert.True(GameManager.Instance.ModtoolWaterMark.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
