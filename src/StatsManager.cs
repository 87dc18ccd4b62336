/*
 * Tracks six stats for each of up to four colored players and shows them on bold NGUI labels
 * inside one stat box per color. InitStats loads the starting values from PlayerPrefs into one
 * dictionary per color. It then places each player's box in a screen slot by list order and resets
 * the week and time-of-day display. Every IncreaseStat and DecreaseStat overload reduces its
 * arguments to a color, an upper-case stat name and an int, which pick a label for the private
 * Increase or Decrease. Those update the dictionary at once and start a coroutine that animates a
 * pooled effect label over the stat. Update polls one-frame and locked flags to show or hide all
 * boxes together and to slide a cheat sheet in and out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatsManager : MonoBehaviour {
	/// <summary>
	/// Singleton handle, assigned in Awake and nulled in OnDestroy. If several instances wake, the
	/// last one to wake is kept.
	/// </summary>
	public static StatsManager Instance;

	/// <summary>
	/// Screen slots one to four. SetOrderAndReset gives slot N to the box of the Nth player in its
	/// list. The parent of slot one is also where a decrease effect label is moved back to once its
	/// animation ends.
	/// </summary>
	public UIWidget StatsPlayer1Container;
	public UIWidget StatsPlayer2Container;
	public UIWidget StatsPlayer3Container;
	public UIWidget StatsPlayer4Container;

	/// <summary>
	/// One box per player color. All showing, hiding, tween callbacks and lock sprites go through
	/// these four references.
	/// </summary>
	public StatBoxManager StatsPanel_Blue_StatBox;
	public StatBoxManager StatsPanel_Green_StatBox;
	public StatBoxManager StatsPanel_Red_StatBox;
	public StatBoxManager StatsPanel_Yellow_StatBox;

	/// <summary>
	/// Each stat label holds its value wrapped in NGUI bold markup, for example "[b]5[/b]". The
	/// dictionaries below are the source of truth, and the label text can lag behind them while an
	/// effect plays.
	/// </summary>
	public UILabel Stat_Smarts_Blue;
	public UILabel Stat_Boldness_Blue;
	public UILabel Stat_Creativity_Blue;
	public UILabel Stat_Charm_Blue;
	public UILabel Stat_Fun_Blue;
	public UILabel Stat_Money_Blue;

	public UILabel Stat_Smarts_Green;
	public UILabel Stat_Boldness_Green;
	public UILabel Stat_Creativity_Green;
	public UILabel Stat_Charm_Green;
	public UILabel Stat_Fun_Green;
	public UILabel Stat_Money_Green;

	public UILabel Stat_Smarts_Red;
	public UILabel Stat_Boldness_Red;
	public UILabel Stat_Creativity_Red;
	public UILabel Stat_Charm_Red;
	public UILabel Stat_Fun_Red;
	public UILabel Stat_Money_Red;

	public UILabel Stat_Smarts_Yellow;
	public UILabel Stat_Boldness_Yellow;
	public UILabel Stat_Creativity_Yellow;
	public UILabel Stat_Charm_Yellow;
	public UILabel Stat_Fun_Yellow;
	public UILabel Stat_Money_Yellow;
	
	/// <summary>
	/// Pools of effect labels. A label is free while its GameObject is inactive in the hierarchy,
	/// and it is taken by activating it. Nothing in this class deactivates it again: the coroutines
	/// only wait for that to happen.
	/// </summary>
	public UILabel[] StatFxLabels_Increase;
	public UILabel[] StatFxLabels_Decrease;
	/// <summary>
	/// Tween caches indexed in parallel with the effect label arrays and filled once in Awake.
	/// </summary>
	TweenScale[] StatFxTweensScale_Increase;
	TweenAlpha[] StatFxTweensAlpha_Increase;
	/// <summary>
	/// Each decrease label can carry several position tweens, so this is an array per label.
	/// CoDecreaseStatFx tells them apart by their duration.
	/// </summary>
	TweenPosition[][] StatFxTweensPosition_Decrease;
	TweenAlpha[] StatFxTweensAlpha_Decrease;

	/// <summary>
	/// Weeks is indexed by week number minus one, and TimeOfDay by the id passed to SetTimeOfDay.
	/// In each array only the matching entry is kept active.
	/// </summary>
	public GameObject TimeContainer;
	public GameObject[] Weeks;
	public GameObject[] TimeOfDay;
	
	/// <summary>
	/// Cheat sheet panel. It is played forward when all boxes are shown and reversed when they are
	/// hidden again. Its school section and its morning or evening background are chosen just
	/// before it opens.
	/// </summary>
	public TweenAlpha CheatSheetTween;
	public GameObject CheatSheetSchoolParent;
	public GameObject CheatSheetBgMorning;
	public GameObject CheatSheetBgEvening;

	/// <summary>
	/// Compared by reference with MapNavigation.Instance.MapCity to decide whether the cheat sheet
	/// shows its school section.
	/// </summary>
	public UI2DSprite MapUiSprite;

	/// <summary>
	/// The last id given to SetTimeOfDay. Update treats 0 as morning and any other value as
	/// evening.
	/// </summary>
	int mTimeOfDayIntId;

	/// <summary>
	/// The current player's box, set by SetCurrentPlayer and cleared by SetOrderAndReset. When a
	/// show-all ends, this box is the one left visible.
	/// </summary>
	StatBoxManager mActiveStatBox;
	/// <summary>
	/// Keeps mShowingAllStatBoxes from being cleared at the end of each Update, so a show-all lasts
	/// until UnlockShowAllStatBoxes.
	/// </summary>
	bool mLockShowingAllStatBoxes;

	/// <summary>
	/// The show-all request. Unless it is locked, it is reset at the end of every Update, so a
	/// plain request lasts a single frame.
	/// </summary>
	bool mShowingAllStatBoxes;
	/// <summary>
	/// Remembers that the last processed request showed all boxes. The first Update without a
	/// request then runs the closing branch once and clears this flag.
	/// </summary>
	bool mShowAllBoxesFlag;
	/// <summary>
	/// Same role as the show lock, but for mHidingAllStatBoxes.
	/// </summary>
	bool mLockHidingAllStatBoxes;
	bool mHidingAllStatBoxes;

	/// <summary>
	/// True while the cheat sheet has been played forward. It keeps the open or close tween and its
	/// sound from starting again on every frame of a long show-all.
	/// </summary>
	bool mCheatSheetTweenFlag;

	/// <summary>
	/// Set only by FullyLockShowAllStatsBoxes. While it is true, Update shows every active box each
	/// frame and skips all other flag handling.
	/// </summary>
	bool mFullLockShowingAllStatBoxes;

	bool mForceShowBox_Blue;
	bool mForceShowBox_Green;
	bool mForceShowBox_Red;
	bool mForceShowBox_Yellow;

	/// <summary>
	/// The boxes' GameObjects, cached in Awake. They are activated per player in InitStats, and
	/// their activeInHierarchy decides which boxes Update touches.
	/// </summary>
	GameObject StatsPanel_Blue_GO;
	GameObject StatsPanel_Green_GO;
	GameObject StatsPanel_Red_GO;
	GameObject StatsPanel_Yellow_GO;

	/// <summary>
	/// Stat values per color, keyed by stat. They are filled only by InitStats, so reading or
	/// changing a stat for a color not passed to InitStats throws KeyNotFoundException.
	/// </summary>
	Dictionary<NGameConstants.EStat, int> mStatsDictionary_Blue;
	Dictionary<NGameConstants.EStat, int> mStatsDictionary_Green;
	Dictionary<NGameConstants.EStat, int> mStatsDictionary_Red;
	Dictionary<NGameConstants.EStat, int> mStatsDictionary_Yellow;

	/// <summary>
	/// Caches the references that the other methods index into, so it must run before any of them.
	/// Every inspector reference used here must be assigned, or Awake throws.
	/// </summary>
	void Awake() {
		Instance = this;

		StatsPanel_Blue_GO = StatsPanel_Blue_StatBox.gameObject;
		StatsPanel_Green_GO = StatsPanel_Green_StatBox.gameObject;
		StatsPanel_Red_GO = StatsPanel_Red_StatBox.gameObject;
		StatsPanel_Yellow_GO = StatsPanel_Yellow_StatBox.gameObject;

		// Fx pool

		StatFxTweensScale_Increase = new TweenScale[StatFxLabels_Increase.Length];
		StatFxTweensAlpha_Increase = new TweenAlpha[StatFxLabels_Increase.Length];
		// Looks up each increase label's scale and alpha tweens once, so the effect coroutines
		// only index into the caches.
		for (int i = 0; i < StatFxLabels_Increase.Length; i++) {
			StatFxTweensScale_Increase[i] = StatFxLabels_Increase[i].GetComponent<TweenScale>();
			StatFxTweensAlpha_Increase[i] = StatFxLabels_Increase[i].GetComponent<TweenAlpha>();
		}

		StatFxTweensPosition_Decrease = new TweenPosition[StatFxLabels_Decrease.Length][];
		StatFxTweensAlpha_Decrease = new TweenAlpha[StatFxLabels_Decrease.Length];
		// GetComponents collects every TweenPosition on the label, because the decrease effect
		// runs a shake tween and a drop tween on the same object.
		for (int i = 0; i < StatFxLabels_Decrease.Length; i++) {
			StatFxTweensPosition_Decrease[i] = StatFxLabels_Decrease[i].GetComponents<TweenPosition>();
			StatFxTweensAlpha_Decrease[i] = StatFxLabels_Decrease[i].GetComponent<TweenAlpha>();
		}

		mStatsDictionary_Blue = new Dictionary<NGameConstants.EStat, int>();
		mStatsDictionary_Green = new Dictionary<NGameConstants.EStat, int>();
		mStatsDictionary_Red = new Dictionary<NGameConstants.EStat, int>();
		mStatsDictionary_Yellow = new Dictionary<NGameConstants.EStat, int>();

		mCheatSheetTweenFlag = false;

		// Samples the cheat sheet tween at factor 0 as finished, so the panel starts in its start
		// pose before any show-all plays it forward.
		CheatSheetTween.Sample(0, true);
	}

	/// <summary>
	/// Starts a new game's stats display. Colors missing from aPlayers keep their panels inactive
	/// and their dictionaries empty. If a color appears twice, Dictionary.Add throws on the second
	/// entry.
	/// </summary>
	public void InitStats(List<NGameConstants.EPlayerColor> aPlayers) {
		// Init UI position
		StatsPanel_Blue_GO.SetActive(false);
		StatsPanel_Green_GO.SetActive(false);
		StatsPanel_Red_GO.SetActive(false);
		StatsPanel_Yellow_GO.SetActive(false);

		// Clearing first lets InitStats be called again for a new game without duplicate-key
		// errors from the Add calls below.
		mStatsDictionary_Blue.Clear();
		mStatsDictionary_Green.Clear();
		mStatsDictionary_Red.Clear();
		mStatsDictionary_Yellow.Clear();

		int lStatValue;
		for (int i = 0; i < aPlayers.Count; i++) {
			switch (aPlayers[i]) {
			
			case NGameConstants.EPlayerColor.Blue:
				StatsPanel_Blue_GO.SetActive(true);
				// A missing PlayerPrefs key yields 5. Both the label and the dictionary get the
				// same value, so they start in line.
				lStatValue = PlayerPrefs.GetInt("BlueSmarts", 5);
				Stat_Smarts_Blue.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Blue.Add(NGameConstants.EStat.Smarts, lStatValue);
				lStatValue = PlayerPrefs.GetInt("BlueBoldness", 5);
				Stat_Boldness_Blue.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Blue.Add(NGameConstants.EStat.Boldness, lStatValue);
				lStatValue = PlayerPrefs.GetInt("BlueCreativity", 5);
				Stat_Creativity_Blue.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Blue.Add(NGameConstants.EStat.Creativity, lStatValue);
				lStatValue = PlayerPrefs.GetInt("BlueCharm", 5);
				Stat_Charm_Blue.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Blue.Add(NGameConstants.EStat.Charm, lStatValue);
				lStatValue = PlayerPrefs.GetInt("BlueFun", 5);
				Stat_Fun_Blue.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Blue.Add(NGameConstants.EStat.Fun, lStatValue);
				lStatValue = PlayerPrefs.GetInt("BlueMoney", 5);
				Stat_Money_Blue.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Blue.Add(NGameConstants.EStat.Money, lStatValue);
				break;
			
			case NGameConstants.EPlayerColor.Green:
				StatsPanel_Green_GO.SetActive(true);
				lStatValue = PlayerPrefs.GetInt("GreenSmarts", 5);
				Stat_Smarts_Green.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Green.Add(NGameConstants.EStat.Smarts, lStatValue);
				lStatValue = PlayerPrefs.GetInt("GreenBoldness", 5);
				Stat_Boldness_Green.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Green.Add(NGameConstants.EStat.Boldness, lStatValue);
				lStatValue = PlayerPrefs.GetInt("GreenCreativity", 5);
				Stat_Creativity_Green.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Green.Add(NGameConstants.EStat.Creativity, lStatValue);
				lStatValue = PlayerPrefs.GetInt("GreenCharm", 5);
				Stat_Charm_Green.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Green.Add(NGameConstants.EStat.Charm, lStatValue);
				lStatValue = PlayerPrefs.GetInt("GreenFun", 5);
				Stat_Fun_Green.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Green.Add(NGameConstants.EStat.Fun, lStatValue);
				lStatValue = PlayerPrefs.GetInt("GreenMoney", 5);
				Stat_Money_Green.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Green.Add(NGameConstants.EStat.Money, lStatValue);
				break;
				
			case NGameConstants.EPlayerColor.Red:
				StatsPanel_Red_GO.SetActive(true);
				lStatValue = PlayerPrefs.GetInt("RedSmarts", 5);
				Stat_Smarts_Red.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Red.Add(NGameConstants.EStat.Smarts, lStatValue);
				lStatValue = PlayerPrefs.GetInt("RedBoldness", 5);
				Stat_Boldness_Red.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Red.Add(NGameConstants.EStat.Boldness, lStatValue);
				lStatValue = PlayerPrefs.GetInt("RedCreativity", 5);
				Stat_Creativity_Red.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Red.Add(NGameConstants.EStat.Creativity, lStatValue);
				lStatValue = PlayerPrefs.GetInt("RedCharm", 5);
				Stat_Charm_Red.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Red.Add(NGameConstants.EStat.Charm, lStatValue);
				lStatValue = PlayerPrefs.GetInt("RedFun", 5);
				Stat_Fun_Red.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Red.Add(NGameConstants.EStat.Fun, lStatValue);
				lStatValue = PlayerPrefs.GetInt("RedMoney", 5);
				Stat_Money_Red.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Red.Add(NGameConstants.EStat.Money, lStatValue);
				break;

			case NGameConstants.EPlayerColor.Yellow:
				StatsPanel_Yellow_GO.SetActive(true);
				lStatValue = PlayerPrefs.GetInt("YellowSmarts", 5);
				Stat_Smarts_Yellow.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Yellow.Add(NGameConstants.EStat.Smarts, lStatValue);
				lStatValue = PlayerPrefs.GetInt("YellowBoldness", 5);
				Stat_Boldness_Yellow.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Yellow.Add(NGameConstants.EStat.Boldness, lStatValue);
				lStatValue = PlayerPrefs.GetInt("YellowCreativity", 5);
				Stat_Creativity_Yellow.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Yellow.Add(NGameConstants.EStat.Creativity, lStatValue);
				lStatValue = PlayerPrefs.GetInt("YellowCharm", 5);
				Stat_Charm_Yellow.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Yellow.Add(NGameConstants.EStat.Charm, lStatValue);
				lStatValue = PlayerPrefs.GetInt("YellowFun", 5);
				Stat_Fun_Yellow.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Yellow.Add(NGameConstants.EStat.Fun, lStatValue);
				lStatValue = PlayerPrefs.GetInt("YellowMoney", 5);
				Stat_Money_Yellow.text = "[b]" + lStatValue + "[/b]";
				mStatsDictionary_Yellow.Add(NGameConstants.EStat.Money, lStatValue);
				break;
			}
		}


		// The display starts at week 1, time id 0. SetOrderAndReset then places the boxes and
		// resets every show and hide flag.
		SetWeek(1);
		SetTimeOfDay(0);
		SetOrderAndReset(aPlayers);
	}

	/// <summary>
	/// A turn past the last one is clamped to TurnsCount - 1 by a recursive call. Each week has
	/// three turns. For example, turn 7 gives week (int)(7 / 3f) + 1 = 3 and time id 7 % 3 = 1.
	/// With TurnsCount 9, turn 12 is shown as turn 8: week 3, time id 2.
	/// </summary>
	public void SetTurn(int aTurn) {
		if (aTurn >= GameManager.Instance.TurnsCount) {
			SetTurn(GameManager.Instance.TurnsCount - 1);
			return;
		}
		TimeContainer.SetActive(true);

		SetWeek((int) (aTurn / 3f) + 1); // 0 to 2 is week 1, 3 to 5 week 2, ...
		// A negative turn gives a negative remainder, which matches no TimeOfDay entry, so all of
		// them are hidden.
		SetTimeOfDay(aTurn % 3);
	}

	/// <summary>
	/// aWeek is one-based, so week 1 activates Weeks[0]. A week outside 1..Weeks.Length leaves
	/// every week object inactive.
	/// </summary>
	void SetWeek(int aWeek) {
		for (int i = 0; i < Weeks.Length; i++) {
			if (i == aWeek - 1)
				Weeks[i].SetActive(true);
			else
				Weeks[i].SetActive(false);
		}
	}

	/// <summary>
	/// Stores the id for GetTimeOfDay and for the cheat sheet's background choice, then activates
	/// only the matching TimeOfDay object.
	/// </summary>
	public void SetTimeOfDay(int aTimeOfDay) {
		mTimeOfDayIntId = aTimeOfDay;

		for (int i = 0; i < TimeOfDay.Length; i++) {
			if (i == aTimeOfDay)
				TimeOfDay[i].SetActive(true);
			else
				TimeOfDay[i].SetActive(false);
		}
	}

	public int GetTimeOfDay() {
		return mTimeOfDayIntId;
	}

	// Increase Stat

	public void IncreaseStat(NGameConstants.EPlayerColor aPlayerColor, string aStat, string aNumber) {
		// int.Parse throws FormatException on text that is not an integer. Nothing here catches
		// it.
		IncreaseStat(aPlayerColor, aStat, int.Parse(aNumber));
	}

	public void IncreaseStat(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat, int aNumber) {
		// The enum name is upper-cased to match the case labels of the string overload, so only
		// members whose upper-cased names are SMARTS, BOLDNESS, CREATIVITY, CHARM, FUN or MONEY
		// have any effect.
		IncreaseStat(aPlayerColor, aStat.ToString().ToUpper(), aNumber);
	}
	public void IncreaseStat(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat, string aNumber) {
		IncreaseStat(aPlayerColor, aStat.ToString().ToUpper(), int.Parse(aNumber));
	}
	/// <summary>
	/// Every increase path ends here. A zero or an amount of 20 or more is ignored. A negative
	/// amount passes the check, and Increase adds it as it is, so -3 lowers the stat by 3. An
	/// unknown color or stat name does nothing and plays no sound.
	/// </summary>
	public void IncreaseStat(NGameConstants.EPlayerColor aPlayerColor, string aStat, int aNumber) {
		if (aNumber == 0 || aNumber >= 20) return;

		switch (aPlayerColor) {

		case NGameConstants.EPlayerColor.Blue:
			switch (aStat) {
			case "SMARTS":
				Increase(Stat_Smarts_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Smarts);
				break;
			case "BOLDNESS":
				Increase(Stat_Boldness_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Boldness);
				break;
			case "CREATIVITY":
				Increase(Stat_Creativity_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Creativity);
				break;
			case "CHARM":
				Increase(Stat_Charm_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Charm);
				break;
			case "FUN":
				Increase(Stat_Fun_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Fun);
				break;
			case "MONEY":
				Increase(Stat_Money_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Money);
				break;
			}
			break;
			
		case NGameConstants.EPlayerColor.Green:
			switch (aStat) {
			case "SMARTS":
				Increase(Stat_Smarts_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Smarts);
				break;
			case "BOLDNESS":
				Increase(Stat_Boldness_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Boldness);
				break;
			case "CREATIVITY":
				Increase(Stat_Creativity_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Creativity);
				break;
			case "CHARM":
				Increase(Stat_Charm_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Charm);
				break;
			case "FUN":
				Increase(Stat_Fun_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Fun);
				break;
			case "MONEY":
				Increase(Stat_Money_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Money);
				break;
			}
			break;
			
		case NGameConstants.EPlayerColor.Red:
			switch (aStat) {
			case "SMARTS":
				Increase(Stat_Smarts_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Smarts);
				break;
			case "BOLDNESS":
				Increase(Stat_Boldness_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Boldness);
				break;
			case "CREATIVITY":
				Increase(Stat_Creativity_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Creativity);
				break;
			case "CHARM":
				Increase(Stat_Charm_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Charm);
				break;
			case "FUN":
				Increase(Stat_Fun_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Fun);
				break;
			case "MONEY":
				Increase(Stat_Money_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Money);
				break;
			}
			break;

		case NGameConstants.EPlayerColor.Yellow:
			switch (aStat) {
			case "SMARTS":
				Increase(Stat_Smarts_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Smarts);
				break;
			case "BOLDNESS":
				Increase(Stat_Boldness_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Boldness);
				break;
			case "CREATIVITY":
				Increase(Stat_Creativity_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Creativity);
				break;
			case "CHARM":
				Increase(Stat_Charm_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Charm);
				break;
			case "FUN":
				Increase(Stat_Fun_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Fun);
				break;
			case "MONEY":
				Increase(Stat_Money_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Money);
				break;
			}
			break;

		}
	}
	/// <summary>
	/// GetStatInt runs before the dictionary is updated, so lLabelNumber holds the old value. For
	/// example, Smarts at 5 with aHowMuch 2 stores 7 at once and builds "[b]7[/b]". The label
	/// itself only shows that text after the effect label has gone inactive.
	/// </summary>
	void Increase(UILabel aLabel, int aHowMuch, NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat) {
		AudioController.Play("Game_RaiseStat");

		int lLabelNumber = GetStatInt(aPlayerColor, aStat);

		switch (aPlayerColor) {
		case NGameConstants.EPlayerColor.Blue:
			mStatsDictionary_Blue[aStat] = mStatsDictionary_Blue[aStat] + aHowMuch;
			break;
		case NGameConstants.EPlayerColor.Green:
			mStatsDictionary_Green[aStat] = mStatsDictionary_Green[aStat] + aHowMuch;
			break;
		case NGameConstants.EPlayerColor.Red:
			mStatsDictionary_Red[aStat] = mStatsDictionary_Red[aStat] + aHowMuch;
			break;
		case NGameConstants.EPlayerColor.Yellow:
			mStatsDictionary_Yellow[aStat] = mStatsDictionary_Yellow[aStat] + aHowMuch;
			break;
		}

		try {
			lLabelNumber += aHowMuch;
			// The new text is passed to the coroutine rather than set on the label here, because
			// the coroutine writes it only after the effect has covered the change.
			StartCoroutine(CoIncreaseStatFx(aLabel, "[b]" + lLabelNumber + "[/b]", aPlayerColor));
		} catch (System.Exception e) {
			GeneralManager.Instance.LogToFileOrConsole("Wrong label: " + aLabel.text + " :: " + e, false, true);
		}
	}
	/// <summary>
	/// Takes the first inactive increase label from the pool. It places that label over the stat
	/// label and plays its alpha and scale tweens, and writes aNewLabelText into the real label
	/// once the effect label is deactivated.
	/// </summary>
	IEnumerator CoIncreaseStatFx(UILabel aLabel, string aNewLabelText, NGameConstants.EPlayerColor aPlayerColor) {
		int lStatFxIndex = -1;
		for (int i = 0; i < StatFxLabels_Increase.Length; i++) {
			if (!StatFxLabels_Increase[i].gameObject.activeInHierarchy) {
				lStatFxIndex = i;
				break;
			}
		}

		// With no free label, the real label is re-enabled and keeps its old text, while the
		// dictionary already holds the new value. UpdateLabelsWithStats would write the dictionary
		// values back to the labels.
		if (lStatFxIndex == -1) {
			GeneralManager.Instance.LogToFileOrConsole("Not enough StatFX GOs!", false, true);
			aLabel.enabled = true;
			yield break;
		}

		StatFxLabels_Increase[lStatFxIndex].gameObject.SetActive(true);
		// World position is copied because the effect label stays under its own parent, unlike the
		// decrease labels, which are reparented.
		StatFxLabels_Increase[lStatFxIndex].transform.position = aLabel.transform.position;
		StatFxLabels_Increase[lStatFxIndex].text = aNewLabelText;
		StatFxLabels_Increase[lStatFxIndex].color = aLabel.color;
		StatFxLabels_Increase[lStatFxIndex].width = aLabel.width;
		StatFxLabels_Increase[lStatFxIndex].height = aLabel.height;

		StatFxTweensAlpha_Increase[lStatFxIndex].ResetAndPlayForward();
		StatFxTweensScale_Increase[lStatFxIndex].ResetAndPlayForward();

		// Waits until the scale tween is 95 percent done before hiding the real label. The growing
		// effect label covers the stat before the old number disappears.
		while (StatFxTweensScale_Increase[lStatFxIndex].tweenFactor < 0.95f) {
			yield return null;
		}

		aLabel.enabled = false;

		// The effect label is considered finished only when its GameObject turns inactive. Until
		// then the real label stays disabled.
		while (StatFxLabels_Increase[lStatFxIndex].gameObject.activeInHierarchy) {
			yield return null;
		}

		aLabel.text = aNewLabelText;
		aLabel.enabled = true;
	}
	// Decrease Stat

	public void DecreaseStat(NGameConstants.EPlayerColor aPlayerColor, string aStat, string aNumber) {
		// Passes aIgnoreAudio as false, so the decrease sound plays on this path.
		DecreaseStat(aPlayerColor, aStat, int.Parse(aNumber), false);
	}

	public void DecreaseStat(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat, int aNumber, bool aIgnoreAudio = false) {
		// aIgnoreAudio lets callers lower a stat without the decrease sound, for example when
		// several stats drop at once.
		DecreaseStat(aPlayerColor, aStat.ToString().ToUpper(), aNumber, aIgnoreAudio);
	}
	public void DecreaseStat(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat, string aNumber) {
		DecreaseStat(aPlayerColor, aStat.ToString().ToUpper(), int.Parse(aNumber), false);
	}
	/// <summary>
	/// Every decrease path ends here, with the same guard and routing as the increase path. A zero
	/// or an amount of 20 or more is ignored, and an unknown color or stat name does nothing.
	/// </summary>
	public void DecreaseStat(NGameConstants.EPlayerColor aPlayerColor, string aStat, int aNumber, bool aIgnoreAudio = false) {
		if (aNumber == 0 || aNumber >= 20) return;

		switch (aPlayerColor) {

		case NGameConstants.EPlayerColor.Blue:
			switch (aStat) {
			case "SMARTS":
				Decrease(Stat_Smarts_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Smarts, aIgnoreAudio);
				break;
			case "BOLDNESS":
				Decrease(Stat_Boldness_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Boldness, aIgnoreAudio);
				break;
			case "CREATIVITY":
				Decrease(Stat_Creativity_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Creativity, aIgnoreAudio);
				break;
			case "CHARM":
				Decrease(Stat_Charm_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Charm, aIgnoreAudio);
				break;
			case "FUN":
				Decrease(Stat_Fun_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Fun, aIgnoreAudio);
				break;
			case "MONEY":
				Decrease(Stat_Money_Blue, aNumber, NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Money, aIgnoreAudio);
				break;
			}
			break;
			
		case NGameConstants.EPlayerColor.Green:
			switch (aStat) {
			case "SMARTS":
				Decrease(Stat_Smarts_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Smarts, aIgnoreAudio);
				break;
			case "BOLDNESS":
				Decrease(Stat_Boldness_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Boldness, aIgnoreAudio);
				break;
			case "CREATIVITY":
				Decrease(Stat_Creativity_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Creativity, aIgnoreAudio);
				break;
			case "CHARM":
				Decrease(Stat_Charm_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Charm, aIgnoreAudio);
				break;
			case "FUN":
				Decrease(Stat_Fun_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Fun, aIgnoreAudio);
				break;
			case "MONEY":
				Decrease(Stat_Money_Green, aNumber, NGameConstants.EPlayerColor.Green, NGameConstants.EStat.Money, aIgnoreAudio);
				break;
			}
			break;
			
		case NGameConstants.EPlayerColor.Red:
			switch (aStat) {
			case "SMARTS":
				Decrease(Stat_Smarts_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Smarts, aIgnoreAudio);
				break;
			case "BOLDNESS":
				Decrease(Stat_Boldness_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Boldness, aIgnoreAudio);
				break;
			case "CREATIVITY":
				Decrease(Stat_Creativity_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Creativity, aIgnoreAudio);
				break;
			case "CHARM":
				Decrease(Stat_Charm_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Charm, aIgnoreAudio);
				break;
			case "FUN":
				Decrease(Stat_Fun_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Fun, aIgnoreAudio);
				break;
			case "MONEY":
				Decrease(Stat_Money_Red, aNumber, NGameConstants.EPlayerColor.Red, NGameConstants.EStat.Money, aIgnoreAudio);
				break;
			}
			break;

		case NGameConstants.EPlayerColor.Yellow:
			switch (aStat) {
			case "SMARTS":
				Decrease(Stat_Smarts_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Smarts, aIgnoreAudio);
				break;
			case "BOLDNESS":
				Decrease(Stat_Boldness_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Boldness, aIgnoreAudio);
				break;
			case "CREATIVITY":
				Decrease(Stat_Creativity_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Creativity, aIgnoreAudio);
				break;
			case "CHARM":
				Decrease(Stat_Charm_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Charm, aIgnoreAudio);
				break;
			case "FUN":
				Decrease(Stat_Fun_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Fun, aIgnoreAudio);
				break;
			case "MONEY":
				Decrease(Stat_Money_Yellow, aNumber, NGameConstants.EPlayerColor.Yellow, NGameConstants.EStat.Money, aIgnoreAudio);
				break;
			}
			break;

		}
	}
	/// <summary>
	/// Like Increase, it updates the dictionary at once, but it writes the new text to the label
	/// right away and lets the effect label carry the old number away.
	/// </summary>
	void Decrease(UILabel aLabel, int aHowMuch, NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat, bool aIgnoreAudio = false) {
		if (!aIgnoreAudio) AudioController.Play("Game_DecreaseStat");

		int lLabelNumber = GetStatInt(aPlayerColor, aStat);

		switch (aPlayerColor) {
		case NGameConstants.EPlayerColor.Blue:
			mStatsDictionary_Blue[aStat] = mStatsDictionary_Blue[aStat] - aHowMuch;
			break;
		case NGameConstants.EPlayerColor.Green:
			mStatsDictionary_Green[aStat] = mStatsDictionary_Green[aStat] - aHowMuch;
			break;
		case NGameConstants.EPlayerColor.Red:
			mStatsDictionary_Red[aStat] = mStatsDictionary_Red[aStat] - aHowMuch;
			break;
		case NGameConstants.EPlayerColor.Yellow:
			mStatsDictionary_Yellow[aStat] = mStatsDictionary_Yellow[aStat] - aHowMuch;
			break;
		}

		try {
			lLabelNumber -= aHowMuch;
			// StartCoroutine runs CoDecreaseStatFx synchronously up to its first yield, and that
			// part copies aLabel.text into the effect label. The new text set on the next line
			// therefore does not reach the effect: it shows the old value while the real label
			// gets the new one. Swapping these two lines would make the effect show the new value
			// too.
			StartCoroutine(CoDecreaseStatFx(aLabel, aPlayerColor));
			aLabel.text = "[b]" + lLabelNumber + "[/b]";
		} catch (System.Exception e) {
			GeneralManager.Instance.LogToFileOrConsole("Wrong label: " + aLabel.text + " :: " + e, false, true);
		}

	}
	/// <summary>
	/// The real label is disabled at once and re-enabled once the shake tween finishes. Meanwhile
	/// the effect label shakes, sinks and fades, then is moved back under the slot one parent for
	/// reuse.
	/// </summary>
	IEnumerator CoDecreaseStatFx(UILabel aLabel, NGameConstants.EPlayerColor aPlayerColor) {
		aLabel.enabled = false;

		StatBoxManager lCurrentBox = null;
		switch (aPlayerColor) {
		case NGameConstants.EPlayerColor.Blue:
			lCurrentBox = StatsPanel_Blue_StatBox;
			break;
		case NGameConstants.EPlayerColor.Green:
			lCurrentBox = StatsPanel_Green_StatBox;
			break;
		case NGameConstants.EPlayerColor.Red:
			lCurrentBox = StatsPanel_Red_StatBox;
			break;
		case NGameConstants.EPlayerColor.Yellow:
			lCurrentBox = StatsPanel_Yellow_StatBox;
			break;
		}

		// Same pool search as for increases. A decrease label is in use while its GameObject is
		// active.
		int lStatFxIndex = -1;
		for (int i = 0; i < StatFxLabels_Decrease.Length; i++) {
			if (!StatFxLabels_Decrease[i].gameObject.activeInHierarchy) {
				lStatFxIndex = i;
				break;
			}
		}

		if (lStatFxIndex == -1) {
			GeneralManager.Instance.LogToFileOrConsole("Not enough StatFX GOs!", false, true);
			aLabel.enabled = true;
			yield break;
		}

		// Reparenting to the player's box happens before the label's localPosition is copied. The
		// effect label then takes that localPosition inside the box.
		StatFxLabels_Decrease[lStatFxIndex].transform.parent = lCurrentBox.transform;
		StatFxLabels_Decrease[lStatFxIndex].gameObject.SetActive(true);
		StatFxLabels_Decrease[lStatFxIndex].transform.localPosition = aLabel.transform.localPosition;
		StatFxLabels_Decrease[lStatFxIndex].text = aLabel.text;
		StatFxLabels_Decrease[lStatFxIndex].color = aLabel.color;
		StatFxLabels_Decrease[lStatFxIndex].width = aLabel.width;
		StatFxLabels_Decrease[lStatFxIndex].height = aLabel.height;

		StatFxTweensAlpha_Decrease[lStatFxIndex].ResetAndPlayForward();

		// The position tweens are told apart by duration. Any tween longer than 0.31 seconds is
		// treated as the shake and moves 0.1 units right. The others drop the label by half its
		// height: a 30-high label sinks 15 units. If several are longer than 0.31, the last one
		// found is the one waited on.
		int lShakeIndex = -1;
		for (int i = 0; i < StatFxTweensPosition_Decrease[lStatFxIndex].Length; i++) {
			if (StatFxTweensPosition_Decrease[lStatFxIndex][i].duration > 0.31f) {
				lShakeIndex = i;
				StatFxTweensPosition_Decrease[lStatFxIndex][i].from = aLabel.transform.localPosition;
				StatFxTweensPosition_Decrease[lStatFxIndex][i].to = aLabel.transform.localPosition + Vector3.right * 0.1f;
			}

			else {
				StatFxTweensPosition_Decrease[lStatFxIndex][i].from = aLabel.transform.localPosition;
				StatFxTweensPosition_Decrease[lStatFxIndex][i].to = aLabel.transform.localPosition - Vector3.up * aLabel.height * 0.5f;
			}

			StatFxTweensPosition_Decrease[lStatFxIndex][i].ResetAndPlayForward();
		}

		// Without a shake tween there is no wait here, and the real label reappears in the same
		// frame the effect starts.
		if (lShakeIndex != -1) {
			while (StatFxTweensPosition_Decrease[lStatFxIndex][lShakeIndex].enabled) {
				yield return null;
			}
		}

		aLabel.enabled = true;

		while (StatFxLabels_Decrease[lStatFxIndex].gameObject.activeInHierarchy) {
			yield return null;
		}

		// Returns the effect label to the slot one parent so that the next decrease, possibly for
		// another player, can reparent it again.
		StatFxLabels_Decrease[lStatFxIndex].transform.parent = StatsPlayer1Container.transform.parent;
	}

	// Increase or decrease Stat methods

	public int GetStatInt(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.EStat aStat) {
		switch (aPlayerColor) {
		case NGameConstants.EPlayerColor.Blue:
			return mStatsDictionary_Blue[aStat];
		case NGameConstants.EPlayerColor.Green:
			return mStatsDictionary_Green[aStat];
		case NGameConstants.EPlayerColor.Red:
			return mStatsDictionary_Red[aStat];
		case NGameConstants.EPlayerColor.Yellow:
			return mStatsDictionary_Yellow[aStat];

		default:
			return 0;
			
		}
	}

	// Sync UI labels and stats dictionaries (used after load game)

	public void UpdateLabelsWithStats() {
		for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++) {
			switch (GameManager.Instance.ActivePlayers[i]) {
			
			case NGameConstants.EPlayerColor.Blue:
				Stat_Smarts_Blue.text = "[b]" + mStatsDictionary_Blue[NGameConstants.EStat.Smarts] + "[/b]";
				Stat_Boldness_Blue.text = "[b]" + mStatsDictionary_Blue[NGameConstants.EStat.Boldness] + "[/b]";
				Stat_Creativity_Blue.text = "[b]" + mStatsDictionary_Blue[NGameConstants.EStat.Creativity] + "[/b]";
				Stat_Charm_Blue.text = "[b]" + mStatsDictionary_Blue[NGameConstants.EStat.Charm] + "[/b]";
				Stat_Fun_Blue.text = "[b]" + mStatsDictionary_Blue[NGameConstants.EStat.Fun] + "[/b]";
				Stat_Money_Blue.text = "[b]" + mStatsDictionary_Blue[NGameConstants.EStat.Money] + "[/b]";
				break;
			
			case NGameConstants.EPlayerColor.Green:
				Stat_Smarts_Green.text = "[b]" + mStatsDictionary_Green[NGameConstants.EStat.Smarts] + "[/b]";
				Stat_Boldness_Green.text = "[b]" + mStatsDictionary_Green[NGameConstants.EStat.Boldness] + "[/b]";
				Stat_Creativity_Green.text = "[b]" + mStatsDictionary_Green[NGameConstants.EStat.Creativity] + "[/b]";
				Stat_Charm_Green.text = "[b]" + mStatsDictionary_Green[NGameConstants.EStat.Charm] + "[/b]";
				Stat_Fun_Green.text = "[b]" + mStatsDictionary_Green[NGameConstants.EStat.Fun] + "[/b]";
				Stat_Money_Green.text = "[b]" + mStatsDictionary_Green[NGameConstants.EStat.Money] + "[/b]";
				break;
			
			case NGameConstants.EPlayerColor.Red:
				Stat_Smarts_Red.text = "[b]" + mStatsDictionary_Red[NGameConstants.EStat.Smarts] + "[/b]";
				Stat_Boldness_Red.text = "[b]" + mStatsDictionary_Red[NGameConstants.EStat.Boldness] + "[/b]";
				Stat_Creativity_Red.text = "[b]" + mStatsDictionary_Red[NGameConstants.EStat.Creativity] + "[/b]";
				Stat_Charm_Red.text = "[b]" + mStatsDictionary_Red[NGameConstants.EStat.Charm] + "[/b]";
				Stat_Fun_Red.text = "[b]" + mStatsDictionary_Red[NGameConstants.EStat.Fun] + "[/b]";
				Stat_Money_Red.text = "[b]" + mStatsDictionary_Red[NGameConstants.EStat.Money] + "[/b]";
				break;
			
			case NGameConstants.EPlayerColor.Yellow:
				Stat_Smarts_Yellow.text = "[b]" + mStatsDictionary_Yellow[NGameConstants.EStat.Smarts] + "[/b]";
				Stat_Boldness_Yellow.text = "[b]" + mStatsDictionary_Yellow[NGameConstants.EStat.Boldness] + "[/b]";
				Stat_Creativity_Yellow.text = "[b]" + mStatsDictionary_Yellow[NGameConstants.EStat.Creativity] + "[/b]";
				Stat_Charm_Yellow.text = "[b]" + mStatsDictionary_Yellow[NGameConstants.EStat.Charm] + "[/b]";
				Stat_Fun_Yellow.text = "[b]" + mStatsDictionary_Yellow[NGameConstants.EStat.Fun] + "[/b]";
				Stat_Money_Yellow.text = "[b]" + mStatsDictionary_Yellow[NGameConstants.EStat.Money] + "[/b]";
				break;
			}
		}
	}

	/// <summary>
	/// aItemPosition is zero-based: position 0 looks for a child named "ItemBg1" directly under the
	/// player's panel. If no such child exists, nothing happens. Otherwise its background sprite is
	/// enabled and its first child's sprite is replaced.
	/// </summary>
	public void SetNewItemForPlayer(NGameConstants.EPlayerColor aPlayer, int aItemPosition, Sprite aItemSprite) {
		Transform lItemBg = null;

		switch (aPlayer) {
		case NGameConstants.EPlayerColor.Blue:
			lItemBg = StatsPanel_Blue_GO.transform.Find("ItemBg" + (aItemPosition + 1));
			break;
		case NGameConstants.EPlayerColor.Green:
			lItemBg = StatsPanel_Green_GO.transform.Find("ItemBg" + (aItemPosition + 1));
			break;
		case NGameConstants.EPlayerColor.Red:
			lItemBg = StatsPanel_Red_GO.transform.Find("ItemBg" + (aItemPosition + 1));
			break;
		case NGameConstants.EPlayerColor.Yellow:
			lItemBg = StatsPanel_Yellow_GO.transform.Find("ItemBg" + (aItemPosition + 1));
			break;

		}

		if (lItemBg != null) {
			lItemBg.GetComponent<UI2DSprite>().enabled = true;
			lItemBg.GetChild(0).GetComponent<UI2DSprite>().sprite2D = aItemSprite;
		}

	}

	/// <summary>
	/// Slot N gets the box of aPlayers[N - 1]. Entries past the fourth are ignored. Each placed box
	/// is sent to its hidden position, and every show and hide flag except the full lock is
	/// cleared.
	/// </summary>
	public void SetOrderAndReset(List<NGameConstants.EPlayerColor> aPlayers) {
		TimeContainer.SetActive(true);

		for (int i = 0; i < aPlayers.Count; i++) {
			switch (i) {

			case 0:
				switch (aPlayers[i]) {
				case NGameConstants.EPlayerColor.Blue:
					StatsPanel_Blue_StatBox.SetStatsPlayerContainer(StatsPlayer1Container);
					StatsPanel_Blue_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Green:
					StatsPanel_Green_StatBox.SetStatsPlayerContainer(StatsPlayer1Container);
					StatsPanel_Green_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Red:
					StatsPanel_Red_StatBox.SetStatsPlayerContainer(StatsPlayer1Container);
					StatsPanel_Red_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Yellow:
					StatsPanel_Yellow_StatBox.SetStatsPlayerContainer(StatsPlayer1Container);
					StatsPanel_Yellow_StatBox.ResetToHiddenPosition();
					break;
					
				}
				break;
				
			case 1:
				switch (aPlayers[i]) {
				case NGameConstants.EPlayerColor.Blue:
					StatsPanel_Blue_StatBox.SetStatsPlayerContainer(StatsPlayer2Container);
					StatsPanel_Blue_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Green:
					StatsPanel_Green_StatBox.SetStatsPlayerContainer(StatsPlayer2Container);
					StatsPanel_Green_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Red:
					StatsPanel_Red_StatBox.SetStatsPlayerContainer(StatsPlayer2Container);
					StatsPanel_Red_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Yellow:
					StatsPanel_Yellow_StatBox.SetStatsPlayerContainer(StatsPlayer2Container);
					StatsPanel_Yellow_StatBox.ResetToHiddenPosition();
					break;
				}
				break;

			case 2:
				switch (aPlayers[i]) {
				case NGameConstants.EPlayerColor.Blue:
					StatsPanel_Blue_StatBox.SetStatsPlayerContainer(StatsPlayer3Container);
					StatsPanel_Blue_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Green:
					StatsPanel_Green_StatBox.SetStatsPlayerContainer(StatsPlayer3Container);
					StatsPanel_Green_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Red:
					StatsPanel_Red_StatBox.SetStatsPlayerContainer(StatsPlayer3Container);
					StatsPanel_Red_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Yellow:
					StatsPanel_Yellow_StatBox.SetStatsPlayerContainer(StatsPlayer3Container);
					StatsPanel_Yellow_StatBox.ResetToHiddenPosition();
					break;
				}
				break;
				
			case 3:
				switch (aPlayers[i]) {
				case NGameConstants.EPlayerColor.Blue:
					StatsPanel_Blue_StatBox.SetStatsPlayerContainer(StatsPlayer4Container);
					StatsPanel_Blue_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Green:
					StatsPanel_Green_StatBox.SetStatsPlayerContainer(StatsPlayer4Container);
					StatsPanel_Green_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Red:
					StatsPanel_Red_StatBox.SetStatsPlayerContainer(StatsPlayer4Container);
					StatsPanel_Red_StatBox.ResetToHiddenPosition();
					break;
				case NGameConstants.EPlayerColor.Yellow:
					StatsPanel_Yellow_StatBox.SetStatsPlayerContainer(StatsPlayer4Container);
					StatsPanel_Yellow_StatBox.ResetToHiddenPosition();
					break;
				}
				break;
			}
		}

		mActiveStatBox = null;
		mShowingAllStatBoxes = false;
		mLockShowingAllStatBoxes = false;
		mShowAllBoxesFlag = false;
		mLockHidingAllStatBoxes = false;
		mHidingAllStatBoxes = false;

		mCheatSheetTweenFlag = false;
		// Closes the cheat sheet and clears its flag, so the next show-all plays the opening tween
		// and sound again.
		CheatSheetTween.PlayReverse();
	}

	/// <summary>
	/// Shows the given player's box, records it as active and hides the other three. A panel that
	/// InitStats did not activate is activated here, and the mismatch is logged.
	/// </summary>
	public void SetCurrentPlayer(NGameConstants.EPlayerColor aPlayerColor) {
		switch (aPlayerColor) {
		case NGameConstants.EPlayerColor.Blue:
			if (!StatsPanel_Blue_GO.activeInHierarchy) {
				StatsPanel_Blue_GO.SetActive(true);
				GeneralManager.Instance.LogToFileOrConsole("Error! Set player not present at the start of the game: " + aPlayerColor, false, true);
			}
			StatsPanel_Blue_StatBox.Show();
			mActiveStatBox = StatsPanel_Blue_StatBox;
			StatsPanel_Green_StatBox.Hide();
			StatsPanel_Red_StatBox.Hide();
			StatsPanel_Yellow_StatBox.Hide();
			break;
	
		case NGameConstants.EPlayerColor.Green:
			if (!StatsPanel_Green_GO.activeInHierarchy) {
				StatsPanel_Green_GO.SetActive(true);
				GeneralManager.Instance.LogToFileOrConsole("Error! Set player not present at the start of the game: " + aPlayerColor, false, true);
			}
			StatsPanel_Green_StatBox.Show();
			mActiveStatBox = StatsPanel_Green_StatBox;
			StatsPanel_Blue_StatBox.Hide();
			StatsPanel_Red_StatBox.Hide();
			StatsPanel_Yellow_StatBox.Hide();
			break;

		case NGameConstants.EPlayerColor.Red:
			if (!StatsPanel_Red_GO.activeInHierarchy) {
				StatsPanel_Red_GO.SetActive(true);
				GeneralManager.Instance.LogToFileOrConsole("Error! Set player not present at the start of the game: " + aPlayerColor, false, true);
			}
			StatsPanel_Red_StatBox.Show();
			mActiveStatBox = StatsPanel_Red_StatBox;
			StatsPanel_Blue_StatBox.Hide();
			StatsPanel_Green_StatBox.Hide();
			StatsPanel_Yellow_StatBox.Hide();
			break;

		case NGameConstants.EPlayerColor.Yellow:
			if (!StatsPanel_Yellow_GO.activeInHierarchy) {
				StatsPanel_Yellow_GO.SetActive(true);
				GeneralManager.Instance.LogToFileOrConsole("Error! Set player not present at the start of the game: " + aPlayerColor, false, true);
			}
			StatsPanel_Yellow_StatBox.Show();
			mActiveStatBox = StatsPanel_Yellow_StatBox;
			StatsPanel_Blue_StatBox.Hide();
			StatsPanel_Green_StatBox.Hide();
			StatsPanel_Red_StatBox.Hide();
			break;
		}

	}

	/// <summary>
	/// The request is cleared at the end of the next Update. To keep the boxes shown, call it every
	/// frame; a call made after this frame's Update takes effect in the next one.
	/// </summary>
	public void ShowAllStatBoxesThisFrame() {
		mShowingAllStatBoxes = true;
	}

	/// <summary>
	/// Keeps the show-all on until UnlockShowAllStatBoxes. That call also clears the request, so
	/// the following Update closes the cheat sheet and hides all boxes except the active one.
	/// </summary>
	public void LockShowAllStatBoxes() {
		mLockShowingAllStatBoxes = true;
		mShowingAllStatBoxes = true;
	}

	public void UnlockShowAllStatBoxes() {
		mLockShowingAllStatBoxes = false;
		mShowingAllStatBoxes = false;
	}

	/// <summary>
	/// Nothing in this class clears this lock, not even SetOrderAndReset.
	/// </summary>
	public void FullyLockShowAllStatsBoxes() {
		mFullLockShowingAllStatBoxes = true;
	}

	/// <summary>
	/// A locked hide-all is handled after the show-all branch in each Update. When both are set,
	/// Hide is the last call made on each box in that frame.
	/// </summary>
	public void LockHideAllStatBoxes() {
		mLockHidingAllStatBoxes = true;
		mHidingAllStatBoxes = true;
	}

	public void UnlockHideAllStatBoxes() {
		mLockHidingAllStatBoxes = false;
		mHidingAllStatBoxes = false;
	}

	/// <summary>
	/// Hands the per-box force-show request to the chosen player's box. How long it lasts is up to
	/// StatBoxManager.
	/// </summary>
	public void ForceShowBoxUntilNewGlobalTurnForPlayer(NGameConstants.EPlayerColor aPlayer) {
		switch (aPlayer) {
		case NGameConstants.EPlayerColor.Blue:
			StatsPanel_Blue_StatBox.ForceShowUntilNewGlobalTurn();
			break;
		case NGameConstants.EPlayerColor.Green:
			StatsPanel_Green_StatBox.ForceShowUntilNewGlobalTurn();
			break;
		case NGameConstants.EPlayerColor.Red:
			StatsPanel_Red_StatBox.ForceShowUntilNewGlobalTurn();
			break;
		case NGameConstants.EPlayerColor.Yellow:
			StatsPanel_Yellow_StatBox.ForceShowUntilNewGlobalTurn();
			break;
		}
	}

	/// <summary>
	/// Shows the lock sprite on every box except the given player's.
	/// </summary>
	public void ShowInteractiveLockedSprite(NGameConstants.EPlayerColor aActivePlayer) {
		switch (aActivePlayer) {
		case NGameConstants.EPlayerColor.Blue:
			StatsPanel_Blue_StatBox.InteractiveLockedSprite.SetActive(false);
			StatsPanel_Green_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Red_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Yellow_StatBox.InteractiveLockedSprite.SetActive(true);
			break;
			
		case NGameConstants.EPlayerColor.Green:
			StatsPanel_Blue_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Green_StatBox.InteractiveLockedSprite.SetActive(false);
			StatsPanel_Red_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Yellow_StatBox.InteractiveLockedSprite.SetActive(true);
			break;
			
		case NGameConstants.EPlayerColor.Red:
			StatsPanel_Blue_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Green_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Red_StatBox.InteractiveLockedSprite.SetActive(false);
			StatsPanel_Yellow_StatBox.InteractiveLockedSprite.SetActive(true);
			break;
			
		case NGameConstants.EPlayerColor.Yellow:
			StatsPanel_Blue_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Green_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Red_StatBox.InteractiveLockedSprite.SetActive(true);
			StatsPanel_Yellow_StatBox.InteractiveLockedSprite.SetActive(false);
			break;
		}
	}

	public void HideInteractiveLockedSprite() {
		StatsPanel_Blue_StatBox.InteractiveLockedSprite.SetActive(false);
		StatsPanel_Green_StatBox.InteractiveLockedSprite.SetActive(false);
		StatsPanel_Red_StatBox.InteractiveLockedSprite.SetActive(false);
		StatsPanel_Yellow_StatBox.InteractiveLockedSprite.SetActive(false);
	}

	/// <summary>
	/// Relays a finished tween to the box of the player in slot one, taken from
	/// GameManager.Instance.ActivePlayers. This matches SetOrderAndReset only when that list was
	/// the one passed to it. With no active players the call is ignored.
	/// </summary>
	public void FinishTweenStatsPlayer1() {
		if (GameManager.Instance.ActivePlayers.Count < 1) return;

		switch (GameManager.Instance.ActivePlayers[0]) {
		case NGameConstants.EPlayerColor.Blue:
			StatsPanel_Blue_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Green:
			StatsPanel_Green_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Red:
			StatsPanel_Red_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Yellow:
			StatsPanel_Yellow_StatBox.OnFinishTween();
			break;

		}
	}

	/// <summary>
	/// Slot two counterpart: reads ActivePlayers[1] and returns when there are fewer than two
	/// players.
	/// </summary>
	public void FinishTweenStatsPlayer2() {
		if (GameManager.Instance.ActivePlayers.Count < 2) return;

		switch (GameManager.Instance.ActivePlayers[1]) {
		case NGameConstants.EPlayerColor.Blue:
			StatsPanel_Blue_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Green:
			StatsPanel_Green_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Red:
			StatsPanel_Red_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Yellow:
			StatsPanel_Yellow_StatBox.OnFinishTween();
			break;

		}
	}

	/// <summary>
	/// Slot three counterpart: reads ActivePlayers[2] and returns when there are fewer than three
	/// players.
	/// </summary>
	public void FinishTweenStatsPlayer3() {
		if (GameManager.Instance.ActivePlayers.Count < 3) return;

		switch (GameManager.Instance.ActivePlayers[2]) {
		case NGameConstants.EPlayerColor.Blue:
			StatsPanel_Blue_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Green:
			StatsPanel_Green_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Red:
			StatsPanel_Red_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Yellow:
			StatsPanel_Yellow_StatBox.OnFinishTween();
			break;

		}
	}

	/// <summary>
	/// Slot four counterpart: reads ActivePlayers[3] and returns when there are fewer than four
	/// players.
	/// </summary>
	public void FinishTweenStatsPlayer4() {
		if (GameManager.Instance.ActivePlayers.Count < 4) return;

		switch (GameManager.Instance.ActivePlayers[3]) {
		case NGameConstants.EPlayerColor.Blue:
			StatsPanel_Blue_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Green:
			StatsPanel_Green_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Red:
			StatsPanel_Red_StatBox.OnFinishTween();
			break;


		case NGameConstants.EPlayerColor.Yellow:
			StatsPanel_Yellow_StatBox.OnFinishTween();
			break;

		}
	}


	/// <summary>
	/// Resolves the show and hide flags once per frame. For example, if ShowAllStatBoxesThisFrame
	/// is called before Update in frame 10, that frame opens the cheat sheet, shows every active
	/// box and clears the request. In frame 11 the closing branch hides every box but the active
	/// one.
	/// </summary>
	void Update() {
		// Under the full lock only Show calls run. One-frame requests are not cleared, and the
		// cheat sheet is left as it is.
		if (mFullLockShowingAllStatBoxes) {
			if (StatsPanel_Blue_GO.activeInHierarchy)
				StatsPanel_Blue_StatBox.Show();

			if (StatsPanel_Green_GO.activeInHierarchy)
				StatsPanel_Green_StatBox.Show();

			if (StatsPanel_Red_GO.activeInHierarchy)
				StatsPanel_Red_StatBox.Show();

			if (StatsPanel_Yellow_GO.activeInHierarchy)
				StatsPanel_Yellow_StatBox.Show();
		}

		else {
			if (mShowingAllStatBoxes) {
				// The cheat sheet opens once per show-all: the flag stops it from restarting on
				// later frames while the request is renewed or locked.
				if (!mCheatSheetTweenFlag) {
					// The school section appears only on School turns while the map sprite is
					// not the city map.
					if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School &&
						MapUiSprite.sprite2D != MapNavigation.Instance.MapCity) {

						CheatSheetSchoolParent.SetActive(true);
						// Time id 0 gets the morning background. Any other id, including 1 and 2,
						// gets the evening one.
						if (mTimeOfDayIntId == 0) {
							CheatSheetBgMorning.SetActive(true);
							CheatSheetBgEvening.SetActive(false);
						}
						else {
							CheatSheetBgMorning.SetActive(false);
							CheatSheetBgEvening.SetActive(true);
						}
					}
					else {
						CheatSheetSchoolParent.SetActive(false);
					}
					mCheatSheetTweenFlag = true;
					CheatSheetTween.PlayForward();
					AudioController.Play("Game_OpenCheatSheet");
				}

				if (StatsPanel_Blue_GO.activeInHierarchy)
					StatsPanel_Blue_StatBox.Show();

				if (StatsPanel_Green_GO.activeInHierarchy)
					StatsPanel_Green_StatBox.Show();

				if (StatsPanel_Red_GO.activeInHierarchy)
					StatsPanel_Red_StatBox.Show();

				if (StatsPanel_Yellow_GO.activeInHierarchy)
					StatsPanel_Yellow_StatBox.Show();

				// Remembers that boxes were shown, so the first frame without a request closes the
				// cheat sheet and hides the boxes again.
				mShowAllBoxesFlag = true;
			}
		
			else if (mShowAllBoxesFlag) {
				if (mCheatSheetTweenFlag) {
					mCheatSheetTweenFlag = false;
					CheatSheetTween.PlayReverse();
					AudioController.Play("Game_CloseCheatSheet");
				}

				mShowAllBoxesFlag = false;
				// The current player's box is left visible. If SetCurrentPlayer has not run since
				// the last reset, mActiveStatBox is null and every active box is hidden.
				if (StatsPanel_Blue_GO.activeInHierarchy && mActiveStatBox != StatsPanel_Blue_StatBox)
					StatsPanel_Blue_StatBox.Hide();

				if (StatsPanel_Green_GO.activeInHierarchy && mActiveStatBox != StatsPanel_Green_StatBox)
					StatsPanel_Green_StatBox.Hide();
				
				if (StatsPanel_Red_GO.activeInHierarchy && mActiveStatBox != StatsPanel_Red_StatBox)
					StatsPanel_Red_StatBox.Hide();
				
				if (StatsPanel_Yellow_GO.activeInHierarchy && mActiveStatBox != StatsPanel_Yellow_StatBox)
					StatsPanel_Yellow_StatBox.Hide();
			}

			if (mHidingAllStatBoxes) {
				if (StatsPanel_Blue_GO.activeInHierarchy)
					StatsPanel_Blue_StatBox.Hide();

				if (StatsPanel_Green_GO.activeInHierarchy)
					StatsPanel_Green_StatBox.Hide();
				
				if (StatsPanel_Red_GO.activeInHierarchy)
					StatsPanel_Red_StatBox.Hide();
				
				if (StatsPanel_Yellow_GO.activeInHierarchy)
					StatsPanel_Yellow_StatBox.Hide();
			}

			// Unlocked requests last exactly one Update. Callers must renew them each frame.
			if (!mLockShowingAllStatBoxes)
				mShowingAllStatBoxes = false;

			if (!mLockHidingAllStatBoxes)
				mHidingAllStatBoxes = false;
		}
	}

	/// <summary>
	/// Clears the singleton even if a newer instance has already replaced it.
	/// </summary>
	void OnDestroy() {
		Instance = null;
	}

}
