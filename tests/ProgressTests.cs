/*
 * Checks that DeleteProgress empties GeneralManager's progress both in memory and in the saved
 * file. Old saves are deleted first. A bought item and a finished run are then saved, cleared in
 * memory and reloaded, which proves the file held them before the deletion.
 */
using UnityEngine;
using Xunit;

// A4, A5: delete progress from the settings; the progress on disk and in memory is then empty.
public class ProgressTests
{
	[Fact]
	public void DeleteProgressEmptiesDiskAndMemory()
	{
		TestSupport.NewEngine();
		TestSupport.DeleteSaves();
		GameObject tHolder = new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager tGeneral = GeneralManager.Instance = tHolder.AddComponent<GeneralManager>();
		SteamWrapper.Instance = tHolder.AddComponent<SteamWrapper>();
		tGeneral.RegisterProgress_ItemBought("hat");
		SaveDataManager.SaveProgress();
		tGeneral.RegisterProgress_RunsFinished();
		SaveDataManager.SaveProgress();
		// Clearing memory by hand makes the load below the only source of hat and the run count.
		tGeneral.Progress_ItemsBought_ItemName.Clear();
		tGeneral.Progress_RunsFinished = 0;
		Assert.True(SaveDataManager.LoadProgress());
		Assert.Equal(new[] { "hat" }, tGeneral.Progress_ItemsBought_ItemName);
		Assert.Equal(1, tGeneral.Progress_RunsFinished);

		tGeneral.DeleteProgress();
		Assert.Empty(tGeneral.Progress_ItemsBought_ItemName);
		Assert.Equal(0, tGeneral.Progress_RunsFinished);
		Assert.True(SaveDataManager.LoadProgress());
		Assert.Empty(tGeneral.Progress_ItemsBought_ItemName);
		Assert.Equal(0, tGeneral.Progress_RunsFinished);
	}
}
