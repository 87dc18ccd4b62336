using System.IO;
using Xunit;

// B4, B10: a removed or renamed mod character leaves no stale name in the saved secret-ending conditions.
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

		tController.RenameCharacter("bob", "rob");
		tController.Update();
		Assert.Contains(">npc\tROB,VERA,ANN", File.ReadAllLines(ModPath.GetSECFile(tMod)));

		tController.RemoveCharacter("ann");
		tController.Update();
		Assert.Contains(">npc\tROB,VERA", File.ReadAllLines(ModPath.GetSECFile(tMod)));
	}
}
