/*
 * Runs three developer tools against files written beside the data folder: the allow-list checker
 * for join requests, the general manager's file logging, and ModDataManager's catalogue of
 * built-in profiles. Each test starts a fresh engine. The first two read their results back from
 * disk.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// C4, C5, C6: allow-list checker for join requests, developer logs, asset profiles of built-in content.
public class DevToolsTests
{
	/// <summary>
	/// Resolves a file name in the folder above Application.dataPath, where these tools read and
	/// write.
	/// </summary>
	static string Beside(string aName)
	{
		return Path.Combine(Application.dataPath, "..", aName);
	}

	[Fact]
	public void JoinRequestsMissingFromTheAllowListAreDenied()
	{
		TestSupport.NewEngine();
		File.WriteAllText(Beside("SteamGroupUsernames_Denied.txt"), "Carol\n");
		// The to-check list holds a blank line and a "View Profile" row, and neither is appended.
		// Alice is in the allow list, so only Bob is added after the already denied Carol.
		File.WriteAllText(Beside("SteamGroupUsernames_ToCheck.txt"), "Alice\nView Profile\n\nBob\n");
		File.WriteAllText(Beside("ModtoolAllowed.txt"), "76561190000000001\talice\n");
		GameObject tGo = new GameObject("Checker");
		tGo.AddComponent<Reporter>();
		tGo.AddComponent<Debug_ModtoolSteamGroupCheckerHelper>().CheckUsers();

		Assert.Equal(new[] { "Carol", "Bob" }, File.ReadAllLines(Beside("SteamGroupUsernames_Denied.txt")));
	}

	[Fact]
	public void LogsGoToTheDaysFileAndChoicesToTheirTurn()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		GeneralManager tManager = GeneralManager.Instance;
		File.Delete(Beside("MPLogs/PlayersChoices.txt"));
		tManager.LogToFileOrConsole("Disk full", true);
		tManager.LogToFileOrConsole("Slow", false, true);
		TestSupport.Get<StreamWriter>(tManager, "lAutoSpeedTestEventsWriter").Dispose();
		tManager.Debug_ChoiceSuccess_Log(1, true);
		tManager.Debug_ChoiceSuccess_Log(2, false);
		tManager.Debug_ChoiceSuccess_Log(1, false);

		string tLog = File.ReadAllText(Assert.Single(Directory.GetFiles(Beside("MPLogs"), "MPLog_*.txt")));
		Assert.Contains("\n>>ERROR<< Disk full", tLog);
		Assert.Contains("\n>>WARNING<< Slow", tLog);
		string tChoices = File.ReadAllText(Beside("MPLogs/PlayersChoices.txt"));
		// Each Debug_ChoiceSuccess_Log call writes S or F under its turn's heading. Turn 1 gets
		// one success and one failure, summed as 1 and 1.
		Assert.StartsWith("  >TURN 1<\nS,F\n\nSuccess: 1 ; Fails: 1", tChoices);
		Assert.Contains("  >TURN 2<\nF\n", tChoices);
	}

	[Fact]
	public void ProfilesMakeTheBuiltInCatalogueWithoutLockedContent()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		GameObject tGo					= new GameObject("Data");
		tGo.SetActive(false);
		ModDataManager tData			= tGo.AddComponent<ModDataManager>();
		// POLLY and GYM are base content, while PHEEL and CALCOTS are DLC. The lists below are
		// expected to hold neither the DLC profiles nor the auto background NORMAL.
		tData.gameCharacterProfiles		= new List<CharacterProfile>
		{
			new CharacterProfile { name = "POLLY", isLovable = true },
			new CharacterProfile { name = "PHEEL", isLovable = true, contentGroup = ContentGroup.DLC }
		};
		tData.gameBackgroundProfiles	= new List<BackgroundProfile>
		{
			new BackgroundProfile { name = "GYM" },
			new BackgroundProfile { name = "CALCOTS", contentGroup = ContentGroup.DLC }
		};
		tData.autoBackgroundProfile		= new BackgroundProfile { name = "NORMAL" };
		tGo.SetActive(true);

		Assert.Equal(new[] { "POLLY" }, tData.GetCharacterNames().ToArray());
		Assert.Equal(new[] { "POLLY" }, tData.GetLovableNames().ToArray());
		Assert.Equal(new[] { "GYM" }, tData.GetBackgroundNames().ToArray());
		Assert.Empty(EngineLoop.Exceptions);
	}
}
