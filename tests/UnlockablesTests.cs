/*
 * Each parse test writes unlockables_conditions.tsv next to the data folder, makes an active
 * GeneralManager and an EventManager on an inactive holder, and runs the editor helper on them.
 * The last test runs the whole program twice from a deleted save folder and clicks through the
 * notices.
 */
using NGameConstants;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// C1, A6: the editor helper writes the parsed unlockables_conditions.tsv into GeneralManager; a bad
// script leaves no half-read unlockables and keeps the secret endings; unlocks met together are told
// one notice at a time.
public class UnlockablesTests
{
	GeneralManager	mGeneral;
	EventManager	mEvents;

	void Parse(string aScript)
	{
		TestSupport.NewEngine();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "unlockables_conditions.tsv"), aScript);
		// Registered before the GeneralManager is added, because it makes the popup panel as it
		// wakes.
		EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject("Popup_Panel"));
		mGeneral = new GameObject("Managers").AddComponent<GeneralManager>();
		GameObject tHolder = new GameObject("Events");
		tHolder.SetActive(false);
		mEvents = tHolder.AddComponent<EventManager>();
		mEvents.Events = new EventManager.CEventFlow[0];
		// One empty slot, so Single can show that a bad script leaves the secret endings as they
		// were.
		mEvents.SecretEndingsConditions = new EventManager.CSecretEndingConditions[1];
		new GameObject("Helper").AddComponent<EventManagerEditor_Helper>().Safe_CheckAndWriteUnlockablesConditions(mEvents);
	}

	[Fact]
	public void ParsedConditionsLandInGeneralManager()
	{
		// Tab-separated lines: the id, type:data, requirement:count, and a description in English
		// and then Chinese.
		Parse(">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>REQUIREMENT\tBuyShopItems:3\n>DESCRIPTION_TEXT\tBuy three items.\t买三件\n");
		GeneralManager.CUnlockableConditions tHat = Assert.Single(mGeneral.UnlockablesConditions);
		// The id is stored in upper case.
		Assert.Equal("UNLOCK_HAT", tHat.cUnlockableNameId);
		Assert.Equal(EUnlockableType.Item, tHat.cUnlockableType);
		Assert.Equal("hat", tHat.cUnlockableData);
		Assert.Equal(EUnlockableRequirementType.BuyShopItems, Assert.Single(tHat.cUnlockableRequirements).cUnlockableRequirementType);
		Assert.Equal(3, tHat.cUnlockableRequirements[0].cUnlockableRequirementNumericalData);
		Assert.Equal("买三件", tHat.cDescription[ELanguage.Chinese]);
	}

	[Fact]
	public void ABadUnlockablesScriptClearsOnlyTheUnlockables()
	{
		// The second entry's UNLOCK has no ":data", so nothing is kept, not even the complete
		// first entry.
		Parse(">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>>>\tunlock_cap\n>UNLOCK\tItem\n");
		Assert.Null(mGeneral.UnlockablesConditions);
		Assert.Single(mEvents.SecretEndingsConditions);
	}

	// Two unlocks met in one run are both told at the next start: arriving at Logo shows the first
	// notice, and closing it by its button the second.
	[Fact]
	public void TwoUnlocksMetAtOnceShowTheirNoticesInTurn()
	{
		TestSupport.NewEngine();
		// No save folder, so the first run starts as a fresh install.
		TestSupport.DeleteSaves();
		Program.Setup();
		EngineLoop.Run(10);
		// This purchase, made in the first run, is what both conditions, each needing one bought
		// item, find at the second start.
		GeneralManager.Instance.RegisterProgress_ItemBought("Cake");
		Program.Quit();

		Program.Setup();
		// Set after Setup but before any frame runs, so the check on arriving at Logo sees them.
		GeneralManager.Instance.UnlockablesConditions = new[]
		{
			UnlockablesAchievementsTests.Make("UNLOCK_ITEM_HAT", EUnlockableType.Item, "Hat", EUnlockableRequirementType.BuyShopItems, "", 1),
			UnlockablesAchievementsTests.Make("UNLOCK_ITEM_CAP", EUnlockableType.Item, "Cap", EUnlockableRequirementType.BuyShopItems, "", 1),
		};
		EngineLoop.Run(10);
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);
		UnlockScreenManager tFirst = Assert.Single(Object.FindObjectsOfType<UnlockScreenManager>());
		Assert.Equal("YOU GOT HAT", tFirst.labelToChange.text);

		tFirst.GetComponentInChildren<UIButton>().OnClick();
		EngineLoop.Run(10);
		UnlockScreenManager tSecond = Assert.Single(Object.FindObjectsOfType<UnlockScreenManager>());
		Assert.Equal("YOU GOT CAP", tSecond.labelToChange.text);
		tSecond.GetComponentInChildren<UIButton>().OnClick();
		EngineLoop.Run(10);
		Assert.Empty(Object.FindObjectsOfType<UnlockScreenManager>());
		// None of the frames above raised an exception.
		Assert.Empty(EngineLoop.Exceptions);
		Program.Quit();
	}
}
