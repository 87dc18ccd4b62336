using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A1: start-up, through the host's own boot.
[Collection("Game")]
public class BootTests
{
	// The boot reaches the Logo scene with the managers up; what it holds at the quit is saved, and
	// the next boot finds it.
	[Fact]
	public void BootReachesLogoAndTheNextBootFindsTheSavedProgress()
	{
		TestSupport.NewEngine();
		Program.Setup();
		EngineLoop.Run(10);
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);
		Assert.True(GeneralManager.Instance != null);
		Assert.Empty(EngineLoop.Exceptions);
		GeneralManager.Instance.RegisterProgress_GalleryImagesUnlocked("boot_test");
		Program.Quit();

		Program.Setup();
		EngineLoop.Run(1);
		Assert.Contains("boot_test", GeneralManager.Instance.Progress_GalleryImagesUnlocked);
		Program.Quit();
	}
}
