/*
 * Builds the manager objects, then runs frames around the blocker or calls the menu's load
 * methods, checking the stored flag, the queued scene and that no frame raised an exception.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// B1, B2: the allow-list keeps the user out of the mod tool; the mod tool menu opens its scenes.
public class ModToolAccessTests
{
	[Fact]
	public void AllowListRefusesTheUserAndSendsHimToTheLogo()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		// The key is deleted first so the assertion below reads a value set during this test, not
		// one left over from an earlier run.
		PlayerPrefs.DeleteKey("modtoolnotallowed");
		new GameObject("Blocker").AddComponent<ModtoolBlocker>();

		EngineLoop.RunFrame();
		EngineLoop.RunFrame();

		Assert.Equal(1, PlayerPrefs.GetInt("modtoolnotallowed"));
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Equal("Logo", LoadingSceneManager.SceneToLoad);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void MenuLoadsTheCreatorTheLoaderAndTheTitle()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		new GameObject("Faders").AddComponent<FaderManager>();
		ModToolMainMenu tMenu = new GameObject("Menu").AddComponent<ModToolMainMenu>();
		TestSupport.Link(tMenu, "MainMenuContainer", "MenuButtonsWidget", "LogoSprite2d");
		EngineLoop.RunFrame();

		// Each call only changes the queued target, so each assertion reads the scene named by the
		// latest call.
		tMenu.FadeOutAndLoadModCreator();
		Assert.Equal("ModTool_Creator", LoadingSceneManager.SceneToLoad);
		tMenu.FadeOutAndLoadModLoader();
		Assert.Equal("ModTool_Loader", LoadingSceneManager.SceneToLoad);
		tMenu.FadeOutAndLoadTitle();
		Assert.Equal("Logo", LoadingSceneManager.SceneToLoad);
		// Only after this frame is the loading scene expected to be active.
		EngineLoop.RunFrame();
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
