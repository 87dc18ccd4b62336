using System.IO;
using UnityEngine;
using Xunit;

// C1, A6: a bad unlockables_conditions.tsv leaves no half-read unlockables and keeps the secret endings.
[Collection("Game")]
public class UnlockablesScriptErrorTests
{
	[Fact]
	public void ABadUnlockablesScriptClearsOnlyTheUnlockables()
	{
		TestSupport.NewEngine();
		File.WriteAllText(Path.Combine(Application.dataPath, "..", "unlockables_conditions.tsv"),
			">>>\tunlock_hat\n>UNLOCK\tItem:hat\n>>>\tunlock_cap\n>UNLOCK\tItem\n");
		EngineLoop.RegisterPrefab("Prefabs/UI/Popup_Panel", new GameObject("Popup_Panel"));
		GeneralManager tGeneral = new GameObject("Managers").AddComponent<GeneralManager>();
		GameObject tHolder = new GameObject("Events");
		tHolder.SetActive(false);
		EventManager tEvents			= tHolder.AddComponent<EventManager>();
		tEvents.Events					= new EventManager.CEventFlow[0];
		EventManager.CSecretEndingConditions[] tEndings = tEvents.SecretEndingsConditions = new EventManager.CSecretEndingConditions[1];

		new GameObject("Helper").AddComponent<EventManagerEditor_Helper>().Safe_CheckAndWriteUnlockablesConditions(tEvents);
		Assert.Null(tGeneral.UnlockablesConditions);
		Assert.Same(tEndings, tEvents.SecretEndingsConditions);
	}
}
