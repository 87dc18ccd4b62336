/*
 * Drives PopQuizManager through one player's whole quiz on scene objects built by hand, then
 * checks what it writes to PlayerPrefs and which scenes follow. Quiz builds the manager inactive,
 * so its serialized fields are set before it wakes. The test alternates answer calls with runs of
 * engine frames so the manager can move on between questions. A second test loads the intro scene
 * twice in Chinese and checks the cover sprite each time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NGameConstants;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Question = PopQuizManager.CPopQuizEvent;
using Answer = PopQuizManager.CPopQuizQuestion;

// A8: the pop quiz: each player answers every question, and the stats and love points that
// follow are written for the school game.
public class PopQuizTests
{
	/// <summary>
	/// Each question gets six identical options that raise Smarts and name one love interest, so
	/// any choice has a known effect.
	/// </summary>
	static Question Ask(bool aLove, string aLover)
	{
		Question tQuestion			= new Question();
		tQuestion.IsLoveQuestion	= aLove;
		tQuestion.Text[ELanguage.English] = "Who?";
		tQuestion.Options			= Enumerable.Range(0, 6).Select(i => new Answer { StatToRaise = EStat.Smarts, LoveInterests = new[] { aLover } }).ToArray();
		return tQuestion;
	}

	static PopQuizManager Quiz()
	{
		return PlayerStage.Make<PopQuizManager>(q =>
		{
			q.EventTextLabel			= PlayerStage.Child<UILabel>("EventText");
			q.EventTextLabel.gameObject.AddComponent<TypewriterEffect>();
			q.BoxOptionsUiSprites		= Enumerable.Range(0, 3).Select(i => PlayerStage.Child<UIButton>("OptionsBox").gameObject.AddComponent<UI2DSprite>()).ToArray();
			q.BoxLoveOptionsUiSprites	= Enumerable.Range(0, 6).Select(i => PlayerStage.Child<UIButton>("LoveOptionsBox").gameObject.AddComponent<UI2DSprite>()).ToArray();
			// Three stat and six love feedback sprites, each with the tweens its object carries.
			// Fill then creates six of any other linked array.
			q.StatFeedbackSprites		= Enumerable.Range(0, 3).Select(i => PlayerStage.Child<TweenScale>("Stat").gameObject.AddComponent<TweenAlpha>().gameObject.AddComponent<UI2DSprite>()).ToArray();
			q.LoveFeedbackSprites		= Enumerable.Range(0, 6).Select(i => PlayerStage.Child<TweenScale>("Love").gameObject.AddComponent<TweenAlpha>().gameObject.AddComponent<UI2DSprite>()).ToArray();
			q.PopQuizQuestions			= new[] { Ask(false, "Polly"), Ask(false, "Polly"), Ask(true, "Vera") };
			q.LastVanillaPopQuizQuestion = 2;
			PlayerStage.Fill(q, 6);
		});
	}

	[Fact]
	public void AnswersBecomeStatsAndLovePointsThenTheSchoolLoads()
	{
		PlayerStage.Managers();
		PlayerStage.Ui();
		List<string> tScenes = PlayerStage.Scenes();
		PlayerPrefs.SetInt("Players", 1);
		PlayerPrefs.SetString("Player1", "Blue");
		// MusicVolume is set so the test can check that the quiz leaves an unrelated setting
		// alone.
		PlayerPrefs.SetInt("MusicVolume", 3);
		// This stale 7 must be overwritten. The two answers naming Polly leave 2, not 9, and the
		// love answer leaves Vera at 3.
		PlayerPrefs.SetInt("Blue_LoveInt_POLLY", 7);
		PopQuizManager tQuiz = Quiz();

		// The frame runs between answers give the manager time to move on before the next answer
		// call.
		EngineLoop.Run(20);
		tQuiz.ConfirmAnswer1();
		EngineLoop.Run(200);
		tQuiz.ConfirmAnswer3();
		EngineLoop.Run(200);
		tQuiz.ConfirmAnswerLove6();
		EngineLoop.Run(300);

		// The list holds only the scenes activated since Scenes was called, so the quiz scene
		// itself is absent.
		Assert.Equal(new[] { "LoadingScene", "InGame_School" }, tScenes);
		Assert.Equal(1, PlayerPrefs.GetInt("PopQuizWatched"));
		Assert.Equal(3, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(2, PlayerPrefs.GetInt("Blue_LoveInt_POLLY"));
		Assert.Equal(3, PlayerPrefs.GetInt("Blue_LoveInt_VERA"));
		// Each answer raises its stat by 2 and lowers one of the four others by 1; money stays.
		Assert.Equal(11, PlayerPrefs.GetInt("BlueSmarts"));
		// Smarts ends at 11, so it started at 5 before three raises of 2. The four others lose 3
		// in total, ending at 17 from 20.
		Assert.Equal(17, new[] { "Boldness", "Creativity", "Charm", "Fun" }.Sum(s => PlayerPrefs.GetInt("Blue" + s)));
		Assert.Equal(5, PlayerPrefs.GetInt("BlueMoney"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// In Chinese the intro's cover comes from the localization bundle, in every game of a session.
	[Fact]
	public void ChineseCoverShowsAgainInASecondGame()
	{
		// The language is set once on GeneralManager, before the loop, so the second round tests
		// that the choice carries into a new game.
		PlayerStage.Managers().ChangeLanguageChinese();
		string tBundle = Path.Combine(Application.streamingAssetsPath, "localization_ch_popquizintro");
		// The bundle file only has to exist under streamingAssetsPath. It is deleted after both
		// rounds.
		File.WriteAllText(tBundle, "");
		for (int tGame = 0; tGame < 2; tGame++)
		{
			// Each round loads the intro scene again and rebuilds its fader, cover and manager, as
			// a new game would.
			SceneManager.LoadScene("PopQuiz_IntroScene");
			PlayerStage.Child<UI2DSprite>("Fader");
			UI2DSprite tCover = PlayerStage.Child<UI2DSprite>("QuizCover");
			PlayerStage.Make<PopQuizManager_Intro>(i =>
			{
				i.EventTextLabel = PlayerStage.Child<UILabel>("EventText");
				i.EventTextLabel.gameObject.AddComponent<TypewriterEffect>();
				PlayerStage.Fill(i);
			});
			EngineLoop.RunFrame();
			// The null-conditional makes a missing sprite fail the equality rather than throw.
			Assert.Equal("Monster Prom UI_PopQuiz_Magazine_CH", tCover.sprite2D?.name);
		}
		File.Delete(tBundle);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
