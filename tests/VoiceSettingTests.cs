using UnityEngine;
using Xunit;

// A4: voices switched off in the settings, kept through A7's and A8's screens and the next launch.
[Collection("Game")]
public class VoiceSettingTests
{
	[Fact]
	public void VoicesSwitchedOffStayOffThroughTheScreensThatWipeTheSettings()
	{
		GeneralManager tGeneral = PlayerStage.Managers();
		tGeneral.DisableVoicesSfx();

		// Each screen's Start keeps the settings, wipes the store and writes them back; the rest of
		// the screen is not built here, so Start stops there (kept in EngineLoop.Exceptions).
		GameObject tPrepare = new GameObject("Prologue_Start");
		tPrepare.AddComponent<PrepareGameManager>();
		EngineLoop.RunFrame();
		Object.DestroyImmediate(tPrepare);
		new GameObject("PopQuiz").AddComponent<PopQuizManager>();
		EngineLoop.RunFrame();

		// The next launch reads the settings.
		TestSupport.Call(tGeneral, "LoadSettings");
		Assert.Equal(0, PlayerPrefs.GetInt("VoiceEnabled", -1));
		Assert.Equal(0f, AudioController.GetCategoryVolume("VOICE"));
	}
}
