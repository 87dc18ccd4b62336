/*
 * Tests scene changes started from the main menu and from FaderManager, recording each activated
 * scene through PlayerStage.Scenes. On a first launch the voice popup holds the load back until it
 * is answered. Later launches fade straight out. Each load recorded here passes through
 * LoadingScene before the target, and the frame runs give the fades time to finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A2, A3: the main menu's play button, the first-launch voice question, and the fade through the
// loading scene to the scene asked for.
public class SceneFlowTests
{
	[Fact]
	public void FirstPlayAsksForVoicesThenFadesThroughLoadingToPrologue()
	{
		PlayerStage.Managers();
		PlayerStage.Ui();
		List<string> tScenes = PlayerStage.Scenes();
		// The menu and its collider helper are made inactive. The frame run below lets the popup
		// wake before play is pressed.
		LogoMosaicManager tMenu = LogoMosaicManager.Instance = PlayerStage.Make<LogoMosaicManager>(m =>
			m.MainMenuColliderHelper = PlayerStage.Make<EnableDisableCollidersHelper>(h => h.CollidersToManage = new Collider[0]), false);
		PopupVoiceHelper tPopup = PlayerStage.Make<PopupVoiceHelper>(p =>
		{
			p.gameObject.AddComponent<UIPanel>();
			p.ScreenReference		= PlayerStage.Child<UI2DSprite>("Screen");
			p.BoxReference			= PlayerStage.Child<UIWidget>("Box");
			p.PopupTween			= PlayerStage.Child<TweenPosition>("Tween");
			p.PopupSprite			= PlayerStage.Child<UI2DSprite>("Sprite");
			// One Yes button is also the default, which is enough for ConfirmYes to be called
			// directly.
			p.PopupButtons			= new[] { PlayerStage.Child<UIButton>("Yes") };
			p.PopupDefaultButton	= p.PopupButtons[0].gameObject;
		});
		EngineLoop.RunFrame();

		tMenu.FadeOutAndLoadPrologueScene();
		Assert.True(tPopup.IsPopupShowed());
		EngineLoop.Run(10);
		// With the popup still open after ten frames, no scene has changed.
		Assert.Empty(tScenes);

		tPopup.ConfirmYes();
		EngineLoop.Run(300);

		Assert.Equal(new[] { "LoadingScene", "Prologue_Start" }, tScenes);
		Assert.Equal(1, PlayerPrefs.GetInt("EverLaunched"));
		// Answering Yes turns voices on at volume 10 and sets EverLaunched, which the next test
		// shows makes play skip the question.
		Assert.Equal(1, PlayerPrefs.GetInt("VoiceEnabled"));
		Assert.Equal(10, PlayerPrefs.GetInt("VoiceVolume"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LaterPlayGoesStraightToThePrologueAndTheLoadingSceneAloneGoesBackToLogo()
	{
		PlayerStage.Managers();
		PlayerStage.Ui();
		List<string> tScenes = PlayerStage.Scenes();
		PlayerPrefs.SetInt("EverLaunched", 1);
		LogoMosaicManager tMenu = PlayerStage.Make<LogoMosaicManager>(m =>
			m.MainMenuColliderHelper = PlayerStage.Make<EnableDisableCollidersHelper>(h => h.CollidersToManage = new Collider[0]), false);
		EngineLoop.RunFrame();

		tMenu.FadeOutAndLoadPrologueScene();
		EngineLoop.Run(20);
		// Twenty frames into the fade nothing has loaded, and by 120 frames both scenes have.
		Assert.Empty(tScenes);
		EngineLoop.Run(100);
		Assert.Equal(new[] { "LoadingScene", "Prologue_Start" }, tScenes);

		// Reached with no scene to load, the loading scene falls back to the main menu.
		GeneralManager.Instance.LoadSceneDirectly("LoadingScene");
		EngineLoop.Run(5);
		Assert.Equal(new[] { "LoadingScene", "Prologue_Start", "LoadingScene", "Logo" }, tScenes);
	}

	[Fact]
	public void AFadeCutShortStillLoadsItsSceneAndNoFaderLoadsAtOnce()
	{
		PlayerStage.Managers();
		PlayerStage.Ui();
		List<string> tScenes = PlayerStage.Scenes();
		EngineLoop.RunFrame();

		// This fade-out is cut short by a fade-in five frames later, yet Gallery still loads after
		// LoadingScene.
		FaderManager.Instance.FadeOutAndLoadScene(1f, "Gallery");
		EngineLoop.Run(5);
		FaderManager.Instance.FadeIn(1f, false);
		EngineLoop.Run(5);
		Assert.Equal(new[] { "LoadingScene", "Gallery" }, tScenes);

		// The gallery has no fader: the next fade loads without one.
		FaderManager.Instance.UpdateFader();
		FaderManager.Instance.FadeOutAndLoadScene(1f, "Logo");
		EngineLoop.Run(3);
		// With no fader found by UpdateFader, Logo is already active three frames after the
		// request.
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);
	}
}
