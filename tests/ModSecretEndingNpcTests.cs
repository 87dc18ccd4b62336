using Xunit;

// B6 and B10: a mod's ending conditions, saved by the autosave and read back when the mod opens.
[Collection("Game")]
public class ModSecretEndingNpcTests
{
	[Fact]
	public void AnEndingWithNoNpcComesBackWithNoNpc()
	{
		TestSupport.NewEngine();
		ModController tMod = ModController.instance;
		tMod.Load(41, "Prom");
		tMod.SetEndingNpcRequirements("Alone", new string[0]);
		tMod.SetEndingNpcRequirements("Pair", new[] { "VERA", "POLLY" });
		tMod.Update();

		tMod.Unload();
		tMod.Load(41, "Prom");
		Assert.Empty(tMod.GetNpcRequirements("Alone"));
		Assert.Equal(new[] { "VERA", "POLLY" }, tMod.GetNpcRequirements("Pair"));
		tMod.Unload();
	}
}
