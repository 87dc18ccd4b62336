using NGameConstants;
using System.IO;
using UnityEngine;
using Xunit;

// C1, A6: the editor helper writes the parsed unlockables_conditions.tsv into GeneralManager.
public class UnlockablesTests
{
	[Fact]
	public void ParsedConditionsLandInGeneralManager()
	{
		TestSupport.NewEngine();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "unlockables_conditions.tsv"),
			">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>REQUIREMENT\tBuyShopItems:3\n>DESCRIPTION_TEXT\tBuy three items.\t买三件\n");
		EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject("Popup_Panel"));
		GeneralManager tGeneral = new GameObject("Managers").AddComponent<GeneralManager>();
		GameObject tHolder = new GameObject("Events");
		tHolder.SetActive(false);
		EventManager tEvents = tHolder.AddComponent<EventManager>();
		tEvents.Events = new EventManager.CEventFlow[0];

		new GameObject("Helper").AddComponent<EventManagerEditor_Helper>().Safe_CheckAndWriteUnlockablesConditions(tEvents);
		GeneralManager.CUnlockableConditions tHat = Assert.Single(tGeneral.UnlockablesConditions);
		Assert.Equal("UNLOCK_HAT", tHat.cUnlockableNameId);
		Assert.Equal(EUnlockableType.Item, tHat.cUnlockableType);
		Assert.Equal("hat", tHat.cUnlockableData);
		Assert.Equal(EUnlockableRequirementType.BuyShopItems, Assert.Single(tHat.cUnlockableRequirements).cUnlockableRequirementType);
		Assert.Equal(3, tHat.cUnlockableRequirements[0].cUnlockableRequirementNumericalData);
		Assert.Equal("买三件", tHat.cDescription[ELanguage.Chinese]);
	}
}
