using System;
using System.Collections.Generic;
using UnityEngine;
using NGameConstants;
using System.Linq;
using System.Windows.Forms;



//Manages interactive and "regular" events
public partial class EventManager : MonoBehaviour {

	//Process tags that are written by codev on text so they are more connected with game mechanics
	public void ProcessTextTagsPatterns(ref string aText, bool aForceCurrentPlayer = false, EPlayerColor aForcedPlayer = EPlayerColor.Blue) {
		// Without a GameManager there is no player data, so the text is returned with every tag
		// left exactly as written.
		if (GameManager.Instance == null) {//if this is called from editor, exit now
			return;
		}

        #region GetPatternIndexes
        //First, find all the %Words% positions on the strings
        List<int> tmpWordBeginningIndexes = new List<int>();
		// Each entry holds the length of the word between the two % signs. The replacement removes
		// that length plus 2, so "%HESHE%" stores 5 and removes 7 characters.
		List<int> tmpWordLengths = new List<int>();//because the ending % is excluded
		int tmpSearchPointer = 0;
		int tmpNextPercentageSymbolPos = -1;
		//Go all the way to the end of the string
		do {
			// The search resumes one character after the previous opening %. A closing % can
			// therefore also be tried as the opening % of the next candidate.
			tmpNextPercentageSymbolPos = aText.IndexOf("%", tmpSearchPointer);
			if (tmpNextPercentageSymbolPos != -1) { //we have found a prospect percentage symbol
				// When this flag is true, at least one letter, digit, underscore or apostrophe
				// followed the %. It is reset below if the word is not closed by a %.
				bool tmpWordFailed = false;
				int tmpCharacterJumper = 1;
				string tmpWord = string.Empty;
				while (tmpNextPercentageSymbolPos + tmpCharacterJumper < aText.Length) {
					if (char.IsLetterOrDigit(aText[tmpNextPercentageSymbolPos + tmpCharacterJumper]) || aText[tmpNextPercentageSymbolPos + tmpCharacterJumper] == '_' || aText[tmpNextPercentageSymbolPos + tmpCharacterJumper] == '\'') {
						tmpWord += aText[tmpNextPercentageSymbolPos + tmpCharacterJumper].ToString();
						tmpWordFailed = true;
						tmpCharacterJumper++;
					} else {
						break;
					}
				}
				if (tmpWordFailed) {//failed by not having a % after the word
					// A word is only recorded if it ends with a % directly after its last valid
					// character. "%abc def%" is skipped, and so is a % at the very end of the
					// string.
					if (tmpNextPercentageSymbolPos + tmpCharacterJumper >= aText.Length || aText[tmpNextPercentageSymbolPos + tmpCharacterJumper] != '%') {
						tmpWordFailed = false;
					}
				}
				if (tmpWordFailed) {
					tmpWordBeginningIndexes.Add(tmpNextPercentageSymbolPos);
					// After the loop, tmpCharacterJumper points at the closing %, so subtracting 1
					// gives the word length. For "%NAME%" it stops at 5 and stores 4.
					tmpWordLengths.Add(tmpCharacterJumper - 1);//because the ending % is excluded
				}
				// Advancing by 1 rather than past the word keeps the loop moving even when no word
				// was found. This prevents an endless search on a lone %.
				tmpSearchPointer = tmpNextPercentageSymbolPos + 1;
				if (tmpSearchPointer >= aText.Length) {
					break;
				}
			}
		} while (tmpNextPercentageSymbolPos != -1);
		#endregion

		//Now that we have all the beginning indexes and the length of the word to replace, go backwards to avoid going out of bounds from the original list
		for (int tmpWordIndex = tmpWordBeginningIndexes.Count - 1; tmpWordIndex >= 0; tmpWordIndex--) { 
			// Tags are matched in upper case, so "%heshe%" and "%HeShe%" are handled the same way.
			string tmpWordToAnalyze = aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + 1, tmpWordLengths[tmpWordIndex]).ToUpper();

			switch (tmpWordToAnalyze) {
			//Change name of current player depending on game manager
			case "CURRENTPLAYERNAME":
				// Replacements run from the last match to the first, so changing the length of the
				// text never shifts the start indexes still waiting to be processed.
				aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(aForceCurrentPlayer ? aForcedPlayer : GameManager.Instance.CurrentPlayerColor) + (aForceCurrentPlayer ? GameManager.Instance.GetPlayerNameByColor(aForcedPlayer) : GameManager.Instance.GetCurrentPlayerName()) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				break;
			//Change name of current player depending on game manager, this all caps version is used for rpc variables
			case "CURRENTPLAYERNAMECAPS":
				aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(aForceCurrentPlayer ? aForcedPlayer : GameManager.Instance.CurrentPlayerColor) + (aForceCurrentPlayer ? GameManager.Instance.GetPlayerNameByColor(aForcedPlayer) : GameManager.Instance.GetCurrentPlayerName()).ToUpper() + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				break;
			//Change name of any random player depending on game manager depending on active players
			case "ANYPLAYERNAME":
				// The pick comes from the prearranged random source, presumably so every client
				// chooses the same player. The upper bound is exclusive, so it stays within the
				// ActivePlayers indexes.
				EPlayerColor tmpRandomPlayerColor = GameManager.Instance.ActivePlayers[GeneralManager.Instance.GetPrearrangedRandom(0, GameManager.Instance.ActivePlayers.Count)];
				aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(tmpRandomPlayerColor) + GameManager.Instance.GetPlayerNameByColor(tmpRandomPlayerColor) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				break;
			//Change name of certain colors (used where we don't know if they are active players)
			case "PLAYERNAMEBLUE":
				// If the name lookup for a colour throws, the colour word is inserted as plain
				// text without a colour tag.
				try {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(EPlayerColor.Blue) + GameManager.Instance.GetPlayerNameByColor(EPlayerColor.Blue) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				} catch {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + "Blue" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				}
				break;
			case "PLAYERNAMEGREEN":
				try {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(EPlayerColor.Green) + GameManager.Instance.GetPlayerNameByColor(EPlayerColor.Green) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				} catch {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + "Green" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				}
				break;
			case "PLAYERNAMERED":
				try {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(EPlayerColor.Red) + GameManager.Instance.GetPlayerNameByColor(EPlayerColor.Red) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				} catch {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + "Red" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				}
				break;
			case "PLAYERNAMEYELLOW":
				try {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(EPlayerColor.Yellow) + GameManager.Instance.GetPlayerNameByColor(EPlayerColor.Yellow) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				} catch {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + "Yellow" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				}
				break;
			case "OTHERPLAYER1":
				// An unsupported event type is only logged. The replacement below still runs with
				// whatever mInteractive_Player1 holds.
				if (EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_A_ChoosePlayer && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_B_HelpOrHarm && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_C_OtherPlayersStats) {
					GeneralManager.Instance.LogToFileOrConsole("ERROR. Tag %OTHERPLAYER1% is not valid on non Interactive events.", false, true);
				}
				try {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(mInteractive_Player1) + GameManager.Instance.GetPlayerNameByColor(mInteractive_Player1) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				} catch {
					// If the lookup fails, the marker becomes "UNKNOWN" so that the raw tag never
					// reaches the player.
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + "UNKNOWN" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				}
				break;
			case "OTHERPLAYER2":
				// OTHERPLAYER2 accepts fewer event types than OTHERPLAYER1, because help-or-harm
				// events are not listed here.
				if (EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_A_ChoosePlayer && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_C_OtherPlayersStats) {
					GeneralManager.Instance.LogToFileOrConsole("ERROR. Tag %OTHERPLAYER2% is only valid on Interactive events type A and C.", false, true);
				}
				try {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetColorTagForPlayer(mInteractive_Player2) + GameManager.Instance.GetPlayerNameByColor(mInteractive_Player2) + "[-]" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				} catch {
					aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + "UNKNOWN" + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				}
				break;
			case "CURRENTLOCATION":
				// Location has no colour tag and no closing "[-]". Only the localized location
				// name is inserted.
				aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + GameConstants.GetLocationInLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerCurrentLocation(aForceCurrentPlayer ? aForcedPlayer : GameManager.Instance.CurrentPlayerColor)) + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
				break;
			#region Current player pronouns and verbs
				case "HESHE":
				case "HIMHER":
				case "HISHER":
				case "HIMSELFHERSELF":
				case "BROTHERSISTER":
				case "MANWOMAN":
				case "KINGQUEEN":
				case "PRINCEPRINCESS":
				case "KNIGHTKNIGHTESS":
				case "MRMRS":
					// The pronoun helpers take the tag start and word length, and they remove the
					// two % signs themselves.
					ChangePronounRelatedStuff(ref aText, aForceCurrentPlayer ? aForcedPlayer : GameManager.Instance.CurrentPlayerColor, tmpWordToAnalyze, tmpWordBeginningIndexes[tmpWordIndex], tmpWordLengths[tmpWordIndex]);
					break;
				#endregion
			#region OTHERPLAYER1 pronouns
				case "HESHE_OTHERPLAYER1":
				case "HIMHER_OTHERPLAYER1":
				case "HISHER_OTHERPLAYER1":
				case "HIMSELFHERSELF_OTHERPLAYER1":
				case "BROTHERSISTER_OTHERPLAYER1":
				case "MANWOMAN_OTHERPLAYER1":
				case "KINGQUEEN_OTHERPLAYER1":
				case "PRINCEPRINCESS_OTHERPLAYER1":
				case "KNIGHTKNIGHTESS_OTHERPLAYER1":
				case "MRMRS_OTHERPLAYER1":
					if (EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_A_ChoosePlayer && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_B_HelpOrHarm && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_C_OtherPlayersStats) {
						GeneralManager.Instance.LogToFileOrConsole("ERROR. Tag " + tmpWordToAnalyze + " is not valid on non Interactive events.", false, true);
					}
					// The part before the underscore is the base pronoun type, so
					// "HESHE_OTHERPLAYER1" is handled as "HESHE" for mInteractive_Player1.
					ChangePronounRelatedStuff(ref aText, mInteractive_Player1, tmpWordToAnalyze.Substring(0,tmpWordToAnalyze.IndexOf('_')), tmpWordBeginningIndexes[tmpWordIndex], tmpWordLengths[tmpWordIndex]);
					break;
			#endregion
			#region OTHERPLAYER2 pronouns
				case "HESHE_OTHERPLAYER2":
				case "HIMHER_OTHERPLAYER2":
				case "HISHER_OTHERPLAYER2":
				case "HIMSELFHERSELF_OTHERPLAYER2":
				case "BROTHERSISTER_OTHERPLAYER2":
				case "MANWOMAN_OTHERPLAYER2":
				case "KINGQUEEN_OTHERPLAYER2":
				case "PRINCEPRINCESS_OTHERPLAYER2":
				case "KNIGHTKNIGHTESS_OTHERPLAYER2":
				case "MRMRS_OTHERPLAYER2":
					// Only a warning is logged here. The pronoun is still resolved from
					// mInteractive_Player2.
					if (EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_A_ChoosePlayer && EventsToUseRuntime[mEventIndexActive].EventType != EEventType.Interactive_C_OtherPlayersStats) {
						GeneralManager.Instance.LogToFileOrConsole("ERROR. Tag " + tmpWordToAnalyze + " is not valid on non Interactive events.", false, true);
					}
					ChangePronounRelatedStuff(ref aText, mInteractive_Player2, tmpWordToAnalyze.Substring(0, tmpWordToAnalyze.IndexOf('_')), tmpWordBeginningIndexes[tmpWordIndex], tmpWordLengths[tmpWordIndex]);
					break;
				#endregion
			default:
				// Verb tags have the form VERB_<form>_<form>, with an optional _OTHERPLAYER1 or
				// _OTHERPLAYER2 suffix that selects which player's pronoun decides the form.
				if (tmpWordToAnalyze.Contains("VERB_")) {
					string tmpVerbTag = tmpWordToAnalyze.Replace("VERB_", string.Empty);
					EPlayerColor tmpUsePlayerForVerb = aForceCurrentPlayer ? aForcedPlayer : GameManager.Instance.CurrentPlayerColor;
					if (tmpVerbTag.Contains("_OTHERPLAYER1")) {
						tmpUsePlayerForVerb = mInteractive_Player1;
						tmpVerbTag = tmpVerbTag.Replace("_OTHERPLAYER1", string.Empty);
					} else if (tmpVerbTag.Contains("_OTHERPLAYER2")) {
						tmpUsePlayerForVerb = mInteractive_Player2;
						tmpVerbTag = tmpVerbTag.Replace("_OTHERPLAYER2", string.Empty);
					} else {
						//Get the current player determined on runtime
						tmpUsePlayerForVerb = aForceCurrentPlayer ? aForcedPlayer : GameManager.Instance.CurrentPlayerColor;
					}
					// Once the prefix and suffix are removed, exactly two forms must remain.
					// "VERB_RUNS_RUN" splits into {"RUNS","RUN"}.
					string[] tmpTagsSplit = tmpVerbTag.Split('_');
					if (tmpTagsSplit.Length != 2) {
						GeneralManager.Instance.LogToFileOrConsole("WARNING! Invalid verb tag (not 2 verb forms)", false, true);
						// When the tag is malformed, this skips only this tag. The marker stays in
						// the text unchanged and the earlier tags are still processed.
						continue;
					}

					// The second form is used only for "they". Any other pronoun gets the first
					// form, so "%VERB_RUNS_RUN%" becomes "run" for "they" and "runs" otherwise.
					// Both forms are always lower case.
					if (GameManager.Instance.GetPlayerPronounByColor(tmpUsePlayerForVerb).ToLower() == "they") {
						aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + tmpTagsSplit[1].ToLower() + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
					} else {
						aText = aText.Substring(0, tmpWordBeginningIndexes[tmpWordIndex]) + tmpTagsSplit[0].ToLower() + aText.Substring(tmpWordBeginningIndexes[tmpWordIndex] + tmpWordLengths[tmpWordIndex] + 2);
					}
				} else {
					// An unknown tag is logged and left in the text as written, including its %
					// signs.
					GeneralManager.Instance.LogToFileOrConsole("WARNING! PATTERN TAG UNRECONGNIZED: " + tmpWordToAnalyze, false, true);
				}
				break;
			}
		}
    }

	//Helper function to switch between languages
	private void ChangePronounRelatedStuff(ref string aText, EPlayerColor aPlayerColor, string aPronounType, int aPatternStart, int aPatternLength) {
		//Modify this when necessary to include all languages
		switch (GeneralManager.Instance.GameLanguage) {
			// Only English and Chinese are supported. Any other language logs a message and leaves
			// the tag text unchanged.
			case ELanguage.English: ChangePronounRelatedStuff_Loc_English(ref aText, aPlayerColor, aPronounType, aPatternStart, aPatternLength); break;
			case ELanguage.Chinese: ChangePronounRelatedStuff_Loc_Chinese(ref aText, aPlayerColor, aPronounType, aPatternStart, aPatternLength); break;
			default: GeneralManager.Instance.LogToFileOrConsole("Language not present: " + GeneralManager.Instance.GameLanguage, false, true); break;
		}
	}

	private void ChangePronounRelatedStuff_Loc_English(ref string aText, EPlayerColor aPlayerColor, string aPronounType, int aPatternStart, int aPatternLength) {
		//If the tag is in a new sentence, automatically capitalize the first letter
		string tmpPronoun = string.Empty;

		//Find out the start of the sentence from where this tag was placed (go backwards)
		bool tmpIsNewSentence = false;
		// The scan starts on the opening % itself and moves left, skipping spaces and symbols
		// until it reaches either a letter or digit or a sentence-ending mark.
		int i = aPatternStart;
		for (i = aPatternStart; i > 0; i--) {
			// Only '.', '!' and '?' count as sentence ends. "Run. %HESHE% left" therefore gives
			// "She".
			if (aText[i] == '.' || aText[i] == '!' || aText[i] == '?') { //New sentence!
				tmpIsNewSentence = true;
				break;
			}
			// A letter or digit before the tag means it is in the middle of a sentence, so the
			// word stays lower case.
			if (char.IsLetterOrDigit(aText[i]) == true) { //Character is not new sentence, continue search
				break;
			}
		}
		// The loop never inspects index 0. Reaching the start of the string is treated as a new
		// sentence, so a tag at the start of the text, or one preceded only by spaces, is
		// capitalized.
		if (tmpIsNewSentence == false && (i <= 0)) { //We have gone beyond the first character so this is a new sentence
			tmpIsNewSentence = true;
		}
		
		switch (aPronounType) {
			case "HESHE":
				// HESHE uses the stored pronoun directly in lower case. For this to work, the
				// stored pronoun must be the subject form.
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToLower();
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					// Capitalizing takes the first character, so this relies on the pronoun being
					// at least one character long.
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "HIMHER":
				// Pronouns other than HE, SHE and THEY fall through the inner switch unchanged.
				// They are inserted in upper case.
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "him"; break;
					case "SHE":
						tmpPronoun = "her"; break;
					case "THEY":
						tmpPronoun = "them"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "HISHER":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "his"; break;
					case "SHE":
						tmpPronoun = "her"; break;
					case "THEY":
						tmpPronoun = "their"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "HIMSELFHERSELF":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "himself"; break;
					case "SHE":
						tmpPronoun = "herself"; break;
					case "THEY":
						tmpPronoun = "themselves"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "BROTHERSISTER":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "brother"; break;
					case "SHE":
						tmpPronoun = "sister"; break;
					case "THEY":
						tmpPronoun = "sibling"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "MANWOMAN":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "man"; break;
					case "SHE":
						tmpPronoun = "woman"; break;
					case "THEY":
						tmpPronoun = "person"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "KINGQUEEN":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "king"; break;
					case "SHE":
						tmpPronoun = "queen"; break;
					case "THEY":
						tmpPronoun = "monarch"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "PRINCEPRINCESS":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "prince"; break;
					case "SHE":
						tmpPronoun = "princess"; break;
					case "THEY":
						tmpPronoun = "royalty"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "KNIGHTKNIGHTESS":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						tmpPronoun = "knight"; break;
					case "SHE":
						tmpPronoun = "knightess"; break;
					case "THEY":
						// The "they" form reuses "knight" because there is no separate neutral
						// word.
						tmpPronoun = "knight"; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
			case "MRMRS":
				tmpPronoun = GameManager.Instance.GetPlayerPronounByColor(aPlayerColor).ToUpper();
				switch (tmpPronoun) {
					case "HE":
						// These titles already start with a capital letter, so capitalizing them
						// for a new sentence changes nothing.
						tmpPronoun = "Mr."; break;
					case "SHE":
						tmpPronoun = "Mrs."; break;
					case "THEY":
						tmpPronoun = "Mx."; break;
				}
				//Activate capitalization if this tag is in a new sentence
				if (tmpIsNewSentence) {
					tmpPronoun = tmpPronoun.Substring(0, 1).ToUpper() + tmpPronoun.Substring(1);
				}
				break;
		}

		// This removes the word plus its two % signs, which is aPatternLength + 2 characters
		// starting at the opening %.
		aText = aText.Substring(0, aPatternStart) + tmpPronoun + aText.Substring(aPatternStart + aPatternLength + 2);
	}

	private void ChangePronounRelatedStuff_Loc_Chinese(ref string aText, EPlayerColor aPlayerColor, string aPronounType, int aPatternStart, int aPatternLength) {
		// Chinese text has no capitalization step. Each word comes straight from the GameConstants
		// localized pronoun tables.
		string tmpWord = string.Empty;
		switch (aPronounType) {
			case "HESHE":
				tmpWord = GameConstants.GetPronoun_HeShe_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "HIMHER":
				tmpWord = GameConstants.GetPronoun_HimHer_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "HISHER":
				tmpWord = GameConstants.GetPronoun_HisHer_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "HIMSELFHERSELF":
				tmpWord = GameConstants.GetPronoun_HimselfHerself_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "BROTHERSISTER":
				tmpWord = GameConstants.GetPronoun_BrotherSister_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "MANWOMAN":
				tmpWord = GameConstants.GetPronoun_ManWoman_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "KINGQUEEN":
				tmpWord = GameConstants.GetPronoun_KingQueen_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "PRINCEPRINCESS":
				tmpWord = GameConstants.GetPronoun_PrincePrincess_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "KNIGHTKNIGHTESS":
				tmpWord = GameConstants.GetPronoun_KnightKnightess_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
			case "MRMRS":
				tmpWord = GameConstants.GetPronoun_MrMrs_InLanguage(GeneralManager.Instance.GameLanguage, GameManager.Instance.GetPlayerPronounByColor(aPlayerColor));
				break;
		}
		//Write the replaced word
		aText = aText.Substring(0, aPatternStart) + tmpWord + aText.Substring(aPatternStart + aPatternLength + 2);
	}

	//Return true if the npc is a managed dialogue speaker
	private bool IsSpeakerNPC(string aSpeaker) {
		// The narrator is never treated as an NPC speaker, even in modded events.
		if (aSpeaker == "NARRATOR") {
			return false;
		}
		//Skip checking length if this is a modded event
		if (mUseModEvents) {
			// In modded events, any speaker other than the narrator is accepted without checking
			// the built-in list.
			return true;
		}
		//Check all npc speakers
		for (int i = 0; i < GameConstants.NpcSpeakers_ALL.Length; i++) {
			if (aSpeaker == GameConstants.NpcSpeakers_ALL[i]) {
				return true;
			}
		}
		return false;
	}
	
	//Keeps a list of non repeated voices for each event
	public List<string> GetAllSpeakersForEvent(int aEventIndex, bool aExcludeNarrator = false) {
		List<string> tmpSpeakers = new List<string>();
		for (int i = 0; i < EventsToUseRuntime[aEventIndex].EventScenes.Length; i++) {
			string tmpSpeaker = EventsToUseRuntime[aEventIndex].EventScenes[i].WhoSpeaksNPC;
			// Empty speaker fields are skipped, and each name is kept only once, in the order of
			// the scene where it first appears.
			if (tmpSpeaker != string.Empty && (tmpSpeakers.Contains(tmpSpeaker) == false)) {
				if ((aExcludeNarrator == false) || (tmpSpeaker != "NARRATOR")) {
					tmpSpeakers.Add(tmpSpeaker);
				}
			}
		}
		return tmpSpeakers;
	}

	//If a stranger isn't available, use an minor npc that isn't being used on another dialog/event
	private List<string> GetRemainingMinorNpcs(List<List<string>> aSpeakers) {
		// This works on a copy, so removing names never changes the list from
		// GameConstants.GetMinorNpcs.
		List<string> tmpMinorNpcs = new List<string>(GameConstants.GetMinorNpcs());
		for (int j = 0; j < aSpeakers.Count; j++) {
			for (int k = 0; k < aSpeakers[j].Count; k++) {
				for (int i = 0; i < tmpMinorNpcs.Count; i++) {
					// One matching entry is removed for each speaker occurrence.
					if (tmpMinorNpcs[i] == aSpeakers[j][k]) {
						tmpMinorNpcs.RemoveAt(i);
						break;
					}
				}
			}
		}
		//Coven has extra rules
		if (tmpMinorNpcs.Contains("COVEN") && mBannedTags.Contains("COVEN")) {
			tmpMinorNpcs.Remove("COVEN");
		}
		//Dahlia has extra rules
		if (tmpMinorNpcs.Contains("DAHLIA") && mBannedTags.Contains("DAHLIA")) {
			tmpMinorNpcs.Remove("DAHLIA");
		}
		if (tmpMinorNpcs.Count == 0) {//this is a small pool and could technically repeat itself
			GeneralManager.Instance.LogToFileOrConsole("ERROR! No remaining minor npcs", false, true);
			// The result is null, not an empty list, when every minor NPC is taken. Callers must
			// check for null.
			return null;
		}
		return tmpMinorNpcs;
	}

	//Return true if the event is a NPC event
	public bool IsCurrentEvent_NPCEvent() {
		// This relies on NPC events being stored after the standard ones, with LastStandardEvent
		// as the boundary index.
		return mEventIndexActive > LastStandardEvent;
	}

	//Return true if the event is a standard event
	public bool IsCurrentEvent_StandardEvent() {
		// Index 0 is excluded, so it never counts as a standard event.
		return (mEventIndexActive <= LastStandardEvent) && mEventIndexActive != 0;
	}

	//Keeps a list of non repeated loved npcs for each event
	public List<string> GetAllLoversForEvent(int aEventIndex) {
		return GetAllLoversForEvent(EventsToUseRuntime[aEventIndex]);
	}

	public List<string> GetAllLoversForEvent(CEventFlow aEvent) {
		List<string> tmpLovers = new List<string>();
		// Null love arrays are skipped. The names are merged without duplicates, in the order of
		// option 1 success, option 1 failure, option 2 success, then option 2 failure.
		if (aEvent.Option1Success_Loves != null) {
			for (int i = 0; i < aEvent.Option1Success_Loves.Length; i++) {
				if (!tmpLovers.Contains(aEvent.Option1Success_Loves[i])) {
					tmpLovers.Add(aEvent.Option1Success_Loves[i]);
				}
			}
		}
		if (aEvent.Option1Failure_Loves != null) {
			for (int i = 0; i < aEvent.Option1Failure_Loves.Length; i++) {
				if (!tmpLovers.Contains(aEvent.Option1Failure_Loves[i])) {
					tmpLovers.Add(aEvent.Option1Failure_Loves[i]);
				}
			}
		}
		if (aEvent.Option2Success_Loves != null) {
			for (int i = 0; i < aEvent.Option2Success_Loves.Length; i++) {
				if (!tmpLovers.Contains(aEvent.Option2Success_Loves[i])) {
					tmpLovers.Add(aEvent.Option2Success_Loves[i]);
				}
			}
		}
		if (aEvent.Option2Failure_Loves != null) {
			for (int i = 0; i < aEvent.Option2Failure_Loves.Length; i++) {
				if (!tmpLovers.Contains(aEvent.Option2Failure_Loves[i])) {
					tmpLovers.Add(aEvent.Option2Failure_Loves[i]);
				}
			}
		}
		return tmpLovers;
	}

	//When the game uses choices, add the color tag to the response before displaying it
	private void AddColorTagToLabel(UILabel aLabel) {
		if (GameManager.Instance == null) {
			GeneralManager.Instance.LogToFileOrConsole("ERROR. AddColorTagToLabel Function not supported if no GameManager", true, false);
			return;
		}
        // Text that already starts with '[' is assumed to be coloured and is left alone, as is
        // empty text.
        if (aLabel.text.Length > 0 && aLabel.text[0] != '[') {
			// The trailing space after "[-]" is the marker RemoveColorTagFromLabel checks before
			// stripping. Removing it would stop the tag from being stripped.
			aLabel.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + aLabel.text + "[-] ";
		}
	}

	//When using choices, remove the color tag after you are done with those labels
	private void RemoveColorTagFromLabel(UILabel aLabel) {
		//If this is the case it means that the text has a color tag inside, otherwise it starts with " " space (not " [" is more of a special debugging case)
		if (aLabel.text.Length > 0 && aLabel.text[0] == '[') {
			int tmpEndPos = aLabel.text.LastIndexOf("[-]");
			//If its at the end of the text
			if (tmpEndPos != -1 && aLabel.text.Length > tmpEndPos + 3 && aLabel.text[tmpEndPos + 3] == ' ') {
				// This drops everything up to the first ']', which is the opening colour tag, and
				// then cuts the text at the last "[-]". That also removes the trailing space.
				aLabel.text = aLabel.text.Substring(aLabel.text.IndexOf(']') + 1);
				aLabel.text = aLabel.text.Substring(0, aLabel.text.LastIndexOf("[-]"));
			}
		}
	}

	//Get current color for the response box when it has been highlighted
	public Sprite GetColoredOptionBox() {
		if (GameManager.Instance == null) {
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetColoredOptionBox Function not supported if no GameManager", true, false);
			// The black box is the fallback both without a GameManager and for any colour not
			// listed below.
			return SpriteOptionDialogBox_Black;
		}
		switch (GameManager.Instance.CurrentPlayerColor) {
			case EPlayerColor.Blue:
				return SpriteOptionDialogBox_Blue;
			case EPlayerColor.Green:
				return SpriteOptionDialogBox_Green;
			case EPlayerColor.Red:
				return SpriteOptionDialogBox_Red;
			case EPlayerColor.Yellow:
				return SpriteOptionDialogBox_Yellow;
		}
		return SpriteOptionDialogBox_Black;
	}
}
