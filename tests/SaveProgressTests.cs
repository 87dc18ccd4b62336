using System.Collections.Generic;
using System.IO;
using NGameConstants;
using UnityEngine;
using Xunit;

// A5: save and load progress, with A16's endings and A17's finished run in it.
[Collection("Game")]
public class SaveProgressTests
{
	// A launch: blank settings, GeneralManager with nothing in memory, and the SteamWrapper the
	// file name comes from.
	static GeneralManager Launch()
	{
		GeneralManager tGeneral = PlayerStage.Managers();
		SteamWrapper.Instance = tGeneral.gameObject.AddComponent<SteamWrapper>();
		return tGeneral;
	}

	// The first launch after a fresh install.
	static GeneralManager FreshInstall()
	{
		TestSupport.DeleteSaves();
		return Launch();
	}

	static EventManager.CEventFlow Event(string aName, string aTag)
	{
		EventManager.CEventFlow tEvent	= new EventManager.CEventFlow();
		tEvent.EventName				= aName;
		tEvent.EventType				= aTag == null ? EEventType.Standard : EEventType.Special;
		tEvent.ArgumentTags				= new[] { aTag };
		return tEvent;
	}

	[Fact]
	public void TheFirstRunOnAFreshInstallIsSavedWithItsEnding()
	{
		GeneralManager tGeneral = FreshInstall();

		// Blue chose Vera for the prom and got the failure ending.
		GameObject tGameHolder = new GameObject("Game");
		tGameHolder.SetActive(false);
		GameManager tGame = GameManager.Instance = tGameHolder.AddComponent<GameManager>();
		TestSupport.Set(tGame, "mPlayersItems", new Dictionary<EPlayerColor, List<string>>());
		TestSupport.Set(tGame, "mPlayersEndingNpcChosen", new Dictionary<EPlayerColor, string> { { EPlayerColor.Blue, "VERA" } });

		// The event panel wakes with only the parts its Awake reads.
		EventManager tEvents = PlayerStage.Make<EventManager>(e =>
		{
			e.Events				= new[] { Event("0000__Standard", null), Event("0001__Ending_Failure_Vera", "ENDING_FAILURE_VERA"), Event("0002__Final_Failure", "ENDING_FINALFAILURE") };
			e.LastVanillaEvent		= 2;
			e.EventTextLabel		= PlayerStage.Child<UILabel>("EventText");
			e.BoxOption1			= e.BoxOption2 = e.EventTextLabel.transform;
			e.StatFeedbackSprite	= PlayerStage.Child<UI2DSprite>("StatFeedback");
			PlayerStage.Child<UI2DSprite>("heart", e.StatFeedbackSprite.transform);
			PlayerStage.Child<UI2DSprite>("heartbreak", e.StatFeedbackSprite.transform);
		});

		// The ending ends; the final failure it starts needs the rest of the panel, not built here.
		tEvents.L_OnEventEnd(1);
		tGeneral.RegisterProgress_RunsFinished();
		SaveDataManager.SaveProgress();

		GeneralManager tLoaded = Launch();
		Assert.True(SaveDataManager.LoadProgress());
		Assert.Equal(1, tLoaded.Progress_RunsFinished);
		Assert.Equal(new[] { "VERA" }, tLoaded.Progress_FailureEndingsSeenAllTime_Npc);
		Assert.Equal(new[] { 1 }, tLoaded.Progress_FailureEndingsSeenAllTime_Count);
		Assert.Empty(tLoaded.Progress_SuccessEndingsSeenAllTime_Npc);
	}

	[Fact]
	public void ASaveThatFailsToDecryptIsLoadedFromItsSecurityCopies()
	{
		GeneralManager tGeneral = FreshInstall();
		tGeneral.Progress_RunsFinished = 3;
		SaveDataManager.SaveProgress();
		string tSave	= Directory.GetFiles(SaveDataManager.GetSavedFilesPath(), "*GameProgress.xml")[0];
		string tCopyS	= tSave.Replace(".xml", "_securityS.xml");
		string tCopyL	= tSave.Replace(".xml", "_securityL.xml");

		// The copy made by the last save takes the broken file's place.
		File.WriteAllText(tSave, "broken");
		tGeneral.Progress_RunsFinished = 0;
		Assert.True(SaveDataManager.LoadProgress());
		Assert.Equal(3, tGeneral.Progress_RunsFinished);
		Assert.Equal(File.ReadAllText(tCopyS), File.ReadAllText(tSave));
		Assert.Equal(1, PlayerPrefs.GetInt("LoadingProgressUsedSecurity"));

		// With that copy broken too, the one kept by the last good load is used.
		File.WriteAllText(tSave, "broken");
		File.WriteAllText(tCopyS, "broken");
		tGeneral.Progress_RunsFinished = 0;
		Assert.True(SaveDataManager.LoadProgress());
		Assert.Equal(3, tGeneral.Progress_RunsFinished);
		Assert.False(File.Exists(tCopyS));

		// All broken: nothing loads, and the error popup is asked for.
		File.WriteAllText(tSave, "broken");
		File.WriteAllText(tCopyL, "broken");
		tGeneral.Progress_RunsFinished = 0;
		Assert.False(SaveDataManager.LoadProgress());
		Assert.Equal(0, tGeneral.Progress_RunsFinished);
		Assert.Equal(1, PlayerPrefs.GetInt("LoadingProgressError"));
	}
}
