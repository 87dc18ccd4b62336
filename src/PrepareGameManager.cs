/*
 * Runs the pre-game setup scene as a singleton. Start wipes PlayerPrefs except a kept set of keys.
 * The player then moves through player count, expansion, game mode and controller mode into
 * scripted prologue events, where each player picks a color, name and pronoun before the
 * love-interest introductions play. Most handlers come in pairs: the public method forwards to the
 * N_ method of GeneralManager.Instance.LocalOnlinePlayer when that object exists, and otherwise
 * calls the L_ method that does the local UI and PlayerPrefs work. Character selection shares
 * mCurrentPlayer, mTotalPlayers, the mSelected flags and the customizing-color fields, and Update
 * sends the cancel key to the innermost open view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrepareGameManager : MonoBehaviour
{
	// PUBLIC
	public static PrepareGameManager Instance;
	public UILabel EventTextLabel = null;


	/// <summary>
	/// Screen roots shown one at a time in the setup chain. Start shows PlayersParent unless the
	/// game is online, and each choice hides its own root before the next step shows the following
	/// one.
	/// </summary>
	public GameObject PlayersParent = null;
	public GameObject GameModesParent = null;
	public GameObject GameExpansionParent = null;
	public GameObject ControllerModesParent = null;
	public GameObject CharactersParent = null;

	/// <summary>
	/// The two expansion buttons. Only GameExpansionVanilla gets default focus, and
	/// ActuallyShowGameExpansion disables or enables GameExpansionDlcST's UIButton by language.
	/// </summary>
	public GameObject GameExpansionVanilla = null;
	public GameObject GameExpansionDlcST = null;

	/// <summary>
	/// ShowGameMode shows the two Multi containers for two or more players and the two Single
	/// containers otherwise. Each Multi container needs a child named Duration that carries a
	/// UILabel.
	/// </summary>
	public GameObject GameMode_MultiRegularContainer = null;
	public GameObject GameMode_MultiShortContainer = null;
	public GameObject GameMode_SingleRegularContainer = null;
	public GameObject GameMode_SingleShortContainer = null;

	/// <summary>
	/// Focus target of the controller-mode screen. SetControllerMode_Share is also what
	/// ShowControllerMode calls when it skips that screen.
	/// </summary>
	public GameObject ControllerMode_Share = null;

	/// <summary>
	/// Per-color customize containers. Start looks up the children NamePanel, PronounPanel and
	/// DataPanel&lt;Color&gt; inside each one, with NameBox, PronounBox and OkBox buttons in the
	/// data panel, so renaming any of those children breaks the lookups in Start.
	/// </summary>
	public GameObject CustomizeBlueContainer = null;
	public GameObject CustomizeGreenContainer = null;
	public GameObject CustomizeRedContainer = null;
	public GameObject CustomizeYellowContainer = null;

	/// <summary>
	/// CheckPlayers replaces the current player number in this text in place, so the text must
	/// contain that number as digits.
	/// </summary>
	public UILabel ChoosePlayerLabel = null;
	/// <summary>
	/// Character buttons. Start adds their colliders to mButtonsCharactersColliders in Blue, Green,
	/// Red, Yellow order, and Blue's disabledColor at Start becomes the dark disabled tint shared
	/// by all four.
	/// </summary>
	public UIButton Button_Char_Blue = null;
	public UIButton Button_Char_Green = null;
	public UIButton Button_Char_Red = null;
	public UIButton Button_Char_Yellow = null;
	/// <summary>
	/// Index 0 to 3 holds Blue, Green, Red and Yellow in the order Start adds them;
	/// EnableOrDisableCharacterButtons relies on that order.
	/// </summary>
	private List<Collider> mButtonsCharactersColliders = null;

	/// <summary>
	/// Shared on-screen keyboard for custom names. Its active state is also what Update checks
	/// first when routing the cancel key to CancelNameInput.
	/// </summary>
	public GameObject CustomNameVirtualKeyboard = null;
	public GameObject CustomNameInputField = null;
	/// <summary>
	/// Label and input components of CustomNameInputField, fetched in Start and recolored and
	/// cleared each time a color opens the keyboard.
	/// </summary>
	private UILabel mCustomNameInputField_Label = null;
	private UIInput mCustomNameInputField_Input = null;
	/// <summary>
	/// Focus targets inside each color's name and pronoun panels. Name panels force hover on them
	/// only for non-mouse input and otherwise set them as the default navigation object; pronoun
	/// panels force hover on them for every input type.
	/// </summary>
	public GameObject DefaultNavObject_NameBlue = null;
	public GameObject DefaultNavObject_NameGreen = null;
	public GameObject DefaultNavObject_NameRed = null;
	public GameObject DefaultNavObject_NameYellow = null;
	public GameObject DefaultNavObject_PronounBlue = null;
	public GameObject DefaultNavObject_PronounGreen = null;
	public GameObject DefaultNavObject_PronounRed = null;
	public GameObject DefaultNavObject_PronounYellow = null;

	/// <summary>
	/// Summary labels for each player's name. They are set to the color tag followed by the name,
	/// and cleared to empty in Start and on cancel.
	/// </summary>
	public UILabel BluePlayerLabel = null;
	public UILabel GreenPlayerLabel = null;
	public UILabel RedPlayerLabel = null;
	public UILabel YellowPlayerLabel = null;

	/// <summary>
	/// Background sprite, swapped to the vanilla or DLC love-interest art while mFaderBg fully
	/// covers the screen in CoStartLoveInterests.
	/// </summary>
	public UI2DSprite BgSprite = null;

	/// <summary>
	/// Vanilla love-interest view. CoStartLoveInterests activates the parent and resets the six
	/// TweenColor tweens, and each one then plays forward from its CallbackLoveInterest method.
	/// </summary>
	public Sprite Bg_LoveInterests = null;
	public GameObject LoveInterestsParent = null;
	public TweenColor TweenMiranda = null;
	public TweenColor TweenDamien = null;
	public TweenColor TweenScott = null;
	public TweenColor TweenLiam = null;
	public TweenColor TweenPolly = null;
	public TweenColor TweenVera = null;

	/// <summary>
	/// DLC love-interest view: two curtain position tweens, plus a background tween and two color
	/// tweens (Tween1, Tween2) per character. CoStartLoveInterests resets them all together, and
	/// the CallbackLoveInterest_DlcST chain drives them in sequence.
	/// </summary>
	public Sprite Bg_LoveInterests_DlcST = null;
	public GameObject LoveInterestsParent_DlcST = null;
	public TweenPosition TweenCurtainL_DlcST = null;
	public TweenPosition TweenCurtainR_DlcST = null;
	public TweenColor TweenBgMiranda_DlcST = null;
	public TweenColor TweenBgDamien_DlcST = null;
	public TweenColor TweenBgScott_DlcST = null;
	public TweenColor TweenBgLiam_DlcST = null;
	public TweenColor TweenBgPolly_DlcST = null;
	public TweenColor TweenBgVera_DlcST = null;
	public TweenColor TweenBgCalculester_DlcST = null;
	public TweenColor TweenBgZoe_DlcST = null;

	public TweenColor Tween1Miranda_DlcST = null;
	public TweenColor Tween1Damien_DlcST = null;
	public TweenColor Tween1Scott_DlcST = null;
	public TweenColor Tween1Liam_DlcST = null;
	public TweenColor Tween1Polly_DlcST = null;
	public TweenColor Tween1Vera_DlcST = null;
	public TweenColor Tween1Calculester_DlcST = null;
	public TweenColor Tween1Zoe_DlcST = null;

	public TweenColor Tween2Miranda_DlcST = null;
	public TweenColor Tween2Damien_DlcST = null;
	public TweenColor Tween2Scott_DlcST = null;
	public TweenColor Tween2Liam_DlcST = null;
	public TweenColor Tween2Polly_DlcST = null;
	public TweenColor Tween2Vera_DlcST = null;
	public TweenColor Tween2Calculester_DlcST = null;
	public TweenColor Tween2Zoe_DlcST = null;


	/// <summary>
	/// The _SpritePoint sprite is shown on a color's name or pronoun button while that panel is
	/// open; the _Sprite sprite is put back on every close, cancel or confirm.
	/// </summary>
	public Sprite CustomizeBlueButton_Sprite = null;
	public Sprite CustomizeBlueButton_SpritePoint = null;
	public Sprite CustomizeGreenButton_Sprite = null;
	public Sprite CustomizeGreenButton_SpritePoint = null;
	public Sprite CustomizeRedButton_Sprite = null;
	public Sprite CustomizeRedButton_SpritePoint = null;
	public Sprite CustomizeYellowButton_Sprite = null;
	public Sprite CustomizeYellowButton_SpritePoint = null;

	/// <summary>
	/// Custom-name and neutral-pronoun buttons, hidden in Start when the game language is Chinese.
	/// </summary>
	public GameObject CustomNameBlueButton = null;
	public GameObject CustomNameGreenButton = null;
	public GameObject CustomNameRedButton = null;
	public GameObject CustomNameYellowButton = null;
	public GameObject NeutralPronounBlueButton = null;
	public GameObject NeutralPronounGreenButton = null;
	public GameObject NeutralPronounRedButton = null;
	public GameObject NeutralPronounYellowButton = null;
	/// <summary>
	/// Per-color sprites handed to VirtualKeyboardManager when that color opens the keyboard.
	/// </summary>
	public Sprite KeyboardKeyHighlightBlue = null;
	public Sprite KeyboardKeyHighlightGreen = null;
	public Sprite KeyboardKeyHighlightRed = null;
	public Sprite KeyboardKeyHighlightYellow = null;
	public Sprite ButtonSpriteBlue = null;
	public Sprite ButtonSpriteGreen = null;
	public Sprite ButtonSpriteRed = null;
	public Sprite ButtonSpriteYellow = null;

	/// <summary>
	/// Shown, with the DLC button disabled, only when the language is Chinese.
	/// </summary>
	public GameObject ChineseDLCNotice = null;




	// PRIVATE
	private GameObject CustomizeNameBlueContainer = null;
	/// <summary>
	/// Name and pronoun panels are children of each color's customize container and are found by
	/// name in Start. Because they sit inside those containers, Update must test them before it
	/// tests the containers.
	/// </summary>
	private GameObject CustomizeNameGreenContainer = null;
	private GameObject CustomizeNameRedContainer = null;
	private GameObject CustomizeNameYellowContainer = null;

	private GameObject CustomizePronounsBlueContainer = null;
	private GameObject CustomizePronounsGreenContainer = null;
	private GameObject CustomizePronounsRedContainer = null;
	private GameObject CustomizePronounsYellowContainer = null;

	/// <summary>
	/// Buttons in each color's data panel. Opening the name or pronoun panel disables all three,
	/// and every close path re-enables them.
	/// </summary>
	private UIButton CustomizeBlueNameButton = null;
	private UIButton CustomizeGreenNameButton = null;
	private UIButton CustomizeRedNameButton = null;
	private UIButton CustomizeYellowNameButton = null;

	private UIButton CustomizeBluePronounButton = null;
	private UIButton CustomizeGreenPronounButton = null;
	private UIButton CustomizeRedPronounButton = null;
	private UIButton CustomizeYellowPronounButton = null;

	private UIButton CustomizeBlueOkButton = null;
	private UIButton CustomizeGreenOkButton = null;
	private UIButton CustomizeRedOkButton = null;
	private UIButton CustomizeYellowOkButton = null;

	/// <summary>
	/// The CurrentName and CurrentPronoun text children of the name and pronoun buttons, showing
	/// the color's current choice.
	/// </summary>
	private UILabel CustomizeBlueNameLabel = null;
	private UILabel CustomizeGreenNameLabel = null;
	private UILabel CustomizeRedNameLabel = null;
	private UILabel CustomizeYellowNameLabel = null;

	private UILabel CustomizeBluePronounLabel = null;
	private UILabel CustomizeGreenPronounLabel = null;
	private UILabel CustomizeRedPronounLabel = null;
	private UILabel CustomizeYellowPronounLabel = null;

	/// <summary>
	/// Set true when a color's data is confirmed and never cleared in this class. They decide which
	/// character buttons stay off between players.
	/// </summary>
	private bool mSelectedBlue = false;
	private bool mSelectedGreen = false;
	private bool mSelectedRed = false;
	private bool mSelectedYellow = false;

	/// <summary>
	/// Zero-based index of the player now choosing a character. CheckPlayers advances it and wraps
	/// it to 0 after the last player, and it forms the PlayerPrefs key, e.g. index 1 writes
	/// Player2.
	/// </summary>
	private int mCurrentPlayer = 0;
	/// <summary>
	/// Only the values 1 to 4 are set, by the L_SetPlayers methods; ShowGameMode and CheckPlayers
	/// read it.
	/// </summary>
	private int mTotalPlayers = 1; // This is set while choosing the number of players.

	/// <summary>
	/// Full-screen fade sprites found by object name in Start. mFader covers scene entry and exit,
	/// and mFaderBg covers the love-interest background swap.
	/// </summary>
	private UI2DSprite mFader = null;
	private UI2DSprite mFaderBg = null;
	/// <summary>
	/// Copied from Button_Char_Blue in Start, before any code whitens disabledColor, then used as
	/// the dark disabled tint for all four character buttons.
	/// </summary>
	private Color mCharacterButtonsDisabledColor;

	/// <summary>
	/// The color picked most recently. CancelCurrentPlayerCharacter switches on it, and while it is
	/// Invalid that cancel only resets the Esc setting.
	/// </summary>
	private NGameConstants.EPlayerColor mPlayerColorSelected = NGameConstants.EPlayerColor.Invalid;

	/// <summary>
	/// The color whose name or pronoun panel was opened last. The generic cancel and
	/// delayed-confirm methods dispatch on these fields and do nothing while they are Invalid.
	/// </summary>
	private NGameConstants.EPlayerColor mPlayerNameCustomizing = NGameConstants.EPlayerColor.Invalid;
	private NGameConstants.EPlayerColor mPlayerPronounCustomizing = NGameConstants.EPlayerColor.Invalid;

	/// <summary>
	/// Read through ArePlayersSet and raised by every SetPlayers method.
	/// </summary>
	private bool mPlayersSet = false;
	/// <summary>
	/// Online only. Counts the confirmations made on this client for GetCurrentPlayerNumber, and
	/// CheckPlayers resets it to 0 when the round ends.
	/// </summary>
	private int mOnlineLocalPlayersCounter = 0;
	/// <summary>
	/// Ensures SkipPrologueHelper.CheckShowSkip is asked for once per prologue phase.
	/// StartPrologueEvent and CoEndChoosePlayers reset and set it, and Update sets it when a
	/// Prologue_ event is running.
	/// </summary>
	private bool mSkipShowed = false;




	void Awake()
	{
		// Set in Awake so it is ready before any other component's Start looks for it.
		Instance = this;
	}




    // Use this for initialization
    void Start()
    {
		// The preferences to keep are read first, with -1 (or English for the language) meaning
		// absent, because DeleteAll below wipes every key, including Players, the PlayerN keys and
		// the per-color name and pronoun keys from an earlier run. A stored value of exactly -1
		// cannot be told from absent and is dropped.
		int lPrevEverLaunched = PlayerPrefs.GetInt("EverLaunched", -1);
		int lPrevPrologueWatched = PlayerPrefs.GetInt("PrologueWatched", -1);
		int lPrevPrologueWatched_DlcST = PlayerPrefs.GetInt("PrologueWatched_DlcST", -1);
		int lPrevPopQuizWatched = PlayerPrefs.GetInt("PopQuizWatched", -1);
		int lPrevMusicVolume = PlayerPrefs.GetInt("MusicVolume", -1);
		int lPrevSfxVolume = PlayerPrefs.GetInt("SfxVolume", -1);
		int lPrevVoiceVolume = PlayerPrefs.GetInt("VoiceVolume", -1);
		int lPrevVoiceEnabled = PlayerPrefs.GetInt("VoiceEnabled", -1);
		int lPrevWindowedMode = PlayerPrefs.GetInt("WindowedMode", -1);
		int lPrevWindowedMode_W = PlayerPrefs.GetInt("WindowedMode_W", -1);
		int lPrevWindowedMode_H = PlayerPrefs.GetInt("WindowedMode_H", -1);
		int lPrevUnitySelectMonitor = PlayerPrefs.GetInt("UnitySelectMonitor", -1);
		int lPrevIsBlurDisabled = PlayerPrefs.GetInt("IsBlurDisabled", -1);
		string lPrevLanguage = PlayerPrefs.GetString("GameLanguage", "English");
		int lPrevVisitedShop = PlayerPrefs.GetInt("VisitedShop", -1);

		// Every key not restored below is lost here, so a new key that must survive this scene has
		// to be read above and written back below.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("FirstLauch", 1); // So the logo skip skip pre-select logic works

		// Each kept key is rewritten only if it existed, so keys that were never set stay unset
		// instead of becoming -1.
		if (lPrevEverLaunched != -1)
		{
			PlayerPrefs.SetInt("EverLaunched", lPrevEverLaunched);
		}
		if (lPrevPrologueWatched != -1)
		{
			PlayerPrefs.SetInt("PrologueWatched", lPrevPrologueWatched);
		}
		if (lPrevPrologueWatched_DlcST != -1)
		{
			PlayerPrefs.SetInt("PrologueWatched_DlcST", lPrevPrologueWatched_DlcST);
		}
		if (lPrevPopQuizWatched != -1)
		{
			PlayerPrefs.SetInt("PopQuizWatched", lPrevPopQuizWatched);
		}
		if (lPrevMusicVolume != -1)
		{
			PlayerPrefs.SetInt("MusicVolume", lPrevMusicVolume);
		}
		if (lPrevSfxVolume != -1)
		{
			PlayerPrefs.SetInt("SfxVolume", lPrevSfxVolume);
		}
		if (lPrevVoiceVolume != -1)
		{
			PlayerPrefs.SetInt("VoiceVolume", lPrevVoiceVolume);
		}
		if (lPrevVoiceEnabled != -1)
		{
			PlayerPrefs.SetInt("VoiceEnabled", lPrevVoiceEnabled);
		}
		if (lPrevWindowedMode != -1)
		{
			PlayerPrefs.SetInt("WindowedMode", lPrevWindowedMode);
		}
		if (lPrevWindowedMode_W != -1)
		{
			PlayerPrefs.SetInt("WindowedMode_W", lPrevWindowedMode_W);
		}
		if (lPrevWindowedMode_H != -1)
		{
			PlayerPrefs.SetInt("WindowedMode_H", lPrevWindowedMode_H);
		}
		if (lPrevUnitySelectMonitor != -1)
		{
			PlayerPrefs.SetInt("UnitySelectMonitor", lPrevUnitySelectMonitor);
		}
		if (lPrevIsBlurDisabled != -1)
		{
			PlayerPrefs.SetInt("IsBlurDisabled", lPrevIsBlurDisabled);
		}
		// GetString defaults to English, so this is skipped only when an empty language string was
		// stored; a missing key writes English.
		if (lPrevLanguage != string.Empty)
		{
			PlayerPrefs.SetString("GameLanguage", lPrevLanguage);
		}
		if (lPrevVisitedShop != -1)
		{
			PlayerPrefs.SetInt("VisitedShop", lPrevVisitedShop);
		}
		


		// Keeps the display from sleeping during setup and the prologue.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The counters are reset here as well as in their initializers; mTotalPlayers stays 1
		// until a SetPlayers method runs.
		mCurrentPlayer = 0;
		mTotalPlayers = 1; // Net - no more 2-pl!
		mOnlineLocalPlayersCounter = 0;

		// Both fader objects must exist under these exact names; otherwise Find returns null and
		// GetComponent throws.
		mFader = GameObject.Find("Fader").GetComponent<UI2DSprite>();
		mFaderBg = GameObject.Find("FaderBg").GetComponent<UI2DSprite>();

		mCustomNameInputField_Label = CustomNameInputField.GetComponent<UILabel>();
		mCustomNameInputField_Input = CustomNameInputField.GetComponent<UIInput>();

		// Captured before any character method sets disabledColor to white, so this must run
		// before the first pick.
		mCharacterButtonsDisabledColor = Button_Char_Blue.disabledColor; // All Buttons share the same Color settings
		// The collider order here fixes the indices used in EnableOrDisableCharacterButtons: 0 is
		// Blue, 1 Green, 2 Red and 3 Yellow.
		mButtonsCharactersColliders = new List<Collider>();
		mButtonsCharactersColliders.Add(Button_Char_Blue.GetComponent<Collider>());
		mButtonsCharactersColliders.Add(Button_Char_Green.GetComponent<Collider>());
		mButtonsCharactersColliders.Add(Button_Char_Red.GetComponent<Collider>());
		mButtonsCharactersColliders.Add(Button_Char_Yellow.GetComponent<Collider>());

		// Nested lookups by child name. Every customize container must carry these exact children,
		// or the chain throws.
		CustomizeNameBlueContainer = CustomizeBlueContainer.transform.Find("NamePanel").gameObject;
		CustomizeNameGreenContainer = CustomizeGreenContainer.transform.Find("NamePanel").gameObject;
		CustomizeNameRedContainer = CustomizeRedContainer.transform.Find("NamePanel").gameObject;
		CustomizeNameYellowContainer = CustomizeYellowContainer.transform.Find("NamePanel").gameObject;

		CustomizePronounsBlueContainer = CustomizeBlueContainer.transform.Find("PronounPanel").gameObject;
		CustomizePronounsGreenContainer = CustomizeGreenContainer.transform.Find("PronounPanel").gameObject;
		CustomizePronounsRedContainer = CustomizeRedContainer.transform.Find("PronounPanel").gameObject;
		CustomizePronounsYellowContainer = CustomizeYellowContainer.transform.Find("PronounPanel").gameObject;

		CustomizeBlueNameButton = CustomizeBlueContainer.transform.Find("DataPanelBlue").Find("NameBoxBlue").GetComponent<UIButton>();
		CustomizeGreenNameButton = CustomizeGreenContainer.transform.Find("DataPanelGreen").Find("NameBoxGreen").GetComponent<UIButton>();
		CustomizeRedNameButton = CustomizeRedContainer.transform.Find("DataPanelRed").Find("NameBoxRed").GetComponent<UIButton>();
		CustomizeYellowNameButton = CustomizeYellowContainer.transform.Find("DataPanelYellow").Find("NameBoxYellow").GetComponent<UIButton>();
		
		CustomizeBluePronounButton = CustomizeBlueContainer.transform.Find("DataPanelBlue").Find("PronounBoxBlue").GetComponent<UIButton>();
		CustomizeGreenPronounButton = CustomizeGreenContainer.transform.Find("DataPanelGreen").Find("PronounBoxGreen").GetComponent<UIButton>();
		CustomizeRedPronounButton = CustomizeRedContainer.transform.Find("DataPanelRed").Find("PronounBoxRed").GetComponent<UIButton>();
		CustomizeYellowPronounButton = CustomizeYellowContainer.transform.Find("DataPanelYellow").Find("PronounBoxYellow").GetComponent<UIButton>();
		
		CustomizeBlueOkButton = CustomizeBlueContainer.transform.Find("DataPanelBlue").Find("OkBoxBlue").GetComponent<UIButton>();
		CustomizeGreenOkButton = CustomizeGreenContainer.transform.Find("DataPanelGreen").Find("OkBoxGreen").GetComponent<UIButton>();
		CustomizeRedOkButton = CustomizeRedContainer.transform.Find("DataPanelRed").Find("OkBoxRed").GetComponent<UIButton>();
		CustomizeYellowOkButton = CustomizeYellowContainer.transform.Find("DataPanelYellow").Find("OkBoxYellow").GetComponent<UIButton>();


		CustomizeBlueNameLabel = CustomizeBlueNameButton.transform.Find("CurrentName").GetComponent<UILabel>();
		CustomizeGreenNameLabel = CustomizeGreenNameButton.transform.Find("CurrentName").GetComponent<UILabel>();
		CustomizeRedNameLabel = CustomizeRedNameButton.transform.Find("CurrentName").GetComponent<UILabel>();
		CustomizeYellowNameLabel = CustomizeYellowNameButton.transform.Find("CurrentName").GetComponent<UILabel>();

		CustomizeBluePronounLabel = CustomizeBluePronounButton.transform.Find("CurrentPronoun").GetComponent<UILabel>();
		CustomizeGreenPronounLabel = CustomizeGreenPronounButton.transform.Find("CurrentPronoun").GetComponent<UILabel>();
		CustomizeRedPronounLabel = CustomizeRedPronounButton.transform.Find("CurrentPronoun").GetComponent<UILabel>();
		CustomizeYellowPronounLabel = CustomizeYellowPronounButton.transform.Find("CurrentPronoun").GetComponent<UILabel>();


		// Initial screen: the player-count chooser is visible, while the characters, the love
		// interests and all customize containers are hidden and the summary labels are empty.
		PlayersParent.SetActive(true);

		CharactersParent.SetActive(false);
		LoveInterestsParent.SetActive(false);

		CustomizeBlueContainer.SetActive(false);
		CustomizeGreenContainer.SetActive(false);
		CustomizeRedContainer.SetActive(false);
		CustomizeYellowContainer.SetActive(false);

		BluePlayerLabel.text = string.Empty;
		GreenPlayerLabel.text = string.Empty;
		RedPlayerLabel.text = string.Empty;
		YellowPlayerLabel.text = string.Empty;

		mPlayersSet = false;
		mSkipShowed = false;

		// Online, the local player-count chooser stays hidden and a watchdog starts. It is started
		// by name so that ShowGameExpansion can stop it with the same string.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			PlayersParent.SetActive(false);
			StartCoroutine("CoCommunicationSafeQuitter");
		}

		if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
		{
			// Disable Custom names / Neutral pronouns on this lang.
			CustomNameBlueButton.SetActive(false);
			CustomNameGreenButton.SetActive(false);
			CustomNameRedButton.SetActive(false);
			CustomNameYellowButton.SetActive(false);
			NeutralPronounBlueButton.SetActive(false);
			NeutralPronounGreenButton.SetActive(false);
			NeutralPronounRedButton.SetActive(false);
			NeutralPronounYellowButton.SetActive(false);
		}


		// Any language other than English loads the prologue localization bundle. A failed load is
		// only logged, and the scene carries on.
		if (GeneralManager.Instance.GameLanguage != NGameConstants.ELanguage.English)
		{
			// LOAD LANGUAGE TEXTURES IF NEEDED.
			if (!LocalizationBundleLoader.LoadLocalizationBundle_PrologueStart())
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR LOADING LOCALIZATION TEXTURES!");
			}
		}

		// At speed 2 the alpha falls from 1 to 0 in about 0.5 s; CoFadeIn then starts the online
		// player-count handshake if the game is online.
		StartCoroutine(CoFadeIn(2.0f));
    }


	public void SetPlayers_1()
	{
		// Online, one player is rejected with a log line; offline it goes to L_SetPlayers_1. The
		// flag below is raised after either branch.
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! 1 player is not allowed online!");
		}
		else
		{
			L_SetPlayers_1();
		}

		mPlayersSet = true;
	}
	public void L_SetPlayers_1()
	{
		// Stores the count for later scenes, hides the chooser and moves on to the expansion step.
		PlayerPrefs.SetInt("Players", 1);
		mTotalPlayers = 1;

		PlayersParent.SetActive(false);

		mPlayersSet = true;

		ShowGameExpansion();
	}

	public void SetPlayers_2()
	{
		// Online, the choice goes to the network object's N_SetPlayers_2 and this class does
		// nothing else; only offline is the L_ method called directly.
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayers_2();
		}
		else
		{
			L_SetPlayers_2();
		}

		mPlayersSet = true;
	}
	public void L_SetPlayers_2()
	{
		// Same as L_SetPlayers_1 with 2; ShowGameMode later reads the count to pick the
		// multiplayer containers and fill 60 and 45 into their Duration labels.
		PlayerPrefs.SetInt("Players", 2);
		mTotalPlayers = 2;

		PlayersParent.SetActive(false);

		mPlayersSet = true;

		ShowGameExpansion();
	}

	public void SetPlayers_3()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayers_3();
		}
		else
		{
			L_SetPlayers_3();
		}

		mPlayersSet = true;
	}
	public void L_SetPlayers_3()
	{
		// With 3, ShowGameMode later fills 90 and 70 into the Duration labels.
		PlayerPrefs.SetInt("Players", 3);
		mTotalPlayers = 3;

		PlayersParent.SetActive(false);

		mPlayersSet = true;

		ShowGameExpansion();
	}

	public void SetPlayers_4()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayers_4();
		}
		else
		{
			L_SetPlayers_4();
		}

		mPlayersSet = true;
	}
	public void L_SetPlayers_4()
	{
		// With 4, ShowGameMode later fills 120 and 90 into the Duration labels.
		PlayerPrefs.SetInt("Players", 4);
		mTotalPlayers = 4;

		PlayersParent.SetActive(false);

		mPlayersSet = true;

		ShowGameExpansion();
	}


	public bool ArePlayersSet()
	{
		// True once any SetPlayers method has run in this scene.
		return mPlayersSet;
	}




	public void ActuallyShowGameExpansion()
	{
		// Shows the expansion chooser. In Chinese the DLC button is disabled and the notice is
		// shown; otherwise both are reversed, so the screen is correct whichever language is
		// active.
		GameExpansionParent.SetActive(true);

		if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
		{
			ChineseDLCNotice.SetActive(true);
			GameExpansionDlcST.GetComponent<UIButton>().HelperDisableButton();
		}
		else
		{
			ChineseDLCNotice.SetActive(false);
			GameExpansionDlcST.GetComponent<UIButton>().HelperEnableButton();
		}

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			// Non-mouse input gets hover forced onto the vanilla option; mouse input only sets it
			// as the default navigation target.
			NGameConstants.GameConstants.ForceHoverSelectGO(GameExpansionVanilla);
		}
		else
		{
			UICamera.defaultNavigationObject = GameExpansionVanilla;
		}
	}

	public void SkipGameExpansion()
	{
		// Used when no DLC is installed: the chooser is hidden, and the expansion stays whatever
		// GeneralManager already holds.
		GameExpansionParent.SetActive(false);
		WaitAndShowGameMode();
	}

	public void ShowGameExpansion()
	{
		// Online, reaching this step stops the watchdog started in Start and hides its error
		// sprite. The local DLC result is then sent with CallCmdDLCCheck, and no screen is shown
		// here.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			StopCoroutine("CoCommunicationSafeQuitter");
			GeneralManager.Instance.EnableOrDisableOnlineCommErrorSprite(false);
			GeneralManager.Instance.LocalOnlinePlayer.CallCmdDLCCheck(CheckDlcWrapper.HasDlcInstalled_ST());
			return;
		}

		// Offline, the chooser is shown only when the DLC is installed; otherwise the step goes
		// straight to game mode.
		if (CheckDlcWrapper.HasDlcInstalled_ST())
		{
			ActuallyShowGameExpansion();
		}
		else
		{
			SkipGameExpansion();
		}
	}


	public void SetGameExpansion_Vanilla()
	{
		GeneralManager.Instance.ActiveExpansion = NGameConstants.EExpansionActive.Vanilla;
		GameExpansionParent.SetActive(false);
		WaitAndShowGameMode();
	}

	public void SetGameExpansion_DlcST()
	{
		// Chinese never selects the DLC: it logs and runs SetGameExpansion_Vanilla instead.
		if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR, trying to select DLC in chinese, not supported currently.");
			SetGameExpansion_Vanilla();
			return;
		}

		GeneralManager.Instance.ActiveExpansion = NGameConstants.EExpansionActive.DlcST;
		GameExpansionParent.SetActive(false);
		WaitAndShowGameMode();
	}



	public void WaitAndShowGameMode()
	{
		// Online, the step is handed to N_WaitAndShowGameMode; offline, ShowGameMode is called
		// directly.
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndShowGameMode();
		}
		else
		{
			ShowGameMode();
		}
	}


	public void ShowGameMode()
	{
		// Two or more players get the two multiplayer containers; one player gets the
		// single-player ones.
		if (mTotalPlayers >= 2)
		{
			GameModesParent.SetActive(true);
			GameMode_MultiRegularContainer.SetActive(true);
			GameMode_MultiShortContainer.SetActive(true);
			GameMode_SingleRegularContainer.SetActive(false);
			GameMode_SingleShortContainer.SetActive(false);

			// Each Duration label holds a 00 placeholder that is replaced with per-count values,
			// e.g. with 3 players it becomes 90 for regular and 70 for short. The text is changed
			// in place, so once it is replaced a later call finds no 00 and leaves it as it is.
			UILabel lMultiRegularDuration = GameMode_MultiRegularContainer.transform.Find("Duration").GetComponent<UILabel>();
			UILabel lMultiShortDuration = GameMode_MultiShortContainer.transform.Find("Duration").GetComponent<UILabel>();

			// Only the counts 2 to 4 have a case, which are the only multiplayer values the
			// SetPlayers methods store.
			switch (mTotalPlayers)
			{
				case 2:
					lMultiRegularDuration.text = lMultiRegularDuration.text.Replace("00", "60");
					lMultiShortDuration.text = lMultiShortDuration.text.Replace("00", "45");
					break;
				case 3:
					lMultiRegularDuration.text = lMultiRegularDuration.text.Replace("00", "90");
					lMultiShortDuration.text = lMultiShortDuration.text.Replace("00", "70");
					break;
				case 4:
					lMultiRegularDuration.text = lMultiRegularDuration.text.Replace("00", "120");
					lMultiShortDuration.text = lMultiShortDuration.text.Replace("00", "90");
					break;
			}

			// PS4 FIX HOVER FORCE
			if (!InputManager.Instance.IsCurrentControlTypeMouse())
			{
				// The regular multiplayer option is the default focus.
				NGameConstants.GameConstants.ForceHoverSelectGO(GameMode_MultiRegularContainer);
			}
			else
			{
				UICamera.defaultNavigationObject = GameMode_MultiRegularContainer;
			}
		}
		else // 1 player, show singleplayer containers
		{
			GameModesParent.SetActive(true);
			GameMode_MultiRegularContainer.SetActive(false);
			GameMode_MultiShortContainer.SetActive(false);
			GameMode_SingleRegularContainer.SetActive(true);
			GameMode_SingleShortContainer.SetActive(true);

			// PS4 FIX HOVER FORCE
			if (!InputManager.Instance.IsCurrentControlTypeMouse())
			{
				// The regular single-player option is the default focus.
				NGameConstants.GameConstants.ForceHoverSelectGO(GameMode_SingleRegularContainer);
			}
			else
			{
				UICamera.defaultNavigationObject = GameMode_SingleRegularContainer;
			}
		}
	}

	public void SetGameMode_MultiRegular()
	{
		// Stores the mode in GeneralManager, hides the chooser and moves on to the controller
		// step; the other three setters differ only in the mode stored.
		GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.MultiRegular;

		GameModesParent.SetActive(false);

		WaitAndShowControllerMode();
	}

	public void SetGameMode_MultiShort()
	{
		GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.MultiShort;

		GameModesParent.SetActive(false);

		WaitAndShowControllerMode();
	}

	public void SetGameMode_SingleRegular()
	{
		GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.SingleRegular;

		GameModesParent.SetActive(false);

		WaitAndShowControllerMode();
	}

	public void SetGameMode_SingleShort()
	{
		GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.SingleShort;

		GameModesParent.SetActive(false);

		WaitAndShowControllerMode();
	}


	public void WaitAndShowControllerMode()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndShowControllerMode();
		}
		else
		{
			ShowControllerMode();
		}
	}


	public void ShowControllerMode()
	{
		// NEW 0.8.2.4 Skip controller selection when one client is playing online.
		// Also skip controller selection for 1 player local setup.
		// Also skip controller selection for 1 client playing single-player on network mode.
		bool lForceSkipControllers = false;
		// The chooser appears only with two or more local players and at least one connected
		// controller; every other case falls through to Share.
		if (GeneralManager.Instance.GetNumberOfLocalPlayers() >= 2)
		{
			if (InputManager.Instance.GetNumberOfConnectedControllers() >= 1)
			{
				ControllerModesParent.SetActive(true);

				// PS4 FIX HOVER FORCE
				if (!InputManager.Instance.IsCurrentControlTypeMouse())
				{
					NGameConstants.GameConstants.ForceHoverSelectGO(ControllerMode_Share);
				}
				else
				{
					UICamera.defaultNavigationObject = ControllerMode_Share;
				}
			}
			else // 2 local players but no controller connected.
			{
				lForceSkipControllers = true;
			}
		}
		else // 1 local player
		{
			lForceSkipControllers = true;
		}

		// A skipped screen still goes through SetControllerMode_Share, so the mode is stored and
		// the prologue step runs.
		if (lForceSkipControllers)
		{
			SetControllerMode_Share();
		}
	}

	public int GetNumberPlayers()
	{
		return mTotalPlayers;
	}



	public void SetControllerMode_Share()
	{
		// Both setters store the mode, hide the chooser and go on to the prologue step.
		GeneralManager.Instance.CurrentInputControlMode = NGameConstants.EInputControlMode.Share;

		ControllerModesParent.SetActive(false);

		WaitAndStartPrologueEvent();
	}
	
	public void SetControllerMode_Each()
	{
		GeneralManager.Instance.CurrentInputControlMode = NGameConstants.EInputControlMode.Each;

		ControllerModesParent.SetActive(false);

		WaitAndStartPrologueEvent();
	}



	public void WaitAndStartPrologueEvent()
	{
		// Online clients that hold the shopkeeper unlock announce it before the prologue; the null
		// check keeps Contains off an unloaded list.
		if ((GeneralManager.Instance.IsInOnlineMode) && (GeneralManager.Instance.Progress_UnlockablesUnlocked != null)
			&& (GeneralManager.Instance.Progress_UnlockablesUnlocked.Contains("UNLOCK_SECRETENDING_SHOPKEEPER")))
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_Propagate_IsOnlineShopkeeperUnlocked();
		}

		// Online, the start is handed to N_WaitAndStartPrologueEvent; offline, the prologue starts
		// here.
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndStartPrologueEvent();
		}
		else
		{
			StartPrologueEvent();
		}
	}

	public void StartPrologueEvent()
	{
		// Prologue_1 starts after 0.5 s. The skip prompt is asked for only when input is not fully
		// disabled, and mSkipShowed records this so Update does not ask again.
		StartCoroutine(CoStartEventDelayedByName(0.5f, "Prologue_1"));

		mSkipShowed = false;
		if (!InputManager.Instance.IsFullyDisabled)
		{
			mSkipShowed = true;
			SkipPrologueHelper.Instance.CheckShowSkip(0.75f);
		}
	}





	public void CallbackChoosePlayers()
	{
		// Shows the character chooser and restarts every TweenAlpha under it from the beginning,
		// so the chooser fades in; the buttons are armed after a delay.
		CharactersParent.SetActive(true);

		TweenAlpha[] lComponents = CharactersParent.GetComponentsInChildren<TweenAlpha>();
		foreach (TweenAlpha lTemp in lComponents)
		{
			lTemp.ResetAndPlayForward();
		}

		StartCoroutine(CoStartChoosePlayers());
	}

	IEnumerator CoStartChoosePlayers()
	{
		// For the first 0.5 s the buttons have no active colliders and a white disabled color, so
		// they cannot be clicked and do not look dark while fading in.
		EnableOrDisableCharacterButtons(true, false);

		yield return new WaitForSeconds(0.5f);

		// After that, all four become clickable with the dark disabled tint, and Yellow gets
		// focus.
		EnableOrDisableCharacterButtons(false, true);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Yellow.gameObject);
		}
		else
		{
			UICamera.defaultNavigationObject = Button_Char_Yellow.gameObject;
		}

		// Online, this client reports that it has reached the start point of the choosing step.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}
	}


	public void SetCurrentPlayerCharacter_Blue()
	{
		// Esc cancelling is switched on before either path. CancelCurrentPlayerCharacter and each
		// L_Confirm*Data method switch it off again.
		InputManager.Instance.SetEscKeyCancels(true);
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetCurrentPlayerCharacter_Blue();
		}
		else
		{
			L_SetCurrentPlayerCharacter_Blue();
		}
	}
	public void L_SetCurrentPlayerCharacter_Blue()
	{
		// Recorded for CancelCurrentPlayerCharacter.
		mPlayerColorSelected = NGameConstants.EPlayerColor.Blue;

		// The key is built from the one-based player number, e.g. mCurrentPlayer 0 writes Player1
		// = Blue.
		PlayerPrefs.SetString("Player" + (mCurrentPlayer + 1), "Blue");

		// All character colliders go off with the dark tint; the chosen button is then given white
		// colors, so it alone looks lit while the others look dark.
		EnableOrDisableCharacterButtons(true, true);

		Button_Char_Blue.defaultColor = Color.white;
		Button_Char_Blue.disabledColor = Color.white;
		// Normal then Disabled leaves the button in the Disabled state, now drawn white.
		Button_Char_Blue.SetState(UIButtonColor.State.Normal, true);
		Button_Char_Blue.SetState(UIButtonColor.State.Disabled, true);
		// The customize container is shown only after the buttons behind it are locked.
		CustomizeBlueContainer.SetActive(true);

		// The data buttons are enabled and set to Normal whatever state earlier panels left them
		// in.
		CustomizeBlueNameButton.enabled = true;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBluePronounButton.enabled = true;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBlueOkButton.enabled = true;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Normal, true);

		// Name and pronoun are reset to their defaults and saved at once, so a player who confirms
		// without editing still has Blue_Name and Blue_Pronoun set; Blue's default pronoun is She.
		CustomizeBlueNameLabel.text = "Blue";
		PlayerPrefs.SetString("Blue_Name", "Blue");

		BluePlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Blue + "Blue";

		CustomizeBluePronounLabel.text = "She";
		PlayerPrefs.SetString("Blue_Pronoun", "She");

		// Both sub-panels start closed, and focus goes to the name button.
		CustomizeNameBlueContainer.SetActive(false);
		CustomizePronounsBlueContainer.SetActive(false);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeBlueNameButton.gameObject);
		}
		else
		{
			UICamera.defaultNavigationObject = CustomizeBlueNameButton.gameObject;
		}
	}


	public void SetCurrentPlayerCharacter_Green()
	{
		// Same flow as SetCurrentPlayerCharacter_Blue, for Green.
		InputManager.Instance.SetEscKeyCancels(true);
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetCurrentPlayerCharacter_Green();
		}
		else
		{
			L_SetCurrentPlayerCharacter_Green();
		}
	}
	public void L_SetCurrentPlayerCharacter_Green()
	{
		mPlayerColorSelected = NGameConstants.EPlayerColor.Green;

		// e.g. a second player picking Green writes Player2 = Green.
		PlayerPrefs.SetString("Player" + (mCurrentPlayer + 1), "Green");

		EnableOrDisableCharacterButtons(true, true);

		Button_Char_Green.defaultColor = Color.white;
		Button_Char_Green.disabledColor = Color.white;
		Button_Char_Green.SetState(UIButtonColor.State.Normal, true);
		Button_Char_Green.SetState(UIButtonColor.State.Disabled, true);
		CustomizeGreenContainer.SetActive(true);

		CustomizeGreenNameButton.enabled = true;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenPronounButton.enabled = true;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenOkButton.enabled = true;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Normal, true);

		// Green's defaults are the name Green and the pronoun He, saved at once.
		CustomizeGreenNameLabel.text = "Green";
		PlayerPrefs.SetString("Green_Name", "Green");

		GreenPlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Green + "Green";

		CustomizeGreenPronounLabel.text = "He";
		PlayerPrefs.SetString("Green_Pronoun", "He");

		CustomizeNameGreenContainer.SetActive(false);
		CustomizePronounsGreenContainer.SetActive(false);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeGreenNameButton.gameObject);
		}
		else
		{
			UICamera.defaultNavigationObject = CustomizeGreenNameButton.gameObject;
		}
	}


	public void SetCurrentPlayerCharacter_Red()
	{
		InputManager.Instance.SetEscKeyCancels(true);
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetCurrentPlayerCharacter_Red();
		}
		else
		{
			L_SetCurrentPlayerCharacter_Red();
		}
	}
	public void L_SetCurrentPlayerCharacter_Red()
	{
		mPlayerColorSelected = NGameConstants.EPlayerColor.Red;

		// Red's defaults, set below, are the name Red and the pronoun She.
		PlayerPrefs.SetString("Player" + (mCurrentPlayer + 1), "Red");

		EnableOrDisableCharacterButtons(true, true);

		Button_Char_Red.defaultColor = Color.white;
		Button_Char_Red.disabledColor = Color.white;
		Button_Char_Red.SetState(UIButtonColor.State.Normal, true);
		Button_Char_Red.SetState(UIButtonColor.State.Disabled, true);
		CustomizeRedContainer.SetActive(true);

		CustomizeRedNameButton.enabled = true;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedPronounButton.enabled = true;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedOkButton.enabled = true;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Normal, true);

		CustomizeRedNameLabel.text = "Red";
		PlayerPrefs.SetString("Red_Name", "Red");

		RedPlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Red + "Red";

		CustomizeRedPronounLabel.text = "She";
		PlayerPrefs.SetString("Red_Pronoun", "She");

		CustomizeNameRedContainer.SetActive(false);
		CustomizePronounsRedContainer.SetActive(false);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeRedNameButton.gameObject);
		}
		else
		{
			UICamera.defaultNavigationObject = CustomizeRedNameButton.gameObject;
		}
	}


	public void SetCurrentPlayerCharacter_Yellow()
	{
		InputManager.Instance.SetEscKeyCancels(true);
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_SetCurrentPlayerCharacter_Yellow();
		}
		else
		{
			L_SetCurrentPlayerCharacter_Yellow();
		}
	}
	public void L_SetCurrentPlayerCharacter_Yellow()
	{
		mPlayerColorSelected = NGameConstants.EPlayerColor.Yellow;

		// Yellow's defaults, set below, are the name Yellow and the pronoun He.
		PlayerPrefs.SetString("Player" + (mCurrentPlayer + 1), "Yellow");

		EnableOrDisableCharacterButtons(true, true);

		Button_Char_Yellow.defaultColor = Color.white;
		Button_Char_Yellow.disabledColor = Color.white;
		Button_Char_Yellow.SetState(UIButtonColor.State.Normal, true);
		Button_Char_Yellow.SetState(UIButtonColor.State.Disabled, true);
		CustomizeYellowContainer.SetActive(true);

		CustomizeYellowNameButton.enabled = true;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowPronounButton.enabled = true;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowOkButton.enabled = true;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Normal, true);

		CustomizeYellowNameLabel.text = "Yellow";
		PlayerPrefs.SetString("Yellow_Name", "Yellow");

		YellowPlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Yellow + "Yellow";

		CustomizeYellowPronounLabel.text = "He";
		PlayerPrefs.SetString("Yellow_Pronoun", "He");

		CustomizeNameYellowContainer.SetActive(false);
		CustomizePronounsYellowContainer.SetActive(false);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeYellowNameButton.gameObject);
		}
		else
		{
			UICamera.defaultNavigationObject = CustomizeYellowNameButton.gameObject;
		}
	}



	public void CancelCurrentPlayerCharacter()
	{
		// Dispatches on the last picked color. Invalid matches no case, so only the Esc reset
		// below runs.
		switch (mPlayerColorSelected)
		{
			case NGameConstants.EPlayerColor.Blue:
				CancelPlayerCharacterBlue();
				break;
			case NGameConstants.EPlayerColor.Green:
				CancelPlayerCharacterGreen();
				break;
			case NGameConstants.EPlayerColor.Red:
				CancelPlayerCharacterRed();
				break;
			case NGameConstants.EPlayerColor.Yellow:
				CancelPlayerCharacterYellow();
				break;
		}

		InputManager.Instance.SetEscKeyCancels(false);
	}

	void CancelPlayerCharacterBlue()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelPlayerCharacterBlue();
		}
		else
		{
			L_CancelPlayerCharacterBlue();
		}
	}
	public void L_CancelPlayerCharacterBlue()
	{
		// Removes the PlayerN key written by the pick; mCurrentPlayer has not advanced since then,
		// so it is the same key. The name and pronoun keys written by the pick are left in place.
		PlayerPrefs.DeleteKey("Player" + (mCurrentPlayer + 1));

		BluePlayerLabel.text = string.Empty;

		// Reverse mode: colors already confirmed stay off and the rest come back on, e.g. if Blue
		// was confirmed earlier only Green, Red and Yellow become clickable again.
		EnableOrDisableCharacterButtons(false, true, true);

		// Hover is forced here for every input type, with no mouse check.
		NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Blue.gameObject);

		CustomizeBlueContainer.SetActive(false);
	}

	void CancelPlayerCharacterGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelPlayerCharacterGreen();
		}
		else
		{
			L_CancelPlayerCharacterGreen();
		}
	}
	public void L_CancelPlayerCharacterGreen()
	{
		// Same undo as for Blue, applied to Green's label, focus and container.
		PlayerPrefs.DeleteKey("Player" + (mCurrentPlayer + 1));

		GreenPlayerLabel.text = string.Empty;

		EnableOrDisableCharacterButtons(false, true, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Green.gameObject);

		CustomizeGreenContainer.SetActive(false);
	}

	void CancelPlayerCharacterRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelPlayerCharacterRed();
		}
		else
		{
			L_CancelPlayerCharacterRed();
		}
	}
	public void L_CancelPlayerCharacterRed()
	{
		// Same undo as for Blue, applied to Red's label, focus and container.
		PlayerPrefs.DeleteKey("Player" + (mCurrentPlayer + 1));

		RedPlayerLabel.text = string.Empty;

		EnableOrDisableCharacterButtons(false, true, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Red.gameObject);

		CustomizeRedContainer.SetActive(false);
	}

	void CancelPlayerCharacterYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelPlayerCharacterYellow();
		}
		else
		{
			L_CancelPlayerCharacterYellow();
		}
	}
	public void L_CancelPlayerCharacterYellow()
	{
		// Same undo as for Blue, applied to Yellow's label, focus and container.
		PlayerPrefs.DeleteKey("Player" + (mCurrentPlayer + 1));

		YellowPlayerLabel.text = string.Empty;

		EnableOrDisableCharacterButtons(false, true, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Yellow.gameObject);

		CustomizeYellowContainer.SetActive(false);
	}


	public void ConfirmCustomizeNameCurrentDelayed(UILabel aLabel)
	{
		// Coroutines started by name can only be stopped by name, so all four pending delayed
		// confirms are stopped before one is started; at most one is ever pending.
		StopCoroutine("CoConfirmCustomizeNameBlue");
		StopCoroutine("CoConfirmCustomizeNameGreen");
		StopCoroutine("CoConfirmCustomizeNameRed");
		StopCoroutine("CoConfirmCustomizeNameYellow");

		// The label is handed on and its text is read only when the coroutine fires. Invalid
		// starts nothing.
		switch (mPlayerNameCustomizing)
		{
			case NGameConstants.EPlayerColor.Blue:
				StartCoroutine("CoConfirmCustomizeNameBlue", aLabel);
				break;
			case NGameConstants.EPlayerColor.Green:
				StartCoroutine("CoConfirmCustomizeNameGreen", aLabel);
				break;
			case NGameConstants.EPlayerColor.Red:
				StartCoroutine("CoConfirmCustomizeNameRed", aLabel);
				break;
			case NGameConstants.EPlayerColor.Yellow:
				StartCoroutine("CoConfirmCustomizeNameYellow", aLabel);
				break;
		}
	}

	public void CancelNameInput()
	{
		// The same stop as above, so a pending delayed confirm cannot fire after the cancel.
		StopCoroutine("CoConfirmCustomizeNameBlue");
		StopCoroutine("CoConfirmCustomizeNameGreen");
		StopCoroutine("CoConfirmCustomizeNameRed");
		StopCoroutine("CoConfirmCustomizeNameYellow");

		switch (mPlayerNameCustomizing)
		{
			case NGameConstants.EPlayerColor.Blue:
				CancelNameInputBlue();
				break;
			case NGameConstants.EPlayerColor.Green:
				CancelNameInputGreen();
				break;
			case NGameConstants.EPlayerColor.Red:
				CancelNameInputRed();
				break;
			case NGameConstants.EPlayerColor.Yellow:
				CancelNameInputYellow();
				break;
		}
	}
	
	
	
	
	
	
	
	// Start of BLUE CUSTOMIZATION METHODS

	public void OpenCustomizeNameBlue()
	{
		// As with every public handler here: when a LocalOnlinePlayer exists the request goes to
		// its N_ method and this class does no local work; offline, the L_ method runs at once.
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizeNameBlue();
		}
		else
		{
			L_OpenCustomizeNameBlue();
		}
	}
	public void L_OpenCustomizeNameBlue()
	{
		// Recorded so that Update's cancel key and ConfirmCustomizeNameCurrentDelayed know which
		// color's panel is open.
		mPlayerNameCustomizing = NGameConstants.EPlayerColor.Blue;

		CustomizeNameBlueContainer.SetActive(true);

		// The name button shows the point sprite while its panel is open, and all three data
		// buttons are disabled so they cannot be pressed behind the panel.
		CustomizeBlueNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_SpritePoint;
		CustomizeBlueNameButton.normalSprite2D = CustomizeBlueButton_SpritePoint;
		CustomizeBlueNameButton.enabled = false;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeBluePronounButton.enabled = false;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeBlueOkButton.enabled = false;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Disabled, true);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_NameBlue);
		}
		else
		{
			UICamera.defaultNavigationObject = DefaultNavObject_NameBlue;
		}
	}

	public void CancelCustomizeName()
	{
		// Dispatches on mPlayerNameCustomizing; Invalid matches no case and does nothing.
		switch (mPlayerNameCustomizing)
		{
			case NGameConstants.EPlayerColor.Blue:
				CancelCustomizeNameBlue();
				break;
			case NGameConstants.EPlayerColor.Green:
				CancelCustomizeNameGreen();
				break;
			case NGameConstants.EPlayerColor.Red:
				CancelCustomizeNameRed();
				break;
			case NGameConstants.EPlayerColor.Yellow:
				CancelCustomizeNameYellow();
				break;
		}
	}


	void CancelCustomizeNameBlue()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizeNameBlue();
		}
		else
		{
			L_CancelCustomizeNameBlue();
		}
	}
	public void L_CancelCustomizeNameBlue()
	{
		// A pending delayed confirm is stopped first so it cannot rename after the cancel. The
		// keyboard is hidden too, so this closes either view.
		StopCoroutine("CoConfirmCustomizeNameBlue");
		CustomizeNameBlueContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		// Restores the normal sprite and re-enables all three data buttons, undoing
		// L_OpenCustomizeNameBlue.
		CustomizeBlueNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.normalSprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.enabled = true;
		// Hover then Normal ends in the Normal state.
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Hover, true);
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBluePronounButton.enabled = true;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBlueOkButton.enabled = true;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Normal, true);

		// Focus returns to the name button for every input type.
		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeBlueNameButton.gameObject);
	}

	public void OpenCustomInputNameBlue()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomInputNameBlue();
		}
		else
		{
			L_OpenCustomInputNameBlue();
		}
	}
	public void L_OpenCustomInputNameBlue()
	{
		// The name panel is replaced by the shared keyboard, tinted for this color.
		CustomizeNameBlueContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(true);
		VirtualKeyboardManager.Instance.SetHighlightSprite(KeyboardKeyHighlightBlue);
		VirtualKeyboardManager.Instance.SetSubmitButtonSprite(ButtonSpriteBlue);

		Color lColorBlue;
		// The color comes from the 8 characters of the color tag starting at index 1, with # put
		// in front; the success result of TryParseHtmlString is not checked.
		ColorUtility.TryParseHtmlString("#" + NGameConstants.GameConstants.PlayerColorTag_Blue.Substring(1, 8), out lColorBlue);
		mCustomNameInputField_Label.color = lColorBlue;
		mCustomNameInputField_Input.activeTextColor = lColorBlue;
		mCustomNameInputField_Input.defaultColor = lColorBlue;

		// The input starts empty each time; an empty confirm later falls back to the color name.
		mCustomNameInputField_Input.value = string.Empty;
		mCustomNameInputField_Label.text = string.Empty;

		// Hover is set one frame later by CoWaitToHoverKeyboard.
		StartCoroutine(CoWaitToHoverKeyboard());
	}

	IEnumerator CoWaitToHoverKeyboard()
	{
		// Waits one frame after the keyboard is activated, then drops the input field's selection
		// and any hover, so that focus lands on the keyboard's first key.
		yield return null;

		// PS4 FIX HOVER FORCE
		mCustomNameInputField_Input.isSelected = false;
		UICamera.selectedObject = null;
		UICamera.SetHoveredObjectToNull();
		NGameConstants.GameConstants.ForceHoverSelectGO(VirtualKeyboardManager.Instance.FirstCharacter);
	}


	public void ConfirmCustomizeNameBlue(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			// Only the label text crosses to the network call, untrimmed; trimming happens in
			// L_ConfirmCustomizeNameBlue.
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizeNameBlue(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizeNameBlue(aLabel.text);
		}
	}
	public void L_ConfirmCustomizeNameBlue(string aNameToSet)
	{
		// Stops any pending delayed confirm so the name is not applied twice.
		StopCoroutine("CoConfirmCustomizeNameBlue");

		// Leading and trailing spaces are removed, and an empty result falls back to the color
		// name, e.g. "  Ace " becomes "Ace" and "   " becomes Blue.
		aNameToSet = aNameToSet.Trim();
		if (aNameToSet == string.Empty)
		{
			aNameToSet = "Blue";
		}

		CustomizeBlueNameLabel.text = aNameToSet;
		PlayerPrefs.SetString("Blue_Name", aNameToSet);

		// The summary label gets the color tag prefix, while the PlayerPrefs value and the
		// data-panel label hold the bare name.
		BluePlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Blue + aNameToSet;

		CustomizeNameBlueContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeBlueNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.normalSprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.enabled = true;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBluePronounButton.enabled = true;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBlueOkButton.enabled = true;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeBlueNameButton.gameObject);
	}

	public void ConfirmCustomizeNameBlueDelayed(UILabel aLabel)
	{
		// Restarts the delay, so a second submit during the wait replaces the first.
		StopCoroutine("CoConfirmCustomizeNameBlue");
		StartCoroutine("CoConfirmCustomizeNameBlue", aLabel);
	}

	IEnumerator CoConfirmCustomizeNameBlue(UILabel aLabel)
	{
		// Online, input is fully disabled before the wait begins.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			InputManager.Instance.IsFullyDisabled = true;
		}
		// One frame, then 0.1 s, then another frame pass before the label is read, so the confirm
		// uses whatever text the label holds at that point.
		yield return null;
		yield return new WaitForSeconds(0.1f);
		yield return null;

		// Goes through the public confirm, so online the delayed confirm is forwarded to the
		// network object as well.
		ConfirmCustomizeNameBlue(aLabel);
	}


	void CancelNameInputBlue()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelNameInputBlue();
		}
		else
		{
			L_CancelNameInputBlue();
		}
	}
	public void L_CancelNameInputBlue()
	{
		// The same reset as L_CancelCustomizeNameBlue, minus the Hover step, reached when cancel
		// comes from the keyboard.
		StopCoroutine("CoConfirmCustomizeNameBlue");
		CustomizeNameBlueContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeBlueNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.normalSprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.enabled = true;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBluePronounButton.enabled = true;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBlueOkButton.enabled = true;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeBlueNameButton.gameObject);
	}


	public void OpenCustomizePronounBlue()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizePronounBlue();
		}
		else
		{
			L_OpenCustomizePronounBlue();
		}
	}
	public void L_OpenCustomizePronounBlue()
	{
		// Recorded for CancelCustomizePronoun; pronouns have no delayed confirm.
		mPlayerPronounCustomizing = NGameConstants.EPlayerColor.Blue;

		CustomizePronounsBlueContainer.SetActive(true);

		// Mirrors the name panel: the pronoun button shows the point sprite, and all three data
		// buttons are disabled.
		CustomizeBluePronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_SpritePoint;
		CustomizeBluePronounButton.normalSprite2D = CustomizeBlueButton_SpritePoint;
		CustomizeBlueNameButton.enabled = false;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeBluePronounButton.enabled = false;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeBlueOkButton.enabled = false;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Disabled, true);

		// Focus is forced onto the pronoun panel's default object for every input type.
		NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_PronounBlue);
	}

	public void CancelCustomizePronoun()
	{
		// Dispatches on mPlayerPronounCustomizing; Invalid does nothing.
		switch (mPlayerPronounCustomizing)
		{
			case NGameConstants.EPlayerColor.Blue:
				CancelCustomizePronounBlue();
				break;
			case NGameConstants.EPlayerColor.Green:
				CancelCustomizePronounGreen();
				break;
			case NGameConstants.EPlayerColor.Red:
				CancelCustomizePronounRed();
				break;
			case NGameConstants.EPlayerColor.Yellow:
				CancelCustomizePronounYellow();
				break;
		}
	}

	void CancelCustomizePronounBlue()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizePronounBlue();
		}
		else
		{
			L_CancelCustomizePronounBlue();
		}
	}
	public void L_CancelCustomizePronounBlue()
	{
		// Closes the pronoun panel without saving, so the previous pronoun stays.
		CustomizePronounsBlueContainer.SetActive(false);

		CustomizeBluePronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_Sprite;
		CustomizeBluePronounButton.normalSprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.enabled = true;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBluePronounButton.enabled = true;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBlueOkButton.enabled = true;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Normal, true);

		// Focus returns to the pronoun button.
		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeBluePronounButton.gameObject);
	}

	public void ConfirmCustomizePronounBlue(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizePronounBlue(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizePronounBlue(aLabel.text);
		}
	}
	public void L_ConfirmCustomizePronounBlue(string aPronoun)
	{
		// An empty value falls back to She for Blue; unlike names, the pronoun is not trimmed.
		if (aPronoun == string.Empty)
		{
			aPronoun = "She";
		}

		CustomizeBluePronounLabel.text = aPronoun;
		PlayerPrefs.SetString("Blue_Pronoun", aPronoun);

		CustomizePronounsBlueContainer.SetActive(false);

		CustomizeBluePronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeBlueButton_Sprite;
		CustomizeBluePronounButton.normalSprite2D = CustomizeBlueButton_Sprite;
		CustomizeBlueNameButton.enabled = true;
		CustomizeBlueNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBluePronounButton.enabled = true;
		CustomizeBluePronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeBlueOkButton.enabled = true;
		CustomizeBlueOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeBluePronounButton.gameObject);
	}


	public void ConfirmBlueData()
	{
		// First, update Local Online Player info.
		GeneralManager.Instance.RegisterLocalPlayer(NGameConstants.EPlayerColor.Blue);

		// Increase used entries because a player has been confirmed.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			// It is never incremented offline, so GetCurrentPlayerNumber uses mCurrentPlayer there
			// instead.
			mOnlineLocalPlayersCounter++;
		}

		// Online Hotjoin
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			// The network call carries this machine's Network.player.guid; offline, the local
			// confirm runs.
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmBlueData(Network.player.guid);
		}
		else
		{
			L_ConfirmBlueData();
		}
	}

	public void L_ConfirmBlueData()
	{
		// The flag is set before CheckPlayers, so the reverse re-enable below keeps Blue off.
		mSelectedBlue = true;

		// When players remain, the unconfirmed colors come back and focus moves to one of them;
		// when none remain, CheckPlayers has already started the ending.
		if (!CheckPlayers())
		{
			EnableOrDisableCharacterButtons(false, true, true);
			HoverEnabledCharacterButton();
		}

		CustomizeBlueContainer.SetActive(false);
		// Closes the panel and switches Esc cancelling off again, matching the switch-on in
		// SetCurrentPlayerCharacter_Blue.
		InputManager.Instance.SetEscKeyCancels(false);

		// Each color plays its own confirm sound.
		AudioController.Play("BLUE_SELECT");
	}

	// End of BLUE CUSTOMIZATION METHODS
	
	
	
	
	
	
	
	
	// Start of GREEN CUSTOMIZATION METHODS

	public void OpenCustomizeNameGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizeNameGreen();
		}
		else
		{
			L_OpenCustomizeNameGreen();
		}
	}
	public void L_OpenCustomizeNameGreen()
	{
		// Marks Green as the color being named; the rest mirrors L_OpenCustomizeNameBlue.
		mPlayerNameCustomizing = NGameConstants.EPlayerColor.Green;

		CustomizeNameGreenContainer.SetActive(true);

		CustomizeGreenNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_SpritePoint;
		CustomizeGreenNameButton.normalSprite2D = CustomizeGreenButton_SpritePoint;
		CustomizeGreenNameButton.enabled = false;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeGreenPronounButton.enabled = false;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeGreenOkButton.enabled = false;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Disabled, true);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_NameGreen);
		}
		else
		{
			UICamera.defaultNavigationObject = DefaultNavObject_NameGreen;
		}
	}

	void CancelCustomizeNameGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizeNameGreen();
		}
		else
		{
			L_CancelCustomizeNameGreen();
		}
	}
	public void L_CancelCustomizeNameGreen()
	{
		// Stops Green's pending delayed confirm before closing both the panel and the keyboard.
		StopCoroutine("CoConfirmCustomizeNameGreen");
		CustomizeNameGreenContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeGreenNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.normalSprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.enabled = true;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenPronounButton.enabled = true;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenOkButton.enabled = true;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeGreenNameButton.gameObject);
	}

	public void OpenCustomInputNameGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomInputNameGreen();
		}
		else
		{
			L_OpenCustomInputNameGreen();
		}
	}
	public void L_OpenCustomInputNameGreen()
	{
		CustomizeNameGreenContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(true);
		VirtualKeyboardManager.Instance.SetHighlightSprite(KeyboardKeyHighlightGreen);
		VirtualKeyboardManager.Instance.SetSubmitButtonSprite(ButtonSpriteGreen);

		Color lColorGreen;
		// The keyboard is tinted from Green's color tag the same way as for Blue.
		ColorUtility.TryParseHtmlString("#" + NGameConstants.GameConstants.PlayerColorTag_Green.Substring(1, 8), out lColorGreen);
		mCustomNameInputField_Label.color = lColorGreen;
		mCustomNameInputField_Input.activeTextColor = lColorGreen;
		mCustomNameInputField_Input.defaultColor = lColorGreen;

		mCustomNameInputField_Input.value = string.Empty;
		mCustomNameInputField_Label.text = string.Empty;

		StartCoroutine(CoWaitToHoverKeyboard());
	}

	public void ConfirmCustomizeNameGreen(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizeNameGreen(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizeNameGreen(aLabel.text);
		}
	}
	public void L_ConfirmCustomizeNameGreen(string aNameToSet)
	{
		// Stops Green's pending delayed confirm so the name is applied once.
		StopCoroutine("CoConfirmCustomizeNameGreen");

		// Trimmed the same way as for Blue; an empty result falls back to Green.
		aNameToSet = aNameToSet.Trim();
		if (aNameToSet == string.Empty)
		{
			aNameToSet = "Green";
		}

		CustomizeGreenNameLabel.text = aNameToSet;
		PlayerPrefs.SetString("Green_Name", aNameToSet);

		GreenPlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Green + aNameToSet;

		CustomizeNameGreenContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeGreenNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.normalSprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.enabled = true;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenPronounButton.enabled = true;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenOkButton.enabled = true;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeGreenNameButton.gameObject);
	}

	public void ConfirmCustomizeNameGreenDelayed(UILabel aLabel)
	{
		StopCoroutine("CoConfirmCustomizeNameGreen");
		StartCoroutine("CoConfirmCustomizeNameGreen", aLabel);
	}

	IEnumerator CoConfirmCustomizeNameGreen(UILabel aLabel)
	{
		// The same online input lock and frame, 0.1 s, frame delay as the Blue coroutine.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			InputManager.Instance.IsFullyDisabled = true;
		}
		yield return null;
		yield return new WaitForSeconds(0.1f);
		yield return null;

		ConfirmCustomizeNameGreen(aLabel);
	}

	void CancelNameInputGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelNameInputGreen();
		}
		else
		{
			L_CancelNameInputGreen();
		}
	}
	public void L_CancelNameInputGreen()
	{
		StopCoroutine("CoConfirmCustomizeNameGreen");
		CustomizeNameGreenContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeGreenNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.normalSprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.enabled = true;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenPronounButton.enabled = true;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenOkButton.enabled = true;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeGreenNameButton.gameObject);
	}


	void OpenCustomizePronounGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizePronounGreen();
		}
		else
		{
			L_OpenCustomizePronounGreen();
		}
	}
	public void L_OpenCustomizePronounGreen()
	{
		// Marks Green for CancelCustomizePronoun.
		mPlayerPronounCustomizing = NGameConstants.EPlayerColor.Green;

		CustomizePronounsGreenContainer.SetActive(true);

		CustomizeGreenPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_SpritePoint;
		CustomizeGreenPronounButton.normalSprite2D = CustomizeGreenButton_SpritePoint;
		CustomizeGreenNameButton.enabled = false;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeGreenPronounButton.enabled = false;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeGreenOkButton.enabled = false;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Disabled, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_PronounGreen);
	}

	void CancelCustomizePronounGreen()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizePronounGreen();
		}
		else
		{
			L_CancelCustomizePronounGreen();
		}
	}
	public void L_CancelCustomizePronounGreen()
	{
		// Closes without saving, so Green's previous pronoun stays.
		CustomizePronounsGreenContainer.SetActive(false);

		CustomizeGreenPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenPronounButton.normalSprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.enabled = true;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenPronounButton.enabled = true;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenOkButton.enabled = true;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeGreenPronounButton.gameObject);
	}

	public void ConfirmCustomizePronounGreen(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizePronounGreen(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizePronounGreen(aLabel.text);
		}
	}
	public void L_ConfirmCustomizePronounGreen(string aPronoun)
	{
		if (aPronoun == string.Empty)
		{
			// An empty value falls back to He for Green.
			aPronoun = "He";
		}

		CustomizeGreenPronounLabel.text = aPronoun;
		PlayerPrefs.SetString("Green_Pronoun", aPronoun);

		CustomizePronounsGreenContainer.SetActive(false);

		CustomizeGreenPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenPronounButton.normalSprite2D = CustomizeGreenButton_Sprite;
		CustomizeGreenNameButton.enabled = true;
		CustomizeGreenNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenPronounButton.enabled = true;
		CustomizeGreenPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeGreenOkButton.enabled = true;
		CustomizeGreenOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeGreenPronounButton.gameObject);
	}

	
	
	public void ConfirmGreenData()
	{
		// First, update Local Online Player info.
		GeneralManager.Instance.RegisterLocalPlayer(NGameConstants.EPlayerColor.Green);

		// Increase used entries because a player has been confirmed.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			// Counted only online, as for Blue.
			mOnlineLocalPlayersCounter++;
		}

		// Online Hotjoin
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmGreenData(Network.player.guid);
		}
		else
		{
			L_ConfirmGreenData();
		}
	}
	
	public void L_ConfirmGreenData()
	{
		// Set before CheckPlayers so the reverse re-enable keeps Green off.
		mSelectedGreen = true;

		if (!CheckPlayers())
		{
			EnableOrDisableCharacterButtons(false, true, true);
			HoverEnabledCharacterButton();
		}

		CustomizeGreenContainer.SetActive(false);
		InputManager.Instance.SetEscKeyCancels(false);

		AudioController.Play("GREEN_SELECT");
	}

	// End of GREEN CUSTOMIZATION METHODS
	
	
	
	
	
	
	
	
	// Start of RED CUSTOMIZATION METHODS
	
	public void OpenCustomizeNameRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizeNameRed();
		}
		else
		{
			L_OpenCustomizeNameRed();
		}
	}
	public void L_OpenCustomizeNameRed()
	{
		// Marks Red as the color being named; the rest mirrors L_OpenCustomizeNameBlue.
		mPlayerNameCustomizing = NGameConstants.EPlayerColor.Red;

		CustomizeNameRedContainer.SetActive(true);

		CustomizeRedNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_SpritePoint;
		CustomizeRedNameButton.normalSprite2D = CustomizeRedButton_SpritePoint;
		CustomizeRedNameButton.enabled = false;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeRedPronounButton.enabled = false;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeRedOkButton.enabled = false;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Disabled, true);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_NameRed);
		}
		else
		{
			UICamera.defaultNavigationObject = DefaultNavObject_NameRed;
		}
	}

	void CancelCustomizeNameRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizeNameRed();
		}
		else
		{
			L_CancelCustomizeNameRed();
		}
	}
	public void L_CancelCustomizeNameRed()
	{
		// Stops Red's pending delayed confirm before closing both the panel and the keyboard.
		StopCoroutine("CoConfirmCustomizeNameRed");
		CustomizeNameRedContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeRedNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.normalSprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.enabled = true;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedPronounButton.enabled = true;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedOkButton.enabled = true;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeRedNameButton.gameObject);
	}

	public void OpenCustomInputNameRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomInputNameRed();
		}
		else
		{
			L_OpenCustomInputNameRed();
		}
	}
	public void L_OpenCustomInputNameRed()
	{
		CustomizeNameRedContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(true);
		VirtualKeyboardManager.Instance.SetHighlightSprite(KeyboardKeyHighlightRed);
		VirtualKeyboardManager.Instance.SetSubmitButtonSprite(ButtonSpriteRed);

		Color lColorRed;
		// The keyboard is tinted from Red's color tag the same way as for Blue.
		ColorUtility.TryParseHtmlString("#" + NGameConstants.GameConstants.PlayerColorTag_Red.Substring(1, 8), out lColorRed);
		mCustomNameInputField_Label.color = lColorRed;
		mCustomNameInputField_Input.activeTextColor = lColorRed;
		mCustomNameInputField_Input.defaultColor = lColorRed;

		mCustomNameInputField_Input.value = string.Empty;
		mCustomNameInputField_Label.text = string.Empty;

		StartCoroutine(CoWaitToHoverKeyboard());
	}

	public void ConfirmCustomizeNameRed(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizeNameRed(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizeNameRed(aLabel.text);
		}
	}
	public void L_ConfirmCustomizeNameRed(string aNameToSet)
	{
		// Stops Red's pending delayed confirm so the name is applied once.
		StopCoroutine("CoConfirmCustomizeNameRed");

		// Trimmed the same way as for Blue; an empty result falls back to Red.
		aNameToSet = aNameToSet.Trim();
		if (aNameToSet == string.Empty)
		{
			aNameToSet = "Red";
		}

		CustomizeRedNameLabel.text = aNameToSet;
		PlayerPrefs.SetString("Red_Name", aNameToSet);

		RedPlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Red + aNameToSet;

		CustomizeNameRedContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeRedNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.normalSprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.enabled = true;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedPronounButton.enabled = true;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedOkButton.enabled = true;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeRedNameButton.gameObject);
	}

	public void ConfirmCustomizeNameRedDelayed(UILabel aLabel)
	{
		StopCoroutine("CoConfirmCustomizeNameRed");
		StartCoroutine("CoConfirmCustomizeNameRed", aLabel);
	}

	IEnumerator CoConfirmCustomizeNameRed(UILabel aLabel)
	{
		// The same online input lock and delay as the Blue coroutine.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			InputManager.Instance.IsFullyDisabled = true;
		}
		yield return null;
		yield return new WaitForSeconds(0.1f);
		yield return null;

		ConfirmCustomizeNameRed(aLabel);
	}

	void CancelNameInputRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelNameInputRed();
		}
		else
		{
			L_CancelNameInputRed();
		}
	}
	public void L_CancelNameInputRed()
	{
		StopCoroutine("CoConfirmCustomizeNameRed");
		CustomizeNameRedContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeRedNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.normalSprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.enabled = true;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedPronounButton.enabled = true;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedOkButton.enabled = true;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeRedNameButton.gameObject);
	}


	public void OpenCustomizePronounRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizePronounRed();
		}
		else
		{
			L_OpenCustomizePronounRed();
		}
	}
	public void L_OpenCustomizePronounRed()
	{
		// Marks Red for CancelCustomizePronoun.
		mPlayerPronounCustomizing = NGameConstants.EPlayerColor.Red;

		CustomizePronounsRedContainer.SetActive(true);

		CustomizeRedPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_SpritePoint;
		CustomizeRedPronounButton.normalSprite2D = CustomizeRedButton_SpritePoint;
		CustomizeRedNameButton.enabled = false;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeRedPronounButton.enabled = false;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeRedOkButton.enabled = false;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Disabled, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_PronounRed);
	}

	void CancelCustomizePronounRed()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizePronounRed();
		}
		else
		{
			L_CancelCustomizePronounRed();
		}
	}
	public void L_CancelCustomizePronounRed()
	{
		// Closes without saving, so Red's previous pronoun stays.
		CustomizePronounsRedContainer.SetActive(false);

		CustomizeRedPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_Sprite;
		CustomizeRedPronounButton.normalSprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.enabled = true;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedPronounButton.enabled = true;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedOkButton.enabled = true;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeRedPronounButton.gameObject);
	}

	public void ConfirmCustomizePronounRed(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizePronounRed(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizePronounRed(aLabel.text);
		}
	}
	public void L_ConfirmCustomizePronounRed(string aPronoun)
	{
		if (aPronoun == string.Empty)
		{
			// An empty value falls back to She for Red.
			aPronoun = "She";
		}

		CustomizeRedPronounLabel.text = aPronoun;
		PlayerPrefs.SetString("Red_Pronoun", aPronoun);

		CustomizePronounsRedContainer.SetActive(false);

		CustomizeRedPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeRedButton_Sprite;
		CustomizeRedPronounButton.normalSprite2D = CustomizeRedButton_Sprite;
		CustomizeRedNameButton.enabled = true;
		CustomizeRedNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedPronounButton.enabled = true;
		CustomizeRedPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeRedOkButton.enabled = true;
		CustomizeRedOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeRedPronounButton.gameObject);
	}
	

	public void ConfirmRedData()
	{
		// First, update Local Online Player info.
		GeneralManager.Instance.RegisterLocalPlayer(NGameConstants.EPlayerColor.Red);

		// Increase used entries because a player has been confirmed.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			// Counted only online, as for Blue.
			mOnlineLocalPlayersCounter++;
		}

		// Online Hotjoin
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmRedData(Network.player.guid);
		}
		else
		{
			L_ConfirmRedData();
		}
	}
	
	public void L_ConfirmRedData()
	{
		// Set before CheckPlayers so the reverse re-enable keeps Red off.
		mSelectedRed = true;

		if (!CheckPlayers())
		{
			EnableOrDisableCharacterButtons(false, true, true);
			HoverEnabledCharacterButton();
		}

		CustomizeRedContainer.SetActive(false);
		InputManager.Instance.SetEscKeyCancels(false);

		AudioController.Play("RED_SELECT");
	}

	// End of RED CUSTOMIZATION METHODS
	
	
	
	
	
	
	// Start of YELLOW CUSTOMIZATION METHODS
	
	public void OpenCustomizeNameYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizeNameYellow();
		}
		else
		{
			L_OpenCustomizeNameYellow();
		}
	}
	public void L_OpenCustomizeNameYellow()
	{
		// Marks Yellow as the color being named; the rest mirrors L_OpenCustomizeNameBlue.
		mPlayerNameCustomizing = NGameConstants.EPlayerColor.Yellow;

		CustomizeNameYellowContainer.SetActive(true);

		CustomizeYellowNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_SpritePoint;
		CustomizeYellowNameButton.normalSprite2D = CustomizeYellowButton_SpritePoint;
		CustomizeYellowNameButton.enabled = false;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeYellowPronounButton.enabled = false;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeYellowOkButton.enabled = false;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Disabled, true);

		// PS4 FIX HOVER FORCE
		if (!InputManager.Instance.IsCurrentControlTypeMouse())
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_NameYellow);
		}
		else
		{
			UICamera.defaultNavigationObject = DefaultNavObject_NameYellow;
		}
	}

	void CancelCustomizeNameYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizeNameYellow();
		}
		else
		{
			L_CancelCustomizeNameYellow();
		}
	}
	public void L_CancelCustomizeNameYellow()
	{
		// Stops Yellow's pending delayed confirm before closing both the panel and the keyboard.
		StopCoroutine("CoConfirmCustomizeNameYellow");
		CustomizeNameYellowContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeYellowNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.normalSprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.enabled = true;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowPronounButton.enabled = true;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowOkButton.enabled = true;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeYellowNameButton.gameObject);
	}

	public void OpenCustomInputNameYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomInputNameYellow();
		}
		else
		{
			L_OpenCustomInputNameYellow();
		}
	}
	public void L_OpenCustomInputNameYellow()
	{
		CustomizeNameYellowContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(true);
		VirtualKeyboardManager.Instance.SetHighlightSprite(KeyboardKeyHighlightYellow);
		VirtualKeyboardManager.Instance.SetSubmitButtonSprite(ButtonSpriteYellow);

		Color lColorYellow;
		// The keyboard is tinted from Yellow's color tag the same way as for Blue.
		ColorUtility.TryParseHtmlString("#" + NGameConstants.GameConstants.PlayerColorTag_Yellow.Substring(1, 8), out lColorYellow);
		mCustomNameInputField_Label.color = lColorYellow;
		mCustomNameInputField_Input.activeTextColor = lColorYellow;
		mCustomNameInputField_Input.defaultColor = lColorYellow;

		mCustomNameInputField_Input.value = string.Empty;
		mCustomNameInputField_Label.text = string.Empty;

		StartCoroutine(CoWaitToHoverKeyboard());
	}

	public void ConfirmCustomizeNameYellow(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizeNameYellow(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizeNameYellow(aLabel.text);
		}
	}
	public void L_ConfirmCustomizeNameYellow(string aNameToSet)
	{
		// Stops Yellow's pending delayed confirm so the name is applied once.
		StopCoroutine("CoConfirmCustomizeNameYellow");

		// Trimmed the same way as for Blue; an empty result falls back to Yellow.
		aNameToSet = aNameToSet.Trim();
		if (aNameToSet == string.Empty)
		{
			aNameToSet = "Yellow";
		}

		CustomizeYellowNameLabel.text = aNameToSet;
		PlayerPrefs.SetString("Yellow_Name", aNameToSet);

		YellowPlayerLabel.text = NGameConstants.GameConstants.PlayerColorTag_Yellow + aNameToSet;

		CustomizeNameYellowContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeYellowNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.normalSprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.enabled = true;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowPronounButton.enabled = true;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowOkButton.enabled = true;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeYellowNameButton.gameObject);
	}

	public void ConfirmCustomizeNameYellowDelayed(UILabel aLabel)
	{
		StopCoroutine("CoConfirmCustomizeNameYellow");
		StartCoroutine("CoConfirmCustomizeNameYellow", aLabel);
	}

	IEnumerator CoConfirmCustomizeNameYellow(UILabel aLabel)
	{
		// The same online input lock and delay as the Blue coroutine.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			InputManager.Instance.IsFullyDisabled = true;
		}
		yield return null;
		yield return new WaitForSeconds(0.1f);
		yield return null;

		ConfirmCustomizeNameYellow(aLabel);
	}

	void CancelNameInputYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelNameInputYellow();
		}
		else
		{
			L_CancelNameInputYellow();
		}
	}
	public void L_CancelNameInputYellow()
	{
		StopCoroutine("CoConfirmCustomizeNameYellow");
		CustomizeNameYellowContainer.SetActive(false);
		CustomNameVirtualKeyboard.SetActive(false);

		CustomizeYellowNameButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.normalSprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.enabled = true;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowPronounButton.enabled = true;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowOkButton.enabled = true;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeYellowNameButton.gameObject);
	}


	public void OpenCustomizePronounYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_OpenCustomizePronounYellow();
		}
		else
		{
			L_OpenCustomizePronounYellow();
		}
	}
	public void L_OpenCustomizePronounYellow()
	{
		// Marks Yellow for CancelCustomizePronoun.
		mPlayerPronounCustomizing = NGameConstants.EPlayerColor.Yellow;

		CustomizePronounsYellowContainer.SetActive(true);

		CustomizeYellowPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_SpritePoint;
		CustomizeYellowPronounButton.normalSprite2D = CustomizeYellowButton_SpritePoint;
		CustomizeYellowNameButton.enabled = false;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeYellowPronounButton.enabled = false;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Disabled, true);
		CustomizeYellowOkButton.enabled = false;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Disabled, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(DefaultNavObject_PronounYellow);
	}

	void CancelCustomizePronounYellow()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelCustomizePronounYellow();
		}
		else
		{
			L_CancelCustomizePronounYellow();
		}
	}
	public void L_CancelCustomizePronounYellow()
	{
		// Closes without saving, so Yellow's previous pronoun stays.
		CustomizePronounsYellowContainer.SetActive(false);

		CustomizeYellowPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowPronounButton.normalSprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.enabled = true;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowPronounButton.enabled = true;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowOkButton.enabled = true;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeYellowPronounButton.gameObject);
	}

	public void ConfirmCustomizePronounYellow(UILabel aLabel)
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmCustomizePronounYellow(aLabel.text);
		}
		else
		{
			L_ConfirmCustomizePronounYellow(aLabel.text);
		}
	}
	public void L_ConfirmCustomizePronounYellow(string aPronoun)
	{
		if (aPronoun == string.Empty)
		{
			// An empty value falls back to He for Yellow.
			aPronoun = "He";
		}

		CustomizeYellowPronounLabel.text = aPronoun;
		PlayerPrefs.SetString("Yellow_Pronoun", aPronoun);

		CustomizePronounsYellowContainer.SetActive(false);

		CustomizeYellowPronounButton.GetComponent<UI2DSprite>().sprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowPronounButton.normalSprite2D = CustomizeYellowButton_Sprite;
		CustomizeYellowNameButton.enabled = true;
		CustomizeYellowNameButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowPronounButton.enabled = true;
		CustomizeYellowPronounButton.SetState(UIButtonColor.State.Normal, true);
		CustomizeYellowOkButton.enabled = true;
		CustomizeYellowOkButton.SetState(UIButtonColor.State.Normal, true);

		NGameConstants.GameConstants.ForceHoverSelectGO(CustomizeYellowPronounButton.gameObject);
	}
	
	
	public void ConfirmYellowData()
	{
		// First, update Local Online Player info.
		GeneralManager.Instance.RegisterLocalPlayer(NGameConstants.EPlayerColor.Yellow);

		// Increase used entries because a player has been confirmed.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			// Counted only online, as for Blue.
			mOnlineLocalPlayersCounter++;
		}

		// Online Hotjoin
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmYellowData(Network.player.guid);
		}
		else
		{
			L_ConfirmYellowData();
		}
	}
	
	public void L_ConfirmYellowData()
	{
		// Set before CheckPlayers so the reverse re-enable keeps Yellow off.
		mSelectedYellow = true;

		if (!CheckPlayers())
		{
			EnableOrDisableCharacterButtons(false, true, true);
			HoverEnabledCharacterButton();
		}

		CustomizeYellowContainer.SetActive(false);
		InputManager.Instance.SetEscKeyCancels(false);

		// Yellow's confirm sound, played after the panel closes.
		AudioController.Play("YELLOW_SELECT");
	}
	
	// End of YELLOW CUSTOMIZATION METHODS

	// Returns true if no more inputs are needed.
	private bool CheckPlayers()
	{
		// Called once per confirmed color to move to the next player, e.g. with 3 players the
		// confirms take mCurrentPlayer from 0 to 1, 2 and 3, and the third confirm returns true.
		mCurrentPlayer++;

		// Online, each confirm reports reaching the start point again.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}
		
		// Last player done: the index wraps to 0, all character buttons are locked with the dark
		// tint, and CoEndChoosePlayers runs.
		if (mCurrentPlayer >= mTotalPlayers)
		{
			mCurrentPlayer = 0;
			if (GeneralManager.Instance.IsInOnlineMode)
			{
				mOnlineLocalPlayersCounter = 0;
			}

			EnableOrDisableCharacterButtons(true, true);
			StartCoroutine(CoEndChoosePlayers());
			
			return true;
		}
		else
		{
			// Every occurrence of the old one-based number in the label becomes the next one, e.g.
			// after the first confirm mCurrentPlayer is 1 and each "1" is replaced by "2"; any
			// other text containing that number changes too.
			ChoosePlayerLabel.text = ChoosePlayerLabel.text.Replace(mCurrentPlayer.ToString(), (mCurrentPlayer + 1).ToString());
			
			return false;
		}
	}

	public int GetCurrentPlayerNumber()
	{
		// Online, returns this client's confirm count plus one instead of the shared index;
		// offline, returns mCurrentPlayer + 1, e.g. 1 for the first chooser.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			return mOnlineLocalPlayersCounter + 1; // Send the temp variable instead of the 0-2 internal counter	
		}

		return mCurrentPlayer + 1;
	}

	void HoverEnabledCharacterButton()
	{
		// PS4 FIX HOVER FORCE
		if (InputManager.Instance.IsCurrentControlTypeMouse())
		{
			// Mouse users keep their own hover; focus is moved only for other input.
			return;
		}

		// Picks the first enabled button in Yellow, Red, Green, Blue order, matching Yellow as the
		// first focus in CoStartChoosePlayers; if none is enabled, nothing is hovered.
		if (Button_Char_Yellow.isEnabled)
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Yellow.gameObject);
		}
		else if (Button_Char_Red.isEnabled)
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Red.gameObject);
		}
		else if (Button_Char_Green.isEnabled)
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Green.gameObject);
		}
		else if (Button_Char_Blue.isEnabled)
		{
			NGameConstants.GameConstants.ForceHoverSelectGO(Button_Char_Blue.gameObject);
		}
	}

	// Reverse will enable already selected characters, disable others.		
	void EnableOrDisableCharacterButtons(bool aDisableButtons, bool aDarkDisabledColor, bool aReverseForAlreadySelected = false)
	{
		// The tint is set first. False gives a white disabled color, so disabled buttons look
		// normal; true uses the dark color saved in Start. The default color is white in both
		// cases.
		if (aDarkDisabledColor == false)
		{
			Button_Char_Blue.defaultColor = Color.white;
			Button_Char_Blue.disabledColor = Color.white;
			Button_Char_Green.defaultColor = Color.white;
			Button_Char_Green.disabledColor = Color.white;
			Button_Char_Red.defaultColor = Color.white;
			Button_Char_Red.disabledColor = Color.white;
			Button_Char_Yellow.defaultColor = Color.white;
			Button_Char_Yellow.disabledColor = Color.white;
		}
		else
		{
			Button_Char_Blue.defaultColor = Color.white;
			Button_Char_Blue.disabledColor = mCharacterButtonsDisabledColor;
			Button_Char_Green.defaultColor = Color.white;
			Button_Char_Green.disabledColor = mCharacterButtonsDisabledColor;
			Button_Char_Red.defaultColor = Color.white;
			Button_Char_Red.disabledColor = mCharacterButtonsDisabledColor;
			Button_Char_Yellow.defaultColor = Color.white;
			Button_Char_Yellow.disabledColor = mCharacterButtonsDisabledColor;
		}

		// Without reverse, all four colliders follow the opposite of aDisableButtons.
		if (aReverseForAlreadySelected == false)
		{
			mButtonsCharactersColliders[0].enabled = !aDisableButtons;
			mButtonsCharactersColliders[1].enabled = !aDisableButtons;
			mButtonsCharactersColliders[2].enabled = !aDisableButtons;
			mButtonsCharactersColliders[3].enabled = !aDisableButtons;
		}
		else
		{
			// With reverse, confirmed colors take aDisableButtons and the rest take its opposite,
			// e.g. (false, true, true) with Green confirmed turns Green's collider off and the
			// other three on.
			mButtonsCharactersColliders[0].enabled = ((mSelectedBlue == true) ? aDisableButtons : (!aDisableButtons));
			mButtonsCharactersColliders[1].enabled = ((mSelectedGreen == true) ? aDisableButtons : (!aDisableButtons));
			mButtonsCharactersColliders[2].enabled = ((mSelectedRed == true) ? aDisableButtons : (!aDisableButtons));
			mButtonsCharactersColliders[3].enabled = ((mSelectedYellow == true) ? aDisableButtons : (!aDisableButtons));
		}

		if (aReverseForAlreadySelected == false)
		{
			// Each button gets two SetState calls, and the second decides the visible state, so
			// here all four end Disabled.
			if (aDisableButtons == true)
			{
				Button_Char_Blue.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Green.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Red.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Yellow.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Blue.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Green.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Red.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Yellow.SetState(UIButtonColor.State.Disabled, true);
			}
			else
			{
				// Here all four end Normal.
				Button_Char_Blue.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Green.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Red.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Yellow.SetState(UIButtonColor.State.Disabled, true);
				Button_Char_Blue.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Green.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Red.SetState(UIButtonColor.State.Normal, true);
				Button_Char_Yellow.SetState(UIButtonColor.State.Normal, true);
			}
		}
		else
		{
			// Reverse with disable: confirmed colors end Normal and the rest Disabled, matching
			// their colliders.
			if (aDisableButtons == true)
			{
				Button_Char_Blue.SetState(((mSelectedBlue == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Green.SetState(((mSelectedGreen == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Red.SetState(((mSelectedRed == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Yellow.SetState(((mSelectedYellow == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Blue.SetState(((mSelectedBlue == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Green.SetState(((mSelectedGreen == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Red.SetState(((mSelectedRed == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Yellow.SetState(((mSelectedYellow == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
			}
			else
			{
				// Reverse with enable, the case the cancel and confirm paths use: confirmed colors
				// end Disabled and the rest Normal, matching their colliders.
				Button_Char_Blue.SetState(((mSelectedBlue == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Green.SetState(((mSelectedGreen == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Red.SetState(((mSelectedRed == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Yellow.SetState(((mSelectedYellow == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
				Button_Char_Blue.SetState(((mSelectedBlue == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Green.SetState(((mSelectedGreen == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Red.SetState(((mSelectedRed == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
				Button_Char_Yellow.SetState(((mSelectedYellow == true) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal), true);
			}
		}
	}

	
	IEnumerator CoEndChoosePlayers()
	{
		// Allows 0.5 s after the last pick, then fades the chooser out by reversing every
		// TweenAlpha, waits 0.5 s, hides it and waits 0.5 s more.
		yield return new WaitForSeconds(0.5f);

		TweenAlpha[] lComponents = CharactersParent.GetComponentsInChildren<TweenAlpha>();
		foreach (TweenAlpha lTemp in lComponents)
		{
			lTemp.ResetAndPlayReverse();
		}

		yield return new WaitForSeconds(0.5f);

		CharactersParent.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		// The DLC goes straight to the love-interest setup, while vanilla starts Prologue_2; any
		// other value is only logged.
		if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
		{
			CallbackStartLoveInterests();
		}
		else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
		{
			EventManager.Instance.StartEventByName("Prologue_2");
		}
		else
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Unsupported expansion! " + GeneralManager.Instance.ActiveExpansion);
		}

		// The skip prompt is asked for again for this phase, with 0.25.
		mSkipShowed = false;
		if (!InputManager.Instance.IsFullyDisabled)
		{
			mSkipShowed = true;
			SkipPrologueHelper.Instance.CheckShowSkip(0.25f);
		}
	}




	public void CallbackStartLoveInterests()
	{
		// Starts the event for the active expansion, then runs the background swap whichever
		// expansion is active, even an unsupported one.
		if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
		{
			EventManager.Instance.StartEventByName("Prologue_2_ST");
		}
		else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
		{
			EventManager.Instance.StartEventByName("Prologue_3");
		}
		else
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Unsupported expansion! " + GeneralManager.Instance.ActiveExpansion);
		}
		StartCoroutine(CoStartLoveInterests());
	}

	IEnumerator CoStartLoveInterests()
	{
		float lAlpha = 0.0f;
		// Starts from transparent and rises by twice the frame time each frame, then snaps to
		// exactly 1 so the swap below happens fully hidden.
		mFaderBg.alpha = lAlpha; // CHANGED FOR FADER SAFETY

		yield return null;
		while (lAlpha < 1.0f)
		{
			lAlpha += Time.deltaTime * 2.0f; // Aprox 1 sec fade
			mFaderBg.alpha = lAlpha;
			yield return null;
		}
		mFaderBg.alpha = 1.0f;

		if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
		{
			// Behind full cover, the background is replaced and every tween of that expansion is
			// reset to its beginning, so the characters appear in their starting state.
			BgSprite.sprite2D = Bg_LoveInterests_DlcST;
			LoveInterestsParent_DlcST.SetActive(true);
			
			TweenCurtainR_DlcST.ResetToBeginning();
			TweenCurtainL_DlcST.ResetToBeginning();

			TweenBgMiranda_DlcST.ResetToBeginning();
			TweenBgDamien_DlcST.ResetToBeginning();
			TweenBgScott_DlcST.ResetToBeginning();
			TweenBgLiam_DlcST.ResetToBeginning();
			TweenBgPolly_DlcST.ResetToBeginning();
			TweenBgVera_DlcST.ResetToBeginning();
			TweenBgCalculester_DlcST.ResetToBeginning();
			TweenBgZoe_DlcST.ResetToBeginning();

			Tween1Miranda_DlcST.ResetToBeginning();
			Tween1Damien_DlcST.ResetToBeginning();
			Tween1Scott_DlcST.ResetToBeginning();
			Tween1Liam_DlcST.ResetToBeginning();
			Tween1Polly_DlcST.ResetToBeginning();
			Tween1Vera_DlcST.ResetToBeginning();
			Tween1Calculester_DlcST.ResetToBeginning();
			Tween1Zoe_DlcST.ResetToBeginning();

			Tween2Miranda_DlcST.ResetToBeginning();
			Tween2Damien_DlcST.ResetToBeginning();
			Tween2Scott_DlcST.ResetToBeginning();
			Tween2Liam_DlcST.ResetToBeginning();
			Tween2Polly_DlcST.ResetToBeginning();
			Tween2Vera_DlcST.ResetToBeginning();
			Tween2Calculester_DlcST.ResetToBeginning();
			Tween2Zoe_DlcST.ResetToBeginning();
		}
		else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
		{
			BgSprite.sprite2D = Bg_LoveInterests;
			LoveInterestsParent.SetActive(true);

			TweenMiranda.ResetToBeginning();
			TweenDamien.ResetToBeginning();
			TweenScott.ResetToBeginning();
			TweenLiam.ResetToBeginning();
			TweenPolly.ResetToBeginning();
			TweenVera.ResetToBeginning();
		}
		else
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Unsupported expansion! " + GeneralManager.Instance.ActiveExpansion);
		}

		// After 0.5 s fully hidden, the cover fades back down the same way and snaps to 0.
		yield return new WaitForSeconds(0.5f);

		lAlpha = 1.0f;
		mFaderBg.alpha = lAlpha; // CHANGED FOR FADER SAFETY
		yield return null;
		while (lAlpha > 0.0f)
		{
			lAlpha -= Time.deltaTime * 2.0f;
			mFaderBg.alpha = lAlpha;
			yield return null;
		}
		mFaderBg.alpha = 0.0f;
	}


	public void CallbackLoveInterestMiranda()
	{
		// Each vanilla callback plays its character's tween from the beginning, plays a voice clip
		// and starts that character's event.
		TweenMiranda.ResetAndPlayForward();
		AudioController.Play("M_prologue");
		EventManager.Instance.StartEventByName("Prologue_Miranda");
	}

	public void CallbackLoveInterestDamien()
	{
		TweenDamien.ResetAndPlayForward();
		AudioController.Play("D_prologue");
		EventManager.Instance.StartEventByName("Prologue_Damien");
	}

	public void CallbackLoveInterestScott()
	{
		TweenScott.ResetAndPlayForward();
		AudioController.Play("S_prologue");
		EventManager.Instance.StartEventByName("Prologue_Scott");
	}

	public void CallbackLoveInterestLiam()
	{
		TweenLiam.ResetAndPlayForward();
		AudioController.Play("L_prologue");
		EventManager.Instance.StartEventByName("Prologue_Liam");
	}
	
	public void CallbackLoveInterestPolly()
	{
		TweenPolly.ResetAndPlayForward();
		AudioController.Play("P_prologue");
		EventManager.Instance.StartEventByName("Prologue_Polly");
	}

	public void CallbackLoveInterestVera()
	{
		TweenVera.ResetAndPlayForward();
		AudioController.Play("V_prologue");
		EventManager.Instance.StartEventByName("Prologue_Vera");
	}

	public void CallbackEndLoveInterests()
	{
		// The closing event of the vanilla love-interest sequence.
		EventManager.Instance.StartEventByName("Prologue_End");
	}




	public void CallbackLoveInterest_DlcST_Curtains()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Curtains());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Curtains()
	{
		// Waits until the background cover has faded out, but for no more than about 2 s of frame
		// time, so the curtains cannot wait forever.
		float lSafeTimer = 0;
		while (mFaderBg.alpha > 0.0f)
		{
			yield return null;
			lSafeTimer += Time.deltaTime;
			if (lSafeTimer > 2.0f)
			{
				break;
			}
		}

		AudioController.Play("Prologue_Curtains");
		UI2DSprite lCurtainUiSprite = TweenCurtainL_DlcST.GetComponent<UI2DSprite>();
		// All four anchor targets are cleared so the anchors no longer set the sprite's rectangle
		// while the tween moves it.
		lCurtainUiSprite.leftAnchor.target = null;
		lCurtainUiSprite.rightAnchor.target = null;
		lCurtainUiSprite.bottomAnchor.target = null;
		lCurtainUiSprite.topAnchor.target = null;
		// The slide distance is 0.6 of the sprite's width, e.g. a width of 1000 gives the left
		// curtain a target of (-600, 0, 0).
		TweenCurtainL_DlcST.to = Vector3.left * (lCurtainUiSprite.width * 0.6f);
		TweenCurtainL_DlcST.ResetAndPlayForward();

		lCurtainUiSprite = TweenCurtainR_DlcST.GetComponent<UI2DSprite>();
		lCurtainUiSprite.leftAnchor.target = null;
		lCurtainUiSprite.rightAnchor.target = null;
		lCurtainUiSprite.bottomAnchor.target = null;
		lCurtainUiSprite.topAnchor.target = null;
		// The right curtain moves the same distance in the other direction.
		TweenCurtainR_DlcST.to = Vector3.right * (lCurtainUiSprite.width * 0.6f);
		TweenCurtainR_DlcST.ResetAndPlayForward();

		// Waits for the left tween's duration plus 0.5 s before the next event.
		yield return new WaitForSeconds(TweenCurtainL_DlcST.duration + 0.5f);

		EventManager.Instance.StartEventByName("Prologue_3_ST");
	}

	public void CallbackLoveInterest_DlcST_Stage()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Stage());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Stage()
	{
		// After 0.5 s, the first character of the DLC chain is brought in.
		yield return new WaitForSeconds(0.5f);
		TweenBgScott_DlcST.ResetAndPlayForward();
		Tween1Scott_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Scott1_ST");
	}

	public void CallbackLoveInterest_DlcST_Scott1()
	{
		// Each ...1 callback swaps the character's first tween out and second tween in, plays a
		// clip and starts its ...2 event. Each ...2 coroutine reverses the second and background
		// tweens, waits 1 s and brings in the next character. The order is Scott, Miranda, Polly,
		// Damien, Liam, Zoe, Calculester, Vera.
		Tween1Scott_DlcST.ResetAndPlayReverse();
		Tween2Scott_DlcST.ResetAndPlayForward();
		AudioController.Play("S_prologue");
		EventManager.Instance.StartEventByName("Prologue_Scott2_ST");
	}

	public void CallbackLoveInterest_DlcST_Scott2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Scott2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Scott2()
	{
		// Reverses the outgoing character and waits 1 s, then starts the next character's
		// background and first tween together with its event.
		Tween2Scott_DlcST.ResetAndPlayReverse();
		TweenBgScott_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgMiranda_DlcST.ResetAndPlayForward();
		Tween1Miranda_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Miranda1_ST");
	}

	public void CallbackLoveInterest_DlcST_Miranda1()
	{
		Tween1Miranda_DlcST.ResetAndPlayReverse();
		Tween2Miranda_DlcST.ResetAndPlayForward();
		AudioController.Play("M_prologue_ST");
		EventManager.Instance.StartEventByName("Prologue_Miranda2_ST");
	}

	public void CallbackLoveInterest_DlcST_Miranda2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Miranda2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Miranda2()
	{
		Tween2Miranda_DlcST.ResetAndPlayReverse();
		TweenBgMiranda_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgPolly_DlcST.ResetAndPlayForward();
		Tween1Polly_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Polly1_ST");
	}

	public void CallbackLoveInterest_DlcST_Polly1()
	{
		Tween1Polly_DlcST.ResetAndPlayReverse();
		Tween2Polly_DlcST.ResetAndPlayForward();
		AudioController.Play("P_prologue_ST");
		EventManager.Instance.StartEventByName("Prologue_Polly2_ST");
	}

	public void CallbackLoveInterest_DlcST_Polly2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Polly2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Polly2()
	{
		Tween2Polly_DlcST.ResetAndPlayReverse();
		TweenBgPolly_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgDamien_DlcST.ResetAndPlayForward();
		Tween1Damien_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Damien1_ST");
	}

	public void CallbackLoveInterest_DlcST_Damien1()
	{
		Tween1Damien_DlcST.ResetAndPlayReverse();
		Tween2Damien_DlcST.ResetAndPlayForward();
		// This step reuses the vanilla clip D_prologue.
		AudioController.Play("D_prologue");
		EventManager.Instance.StartEventByName("Prologue_Damien2_ST");
	}

	public void CallbackLoveInterest_DlcST_Damien2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Damien2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Damien2()
	{
		Tween2Damien_DlcST.ResetAndPlayReverse();
		TweenBgDamien_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgLiam_DlcST.ResetAndPlayForward();
		Tween1Liam_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Liam1_ST");
	}

	public void CallbackLoveInterest_DlcST_Liam1()
	{
		Tween1Liam_DlcST.ResetAndPlayReverse();
		Tween2Liam_DlcST.ResetAndPlayForward();
		// This step reuses the vanilla clip L_prologue.
		AudioController.Play("L_prologue");
		EventManager.Instance.StartEventByName("Prologue_Liam2_ST");
	}

	public void CallbackLoveInterest_DlcST_Liam2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Liam2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Liam2()
	{
		Tween2Liam_DlcST.ResetAndPlayReverse();
		TweenBgLiam_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgZoe_DlcST.ResetAndPlayForward();
		Tween1Zoe_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Zoe1_ST");
	}

	public void CallbackLoveInterest_DlcST_Zoe1()
	{
		Tween1Zoe_DlcST.ResetAndPlayReverse();
		Tween2Zoe_DlcST.ResetAndPlayForward();
		AudioController.Play("Z_prologue_ST");
		EventManager.Instance.StartEventByName("Prologue_Zoe2_ST");
	}

	public void CallbackLoveInterest_DlcST_Zoe2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Zoe2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Zoe2()
	{
		Tween2Zoe_DlcST.ResetAndPlayReverse();
		TweenBgZoe_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgCalculester_DlcST.ResetAndPlayForward();
		Tween1Calculester_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Calculester1_ST");
	}

	public void CallbackLoveInterest_DlcST_Calculester1()
	{
		Tween1Calculester_DlcST.ResetAndPlayReverse();
		Tween2Calculester_DlcST.ResetAndPlayForward();
		AudioController.Play("C_prologue_ST");
		EventManager.Instance.StartEventByName("Prologue_Calculester2_ST");
	}

	public void CallbackLoveInterest_DlcST_Calculester2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Calculester2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Calculester2()
	{
		Tween2Calculester_DlcST.ResetAndPlayReverse();
		TweenBgCalculester_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		TweenBgVera_DlcST.ResetAndPlayForward();
		Tween1Vera_DlcST.ResetAndPlayForward();
		EventManager.Instance.StartEventByName("Prologue_Vera1_ST");
	}

	public void CallbackLoveInterest_DlcST_Vera1()
	{
		Tween1Vera_DlcST.ResetAndPlayReverse();
		Tween2Vera_DlcST.ResetAndPlayForward();
		AudioController.Play("V_prologue_ST");
		EventManager.Instance.StartEventByName("Prologue_Vera2_ST");
	}

	public void CallbackLoveInterest_DlcST_Vera2()
	{
		StartCoroutine(CoCallbackLoveInterest_DlcST_Vera2());
	}

	IEnumerator CoCallbackLoveInterest_DlcST_Vera2()
	{
		Tween2Vera_DlcST.ResetAndPlayReverse();
		TweenBgVera_DlcST.ResetAndPlayReverse();
		yield return new WaitForSeconds(1.0f);
		// Last in the chain: after 1 s the DLC ending event starts.
		EventManager.Instance.StartEventByName("Prologue_End_ST");
	}




	public void CallbackEndPrologue()
	{
		// Marks the prologue as watched for the active expansion. Both keys are among those Start
		// keeps, so the mark survives later runs of this scene.
		if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.Vanilla)
		{
			PlayerPrefs.SetInt("PrologueWatched", 1);
		}
		else if (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST)
		{
			PlayerPrefs.SetInt("PrologueWatched_DlcST", 1);
		}

		// Offline, speed 10 combined with the slowed time scale in CoFadeOutAndLoadScene gives a
		// fade of about 1 s of real time.
		StartCoroutine(CoFadeOutAndLoadScene(10.0f, "PopQuiz_IntroScene"));
	}




	IEnumerator CoStartEventDelayedByName(float aDelay, string aEventName)
	{
		// The delay counts scaled time.
		yield return new WaitForSeconds(aDelay);

		EventManager.Instance.StartEventByName(aEventName);
	}
	

	public IEnumerator CoFadeIn(float aSpeed)
	{
		// The alpha drops by aSpeed times the frame time each frame, e.g. speed 2 clears in about
		// 0.5 s, and then snaps to 0.
		float lAlpha = 1.0f;
		mFader.alpha = lAlpha;
		
		yield return null;
		while (lAlpha > 0.0f)
		{
			lAlpha -= Time.deltaTime * aSpeed;
			mFader.alpha = lAlpha;
			yield return null;
		}
		
		mFader.alpha = 0.0f;

		// Once the screen is visible, online mode needs the network object, which starts the
		// player-count handshake. Without it, the network is shut down, a fatal online error is
		// set and the Logo scene is loaded.
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			if (GeneralManager.Instance.LocalOnlinePlayer != null)
			{
				GeneralManager.Instance.LocalOnlinePlayer.N_WaitAndSetPlayers();
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR. Not in online mode", false, false);
				LobbyManager_Specific.Instance.NetworkManagerShutdown();
				GeneralManager.Instance.IsInOnlineMode = false;
				GeneralManager.Instance.SetOnlineFatalError();
				GeneralManager.Instance.LoadSceneWithLoading("Logo");
			}
		}
	}


	public IEnumerator CoFadeOutAndLoadScene(float aSpeed, string aScene)
	{
		yield return new WaitForSeconds(1.0f); // Safetyyyy, so it gets all buffered audio

		// Offline, time is slowed to 0.001 and Time.deltaTime slows with it, so the fade below
		// uses deltaTime × 100 × aSpeed. For example, aSpeed 10 gives real seconds × 0.001 × 1000,
		// about 1 s for a full fade. Online the scale stays 1, so the same formula fills in about
		// one frame.
		if ((GeneralManager.Instance == null) || (GeneralManager.Instance.IsInOnlineMode == false))
		{
			Time.timeScale = 0.001f;
		}

		float lAlpha = 0f;
		mFader.alpha = lAlpha;

		yield return null;
		while (lAlpha < 1.0f)
		{
			lAlpha += (Time.deltaTime * 100f) * aSpeed;
			mFader.alpha = lAlpha;
			yield return null;
		}

		mFader.alpha = 1.0f;

		// The time scale is restored before loading, so the next scene runs at normal speed.
		Time.timeScale = 1.0f;
		GeneralManager.Instance.LoadSceneWithLoading(aScene);
	}

	

	
	
	// Update is called once per frame
	void Update ()
	{
		// Cancel goes to the innermost open view: the keyboard, then a pronoun panel, then a name
		// panel, then the color's customize container. The panels sit inside the containers, so
		// testing them first makes one press back out one level. Nothing is cancelled while
		// paused.
		if (CustomNameVirtualKeyboard.activeInHierarchy)
		{
			if (InputManager.Instance.IsCancelKeyDown())
			{
				if ((PauseHelper.Instance == null) || (!PauseHelper.Instance.IsPaused()))
				{
					CancelNameInput();
					AudioController.Play("UI_MenuGoBack");
				}
			}
		}
		else if ((CustomizePronounsBlueContainer.activeInHierarchy) || (CustomizePronounsGreenContainer.activeInHierarchy) || (CustomizePronounsRedContainer.activeInHierarchy) || (CustomizePronounsYellowContainer.activeInHierarchy))
		{ 
			if (InputManager.Instance.IsCancelKeyDown())
			{
				if ((PauseHelper.Instance == null) || (!PauseHelper.Instance.IsPaused()))
				{
					CancelCustomizePronoun();
					AudioController.Play("UI_MenuGoBack");
				}
			}
		}
		else if ((CustomizeNameBlueContainer.activeInHierarchy) || (CustomizeNameGreenContainer.activeInHierarchy) || (CustomizeNameRedContainer.activeInHierarchy) || (CustomizeNameYellowContainer.activeInHierarchy))
		{ 
			if (InputManager.Instance.IsCancelKeyDown())
			{
				if ((PauseHelper.Instance == null) || (!PauseHelper.Instance.IsPaused()))
				{
					CancelCustomizeName();
					AudioController.Play("UI_MenuGoBack");
				}
			}
		}
		else if ((CustomizeBlueContainer.activeInHierarchy) || (CustomizeGreenContainer.activeInHierarchy) || (CustomizeRedContainer.activeInHierarchy) || (CustomizeYellowContainer.activeInHierarchy))
		{
			if (InputManager.Instance.IsCancelKeyDown())
			{
				if ((PauseHelper.Instance == null) || (!PauseHelper.Instance.IsPaused()))
				{
					CancelCurrentPlayerCharacter();
					AudioController.Play("UI_MenuGoBack");
				}
			}
		}
		else
		{
			// With no customize view open, the skip prompt is asked for once, when a Prologue_
			// event is running and input is enabled.
			if (!mSkipShowed)
			{
				if (!InputManager.Instance.IsFullyDisabled)
				{
					string lCurrentEventName = EventManager.Instance.GetCurrentActiveEventName();
					if (lCurrentEventName.Contains("Prologue_"))
					{
						mSkipShowed = true;
						SkipPrologueHelper.Instance.CheckShowSkip(1.0f);
					}
				}
			}
		}
	}











	IEnumerator CoCommunicationSafeQuitter()
	{
		// Watchdog for the online player-count step: after 6 s it logs a warning and shows the
		// error sprite, and after 15 s more (21 s in all) it logs a fatal error, turns online mode
		// off and returns to Logo. ShowGameExpansion stops it by name when the step completes.
		yield return new WaitForSeconds(6);

		GeneralManager.Instance.LogToFileOrConsole("TIMEOUT ERROR. Inconsistency with online players communication setting players.", false, true);
		GeneralManager.Instance.EnableOrDisableOnlineCommErrorSprite(true);

		yield return new WaitForSeconds(15);
		GeneralManager.Instance.LogToFileOrConsole("FATAL TIMEOUT ERROR. Inconsistency with online players communication setting players.");

		if (GeneralManager.Instance.IsInOnlineMode)
		{
			GeneralManager.Instance.SetOnlineFatalError();
			GeneralManager.Instance.IsInOnlineMode = false;
		}

		GeneralManager.Instance.LoadSceneWithLoading("Logo");
	}





	void OnDestroy()
	{
		// Cleared so that Instance never points at a destroyed manager.
		Instance = null;
	}
}
