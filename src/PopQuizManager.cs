/*
 * Runs a multiple-choice quiz scene in which each player, in turn, picks an answer to a series of
 * questions. The stat changes and love-interest points these answers earn are stored in
 * PlayerPrefs before the scene fades to the school scene. Start rebuilds PlayerPrefs from a kept
 * set of keys and builds the ordered player list. It then starts the quiz directly through
 * L_StartQuiz, or, online, hands the start to the local online player object after a short delay.
 * Each question passes through StartQuestion, L_AdvanceStepPopQuiz (reveals the options), one
 * L_ConfirmPopQuizAnswer per player, and CoShowQuestionFeedbackAndAdvance, which picks the next
 * question or ends the quiz. Online, questions and answer orders can be fixed in advance through
 * Online_SetPrecalculatedQuestionIndices, and the flow then reads those arrays instead of drawing
 * at random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;
using UnityEngine;

/// <summary>
/// Acts as a scene singleton: Awake publishes the instance through Instance and OnDestroy clears
/// it, so code reading PopQuizManager.Instance after the scene is gone gets null.
/// </summary>
public class PopQuizManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and set back to null in OnDestroy; a second instance in the same scene
    /// would overwrite it.
    /// </summary>
    public static PopQuizManager Instance;
    /// <summary>
    /// Parent whose children SetStickers copies into QuizStickers, in hierarchy order, when that
    /// array is null at Start.
    /// </summary>
    public Transform QuizStickersParent;
    
    /// <summary>
    /// StartQuestion hides every entry here before showing the sticker referenced by the current
    /// question.
    /// </summary>
    [SerializeField]
    public GameObject[] QuizStickers;
    /// <summary>
    /// Question pool; GetQuestionIndex returns indices into it, mQuestioned stores them, and the
    /// online arrays carry them between peers.
    /// </summary>
    [SerializeField]
    public CPopQuizEvent[] PopQuizQuestions;

    /// <summary>
    /// Highest index of the base pool; without the DlcST expansion, GetQuestionIndexLimitToCheck
    /// limits drawing to indices 0 through this value.
    /// </summary>
    [HideInInspector]
	public int LastVanillaPopQuizQuestion;

    #region Editor linking
    /// <summary>
    /// Root of the question panel, shown by StartQuestion and hidden by ResetEvent.
    /// </summary>
    public GameObject EventContainer;
    /// <summary>
    /// Panel holding the three boxes of BoxOptionsUiSprites, used for non-love questions.
    /// </summary>
    public GameObject Options3Container;
    /// <summary>
    /// Panel holding the six boxes of BoxLoveOptionsUiSprites, used for love questions.
    /// </summary>
    public GameObject LoveOptions6Container;
    public GameObject NextTextIcon;
    public UILabel EventTextLabel;
    /// <summary>
    /// Parallel to BoxOptionsUiSprites: label i shows the option text of box i.
    /// </summary>
    public UILabel[] EventTextOptionsLabels;
    /// <summary>
    /// Parallel to BoxLoveOptionsUiSprites: label i shows the option text of love box i.
    /// </summary>
    public UILabel[] EventTextLoveOptionsLabels;
    public UI2DSprite OptionArrow;
    public UI2DSprite[] BoxOptionsUiSprites;
    public UI2DSprite[] BoxLoveOptionsUiSprites;
    public UI2DSprite PlayerSprite;
    public UILabel CurrentPlayerLabel;
    /// <summary>
    /// CoShowQuestionFeedbackAndAdvance indexes entries 0 to 2 here and in StatFeedbackReferences;
    /// each sprite takes its size and position from the reference with the same index.
    /// </summary>
    public UI2DSprite[] StatFeedbackSprites;
    public UIWidget[] StatFeedbackReferences;
    /// <summary>
    /// Entries 0 to 5 are used, paired by index with LoveFeedbackReferences in the same way as the
    /// stat feedback arrays.
    /// </summary>
    public UI2DSprite[] LoveFeedbackSprites;
    public UIWidget[] LoveFeedbackReferences;
    public Sprite SpriteOptionArrow_Blue;
    public Sprite SpriteOptionArrow_Green;
    public Sprite SpriteOptionArrow_Red;
    public Sprite SpriteOptionArrow_Yellow;
    public Sprite SpritePlayerIcon_Blue;
    public Sprite SpritePlayerIcon_Green;
    public Sprite SpritePlayerIcon_Red;
    public Sprite SpritePlayerIcon_Yellow;
    public Sprite SpriteOptionDialogBox_Black;
    public Sprite SpriteOptionDialogBox_Blue;
    public Sprite SpriteOptionDialogBox_Green;
    public Sprite SpriteOptionDialogBox_Red;
    public Sprite SpriteOptionDialogBox_Yellow;
    public Sprite SpriteStatFeedback_Smarts_Good;
    public Sprite SpriteStatFeedback_Boldness_Good;
    public Sprite SpriteStatFeedback_Creativity_Good;
    public Sprite SpriteStatFeedback_Charm_Good;
    public Sprite SpriteStatFeedback_Fun_Good;
    public Sprite SpriteStatFeedback_Money_Good;
    public Sprite SpriteSticker_Damien;
    public Sprite SpriteSticker_Liam;
    public Sprite SpriteSticker_Scott;
    public Sprite SpriteSticker_Vera;
    public Sprite SpriteSticker_Polly;
    public Sprite SpriteSticker_Miranda;
    public Sprite SpriteSticker_Zoe;
    public Sprite SpriteSticker_Calculester;
    #endregion

    #region Events
    /// <summary>
    /// Fetched from EventTextLabel in Awake; Update treats the end of its typing as the cue to
    /// reveal the options.
    /// </summary>
    private TypewriterEffect mEventTypewriterText;
    /// <summary>
    /// Questions asked in this run, in order. Its Count also selects the precalculated row, decides
    /// whether the next draw is a love question, and limits how many questions are asked.
    /// </summary>
    private List<int> mQuestioned;
    /// <summary>
    /// Variation indices of asked questions; local draws skip them, so a question and its variants
    /// don't both appear.
    /// </summary>
    private List<int> mQuestionedVariants;
    /// <summary>
    /// Box index confirmed by the previous player; InitOptionArrow starts the next player's arrow
    /// there, and it returns to 0 after each question.
    /// </summary>
    private int mLastSelected;
    private int mQuestionIndex;
    private bool mActiveQuestionIsLove;
    /// <summary>
    /// Maps visible box position to option index in the current question: box i shows
    /// Options[mActiveOptions[i]]. It holds three entries for normal questions and six for love
    /// questions.
    /// </summary>
    private List<int> mActiveOptions;
    /// <summary>
    /// True while a question panel is on screen; Update handles advance and confirm input only
    /// while it is set.
    /// </summary>
    private bool mEventActive;
    private int mEventIndexActive;
    /// <summary>
    /// False while the question text is showing and true once L_AdvanceStepPopQuiz has revealed the
    /// options; Update uses it to choose which input to wait for.
    /// </summary>
    private bool mShowedOptions;
    /// <summary>
    /// Box currently highlighted: 0 to 2 for normal questions, 0 to 5 for love questions.
    /// </summary>
    private int mSelectedEventOption;
    /// <summary>
    /// First love-interest name of each option confirmed on a love question;
    /// CheckSelectAprropiateAnswers pushes options naming any of these behind the rest.
    /// </summary>
    private List<string> mChosenLoveInterestsInLoveQuestion;
    #endregion
    
    #region Players
    private int iPlayerIndex;
    /// <summary>
    /// Index into mPlayersPlaying of the player whose turn it is, or -1 for none. Every assignment
    /// also refreshes the name label and icon, so -1 clears them and any other value must be a
    /// valid index. The name comes from the "&lt;Color&gt;_Name" pref, falls back to the colour
    /// word, and is wrapped in the colour tag plus "[-]". For example, a Red player without a
    /// custom name shows Red's colour tag followed by "Red[-]".
    /// </summary>
    private int mPlayerIndex { 
        get { return iPlayerIndex; }
        set {
            iPlayerIndex = value;
            if(value == -1) {
                CurrentPlayerLabel.text = string.Empty;
                PlayerSprite.sprite2D = null;
            } else if(mPlayersPlaying[value] == EPlayerColor.Blue) {
                CurrentPlayerLabel.text = GameConstants.GetColorTagForPlayer(EPlayerColor.Blue) + PlayerPrefs.GetString("Blue_Name", "Blue") + "[-]";
                PlayerSprite.sprite2D = SpritePlayerIcon_Blue;
            } else if(mPlayersPlaying[value] == EPlayerColor.Green) {
                CurrentPlayerLabel.text = GameConstants.GetColorTagForPlayer(EPlayerColor.Green) + PlayerPrefs.GetString("Green_Name", "Green") + "[-]";
                PlayerSprite.sprite2D = SpritePlayerIcon_Green;
            } else if(mPlayersPlaying[value] == EPlayerColor.Red) {
                CurrentPlayerLabel.text = GameConstants.GetColorTagForPlayer(EPlayerColor.Red) + PlayerPrefs.GetString("Red_Name", "Red") + "[-]";
                PlayerSprite.sprite2D = SpritePlayerIcon_Red;
            } else if(mPlayersPlaying[value] == EPlayerColor.Yellow) {
                CurrentPlayerLabel.text = GameConstants.GetColorTagForPlayer(EPlayerColor.Yellow) + PlayerPrefs.GetString("Yellow_Name", "Yellow") + "[-]";
                PlayerSprite.sprite2D = SpritePlayerIcon_Yellow;
            }
        }
    }
    private List<EPlayerColor> mPlayersPlaying; // Ex: 1, 0, 2
    /// <summary>
    /// Per-player stat deltas holding only the stats touched so far; a missing key counts as zero
    /// change.
    /// </summary>
    private List<Dictionary<EStat, int>> mPlayersStatChanges; // Indice: PlayerIndex
    #endregion

    #region Online
    /// <summary>
    /// Question indices fixed in advance for online play, three or four long. It stays null
    /// offline, which makes the flow draw questions itself.
    /// </summary>
    private int[] mOnline_QuestionIndicesChosen;
    /// <summary>
    /// Rows parallel to mOnline_QuestionIndicesChosen: rows 0 and 1 hold three answer indices, rows
    /// 2 and 3 hold six.
    /// </summary>
    private int[][] mOnline_AnswerIndices;
    /// <summary>
    /// Number of stat decreases applied through OnlineDecreaseStat; CoWaitForStatsAndFinish polls
    /// it before writing the final stats.
    /// </summary>
    private int mOnlineStatDecreaseCounter;
    #endregion

    #region UI Behaviors
    /// <summary>
    /// UIButton of every option box, the three normal boxes first and then the love boxes, so
    /// enabling, disabling or resetting covers both panels in one loop.
    /// </summary>
    private List<UIButton> mButtons;
    /// <summary>
    /// Box treated as hovered. Update forces the hover back onto it and the confirm key clicks it.
    /// It starts as the first normal box.
    /// </summary>
    private GameObject mLastQuestionHovered;
    /// <summary>
    /// Object hovered when the confirm key went down; a click fires on key release only if the
    /// hovered object is still the same.
    /// </summary>
    private GameObject mKeyDownObjectToClick;
    /// <summary>
    /// While false, Update keeps the hover pinned to mLastQuestionHovered. It is cleared when
    /// options appear and set again when the answers lock.
    /// </summary>
    private bool AllowUnhoverFlag = true;
    /// <summary>
    /// Frame of the last advance call; a second call in the same frame is dropped.
    /// </summary>
    private int mSafeCheckLastFrame = -1;
    /// <summary>
    /// Frame of the last confirmed answer, shared by all nine Confirm methods, so only one answer
    /// per frame gets through.
    /// </summary>
    private int mSafeCheckAnswerLastFrame = -1;
    #endregion

    public PopQuizManager()
    {
    }

    #region Basic Unity Behaviors
    /// <summary>
    /// Gathers references and creates the lists that Start and the quiz flow rely on.
    /// BoxOptionsUiSprites must have at least one entry, since the initial hovered box is taken
    /// from index 0.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        // TypewriterEffect must sit on the same object as EventTextLabel; ResetEvent, called from
        // Start, uses it right away.
        mEventTypewriterText = EventTextLabel.GetComponent<TypewriterEffect>();

        this.mPlayersPlaying = new List<EPlayerColor>();
        this.mPlayersStatChanges = new List<Dictionary<EStat, int>>();

        this.mActiveOptions = new List<int>();
        this.mChosenLoveInterestsInLoveQuestion = new List<string>();

        // Normal boxes go in before love boxes, so mButtons has three plus six entries when both
        // arrays are full.
        this.mButtons = new List<UIButton>();
        for (int i = 0; i < this.BoxOptionsUiSprites.Length; ++i)
        {
            this.mButtons.Add(this.BoxOptionsUiSprites[i].GetComponent<UIButton>());
        }
        for (int i = 0; i < this.BoxLoveOptionsUiSprites.Length; ++i)
        {
            this.mButtons.Add(this.BoxLoveOptionsUiSprites[i].GetComponent<UIButton>());
        }
        this.mLastQuestionHovered = this.BoxOptionsUiSprites[0].gameObject;
    }

    /// <summary>
    /// Snapshots every PlayerPrefs key it wants to keep, wipes all PlayerPrefs, then writes back
    /// only the keys that held a real value. Any other keys, including stats and love-interest
    /// points from earlier runs, are gone when the quiz begins. It then builds the player list,
    /// loads localisation if needed and starts the quiz.
    /// </summary>
    private void Start()
    {
        // -1 and the empty string serve as "not stored" markers, so a key whose real value is -1
        // or empty is treated as missing and not written back.
        string GameMode = PlayerPrefs.GetString("GameMode", string.Empty);
        int Players = PlayerPrefs.GetInt("Players", -1);
        string lPlayerA = PlayerPrefs.GetString("Player1", string.Empty);
        string lPlayerB = PlayerPrefs.GetString("Player2", string.Empty);
        string lPlayerC = PlayerPrefs.GetString("Player3", string.Empty);
        string lPlayerD = PlayerPrefs.GetString("Player4", string.Empty);

        // Custom names and pronouns are restored below only when non-empty; the mPlayerIndex
        // setter then falls back to the colour word.
        Dictionary<string, string> customNamesDictionary = new Dictionary<string, string>();
        customNamesDictionary.Add("Blue_Name", PlayerPrefs.GetString("Blue_Name", string.Empty));
        customNamesDictionary.Add("Blue_Pronoun", PlayerPrefs.GetString("Blue_Pronoun", string.Empty));
        customNamesDictionary.Add("Green_Name", PlayerPrefs.GetString("Green_Name", string.Empty));
        customNamesDictionary.Add("Green_Pronoun", PlayerPrefs.GetString("Green_Pronoun", string.Empty));
        customNamesDictionary.Add("Red_Name", PlayerPrefs.GetString("Red_Name", string.Empty));
        customNamesDictionary.Add("Red_Pronoun", PlayerPrefs.GetString("Red_Pronoun", string.Empty));
        customNamesDictionary.Add("Yellow_Name", PlayerPrefs.GetString("Yellow_Name", string.Empty));
        customNamesDictionary.Add("Yellow_Pronoun", PlayerPrefs.GetString("Yellow_Pronoun", string.Empty));

        int EverLaunched = PlayerPrefs.GetInt("EverLaunched", -1);
        int PrologueWatched = PlayerPrefs.GetInt("PrologueWatched", -1);
        int PrologueWatched_DlcST = PlayerPrefs.GetInt("PrologueWatched_DlcST", -1);
        int PopQuizWatched = PlayerPrefs.GetInt("PopQuizWatched", -1);

        int MusicVolume = PlayerPrefs.GetInt("MusicVolume", -1);
        int SfxVolume = PlayerPrefs.GetInt("SfxVolume", -1);
        int VoiceVolume = PlayerPrefs.GetInt("VoiceVolume", -1);
        int VoiceEnabled = PlayerPrefs.GetInt("VoiceEnabled", -1);

        int WindowedModeCheck = PlayerPrefs.GetInt("WindowedMode", -1);
        int WindowedModeW = PlayerPrefs.GetInt("WindowedMode_W", -1);
        int WindowedModeH = PlayerPrefs.GetInt("WindowedMode_H", -1);
        int UnitySelectMonitor = PlayerPrefs.GetInt("UnitySelectMonitor", -1);
        int IsBlurDisabled = PlayerPrefs.GetInt("IsBlurDisabled", -1);

        // The default here is "English" rather than empty, so the check below always passes and
        // the key is written even if it was never set.
        string GameLanguage = PlayerPrefs.GetString("GameLanguage", "English");
        
        int VisitedShop = PlayerPrefs.GetInt("VisitedShop", -1);

        // From here on, only keys rewritten explicitly below survive.
        PlayerPrefs.DeleteAll();
        // Written on every quiz start, whatever was stored before.
        PlayerPrefs.SetInt("FirstLauch", 1);

        foreach (KeyValuePair<string, string> current in customNamesDictionary)
        {
            if (current.Value != string.Empty)
            {
                PlayerPrefs.SetString(current.Key, current.Value);
            }
        }
        if (GameMode != string.Empty)
        {
            PlayerPrefs.SetString("GameMode", GameMode);
        }
        if (Players != -1)
        {
            PlayerPrefs.SetInt("Players", Players);
        }
        // Slots are read Player1 to Player4 and empty ones skipped, so the position in
        // mPlayersPlaying is turn order. Each player gets a fresh stat-change dictionary at the
        // same index. Enum.Parse ignores case here and throws if the stored value is not an
        // EPlayerColor name.
        if (lPlayerA != string.Empty)
        {
            PlayerPrefs.SetString("Player1", lPlayerA);
            this.mPlayersPlaying.Add((EPlayerColor)Enum.Parse(typeof(EPlayerColor), lPlayerA, true));
            this.mPlayersStatChanges.Add(new Dictionary<EStat, int>());
        }
        if (lPlayerB != string.Empty)
        {
            PlayerPrefs.SetString("Player2", lPlayerB);
            this.mPlayersPlaying.Add((EPlayerColor)Enum.Parse(typeof(EPlayerColor), lPlayerB, true));
            this.mPlayersStatChanges.Add(new Dictionary<EStat, int>());
        }
        if (lPlayerC != string.Empty)
        {
            PlayerPrefs.SetString("Player3", lPlayerC);
            this.mPlayersPlaying.Add((EPlayerColor)Enum.Parse(typeof(EPlayerColor), lPlayerC, true));
            this.mPlayersStatChanges.Add(new Dictionary<EStat, int>());
        }
        if (lPlayerD != string.Empty)
        {
            PlayerPrefs.SetString("Player4", lPlayerD);
            this.mPlayersPlaying.Add((EPlayerColor)Enum.Parse(typeof(EPlayerColor), lPlayerD, true));
            this.mPlayersStatChanges.Add(new Dictionary<EStat, int>());
        }
        if (EverLaunched != -1)
        {
            PlayerPrefs.SetInt("EverLaunched", EverLaunched);
        }
        if (PrologueWatched != -1)
        {
            PlayerPrefs.SetInt("PrologueWatched", PrologueWatched);
        }
        if (PrologueWatched_DlcST != -1)
        {
            PlayerPrefs.SetInt("PrologueWatched_DlcST", PrologueWatched_DlcST);
        }
        if (PopQuizWatched != -1)
        {
            PlayerPrefs.SetInt("PopQuizWatched", PopQuizWatched);
        }
        if (MusicVolume != -1)
        {
            PlayerPrefs.SetInt("MusicVolume", MusicVolume);
        }
        if (SfxVolume != -1)
        {
            PlayerPrefs.SetInt("SfxVolume", SfxVolume);
        }
        if (VoiceVolume != -1)
        {
            PlayerPrefs.SetInt("VoiceVolume", VoiceVolume);
        }
        if (VoiceEnabled != -1)
        {
            PlayerPrefs.SetInt("VoiceEnabled", VoiceEnabled);
        }
        if (WindowedModeCheck != -1)
        {
            PlayerPrefs.SetInt("WindowedMode", WindowedModeCheck);
        }
        if (WindowedModeW != -1)
        {
            PlayerPrefs.SetInt("WindowedMode_W", WindowedModeW);
        }
        if (WindowedModeH != -1)
        {
            PlayerPrefs.SetInt("WindowedMode_H", WindowedModeH);
        }
        if (UnitySelectMonitor != -1)
        {
            PlayerPrefs.SetInt("UnitySelectMonitor", UnitySelectMonitor);
        }
        if (IsBlurDisabled != -1)
        {
            PlayerPrefs.SetInt("IsBlurDisabled", IsBlurDisabled);
        }
        if (GameLanguage != string.Empty)
        {
            PlayerPrefs.SetString("GameLanguage", GameLanguage);
        }
        if (VisitedShop != -1)
        {
            PlayerPrefs.SetInt("VisitedShop", VisitedShop);
        }

        // A mismatch is only logged; the quiz continues with the players actually found.
        if (Players != this.mPlayersPlaying.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Player number mismatch: " + Players + " vs " + this.mPlayersPlaying.Count, true);
        }

        // When the inspector array is null, the stickers are rebuilt from QuizStickersParent's
        // children.
        if (QuizStickers == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR, pop quiz stickers not set.", false, true);
            SetStickers();
        }

        // Other languages load a localisation bundle first; if loading fails, the error is logged
        // and the quiz still continues.
        if (GeneralManager.Instance.GameLanguage != ELanguage.English)
        {
            if (!LocalizationBundleLoader.LoadLocalizationBundle_PopQuiz())
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR LOADING LOCALIZATION TEXTURES!", true);
            }
        }

        this.mLastSelected = 0;
        this.mQuestionIndex = 0;

        // Hides the panel and rewinds the text before the first question starts.
        this.ResetEvent();

        // Offline play starts at once. Online play with a local player waits for
        // CoOnlineInitialDelay. Online play without a local player logs the problem and falls back
        // to a local start.
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            this.L_StartQuiz();
        }
        else if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            StartCoroutine(CoOnlineInitialDelay());
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! LocalOnlinePlayer not set.", false, true);
            this.L_StartQuiz();
        }

        AudioController.Play("PopQuiz_IntroStart");
    }

    /// <summary>
    /// Sizes QuizStickers to the child count and fills it in hierarchy order; for example, four
    /// children give a four-entry array with child 0 first.
    /// </summary>
    public void SetStickers()
    {
        QuizStickers = new GameObject[QuizStickersParent.childCount];
        for (int i = 0; i < QuizStickersParent.childCount; i++)
        {
            QuizStickers[i] = QuizStickersParent.GetChild(i).gameObject;
        }
    }

    /// <summary>
    /// Waits one second of scaled time, then asks the local online player to start the quiz;
    /// LocalOnlinePlayer must still be set at that point.
    /// </summary>
    private System.Collections.IEnumerator CoOnlineInitialDelay()
    {
        yield return new WaitForSeconds(1f);
        GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndStartPopQuiz();
    }

    /// <summary>
    /// Hides the panel, rewinds the typewriter and clears mEventActive, so Update stops handling
    /// advance and confirm input.
    /// </summary>
    public void ResetEvent()
    {
        this.EventContainer.SetActive(false);
        this.mEventActive = false;
        this.mEventTypewriterText.ResetToBeginning();
    }

    /// <summary>
    /// Draws every question of an online quiz and the order of its visible answers in one go. The
    /// results come back as out parameters in the order Online_SetPrecalculatedQuestionIndices
    /// takes them. Questions 1 and 2 are non-love, question 3 is love, and question 4 is love only
    /// with DlcST; otherwise question 4 and its answers are all 0. Each draw skips earlier picks
    /// through RepeatChecker rather than through mQuestioned.
    /// </summary>
    public void Online_PrecalculateQuestionIndices(out int aQuestionIndex1, out int aAnswerIndex1_1, out int aAnswerIndex1_2, out int aAnswerIndex1_3, out int aQuestionIndex2, out int aAnswerIndex2_1, out int aAnswerIndex2_2, out int aAnswerIndex2_3, out int aQuestionIndex3, out int aAnswerIndex3_1, out int aAnswerIndex3_2, out int aAnswerIndex3_3, out int aAnswerIndex3_4, out int aAnswerIndex3_5, out int aAnswerIndex3_6, out int aQuestionIndex4, out int aAnswerIndex4_1, out int aAnswerIndex4_2, out int aAnswerIndex4_3, out int aAnswerIndex4_4, out int aAnswerIndex4_5, out int aAnswerIndex4_6) //With DlcST
    {
        // Creates the asked lists if they are absent; L_StartQuiz later replaces both with new
        // empty lists.
        if (this.mQuestioned == null)
        {
            this.mQuestioned = new List<int>();
            this.mQuestionedVariants = new List<int>();
        }
        // Gathers the drawn question indices plus their variations; passing it as the override
        // makes GetQuestionIndex skip all of them.
        List<int> RepeatChecker = new List<int> { }; //Q0, A0_1, A0_2, A0_3
        aQuestionIndex1 = this.GetQuestionIndex(false);
        // Fisher–Yates shuffle of the option indices: n runs down from count-1, and each position
        // swaps with a random position at or below it. The first three entries become the visible
        // answers, so the question needs at least three options.
        List<int> OptionShuffler = new List<int>();
        for (int i = 0; i < this.PopQuizQuestions[aQuestionIndex1].Options.Length; ++i)
        {
            OptionShuffler.Add(i);
        }
        int OptionShufflerLength = OptionShuffler.Count;
        while (OptionShufflerLength > 1)
        {
            OptionShufflerLength--;
            // Random.Range with int arguments excludes its maximum, so j falls in
            // 0..OptionShufflerLength inclusive.
            int j = UnityEngine.Random.Range(0, (OptionShufflerLength + 1));
            int Value = OptionShuffler[j];
            OptionShuffler[j] = OptionShuffler[OptionShufflerLength];
            OptionShuffler[OptionShufflerLength] = Value;
        }
        aAnswerIndex1_1 = OptionShuffler[0];
        aAnswerIndex1_2 = OptionShuffler[1];
        aAnswerIndex1_3 = OptionShuffler[2];
        RepeatChecker.Add(aQuestionIndex1);
        // The variations of question 1 are excluded too, so question 2 cannot be a variant of it.
        if (this.PopQuizQuestions[aQuestionIndex1].VariationQuestions != null && this.PopQuizQuestions[aQuestionIndex1].VariationQuestions.Length > 0)
        {
            for (int i = 0; i < this.PopQuizQuestions[aQuestionIndex1].VariationQuestions.Length; ++i)
            {
                if (!RepeatChecker.Contains(this.PopQuizQuestions[aQuestionIndex1].VariationQuestions[i]))
                {
                    RepeatChecker.Add(this.PopQuizQuestions[aQuestionIndex1].VariationQuestions[i]);
                }
            }
        }
        // The second draw skips question 1 and its variations.
        aQuestionIndex2 = this.GetQuestionIndex(false, RepeatChecker);
        OptionShuffler.Clear();
        for (int i = 0; i < this.PopQuizQuestions[aQuestionIndex2].Options.Length; ++i)
        {
            OptionShuffler.Add(i);
        }
        OptionShufflerLength = OptionShuffler.Count;
        while (OptionShufflerLength > 1)
        {
            OptionShufflerLength--;
            int k = UnityEngine.Random.Range(0, (OptionShufflerLength + 1));
            int Value = OptionShuffler[k];
            OptionShuffler[k] = OptionShuffler[OptionShufflerLength];
            OptionShuffler[OptionShufflerLength] = Value;
        }
        aAnswerIndex2_1 = OptionShuffler[0];
        aAnswerIndex2_2 = OptionShuffler[1];
        aAnswerIndex2_3 = OptionShuffler[2];
        RepeatChecker.Add(aQuestionIndex2);
        if (this.PopQuizQuestions[aQuestionIndex2].VariationQuestions != null && this.PopQuizQuestions[aQuestionIndex2].VariationQuestions.Length > 0)
        {
            for (int i = 0; i < this.PopQuizQuestions[aQuestionIndex2].VariationQuestions.Length; ++i)
            {
                if (!RepeatChecker.Contains(this.PopQuizQuestions[aQuestionIndex2].VariationQuestions[i]))
                {
                    RepeatChecker.Add(this.PopQuizQuestions[aQuestionIndex2].VariationQuestions[i]);
                }
            }
        }
        //Make sure the third is love.
        aQuestionIndex3 = this.GetQuestionIndex(true, RepeatChecker);
        OptionShuffler.Clear();
        OptionShuffler = CheckSelectAprropiateAnswers(aQuestionIndex3, true);
        OptionShufflerLength = OptionShuffler.Count;
        while (OptionShufflerLength > 1)
        {
            OptionShufflerLength--;
            int k = UnityEngine.Random.Range(0, (OptionShufflerLength + 1));
            int Value = OptionShuffler[k];
            OptionShuffler[k] = OptionShuffler[OptionShufflerLength];
            OptionShuffler[OptionShufflerLength] = Value;
        }
        // With fewer than six usable answers, the error is logged and every answer index of this
        // question is sent as 0.
        if (OptionShuffler.Count < 6)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR choosing popquiz answers.", true);
            aAnswerIndex3_1 = 0;
            aAnswerIndex3_2 = 0;
            aAnswerIndex3_3 = 0;
            aAnswerIndex3_4 = 0;
            aAnswerIndex3_5 = 0;
            aAnswerIndex3_6 = 0;
        }
        else
        {
            aAnswerIndex3_1 = OptionShuffler[0];
            aAnswerIndex3_2 = OptionShuffler[1];
            aAnswerIndex3_3 = OptionShuffler[2];
            aAnswerIndex3_4 = OptionShuffler[3];
            aAnswerIndex3_5 = OptionShuffler[4];
            aAnswerIndex3_6 = OptionShuffler[5];
        }
        RepeatChecker.Add(aQuestionIndex3);
        // A fourth, love question is drawn only when the DlcST expansion is active.
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            //Make sure the fourth is love.
            aQuestionIndex4 = this.GetQuestionIndex(true, RepeatChecker);
            OptionShuffler.Clear();
            OptionShuffler = CheckSelectAprropiateAnswers(aQuestionIndex4, true);
            OptionShufflerLength = OptionShuffler.Count;
            while (OptionShufflerLength > 1)
            {
                OptionShufflerLength--;
                int k = UnityEngine.Random.Range(0, (OptionShufflerLength + 1));
                int Value = OptionShuffler[k];
                OptionShuffler[k] = OptionShuffler[OptionShufflerLength];
                OptionShuffler[OptionShufflerLength] = Value;
            }
            if (OptionShuffler.Count < 6)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR choosing popquiz answers.", true);
                aAnswerIndex4_1 = 0;
                aAnswerIndex4_2 = 0;
                aAnswerIndex4_3 = 0;
                aAnswerIndex4_4 = 0;
                aAnswerIndex4_5 = 0;
                aAnswerIndex4_6 = 0;
            }
            else
            {
                aAnswerIndex4_1 = OptionShuffler[0];
                aAnswerIndex4_2 = OptionShuffler[1];
                aAnswerIndex4_3 = OptionShuffler[2];
                aAnswerIndex4_4 = OptionShuffler[3];
                aAnswerIndex4_5 = OptionShuffler[4];
                aAnswerIndex4_6 = OptionShuffler[5];
            }
            RepeatChecker.Add(aQuestionIndex4);
        }
        else
        {
            aQuestionIndex4 = 0;
            aAnswerIndex4_1 = 0;
            aAnswerIndex4_2 = 0;
            aAnswerIndex4_3 = 0;
            aAnswerIndex4_4 = 0;
            aAnswerIndex4_5 = 0;
            aAnswerIndex4_6 = 0;
        }
    }

    /// <summary>
    /// Stores the precalculated draw so the quiz flow replays it instead of drawing at random.
    /// Arrays are sized four with DlcST and three otherwise, so without DlcST the question-4
    /// arguments are ignored. Once mOnline_QuestionIndicesChosen is non-null, L_StartQuiz,
    /// CoShowQuestionFeedbackAndAdvance and L_AdvanceStepPopQuiz all read from these arrays.
    /// </summary>
    public void Online_SetPrecalculatedQuestionIndices(int aQuestionIndex1, int aAnswerIndex1_1, int aAnswerIndex1_2, int aAnswerIndex1_3, int aQuestionIndex2, int aAnswerIndex2_1, int aAnswerIndex2_2, int aAnswerIndex2_3, int aQuestionIndex3, int aAnswerIndex3_1, int aAnswerIndex3_2, int aAnswerIndex3_3, int aAnswerIndex3_4, int aAnswerIndex3_5, int aAnswerIndex3_6, int aQuestionIndex4, int aAnswerIndex4_1, int aAnswerIndex4_2, int aAnswerIndex4_3, int aAnswerIndex4_4, int aAnswerIndex4_5, int aAnswerIndex4_6)
    {
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            this.mOnline_QuestionIndicesChosen = new int[4]; // 3 or 4
            this.mOnline_AnswerIndices = new int[4][];
        }
        else
        {
            this.mOnline_QuestionIndicesChosen = new int[3]; // 3 or 4
            this.mOnline_AnswerIndices = new int[3][];
        }

        this.mOnline_QuestionIndicesChosen[0] = aQuestionIndex1;
        this.mOnline_AnswerIndices[0] = new int[3];
        this.mOnline_AnswerIndices[0][0] = aAnswerIndex1_1;
        this.mOnline_AnswerIndices[0][1] = aAnswerIndex1_2;
        this.mOnline_AnswerIndices[0][2] = aAnswerIndex1_3;
        
        this.mOnline_QuestionIndicesChosen[1] = aQuestionIndex2;
        this.mOnline_AnswerIndices[1] = new int[3];
        this.mOnline_AnswerIndices[1][0] = aAnswerIndex2_1;
        this.mOnline_AnswerIndices[1][1] = aAnswerIndex2_2;
        this.mOnline_AnswerIndices[1][2] = aAnswerIndex2_3;

        this.mOnline_QuestionIndicesChosen[2] = aQuestionIndex3;
        this.mOnline_AnswerIndices[2] = new int[6];
        this.mOnline_AnswerIndices[2][0] = aAnswerIndex3_1;
        this.mOnline_AnswerIndices[2][1] = aAnswerIndex3_2;
        this.mOnline_AnswerIndices[2][2] = aAnswerIndex3_3;
        this.mOnline_AnswerIndices[2][3] = aAnswerIndex3_4;
        this.mOnline_AnswerIndices[2][4] = aAnswerIndex3_5;
        this.mOnline_AnswerIndices[2][5] = aAnswerIndex3_6;

        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            this.mOnline_QuestionIndicesChosen[3] = aQuestionIndex4;
            this.mOnline_AnswerIndices[3] = new int[6];
            this.mOnline_AnswerIndices[3][0] = aAnswerIndex4_1;
            this.mOnline_AnswerIndices[3][1] = aAnswerIndex4_2;
            this.mOnline_AnswerIndices[3][2] = aAnswerIndex4_3;
            this.mOnline_AnswerIndices[3][3] = aAnswerIndex4_4;
            this.mOnline_AnswerIndices[3][4] = aAnswerIndex4_5;
            this.mOnline_AnswerIndices[3][5] = aAnswerIndex4_6;
        }
    }

    /// <summary>
    /// Picks a random unasked question whose IsLoveQuestion matches aLoveQuestion, among indices
    /// below GetQuestionIndexLimitToCheck. For example, with a limit of 6, mQuestioned {2} and
    /// variants {4}, the candidates are {0,1,3,5}; after shuffling, the first candidate of the
    /// right kind is returned. If none matches, it returns 0.
    /// </summary>
    private int GetQuestionIndex(bool aLoveQuestion, List<int> aQuestionedOverride = null)
    {
        int chosenQuestion = 0;
        List<int> rndOptions = new List<int>();
        for (int i = 0; i < GetQuestionIndexLimitToCheck(); ++i)
        {
        // With an override list, mQuestioned and mQuestionedVariants are not consulted; only the
        // given list excludes indices.
        if (aQuestionedOverride == null)
        {
            if (!this.mQuestioned.Contains(i) && !this.mQuestionedVariants.Contains(i))
            {
                rndOptions.Add(i);
            }
        }
        else
        {
            if (!aQuestionedOverride.Contains(i))
            {
                rndOptions.Add(i);
            }
        }
        }

        // Knuth shuffle
        int n = rndOptions.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int value = rndOptions[k];
            rndOptions[k] = rndOptions[n];
            rndOptions[n] = value;
        }

        // Because the candidates are already shuffled, taking the first match picks uniformly
        // among matching questions.
        for (int i = 0; i < rndOptions.Count; ++i)
        {
            if(aLoveQuestion == this.PopQuizQuestions[rndOptions[i]].IsLoveQuestion)
            {
                chosenQuestion = rndOptions[i];
                break;
            }
        }
        return chosenQuestion;
    }

    /// <summary>
    /// Starts a fresh run. It empties the asked lists, clears the current player (which empties the
    /// label and icon), then takes the first question: a random non-love draw offline, or row 0 of
    /// the precalculated indices online.
    /// </summary>
    public void L_StartQuiz()
    {
        this.mQuestioned = new List<int>();
        this.mQuestionedVariants = new List<int>();
        this.mPlayerIndex = -1;

        //Choose first question
        if(this.mOnline_QuestionIndicesChosen == null)
        {
            this.mQuestionIndex = this.GetQuestionIndex(false);
        }
        else
        {
            this.mQuestionIndex = this.mOnline_QuestionIndicesChosen[0];
        }

        //Finish
        if (this.mQuestionIndex <= -1)
        {
            this.mEventActive = false;
            ComputeAndWriteStatChanges();
            FaderManager.Instance.FadeOutAndLoadScene(10f, "InGame_School", true, false);
        }

        //Start
        else
        {
            this.StartQuestion(this.mQuestionIndex);
        }
    }

    /// <summary>
    /// Records the question and its variations before showing it, so later local draws skip them
    /// and the precalculated answer row is found at mQuestioned.Count - 1. It then resets the panel
    /// to the text step and types the question text.
    /// </summary>
    private void StartQuestion(int aEventIndex)
    {
        this.mQuestioned.Add(aEventIndex);
        if (this.PopQuizQuestions[aEventIndex].VariationQuestions != null && this.PopQuizQuestions[aEventIndex].VariationQuestions.Length > 0)
        {
            for (int i = 0; i < this.PopQuizQuestions[aEventIndex].VariationQuestions.Length; ++i)
            {
                this.mQuestionedVariants.Add(this.PopQuizQuestions[aEventIndex].VariationQuestions[i]);
            }
        }

        this.EventContainer.SetActive(true);
        this.mEventActive = true;
        this.Options3Container.SetActive(false);
        this.LoveOptions6Container.SetActive(false);
        // Re-enables the option buttons, which the previous feedback step had disabled.
        this.EnableOrDisableButtons(true);
        this.mEventIndexActive = aEventIndex;
        this.mActiveQuestionIsLove = this.PopQuizQuestions[this.mEventIndexActive].IsLoveQuestion;
        this.mShowedOptions = false;
        this.NextTextIcon.SetActive(true);

        // All stickers are hidden first, so only the current question's sticker, if it has one,
        // stays visible.
        for (int i = 0; i < this.QuizStickers.Length; ++i)
        {
            this.QuizStickers[i].SetActive(false);
        }
        if (this.PopQuizQuestions[this.mEventIndexActive].Sticker != null)
        {
            this.PopQuizQuestions[this.mEventIndexActive].Sticker.SetActive(true);
        }

        this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].GetText(), this.EventTextLabel);
        this.mEventTypewriterText.ResetToBeginningAndPlay();
    }

    /// <summary>
    /// Applies one player's answer: it highlights the box, records the love interest on love
    /// questions, and adds stat and love points. Then it passes the turn to the next player or,
    /// after the last player, starts the feedback coroutine. aOption is the box position, mapped to
    /// the option through mActiveOptions.
    /// </summary>
    public void L_ConfirmPopQuizAnswer(int aPlayerIndex, int aOption)
    {
        if (!this.PopQuizQuestions[this.mEventIndexActive].IsLoveQuestion)
        {
            this.SetEventOption(aOption);
        }
        else
        {
            // When aOption is valid, SetEventLoveOption stores it in mSelectedEventOption, so the
            // name recorded next belongs to the box just confirmed; only the option's first name
            // is kept.
            this.SetEventLoveOption(aOption);
            if (this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[this.mSelectedEventOption]].LoveInterests.Length > 0)
            {
                this.mChosenLoveInterestsInLoveQuestion.Add(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[this.mSelectedEventOption]].LoveInterests[0]);//Always first chars of loveinterests. 
            }
        }

        // The clamp keeps a non-love box index within the three boxes; for example, 4 becomes 2.
        this.mSelectedEventOption = aOption;
        if (!this.PopQuizQuestions[this.mEventIndexActive].IsLoveQuestion && this.mSelectedEventOption > 2)
        {
            this.mSelectedEventOption = 2;
        }
        // The next player's arrow starts on the same box.
        this.mLastSelected = aOption;

        // Assigning through the property also switches the name label and icon to this player.
        this.mPlayerIndex = aPlayerIndex;
        // The chosen option's stat gains 2, and its named love interests gain 3 on a love question
        // or 1 otherwise.
        this.RaiseAndDecreaseStats(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[this.mSelectedEventOption]].StatToRaise);
        this.RaiseLoveInterest(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[this.mSelectedEventOption]].LoveInterests, this.PopQuizQuestions[this.mEventIndexActive].IsLoveQuestion);
        
        // With three players, indices 0 and 1 pass the turn on, while index 2 is the last and
        // starts the feedback step.
        if (this.mPlayerIndex < this.mPlayersPlaying.Count - 1)
        {
            if (GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null)
            {
                GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
            }

            // next player answers
            this.mPlayerIndex++;
            this.InitOptionArrow();
        }
        else
        {
            this.OptionArrow.enabled = false;

            StartCoroutine(CoShowQuestionFeedbackAndAdvance());
        }
    }

    /// <summary>
    /// Locks input, shows the stat icon or sticker for every visible box at once, and waits 2.8
    /// seconds. It then clears turn state and either starts the next question or ends the quiz.
    /// </summary>
    private System.Collections.IEnumerator CoShowQuestionFeedbackAndAdvance()
    {
        // Setting AllowUnhoverFlag stops Update from pinning the hover. Resetting the buttons and
        // clearing the UI camera's hovered and selected objects leaves no box highlighted during
        // the feedback.
        this.AllowUnhoverFlag = true;
        this.UnhoverButtons();
        this.EnableOrDisableButtons(false);
        UICamera.SetHoveredObjectToNull();
        UICamera.selectedObject = null;

        if (!this.PopQuizQuestions[this.mEventIndexActive].IsLoveQuestion)
        {
            this.ActivateStatFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[0]].StatToRaise, this.StatFeedbackSprites[0], this.StatFeedbackReferences[0]);
            this.ActivateStatFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[1]].StatToRaise, this.StatFeedbackSprites[1], this.StatFeedbackReferences[1]);
            this.ActivateStatFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[2]].StatToRaise, this.StatFeedbackSprites[2], this.StatFeedbackReferences[2]);
        }
        else
        {
            // Love feedback reads LoveInterests[0] of each of the six visible options, so each of
            // those options must name at least one character.
            this.ActivateLoveFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[0]].LoveInterests[0], this.LoveFeedbackSprites[0], this.LoveFeedbackReferences[0]);
            this.ActivateLoveFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[1]].LoveInterests[0], this.LoveFeedbackSprites[1], this.LoveFeedbackReferences[1]);
            this.ActivateLoveFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[2]].LoveInterests[0], this.LoveFeedbackSprites[2], this.LoveFeedbackReferences[2]);
            this.ActivateLoveFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[3]].LoveInterests[0], this.LoveFeedbackSprites[3], this.LoveFeedbackReferences[3]);
            this.ActivateLoveFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[4]].LoveInterests[0], this.LoveFeedbackSprites[4], this.LoveFeedbackReferences[4]);
            this.ActivateLoveFeedbackFx(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[5]].LoveInterests[0], this.LoveFeedbackSprites[5], this.LoveFeedbackReferences[5]);
        }

        yield return new WaitForSeconds(2.8f);
        this.mPlayerIndex = -1;
        this.mLastSelected = 0;
        
        this.OptionArrow.enabled = false;
        this.Options3Container.SetActive(false);
        this.LoveOptions6Container.SetActive(false);
        this.EnableOrDisableButtons(true);
        
        //Choose next question
        bool lEndQuiz = false;
        // The next draw is a love question once mQuestioned.Count reaches the total minus the love
        // count. For example, if the totals were 4 questions with 2 love, counts 0 and 1 draw
        // non-love questions and counts 2 and 3 draw love questions.
        if (this.mQuestioned.Count < GameConstants.GetPopQuizTotalQuestions())
        {
            // The precalculated array is used while it has an entry at index Count; past its end
            // (for example, a three-entry array after three questions) the flow falls back to a
            // local draw.
            if(this.mOnline_QuestionIndicesChosen == null || this.mOnline_QuestionIndicesChosen.Length <= this.mQuestioned.Count)
            {
                this.mQuestionIndex = this.GetQuestionIndex(this.mQuestioned.Count >= GameConstants.GetPopQuizTotalQuestions() - GameConstants.GetPopQuizLoveQuestions());
            }
            else
            {
                this.mQuestionIndex = this.mOnline_QuestionIndicesChosen[this.mQuestioned.Count];
            }

            if (this.mQuestionIndex <= -1)
            {
                lEndQuiz = true;
            }
        }
        else
        {
            lEndQuiz = true;
        }

        //Finish
        if (lEndQuiz)
        {
            this.mEventActive = false;
            // PopQuizWatched is saved before leaving. Offline stats are written at once; online,
            // they are written after CoWaitForStatsAndFinish sees every decrease.
            PlayerPrefs.SetInt("PopQuizWatched", 1);

            if (!GeneralManager.Instance.IsInOnlineMode)
            {
                ComputeAndWriteStatChanges();
                FaderManager.Instance.FadeOutAndLoadScene(10f, "InGame_School", true, false);
            }
            else
            {
                StartCoroutine(CoWaitForStatsAndFinish());
            }
        }

        //Start
        else
        {
            AudioController.Play("PopQuiz_NextQuestion");
            this.StartQuestion(this.mQuestionIndex);
        }
    }

    /// <summary>
    /// Drops a second call in the same frame. It routes the advance through the local online player
    /// when one exists and otherwise calls L_AdvanceStepPopQuiz directly.
    /// </summary>
    public void AdvanceStepPopQuiz()
    {
        if (this.mSafeCheckLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckLastFrame = Time.frameCount;

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepPopQuiz();
        }
        else
        {
            this.L_AdvanceStepPopQuiz();
        }
    }

    /// <summary>
    /// Completes the typing, then reveals the options the first time it runs for a question; later
    /// calls only complete the text. Because both happen in one call, a single advance while the
    /// text is typing both finishes it and shows the options.
    /// </summary>
    public void L_AdvanceStepPopQuiz()
    {
        //If typing, then finish typing, or else, continue
        this.mEventTypewriterText.Finish();

        //Options step show, if not shown before
        if (!this.mShowedOptions)
        {
            if (GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null)
            {
                GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
            }

            this.mShowedOptions = true;
            this.NextTextIcon.SetActive(false);

            // Turns start with player 0; mPlayerIndex is -1 here after L_StartQuiz or the reset in
            // the feedback step.
            if (this.mPlayerIndex == -1)
            {
                this.mPlayerIndex = 0;
            }
            // From now on, Update keeps the hover pinned to an option box.
            this.AllowUnhoverFlag = false;

            if (this.mActiveQuestionIsLove)
            {
                this.LoveOptions6Container.SetActive(true);
                this.Options3Container.SetActive(false);
                // The first box of the active panel becomes the hovered box, so the confirm key
                // has a target before the pointer moves.
                this.mLastQuestionHovered = this.BoxLoveOptionsUiSprites[0].gameObject;
            }
            else
            {
                this.LoveOptions6Container.SetActive(false);
                this.Options3Container.SetActive(true);
                this.mLastQuestionHovered = this.BoxOptionsUiSprites[0].gameObject;
            }

            this.mActiveOptions.Clear();
            // Offline draw: usable options are shuffled and the first three, or six for love
            // questions, are shown. The list must therefore hold at least that many entries.
            if(this.mOnline_AnswerIndices == null)
            {
                List<int> RndOptions = CheckSelectAprropiateAnswers(this.mEventIndexActive, this.mActiveQuestionIsLove);
                int RndOptionsLength = RndOptions.Count;
                while (RndOptionsLength > 1)
                {
                    RndOptionsLength--;
                    int k = UnityEngine.Random.Range(0, (RndOptionsLength + 1));
                    int Value = RndOptions[k];
                    RndOptions[k] = RndOptions[RndOptionsLength];
                    RndOptions[RndOptionsLength] = Value;
                }

                this.mActiveOptions.Add(RndOptions[0]);
                this.mActiveOptions.Add(RndOptions[1]);
                this.mActiveOptions.Add(RndOptions[2]);
                if (this.mActiveQuestionIsLove)
                {
                    this.mActiveOptions.Add(RndOptions[3]);
                    this.mActiveOptions.Add(RndOptions[4]);
                    this.mActiveOptions.Add(RndOptions[5]);
                }
            }
            else
            {
                // The row is Count - 1 because StartQuestion has already added the current
                // question to mQuestioned; for the first question, Count is 1 and row 0 is read.
                this.mActiveOptions.Add(this.mOnline_AnswerIndices[this.mQuestioned.Count - 1][0]);
                this.mActiveOptions.Add(this.mOnline_AnswerIndices[this.mQuestioned.Count - 1][1]);
                this.mActiveOptions.Add(this.mOnline_AnswerIndices[this.mQuestioned.Count - 1][2]);
                if (this.mActiveQuestionIsLove && this.mOnline_AnswerIndices[this.mQuestioned.Count - 1].Length > 3)
                {
                    this.mActiveOptions.Add(this.mOnline_AnswerIndices[this.mQuestioned.Count - 1][3]);
                    this.mActiveOptions.Add(this.mOnline_AnswerIndices[this.mQuestioned.Count - 1][4]);
                    this.mActiveOptions.Add(this.mOnline_AnswerIndices[this.mQuestioned.Count - 1][5]);
                }
            }

            if (!this.mActiveQuestionIsLove)
            {
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[0]].GetTextOption(), this.EventTextOptionsLabels[0]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[1]].GetTextOption(), this.EventTextOptionsLabels[1]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[2]].GetTextOption(), this.EventTextOptionsLabels[2]);
            }
            else
            {
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[0]].GetTextOption(), this.EventTextLoveOptionsLabels[0]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[1]].GetTextOption(), this.EventTextLoveOptionsLabels[1]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[2]].GetTextOption(), this.EventTextLoveOptionsLabels[2]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[3]].GetTextOption(), this.EventTextLoveOptionsLabels[3]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[4]].GetTextOption(), this.EventTextLoveOptionsLabels[4]);
                this.TransferEventTextToLabel(this.PopQuizQuestions[this.mEventIndexActive].Options[this.mActiveOptions[5]].GetTextOption(), this.EventTextLoveOptionsLabels[5]);
            }
            // Colours and places the arrow for the first player to answer.
            this.InitOptionArrow();
        }
    }

    /// <summary>
    /// Returns the option indices that may be shown. For non-love questions this is every index in
    /// order. For love questions it keeps only options whose names all match, once uppercased, an
    /// entry of GetLovableNpcs, so an option with an empty LoveInterests array is dropped. It then
    /// moves options naming recently chosen characters to the back.
    /// </summary>
    private List<int> CheckSelectAprropiateAnswers(int aQuestionIndex, bool aIsLoveQuestion)
    {
        List<int> lAppropriateOptionIndices = new List<int>();

        for (int i = 0; i < this.PopQuizQuestions[aQuestionIndex].Options.Length; i++)
        {
            //check if ot a valid answer
            if (aIsLoveQuestion)
            {
                //All answers must have a lovable NPC.
                string[] lLovable = GameConstants.GetLovableNpcs();
                string[] lQuestionLoves = this.PopQuizQuestions[aQuestionIndex].Options[i].LoveInterests;
                bool lAppropriateAnswer = false;
                for (int a = 0; a < lQuestionLoves.Length; a++)
                {
                    lAppropriateAnswer = false;
                    for (int l = 0; l < lLovable.Length; l++)
                    {
                        if (lQuestionLoves[a].ToUpper() == lLovable[l])
                        {
                            lAppropriateAnswer = true;//just 1 might be okay
                            break;
                        }
                    }
                    if (!lAppropriateAnswer)
                    {
                        break;//if not lovable, break loop and don't append
                    }
                }
                // lAppropriateAnswer stays false when the name array is empty or any name is not
                // lovable, and such options are skipped.
                if (!lAppropriateAnswer)
                {
                    continue;
                }
            }

            //append into options for random shuffle
            lAppropriateOptionIndices.Add(i);
        }

        //check if it repeats with the previous NPCs or variations.
        if (aIsLoveQuestion && this.mChosenLoveInterestsInLoveQuestion.Count > 0)
        {
            List<int> lFirstPref = new List<int>();
            List<int> lSecondPref = new List<int>();

            for (int i = 0; i < lAppropriateOptionIndices.Count; i++)
            {
                string[] lQuestionLoves = this.PopQuizQuestions[aQuestionIndex].Options[lAppropriateOptionIndices[i]].LoveInterests;

                bool lAppropriateAnswer = true;
                for (int a = 0; a < lQuestionLoves.Length; a++)
                {
                    for (int k = 0; k < this.mChosenLoveInterestsInLoveQuestion.Count; k++)
                    {
                        if (lQuestionLoves[a].ToUpper() == this.mChosenLoveInterestsInLoveQuestion[k].ToUpper())
                        {
                            lAppropriateAnswer = false;//loving 2 recently
                            break;
                        }
                    }
                    if (!lAppropriateAnswer)
                    {
                        break;
                    }
                }
                if (lAppropriateAnswer)
                {
                    lFirstPref.Add(lAppropriateOptionIndices[i]);
                }
                else
                {
                    lSecondPref.Add(lAppropriateOptionIndices[i]);
                }
            }
            // First-preference options keep their original order; callers shuffle the result.
            lAppropriateOptionIndices = new List<int>();
            for (int i = 0; i < lFirstPref.Count; i++)
            {
                lAppropriateOptionIndices.Add(lFirstPref[i]);
            }
            while (lAppropriateOptionIndices.Count < 6 && lSecondPref.Count > 0)
            {
                int RndOption = UnityEngine.Random.Range(0, lSecondPref.Count);
                lAppropriateOptionIndices.Add(lSecondPref[RndOption]);
                lSecondPref.RemoveAt(RndOption);
            }
        }

        return lAppropriateOptionIndices;
    }

    /// <summary>
    /// Adds 2 to the raised stat of the current player; for example, picking the same stat twice
    /// gives +4. Offline, a different stat is lowered by 1 right away. Online, only the server asks
    /// the local online player to choose the decrease, and other peers skip it here.
    /// </summary>
    private void RaiseAndDecreaseStats(EStat aStatToRaise)
    {
        int lTemp;
        if (this.mPlayersStatChanges[this.mPlayerIndex].TryGetValue(aStatToRaise, out lTemp))
        {
            this.mPlayersStatChanges[this.mPlayerIndex][aStatToRaise] = (lTemp + 2);
        }
        else
        {
            this.mPlayersStatChanges[this.mPlayerIndex].Add(aStatToRaise, +2);
        }

        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            EStat lStatToDecrease = (EStat)this.GetStatEnumToDecrease(this.mPlayerIndex, (int)aStatToRaise);
            if (this.mPlayersStatChanges[this.mPlayerIndex].TryGetValue(lStatToDecrease, out lTemp))
            {
                this.mPlayersStatChanges[this.mPlayerIndex][lStatToDecrease] = (lTemp - 1);
            }
            else
            {
                this.mPlayersStatChanges[this.mPlayerIndex].Add(lStatToDecrease, -1);
            }
        }
        else if (GeneralManager.Instance.LocalOnlinePlayer != null && GeneralManager.Instance.LocalOnlinePlayer.isServer)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_PopQuizChooseAndDecreaseStat(this.mPlayerIndex, (int)aStatToRaise);
        }
    }

    /// <summary>
    /// Chooses a stat to lower by 1 among the first five stat values, skipping aExcludedStatEnum.
    /// Stats whose accumulated change is zero, negative or missing are the candidates. For example,
    /// if stat 0 was just raised and stat 1 is at +2, the choice is random among 2, 3 and 4.
    /// </summary>
    public int GetStatEnumToDecrease(int aPlayerIndex, int aExcludedStatEnum)
    {
        List<EStat> lPossibleValues = new List<EStat>();
        for (int i = 0; i < 5; ++i)
        {
            if (aExcludedStatEnum == i)
            {
                continue;
            }

            bool lValueStillPositive = false;
            int lTemp;
            if (this.mPlayersStatChanges[aPlayerIndex].TryGetValue((EStat)i, out lTemp))
            {
                // lValueStillPositive is true when the change is zero or below, so stats already
                // above zero are not candidates.
                lValueStillPositive = (lTemp > 0) ? false : true;
            }
            else
            {
                lValueStillPositive = true;
            }

            if (lValueStillPositive)
            {
                lPossibleValues.Add((EStat)i);
            }
        }

        EStat lStatToDecrease;
        if (lPossibleValues.Count > 0)
        {
            lStatToDecrease = lPossibleValues[UnityEngine.Random.Range(0, lPossibleValues.Count)];
        }
        else
        {
            // When every other stat is already positive, any of the five values may be returned,
            // including the excluded one.
            lStatToDecrease = (EStat)UnityEngine.Random.Range(0, 5);
        }

        return (int)lStatToDecrease;
    }

    /// <summary>
    /// Applies a decrease of 1 chosen elsewhere and counts it, letting CoWaitForStatsAndFinish know
    /// when every expected decrease has arrived.
    /// </summary>
    public void OnlineDecreaseStat(int aPlayerIndex, int aStatEnumToDecrease)
    {
        int lTemp;
        EStat lStatToDecrease = (EStat)aStatEnumToDecrease;
        if (this.mPlayersStatChanges[aPlayerIndex].TryGetValue(lStatToDecrease, out lTemp))
        {
            this.mPlayersStatChanges[aPlayerIndex][lStatToDecrease] = (lTemp - 1);
        }
        else
        {
            this.mPlayersStatChanges[aPlayerIndex].Add(lStatToDecrease, -1);
        }
        this.mOnlineStatDecreaseCounter++;
    }

    /// <summary>
    /// Adds love points for every valid name on the chosen option under the key
    /// "&lt;Color&gt;_LoveInt_&lt;NAME&gt;". For example, a Red player choosing an option naming
    /// "abc" adds 3 on a love question (1 otherwise) to "Red_LoveInt_ABC". A null array is logged
    /// and ignored, empty names are logged and skipped, and names not returned by GetLovableNpcs
    /// are ignored without a log.
    /// </summary>
    private void RaiseLoveInterest(string[] aNpcs, bool aIsLoveQuestion)
    {
        if (aNpcs == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("!! Question does not have lover.", false, true);
            return;
        }
        for (int i = 0; i < aNpcs.Length; ++i)
        {
            if (aNpcs[i] == string.Empty)
            {
                GeneralManager.Instance.LogToFileOrConsole("!! Question has empty lover.", false, true);
                continue;
            }

            //Check if string lover is valid
            string[] lLovable = GameConstants.GetLovableNpcs();
            bool lLoveValid = false;
            for (int l = 0; l < lLovable.Length; l++)
            {
                if (aNpcs[i].ToUpper() == lLovable[l])
                {
                    lLoveValid = true;
                    break;
                }
            }

            //Apply love if true
            if (lLoveValid)
            {
                string lKey = this.mPlayersPlaying[this.mPlayerIndex].ToString() + "_LoveInt_" + aNpcs[i].ToUpper();
                PlayerPrefs.SetInt(lKey, PlayerPrefs.GetInt(lKey, 0) + ((aIsLoveQuestion)? 3 : 1));
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the decrease counter reaches three times the Players pref; for
    /// example, two players need six. It then writes the stats. The server also calls
    /// SceneLoadSync, and every peer fades to the school scene.
    /// </summary>
    private System.Collections.IEnumerator CoWaitForStatsAndFinish()
    {
        int lPlayers = PlayerPrefs.GetInt("Players", -1);
        while (this.mOnlineStatDecreaseCounter < (lPlayers * 3))
        {
            yield return null;
        }

        ComputeAndWriteStatChanges();

        if (GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer.isServer)
        {
            GeneralManager.Instance.LocalOnlinePlayer.SceneLoadSync("InGame_School");
        }

        FaderManager.Instance.FadeOutAndLoadScene(10f, "InGame_School", true, false);
    }

    /// <summary>
    /// Writes the final value of six stat values (0 to 5) for each player as StatsDefaultValue plus
    /// the accumulated change, under the player's colour followed by the stat name. For example, a
    /// Blue player with +2 and -1 on one stat gets StatsDefaultValue + 1, and untouched stats get
    /// the default.
    /// </summary>
    private void ComputeAndWriteStatChanges()
    {
        for (int i = 0; i < this.mPlayersStatChanges.Count; i++)
        {
            for (int j = 0; j <= 5; j++)
            {
                string lKey = this.mPlayersPlaying[i].ToString() + ((EStat)j).ToString();
                int lTemp;
                if(this.mPlayersStatChanges[i].TryGetValue((EStat)j, out lTemp))
                {
                    PlayerPrefs.SetInt(lKey, GameConstants.StatsDefaultValue + lTemp);
                }
                else
                {
                    PlayerPrefs.SetInt(lKey, GameConstants.StatsDefaultValue);
                }
            }
        }
    }

    /// <summary>
    /// Colours the arrow for the current player, then places it on the box the previous player
    /// confirmed. The box is clamped to 2 on normal questions, and the arrow goes through the
    /// panel-specific setter so the box also takes the player's colour.
    /// </summary>
    private void InitOptionArrow()
    {
        switch (this.mPlayersPlaying[this.mPlayerIndex])
        {
            case EPlayerColor.Blue:
                this.OptionArrow.sprite2D = this.SpriteOptionArrow_Blue;
                break;
            case EPlayerColor.Green:
                this.OptionArrow.sprite2D = this.SpriteOptionArrow_Green;
                break;
            case EPlayerColor.Red:
                this.OptionArrow.sprite2D = this.SpriteOptionArrow_Red;
                break;
            case EPlayerColor.Yellow:
                this.OptionArrow.sprite2D = this.SpriteOptionArrow_Yellow;
                break;
        }
        this.OptionArrow.enabled = true;

        this.mSelectedEventOption = this.mLastSelected;
        if (!this.mActiveQuestionIsLove && this.mSelectedEventOption > 2)
        {
            this.mSelectedEventOption = 2;
        }
        if (this.mActiveQuestionIsLove)
        {
            this.SetEventLoveOption(this.mSelectedEventOption);
        }
        else
        {
            this.SetEventOption(this.mSelectedEventOption);
        }
    }
    #endregion

    #region Options Behaviors
    /// <summary>
    /// Highlights one of the three normal boxes for the current player and moves the arrow beside
    /// it. It does nothing when no player is active. -99 only blackens every box, and any other
    /// value outside 0 to 2 is logged and ignored.
    /// </summary>
    public void SetEventOption(int aOption)
    {
        if (this.mPlayerIndex == -1)
        {
            return;
        }

        if (aOption == -99)
        {
            for (int i = 0; i < this.BoxOptionsUiSprites.Length; ++i)
            {
                this.BoxOptionsUiSprites[i].sprite2D = this.SpriteOptionDialogBox_Black;
            }
            return;
        }

        if (aOption < 0 || aOption > 2)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Invalid option: " + aOption, true);
            return;
        }

        this.OptionArrow.transform.parent = this.Options3Container.transform;
        // The arrow sits left of the box: box x minus half the box width minus 10% of the arrow
        // width. For example, a box at x 100 with width 200 and an arrow width of 50 gives 100 -
        // 100 - 5 = -5.
        this.OptionArrow.transform.localPosition = new Vector3(
            this.BoxOptionsUiSprites[aOption].transform.localPosition.x - (this.BoxOptionsUiSprites[aOption].width * 0.5f) - (this.OptionArrow.width * 0.1f),
            this.BoxOptionsUiSprites[aOption].transform.localPosition.y, 0);

        this.mSelectedEventOption = aOption;
        for (int i = 0; i < this.BoxOptionsUiSprites.Length; ++i)
        {
            this.BoxOptionsUiSprites[i].sprite2D = this.SpriteOptionDialogBox_Black;
        }
        // All boxes are blackened first, so only the chosen box shows the player's colour.
        this.BoxOptionsUiSprites[aOption].sprite2D = this.GetColoredOptionBox();
    }
    /// <summary>
    /// Parameterless wrappers mapping boxes 1 to 3 onto indices 0 to 2, for callbacks that take no
    /// argument.
    /// </summary>
    public void SetEventOption1()
    {
        this.SetEventOption(0);
    }
    public void SetEventOption2()
    {
        this.SetEventOption(1);
    }
    public void SetEventOption3()
    {
        this.SetEventOption(2);
    }
    /// <summary>
    /// Clears the highlight on all normal boxes; the arrow stays where it was.
    /// </summary>
    public void SetEventOptionNone()
    {
        this.SetEventOption(-99);
    }

    /// <summary>
    /// Same as SetEventOption for the six love boxes, accepting 0 to 5 and offsetting the arrow by
    /// 20% of its width.
    /// </summary>
    public void SetEventLoveOption(int aOption)
    {
        if (this.mPlayerIndex == -1)
        {
            return;
        }

        if (aOption == -99)
        {
            for (int i = 0; i < this.BoxLoveOptionsUiSprites.Length; ++i)
            {
                this.BoxLoveOptionsUiSprites[i].sprite2D = this.SpriteOptionDialogBox_Black;
            }
            return;
        }

        if (aOption < 0 || aOption > 5)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Invalid option: " + aOption, true);
            return;
        }

        this.OptionArrow.transform.parent = this.LoveOptions6Container.transform;
        this.OptionArrow.transform.localPosition = new Vector3(
            this.BoxLoveOptionsUiSprites[aOption].transform.localPosition.x - (this.BoxLoveOptionsUiSprites[aOption].width * 0.5f) - (this.OptionArrow.width * 0.2f),
            this.BoxLoveOptionsUiSprites[aOption].transform.localPosition.y, 0);

        this.mSelectedEventOption = aOption;
        for (int i = 0; i < this.BoxLoveOptionsUiSprites.Length; ++i)
        {
            this.BoxLoveOptionsUiSprites[i].sprite2D = this.SpriteOptionDialogBox_Black;
        }
        this.BoxLoveOptionsUiSprites[aOption].sprite2D = this.GetColoredOptionBox();
    }
    /// <summary>
    /// Parameterless wrappers mapping love boxes 1 to 6 onto indices 0 to 5.
    /// </summary>
    public void SetEventLoveOption1()
    {
        this.SetEventLoveOption(0);
    }
    public void SetEventLoveOption2()
    {
        this.SetEventLoveOption(1);
    }
    public void SetEventLoveOption3()
    {
        this.SetEventLoveOption(2);
    }
    public void SetEventLoveOption4()
    {
        this.SetEventLoveOption(3);
    }
    public void SetEventLoveOption5()
    {
        this.SetEventLoveOption(4);
    }
    public void SetEventLoveOption6()
    {
        this.SetEventLoveOption(5);
    }
    public void SetEventLoveOptionNone()
    {
        this.SetEventLoveOption(-99);
    }

    private void TransferEventTextToLabel(string aEventText, UILabel aTargetLabel)
    {
        aTargetLabel.text = aEventText;
    }

    /// <summary>
    /// While unpaused and with the hover pinned, it plays the hover sound on a new option box and
    /// forces the hover back onto the remembered box. While a question is active, it either waits
    /// to advance the text or turns the confirm key into a click on the hovered box.
    /// </summary>
    private void Update()
    {
        if (PauseHelper.Instance == null || !PauseHelper.Instance.IsPaused())
        {
            if (!this.AllowUnhoverFlag && !InputManager.Instance.IsFullyDisabled)
            {
                bool isHoveredBool = IsHoveredOptionsBox();

                //Detect mouse hover
                if (isHoveredBool && UICamera.hoveredObject != this.mLastQuestionHovered)
                {
                    this.mLastQuestionHovered = UICamera.hoveredObject;
                    AudioController.Play("Game_HoverGeneric");
                }

                //Force against NGUI unhover behavior (UGUI doesn't unhover until the component is disabled)
                if (UICamera.hoveredObject != this.mLastQuestionHovered)
                {
                    GameConstants.ForceHoverSelectGO(this.mLastQuestionHovered);
                }
            }
        }

        if (this.mEventActive)
        {
            //Wait for advance
            if (!this.mShowedOptions)
            {
                // Either the advance key or the typing finishing reveals the options, so they
                // appear without input once the text ends; only the key plays the advance sound.
                if (InputManager.Instance.IsAdvanceTextKeyDown())
                {
                    this.AdvanceStepPopQuiz();
                    AudioController.Play("Event_AdvanceText");
                }
                else if (this.mEventTypewriterText.IsTextFinished())
                {
                    this.AdvanceStepPopQuiz();
                }
            }

            //Wait for press key
            else
            {
                // The confirm key acts as a click: the press records the hovered box, and the
                // release clicks it only if it is still the same box. Pausing during either the
                // press or the release discards the pending click.
                if (InputManager.Instance.IsConfirmKeyDown())
                {
                    if (PauseHelper.Instance == null || !PauseHelper.Instance.IsPaused())
                    {
                        this.mKeyDownObjectToClick = this.mLastQuestionHovered;
                    }
                    else
                    {
                        this.mKeyDownObjectToClick = null;
                    }
                }
                else if (InputManager.Instance.IsConfirmKeyUp())
                {
                    if (PauseHelper.Instance == null || !PauseHelper.Instance.IsPaused())
                    {
                        if (this.mLastQuestionHovered != null && this.mLastQuestionHovered == this.mKeyDownObjectToClick)
                        {
                            this.mKeyDownObjectToClick = null;
                            UIButton button = this.mLastQuestionHovered.GetComponent<UIButton>();
                            if (button != null)
                            {
                                button.OnClick();
                            }
                        }
                    }
                    else
                    {
                        this.mKeyDownObjectToClick = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recognises option boxes only by object names containing "OptionsBox".
    /// </summary>
    private bool IsHoveredOptionsBox()
    {
        return (UICamera.hoveredObject != null && UICamera.hoveredObject.name.Contains("OptionsBox"));
    }

    /// <summary>
    /// The box is highlighted before the frame check, so a repeat in the same frame still moves the
    /// highlight but confirms no second answer. The current mPlayerIndex is sent as the answering
    /// player.
    /// </summary>
    public void ConfirmAnswer1()
    {
        this.SetEventOption1();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 0);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 0);
        }
    }

    /// <summary>
    /// Same as ConfirmAnswer1 for the second normal box.
    /// </summary>
    public void ConfirmAnswer2()
    {
        this.SetEventOption2();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 1);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 1);
        }
    }

    /// <summary>
    /// Same as ConfirmAnswer1 for the third normal box.
    /// </summary>
    public void ConfirmAnswer3()
    {
        this.SetEventOption3();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 2);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 2);
        }
    }

    /// <summary>
    /// Love-panel counterpart of ConfirmAnswer1; ConfirmAnswerLove2 to 6 send box indices 1 to 5 in
    /// the same way.
    /// </summary>
    public void ConfirmAnswerLove1()
    {
        this.SetEventLoveOption1();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 0);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 0);
        }
    }

    public void ConfirmAnswerLove2()
    {
        this.SetEventLoveOption2();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 1);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 1);
        }
    }

    public void ConfirmAnswerLove3()
    {
        this.SetEventLoveOption3();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 2);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 2);
        }
    }

    public void ConfirmAnswerLove4()
    {
        this.SetEventLoveOption4();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 3);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 3);
        }
    }

    public void ConfirmAnswerLove5()
    {
        this.SetEventLoveOption5();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 4);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 4);
        }
    }

    public void ConfirmAnswerLove6()
    {
        this.SetEventLoveOption6();

        if (this.mSafeCheckAnswerLastFrame == Time.frameCount) return; //To hamper double input that instantiates 2 buffs at the same time.
        this.mSafeCheckAnswerLastFrame = Time.frameCount;

        AudioController.Play("PopQuiz_ConfirmOption");

        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmPopQuizAnswer(this.mPlayerIndex, 5);
        }
        else
        {
            this.L_ConfirmPopQuizAnswer(this.mPlayerIndex, 5);
        }
    }

    /// <summary>
    /// Asks GeneralManager for the local number of the current player's colour, and returns 1 while
    /// no player is active.
    /// </summary>
    public int GetCurrentLocalPlayerNumber()
    {
        if (this.mPlayerIndex >= 0)
        {
            return GeneralManager.Instance.GetPlayerLocalNumber(this.mPlayersPlaying[this.mPlayerIndex]);
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// One-based turn position; for example, index 2 gives 3. It returns 1 while no player is
    /// active.
    /// </summary>
    public int GetCurrentPlayerNumber()
    {
        if (mPlayerIndex >= 0)
        {
            return this.mPlayerIndex + 1;
        }
        else
        {
            return 1;
        }
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Box sprite in the current player's colour; colours not listed get the black box.
    /// </summary>
    private Sprite GetColoredOptionBox()
    {
        switch (this.mPlayersPlaying[this.mPlayerIndex])
        {
            default:
                return this.SpriteOptionDialogBox_Black;
            case EPlayerColor.Blue:
                return this.SpriteOptionDialogBox_Blue;
            case EPlayerColor.Green:
                return this.SpriteOptionDialogBox_Green;
            case EPlayerColor.Red:
                return this.SpriteOptionDialogBox_Red;
            case EPlayerColor.Yellow:
                return this.SpriteOptionDialogBox_Yellow;
        }
    }

    /// <summary>
    /// Puts every box back to the black normal sprite immediately, so no coloured or hovered look
    /// remains during the feedback.
    /// </summary>
    private void UnhoverButtons()
    {
        for(int i = 0; i < this.mButtons.Count; ++i)
        {
            this.mButtons[i].normalSprite2D = this.SpriteOptionDialogBox_Black;
            this.mButtons[i].SetState(UIButtonColor.State.Normal, true);
        }
    }

    /// <summary>
    /// Disabling blocks clicks on both panels during the feedback; StartQuestion and the end of the
    /// feedback step enable them again.
    /// </summary>
    private void EnableOrDisableButtons(bool aEnable)
    {
        for (int i = 0; i < this.mButtons.Count; ++i)
        {
            this.mButtons[i].isEnabled = aEnable;
        }
    }

    /// <summary>
    /// Shows the icon of the raised stat at the reference widget's size and position. Toggling the
    /// object off and on and resetting both tweens restarts the animation even if it was already
    /// showing, so the sprite object needs both a TweenScale and a TweenAlpha.
    /// </summary>
    private void ActivateStatFeedbackFx(EStat aStat, UI2DSprite aSprite, UIWidget aReference)
    {
        switch (aStat)
        {
        case EStat.Smarts:
            aSprite.sprite2D = this.SpriteStatFeedback_Smarts_Good;
            break;
        case EStat.Boldness:
            aSprite.sprite2D = this.SpriteStatFeedback_Boldness_Good;
            break;
        case EStat.Creativity:
            aSprite.sprite2D = this.SpriteStatFeedback_Creativity_Good;
            break;
        case EStat.Charm:
            aSprite.sprite2D = this.SpriteStatFeedback_Charm_Good;
            break;
        case EStat.Fun:
            aSprite.sprite2D = this.SpriteStatFeedback_Fun_Good;
            break;
        case EStat.Money:
            aSprite.sprite2D = this.SpriteStatFeedback_Money_Good;
            break;
        }

        aSprite.width = aReference.width;
        aSprite.height = aReference.height;
        aSprite.transform.position = aReference.transform.position;

        aSprite.gameObject.SetActive(false);
        aSprite.gameObject.SetActive(true);
        aSprite.gameObject.GetComponent<TweenScale>().ResetAndPlayForward();
        aSprite.gameObject.GetComponent<TweenAlpha>().ResetAndPlayForward();
    }

    /// <summary>
    /// Same as ActivateStatFeedbackFx with a character sticker picked by the uppercased name; a
    /// name not listed keeps whatever sprite was set before.
    /// </summary>
    private void ActivateLoveFeedbackFx(string aLover, UI2DSprite aSprite, UIWidget aReference)
    {
        switch (aLover.ToUpper())
        {
        case "POLLY":
            aSprite.sprite2D = this.SpriteSticker_Polly;
            break;
        case "VERA":
            aSprite.sprite2D = this.SpriteSticker_Vera;
            break;
        case "LIAM":
            aSprite.sprite2D = this.SpriteSticker_Liam;
            break;
        case "DAMIEN":
            aSprite.sprite2D = this.SpriteSticker_Damien;
            break;
        case "SCOTT":
            aSprite.sprite2D = this.SpriteSticker_Scott;
            break;
        case "MIRANDA":
            aSprite.sprite2D = this.SpriteSticker_Miranda;
            break;
        case "ZOE":
            aSprite.sprite2D = this.SpriteSticker_Zoe;
            break;
        case "CALCULESTER":
            aSprite.sprite2D = this.SpriteSticker_Calculester;
            break;
        }

        aSprite.width = aReference.width;
        aSprite.height = aReference.height;
        aSprite.transform.position = aReference.transform.position;

        aSprite.gameObject.SetActive(false);
        aSprite.gameObject.SetActive(true);
        aSprite.gameObject.GetComponent<TweenScale>().ResetAndPlayForward();
        aSprite.gameObject.GetComponent<TweenAlpha>().ResetAndPlayForward();
    }

    /// <summary>
    /// With DlcST, draws may use the whole pool; otherwise only indices 0 to
    /// LastVanillaPopQuizQuestion, so a value of 19 allows 20 questions.
    /// </summary>
    public int GetQuestionIndexLimitToCheck()
    {
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            return this.PopQuizQuestions.Length;
        }
        else
        {
            return (this.LastVanillaPopQuizQuestion + 1);
        }
    }

    /// <summary>
    /// Clearing the static reference stops other code from reaching a destroyed manager through
    /// Instance.
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
    }
    #endregion

    #region Definitions
    /// <summary>
    /// One answer option: localised text, the stat it raises, and the characters it gives love
    /// points to.
    /// </summary>
    [Serializable]
    public class CPopQuizQuestion
    {
        public TextLangDictionary TextOption;
        public EStat StatToRaise;
        public string[] LoveInterests;

        /// <summary>
        /// Seeds the first three ELanguage values with empty text, so lookups for those languages
        /// find an entry even before data is filled in.
        /// </summary>
        public CPopQuizQuestion()
        {
            this.TextOption = new TextLangDictionary();
            for (int i = 0; i < 3; ++i)
            {
                this.TextOption.Add((ELanguage)i, string.Empty);
            }
        }

        /// <summary>
        /// Text for the language GeneralManager currently uses.
        /// </summary>
        public string GetTextOption()
        {
            return this.TextOption[GeneralManager.Instance.GameLanguage];
        }
    }

    /// <summary>
    /// One quiz question with its localised text, sticker, answer options and related variant
    /// questions.
    /// </summary>
    [Serializable]
    public class CPopQuizEvent
    {
        public string Name;
        public bool IsLoveQuestion;
        public GameObject Sticker;
        /// <summary>
        /// Indices in PopQuizQuestions that are excluded from later draws once this question is
        /// asked.
        /// </summary>
        public int[] VariationQuestions;
        public TextLangDictionary Text;
        public CPopQuizQuestion[] Options;

        public CPopQuizEvent()
        {
            this.Text = new TextLangDictionary();
            for (int i = 0; i < 3; ++i)
            {
                this.Text.Add((ELanguage)i, string.Empty);
            }
        }

        /// <summary>
        /// Question text for the language GeneralManager currently uses.
        /// </summary>
        public string GetText()
        {
            return this.Text[GeneralManager.Instance.GameLanguage];
        }
    }
    #endregion
}
