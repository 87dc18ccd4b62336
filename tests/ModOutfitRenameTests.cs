using System.IO;
using Xunit;

// B4: renaming or erasing a character's outfit and mood, and reopening the mod, keeps its images where the readers look for them.
[Collection("Game")]
public class ModOutfitRenameTests
{
	// A mod open in the tool with character Ann, her outfit Red and mood Sad, and a picked image for them.
	static ModCharacter Ann()
	{
		TestSupport.NewEngine();
		ModController tMod = ModController.instance;
		tMod.Load(42, "Looks");
		ModCharacter tAnn = new ModCharacter("Ann");
		tMod.AddCharacter(tAnn);
		tAnn.AddOutfit("Red");
		tAnn.AddMood("Sad");
		tMod.StoreCharacterImage(ModToolSupport.Png("picked.png", 4, 4), "Ann", "Red", "Sad");
		return tAnn;
	}

	[Fact]
	public void RenamedOutfitAndMoodImagesFollowTheLowerCaseNames()
	{
		ModCharacter tAnn = Ann();
		tAnn.RenameOutfit("Red", "Party");
		tAnn.RenameMood("Sad", "Happy");
		Assert.True(File.Exists(ModPath.GetCharacterImage(ModController.instance.modBasePath, "Ann", "Party", "Happy")));
		ModController.instance.Unload();
	}

	[Fact]
	public void ErasedMoodTakesItsImagesAlong()
	{
		Ann().RemoveMood("Sad");
		Assert.False(File.Exists(ModPath.GetCharacterImage(ModController.instance.modBasePath, "Ann", "Red", "Sad")));
		ModController.instance.Unload();
	}

	[Fact]
	public void MoodWithCapitalsKeepsItsImageWhenTheModReopens()
	{
		Ann();
		ModController tMod = ModController.instance;
		tMod.Update();
		tMod.Unload();
		tMod.Load(42, "Looks");
		ModOutfit tRed = tMod.GetCharacter("Ann").GetOutfit("Red");
		Assert.Equal(new[] { ModTag.TAG_DEFAULTMOOD, "Sad" }, tRed.moods.ConvertAll(x => x.name).ToArray());
		Assert.NotNull(tRed.GetMood("Sad").sprite);
		tMod.Unload();
	}
}
