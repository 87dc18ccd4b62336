/*
 * Walks PrepareGameManager through a two-player setup on a scene built by hand, then checks the
 * choices it writes to PlayerPrefs and GeneralManager and the scenes loaded once the prologue
 * ends. Prepare builds a customize panel for each colour, a name field fed by an on-screen
 * keyboard and a hidden controller-mode picker. Fill then links everything else. The test
 * alternates manager calls with engine frame runs so fades and delayed confirmations finish before
 * each check.
 */
using System.Collections.Generic;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;

// A7: before a game: players, mode, controllers, characters with their names and pronouns, then on
// to the pop quiz once the prologue ends. The prologue's events are not in this scene's script: the
// test calls their end callbacks as they would.
public class PrepareGameTests
{
	/// <summary>
	/// These strings build the names of the Customize and Button_Char fields set by reflection, so
	/// they must match the manager's field names exactly.
	/// </summary>
	static readonly string[] sColors = { "Blue", "Green", "Red", "Yellow" };

	internal static PrepareGameManager Prepare()
	{
		PlayerStage.Child<UI2DSprite>("FaderBg");
		// The EventManager is made inactive and holds only a standard event, in both its event
		// lists.
		EventManager tEvents = EventManager.Instance = PlayerStage.Make<EventManager>(null, false);
		EventManager.CEventFlow tStandard	= new EventManager.CEventFlow { EventName = "0000__Standard" };
		tEvents.Events = tEvents.EventsToUseRuntime = new[] { tStandard };
		PlayerStage.Make<SkipPrologueHelper>(s => s.SkipPrompt = new GameObject("Skip"));
		return PlayerStage.Make<PrepareGameManager>(p =>
		{
			foreach (string tColor in sColors)
			{
				Transform tContainer = new GameObject("Customize" + tColor).transform;
				PlayerStage.Child<Transform>("NamePanel", tContainer);
				PlayerStage.Child<Transform>("PronounPanel", tContainer);
				Transform tData = PlayerStage.Child<Transform>("DataPanel" + tColor, tContainer);
				PlayerStage.Child<UILabel>("CurrentName", PlayerStage.Child<UIButton>("NameBox" + tColor, tData).gameObject.AddComponent<UI2DSprite>().transform);
				PlayerStage.Child<UILabel>("CurrentPronoun", PlayerStage.Child<UIButton>("PronounBox" + tColor, tData).gameObject.AddComponent<UI2DSprite>().transform);
				PlayerStage.Child<UIButton>("OkBox" + tColor, tData);
				typeof(PrepareGameManager).GetField("Customize" + tColor + "Container").SetValue(p, tContainer.gameObject);
				typeof(PrepareGameManager).GetField("Button_Char_" + tColor).SetValue(p, PlayerStage.Child<Collider>("Char" + tColor).gameObject.AddComponent<UIButton>());
			}
			// The name field takes the on-screen keyboard's keys; a submit confirms the name typed.
			UIInput tField					= PlayerStage.Child<UILabel>("NameField").gameObject.AddComponent<UIInput>();
			tField.gameObject.AddComponent<UIInputCharValidator>();
			// Hooking onSubmit to the delayed confirm is what lets the later Return key press
			// confirm the typed name.
			EventDelegate.Add(tField.onSubmit, () => p.ConfirmCustomizeNameCurrentDelayed(tField.GetComponent<UILabel>()));
			p.CustomNameInputField			= tField.gameObject;
			// The keyboard is made inactive, so it stays hidden until the name input is opened.
			p.CustomNameVirtualKeyboard		= PlayerStage.Make<VirtualKeyboardManager>(k =>
			{
				Transform tKeys = PlayerStage.Child<Transform>("Keyboard", k.transform);
				PlayerStage.Child<Transform>("KeysGrid", tKeys);
				PlayerStage.Child<Transform>("KeyboardBG_extra", tKeys);
				PlayerStage.Child<UIButton>("SubmitButton", k.transform).gameObject.AddComponent<UI2DSprite>();
				PlayerStage.Fill(k);
			}, false).gameObject;
			// The controller choice, hidden until asked for; Each checks the pads against the players.
			p.ControllerModesParent			= new GameObject("ControllerModes");
			p.ControllerModesParent.SetActive(false);
			UIButton tEach					= PlayerStage.Child<UIButton>("Each", p.ControllerModesParent.transform);
			tEach.gameObject.AddComponent<CheckIsControllerEachPossible>();
			tEach.onClick.Add(new EventDelegate(p, "SetControllerMode_Each"));
			p.GameMode_MultiShortContainer	= new GameObject("MultiShort");
			// The label starts at 00 MIN, so the later 45 MIN check shows that SetPlayers_2
			// rewrote it.
			PlayerStage.Child<UILabel>("Duration", p.GameMode_MultiShortContainer.transform).text = "00 MIN";
			PlayerStage.Fill(p);
			// Fill has just created MultiRegularContainer as a bare object, so its Duration label
			// can only be added after it.
			PlayerStage.Child<UILabel>("Duration", p.GameMode_MultiRegularContainer.transform);
			// The prompt starts at PLAYER 1. Once Red's data is confirmed it must read PLAYER 2.
			p.ChoosePlayerLabel.text		= "PLAYER 1";
		});
	}

