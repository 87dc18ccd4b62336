using System.Collections.Generic;
using System.Linq;
using NGameConstants;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// A20: the pause menu and quitting to the main menu; A21: the emoji wheel online; A22: input.
public class PauseEmojiInputTests
{
	static UIButton Button(string aName)
	{
		UIButton tButton = new GameObject(aName).AddComponent<UIButton>();
		tButton.gameObject.AddComponent<UIEventTrigger>();
		return tButton;
	}

	[Fact]
	public void PauseFreezesTimeResumeRestoresItAndQuitGoesToTheMainMenu()
	{
		TestSupport.NewEngine();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance	= tHolder.AddComponent<GeneralManager>();
		FaderManager.Instance	= tHolder.AddComponent<FaderManager>();
		new GameObject("Input").AddComponent<InputManager>();
		GameObject tPauseGo = new GameObject("Pause");
		tPauseGo.SetActive(false);
		tPauseGo.AddComponent<UIPanel>();
		PauseHelper tPause = tPauseGo.AddComponent<PauseHelper>();
		TestSupport.Link(tPause, "ScreenReference", "BoxReference", "PopupTween", "PopupSprite", "PopupDefaultButton", "ConfirmPopupTween",
			"ConfirmPopupSprite", "ConfirmPopupDefaultButton");
		tPause.PopupButtons			= new[] { Button("Resume"), Button("Quit") };
		tPause.ConfirmPopupButtons	= new[] { Button("Yes"), Button("No") };
		new GameObject("OnlineConfirmTitle").AddComponent<UILabel>().transform.parent = tPause.ConfirmPopupSprite.transform;
		tPauseGo.SetActive(true);
		EngineLoop.RunFrame();
		Assert.False(tPauseGo.activeSelf);

		Input.SetKey(KeyCode.Escape, true);
		EngineLoop.Run(90);
		Assert.True(tPause.IsPaused());
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(tPause.PopupButtons[0].isEnabled);

		Input.SetKey(KeyCode.Escape, false);
		EngineLoop.RunFrame();
		Input.SetKey(KeyCode.Escape, true);
		EngineLoop.Run(90);
		Assert.False(tPause.IsPaused());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(tPauseGo.activeSelf);

		tPause.TogglePause();
		EngineLoop.Run(90);
		tPause.ShowQuitConfirmPopup();
		EngineLoop.Run(90);
		Assert.True(tPause.ConfirmPopupButtons[0].isEnabled);
		tPause.ConfirmConfirmQuitPopup();
		EngineLoop.RunFrame();
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Equal("Logo", LoadingSceneManager.SceneToLoad);
	}

	// An emoji key held on the host floats the emoji at its seat there, and the emoji reaches a
	// second machine through the host: it floats at that seat once more as each machine (this
	// process holds one wheel, with no local player yet, so the host's copy shows it again too).
	[Fact]
	public void AnEmojiKeyHeldOnOneMachineFloatsAtTheSendersSeatOnTheOther()
	{
		OnlineTests.NewHost();
		try
		{
			NetworkManager tManager	= NetworkManager.singleton;
			NetworkClient tHost		= tManager.client;
			tManager.StartClient();
			tManager.client			= tHost;
			List<UIWidget> tSeats	= NewEmojiWheel();

			Input.SetKey(KeyCode.Alpha2, true);
			EngineLoop.RunFrame();

			FloatEmoji[] tShown = tSeats[3].GetComponentsInChildren<FloatEmoji>();
			Assert.Equal(3, tShown.Length);
			Assert.All(tShown, aEmoji => Assert.Contains(aEmoji.mSpriteComp.sprite2D, InsultEmojis()));
		}
		finally
		{
			UnityEngine.Networking.NetworkManager.Shutdown();
		}
	}

	// In Each mode local player 1's pad places an emoji at that player's seat.
	[Fact]
	public void InEachModeLocalPlayerOnesPadFloatsAnEmojiAtTheirSeat()
	{
		OnlineTests.NewHost();
		try
		{
			List<UIWidget> tSeats = NewEmojiWheel();

			// Blue is local player 1 in Each mode, as the setup screen leaves it; pad 1 is that player's.
			TestSupport.Set(GeneralManager.Instance, "mPlayersLocalNumbers", new Dictionary<EPlayerColor, int>());
			GeneralManager.Instance.RegisterLocalPlayer(EPlayerColor.Blue);
			GeneralManager.Instance.CurrentInputControlMode = EInputControlMode.Each;
			Input.SetAxis("Triggers_P1", 1f);
			Input.SetAxis("RHorizontal_P1", 1f);
			EngineLoop.RunFrame();
			Input.SetAxis("Triggers_P1", 0f);
			EngineLoop.RunFrame();
			Assert.Equal(1, tSeats[0].transform.childCount);
		}
		finally
		{
			UnityEngine.Networking.NetworkManager.Shutdown();
		}
	}

	// The emoji wheel as the game scene holds it, with its four seats.
	static List<UIWidget> NewEmojiWheel()
	{
		GameObject tWheelParent = new GameObject("EmojiWheel");
		tWheelParent.AddComponent<TweenAlpha>();
		GameObject tWheelGo = new GameObject("Wheel");
		tWheelGo.SetActive(false);
		tWheelGo.transform.parent = tWheelParent.transform;
		EmojiWheel tWheel = tWheelGo.AddComponent<EmojiWheel>();
		FloatEmoji tFloat = new GameObject("FloatEmoji").AddComponent<FloatEmoji>();
		TestSupport.Link(tFloat, "mAlphaTween", "mPositionTween", "mSpriteComp");
		TestSupport.Set(tWheel, "mFloatPrefab", tFloat);
		TestSupport.Set(tWheel, "mEmojiPoolSize", 4);
		TestSupport.Link(tWheel, "mEmojiPoolWidget", "mParent", "mCenterWidget", "HighlightUiSprite", "CenterUiSprite");
		List<UIWidget> tSeats = Enumerable.Range(0, 4).Select(i => new GameObject("Seat" + i).AddComponent<UIWidget>()).ToList();
		TestSupport.Set(tWheel, "mAnchors", tSeats);
		TestSupport.Set(tWheel, "mDisplayedSprites", new List<UI2DSprite>());
		TestSupport.Set(tWheel, "mInsultEmojis", InsultEmojis());
		tWheelGo.SetActive(true);
		EngineLoop.RunFrame();
		return tSeats;
	}

	static List<Sprite> InsultEmojis()
	{
		return Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("Emojis/insult" + i)).ToList();
	}

	// Online, input is cut at once but given back only after a short hold.
	[Fact]
	public void OnlineInputComesBackAfterAShortHold()
	{
		TestSupport.NewEngine();
		GameObject tRoot = new GameObject("UI Root");
		tRoot.AddComponent<UIRoot>();
		GameObject tCameraGo = new GameObject("Camera");
		tCameraGo.transform.parent = tRoot.transform;
		UICamera tCamera = tCameraGo.AddComponent<UICamera>();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance = tHolder.AddComponent<GeneralManager>();
		GeneralManager.Instance.IsInOnlineMode = true;
		InputManager tInput = new GameObject("Input").AddComponent<InputManager>();

		tInput.IsFullyDisabled = true;
		Assert.False(tCamera.useMouse);
		tInput.IsFullyDisabled = false;
		EngineLoop.Run(6);
		Assert.True(tInput.IsFullyDisabled);
		EngineLoop.Run(10);
		Assert.False(tInput.IsFullyDisabled);
		Assert.True(tCamera.useMouse && tCamera.useController);
	}
}
