/*
 * Holds the game's shared tuning data and small helpers as static members of one class: character
 * lists for each expansion, per-turn stat threshold tables and ending thresholds for each game
 * mode, Chinese lookup tables for names, locations and pronouns, and fader timings. The
 * expansion-aware getters read GeneralManager.Instance.ActiveExpansion on every call and return
 * the matching Vanilla or DlcST field, logging an error and falling back when the value is
 * neither. The localisation helpers map an English key to a Chinese entry by array position, so
 * each Chinese array must stay index-aligned with the array or enum it is read by. The other
 * helpers clean imported text, classify characters, and push UICamera hover/selection state and
 * UIRect anchoring. The sprite loaders fill a caller's list with timed animation frames from
 * Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace NGameConstants {
	/// <summary>
	/// Only static members and constants, so the class is used without an instance. The non-const
	/// static fields here are not readonly: an assignment anywhere changes the value for all later
	/// readers, and arrays returned by the getters can be changed in place. The const fields are
	/// compiled into the code that reads them, so changing one means rebuilding that code.
	/// </summary>
	public class GameConstants {

		#region GENERAL CONSTANTS
		/// <summary>
		/// Matches the four named colors handled by GetColorTagForPlayer (Blue, Green, Red,
		/// Yellow).
		/// </summary>
		public static int UniquePlayersCount = 4;
		/// <summary>
		/// Bracketed color tags returned as they stand by GetColorTagForPlayer; any other
		/// EPlayerColor gets the "[ffffff]" tag from that method's default branch.
		/// </summary>
		public static string PlayerColorTag_Blue = "[316AAFFF]", PlayerColorTag_Green = "[448254FF]", PlayerColorTag_Red = "[C31B18FF]", PlayerColorTag_Yellow = "[D1660DFF]";
		// Characters that are NOT NPCs, that do not respect the rule of the last character in the LovableNPC list
		public static string[] LovableNpcs_Vanilla = { "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA" }, MinorNpcs_Vanilla = { "COACH", "COVEN", "HUNTER", "PRINCE", "WOLFPACK" };
		/// <summary>
		/// Every name that can speak in the base game, including non-character speakers such as
		/// NARRATOR and SHOPKEEPER. GetNpcSpeakers returns this array when the active expansion is
		/// Vanilla.
		/// </summary>
		public static string[] NpcSpeakers_Vanilla = {"NARRATOR", "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "SHOPKEEPER", "COACH", "COVEN", "HUNTER", "PRINCE", "WOLFPACK", "BLOBERT", "FIRSTCALCULESTER", "FAITH", "HOPE", "JOY", "PHEEL" };
		/// <summary>
		/// The DlcST lovable list is the Vanilla list plus ZOE and CALCULESTER. The DlcST minor
		/// list is the Vanilla list plus COUPLE, LEONARD, DAHLIA and DMITRI.
		/// </summary>
		public static string[] LovableNpcs_DlcST = { "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "ZOE", "CALCULESTER" }, MinorNpcs_DlcST = { "COACH", "COVEN", "HUNTER", "PRINCE", "WOLFPACK", "COUPLE", "LEONARD", "DAHLIA", "DMITRI" };
		/// <summary>
		/// 33 names. It carries every DlcST character and extra story speakers, but it has no
		/// FIRSTCALCULESTER entry, which the Vanilla and ALL speaker lists have.
		/// </summary>
		public static string[] NpcSpeakers_DlcST = {"NARRATOR", "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "ZOE", "CALCULESTER", "SHOPKEEPER", "COACH", "COVEN", "HUNTER", "PRINCE", "WOLFPACK", "BLOBERT", "FAITH", "HOPE", "JOY", "PHEEL", "COUPLE", "LEONARD", "DAHLIA", "DMITRI", "CULT", "FELLOWSTUDENT", "BELLANDA", "NORAH", "EVILFAITH", "OLDHOPE1", "OLDHOPE2", "OLDHOPE3", "NARRATORBODY" };

		/// <summary>
		/// Same contents as the DlcST lovable and minor lists, but as separate array objects, so
		/// changing one array in place leaves the other unchanged.
		/// </summary>
		public static string[] LovableNpcs_ALL = { "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "ZOE", "CALCULESTER" }, MinorNpcs_ALL = { "COACH", "COVEN", "HUNTER", "PRINCE", "WOLFPACK", "COUPLE", "LEONARD", "DAHLIA", "DMITRI" };
		/// <summary>
		/// The key table for GetCharacterNameInLanguage: 34 uppercase names whose positions pick
		/// the entry in NpcSpeakers_ALL_NarrativeChinese. Inserting or reordering a name here
		/// without the same change in the Chinese array shifts every later translation.
		/// </summary>
		public static string[] NpcSpeakers_ALL = {"NARRATOR", "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "ZOE", "CALCULESTER", "SHOPKEEPER", "COACH", "COVEN", "HUNTER", "PRINCE", "WOLFPACK", "BLOBERT", "FIRSTCALCULESTER", "FAITH", "HOPE", "JOY", "PHEEL", "COUPLE", "LEONARD", "DAHLIA", "DMITRI", "CULT", "FELLOWSTUDENT", "BELLANDA", "NORAH", "EVILFAITH", "OLDHOPE1", "OLDHOPE2", "OLDHOPE3", "NARRATORBODY" };
		/// <summary>
		/// Index-aligned with NpcSpeakers_ALL: 34 entries, position i translates
		/// NpcSpeakers_ALL[i]. The FIRSTCALCULESTER position holds the same entry as CALCULESTER,
		/// and the last position holds the same entry as NARRATOR. Entries from PHEEL up to
		/// OLDHOPE3 are still the Latin names, so those characters come back unchanged in Chinese
		/// mode.
		/// </summary>
		public static string[] NpcSpeakers_ALL_NarrativeChinese = { "旁白", "波莉", "薇娜", "李姆", "德魔", "斯科特", "米兰达", "兹伊", "计算斯基", "瓦莱丽", "教练", "女巫会", "屠戮者阿拉维", "跨次元王子", "狼队", "泡泡", "计算斯基", "信念女巫", "希望女巫", "欢愉女巫", "PHEEL",
			"COUPLE", "LEONARD", "DAHLIA", "DMITRI", "CULT", "FELLOWSTUDENT", "BELLANDA", "NORAH", "EVILFAITH", "OLDHOPE1", "OLDHOPE2", "OLDHOPE3", "旁白"
		};

		/// <summary>
		/// Read by GetLocationInLanguage through the numeric value of ESchoolLocation. The seven
		/// entries must follow the enum's order, and an enum value of 7 or more would throw
		/// IndexOutOfRangeException.
		/// </summary>
		public static string[] SchoolLocation_NarrativeChinese = { "礼堂", "教室", "图书馆", "户外", "体育馆", "盥洗室", "None" };
		/// <summary>
		/// Each pronoun array has three entries read as index 0 for "HE", 1 for "SHE" and 2 for
		/// "THEY". The third entry equals the first in every array, and the knight array has the
		/// same entry in all three positions.
		/// </summary>
		public static string[] Pronoun_HeShe_NarrativeChinese = { "他", "她", "他" }, Pronoun_HimHer_NarrativeChinese = { "他", "她", "他" }, Pronoun_HisHer_NarrativeChinese = { "他的", "她的", "他的" }, Pronoun_HimselfHerself_NarrativeChinese = { "他自己", "她自己", "他自己" }, Pronoun_BrotherSister_NarrativeChinese = { "弟弟", "妹妹", "弟弟" }, Pronoun_ManWoman_NarrativeChinese = { "男人", "女人", "男人" }, Pronoun_KingQueen_NarrativeChinese = { "国王", "女王", "国王" }, Pronoun_PrincePrincess_NarrativeChinese = { "王子", "公主", "王子" }, Pronoun_KnightKnightess_NarrativeChinese = { "骑士", "骑士", "骑士" }, Pronoun_MrMrs_NarrativeChinese = { "先生", "女士", "先生" };

		/// <summary>
		/// Built once and shared by every call; it matches any single character in the CJK Unified
		/// Ideographs block.
		/// </summary>
		static readonly Regex regexChinese = new Regex(@"\p{IsCJKUnifiedIdeographs}");
		static readonly Regex regexRussian = new Regex(@"\p{IsCyrillic}");

		#endregion
		#region GENERIC METHODS
		/// <returns><c>true</c>, if chinese was ised, <c>false</c> otherwise.</returns>
		/// <param name="s">S.</param>
		public static bool IsChinese(string s) {
			// True as soon as one ideograph appears anywhere: "Hi 你好" gives true, plain "Hi" gives
			// false. Regex.IsMatch throws ArgumentNullException on a null string.
			return regexChinese.IsMatch(s);
		}

		/// <returns><c>true</c>, if russian was ised, <c>false</c> otherwise.</returns>
		/// <param name="s">S.</param>
		public static bool IsRussian(string s) {
			// Same pattern with the Cyrillic block: a single Cyrillic letter inside Latin text is
			// enough to return true.
			return regexRussian.IsMatch(s);
		}

		/// <summary>
		/// Different players can have different colors. We use this method for marking their names onscreen and for their GameObject tag
		/// </summary>
		/// <returns>The tag for player.</returns>
		/// <param name="aPlayerColor">A player color.</param>
		public static string GetColorTagForPlayer( EPlayerColor aPlayerColor ) {
			// Maps each named player color to its tag field. Reading the fields at call time means
			// a runtime change to a tag field shows up here.
			switch( aPlayerColor ) {
				case EPlayerColor.Blue:
					return PlayerColorTag_Blue;
				case EPlayerColor.Green:
					return PlayerColorTag_Green;
				case EPlayerColor.Red:
					return PlayerColorTag_Red;
				case EPlayerColor.Yellow:
					return PlayerColorTag_Yellow;
				default:
					return "[ffffff]";
			}
		}

		/// <summary>
		/// Depending on the layout received, the script might calculate on its own the number of speakers.
		/// Use this method to find the speaker count from the string of layouts.
		/// </summary>
		/// <returns>The speakers count for layout.</returns>
		/// <param name="aLayout">A layout.</param>
		public static int GetSpeakersCountForLayout( EEventLayoutType aLayout ) {
			// Team layouts count every member on both sides, e.g. Team1to2 gives 1 + 2 = 3 and
			// Team1to3 gives 1 + 3 = 4. None and any layout not listed give 0.
			switch( aLayout ) {
				case EEventLayoutType.None:
					return 0;
				case EEventLayoutType.Solo:
					return 1;
				case EEventLayoutType.Duo:
					return 2;
				case EEventLayoutType.Trio:
				case EEventLayoutType.Team1to2:
				case EEventLayoutType.Team2to1:
					return 3;
				case EEventLayoutType.Quartet:
				case EEventLayoutType.Team2to2:
				case EEventLayoutType.Team1to3:
				case EEventLayoutType.Team3to1:
					return 4;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Rewrites the caller's variable with a new cleaned string, since each Replace returns a
		/// new string. A null input throws NullReferenceException on the first Replace. Running it
		/// twice gives the same result as once: no replacement output contains the text that any
		/// step searches for.
		/// </summary>
		public static void FormatStringCorrectly( ref string aInput ) {
			// Input might be dirty, clean it of harmful formatting characters first
			// The typewriter effect doubles apostrophes
			aInput = aInput.Replace( '“', '"' );
			aInput = aInput.Replace( '”', '"' );
			// The single ellipsis character is expanded first; then the spaced form is collapsed,
			// so both spellings end up as the same three dots.
			aInput = aInput.Replace( "…", "..." );
			aInput = aInput.Replace( ". . .", "..." );
			aInput = aInput.Replace( '’', '\'' );
			aInput = aInput.Replace( '\u00A0', ' ' );// this is a nonbreaking space, i think it appears due to iOS autocorrect
			// The slash spellings of gender placeholders become the joined tokens, so later
			// placeholder handling only has to look for one spelling of each.
			aInput = aInput.Replace( "%HE/SHE%", "%HESHE%" );
			aInput = aInput.Replace( "%HIS/HER%", "%HISHER%" );
			aInput = aInput.Replace( "%HIM/HER%", "%HIMHER%" );
			// Safe to repeat: after this step the token is "%ANYPLAYERNAME%", which no longer
			// contains "%ANYPLAYER%" because "NAME" follows "PLAYER" instead of "%". The
			// CURRENTPLAYER step below works the same way.
			aInput = aInput.Replace( "%ANYPLAYER%", "%ANYPLAYERNAME%" );
			aInput = aInput.Replace( "%CURRENTPLAYERCAPS%", "%CURRENTPLAYERNAMECAPS%" );
			// All .csv lines, in all languages, will start with a language ID, remove those, as we are reading only for the current language
			aInput = aInput.Replace( "#ENGLISH#", string.Empty );
			aInput = aInput.Replace( "#CHINESE#", string.Empty );
			aInput = aInput.Replace( "#RUSSIAN#", string.Empty );
		}

		/// <summary>
		/// Exactly eleven characters count: . ! ? : ; , - _ " ( and ). Apostrophes, spaces and
		/// square brackets return false.
		/// </summary>
		public static bool IsPunctuationCharacter( char aChar ) {
			return aChar == '.' || aChar == '!' || aChar == '?' || aChar == ':' || aChar == ';' || aChar == ',' || aChar == '-' || aChar == '_' || aChar == '"' || aChar == ')' || aChar == '(';
		}

		/// <summary>
		/// lGO.gameObject on a GameObject is the object itself. A null argument throws
		/// NullReferenceException on the first assignment, before any UICamera state changes.
		/// </summary>
		public static void ForceHoverSelectGO( GameObject lGO ) {
			UICamera.hoveredObject = lGO.gameObject;
			UICamera.hoveredObject = null;// this line probably useless, but didn't risk taking it out
			UICamera.hoveredObject = lGO.gameObject;
			// After the call, hover, selection and the default navigation object all point at the
			// same object, even if hover was already on it.
			UICamera.selectedObject = lGO.gameObject;
			UICamera.defaultNavigationObject = lGO.gameObject;
		}

		/// <summary>
		/// Calls UpdateAnchors until one pass moves the rect's local y by at most 1 unit; x is not
		/// checked.
		/// </summary>
		public static void AssureAnchorPositionY( UIRect aRectToPlace ) {
			float tFloatToAssure;
			float aFloatToBeSure;
			Vector3 tPositionAfterReanchoring;
			// Each pass compares y just before the two UpdateAnchors calls with y just after them.
			// Example: 100 to 140 is a change of 40, so the loop runs again; 140 to 140.5 is a
			// change of 0.5, so it stops. The loop has no pass limit and returns only once a pass
			// stays within 1 unit.
			do {
				Vector3 tPositionBeforeReanchoring = aRectToPlace.transform.localPosition;
				tFloatToAssure = tPositionBeforeReanchoring.y;
				aRectToPlace.UpdateAnchors();
				aRectToPlace.UpdateAnchors();// this is needed twice! i don't know why. It doesn't work with less than two
				aFloatToBeSure = tFloatToAssure;
				tPositionAfterReanchoring = aRectToPlace.transform.localPosition;
			} while( Mathf.Abs( aFloatToBeSure - tPositionAfterReanchoring.y ) > 1f );
		}

		/// <summary>
		/// Same settling loop with two checks: the inner loop repeats until x stays within 1 unit
		/// across a pass, and the outer loop repeats the whole inner loop until y also stays within
		/// 1 unit.
		/// </summary>
		public static void AssureAnchorPositionXandY( UIRect aRectToPlace ) {
			float tFloatToAssureX, tFloatToAssureY;
			float aFloatToBeSureY;
			Vector3 tPositionAfterReanchoringY;
			do {
				float aFloatToBeSureX;
				Vector3 tPositionAfterReanchoringX;
				// y is recorded at the start of every inner pass, so the outer check compares y
				// only across the last inner pass. Example: x settles on the third inner pass; if
				// y moved 5 units in that pass, the outer loop starts a new round of inner passes.
				do {
					Vector3 tPositionBeforeReanchoringX = aRectToPlace.transform.localPosition;
					tFloatToAssureX = tPositionBeforeReanchoringX.x;
					Vector3 tPositionBeforeReanchoringY = aRectToPlace.transform.localPosition;
					tFloatToAssureY = tPositionBeforeReanchoringY.y;
					aRectToPlace.UpdateAnchors();
					aRectToPlace.UpdateAnchors();// this is needed twice! i don't know why. It doesn't work with less than two
					aFloatToBeSureX = tFloatToAssureX;
					tPositionAfterReanchoringX = aRectToPlace.transform.localPosition;
				} while( Mathf.Abs( aFloatToBeSureX - tPositionAfterReanchoringX.x ) > 1f );
				aFloatToBeSureY = tFloatToAssureY;
				tPositionAfterReanchoringY = aRectToPlace.transform.localPosition;
			} while( Mathf.Abs( aFloatToBeSureY - tPositionAfterReanchoringY.y ) > 1f );
		}

		/// <summary>
		/// Vanilla gives 3 questions and DlcST gives 4. The expansion is read on every call, so
		/// switching expansions at runtime takes effect on the next call.
		/// </summary>
		public static int GetPopQuizTotalQuestions() {
			if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla ) {
				return PopQuizTotalQuestions_Vanilla;
			} else if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST ) {
				return PopQuizTotalQuestions_DlcST;
			} else {
				// An expansion that is neither Vanilla nor DlcST is logged as an error, and the
				// Vanilla count is returned so quiz setup still gets a usable number.
				GeneralManager.Instance.LogToFileOrConsole( "ERROR! Game expansion not valid.", true, false );
				return PopQuizTotalQuestions_Vanilla;
			}
		}

		/// <summary>
		/// Vanilla gives 1 love question and DlcST gives 2, with the same fallback to the Vanilla
		/// value as the total-question getter.
		/// </summary>
		public static int GetPopQuizLoveQuestions() {
			if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla ) {
				return PopQuizLoveQuestions_Vanilla;
			} else if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST ) {
				return PopQuizLoveQuestions_DlcST;
			} else {
				GeneralManager.Instance.LogToFileOrConsole( "ERROR! Game expansion not valid.", true, false );
				return PopQuizLoveQuestions_Vanilla;
			}
		}

		/// <summary>
		/// Turns below 3 use the first-turn count and later turns use the next-turns count. With
		/// DlcST, CurrentTurn 2 gives 4 tables and CurrentTurn 3 gives 3; with Vanilla both give 3.
		/// </summary>
		public static int GetCafeteriaLoversTables() {
			if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla ) {
				if( GameManager.Instance.CurrentTurn < 3 ) {
					return CafeteriaLoversTablesFirstTurn_Vanilla;
				} else {
					return CafeteriaLoversTablesNextTurns_Vanilla;
				}
			} else if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST ) {
				if( GameManager.Instance.CurrentTurn < 3 ) {
					return CafeteriaLoversTablesFirstTurn_DlcST;
				} else {
					return CafeteriaLoversTablesNextTurns_DlcST;
				}
			} else {
				GeneralManager.Instance.LogToFileOrConsole( "ERROR! Game expansion not valid.", true, false );
				return PopQuizLoveQuestions_Vanilla;
			}
		}

		/// <summary>
		/// Returns the static array itself, so a caller that changes an element changes the list
		/// for the rest of the game. On an unknown expansion it logs and returns null, which the
		/// caller has to check for before indexing.
		/// </summary>
		public static string[] GetLovableNpcs() {
			if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla ) {
				return LovableNpcs_Vanilla;
			} else if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST ) {
				return LovableNpcs_DlcST;
			} else {
				GeneralManager.Instance.LogToFileOrConsole( "ERROR! Game expansion not valid.", true, false );
				return null;
			}
		}

		/// <summary>
		/// Same pattern as GetLovableNpcs: the shared minor-character array for the active
		/// expansion, or null after logging.
		/// </summary>
		public static string[] GetMinorNpcs() {
			if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla ) {
				return MinorNpcs_Vanilla;
			} else if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST ) {
				return MinorNpcs_DlcST;
			} else {
				GeneralManager.Instance.LogToFileOrConsole( "ERROR! Game expansion not valid.", true, false );
				return null;
			}
		}

		/// <summary>
		/// Returns the Vanilla or DlcST speaker list, not NpcSpeakers_ALL, which is used only for
		/// translation lookup; an unknown expansion gives null.
		/// </summary>
		public static string[] GetNpcSpeakers() {
			if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla ) {
				return NpcSpeakers_Vanilla;
			} else if( GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST ) {
				return NpcSpeakers_DlcST;
			} else {
				GeneralManager.Instance.LogToFileOrConsole( "ERROR! Game expansion not valid.", true, false );
				return null;
			}
		}

		/// <summary>
		/// English returns the name exactly as passed, case included. Chinese does a linear search
		/// of NpcSpeakers_ALL and returns the entry at the same index in the Chinese array. Any
		/// other language is logged and passed through.
		/// </summary>
		public static string GetCharacterNameInLanguage( ELanguage aLanguage, string aCharacterName ) {
			switch( aLanguage ) {
				case ELanguage.English:
					return aCharacterName;
				case ELanguage.Chinese:
					// Upper-casing first makes the match case-insensitive: "Polly" becomes
					// "POLLY", is found at index 1, and the Chinese entry at index 1 is returned.
					aCharacterName = aCharacterName.ToUpper();
					for( int i = 0; i < GameConstants.NpcSpeakers_ALL.Length; i++ ) {
						if( aCharacterName == GameConstants.NpcSpeakers_ALL[i] ) {
							return NpcSpeakers_ALL_NarrativeChinese[i];
						}
					}
					// Otherwise, no translations, return base text
					return aCharacterName;
				default:
					GeneralManager.Instance.LogToFileOrConsole( "Language not present: " + aLanguage, false, true );
					return aCharacterName;
			}
		}

		/// <summary>
		/// Returns the location's display text for the language; languages other than English and
		/// Chinese log a message and fall back to the English enum name.
		/// </summary>
		public static string GetLocationInLanguage( ELanguage aLanguage, ESchoolLocation aLocation ) {
			switch( aLanguage ) {
				case ELanguage.English:
					// Returns the enum member's identifier, so renaming an ESchoolLocation member
					// changes the text shown in English.
					return aLocation.ToString();
				case ELanguage.Chinese:
					// Direct cast-and-index into the seven-entry table, with no bounds check
					// before the array access.
					return SchoolLocation_NarrativeChinese[(int)aLocation];
				default:
					GeneralManager.Instance.LogToFileOrConsole( "Language not present: " + aLanguage, false, true );
					return aLocation.ToString();
			}
		}

		/// <summary>
		/// Matches the base pronoun exactly and case-sensitively: "HE" gives index 0, "SHE" index
		/// 1, "THEY" index 2. Any other string, "he" included, is returned unchanged.
		/// </summary>
		public static string GetPronoun_HeShe_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_HeShe_NarrativeChinese[0];
				case "SHE":
					return Pronoun_HeShe_NarrativeChinese[1];
				case "THEY":
					return Pronoun_HeShe_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through as the HeShe helper, reading the HimHer table.
		/// </summary>
		public static string GetPronoun_HimHer_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_HimHer_NarrativeChinese[0];
				case "SHE":
					return Pronoun_HimHer_NarrativeChinese[1];
				case "THEY":
					return Pronoun_HimHer_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the HisHer table.
		/// </summary>
		public static string GetPronoun_HisHer_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_HisHer_NarrativeChinese[0];
				case "SHE":
					return Pronoun_HisHer_NarrativeChinese[1];
				case "THEY":
					return Pronoun_HisHer_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the HimselfHerself table.
		/// </summary>
		public static string GetPronoun_HimselfHerself_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_HimselfHerself_NarrativeChinese[0];
				case "SHE":
					return Pronoun_HimselfHerself_NarrativeChinese[1];
				case "THEY":
					return Pronoun_HimselfHerself_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the BrotherSister table.
		/// </summary>
		public static string GetPronoun_BrotherSister_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_BrotherSister_NarrativeChinese[0];
				case "SHE":
					return Pronoun_BrotherSister_NarrativeChinese[1];
				case "THEY":
					return Pronoun_BrotherSister_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the ManWoman table.
		/// </summary>
		public static string GetPronoun_ManWoman_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_ManWoman_NarrativeChinese[0];
				case "SHE":
					return Pronoun_ManWoman_NarrativeChinese[1];
				case "THEY":
					return Pronoun_ManWoman_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the KingQueen table.
		/// </summary>
		public static string GetPronoun_KingQueen_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_KingQueen_NarrativeChinese[0];
				case "SHE":
					return Pronoun_KingQueen_NarrativeChinese[1];
				case "THEY":
					return Pronoun_KingQueen_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the PrincePrincess table.
		/// </summary>
		public static string GetPronoun_PrincePrincess_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_PrincePrincess_NarrativeChinese[0];
				case "SHE":
					return Pronoun_PrincePrincess_NarrativeChinese[1];
				case "THEY":
					return Pronoun_PrincePrincess_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through; every key gives the same result because all three entries
		/// in this table match.
		/// </summary>
		public static string GetPronoun_KnightKnightess_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_KnightKnightess_NarrativeChinese[0];
				case "SHE":
					return Pronoun_KnightKnightess_NarrativeChinese[1];
				case "THEY":
					return Pronoun_KnightKnightess_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}

		/// <summary>
		/// Same mapping and pass-through, reading the MrMrs table.
		/// </summary>
		public static string GetPronoun_MrMrs_InLanguage( ELanguage aLanguage, string aPronounBase ) {
			switch( aPronounBase ) {
				case "HE":
					return Pronoun_MrMrs_NarrativeChinese[0];
				case "SHE":
					return Pronoun_MrMrs_NarrativeChinese[1];
				case "THEY":
					return Pronoun_MrMrs_NarrativeChinese[2];
				default:
					return aPronounBase;
			}
		}
		#endregion
		#region STAT-RELATED AND EVENT-RELATED CONSTANTS

		/// <summary>
		/// Equal to the first entry of every StatThresholds table, so a stat at its default value
		/// already meets the turn-0 threshold of 5.
		/// </summary>
		public static int StatsDefaultValue = 5;

		// These are items that might appear as options in the skill shop during the Christmas party, if the favor option is enabled for both the Christmas Party and the Popularity Test
		public static string[] ShopChristmasPresentItems = { "coal", "leecarvallo", "sock", "drawing", "sweater", "lottery", "salad", "gun", "caganer", "satanistkit", "bonestorm", "mindcontrol", "valeriedate" };
		
		// Originally there were three questions, the DLC asked for Multi-choice questions, so we now have four questions
		public static int PopQuizTotalQuestions_Vanilla = 3, PopQuizTotalQuestions_DlcST = 4;
		// There were originally three questions having the love stat as concern, the DLC asked for multi-choice questions, so we now have fourquestions
		public static int PopQuizLoveQuestions_Vanilla = 1, PopQuizLoveQuestions_DlcST = 2;
		// Number of tables in the cafeteria with a group of students who are lovers (the rest are platonic friends)
		public static int CafeteriaLoversTablesFirstTurn_Vanilla = 3, CafeteriaLoversTablesNextTurns_Vanilla = 3, CafeteriaLoversTablesFirstTurn_DlcST = 4, CafeteriaLoversTablesNextTurns_DlcST = 3;
		
		/// <summary>
		/// These are arrays that regulate the general behavior of the game for multiplayer and singleplayer.
		/// </summary>
		/// <remarks>
		/// The game checks against the year checking variables and the current year to know what turn type it should set up. This regulates story coherence. For example, if you're on year 3 and there are 12 turns conmpleted, regardless of the position of the school arrow you will go after the Popularity Test.
		/// </remarks>
		public static ETurnType[] TurnRoadmap_RegularMulti = { ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School };
		/// <summary>
		/// One threshold per entry in TurnRoadmap_RegularMulti: index i goes with roadmap turn i,
		/// and both arrays have 9 entries to match TurnsCount_RegularMulti. For example, turn index
		/// 6 is a School turn with threshold 10.
		/// </summary>
		public static int[] StatThresholds_RegularMulti = { 5, 5, 6, 7, 7, 8, 10, 10, 12 };
		/// <summary>
		/// Parallel to the same roadmap, and each value is below the StatThresholds value at the
		/// same index, e.g. index 8 is 4 against 12.
		/// </summary>
		public static int[] StatLowThresholds_RegularMulti = { 1, 1, 1, 2, 2, 3, 3, 3, 4 };
		/// <summary>
		/// The six-turn roadmap is the first six turns of the regular multiplayer roadmap, matching
		/// TurnsCount_ShortMulti = 6.
		/// </summary>
		public static ETurnType[] TurnRoadmap_ShortMulti = { ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School };
		/// <summary>
		/// Same as the regular multiplayer thresholds for the first five turns; the last turn needs
		/// 9 instead of 8.
		/// </summary>
		public static int[] StatThresholds_ShortMulti = { 5, 5, 6, 7, 7, 9 };
		public static int[] StatLowThresholds_ShortMulti = { 1, 1, 1, 2, 2, 3 };
		/// <summary>
		/// Eighteen turns made of six School, Cafeteria, School groups, so Cafeteria turns fall at
		/// indices 1, 4, 7, 10, 13 and 16.
		/// </summary>
		public static ETurnType[] TurnRoadmap_RegularSingle = { ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School };
		/// <summary>
		/// 18 entries parallel to the roadmap above; the first nine match the regular multiplayer
		/// table, and the rest rise to 26 on the last turn.
		/// </summary>
		public static int[] StatThresholds_RegularSingle = { 5, 5, 6, 7, 7, 8, 10, 10, 12, 13, 13, 15, 18, 18, 21, 23, 23, 26 };
		/// <summary>
		/// 18 low thresholds, one per roadmap turn, ending at 7.
		/// </summary>
		public static int[] StatLowThresholds_RegularSingle = { 1, 1, 1, 2, 2, 3,3, 3, 4, 4, 4, 4, 5, 5, 6, 6, 6, 7 };
		/// <summary>
		/// Same nine turns as the regular multiplayer roadmap, but as a separate array.
		/// </summary>
		public static ETurnType[] TurnRoadmap_ShortSingle = { ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School, ETurnType.School, ETurnType.Cafeteria, ETurnType.School };
		/// <summary>
		/// Same values as StatThresholds_RegularMulti, held in a separate array.
		/// </summary>
		public static int[] StatThresholds_ShortSingle = { 5, 5, 6, 7, 7, 8, 10, 10, 12 };
		/// <summary>
		/// Same values as StatLowThresholds_RegularMulti, held in a separate array.
		/// </summary>
		public static int[] StatLowThresholds_ShortSingle = { 1, 1, 1, 2, 2, 3, 3, 3, 4 };

		// These are the thresholds for deciding the conditions for each ending in multiplayer or short singleplayer
		public const int TurnsCount_RegularMulti = 9, LovePointsNeededForGoodRelationship_RegularMulti = 7, StatsSumPointsNeededForSuccessEndingNone_RegularMulti = 52;
		/// <summary>
		/// Turn indices for the regular multiplayer mode, read against the nine-entry roadmap
		/// above.
		/// </summary>
		public const int FirstWeekendTurnIndex_RegularMulti = 2, SecondWeekendTurnIndex_RegularMulti = 5;
		/// <summary>
		/// Multiplayer endings carry a main value and a _Low value for each requirement. In every
		/// pair in this mode and the short multiplayer mode, the _Low value is below the main one,
		/// e.g. Polly love points 11 against 6.
		/// </summary>
		public const int Success_PollyLovePoints_RegularMulti = 11, Success_PollyFun_RegularMulti = 12, Success_PollyBoldness_RegularMulti = 7, Success_PollyLovePoints_Low_RegularMulti = 6, Success_PollyFun_Low_RegularMulti = 6, Success_PollyBoldness_Low_RegularMulti = 4;
		public const int Success_VeraLovePoints_RegularMulti = 13, Success_VeraSmarts_RegularMulti = 12, Success_VeraCharm_RegularMulti = 9, Success_VeraMoney_RegularMulti = 8, Success_VeraLovePoints_Low_RegularMulti = 8, Success_VeraSmarts_Low_RegularMulti = 7, Success_VeraCharm_Low_RegularMulti = 6, Success_VeraMoney_Low_RegularMulti = 5;
		public const int Success_LiamLovePoints_RegularMulti = 7, Success_LiamCreativity_RegularMulti = 13, Success_LiamSmarts_RegularMulti = 13, Success_LiamLovePoints_Low_RegularMulti = 5, Success_LiamCreativity_Low_RegularMulti = 8, Success_LiamSmarts_Low_RegularMulti = 8;
		public const int Success_DamienLovePoints_RegularMulti = 8, Success_DamienBoldness_RegularMulti = 14, Success_DamienFun_RegularMulti = 7, Success_DamienLovePoints_Low_RegularMulti = 6, Success_DamienBoldness_Low_RegularMulti = 8, Success_DamienFun_Low_RegularMulti = 4;
		/// <summary>
		/// Scott's ending here is set by love points alone, with no second stat.
		/// </summary>
		public const int Success_ScottLovePoints_RegularMulti = 10, Success_ScottLovePoints_Low_RegularMulti = 7;
		public const int Success_MirandaLovePoints_RegularMulti = 9, Success_MirandaMoney_RegularMulti = 10, Success_MirandaCharm_RegularMulti = 10, Success_MirandaLovePoints_Low_RegularMulti = 7, Success_MirandaMoney_Low_RegularMulti = 6, Success_MirandaCharm_Low_RegularMulti = 6;
		public const int Success_ZoeLovePoints_RegularMulti = 9, Success_ZoeCreativity_RegularMulti = 13, Success_ZoeCharm_RegularMulti = 7, Success_ZoeLovePoints_Low_RegularMulti = 7, Success_ZoeCreativity_Low_RegularMulti = 8, Success_ZoeCharm_Low_RegularMulti = 4;
		public const int Success_CalculesterLovePoints_RegularMulti = 9, Success_CalculesterSmarts_RegularMulti = 13, Success_CalculesterFun_RegularMulti = 7, Success_CalculesterLovePoints_Low_RegularMulti = 7, Success_CalculesterSmarts_Low_RegularMulti = 8, Success_CalculesterFun_Low_RegularMulti = 4;
		/// <summary>
		/// Short multiplayer mode, with fewer turns, a lower love requirement (5) and a lower
		/// stat-sum requirement (43) than regular multiplayer.
		/// </summary>
		public const int TurnsCount_ShortMulti = 6, LovePointsNeededForGoodRelationship_ShortMulti = 5, StatsSumPointsNeededForSuccessEndingNone_ShortMulti = 43;
		/// <summary>
		/// The second weekend index for this mode differs from the regular multiplayer value.
		/// </summary>
		public const int FirstWeekendTurnIndex_ShortMulti = 2, SecondWeekendTurnIndex_ShortMulti = 999;
		/// <summary>
		/// Each value here is at or below the regular multiplayer value for the same stat, e.g.
		/// Polly fun 8 against 12.
		/// </summary>
		public const int Success_PollyLovePoints_ShortMulti = 8, Success_PollyFun_ShortMulti = 8, Success_PollyBoldness_ShortMulti = 6, Success_PollyLovePoints_Low_ShortMulti = 6, Success_PollyFun_Low_ShortMulti = 6, Success_PollyBoldness_Low_ShortMulti = 5;
		public const int Success_VeraLovePoints_ShortMulti = 9, Success_VeraSmarts_ShortMulti = 8, Success_VeraCharm_ShortMulti = 6, Success_VeraMoney_ShortMulti = 6, Success_VeraLovePoints_Low_ShortMulti = 7, Success_VeraSmarts_Low_ShortMulti = 6, Success_VeraCharm_Low_ShortMulti = 4, Success_VeraMoney_Low_ShortMulti = 4;
		public const int Success_LiamLovePoints_ShortMulti = 5, Success_LiamCreativity_ShortMulti = 9, Success_LiamSmarts_ShortMulti = 9, Success_LiamLovePoints_Low_ShortMulti = 4, Success_LiamCreativity_Low_ShortMulti = 6, Success_LiamSmarts_Low_ShortMulti = 6;
		public const int Success_DamienLovePoints_ShortMulti = 6, Success_DamienBoldness_ShortMulti = 10, Success_DamienFun_ShortMulti = 5, Success_DamienLovePoints_Low_ShortMulti = 4, Success_DamienBoldness_Low_ShortMulti = 6, Success_DamienFun_Low_ShortMulti = 3;
		public const int Success_ScottLovePoints_ShortMulti = 8, Success_ScottLovePoints_Low_ShortMulti = 6;
		public const int Success_MirandaLovePoints_ShortMulti = 7, Success_MirandaMoney_ShortMulti = 7, Success_MirandaCharm_ShortMulti = 7, Success_MirandaLovePoints_Low_ShortMulti = 5, Success_MirandaMoney_Low_ShortMulti = 5, Success_MirandaCharm_Low_ShortMulti = 5;
		public const int Success_ZoeLovePoints_ShortMulti = 7, Success_ZoeCreativity_ShortMulti = 9, Success_ZoeCharm_ShortMulti = 6, Success_ZoeLovePoints_Low_ShortMulti = 5, Success_ZoeCreativity_Low_ShortMulti = 6, Success_ZoeCharm_Low_ShortMulti = 5;
		public const int Success_CalculesterLovePoints_ShortMulti = 7, Success_CalculesterSmarts_ShortMulti = 9, Success_CalculesterFun_ShortMulti = 6, Success_CalculesterLovePoints_Low_ShortMulti = 5, Success_CalculesterSmarts_Low_ShortMulti = 6, Success_CalculesterFun_Low_ShortMulti = 5;
		/// <summary>
		/// Regular singleplayer mode: 18 turns, with only main values and no _Low variants for any
		/// character.
		/// </summary>
		public const int TurnsCount_RegularSingle = 18, LovePointsNeededForGoodRelationship_RegularSingle = 15, StatsSumPointsNeededForSuccessEndingNone_RegularSingle = 72;
		public const int FirstWeekendTurnIndex_RegularSingle = 999, SecondWeekendTurnIndex_RegularSingle = 999;
		/// <summary>
		/// Singleplayer thresholds are the highest of the four modes, e.g. Polly love points 20
		/// against 11 in regular multiplayer.
		/// </summary>
		public const int Success_PollyLovePoints_RegularSingle = 20, Success_PollyFun_RegularSingle = 15, Success_PollyBoldness_RegularSingle = 10;
		public const int Success_VeraLovePoints_RegularSingle = 22, Success_VeraSmarts_RegularSingle = 15, Success_VeraCharm_RegularSingle = 11, Success_VeraMoney_RegularSingle = 10;
		public const int Success_LiamLovePoints_RegularSingle = 14, Success_LiamCreativity_RegularSingle = 16, Success_LiamSmarts_RegularSingle = 16;
		public const int Success_DamienLovePoints_RegularSingle = 16, Success_DamienBoldness_RegularSingle = 17, Success_DamienFun_RegularSingle = 10;
		public const int Success_ScottLovePoints_RegularSingle = 20;
		public const int Success_MirandaLovePoints_RegularSingle = 18, Success_MirandaMoney_RegularSingle = 13, Success_MirandaCharm_RegularSingle = 13;
		public const int Success_ZoeLovePoints_RegularSingle = 18, Success_ZoeCreativity_RegularSingle = 16, Success_ZoeCharm_RegularSingle = 10;
		public const int Success_CalculesterLovePoints_RegularSingle = 18, Success_CalculesterSmarts_RegularSingle = 16, Success_CalculesterFun_RegularSingle = 10;
		/// <summary>
		/// Short singleplayer mode: 9 turns, and like regular singleplayer it has only main values.
		/// </summary>
		public const int TurnsCount_ShortSingle = 9, LovePointsNeededForGoodRelationship_ShortSingle = 7, StatsSumPointsNeededForSuccessEndingNone_ShortSingle = 50;
		public const int FirstWeekendTurnIndex_ShortSingle = 999, SecondWeekendTurnIndex_ShortSingle = 999;
		/// <summary>
		/// Each value is at or below the regular singleplayer value for the same stat, e.g. Polly
		/// love points 10 against 20.
		/// </summary>
		public const int Success_PollyLovePoints_ShortSingle = 10, Success_PollyFun_ShortSingle = 10, Success_PollyBoldness_ShortSingle = 7;
		public const int Success_VeraLovePoints_ShortSingle = 12, Success_VeraSmarts_ShortSingle = 10, Success_VeraCharm_ShortSingle = 9, Success_VeraMoney_ShortSingle = 8;
		public const int Success_LiamLovePoints_ShortSingle = 7, Success_LiamCreativity_ShortSingle = 12, Success_LiamSmarts_ShortSingle = 12;
		public const int Success_DamienLovePoints_ShortSingle = 8, Success_DamienBoldness_ShortSingle = 12, Success_DamienFun_ShortSingle = 7;
		public const int Success_ScottLovePoints_ShortSingle = 10;
		public const int Success_MirandaLovePoints_ShortSingle = 9, Success_MirandaMoney_ShortSingle = 9, Success_MirandaCharm_ShortSingle = 9;
		public const int Success_ZoeLovePoints_ShortSingle = 9, Success_ZoeCreativity_ShortSingle = 12, Success_ZoeCharm_ShortSingle = 7;
		public const int Success_CalculesterLovePoints_ShortSingle = 9, Success_CalculesterSmarts_ShortSingle = 12, Success_CalculesterFun_ShortSingle = 7;

		// These are for dlc-specific events and moments
		public const int SecretEnding_Shopkeeper_UnsuccesfulShopVisitsRequired = 3,
		NarratorPlotline_PenaltyForBadOption = 11, // If a player fails an event without Narrator's Body NPC on team, and Amelia's body is powering on, there will be a stat penalty (plus the losing of the NPC). This is the general penalty across all stats, which will be added to existing penalties
		NarratorPlotline_PenaltyForFinishing = 2; // If amelias body is still not turned on by the end of the game, and it's not Pheel's ending... More stat penalties will be applied (stack with the above).

		#endregion
		#region PLOTLINE-RELATED CONSTANTS
		/// <summary>
		/// Upper bound on big plotlines running at once; the start chances below are read together
		/// with this limit.
		/// </summary>
		public static int SimultaneousActiveBigPlotlinesAllowed = 2;
		/// <summary>
		/// Chance for starting a major dlc plotline that lasts many turns. Only 2 can happen at the same time. Included new chance for "after full version mod"
		/// </summary>
		public static float BigPlotlineChance = 0.5f, BigPlotlineChance_IfMod = 0.25f;
		// Genenral chance for any event to have an extra effect
		public static float MoreTagsChance = 0.5f;
		#endregion
		#region GRAPHICS-RELATED CONSTANTS
		
		/// <summary>
		/// Alpha and speed pairs for the fader at the start of a global turn, plus a separate speed
		/// for the total fade.
		/// </summary>
		public const float FaderAlpha_NewGlobalTurn = 0.75f, FaderSpeed_NewGlobalTurn = 1.5f, FaderSpeed_NewGlobalTurnTotalFade = 0.5f;
		/// <summary>
		/// Fader settings at the start of each player's turn.
		/// </summary>
		public const float FaderAlpha_NewPlayerTurn = 0.5f, FaderSpeed_NewPlayerTurn = 2f;
		/// <summary>
		/// Separate alpha and speed values for backgrounds with and without blur, plus the blur's
		/// own speed.
		/// </summary>
		public const float FaderAlpha_BlurBg = 0.25f, FaderAlpha_NoBlurBg = 0.49f, FaderSpeed_BlurBg = 1f, FaderSpeed_NoBlurBg = 1.5f, BlurSpeed_BlurBg = 3f;

		/// <summary>
		/// Reassigns both ref arguments, so the caller's list variable ends up pointing at a new
		/// list and any list it held before is left untouched. Each entry is shown for one time
		/// step of 0.1. The 25 entries therefore run for 2.5, and repeating an entry holds that
		/// frame longer: frame 1 at the start stays for 4 steps, or 0.4.
		/// </summary>
		public static void LoadBgAnimSprites_HopeGroup( ref float aTimeStep, ref List<Sprite> aSpriteList ) {
			aTimeStep = 0.1f;
			aSpriteList = new List<Sprite>();
			Sprite tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup1" );
			aSpriteList.Add( tSprite );
			// The repeated Add calls are what hold frame 1; removing one shortens that hold by one
			// step.
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup2" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup3" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup4" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup5" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup6" );
			aSpriteList.Add( tSprite );
			// In case the procession of panels goes away.... And then comes back!
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup1" );
			// Frame 1 is held for seven steps (0.7) before frames 7 to 15 play once each.
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup7" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup8" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup9" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup10" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup11" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup12" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup13" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup14" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeGroup/HopeGroup15" );
			aSpriteList.Add( tSprite );
		}

		/// <summary>
		/// Same ref contract as the group loader: the time step is set to 0.1 and the list is
		/// replaced. It holds 12 entries, with frames 1, 4 and 7 doubled, so the sequence spans
		/// 1.2.
		/// </summary>
		public static void LoadBgAnimSprites_HopeDeaths( ref float aTimeStep, ref List<Sprite> aSpriteList ) {
			aTimeStep = 0.1f;
			aSpriteList = new List<Sprite>();
			Sprite tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths1" );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths2" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths3" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths4" );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths5" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths6" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths7" );
			aSpriteList.Add( tSprite );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths8" );
			aSpriteList.Add( tSprite );
			tSprite = Resources.Load<Sprite>( "Illustrations/Locations/Anim_HopeDeaths/HopeDeaths9" );
			aSpriteList.Add( tSprite );
		}
		#endregion
	}
}
