using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A19: the gallery: which images it lists, in what order, and which are unlocked by progress.
// The scene's page, tab and focus widgets are left out: the test drives the parse of the
// gallery's image list that the scene's initializer runs first.
public class GalleryTests
{
	const string cImages =
		">>>ENDING\tend_secret\tEndings/detention\tsecret:secretending_detention\n" +
		">>>ENDING\tend_fail\tEndings/vera_fail\tfailure:vera\n" +
		">>>ENDING\tend_win\tEndings/vera_win\tsuccess:vera\r\n" +
		">>>FANART\tfan1\tFanart/one\truns:3\tAnn\tann3\n" +
		"\n";

	[Fact]
	public void ImagesAreListedSuccessFirstAndUnlockedByWhatWasSeen()
	{
		TestSupport.NewEngine();
		string tFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Gallery", "gallery_images.txt");
		string tShipped = File.ReadAllText(tFile);
		File.WriteAllText(tFile, cImages);
		try
		{
			new GameObject("Steam").AddComponent<SteamWrapper>();
			GameObject tHolder = new GameObject("Gallery");
			tHolder.SetActive(false);
			GeneralManager tGeneral = GeneralManager.Instance = tHolder.AddComponent<GeneralManager>();
			tGeneral.Progress_SecretEndingsSeenAllTime_EventName	= new List<string> { "secretending_detention" };
			tGeneral.Progress_SuccessEndingsSeenAllTime_Npc			= new List<string> { "SCOTT" };
			tGeneral.Progress_FailureEndingsSeenAllTime_Npc			= new List<string> { "VERA" };
			tGeneral.Progress_RunsFinished							= 2;
			GalleryManager tGallery = tHolder.AddComponent<GalleryManager>();

			TestSupport.Call(tGallery, "ParseGalleryImages");

			Assert.Equal(new[] { "end_win", "end_fail", "end_secret" }, TestSupport.Get<List<string>>(tGallery, "mImagesIds_Endings").ToArray());
			Assert.Equal(new[] { false, true, true }, TestSupport.Get<List<bool>>(tGallery, "mAvailableImages_Endings").ToArray());
			Assert.Equal("Endings/vera_win", TestSupport.Get<List<string>>(tGallery, "mImages_Endings")[0]);
			Assert.Equal(new[] { false }, TestSupport.Get<List<bool>>(tGallery, "mAvailableImages_Fanart").ToArray());
			Assert.Equal("ann3", TestSupport.Get<List<string>>(tGallery, "mImagesNick_Fanart")[0]);
		}
		finally
		{
			File.WriteAllText(tFile, tShipped);
		}
	}
}
