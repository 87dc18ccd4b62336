using System.IO;
using UnityEngine;
using Xunit;

// B4: renaming a character's outfit and mood keeps its images where the readers look for them.
[Collection("Game")]
public class ModOutfitRenameTests
{
	[Fact]
	public void RenamedOutfitAndMoodImagesFollowTheLowerCaseNames()
	{
		TestSupport.NewEngine();
		ModController tMod = ModController.instance;
		tMod.Load(42, "Looks");
		ModCharacter tAnn = new ModCharacter("Ann");
		tMod.AddCharacter(tAnn);
		tAnn.AddOutfit("Red");
		tAnn.AddMood("Sad");
		string tPicked = Path.Combine(Application.persistentDataPath, "picked.png");
		File.WriteAllBytes(tPicked, new Texture2D(4, 4).EncodeToPNG());
		tMod.StoreCharacterImage(tPicked, "Ann", "Red", "Sad");

		tAnn.RenameOutfit("Red", "Party");
		tAnn.RenameMood("Sad", "Happy");
		Assert.True(File.Exists(ModPath.GetCharacterImage(tMod.modBasePath, "Ann", "Party", "Happy")));
		tMod.Unload();
	}
}
