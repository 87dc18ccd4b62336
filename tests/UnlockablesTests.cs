using NGameConstants;
using System.IO;
using UnityEngine;
using Xunit;

// C1, A6: the editor helper writes the parsed unlockables_conditions.tsv into GeneralManager; a bad
// script leaves no half-read unlockables and keeps the secret endings.
public class UnlockablesTests
{
	GeneralManager	mGeneral;
	EventManager	mEvents;

	void Parse(string aScript)
	{
		TestSupport.NewEngine();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "unlockables_conditions.tsv"), aScript);
		EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject("Popup_Panel"));
		mGeneral = new GameObject("Managers").AddComponent<GeneralManager>();
		GameObject tHolder = new GameObject("Events");
		tHolder.SetActive(false);
		mEvents = tHolder.AddComponent<EventManager>();
		mEvents.Events = new EventManager.CEventFlow[0];
		mEvents.SecretEndingsConditions = new EventManager.CSecretEndingConditions[1];
		new GameObject("Helper").AddComponent<EventManagerEditor_Helper>().Safe_CheckAndWriteUnlockablesConditions(mEvents);
	}

	[Fact]
	public void ParsedConditionsLandInGeneralManager()
	{
		Parse(">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>REQUIREMENT\tBuyShopItems:3\n>DESCRIPTION_TEXT\tBuy three items.\t买三件\n");
		GeneralManager.CUnlockableConditions tHat = Assert.Single(mGeneral.UnlockablesConditions);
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
		Parse(">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>>>\tunlock_cap\n>UNLOCK\tItem\n");
		Assert.Null(mGeneral.UnlockablesConditions);
		Assert.Single(mEvents.SecretEndingsConditions);
	}
}
