using UnityEngine;
using Xunit;

// A23: a popup shown by its id, with its text in the game's language from LabelsLanguageFiles/_popup_texts.
[Collection("Game")]
public class PopupTests
{
	[Fact]
	public void APopupIdShowsItsTextInTheGamesLanguageEvenBeforeThePanelWakes()
	{
		TestSupport.NewEngine();
		new GameObject("UI Root").AddComponent<UIRoot>();
		GameObject tManagers = new GameObject("Managers");
		tManagers.SetActive(false);
		GeneralManager.Instance = tManagers.AddComponent<GeneralManager>();

		// The popup panel as the prefab holds it, not yet awake.
		GameObject tPanel = new GameObject("Popup_Panel");
		tPanel.SetActive(false);
		tPanel.AddComponent<UIPanel>();
		PopupHelper tPopup = tPanel.AddComponent<PopupHelper>();
		TestSupport.Link(tPopup, "PopupMessageLabel", "ScreenReference", "BoxReference", "PopupTween", "PopupSprite", "PopupButtons", "PopupOkButton", "PopupYesButton", "PopupNoButton");

		tPopup.ShowPopupId("matchfull");
		Assert.Equal("The match is full.", tPopup.PopupMessageLabel.text);
		Assert.True(tPopup.IsPopupShowed());

		// Chinese, once chosen in the settings.
		GeneralManager.Instance.ChangeLanguageChinese();
		tPopup.ShowPopupId("matchfull");
		Assert.Equal("对局已满。", tPopup.PopupMessageLabel.text);
	}

	// A confirm box asked for while the last one slides out waits for its own answer.
	[Fact]
	public void AConfirmAskedForWhileTheLastSlidesOutWaitsForItsAnswer()
	{
		TestSupport.NewEngine();
		new GameObject("Input").AddComponent<InputManager>();
		GameObject tPanel = new GameObject("PopupOkCancel");
		tPanel.SetActive(false);
		PopupOkCancel tPopup = tPanel.AddComponent<PopupOkCancel>();
		TestSupport.Link(tPopup, "screenReference", "boxReference", "popupTween", "popupSprite", "popupButtons", "popupDefaultButton", "popupMessageLabel", "popupPanel");
		tPanel.SetActive(true);
		bool tDeleted = false;

		tPopup.ShowPopup("Go to the background editor?", () => { });
		EngineLoop.Run(90);
		tPopup.ConfirmOk();
		tPopup.ShowPopup("Delete this event?", () => tDeleted = true);
		EngineLoop.Run(90);
		Assert.False(tDeleted);
		Assert.True(tPanel.activeSelf);
		tPopup.ConfirmOk();
		EngineLoop.Run(90);
		Assert.True(tDeleted);
	}
}
