/*
 * Parses table-like text into unlockable conditions, challenges and awards, and builds a
 * statistics report from the loaded events. Each parser calls InitParsing, then
 * ConstructTextMatrix, then walks the rows. The first column of a row is its tag, and the later
 * columns hold its values. Unlockables are gathered row by row into per-record locals: a header
 * row closes the record before it, and the final record is closed after the loop. Challenges and
 * awards either replace the EventManager arrays (vanilla) or are appended after entries already
 * there, so a vanilla pass is expected to run before any expansion pass. The report walks
 * EventManager.Events, counts types, characters, stat requirements and "+N STAT" / "-N STAT"
 * patterns in scene text, then writes the counts to a text file and the console.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EventManagerEditor_Helper : MonoBehaviour {


	/// <summary>
	/// Reads "unlockables_conditions" into GeneralManager.UnlockablesConditions. A "&gt;&gt;&gt;"
	/// row starts a record named by its second column, and "&gt;UNLOCK", "&gt;REQUIREMENT" and
	/// "&gt;DESCRIPTION_TEXT" rows fill it. Returns false if any error was logged, but every record
	/// that reached a valid target is still written.
	/// </summary>
	private bool ParseUnlockablesConditions(EventManager aEventManager) {
		// Only ever set to false; no error stops the loop, so one run reports every bad row.
		bool processWithoutErrors = true;

		string fullText;
		// Passes true, which the challenge and award parsers also pass, but only for the vanilla
		// expansion.
		if(!InitParsing(out fullText, "unlockables_conditions", true))
		{
			Debug.LogError("Error initialising.");
			return false;
		}
		string[][] dt = ConstructTextMatrix(fullText);

		List<GeneralManager.CUnlockableConditions> lUnlockablesConditionsList = new List<GeneralManager.CUnlockableConditions>();
		string lUnlockableName = string.Empty;
		// A record is added only if this is true when it closes. A valid >UNLOCK row sets it, and
		// so does the name UNLOCK_GALLERY.
		bool lUnlockableProccessed = false;
		// Not reset on a new header. An UNLOCK_GALLERY record with no >UNLOCK row therefore takes
		// the type set by an earlier record, or Event if it is the first.
		NGameConstants.EUnlockableType lCurrentUnlockableType = NGameConstants.EUnlockableType.Event;
		string lCurrentUnlockableData = string.Empty;
		// Nothing in this method assigns this, so every record is closed with an empty sprite
		// path.
		string lSpritePath = string.Empty;
		string lDescriptionEnglish = string.Empty;
		string lDescriptionChinese = string.Empty;
		// One list is reused for every record and is cleared on each header. This is only sound
		// because CloseCurrentUnlockableConditions stores a ToArray copy before the clear.
		List<GeneralManager.CUnlockableRequirement> lEventsRequired = new List<GeneralManager.CUnlockableRequirement>();
		//Enter Main Loop line by line
		for(int i = 0; i < dt.Length; i++)
		{
			string[] word = dt[i];
			//Blank Lines
			if(word[0] == string.Empty)
			{
				// Rows with an empty first column are skipped entirely, so they neither close nor
				// change the current record.
				continue;
			}

			// Uppercasing the tag makes ">unlock" and ">UNLOCK" equal. Any first column containing
			// ">>>" counts as a header.
			word[0] = word[0].ToUpper();

			if(word[0].Contains(">>>"))
			{
				// The first header has no earlier record, because the name is still empty, so
				// nothing is closed.
				if(lUnlockableName != string.Empty)
				{
					//Close previous unlockable
					if(lUnlockableProccessed == false)
					{
						// A record that never got a target is dropped, not added.
						Debug.LogError("ERROR writing unlockable condition (Unlockable target not present): " + lUnlockableName);
						processWithoutErrors = false;
					}
					else
					{
						try
						{
							// Exceptions while closing are caught, so one bad record marks failure
							// without aborting the rest of the file.
							CloseCurrentUnlockableConditions(ref lUnlockablesConditionsList, aEventManager, lUnlockableName, 
								lCurrentUnlockableType, lCurrentUnlockableData, lEventsRequired, lSpritePath, lDescriptionEnglish, lDescriptionChinese, 
								ref processWithoutErrors);
						}
						catch
						{
							Debug.LogError("ERROR writing unlockable condition. " + lUnlockableName);
							processWithoutErrors = false;
						}
					}
				}
				//new unlockable name
				lUnlockableName = string.Empty;
				// Per-record values are reset so they don't leak into the next record;
				// lCurrentUnlockableType is deliberately not among them.
				lUnlockableProccessed = false;
				lCurrentUnlockableData = string.Empty;
				lSpritePath = string.Empty;
				lDescriptionEnglish = string.Empty;
				lDescriptionChinese = string.Empty;

				//Note - currently meant to only used for unlockables in the gallery - the unlockable's name comes from the text of the gallery item itself
				lEventsRequired.Clear();
				// A header without a name leaves the name empty. Rows after it then feed a record
				// that is never closed, because both close points skip empty names.
				if(word.Length < 2)
				{
					Debug.LogError("ERROR. Unlockable missing name!");
					processWithoutErrors = false;
				}
				else
					lUnlockableName = word[1].ToUpper();

				//For now, just add the gallery unlockables here
				if(lUnlockableName == "UNLOCK_GALLERY")
				{
					// UNLOCK_GALLERY is marked closable without needing an >UNLOCK row.
					lUnlockableProccessed = true;
				}
			}
			else if(word[0] == ">UNLOCK")
			{
				//Check that the unlockable has the minimum information
				if(word.Length < 2)
				{
					Debug.LogError("ERROR. Not enough data for unlockable >UNLOCK: " + lUnlockableName);
					processWithoutErrors = false;
				}
				else
				{
					char[] split = {':'};
					// The value must be exactly "Type:Data", e.g. "Event:Party" gives ["Event",
					// "Party"]. Both "Event" and "a:b:c" fail the count check.
					string[] secondCheck = word[1].Split(split);
					if(secondCheck.Length != 2)
					{
						Debug.LogError("ERROR. Unlock target not valid: " + lUnlockableName + " -> " + word[1]);
						processWithoutErrors = false;
					}
					else
					{
						try
						{
							// The type is matched case-insensitively. On failure the error is
							// logged and this row does not mark the record.
							lCurrentUnlockableType = (NGameConstants.EUnlockableType)Enum.Parse(typeof(NGameConstants.EUnlockableType), secondCheck[0], true);
							lUnlockableProccessed = true;
						}
						catch
						{
							Debug.LogError("ERROR recognizing unlockable target: " + secondCheck[0] + " -> " + lUnlockableName);
							processWithoutErrors = false;
						}

						// Data is stored even if the type failed to parse.
						lCurrentUnlockableData = secondCheck[1];

						//Check if a valid event is present in the name
						if(lUnlockableProccessed == true && lCurrentUnlockableType == NGameConstants.EUnlockableType.Event)
						{
							bool found = false;
							for(int j = 0; j < aEventManager.Events.Length; j++)
							{
								bool eventDateInName = false;
								try
								{
									// An event name whose first four characters parse as an int
									// has its first six characters dropped before comparing, e.g.
									// "1234abParty" is compared as "Party". Names shorter than
									// four characters throw in Substring and are treated as having
									// no prefix.
									int q = int.Parse(aEventManager.Events[j].EventName.Substring(0, 4));
									eventDateInName = true;
								}
								catch
								{
									eventDateInName = false;
								}
								string evName = aEventManager.Events[j].EventName;
								if(eventDateInName)
									evName = evName.Substring(6);
								// This comparison is case-sensitive, unlike the uppercased one in
								// CloseCurrentSecretEndingConditions.
								if(evName == secondCheck[1])
								{
									found = true;
									break;
								}
							}
							if(found == false)
							{
								// A missing event is logged as a warning and fails the run, yet
								// the record stays marked and is still written.
								Debug.LogWarning("ERROR. Event not found for unlockable: " + secondCheck[1] + " -> " + lUnlockableName);
								processWithoutErrors = false;
							}
						}
					}
				}
			}
			else if(word[0] == ">REQUIREMENT")
			{
				//Check that the requirement has the minimum information
				if(word.Length < 2)
				{
					Debug.LogError("ERROR. Not enough data for unlockable requirement in: " + lUnlockableName);
					processWithoutErrors = false;
				}
				else
				{
					char[] split = {':'};
					string[] secondCheck = word[1].Split(split);
					// At least "Type:value" is needed here. The cases below that require exactly
					// two parts reject extra colons.
					if(secondCheck.Length < 2)
					{
						Debug.LogError("ERROR. Not enough data for unlockable requirement in: " + lUnlockableName);
						processWithoutErrors = false;
					}
					else
					{
						//Enum parse all options
						NGameConstants.EUnlockableRequirementType lEventsRequiredType = NGameConstants.EUnlockableRequirementType.EventsSeen_Vanilla;
						string lEventsRequired_Data = string.Empty;
						int lEventsRequired_IntData = 0;
						try
						{
							lEventsRequiredType = (NGameConstants.EUnlockableRequirementType)Enum.Parse(typeof(NGameConstants.EUnlockableRequirementType), secondCheck[0], true);
						}
						catch
						{
							Debug.LogError("ERROR recognizing unlockable requirement: " + secondCheck[0] + " -> " + lUnlockableName);
							processWithoutErrors = false;
						}

						switch(lEventsRequiredType)
						{
						case NGameConstants.EUnlockableRequirementType.EventsSeenWithCoven:
						case NGameConstants.EUnlockableRequirementType.EventsSeenWithHunter:
							// These types need exactly one integer after the colon and store no
							// string data.
							if(secondCheck.Length != 2)
							{
								Debug.LogError("ERROR. Not enough data for unlockable requirement " + lEventsRequiredType + " in: " + lUnlockableName);
								processWithoutErrors = false;
							}
							else
							{
								lEventsRequired_Data = string.Empty;
								try
								{
									lEventsRequired_IntData = int.Parse(secondCheck[1]);
								}
								catch
								{
									Debug.LogError("ERROR recognizing unlockable requirement (numerical data not int): " + secondCheck[1] + " -> " + lUnlockableName);
									processWithoutErrors = false;
								}
							}
							break;
						case NGameConstants.EUnlockableRequirementType.EventsSeen_Vanilla:
						case NGameConstants.EUnlockableRequirementType.SecretEndingsCount:
						case NGameConstants.EUnlockableRequirementType.BuyShopItems:
						case NGameConstants.EUnlockableRequirementType.EventsSeen_DlcST:
							// A percent sign is stripped first, e.g. "EventsSeen_Vanilla:50%"
							// stores 50. These cases don't check the part count, so anything after
							// a second colon is ignored.
							secondCheck[1] = secondCheck[1].Replace("%", string.Empty);
							try
							{
								lEventsRequired_IntData = int.Parse(secondCheck[1]);
							}
							catch
							{
								Debug.LogError("ERROR recognizing unlockable requirement " + lEventsRequiredType + " (numerical data not int): " + secondCheck[1] + " -> " + lUnlockableName);
								processWithoutErrors = false;
							}
							break;
						case NGameConstants.EUnlockableRequirementType.SecretEndingWithNpc:
						case NGameConstants.EUnlockableRequirementType.SuccessEndingWithNpc:
						case NGameConstants.EUnlockableRequirementType.SuccessOrSecretEndingWithNpc:
							if(secondCheck.Length != 2)
							{
								Debug.LogError("ERROR. Not enough data for unlockable requirement " + lEventsRequiredType + " in: " + lUnlockableName);
								processWithoutErrors = false;
							}
							else
							{
								lEventsRequired_Data = secondCheck[1].ToUpper();
								// The uppercased name must be "ALLNPCS" or appear in
								// NpcSpeakers_ALL; otherwise an error is logged but the
								// requirement is still added.
								if(lEventsRequired_Data != "ALLNPCS" && !((new List<string>(NGameConstants.GameConstants.NpcSpeakers_ALL)).Contains(lEventsRequired_Data)))
								{
									Debug.LogError("ERROR Unrecognized npc: " + secondCheck[1] + " -> " + lUnlockableName);
									processWithoutErrors = false;
								}
							}
							break;
						case NGameConstants.EUnlockableRequirementType.SpecificEventSeen:
						case NGameConstants.EUnlockableRequirementType.SpecificSecretEndingSeen:
							if(secondCheck.Length != 2)
							{
								Debug.LogError("ERROR. Not enough data for unlockable requirement " + lEventsRequiredType + " in: " + lUnlockableName);
								processWithoutErrors = false;
							}
							else
							{
								// Stored uppercased with no check that such an event or ending
								// exists.
								lEventsRequired_Data = secondCheck[1].ToUpper();
							}
							break;
						default:
							Debug.LogError("REQUIREMENT NOT SUPPORTED (update the code!): " + lEventsRequiredType + " -> " + lUnlockableName);
							processWithoutErrors = false;
							break;
						}
						// The requirement is added even after a logged error, carrying whatever
						// was set so far (defaults: empty data and 0).
						lEventsRequired.Add(new GeneralManager.CUnlockableRequirement(lEventsRequiredType, lEventsRequired_Data, lEventsRequired_IntData));
					}
				}
			}
			else if (word[0] == ">SPRITE_PATH")
			{
				//Nothing! Just continue.
			}
			else if (word[0] == ">DESCRIPTION_TEXT")
			{
				//word.Length == 2 -> text in English; word.Length == 3 -> second entry is text in Chinese
				if(word.Length < 2)
				{
					// Fewer than two columns means there is no English text, so the descriptions
					// keep their previous (reset) values.
					Debug.LogError("ERROR. Not enough data for unlockable requirement in: " + lUnlockableName);
					processWithoutErrors = false;
				}
				else
				{
					// Descriptions are stored as written, without the trimming and punctuation
					// that SetTextByLanguage applies.
					lDescriptionEnglish = word[1];
					if(word.Length >= 3)
						lDescriptionChinese = word[2];
				}
			}
		}

		//Process last unlockable
		if(lUnlockableName != string.Empty)
		{
			// The last record has no following header, so it is closed here under the same rules
			// as in the loop.
			if(lUnlockableProccessed == false)
			{
				Debug.LogError("ERROR writing unlockable condition (Unlockable target not present): " + lUnlockableName);
				processWithoutErrors = false;
			}
			else
			{
				try
				{
					CloseCurrentUnlockableConditions(ref lUnlockablesConditionsList, aEventManager, lUnlockableName,
						lCurrentUnlockableType, lCurrentUnlockableData, lEventsRequired, lSpritePath, lDescriptionEnglish, lDescriptionChinese,
						ref processWithoutErrors);
				}
				catch
				{
					Debug.LogError("ERROR writing unlockable condition. " + lUnlockableName);
					processWithoutErrors = false;
				}
			}
		}

		//Build Unlockables Conditions array
		WriteUnlockablesConditionsArray(aEventManager, lUnlockablesConditionsList);

		// The list has already been written whatever this value is; it only tells the caller
		// whether any error was logged.
		return processWithoutErrors;
	}

	/// <summary>
	/// Finds the event whose name, ignoring case and any four-digit prefix (see the unlockable
	/// check), equals the ending name. It then appends a conditions record with the lists copied
	/// into arrays. If no event matches, the index stays -1 and the record is still added.
	/// </summary>
	private void CloseCurrentSecretEndingConditions(ref List<EventManager.CSecretEndingConditions> aListToWrite, 
													EventManager aEventManager,
													string aSecretEndingName, 
													List<int> aEventsRequired, 
													List<List<NGameConstants.EEventChoiceSelected>> aChoicesNeeded,
													List<string> aNpcs,
													NGameConstants.ESecretEndingNpcRestriction aNegatedNpc,
													int aLovePoints,
													int aContinuitySuccessNeeded,
													NGameConstants.EExpansionActive lExpansion,
													ref bool aProcessWithoutErrors)
	{
		//Find event
		int eventIndex = -1;
		for (int i = 0; i < aEventManager.Events.Length; i++)
		{
			bool eventDateInName = false;
			try
			{
				int q = int.Parse(aEventManager.Events[i].EventName.Substring(0, 4));
				eventDateInName = true;
			}
			catch
			{
				eventDateInName = false;
			}
			// Both sides are uppercased, so this match ignores case.
			string evName = aEventManager.Events[i].EventName.ToUpper();
			if(eventDateInName)
				evName = evName.Substring(6);
			if(evName == aSecretEndingName.ToUpper())
			{
				eventIndex = i;
				break;
			}
		}
		// Not finding the event only logs and fails the run; the record below still gets index -1.
		if(eventIndex == -1)
		{
			Debug.LogWarning("ERROR. Secret ending Event not found! " + aSecretEndingName);
			aProcessWithoutErrors = false;
		}

		//NPC and choices needed
		int[] lEventsNeeded = new int[aEventsRequired.Count];
		// Copying into fresh arrays means later changes to the caller's lists don't reach the
		// stored record.
		for(int i = 0; i < aEventsRequired.Count; i++)
			lEventsNeeded[i] = aEventsRequired[i];

		string[] lNpcsNeeded = new string[aNpcs.Count];
		for(int i = 0; i < aNpcs.Count; i++)
			lNpcsNeeded[i] = aNpcs[i];

		// Each inner choice list gets its own new array, so the jagged result shares no list with
		// the caller.
		NGameConstants.EEventChoiceSelected[][] lChoicesNeeded = new NGameConstants.EEventChoiceSelected[aChoicesNeeded.Count][];
		for(int i = 0; i < aChoicesNeeded.Count; i++)
		{
			lChoicesNeeded[i] = new NGameConstants.EEventChoiceSelected[aChoicesNeeded[i].Count];
			for(int j = 0; j < aChoicesNeeded[i].Count; j++)
				lChoicesNeeded[i][j] = aChoicesNeeded[i][j];
		}

		//Add the secret ending to the list
		aListToWrite.Add(new EventManager.CSecretEndingConditions(aSecretEndingName, eventIndex, lEventsNeeded, lChoicesNeeded, lNpcsNeeded, aNegatedNpc,
																	aLovePoints, aContinuitySuccessNeeded, lExpansion));
	}

	/// <summary>
	/// Appends one unlockable record. The requirement list is passed through ToArray, which is why
	/// the caller can clear and reuse it for the next record.
	/// </summary>
	private void CloseCurrentUnlockableConditions(ref List<GeneralManager.CUnlockableConditions> aListToWrite,
													EventManager aEventManager,
													string aUnlockableNameId,
													NGameConstants.EUnlockableType aUnlockableType,
													string aUnlockableData,
													List<GeneralManager.CUnlockableRequirement> aEventsRequired,
													string aSpritePath,
													string aDescriptionEnglish,
													string aDescriptionChinese,
													ref bool aProcessWithoutErrors)
	{
		aListToWrite.Add(new GeneralManager.CUnlockableConditions(aUnlockableNameId, aUnlockableType, aUnlockableData, aEventsRequired.ToArray(), 
						aSpritePath, aDescriptionEnglish, aDescriptionChinese));
	}

	/// <summary>
	/// Replaces SecretEndingsConditions with an array of new instances, each built field by field
	/// from the matching list entry, so the array holds no element of the list itself.
	/// </summary>
	private void WriteSecretEndingsConditionsArray(EventManager aEventManager, List<EventManager.CSecretEndingConditions> aListToWrite)
	{
		//Build List
		aEventManager.SecretEndingsConditions = new EventManager.CSecretEndingConditions[aListToWrite.Count];
		for(int i = 0; i < aListToWrite.Count; i++)
		{
			aEventManager.SecretEndingsConditions[i] = new EventManager.CSecretEndingConditions(aListToWrite[i].cSecretEndingName,
																					aListToWrite[i].cSecretEndingIndex,
																					aListToWrite[i].cEventsRequiredIndex,
																					aListToWrite[i].cChoicesNeeded,
																					aListToWrite[i].cNpcsChosenForProm,
																					aListToWrite[i].cNpcRestriction,
																					aListToWrite[i].cLovePointsNeededWithNpc,
																					aListToWrite[i].cContinuitySuccessNeeded,
																					aListToWrite[i].cExpansion);
		}
	}

	/// <summary>
	/// Stores the gathered list as an array on the first GeneralManager that FindObjectOfType
	/// returns.
	/// </summary>
	private void WriteUnlockablesConditionsArray(EventManager aEventManager, List<GeneralManager.CUnlockableConditions> aListToWrite)
	{
		// The conditions are kept on the scene's GeneralManager, replacing whatever array it held.
		FindObjectOfType<GeneralManager>().UnlockablesConditions = aListToWrite.ToArray();
	}

	//TEST - STATS
	public void WordCount(EventManager aEventManager)
	{
	}

	/// <summary>
	/// Splits on single spaces only, so runs of spaces count as extra words: "a  b" gives 3, and an
	/// empty string gives 1.
	/// </summary>
	public int CountWords(string aText)
	{
		char[] charsToTrim = { ' ' };
		return aText.Split(charsToTrim).Length;
	}

	/// <summary>
	/// A "&gt;&gt;&gt;" row starts a challenge, and each following row until the next header is one
	/// of its text lines. Columns 2, 3 and 4 hold English, Chinese and Russian. Vanilla replaces
	/// Challenges; any other expansion appends after the existing entries.
	/// </summary>
	public void ParseChallenges(EventManager aEventManager, string aFileName, NGameConstants.EExpansionActive aExpansionToWrite)
	{
		string fullText;
		// The third argument is true only for the vanilla expansion.
		if(!InitParsing(out fullText, aFileName, aExpansionToWrite == NGameConstants.EExpansionActive.Vanilla))
		{
			Debug.LogError("Error initialising.");
			return;
		}
		string[][] dt = ConstructTextMatrix(fullText);

		List<EventManager.CTextArray> lChallengesList = new List<EventManager.CTextArray>();

		// Used twice: first to count a challenge's lines, then as the index where the next text
		// row is written.
		int lutLines = 0;
		// E.g. rows ">>>", "a", "b", ">>>", "c" give two challenges of 2 and 1 lines.
		for(int i = 0; i < dt.Length; i++)
		{
			//Challenge definition turn
			if(dt[i][0].Contains(">>>"))
			{
				//count the lines of the text frame to creat it
				lutLines = 0;
				//foreach challenge entry
				for(int j = i + 1; j < dt.Length; j++)
				{
					//if its a challenge entry
					if(!dt[j][0].Contains(">>>"))
					{
						// Counting stops at the next row whose first column contains ">>>", which
						// is the same test the outer loop uses, so the count matches the rows
						// written below.
						lutLines++;
					}
					//if its anything else
					else
						break;
				}

				//create the challenge text, with the specified number of lines
				EventManager.CTextArray lTextLine = new EventManager.CTextArray();
				// The array is sized exactly to the counted rows, so the writes below stay in
				// range.
				lTextLine.TextLines = new NGameConstants.TextLangDictionary[lutLines];
				
				lChallengesList.Add(lTextLine);
				// Reset so the text rows that follow fill from index 0.
				lutLines = 0;
			}
			//Challenge text lines turn
			else if(lChallengesList.Count > 0)
			{
				// Writes into the most recent challenge at the running line index.
				lChallengesList[lChallengesList.Count - 1].TextLines[lutLines] = new NGameConstants.TextLangDictionary();

				for(int j = 0; j < (int)NGameConstants.ELanguage.COUNT; j++)
				{
					// Every language up to ELanguage.COUNT gets an empty entry, so languages that
					// SetTextByLanguage doesn't set still have one.
					lChallengesList[lChallengesList.Count - 1].TextLines[lutLines].Add((NGameConstants.ELanguage)j, string.Empty);
				}
				// A text row needs at least three columns; the second column is not read, and
				// Chinese and Russian default to empty.
				SetTextByLanguage(ref lChallengesList[lChallengesList.Count - 1].TextLines[lutLines], dt[i][2], dt[i].Length >= 4 ? dt[i][3] : string.Empty,
									dt[i].Length >= 5 ? dt[i][4] : string.Empty);

				lutLines++;
			}
			else
			{
				// Text rows before any header have no challenge to go into, so they are logged and
				// skipped.
				Debug.LogError("ERROR! Incomplete challenge");
				continue;
			}
		}

		if(aExpansionToWrite == NGameConstants.EExpansionActive.Vanilla)
		{
			//Construct Challenges array
			aEventManager.Challenges = new EventManager.CTextArray[lChallengesList.Count];

			//Write list
			for(int i = 0; i < lChallengesList.Count; i++)
				aEventManager.Challenges[i] = lChallengesList[i];
			// Index of the last vanilla challenge, or -1 when the file had none.
			aEventManager.LastVanillaChallenge = lChallengesList.Count - 1;
		}
		else
		{
			//save vanilla challenges in a temporary array
			EventManager.CTextArray[] vanillaChallenges = new EventManager.CTextArray[aEventManager.Challenges.Length];
			// Expects Challenges filled by an earlier vanilla pass. The wrappers are new, but each
			// text dictionary is the same object as before.
			for(int i = 0; i < aEventManager.Challenges.Length; i++)
			{
				vanillaChallenges[i] = new EventManager.CTextArray();
				vanillaChallenges[i].TextLines = new NGameConstants.TextLangDictionary[aEventManager.Challenges[i].TextLines.Length];
				for(int j = 0; j < aEventManager.Challenges[i].TextLines.Length; j++)
				{
					vanillaChallenges[i].TextLines[j] = aEventManager.Challenges[i].TextLines[j];
				}
			}

			//Make array bigger
			aEventManager.Challenges = new EventManager.CTextArray[aEventManager.Challenges.Length + lChallengesList.Count];

			//Put vanilla challenges back into array
			for(int i = 0; i < vanillaChallenges.Length; i++)
			{
				// Vanilla entries keep their indices, so LastVanillaChallenge stays correct.
				aEventManager.Challenges[i] = vanillaChallenges[i];
			}

			//Put challenges into array
			for(int i = vanillaChallenges.Length; i < aEventManager.Challenges.Length; i++)
			{
				// New entries follow the vanilla ones, e.g. 5 vanilla plus 3 new fill indices 5 to
				// 7 from list positions 0 to 2.
				aEventManager.Challenges[i] = lChallengesList[i - vanillaChallenges.Length];
			}
		}
	}

	/// <summary>
	/// Each row whose first column contains "&gt;" is one award. "&gt;PLAYERAWARD" takes its type
	/// from column 1, and "&gt;NPCAWARD" takes "Character" or "Character_Type". Text comes from
	/// columns 2 to 4. Vanilla replaces Awards; other expansions append.
	/// </summary>
	public void ParseAwards(EventManager aEventManager, string aFileName, NGameConstants.EExpansionActive aExpansionToWrite)
	{
		string fullText;
		if(!InitParsing(out fullText, aFileName, aExpansionToWrite == NGameConstants.EExpansionActive.Vanilla))
		{
			Debug.LogError("Error initialising.");
			return;
		}
		string[][] dt = ConstructTextMatrix(fullText);

		List<EventManager.CAward> lAwardsList = new List<EventManager.CAward>();
		for(int i = 0; i < dt.Length; i++)
		{
			//Award definition
			if(dt[i][0].Contains(">"))
			{
				EventManager.CAward lAwardEntry = new EventManager.CAward();
				lAwardEntry.TextLines = new NGameConstants.TextLangDictionary();

				switch(dt[i][0].ToUpper())
				{
				case ">PLAYERAWARD":
					//word[1] is just the award type
					lAwardEntry.CharacterRelated = string.Empty;
					// Player award types are uppercased; NPC award types below are not.
					lAwardEntry.AwardType = dt[i][1].ToUpper();
					break;
				case ">NPCAWARD":
					//word[1] is the character related, optionally followed by an "_" and the award type
					char[] split = {'_'};
					// E.g. "NAME_KISS" splits into ["NAME", "KISS"]. Split always returns at least
					// one piece, so only a value with more than two pieces fails the check.
					string[] lResultOfSplit = dt[i][1].Split(split);
					if(lResultOfSplit.Length >= 1 && lResultOfSplit.Length <= 2)
					{
						bool lNpcFound = false;
						for(int j = 0; j < NGameConstants.GameConstants.LovableNpcs_ALL.Length; j++)
						{
							// The uppercased character must match an entry of LovableNpcs_ALL
							// exactly.
							if(lResultOfSplit[0].ToUpper() == NGameConstants.GameConstants.LovableNpcs_ALL[j])
							{
								lNpcFound = true;
								break;
							}
						}
						if(lNpcFound)
						{
							// If no match is found, CharacterRelated is left unset, but the award
							// is still added below.
							lAwardEntry.CharacterRelated = lResultOfSplit[0].ToUpper();
						}
						else
							Debug.LogError("ERROR! Invalid npc award character: " + dt[i][1]);

						if(lResultOfSplit.Length == 1)
						{
							lAwardEntry.AwardType = string.Empty;
						}
						else if(lResultOfSplit.Length == 2)
						{
							lAwardEntry.AwardType = lResultOfSplit[1];
						}
					}
					else
						Debug.LogError("ERROR! Invalid npc award character: " + dt[i][1]);
					break;
				default:
					// Unknown tags are logged, yet the entry still gets text and is added to the
					// list.
					Debug.LogError("ERROR! Unrecognized award type: " + dt[i][0]);
					break;
				}

				for(int j = 0; j < (int)NGameConstants.ELanguage.COUNT; j++)
				{
					lAwardEntry.TextLines.Add((NGameConstants.ELanguage)j, string.Empty);
				}
				// Needs at least three columns, as challenge rows do.
				SetTextByLanguage(ref lAwardEntry.TextLines, dt[i][2], dt[i].Length >= 4 ? dt[i][3] : string.Empty, dt[i].Length >= 5 ? dt[i][4] : string.Empty);

				lAwardsList.Add(lAwardEntry);
			}
		}

		if(aExpansionToWrite == NGameConstants.EExpansionActive.Vanilla)
		{
			//Construct Awards array
			aEventManager.Awards = new EventManager.CAward[lAwardsList.Count];

			//Write list
			for(int i = 0; i < lAwardsList.Count; i++)
				aEventManager.Awards[i] = lAwardsList[i];
			// Index of the last vanilla award, or -1 when the file had none.
			aEventManager.LastVanillaAward = lAwardsList.Count - 1;
		}
		else
		{
			//save vanilla awards in a temporary array
			EventManager.CAward[] vanillaAwards = new EventManager.CAward[aEventManager.Awards.Length];
			for(int i = 0; i < aEventManager.Awards.Length; i++)
			{
				vanillaAwards[i] = new EventManager.CAward();
				vanillaAwards[i].TextLines = aEventManager.Awards[i].TextLines;
				vanillaAwards[i].CharacterRelated = aEventManager.Awards[i].CharacterRelated;
				vanillaAwards[i].AwardType = aEventManager.Awards[i].AwardType;
			}

			//Make array bigger
			aEventManager.Awards = new EventManager.CAward[aEventManager.Awards.Length + lAwardsList.Count];

			//Put vanilla awards back into array
			for(int i = 0; i < vanillaAwards.Length; i++)
			{
				// Vanilla awards keep their indices, so LastVanillaAward stays correct.
				aEventManager.Awards[i] = vanillaAwards[i];
			}

			//Put awards into array
			for(int i = vanillaAwards.Length; i < aEventManager.Awards.Length; i++)
			{
				// New awards fill the slots after the vanilla ones in file order.
				aEventManager.Awards[i] = lAwardsList[i - vanillaAwards.Length];
			}
		}
	}

	/// <summary>
	/// Writes one entry per language. English goes through RemoveSpacesAtStart,
	/// SetFirstLetterToUppercase and CheckAddFinalPoint; Chinese only through RemoveSpacesAtStart;
	/// Russian through RemoveSpacesAtStart and CheckAddFinalPoint. Empty input is stored as an
	/// empty string untouched.
	/// </summary>
	private void SetTextByLanguage(ref NGameConstants.TextLangDictionary aTextDict, string aText_English, string aText_Chinese, string aText_Russian)
	{
		if(aText_English.Length > 0)
		{
			RemoveSpacesAtStart(ref aText_English);
			SetFirstLetterToUppercase(ref aText_English);
			CheckAddFinalPoint(ref aText_English);
			aTextDict[NGameConstants.ELanguage.English] = aText_English;
		}
		else
			aTextDict[NGameConstants.ELanguage.English] = string.Empty;

		if(aText_Chinese.Length > 0)
		{
			RemoveSpacesAtStart(ref aText_Chinese);
			aTextDict[NGameConstants.ELanguage.Chinese] = aText_Chinese;
		}
		else
			aTextDict[NGameConstants.ELanguage.Chinese] = string.Empty;

		if(aText_Russian.Length > 0)
		{
			RemoveSpacesAtStart(ref aText_Russian);
			CheckAddFinalPoint(ref aText_Russian);
			aTextDict[NGameConstants.ELanguage.Russian] = aText_Russian;
		}
		else
			aTextDict[NGameConstants.ELanguage.Russian] = string.Empty;
	}


	//Helper functionalities

	public void GenerateEventsStatisticReport(EventManager aEventManager)
	{
		// Report lines are gathered here, then written to the file and, if non-empty, to the
		// console at the end.
		List<string> lStringsToWrite = new List<string>();

		//1. Events Count
		Dictionary<NGameConstants.EEventType, int> lTypesCount = new Dictionary<NGameConstants.EEventType, int>();

		//1. Events count by Npc
		Dictionary<string, Dictionary<NGameConstants.EEventType, int>> lCountByNpc = new Dictionary<string, Dictionary<NGameConstants.EEventType, int>>();

		//2. Choice/Stats count
		Dictionary<NGameConstants.EStat, int> lStatsRequiredInChoices = new Dictionary<NGameConstants.EStat, int>();
		// Counts per unordered pair of the two stats an event's choices require, keyed by enum
		// names joined with "+".
		Dictionary<string, int> lStatsPairsParsed = new Dictionary<string, int>();

		//3. Stats modification count
		Dictionary<NGameConstants.EStat, int> lStatsModificationTimes_Pos = new Dictionary<NGameConstants.EStat, int>();
		Dictionary<NGameConstants.EStat, int> lStatsModificationHowMuch_Pos = new Dictionary<NGameConstants.EStat, int>();
		Dictionary<NGameConstants.EStat, int> lStatsModificationTimes_Neg = new Dictionary<NGameConstants.EStat, int>();
		Dictionary<NGameConstants.EStat, int> lStatsModificationHowMuch_Neg = new Dictionary<NGameConstants.EStat, int>();

		//Start reading through all events
		for(int i = 1; i < aEventManager.Events.Length; i++)
		{
			// Index 0 of Events is skipped here and in the reported total.
			EventManager.CEventFlow lEvent = aEventManager.Events[i];

			//Stat 1. Events by Type
			int lCurrentCount;
			// Usual counting pattern: increment if the key exists, otherwise add it with 1.
			if(lTypesCount.TryGetValue(lEvent.EventType, out lCurrentCount))
				lTypesCount[lEvent.EventType] = lCurrentCount + 1;
			else
				lTypesCount.Add(lEvent.EventType, 1);
			// Logs every event name read.
			Debug.Log(":::: " + lEvent.EventName);		//shows all events count after debug

			//Stat 2. Events by Npc
			if(	lEvent.EventType != NGameConstants.EEventType.Standard &&
				lEvent.EventType != NGameConstants.EEventType.Special)
			{
				// Standard and special events are not counted per character.
				List<string> loNpcs = aEventManager.GetAllLoversForEvent(lEvent);
				// Each name returned for the event gets this event's type counted under that name.
				for(int j = 0; j < loNpcs.Count; j++)
				{
					Dictionary<NGameConstants.EEventType, int> lNpcTypesDict;
					if(lCountByNpc.TryGetValue(loNpcs[j], out lNpcTypesDict))
					{
						//Is the npc's exist
						if(lCountByNpc[loNpcs[j]].TryGetValue(lEvent.EventType, out lCurrentCount))
							lCountByNpc[loNpcs[j]][lEvent.EventType] = lCurrentCount + 1;
						//Does not exist yet
						else
							lCountByNpc[loNpcs[j]].Add(lEvent.EventType, 1);
					}
					else		//Does not exist, yet
					{
						Dictionary<NGameConstants.EEventType, int> lDict = new Dictionary<NGameConstants.EEventType, int>();
						lDict.Add(lEvent.EventType, 1);
						lCountByNpc.Add(loNpcs[j], lDict);
					}
				}
			}

			//Stat 2. Stats required in choices count
			if(	lEvent.EventType != NGameConstants.EEventType.Standard &&
				lEvent.EventType != NGameConstants.EEventType.Special &&
				lEvent.EventType != NGameConstants.EEventType.Cafeteria)
			{
				//2.a individual stats
				if(lStatsRequiredInChoices.TryGetValue(lEvent.StatRequired_Option1, out lCurrentCount))
					lStatsRequiredInChoices[lEvent.StatRequired_Option1] = lCurrentCount + 1;
				else
					lStatsRequiredInChoices.Add(lEvent.StatRequired_Option1, 1);

				// Both options are counted, so each counted event adds two to this table.
				if(lStatsRequiredInChoices.TryGetValue(lEvent.StatRequired_Option2, out lCurrentCount))
					lStatsRequiredInChoices[lEvent.StatRequired_Option2] = lCurrentCount + 1;
				else
					lStatsRequiredInChoices.Add(lEvent.StatRequired_Option2, 1);

				//2.b stat pairings
				if(lStatsPairsParsed.Count == 0)
				{
					// The 15 keys are seeded on the first counted event, so the table prints in
					// this order and only these pairs can be counted.
					lStatsPairsParsed.Add("Smarts+Boldness", 0);
					lStatsPairsParsed.Add("Smarts+Creativity", 0);
					lStatsPairsParsed.Add("Smarts+Charm", 0);
					lStatsPairsParsed.Add("Smarts+Fun", 0);
					lStatsPairsParsed.Add("Smarts+Money", 0);
					lStatsPairsParsed.Add("Boldness+Creativity", 0);
					lStatsPairsParsed.Add("Boldness+Charm", 0);
					lStatsPairsParsed.Add("Boldness+Fun", 0);
					lStatsPairsParsed.Add("Boldness+Money", 0);
					lStatsPairsParsed.Add("Creativity+Charm", 0);
					lStatsPairsParsed.Add("Creativity+Fun", 0);
					lStatsPairsParsed.Add("Creativity+Money", 0);
					lStatsPairsParsed.Add("Charm+Fun", 0);
					lStatsPairsParsed.Add("Charm+Money", 0);
					lStatsPairsParsed.Add("Fun+Money", 0);
				}
				// Both orders are tried, e.g. Charm then Smarts misses "Charm+Smarts" but hits
				// "Smarts+Charm". A pair matching neither key, such as one stat twice, is not
				// counted.
				string lPair = lEvent.StatRequired_Option1 + "+" + lEvent.StatRequired_Option2;
				string lPairChange = lEvent.StatRequired_Option2 + "+" + lEvent.StatRequired_Option1;
				if(lStatsPairsParsed.TryGetValue(lPair, out lCurrentCount))
					lStatsPairsParsed[lPair] = lCurrentCount + 1;
				else if(lStatsPairsParsed.TryGetValue(lPairChange, out lCurrentCount))
					lStatsPairsParsed[lPairChange] = lCurrentCount + 1;
			}

			//Stat 6. Stats modification count
			if(lEvent.EventType != NGameConstants.EEventType.Standard)
			{
				// Standard events are skipped. Every scene's English text is scanned twice, once
				// for raises and once for drops.
				for(int j = 0; j < lEvent.EventScenes.Length; j++)
				{
					DetectStatPatterns(lEvent.EventScenes[j].Text[NGameConstants.ELanguage.English], true, ref lStatsModificationTimes_Pos, ref lStatsModificationHowMuch_Pos);
					DetectStatPatterns(lEvent.EventScenes[j].Text[NGameConstants.ELanguage.English], false, ref lStatsModificationTimes_Neg, ref lStatsModificationHowMuch_Neg);
				}
			}
		}

		//Write Report
		lStringsToWrite.Add("****** EVENTS STATISTIC REPORT ******");
		// Minus one because index 0 was skipped in the loop.
		lStringsToWrite.Add("Events count: " + (aEventManager.Events.Length - 1));
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add(string.Empty);

		//1 Events by type
		lStringsToWrite.Add("--- Events by type: ---");
		lStringsToWrite.Add(string.Empty);
		// Printed in the dictionary's enumeration order.
		foreach(KeyValuePair<NGameConstants.EEventType, int> i in lTypesCount)
		{
			lStringsToWrite.Add("- " + i.Key + " :: " + i.Value);
		}

		//2 Events by type per Npc
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add("--- Npcs present in events: ---");
		lStringsToWrite.Add(string.Empty);

		// NPC sections follow the LovableNpcs_ALL order; names that aren't in that list are never
		// printed.
		for(int i = 0; i < NGameConstants.GameConstants.LovableNpcs_ALL.Length; i++)
		{
			foreach(KeyValuePair<string, Dictionary<NGameConstants.EEventType, int>> j in lCountByNpc)
			{
				if(j.Key == NGameConstants.GameConstants.LovableNpcs_ALL[i])
				{
					lStringsToWrite.Add(string.Empty);
					lStringsToWrite.Add(string.Empty);
					// The second blank line is a placeholder, overwritten below with the name and
					// total once the per-type lines are summed, so the total heads its section.
					int lIndexToFillTotalText = lStringsToWrite.Count - 1;
					int lTotal_NPC = 0;
					foreach(KeyValuePair<NGameConstants.EEventType, int> k in j.Value)
					{
						lStringsToWrite.Add(k.Key + ": " + k.Value);
						lTotal_NPC += k.Value;
					}
					lStringsToWrite[lIndexToFillTotalText] = "- " + j.Key + " :: TOTAL: " + lTotal_NPC;
					break;
				}
			}
		}

		//Stat 2 Stats required in choices
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add("--- Stats required in choices: ---");
		lStringsToWrite.Add(string.Empty);
		// Prints only EStat values 0 through 5, in that order; other values are left out.
		for(int l = 0; l <= 5; l++)		//this is to guarantee order from 0 - 5
		{
			foreach(KeyValuePair<NGameConstants.EStat, int> i in lStatsRequiredInChoices)
			{
				if(i.Key == (NGameConstants.EStat)l)
				{
					lStringsToWrite.Add("- " + i.Key + " : " + i.Value + " times");
					break;
				}
			}
		}

		//Stat 2 Stats required pairings
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add("--- Stats pairings in choices: ---");
		lStringsToWrite.Add(string.Empty);
		foreach(KeyValuePair<string, int> i in lStatsPairsParsed)
		{
			lStringsToWrite.Add("- " + i.Key + " : " + i.Value + " times");
		}
		
		//Stat 6. Stats modification report (how many times per stat, and how many points total)
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add("--- Stats modification: ---");
		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add("-- Raise --");
		lStringsToWrite.Add(string.Empty);
		for(int l = 0; l <= 5; l++)		//this is to guarantee order from 0 - 5
		{
			foreach(KeyValuePair<NGameConstants.EStat, int> i in lStatsModificationTimes_Pos)
			{
				if(i.Key == (NGameConstants.EStat)l)
				{
					lStringsToWrite.Add("- " + i.Key + " : " + i.Value + " times");
					break;
				}
			}
		}

		lStringsToWrite.Add(string.Empty);
		for(int l = 0; l <= 5; l++)		//this is to guarantee order from 0 - 5
		{
			foreach(KeyValuePair<NGameConstants.EStat, int> i in lStatsModificationHowMuch_Pos)
			{
				if(i.Key == (NGameConstants.EStat)l)
				{
					lStringsToWrite.Add("- " + i.Key + " : " + i.Value + " points");
					break;
				}
			}
		}

		lStringsToWrite.Add(string.Empty);
		lStringsToWrite.Add("-- Drop --");
		lStringsToWrite.Add(string.Empty);
		for(int l = 0; l <= 5; l++)		//this is to guarantee order from 0 - 5
		{
			foreach(KeyValuePair<NGameConstants.EStat, int> i in lStatsModificationTimes_Neg)
			{
				if(i.Key == (NGameConstants.EStat)l)
				{
					lStringsToWrite.Add("- " + i.Key + " : " + i.Value + " times");
					break;
				}
			}
		}

		lStringsToWrite.Add(string.Empty);
		for(int l = 0; l <= 5; l++)		//this is to guarantee order from 0 - 5
		{
			foreach(KeyValuePair<NGameConstants.EStat, int> i in lStatsModificationHowMuch_Neg)
			{
				if(i.Key == (NGameConstants.EStat)l)
				{
					// Drop amounts are stored as positive numbers, so the minus sign is added
					// here.
					lStringsToWrite.Add("- " + i.Key + " : -" + i.Value + " points");
					break;
				}
			}
		}

		string lPathAddition = string.Empty;
		lPathAddition = "../";

		// Written beside the project's data folder under a day-month-year name; the second
		// argument false overwrites any report with the same name.
		System.IO.StreamWriter file = new System.IO.StreamWriter(Application.dataPath + "/" + lPathAddition + "EventsStatisticReport_" + DateTime.Now.ToString("dd-MM-yy") + ".txt", false);
		for(int i = 0; i < lStringsToWrite.Count; i++)
		{
			file.WriteLine(lStringsToWrite[i]);
			// Every line goes to the file, but blank lines are kept out of the console.
			if(lStringsToWrite[i] != string.Empty)
				Debug.Log(lStringsToWrite[i]);
		}
		file.Close();
	}

	//Secondaries
	private void DetectStatPatterns(string aText, bool aPositiveOrNegative, ref Dictionary<NGameConstants.EStat, int> aStatsModTimes, ref Dictionary<NGameConstants.EStat, int> aStatsModHowMuch)
	{
		// Finds patterns of sign, digits, one space, then a run of uppercase letters. E.g. "gain
		// +3 CHARM now" yields amount 3 and name "CHARM", which is parsed case-insensitively as an
		// EStat. Only amounts 1 to 9 add to the count table (one more occurrence) and the points
		// table (the amount).
		List<int> loIndexesOfStatModsFound = new List<int>();
		List<int> loIndexesSpan = new List<int>();

		int lIndex = 0;
		int lIndexOfStatEffect = -1;
		do
		{
			//search for plus or minus signs
			string lRef = aPositiveOrNegative == true ? "+" : "-";
			// Only the sign chosen by aPositiveOrNegative is searched in this pass.
			lIndexOfStatEffect = aText.IndexOf(lRef, lIndex);
			if(lIndexOfStatEffect != -1)		//we found a stat effect
			{
				bool lFoundCandidate = false;
				// Offset 1 skips the sign itself, so digit reading starts on the next character.
				int lOffsetWhileChecking = 1;		//start with zero locally inside the if, instead of iterating in the for

				//get numerical values
				string lNumber = string.Empty;
				while(	lIndexOfStatEffect + lOffsetWhileChecking < aText.Length &&
						char.IsNumber(aText[lIndexOfStatEffect + lOffsetWhileChecking]))
				{
					lNumber += aText[lIndexOfStatEffect + lOffsetWhileChecking];

					lFoundCandidate = true;
					lOffsetWhileChecking++;
				}

				//check that we aren't just reading something else
				if(lFoundCandidate)
				{
					// The digits must be followed by a space, so "+3," or a number at the end of
					// the text is not a candidate.
					if( lIndexOfStatEffect + lOffsetWhileChecking >= aText.Length ||
						aText[lIndexOfStatEffect + lOffsetWhileChecking] != ' ')
					{
						lFoundCandidate = false;
					}
				}

				//read stat name
				string lStatName = string.Empty;
				if(lFoundCandidate)
				{
					// Steps over the space to the first letter of the stat name.
					lOffsetWhileChecking++;		//jump one character, to arrive at stat name
					lFoundCandidate = false;
					//read until we stop finding uppercase chars
					while(	lIndexOfStatEffect + lOffsetWhileChecking < aText.Length &&
							char.IsUpper(aText[lIndexOfStatEffect + lOffsetWhileChecking]))
					{
						lStatName += aText[lIndexOfStatEffect + lOffsetWhileChecking];

						lFoundCandidate = true;
						lOffsetWhileChecking++;
					}
				}
				
				if(lFoundCandidate)
				{
					//register index
					loIndexesOfStatModsFound.Add(lIndexOfStatEffect);
					//register span
					loIndexesSpan.Add(lOffsetWhileChecking - 1);

					//data gathering
					NGameConstants.EStat lStat = (NGameConstants.EStat)Enum.Parse(typeof(NGameConstants.EStat), lStatName, true);
					int lAmount = int.Parse(lNumber);
					// Amounts of 0 or 10 and above are matched but not counted, e.g. "+12 FUN"
					// adds nothing.
					if(lAmount > 0 && lAmount < 10)
					{
						//if stat already found in dictionary
						int lCurrentCount;
						if(aStatsModTimes.TryGetValue(lStat, out lCurrentCount))
						{
							aStatsModTimes[lStat] = lCurrentCount + 1;
						}
						//new stat for dictionary
						else
						{
							aStatsModTimes.Add(lStat, 1);
						}

						//how much has the stat been modified
						if(aStatsModHowMuch.TryGetValue(lStat, out lCurrentCount))
						{
							aStatsModHowMuch[lStat] = lCurrentCount + lAmount;
						}
						//new entry
						else
						{
							aStatsModHowMuch.Add(lStat, lAmount);
						}
					}
				}

				//get text index
				lIndex = lIndexOfStatEffect + 1;
				if(lIndex >= aText.Length)
					break;
			}
		} 
		while(lIndexOfStatEffect != -1);
	}
}
