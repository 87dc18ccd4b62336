/*
 * Tests the language switch of the Logo scene's manager. LogoScene gives each test a fresh engine
 * with the Logo scene loaded and run for one frame, then adds GeneralManager, SteamWrapper and
 * LogoMosaicManager to a holder made inactive first and sets the static instances by hand. The
 * first test toggles the language twice and checks the language, the saved preference and the
 * label texts. The second sets each language directly and checks that a sprite's art swaps and
 * comes back.
 */
using NGameConstants;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A4: the settings' language switch changes the language, keeps it for the next start, relabels the scene.
public class LanguageTests
{
	// The Logo scene with the managers its settings use, not yet started.
	static LogoMosaicManager LogoScene()
	{
		TestSupport.NewEngine();
		SceneManager.LoadScene("Logo");
		EngineLoop.RunFrame();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance		= tHolder.AddComponent<GeneralManager>();
		SteamWrapper.Instance		= tHolder.AddComponent<SteamWrapper>();
		LogoMosaicManager tLogo		= tHolder.AddComponent<LogoMosaicManager>();
		tLogo.ChineseDLCNotice		= new GameObject("Notice");
		return tLogo;
	}

	[Fact]
	public void SwitchChangesKeepsAndRelabels()
	{
		LogoMosaicManager tLogo		= LogoScene();
		// With the stored language removed, the first switch is checked against a known
		// preference.
		PlayerPrefs.DeleteKey("GameLanguage");
		GameObject tSettings		= new GameObject("Settings");
		// Both labels hang under Settings inside a UI Root, and the asserts read their texts after
		// each switch.
		tSettings.transform.parent	= new GameObject("UI Root").AddComponent<UIRoot>().transform;
		UILabel tTitle				= new GameObject("LanguageTitle").AddComponent<UILabel>();
		tTitle.transform.parent		= tSettings.transform;
		tLogo.LanguageSettingLabel	= new GameObject("LanguageTag").AddComponent<UILabel>();
		tLogo.LanguageSettingLabel.transform.parent = tSettings.transform;

		// The first call lands on Chinese and the second on English, so here the switch alternates
		// between the two.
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

	// A plain sprite (no button) swaps to its Chinese art on the switch and gets its own art back.
	[Fact]
	public void SwitchSwapsAndRestoresAPlainSpritesArt()
	{
		LogoMosaicManager tLogo		= LogoScene();
		Transform tRoot				= new GameObject("UI Root").AddComponent<UIRoot>().transform;
		tLogo.LanguageSettingLabel	= new GameObject("LanguageTag").AddComponent<UILabel>();
		tLogo.LanguageSettingLabel.transform.parent = tRoot;
		GameObject tLogoArt			= new GameObject("LogoArt");
		tLogoArt.transform.parent	= tRoot;
		UI2DSprite tSprite			= tLogoArt.AddComponent<UI2DSprite>();
		tSprite.sprite2D			= Resources.Load<Sprite>("Logo/logo_en");
		tLogoArt.AddComponent<TextureByLanguage_SaveOriginalHelper>();
		tLogoArt.AddComponent<TextureByLanguage_Button>().ChineseTexture_Normal = Resources.Load<Sprite>("Logo/logo_cn");

		// Unlike AdvanceChangeLanguage, these two calls each name the language to set.
		tLogo.ChangeLanguageChinese();
		Assert.Equal("logo_cn", tSprite.sprite2D.name);
		tLogo.ChangeLanguageEnglish();
		Assert.Equal("logo_en", tSprite.sprite2D.name);
	}
}