	/// <summary>
	/// Builds a loose label holding aText, the form in which the pronoun confirm takes its choice.
	/// </summary>
	static UILabel Typed(string aText)
	{
		UILabel tLabel = PlayerStage.Child<UILabel>("Typed");
		tLabel.text = aText;
		return tLabel;
	}

	[Fact]
	public void ChoicesAreStoredForTheGameAndThePrologueEndLeadsToThePopQuiz()
	{
		// Starting in Prologue_Start, with scene changes hooked, lets GeneralManager handle the
		// scene where the setup happens.
		GeneralManager tGeneral = PlayerStage.Managers("Prologue_Start");
		PlayerStage.Ui(true);
		List<string> tScenes = PlayerStage.Scenes();
		PlayerPrefs.SetInt("MusicVolume", 4);
		PlayerPrefs.SetInt("PrologueWatched", 1);
		// Blue_Name is stale on purpose. After the first frame it is gone while MusicVolume stays,
		// so the setup clears player data but keeps settings.
		PlayerPrefs.SetString("Blue_Name", "Old");
		// Two connected pads let the Each controller mode pass its check against two players.
		Input.SetJoystick("Pad 1", true);
		Input.SetJoystick("Pad 2", true);
		PrepareGameManager tPrepare = Prepare();
		EngineLoop.RunFrame();
		Assert.False(PlayerPrefs.HasKey("Blue_Name"));
		Assert.Equal(4, PlayerPrefs.GetInt("MusicVolume"));

		tPrepare.SetPlayers_2();
		Assert.Equal("45 MIN", tPrepare.GameMode_MultiShortContainer.GetComponentInChildren<UILabel>().text);
		tPrepare.SetGameMode_MultiShort();
		EngineLoop.Run(2);
		Assert.True(tPrepare.ControllerModesParent.activeSelf);
		// Clicking through the UIButton goes through the onClick delegate added in Prepare, not a
		// direct manager call.
		tPrepare.ControllerModesParent.GetComponentInChildren<UIButton>().OnClick();
		EngineLoop.Run(60);
		Assert.True(SkipPrologueHelper.Instance.SkipPrompt.activeSelf);

		tPrepare.CallbackChoosePlayers();
		EngineLoop.Run(40);
		tPrepare.SetCurrentPlayerCharacter_Red();
		tPrepare.OpenCustomizeNameRed();
		tPrepare.OpenCustomInputNameRed();
		// A leading space and a stray x are typed. After Backspace and Return the stored name is
		// Ruby, without either.
		TestSupport.Type(" Rubyx", VirtualKeyboardManager.Instance.InputCharater);
		VirtualKeyboardManager.Instance.Backspace();
		EngineLoop.RunFrame();
		// Return is held as a key rather than a method call, so the submit goes through the
		// UIInput onSubmit hook.
		Input.SetKey(KeyCode.Return, true);
		EngineLoop.Run(10);
		Assert.False(tPrepare.CustomNameVirtualKeyboard.activeSelf);
		tPrepare.ConfirmCustomizePronounRed(Typed("They"));
		tPrepare.ConfirmRedData();
		Assert.Equal("PLAYER 2", tPrepare.ChoosePlayerLabel.text);
		tPrepare.SetCurrentPlayerCharacter_Yellow();
		// Yellow is confirmed without customizing, so its defaults, Yellow and He, are stored.
		tPrepare.ConfirmYellowData();
		EngineLoop.Run(120);
		Assert.False(tPrepare.CharactersParent.activeSelf);

		tPrepare.CallbackEndPrologue();
		// These frames cover the fade and both scene changes that lead to the pop quiz intro.
		EngineLoop.Run(150);

		Assert.Equal(new[] { "LoadingScene", "PopQuiz_IntroScene" }, tScenes);
		Assert.True(AudioController.IsPlaying("PolivoxBoxGarage"));
		Assert.Equal(2, PlayerPrefs.GetInt("Players"));
		Assert.Equal("MultiShort", PlayerPrefs.GetString("GameMode"));
		Assert.Equal(new[] { "Red", "Yellow" }, new[] { PlayerPrefs.GetString("Player1"), PlayerPrefs.GetString("Player2") });
		Assert.Equal(new[] { "Ruby", "They", "Yellow", "He" }, new[] { "Red_Name", "Red_Pronoun", "Yellow_Name", "Yellow_Pronoun" }.Select(k => PlayerPrefs.GetString(k)));
		Assert.Equal(2, tGeneral.GetNumberOfLocalPlayers());
		Assert.Equal(EInputControlMode.Each, tGeneral.CurrentInputControlMode);
		Assert.Equal(1, PlayerPrefs.GetInt("PrologueWatched"));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
