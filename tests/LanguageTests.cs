using NGameConstants;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A4: the settings' language switch changes the language, keeps it for the next start, relabels the scene.
public class LanguageTests
{
	[Fact]
	public void SwitchChangesKeepsAndRelabels()
	{
		TestSupport.NewEngine();
		PlayerPrefs.DeleteKey("GameLanguage");
		SceneManager.LoadScene("Logo");
		EngineLoop.RunFrame();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance		= tHolder.AddComponent<GeneralManager>();
		SteamWrapper.Instance		= tHolder.AddComponent<SteamWrapper>();
		LogoMosaicManager tLogo		= tHolder.AddComponent<LogoMosaicManager>();
		tLogo.ChineseDLCNotice		= new GameObject("Notice");
		GameObject tSettings		= new GameObject("Settings");
		tSettings.transform.parent	= new GameObject("UI Root").AddComponent<UIRoot>().transform;
		UILabel tTitle				= new GameObject("LanguageTitle").AddComponent<UILabel>();
		tTitle.transform.parent		= tSettings.transform;
		tLogo.LanguageSettingLabel	= new GameObject("LanguageTag").AddComponent<UILabel>();
		tLogo.LanguageSettingLabel.transform.parent = tSettings.transform;

		tLogo.AdvanceChangeLanguage();
		Assert.Equal(ELanguage.Chinese, GeneralManager.Instance.GameLanguage);
		Assert.Equal("Chinese", PlayerPrefs.GetString("GameLanguage"));	// what GeneralManager.Start reads
		Assert.Equal("语言", tTitle.text);
		Assert.Equal("简体中文", tLogo.LanguageSettingLabel.text);

		tLogo.AdvanceChangeLanguage();
		Assert.Equal(ELanguage.English, GeneralManager.Instance.GameLanguage);
		Assert.Equal("English", PlayerPrefs.GetString("GameLanguage"));
		Assert.Equal("LANGUAGE", tTitle.text);
	}
}
