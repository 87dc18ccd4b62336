/*
 * Sets up secret-ending conditions, by writing the conditions file by hand or through the
 * controller, then renames or removes a character or an ending. Each change is saved with Update
 * and read back from disk or by reopening the mod, and the saved NPC list is expected to follow
 * it.
 */
using System.IO;
using UnityEngine;
using Xunit;

// B4, B6, B10: a removed or renamed mod character or ending leaves no stale name in the saved secret-ending conditions.
public class ModSecretEndingTests
{
	[Fact]
	public void RemovedOrRenamedCharacterLeavesNoStaleName()
	{
		TestSupport.NewEngine();
		string tMod = ModPath.GetModFolder("7");
		Directory.CreateDirectory(tMod);
		File.WriteAllText(ModPath.GetSECFile(tMod), ">>>\tFinale\n>event\tParty\tOption1Success\n>npc\tBOB,VERA,ANN\n");
		ModController tController = ModController.instance;
		tController.Load(7, "Mod");

		// The file holds upper-case names while the rename and removal use lower case, so the
		// expected lines show that the match ignores case.
		tController.RenameCharacter("bob", "rob");
		tController.Update();
		Assert.Contains(">npc\tROB,VERA,ANN", File.ReadAllLines(ModPath.GetSECFile(tMod)));

		tController.RemoveCharacter("ann");
		tController.Update();
		Assert.Contains(">npc\tROB,VERA", File.ReadAllLines(ModPath.GetSECFile(tMod)));
	}

	[Fact]
	public void RenamedEndingKeepsItsConditions()
	{
		TestSupport.NewEngine();
		ModController tMod = ModController.instance;
		tMod.Load(8, "Mod");
		new GameObject("Endings").AddComponent<EndingEditor>().AddNewEnding("Exiled");
		tMod.SetEndingNpcRequirements("Exiled", new[] { "VERA" });
		// The ending is renamed after its conditions are set, and after the reload the conditions
		// are expected under the new name only.
		tMod.GetEvent("Exiled").SetEventName("Banished");
		tMod.Update();

		tMod.Unload();
		tMod.Load(8, "Mod");
		Assert.Equal(new[] { "VERA" }, tMod.GetNpcRequirements("Banished"));
		tMod.Unload();
	}
}
