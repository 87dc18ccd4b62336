/*
 * Exercises LogoMosaicManager's settings buttons. It checks the PlayerPrefs each one writes, the
 * audio category volumes, the screen mode and size, and the labels shown. Settings builds the menu
 * inactive, with a label named after every UILabel field, plus the windowed-settings parent and a
 * hidden restart notice. Each test starts from blank preferences through PlayerStage.Managers, so
 * the starting values come from the manager itself.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// A4: the settings screen's volume, voice, window, resolution, display and blur buttons.
public class SettingsTests
{
	// The main menu's settings side: the labels and notices its buttons update.
	static LogoMosaicManager Settings()
	{
		PlayerStage.Managers();
		// Stopping all audio means the IsPlaying checks see only music started by these buttons.
		AudioController.StopAll();
		return PlayerStage.Make<LogoMosaicManager>(m =>
		{
			// Every public UILabel field gets a label, so any button can write its text.
			foreach (FieldInfo tField in typeof(LogoMosaicManager).GetFields())
			{
				if (tField.FieldType == typeof(UILabel))
				{
					tField.SetValue(m, PlayerStage.Child<UILabel>(tField.Name));
				}
			}
			// After a toggle, the tag label must read FULLSCREEN, so these reference labels need
			// text first.
			m.WindowModeTagLabel_LangRef_F.text	= "FULLSCREEN";
			m.WindowModeTagLabel_LangRef_W.text	= "WINDOWED";
			m.WindowedSettingsParent			= new GameObject("Windowed");
			m.RestartGameNotice					= new GameObject("Restart");
			// The notice starts hidden, so seeing it means a display change asked for a restart.
			m.RestartGameNotice.SetActive(false);
		}, false);
	}

	[Fact]
	public void EachSettingsButtonStoresItsChoiceAndAppliesIt()
	{
		LogoMosaicManager tMenu = Settings();

		tMenu.DecreaseVolumeMusic();
		tMenu.DecreaseVolumeMusic();
		tMenu.DecreaseVolumeSfx();
		// From the default of 10, two decreases give 8 and one decrease gives SfxVolume 9. Level 8
		// maps to 0.55 and level 9 to 0.75 before TransformVolume.
		Assert.Equal(8, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(AudioObject.TransformVolume(0.55f), AudioController.GetCategoryVolume("MUSIC"));
		Assert.Equal(9, PlayerPrefs.GetInt("SfxVolume"));
		Assert.Equal(AudioObject.TransformVolume(0.75f), AudioController.GetCategoryVolume("SFX_melodic"));

		// Voices start off. The first toggle turns them on at 10, and the second sets the volume
		// to 0, mutes VOICE and shows OFF.
		tMenu.ToggleVoicesSfx();
		Assert.Equal(1, PlayerPrefs.GetInt("VoiceEnabled"));
		Assert.Equal(10, PlayerPrefs.GetInt("VoiceVolume"));
		tMenu.ToggleVoicesSfx();
		Assert.Equal(0, PlayerPrefs.GetInt("VoiceVolume"));
		Assert.Equal(0f, AudioController.GetCategoryVolume("VOICE"));
		Assert.Equal("OFF", tMenu.VoiceEnabledLabel.text);

		tMenu.ToggleWindowMode();
		Assert.Equal(1, PlayerPrefs.GetInt("WindowedMode"));
		Assert.False(Screen.fullScreen);
		// Windowed mode opens at 1920 x 1080. One reduction steps to 1600 x 900 and applies it to
		// the screen at once.
		Assert.Equal("1920 x 1080", tMenu.WindowedResolutionLabel.text);
		tMenu.ReduceWindowedResolution();
		Assert.Equal(new[] { 1600, 900 }, new[] { PlayerPrefs.GetInt("WindowedMode_W"), PlayerPrefs.GetInt("WindowedMode_H") });
		Assert.Equal(new[] { 1600, 900 }, new[] { Screen.width, Screen.height });
		tMenu.ToggleWindowMode();
		// Going back to fullscreen restores width 1920 and hides the windowed settings.
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Assert.Equal("FULLSCREEN", tMenu.WindowModeTagLabel.text);
		Assert.False(tMenu.WindowedSettingsParent.activeSelf);

		// With a single display, increasing keeps monitor 0, shows the one-based number 1 and asks
		// for no restart.
		tMenu.IncreaseDisplayScreen();
		Assert.Equal(0, PlayerPrefs.GetInt("UnitySelectMonitor"));
		Assert.Equal("1", tMenu.DisplayNumberTagLabel.text);
		Assert.False(tMenu.RestartGameNotice.activeSelf);

		tMenu.ToggleBlur();
		Assert.Equal(1, PlayerPrefs.GetInt("IsBlurDisabled"));
		tMenu.ToggleBlur();
		Assert.Equal(0, PlayerPrefs.GetInt("IsBlurDisabled"));
		// Blur starts enabled, so two toggles return IsBlurDisabled to 0 and the label to ON.
		Assert.Equal("ON", tMenu.BlurTagLabel.text);
	}

	[Fact]
	public void VolumeStaysWithinZeroToTenAndMusicComesBackFromSilence()
	{
		LogoMosaicManager tMenu = Settings();
		tMenu.IncreaseVolumeMusic();
		// Music already sits at its maximum of 10, so the increase writes nothing and the key
		// stays absent.
		Assert.False(PlayerPrefs.HasKey("MusicVolume"));

		PlayerPrefs.SetInt("MusicVolume", 1);
		tMenu.DecreaseVolumeMusic();
		tMenu.DecreaseVolumeMusic();
		Assert.Equal(0, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(0f, AudioController.GetCategoryVolume("MUSIC"));
		// At volume 0 the menu track Crocotiger stops. Raising to 1 restarts it, with level 1
		// mapping to 0.125 before TransformVolume.
		Assert.False(AudioController.IsPlaying("Crocotiger"));

		tMenu.IncreaseVolumeMusic();
		Assert.Equal(AudioObject.TransformVolume(0.125f), AudioController.GetCategoryVolume("MUSIC"));
		Assert.True(AudioController.IsPlaying("Crocotiger"));
	}

	[Theory]
	[InlineData(1600, true, 1920, 1080)]	// one step up
	[InlineData(1920, true, 1920, 1080)]	// no larger than the monitor
	[InlineData(960, false, 960, 540)]		// the smallest stays
	[InlineData(1500, false, 1366, 768)]	// a size off the table goes to the next below
	[InlineData(800, true, 1280, 720)]		// under 1024 counts as 1024
	public void WindowedSizeStepsThroughItsTableWithinTheMonitor(int aWidth, bool aUp, int aNewWidth, int aNewHeight)
	{
		LogoMosaicManager tMenu = Settings();
		PlayerPrefs.SetInt("WindowedMode_W", aWidth);
		// The height is derived as width times 9 over 16. For example, 1600 gives 900, while 1500
		// gives 843, a size not in the table.
		PlayerPrefs.SetInt("WindowedMode_H", aWidth * 9 / 16);

		if (aUp)
		{
			tMenu.IncreaseWindowedResolution();
		}
		else
		{
			tMenu.ReduceWindowedResolution();
		}

		Assert.Equal(aNewWidth + " x " + aNewHeight, tMenu.WindowedResolutionLabel.text);
		Assert.Equal(new[] { aNewWidth, aNewHeight }, new[] { Screen.width, Screen.height });
	}

	[Fact]
	public void DisplayMovesWithinTheMonitorsAndAsksForARestartOnlyOnAChange()
	{
		LogoMosaicManager tMenu = Settings();
		// The real display list is kept and restored in finally, so later tests keep the original
		// monitors.
		Display[] tDisplays = Display.displays;
		Display.displays = new[] { new Display(), new Display() };
		try
		{
			tMenu.IncreaseDisplayScreen();
			Assert.Equal(1, PlayerPrefs.GetInt("UnitySelectMonitor"));
			Assert.Equal("2", tMenu.DisplayNumberTagLabel.text);
			Assert.True(tMenu.RestartGameNotice.activeSelf);

			tMenu.RestartGameNotice.SetActive(false);
			// At the last monitor another increase keeps 1 and leaves the notice off, so a restart
			// is asked for only on a real change.
			tMenu.IncreaseDisplayScreen();
			Assert.Equal(1, PlayerPrefs.GetInt("UnitySelectMonitor"));
			Assert.False(tMenu.RestartGameNotice.activeSelf);

			// Two decreases from 1 stop at 0, and that change brings the notice back.
			tMenu.ReduceDisplayScreen();
			tMenu.ReduceDisplayScreen();
			Assert.Equal(0, PlayerPrefs.GetInt("UnitySelectMonitor"));
			Assert.True(tMenu.RestartGameNotice.activeSelf);
		}
		finally
		{
			Display.displays = tDisplays;
		}
	}
}
