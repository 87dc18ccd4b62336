/*
 * Drives the mod tool's content screens as a modder would, and each test must call Open first to
 * get a fresh engine, the creator with a new mod open, and the keyboard. An entry is created by
 * typing its name on the virtual keyboard. Files then reach the handlers through Pick, which sets
 * the file dialog's answer only for the call it wraps. Results are checked in the message popup,
 * in files under the mod's base path, and by reloading the mod through the creator.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// B4, B7, B8: characters, items, backgrounds and sounds made from picked PNG and WAV files of the right size.
public class ModToolContentTests
{
	/// <summary>
	/// Both fields are set by Open and used by the Backgrounds and Sounds helpers; xUnit builds a
	/// new instance for each test, so nothing carries over between tests.
	/// </summary>
	ModToolCreator		mCreator;
	ModVirtualKeyboard	mKeys;

	void Open()
	{
		TestSupport.NewEngine();
		// Managers runs before Creator because it installs the popup that Popup() reads and
		// unloads any mod left open.
		ModToolSupport.Managers();
		mCreator	= ModToolSupport.Creator("Content");
		mKeys		= ModToolSupport.Keyboard();
	}

	// The file dialog answers with aPath; the picked file is handed on after a short wait.
	static void Pick(string aPath, Action aOpenDialog)
	{
		Environment.SetEnvironmentVariable("SFB_OPEN_PATHS", aPath);
		aOpenDialog();
		// This runs frames until 0.3 seconds of engine time pass, so the handler can take up the
		// path before it is cleared.
		ModToolSupport.Wait(0.3f);
		// Clearing the variable stops a later dialog from getting this path again.
		Environment.SetEnvironmentVariable("SFB_OPEN_PATHS", null);
	}

	[Fact]
	public void CharacterGetsItsBodyAndIconImages()
	{
		Open();
		CharacterSelector tSelector	= new GameObject("Selector").AddComponent<CharacterSelector>();
		tSelector.modVirtualKeyboard	= mKeys;
		tSelector.modDataManager		= mCreator.dataManager;
		tSelector.characterEditor		= new GameObject("Editor").AddComponent<CharacterEditor>();
		tSelector.OnClickCreateNewCharacter();
		ModToolSupport.Type(mKeys, "Ann");
		// The completion popup shows the character exists before its settings are opened.
		Assert.Equal(ModText.COMPLETED_CHARACTER_CREATE, ModToolSupport.Popup());

		CharacterSettings tSettings	= new GameObject("Settings").AddComponent<CharacterSettings>();
		tSettings.modDataManager	= mCreator.dataManager;
		TestSupport.Link(tSettings, "validationPanel", "characterNameLabel", "characterSprite", "iconSprite", "eraseSpriteButton", "outfitLabel", "nextOutfitButton",
			"prevOutfitButton", "editOutfitButton", "removeOutfitButton", "moodLabel", "nextMoodButton", "prevMoodButton", "editMoodButton", "removeMoodButton");
		TestSupport.Link(tSettings.validationPanel, "validationOK", "validationFailed");
		tSettings.Show("Ann");
		Assert.True(tSettings.validationPanel.validationFailed.activeSelf);
		Pick(ModToolSupport.Png("body.png", 568, 1080), tSettings.OnClickSelectOutfitMoodSprite);
		Pick(ModToolSupport.Png("icon.png", 512, 512), tSettings.OnClickSelectSpeakIconSprite);

		string tBase = ModController.instance.modBasePath;
		Assert.True(File.Exists(ModPath.GetCharacterImage(tBase, "Ann", ModTag.TAG_DEFAULTOUTFIT, ModTag.TAG_DEFAULTMOOD)));
		Assert.True(File.Exists(ModPath.GetCharacterIcon(tBase, "Ann")));
		Assert.True(tSettings.validationPanel.validationOK.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ItemGetsItsImagesTextsAndPrice()
	{
		Open();
		ItemSelector tSelector		= new GameObject("Selector").AddComponent<ItemSelector>();
		tSelector.modVirtualKeyboard	= mKeys;
		tSelector.itemEditor		= new GameObject("Editor").AddComponent<ItemEditor>();
		tSelector.OnClickCreateNewItem();
		ModToolSupport.Type(mKeys, "Rose");
		Assert.Equal(ModText.COMPLETED_ITEM_CREATE, ModToolSupport.Popup());

		ItemSettings tSettings		= new GameObject("Settings").AddComponent<ItemSettings>();
		tSettings.modDataManager	= mCreator.dataManager;
		TestSupport.Link(tSettings, "validationPanel", "bigIconSprite", "smallIconSprite");
		TestSupport.Link(tSettings.validationPanel, "validationOK", "validationFailed");
		// The item is set on the settings directly by reflection, not through a selector.
		TestSupport.Set(tSettings, "currItem", ModController.instance.GetItem("Rose"));
		tSettings.SetItemName("A rose");
		tSettings.SetItemDescription("Red.");
		// The price field, focused and submitted: text that is no whole number is taken without a
		// fault, and the field lets go of its focus each time.
		GameObject tPriceGo			= new GameObject("Price");
		// The object stays inactive until its fields are linked, so Unity runs Awake only once the
		// links are in place.
		tPriceGo.SetActive(false);
		ItemPricePanel tPrice		= tPriceGo.AddComponent<ItemPricePanel>();
		tPrice.itemSettings			= tSettings;
		TestSupport.Link(tPrice, "tooltipGO", "overlayGO", "textInput", "overlaySprite", "dialogSprite", "textLabel", "tooltipLabel");
		tPriceGo.SetActive(true);
		foreach (string tTyped in new[] { "7a", "7" })
		{
			tPrice.OnGainFocus();
			tPrice.OnSubmitDialogText(tTyped);
			Assert.False(tPrice.overlayGO.activeSelf);
		}
		Pick(ModToolSupport.Png("big.png", 600, 600), tSettings.OnClickBigItem);
		// The big image alone is not enough; validation passes only once the small one is picked
		// too.
		Assert.False(tSettings.validationPanel.validationOK.activeSelf);
		Pick(ModToolSupport.Png("small.png", 300, 300), tSettings.OnClickSmallItem);
		Assert.True(tSettings.validationPanel.validationOK.activeSelf);

		// Saved at the end of the frame and read back on open.
		EngineLoop.RunFrame();
		// Reloading reads back what the frame just saved, so the checks below test the stored
		// data, not the live objects.
		mCreator.LoadMod(ModController.instance.modId);
		ModItem tItem = ModController.instance.GetItem("Rose");
		Assert.Equal(7, tItem.price);
		Assert.Equal(600, tItem.bigSprite.rect.width);
		Assert.Equal(300, tItem.smallSprite.rect.width);
		Assert.True(tItem.IsValidationOk());
	}

	BackgroundSelector Backgrounds()
	{
		BackgroundSelector tSelector	= new GameObject("Backgrounds").AddComponent<BackgroundSelector>();
		tSelector.modVirtualKeyboard	= mKeys;
		tSelector.modDataManager		= mCreator.dataManager;
		tSelector.backgroundEditor		= new GameObject("Editor").AddComponent<BackgroundEditor>();
		return tSelector;
	}

	SfxSelector Sounds()
	{
		SfxSelector tSelector			= new GameObject("Sounds").AddComponent<SfxSelector>();
		tSelector.modVirtualKeyboard	= mKeys;
		tSelector.modDataManager		= mCreator.dataManager;
		tSelector.sfxEditor				= new GameObject("Editor").AddComponent<SfxEditor>();
		return tSelector;
	}

	[Fact]
	public void BackgroundAndSoundAreNamedThenPicked()
	{
		Open();
		// Pick wraps both the create click and the typed name, since the dialog's answer must be
		// set while the name is submitted.
		Pick(ModToolSupport.Png("bg.png", 1276, 1076), () => { Backgrounds().OnClickCreateNewBackground(); ModToolSupport.Type(mKeys, "Roof"); });
		Assert.Equal(ModText.COMPLETED_BACKGROUND_CREATE, ModToolSupport.Popup());
		Pick(ModToolSupport.Wav("bell.wav", 2f), () => { Sounds().OnClickCreateNewSfx(); ModToolSupport.Type(mKeys, "Bell"); });
		Assert.Equal(ModText.COMPLETED_SFX_CREATE, ModToolSupport.Popup());

		string tBase = ModController.instance.modBasePath;
		Assert.Equal(1076, FileSystem.LoadTexture(ModPath.GetBackgroundImage(tBase, "Roof")).height);
		Assert.Equal(2f, FileSystem.LoadWav(ModPath.GetSfxFile(tBase, "Bell")).length);
		// The sound is found by its display name and then played by codename.
		Assert.NotNull(AudioController.Play(ModController.instance.GetSfxByDisplayName("Bell").codename).category);
		mCreator.LoadMod(ModController.instance.modId);
		Assert.Equal(new[] { "Roof" }, ModController.instance.GetBackgrounds().ConvertAll(x => x.codename).ToArray());
		Assert.Equal(1, ModController.instance.GetNumOfSfxs());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PickedFilesOfTheWrongSizeOrKindAreRefused()
	{
		Open();
		// A height of 1075 is one pixel short of the 1076 accepted above, so the format message
		// shows.
		Pick(ModToolSupport.Png("bg.png", 1276, 1075), () => { Backgrounds().OnClickCreateNewBackground(); ModToolSupport.Type(mKeys, "Roof"); });
		Assert.Equal(ModText.GetBackgroundFormatMessage(), ModToolSupport.Popup());
		// 4.5 seconds is refused where 2 seconds was taken.
		Pick(ModToolSupport.Wav("long.wav", 4.5f), () => { Sounds().OnClickCreateNewSfx(); ModToolSupport.Type(mKeys, "Long"); });
		Assert.Equal(ModText.GetSfxFormatMessage(), ModToolSupport.Popup());
		// The file holds PNG bytes under a .wav name, so its kind is wrong and not its length.
		string tFake = ModToolSupport.Png("fake.wav", 4, 4);
		PopupOk.Instance.messageLabel.text = null;
		Pick(tFake, () => { Sounds().OnClickCreateNewSfx(); ModToolSupport.Type(mKeys, "Fake"); });
		Assert.Equal(ModText.GetSfxFormatMessage(), ModToolSupport.Popup());

		Assert.Equal(0, ModController.instance.GetNumOfBackgrounds() + ModController.instance.GetNumOfSfxs());
		// Exactly one file remains under the mod's base path, so the refused picks left nothing
		// behind.
		Assert.Single(Directory.GetFiles(ModController.instance.modBasePath, "*.*", SearchOption.AllDirectories));
	}
}
