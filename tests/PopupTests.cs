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
}
