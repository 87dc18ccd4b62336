/*
 * Reads tab-separated event scripts from the folder above the Assets folder, turns them into rows
 * of cells, and writes the parsed events into an EventManager's Events array. The Safe_ entry
 * points wrap each job in exception handling that removes leftover EventManager components. Check
 * methods build into a temporary EventManager added to the same GameObject, filled with copies of
 * the existing events, and destroy it afterwards. Write methods first run that check silently and
 * only then rebuild the live manager. Standard events go in from index 1 in a fixed location and
 * colour order; other events are built in a vanilla pass and then a DlcST pass, followed by a
 * continuity check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using NGameConstants;
using UnityEngine.SceneManagement;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
	private string[] mLargeSpeakers = { "COACH", "COVEN", "WOLFPACK", "DAHLIA", "CULT" };
    /// <summary>
    /// First-column labels skipped when counting how many scenes a standard event needs, so rows
    /// carrying them do not reserve a scene slot.
    /// </summary>
    private string[] mCommandsToExcludeForNewScene = { "CHOICE_OPTION2", "OPTION1_SUCCESS", "OPTION1_FAILURE", "OPTION2_SUCCESS", "OPTION2_FAILURE" };
	/// <summary>
	/// Full path of the .tsv file InitParsing actually opened, including a fallback file; the
	/// standard build shows it in its final log.
	/// </summary>
	private string mLastFileNameUsed = string.Empty;

	#region Checker/Parser
	/// <summary>
	/// Reset to -1 at the start of every parse in InitParsing.
	/// </summary>
	private int mOptionSceneIndex = -1;
	/// <summary>
	/// Recreated empty before each set of build passes, so nothing from a previous check or write
	/// carries into the next one.
	/// </summary>
	private Dictionary<string, string[]> mContinuitiesBuffer;

	/// <summary>
	/// Handles parsing of the tsv file. Reads all lines, validate path.
	/// In the DEBUG_EventsChecker scene, when the default file can't be opened, any other .tsv found is opened instead.
	/// </summary>
	private bool InitParsing(out string lAllLines, string aTsvFileName, bool aEmptyFileIsError)
	{
		// The out text starts empty, so every early failure return hands callers an empty string
		// rather than a leftover value.
		lAllLines = string.Empty;
		mOptionSceneIndex = -1;

		StreamReader lTsvFile = null;

		string lFileName_Events = string.Empty;


		// The relative segment points one folder above Application.dataPath; a request for
		// events_standard opens dataPath + "/../events_standard.tsv".
		lFileName_Events = "../";

		string lPath = Application.dataPath + "/" + lFileName_Events + aTsvFileName + ".tsv";

		try
		{
			// The file is decoded as UTF8; on success the path is remembered for the conclusion
			// logs.
			lTsvFile = new StreamReader(lPath, Encoding.UTF8);
			mLastFileNameUsed = lPath;
		}
		catch (Exception e)
		{
		    // Outside the DEBUG_EventsChecker scene a missing file ends the parse; inside it, the
		    // code falls back to scanning the same folder for another .tsv file.
		    if (SceneManager.GetActiveScene().name != "DEBUG_EventsChecker")
		    { 
			    Debug.LogError("ERROR opening file! File not found: " + lPath + " :: " + e);
                if (lTsvFile != null)
			        lTsvFile.Close();
			    return false;
		    }

            List<string> tsvFilesFound = new List<string>();
            // Keeps each file whose text from the last dot onward is exactly ".tsv"; the
            // comparison is case-sensitive.
            string[] allfiles = Directory.GetFiles(Application.dataPath + "/" + lFileName_Events);
            foreach (string file in allfiles)
            {
                if (file.Substring(file.LastIndexOf('.')) == ".tsv")
                    tsvFilesFound.Add(file);
            }


            if (tsvFilesFound.Count == 0)
            {
                Debug.LogError("ERROR opening file! No .tsv File found: " + lPath + " ::: " + e);
                if (lTsvFile != null)
			        lTsvFile.Close();
			    return false;
            }

            string fileToOpen = string.Empty;
            if (tsvFilesFound.Count == 1)
            {
                fileToOpen = tsvFilesFound[0];
            }
            else
            {
                // With several candidates the first one found is the default. A request whose name
                // contains lowercase "standard" prefers the first path containing STANDARD in any
                // case, and any other request prefers the first path without it. For example, with
                // a_events.tsv and Events_Standard.tsv present, asking for events_standard picks
                // the second file and asking for events picks the first.
                fileToOpen = tsvFilesFound[0];
                if (aTsvFileName.Contains("standard"))
                {
                    for (int ii = 0; ii < tsvFilesFound.Count; ii++)
                    {
                        if (tsvFilesFound[ii].ToUpper().Contains("STANDARD"))
                        {
                            fileToOpen = tsvFilesFound[ii];
                            break;
                        }
                    }
                }
                else
                {
                    for (int ii = 0; ii < tsvFilesFound.Count; ii++)
                    {
                        if (!tsvFilesFound[ii].ToUpper().Contains("STANDARD"))
                        {
                            fileToOpen = tsvFilesFound[ii];
                            break;
                        }
                    }
                }
            }

            // The warning names the file actually chosen, so the log shows which script was
            // checked in place of the requested one.
            Debug.LogWarning("Default name not found (" + aTsvFileName + "), checking file: <b>" + fileToOpen + "</b> ...");
            try
            {
                lTsvFile = new StreamReader(fileToOpen, Encoding.UTF8);
                lPath = fileToOpen;
                mLastFileNameUsed = lPath;
            }
            catch (Exception e2)
            {
                Debug.LogError("ERROR opening file! File not found: " + e2 + " :: also could not open found file: " + e);
                if (lTsvFile != null)
                    lTsvFile.Close();
                return false;
            }
        }


        string line;
		// Lines that are empty or hold only whitespace are dropped, and the rest are joined with
		// single newlines; the trailing newline is cut afterwards so later splitting yields no
		// empty final row.
		while ((line = lTsvFile.ReadLine()) != null)
		{
			if (line.Trim() == string.Empty)
			{
				continue;
			}

			lAllLines = lAllLines + line + "\n";
		}
		lTsvFile.Close();
		if (lAllLines.Length > 0)
			lAllLines = lAllLines.Substring(0, lAllLines.Length - 1);


		// Removes the listed character from both ends of the whole text before the empty test, so
		// a file holding only that character counts as empty.
		char[] _trimable = { '�' };
		lAllLines = lAllLines.Trim(_trimable);

		// Empty text is an error only when aEmptyFileIsError is set; otherwise success is returned
		// with empty text and none of the normalisation below runs.
		if (lAllLines.Length == 0)
		{
			if (aEmptyFileIsError)
			{
				Debug.LogError("ERROR! File Empty");
				return false;
			}
			return true;
		}

		GameConstants.FormatStringCorrectly(ref lAllLines);

		// Stripping the leading > turns the option labels into plain first-column labels instead
		// of commands, which is how the > tests in BuildStandardEvents and its scene counter tell
		// them apart.
		lAllLines = lAllLines.Replace(">CHOICE_OPTION1", "CHOICE_OPTION1");
		lAllLines = lAllLines.Replace(">CHOICE_OPTION2", "CHOICE_OPTION2");
		lAllLines = lAllLines.Replace(">OPTION1_SUCCESS" , "OPTION1_SUCCESS");
		lAllLines = lAllLines.Replace(">OPTION2_SUCCESS" , "OPTION2_SUCCESS");
		// The short forms are matched together with their tab, so an already complete
		// OPTION1_FAILURE is left alone. Because this runs before the > strip below,
		// ">OPTION1_FAIL\t" first becomes ">OPTION1_FAILURE\t" and then "OPTION1_FAILURE\t".
		lAllLines = lAllLines.Replace("OPTION1_FAIL\t" , "OPTION1_FAILURE\t");
		lAllLines = lAllLines.Replace(">OPTION1_FAILURE" , "OPTION1_FAILURE");
		lAllLines = lAllLines.Replace("OPTION2_FAIL\t" , "OPTION2_FAILURE\t");
		lAllLines = lAllLines.Replace(">OPTION2_FAILURE" , "OPTION2_FAILURE");

		// LOCATION_FORCED is read under the name BACKGROUND_FORCED; the > is kept so the row stays
		// a command.
		lAllLines = lAllLines.Replace(">LOCATION_FORCED", ">BACKGROUND_FORCED");


		// The stat rewrite runs only after the option labels and command names have been
		// normalised.
		lAllLines = FixStatModificators(lAllLines);

        // Drops any newline characters at the very start, so the first row of the matrix holds
        // content.
        while (lAllLines[0] == '\n')
        { 
		    lAllLines = lAllLines.Substring(1, lAllLines.Length - 1);
        }

        return true;
	}

	/// <summary>
	/// Converts the tsv string in a string matrix of event lines/parameters
	/// </summary>
	private string[][] ConstructTextMatrix(string aAllLines)
	{
		char[] lSeparatorLines = { '\n' };

		// Rows are split on newline and cells on tab, so "A\t\tB" gives the three cells "A", ""
		// and "B", and rows can differ in width.
		string[] lAllLinesAndSeps = aAllLines.Split(lSeparatorLines);

		List<string[]> lFixedLines = new List<string[]>();


		char[] lSeparator = { '\t' };
		for (int i = 0; i < lAllLinesAndSeps.Length; i++)
		{
			string[] lLineAndSeps = lAllLinesAndSeps[i].Split(lSeparator);

			for (int j = 0; j < lLineAndSeps.Length; j++)
			{
				lLineAndSeps[j] = lLineAndSeps[j].Replace("\t", string.Empty);
			}

			// A row is kept only if at least one cell is non-empty; a line of just "\t\t" yields
			// three empty cells and is dropped.
			bool lAllSeps = true;
			for (int j = 0; j < lLineAndSeps.Length; j++)
			{
				if (lLineAndSeps[j] != string.Empty)
				{
					lAllSeps = false;
					break;
				}
			}

			if (!lAllSeps)
				lFixedLines.Add(lLineAndSeps);
		}

		// Kept rows are copied into a jagged array in their original order.
		string[][] lMatrix = new string[lFixedLines.Count][];
		for (int i = 0; i < lFixedLines.Count; i++)
		{
			lMatrix[i] = lFixedLines[i];
		}

		return lMatrix;
	}

	#endregion

	#region Safeties (for when pressing the button)

    /// <summary>
    /// Entry point for the standard-event check; if anything throws, the temporary EventManager the
    /// check may have left on the GameObject is removed before the exception is logged.
    /// </summary>
    public void Safe_CheckForErrorsStandardEvents(EventManager aEventManager, bool aVerbose)
    {
        try
        {
            CheckForErrorsStandardEvents(aEventManager, aVerbose); 
        }
        catch (Exception e)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(e);
        }
    }

    public void Safe_CheckForErrorsEvents(EventManager aEventManager, string aFileName, bool aVerbose)
    {
        try
        {
            CheckForErrorsEvents(aEventManager, aFileName, false, false, aVerbose); 
        }
        catch (Exception e)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(e);
        }
    }

    public void Safe_CheckAndWriteStandardEvents(EventManager aEventManager)
    {
        try
        {
            CheckAndWriteStandardEvents(aEventManager);
        }
        catch (Exception e)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Both flags together are rejected before any work, because each one limits the build to a
    /// different single pass.
    /// </summary>
    public void Safe_CheckAndWriteEvents(EventManager aEventManager, string aFileName, bool aOnlyDlcSt = false, bool aOnlyVanilla = false)
    {

        if (aOnlyDlcSt && aOnlyVanilla)
        {
            Debug.LogError("INVALID ARGUMENTS: OnlyVanilla + OnlyDLC. Aborting");
            return;
        }


        try
        {
            CheckAndWriteEvents(aEventManager, aFileName, aOnlyDlcSt, aOnlyVanilla);
        }
        catch (Exception e)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(e);
        }
    }

    public void Safe_CheckAndWriteSecretEndingsConditions(EventManager aEventManager)
    {
        try
        {
            CheckAndWriteSecretEndingsConditions(aEventManager);
        }
        catch (Exception e)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(e);
        }
    }

    public void Safe_CheckAndWriteUnlockablesConditions(EventManager aEventManager)
    {
        try
        {
            CheckAndWriteUnlockablesConditions(aEventManager);
        }
        catch (Exception e)
        {
            RemoveIncorrectManagerInstances(aEventManager);
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// When a build throws, the temporary EventManager added by a check stays on the GameObject.
    /// This destroys every EventManager component there except aEventManager, walking from the end,
    /// and does nothing when only one exists.
    /// </summary>
    private void RemoveIncorrectManagerInstances(EventManager aEventManager)
    {
        EventManager[] eManagers = aEventManager.gameObject.GetComponents<EventManager>();
        if (eManagers.Length > 1)
        {
            for (int ii = eManagers.Length - 1; ii >= 0; ii--)
            {
                if (eManagers[ii] != aEventManager)
                    UnityEngine.Object.DestroyImmediate(eManagers[ii]);
            }
        }
    }

	#endregion

	#region Standard Events

	/// <summary>
	/// Checks for errors on the text in tsv text format. Before building standard events
	/// </summary>
    private bool CheckForErrorsStandardEvents(EventManager aEventManager, bool aVerbose)
	{
		// Here we'll clone all events (and scenes inside events) for a clean check (and also to be facilitate stat sanity checks in the future if prudent).
		// We'll swap the "main event list" with this one during the checking process.
        // "mainEventManager" will be the collector.
        EventManager mainEventManager = aEventManager.gameObject.AddComponent<EventManager>();
        // The temporary component gets one new CEventFlow per existing event, built with the copy
        // constructor, so the trial build works on its own array and the live manager's array
        // reference is left in place.
        mainEventManager.Events = new EventManager.CEventFlow[aEventManager.Events.Length];
        for (int ii = 0; ii < aEventManager.Events.Length; ii++)
            mainEventManager.Events[ii] = new EventManager.CEventFlow(aEventManager.Events[ii]);

        bool lIsBuilding = BuildStandardEvents(mainEventManager, aVerbose);

        // Returning back in time (restore data-collector/mainmanager to its original state).
        UnityEngine.Object.DestroyImmediate(mainEventManager);

        if (lIsBuilding)
        {
			if (aVerbose)
				Debug.Log("<color=green>STANDARD EVENTS CORRECT!</color>");
            return true;
        }
		if (aVerbose)
			Debug.LogWarning("<color=red>STANDARD EVENTS HAVE ERRORS.</color>");
		return false;
	}

	/// <summary>
	/// Prepares for building. Checks if building is correct, and if so, tries to build it for real
	/// </summary>
	private void CheckAndWriteStandardEvents(EventManager aEventManager)
    {
        // Check if standard events correctly before building for real
        if (CheckForErrorsStandardEvents(aEventManager, false))
        {
            // Only reached after the silent trial build succeeded; the same build now runs on the
            // live manager with logging on.
            bool lIsBuilding = BuildStandardEvents(aEventManager, true);

            if (lIsBuilding)
            {
                Debug.Log("<color=green>STANDARD EVENTS WRITTEN CORRECTLY!</color>");
            }
            else
            {
                Debug.LogWarning("<color=red>FAILURE WRITING STANDARD EVENTS.</color>");
            }
        }
    }

	private bool BuildStandardEvents(EventManager aEventManager, bool aVerboseOnConclusion)
	{
        // lSuccess collects problems that do not stop parsing, so the whole file is still
        // processed and reported; naming and ordering problems return false at once.
        bool lSuccess = true;

		// Deletes existing standard events found at index 1, one per pass, so rebuilding starts
		// from index 0 followed by the non-standard events. The loop stops if only one event is
		// left and skips a pass when index 1 is not standard.
		for (int ii = 0; ii < aEventManager.LastStandardEvent; ii++) // exhaustion loop, should never actually happen!
		{
            if (aEventManager.Events.Length <= 1)   // it should never occur, but if it does, don't enter an infinite loop.
                break;

            if (aEventManager.Events[1].EventType != NGameConstants.EEventType.Standard) // If static standard-events are already built, delete them.
                continue;

            DeleteEvent(aEventManager, 1);
		}

		// Every location and colour lookup array is emptied here; AddNewStandardEventToArrays
		// refills them with each new event's index as events are built below.
		aEventManager.Standard_Class_Blue = new int[0];
		aEventManager.Standard_Class_Green = new int[0];
		aEventManager.Standard_Class_Red = new int[0];
		aEventManager.Standard_Class_Yellow = new int[0];


		aEventManager.Standard_Gym_Blue = new int[0];
		aEventManager.Standard_Gym_Green = new int[0];
		aEventManager.Standard_Gym_Red = new int[0];
		aEventManager.Standard_Gym_Yellow = new int[0];


		aEventManager.Standard_Outdoors_Blue = new int[0];
		aEventManager.Standard_Outdoors_Green = new int[0];
		aEventManager.Standard_Outdoors_Red = new int[0];
		aEventManager.Standard_Outdoors_Yellow = new int[0];


		aEventManager.Standard_Auditorium_Blue = new int[0];
		aEventManager.Standard_Auditorium_Green = new int[0];
		aEventManager.Standard_Auditorium_Red = new int[0];
		aEventManager.Standard_Auditorium_Yellow = new int[0];


		aEventManager.Standard_Bathrooms_Blue = new int[0];
		aEventManager.Standard_Bathrooms_Green = new int[0];
		aEventManager.Standard_Bathrooms_Red = new int[0];
		aEventManager.Standard_Bathrooms_Yellow = new int[0];


		aEventManager.Standard_Library_KS_Blue = new int[0];
		aEventManager.Standard_Library_KS_Green = new int[0];
		aEventManager.Standard_Library_KS_Red = new int[0];
		aEventManager.Standard_Library_KS_Yellow = new int[0];

		aEventManager.Standard_Library_Poker_Blue = new int[0];
		aEventManager.Standard_Library_Poker_Green = new int[0];
		aEventManager.Standard_Library_Poker_Red = new int[0];
		aEventManager.Standard_Library_Poker_Yellow = new int[0];

		aEventManager.Standard_Library_Bitcoin_Blue = new int[0];
		aEventManager.Standard_Library_Bitcoin_Green = new int[0];
		aEventManager.Standard_Library_Bitcoin_Red = new int[0];
		aEventManager.Standard_Library_Bitcoin_Yellow = new int[0];

		aEventManager.Standard_Library_Scam_Blue = new int[0];
		aEventManager.Standard_Library_Scam_Green = new int[0];
		aEventManager.Standard_Library_Scam_Red = new int[0];
		aEventManager.Standard_Library_Scam_Yellow = new int[0];


		string lAllLines = string.Empty;

		// Reads events_standard.tsv; an empty file counts as an error for standard events.
		if ( !InitParsing(out lAllLines, "events_standard", true) )
		{
			Debug.LogError("Error initialising.");
			return false;
		}

		string[][] lTextMatrix = ConstructTextMatrix(lAllLines);

		// New standard events are numbered from index 1; lCurrentEvent is 1 plus the number of
		// event markers seen after the first, so the third marker builds index 3.
		int lOffsetEventBeginning = 1;
		string lCurrentEventStandardName = string.Empty;

		int lCurrentEventArrayOffset = 0;
		int lCurrentSceneArrayOffset = 0;


		int lCurrentEvent = lOffsetEventBeginning + lCurrentEventArrayOffset;

		string lCurrentEventLocationName = string.Empty;
		string lPreviousEventLocationName = string.Empty;
		NGameConstants.EPlayerColor lCurrentEventPlayerColor = EPlayerColor.Blue;
		NGameConstants.EPlayerColor lPreviousEventPlayerColor = EPlayerColor.Yellow;

        // Locations must come as contiguous blocks in this order; lLocationArrayOffset holds the
        // position of the next expected block.
        string[] lCorrectLocationsOrder = new string[] { "CLASS", "GYM", "OUTDOORS", "AUDITORIUM", "BATHROOMS", "LIBRARY_KS", "LIBRARY_POKER", "LIBRARY_BITCOIN", "LIBRARY_SCAM" };
		int lLocationArrayOffset = 0;
        int lPlayerColorArrayOffset = 0;



		for (int line = 0; line < lTextMatrix.Length; line++)
		{
		    lCurrentEvent = lOffsetEventBeginning + lCurrentEventArrayOffset;

            string[] lSplitLine = lTextMatrix[line];
			// Spaces are stripped from the first two cells, so a marker written ">>> " or a name
			// written "Standard_Gym _Red" still matches.
			lSplitLine[0] = lSplitLine[0].Replace(" ", string.Empty);
			lSplitLine[1] = lSplitLine[1].Replace(" ", string.Empty);

			// Rows with an empty first cell are ignored entirely.
			if (lSplitLine[0] == string.Empty)
				continue;

			//check if a new event begins
			if (lSplitLine[0].Contains(">>>"))  // event marker
			{
				if (lCurrentEventStandardName != string.Empty && aVerboseOnConclusion)
					Debug.Log("Standard event " + lCurrentEvent + " : " + lCurrentEventStandardName + " processed.");

                // The first marker keeps index 1; each later marker advances to the next index,
                // and the scene position restarts at 0 for the new event.
                if (lCurrentEventStandardName != string.Empty)
                {
                    lCurrentEventArrayOffset++;
                    lCurrentEvent = lOffsetEventBeginning + lCurrentEventArrayOffset;
                }
                lCurrentSceneArrayOffset = 0;

				//Compute amount of scenes
				// Standard event needs to be named
				lCurrentEventStandardName = lSplitLine[1];
                if (lCurrentEventStandardName == string.Empty)
                { 
                    Debug.LogError("ERROR! Event has no name! " + lCurrentEvent);
                    return false;
                }

                // A name without "Standard" is reported but parsing continues; only lSuccess turns
                // false.
                if (!lCurrentEventStandardName.Contains("Standard"))
                {
                    Debug.LogWarning("Error! Invalid standard event name: " + lCurrentEventStandardName + " ; It should follow the pattern: Standard_[Location]_[Player].");
                    lSuccess = false;
                }

                int lSceneAmount = 0;
                
                // Counts scene rows up to the next marker, leaving out rows with an empty first
                // cell, any command containing >, and labels in mCommandsToExcludeForNewScene. For
                // example, rows whose first cells are A, >CMD, B and OPTION1_SUCCESS give two
                // scenes.
                for (int ii = line + 1; ii < lTextMatrix.Length; ii++)
                {
                    if (lTextMatrix[ii][0].Contains(">>>"))
                        break;

                    if (lTextMatrix[ii][0] == string.Empty || lTextMatrix[ii][0].Contains(">") || new List<string>(mCommandsToExcludeForNewScene).Contains(lTextMatrix[ii][0]))
                        continue;

                    lSceneAmount++;
                }

				EventManager.CEventFlow[] lNewEventArray = new EventManager.CEventFlow[aEventManager.Events.Length];
				for (int ii = 0; ii < aEventManager.Events.Length; ii++)
				{
					lNewEventArray[ii] = new EventManager.CEventFlow(aEventManager.Events[ii]);
				}

				aEventManager.Events = new EventManager.CEventFlow[lNewEventArray.Length + 1];
				// The array grows by one and leaves a free slot at lCurrentEvent: entries below it
				// keep their index and the rest shift up one. With five old events and
				// lCurrentEvent 2, old 0,1,2,3,4 land at 0,1,3,4,5 and slot 2 takes the new event;
				// when lCurrentEvent equals the old length, nothing shifts and the event is
				// appended.
				int lOffset = -1;
				for (int ii = 0; ii < lNewEventArray.Length; ii++)
				{
					if (ii == lCurrentEvent)
						lOffset = lOffset + 2;
					else
						lOffset++;
					
					aEventManager.Events[lOffset] = new EventManager.CEventFlow(lNewEventArray[ii]);
				}

				// The new event gets one fresh scene per counted row, filled in order by the text
				// rows that follow.
				aEventManager.Events[lCurrentEvent] = new EventManager.CEventFlow();

				aEventManager.Events[lCurrentEvent].EventScenes = new EventManager.CEventFlow.CEventScene[lSceneAmount];
                for (int ii = 0; ii < lSceneAmount; ii++)
                { 
                    aEventManager.Events[lCurrentEvent].EventScenes[ii] = new EventManager.CEventFlow.CEventScene();
                }

				aEventManager.Events[lCurrentEvent].EventName = lCurrentEventStandardName;
				aEventManager.Events[lCurrentEvent].EventType = NGameConstants.EEventType.Standard;


				// Verify Correct Standard event by name...
				lCurrentEventLocationName = string.Empty;
				// The location comes from the upper-cased name by the first keyword matched in
				// this order, so "Standard_Gym_Red" maps to GYM; a name without any keyword stops
				// the build.
				if (lCurrentEventStandardName.ToUpper().Contains("CLASS"))
				{
					lCurrentEventLocationName = "CLASS";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("GYM"))
				{
					lCurrentEventLocationName = "GYM";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("OUTDOORS"))
				{
					lCurrentEventLocationName = "OUTDOORS";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("AUDITORIUM"))
				{
					lCurrentEventLocationName = "AUDITORIUM";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("BATHROOMS"))
				{
					lCurrentEventLocationName = "BATHROOMS";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("KS"))
				{
					lCurrentEventLocationName = "LIBRARY_KS";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("POKER"))
				{
					lCurrentEventLocationName = "LIBRARY_POKER";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("BITCOIN"))
				{
					lCurrentEventLocationName = "LIBRARY_BITCOIN";
				}
				else if (lCurrentEventStandardName.ToUpper().Contains("SCAM"))
				{
					lCurrentEventLocationName = "LIBRARY_SCAM";
				}
				else
				{
					Debug.LogError("Error! Unknown location in Standard event: " + lCurrentEventStandardName);
					return false;
				}


				//Check if current location is consistent with expectation..
				if ( lPreviousEventLocationName != lCurrentEventLocationName )
				{
					if ( lCurrentEventLocationName != lCorrectLocationsOrder[lLocationArrayOffset] )
					{
						string lStandBack = (lLocationArrayOffset > 0)? " or " + lCorrectLocationsOrder[lLocationArrayOffset - 1] : string.Empty;
						Debug.LogError("ERROR! Standard events in bad order! Got " + lCurrentEventLocationName + ", expected " + lCorrectLocationsOrder[lLocationArrayOffset] + lStandBack + " in " + lCurrentEventStandardName);
						return false;
					}
					else
					{
						lPreviousEventLocationName = lCurrentEventLocationName;
						lLocationArrayOffset++;

						lPlayerColorArrayOffset = 0;
					}
				}


				//Verify player names
                if (lCurrentEventStandardName.Contains("Blue"))
                    lCurrentEventPlayerColor = EPlayerColor.Blue;
                else if (lCurrentEventStandardName.Contains("Green"))
                    lCurrentEventPlayerColor = EPlayerColor.Green;
                else if (lCurrentEventStandardName.Contains("Red"))
                    lCurrentEventPlayerColor = EPlayerColor.Red;
                else if (lCurrentEventStandardName.Contains("Yellow"))
                    lCurrentEventPlayerColor = EPlayerColor.Yellow;
                else
                {
                    Debug.LogError("Error! Unknown player in Standard event: " + lCurrentEventStandardName);
                    return false;
                }

				// A change of colour must equal the EPlayerColor whose numeric value is the count
				// of colour changes already seen in this location, so colours must follow the
				// enum's numeric order from 0. For example, the second colour met in a location
				// must be (EPlayerColor)1.
				if ( lPreviousEventPlayerColor != lCurrentEventPlayerColor )
				{
					if ( lCurrentEventPlayerColor != (EPlayerColor)lPlayerColorArrayOffset )
					{
						string lStandBack = (lPlayerColorArrayOffset > 0)? " or " + ((EPlayerColor) (lPlayerColorArrayOffset -1)) : string.Empty;
						Debug.LogError("ERROR! Standard events in bad order! Got " + lCurrentEventPlayerColor + ", expected " + ((EPlayerColor)lPlayerColorArrayOffset) + lStandBack + " in " + lCurrentEventStandardName);
						return false;
					}
					else
					{
						lPreviousEventPlayerColor = lCurrentEventPlayerColor;
						lPlayerColorArrayOffset++;
					}
				}

				// Records the event's index under its location and colour.
				AddNewStandardEventToArrays(aEventManager, lCurrentEventLocationName, lCurrentEventPlayerColor, lCurrentEvent);
			}
			//parse commands
			else if (lSplitLine[0].Contains(">"))
			{
				Debug.LogWarning("Command in standard event! Not supported: " + lSplitLine[0] + " in " + lCurrentEventStandardName);
				lSuccess = false;
			}
			//parse text and get the illustration
			else
			{
				// Any other row is one scene: text is taken from the third cell, and the fourth
				// and fifth cells are passed as empty when the row is shorter. The scene position
				// advances after the sprites are set.
				SetTextByLanguage(ref aEventManager.Events[lCurrentEvent].EventScenes[lCurrentSceneArrayOffset].Text, lSplitLine[2], (lSplitLine.Length >= 4)? lSplitLine[3] : string.Empty, (lSplitLine.Length >= 5)? lSplitLine[4] : string.Empty );

                if (lCurrentEventLocationName != string.Empty && lCurrentEventLocationName != "ANY")
                {
					// Outside the library, GetLocationSpritesPath gives the background path and an
					// optional foreground path. The player sprite path is the background path with
					// "blank" replaced by the colour, so a path ending "gym_blank" becomes
					// "gym_red" for a Red event. Library locations load one background chosen by
					// location and colour.
					if ( !lCurrentEventLocationName.Contains("LIBRARY") )
					{
						string lLoadablePath, lLoadablePath2nd;


						if ( GetLocationSpritesPath(lCurrentEventStandardName, lCurrentEventLocationName, out lLoadablePath, out lLoadablePath2nd, ref lSuccess) )
						{
							aEventManager.Events[lCurrentEvent].EventScenes[lCurrentSceneArrayOffset].Illustration_BG = (Sprite)Resources.Load(lLoadablePath, typeof(Sprite));

							if ( lLoadablePath2nd != string.Empty )
								aEventManager.Events[lCurrentEvent].EventScenes[lCurrentSceneArrayOffset].Illustration_FG = (Sprite)Resources.Load(lLoadablePath2nd, typeof(Sprite));

							// Gets character sprite
							switch (lCurrentEventPlayerColor)
							{
							case EPlayerColor.Blue:
								lLoadablePath = lLoadablePath.Replace("blank", "blue");
								break;
							case EPlayerColor.Green:
								lLoadablePath = lLoadablePath.Replace("blank", "green");
								break;
							case EPlayerColor.Red:
								lLoadablePath = lLoadablePath.Replace("blank", "red");
								break;
							case EPlayerColor.Yellow:
								lLoadablePath = lLoadablePath.Replace("blank", "yellow");
								break;
							}
							aEventManager.Events[lCurrentEvent].EventScenes[lCurrentSceneArrayOffset].Illustration_Player = (Sprite)Resources.Load(lLoadablePath, typeof(Sprite));
						}
					}
					else
					{
						string lLoadablePath;

						if ( GetLibraryStandardEventSpritesPath(lCurrentEventLocationName, lCurrentEventPlayerColor, out lLoadablePath, ref lSuccess) )
						{
							aEventManager.Events[lCurrentEvent].EventScenes[lCurrentSceneArrayOffset].Illustration_BG = (Sprite)Resources.Load(lLoadablePath, typeof(Sprite));
						}
					}
                    
                }
                else
                {
                    // Reached while no location has been set for the current event.
                    Debug.LogError("ERROR, no background sprite recognized on standard event "+lCurrentEvent+" in "+lCurrentEventStandardName);
                    lSuccess = false;
                }

				lCurrentSceneArrayOffset++;
			}
		}

		if (aVerboseOnConclusion)
			Debug.Log("Standard event " + lCurrentEvent + " : " + lCurrentEventStandardName + " processed.");

		// LastStandardEvent records the index of the last standard event built; the event checks
		// start their comparisons after it.
		aEventManager.LastStandardEvent = lCurrentEvent;

		if (lSuccess)
		{
			if (aVerboseOnConclusion)
				Debug.Log("---> Standard Events finished processing correctly. Used file: <b>" + mLastFileNameUsed + "</b>");
			return true; // success
		}
		else
		{
			if (aVerboseOnConclusion)
				Debug.LogWarning("---> Standard Events finished processing with some errors. Used file: <b>" + mLastFileNameUsed + "</b>");
			return false; // failure
		}

	}
	#endregion

	#region Events
	private bool CheckForErrorsEvents(EventManager aEventManager, string aFileName, bool aOnlyDlcSt, bool aOnlyVanilla, bool aVerbose)
	{
        // Here we'll clone all events (and scenes inside events) for a clean check (and also to be facilitate stat sanity checks in the future if prudent).
        // We'll swap the "main event list" with this one during the checking process.
        // "mainEventManager" will be the collector.
        EventManager mainEventManager = aEventManager.gameObject.AddComponent<EventManager>();
        mainEventManager.Events = new EventManager.CEventFlow[aEventManager.Events.Length];
        for (int ii = 0; ii < aEventManager.Events.Length; ii++)
            mainEventManager.Events[ii] = new EventManager.CEventFlow(aEventManager.Events[ii]);

        // Both boundaries are copied, so the passes on the temporary manager start from the same
        // split between standard, vanilla and DlcST events as the live manager.
        mainEventManager.LastStandardEvent = aEventManager.LastStandardEvent;
        mainEventManager.LastVanillaEvent = aEventManager.LastVanillaEvent;

        // For checking continuities
        mContinuitiesBuffer = new Dictionary<string, string[]>();

        bool lIsBuilding = false;

        // Build for real or simulation
        if (aOnlyDlcSt)
        {
            lIsBuilding = BuildEvents(mainEventManager, aFileName, EExpansionActive.DlcST, aVerbose);
        }
        else if (aOnlyVanilla)
        {
            lIsBuilding = BuildEvents(mainEventManager, aFileName, EExpansionActive.Vanilla, aVerbose);
        }
        else
        {
            lIsBuilding = BuildEvents(mainEventManager, aFileName, EExpansionActive.Vanilla, aVerbose);

            if (lIsBuilding)
            {
                if (SceneManager.GetActiveScene().name != "DEBUG_EventsChecker")
                { 
                    mainEventManager.LastVanillaEvent = mainEventManager.Events.Length - 1;
                    lIsBuilding = BuildEvents(mainEventManager, aFileName, EExpansionActive.DlcST, aVerbose);
                }
            }
        }

        // Check and set continuites
        if (lIsBuilding)
        {
            lIsBuilding = CheckAndSetContinuities(mainEventManager);
        }
        else
        {
            CheckAndSetContinuities(mainEventManager);
        }

        // Display preview of event changes.
        if (lIsBuilding)
        {
            // The preview compares names with any four-digit prefix removed: when the first four
            // characters parse as an integer the first six are dropped, so "0042__Intro" is
            // compared as "Intro" and a renumbering alone is not reported.
            List<string> eventBufferNamesB = new List<string>();
            for (int ii = 0; ii < aEventManager.Events.Length; ii++)
            {
                string eventNameToInclude = aEventManager.Events[ii].EventName;
                int firstFourDigits = -1;
                try
                {
                    firstFourDigits = int.Parse(eventNameToInclude.Substring(0, 4));
                }
                catch
                {
                    firstFourDigits = -1;
                }

                if (firstFourDigits != -1)
                    eventNameToInclude = eventNameToInclude.Substring(6);

                eventBufferNamesB.Add(eventNameToInclude);
            }

            List<string> eventBufferNamesC = new List<string>();
            for (int ii = 0; ii < mainEventManager.Events.Length; ii++)
            {
                string eventNameToInclude = mainEventManager.Events[ii].EventName;
                int firstFourDigits = -1;
                try
                {
                    firstFourDigits = int.Parse(eventNameToInclude.Substring(0, 4));
                }
                catch
                {
                    firstFourDigits = -1;
                }

                if (firstFourDigits != -1)
                    eventNameToInclude = eventNameToInclude.Substring(6);

                eventBufferNamesC.Add(eventNameToInclude);
            }

            // Old names from the first index after LastStandardEvent, or after LastVanillaEvent
            // when only DlcST is built, that no longer appear in the new list are warned as
            // missing.
            for (int ii = (aOnlyDlcSt)? (aEventManager.LastVanillaEvent + 1) : aEventManager.LastStandardEvent + 1; ii < eventBufferNamesB.Count; ii++)
            {
                bool foundEvent = false;

                for (int jj = mainEventManager.LastStandardEvent + 1; jj < eventBufferNamesC.Count; jj++)
                {
                    if (eventBufferNamesC[jj] == eventBufferNamesB[ii])
                    {
                        foundEvent = true;
                        break;
                    }
                }

                if (!foundEvent)
                {
                    Debug.LogWarning("WARNING, old event missing now: " + eventBufferNamesB[ii]);
                }
            }

            // New names after the temporary manager's LastStandardEvent that are absent from the
            // old list are reported as added; both searches are linear scans.
            for (int ii = mainEventManager.LastStandardEvent + 1; ii < eventBufferNamesC.Count; ii++)
            {
                bool foundEvent = false;

                for (int jj =  aEventManager.LastStandardEvent + 1; jj < eventBufferNamesB.Count; jj++)
                {
                    if (eventBufferNamesB[jj] == eventBufferNamesC[ii])
                    {
                        foundEvent = true;
                        break;
                    }
                }

                if (!foundEvent)
                {
                    Debug.LogWarning("---> New event added: "  + eventBufferNamesC[ii]);
                }
            }
        }

        // Returning back in time (restore data-collector/mainmanager to its original state).
        UnityEngine.Object.DestroyImmediate(mainEventManager);

		if (lIsBuilding)
		{
			if (aVerbose)
				Debug.Log("<color=green>EVENTS CORRECT!</color>");
			return true;
		}
		if (aVerbose)
			Debug.LogWarning("<color=red>EVENTS HAVE ERRORS.</color>");
		return false;
	}

	/// <summary>
	/// Prepares for building. Checks if building is correct, and if so, tries to build it for real
	/// </summary>
	private void CheckAndWriteEvents(EventManager aEventManager, string aFileName, bool aOnlyDlcSt, bool aOnlyVanilla)
	{
        // Repeats the flag guard for callers that reach this method directly.
        if (aOnlyDlcSt && aOnlyVanilla)
        {
            Debug.LogError("INVALID ARGUMENTS: OnlyVanilla + OnlyDLC. Aborting");
            return;
        }


        // Check if events are correct before building for real
		if (CheckForErrorsEvents(aEventManager, aFileName, aOnlyDlcSt, aOnlyVanilla, false))
		{
            // For checking continuities
            mContinuitiesBuffer = new Dictionary<string, string[]>();

            // Runs the same pass sequence as the check, now on the live manager, setting its
            // LastVanillaEvent between the vanilla and DlcST passes.
            bool lIsBuilding = false;

            // Build for real
            if (aOnlyDlcSt)
            {
                lIsBuilding = BuildEvents(aEventManager, aFileName, EExpansionActive.DlcST, true);
            }
            else if (aOnlyVanilla)
            {
                lIsBuilding = BuildEvents(aEventManager, aFileName, EExpansionActive.Vanilla, true);
            }
            else
            {
                lIsBuilding = BuildEvents(aEventManager, aFileName, EExpansionActive.Vanilla, true);

                if (lIsBuilding)
                {
                    if (SceneManager.GetActiveScene().name != "DEBUG_EventsChecker")
                    { 
                        aEventManager.LastVanillaEvent = aEventManager.Events.Length - 1;
                        lIsBuilding = BuildEvents(aEventManager, aFileName, EExpansionActive.DlcST, true);
                    }
                }
            }

            if (lIsBuilding)
			{
                // The continuity result decides the final message only when every build pass
                // succeeded.
                lIsBuilding = CheckAndSetContinuities(aEventManager);
            }
            else
            {
                CheckAndSetContinuities(aEventManager);
            }

            if (lIsBuilding)
			{
				Debug.Log("<color=green>EVENTS WRITTEN CORRECTLY!</color>");
			}
			else
			{
				Debug.LogWarning("<color=red>FAILURE WRITING EVENTS.</color>");
			}
		}
			
	}

	#endregion
	#region Secret Endings
	private void CheckAndWriteSecretEndingsConditions(EventManager aEventManager)
	{
		// On failure SecretEndingsConditions is set to null, so no partly parsed set stays on the
		// manager.
		bool lIsBuilding = ParseSecretEndingsConditions(aEventManager);

		if (lIsBuilding)
		{
			Debug.Log("<color=green>SECRET ENDINGS CONDITIONS WRITTEN CORRECTLY!</color>");
		}
		else
		{
			aEventManager.SecretEndingsConditions = null;

			Debug.LogError("<color=red>FAILURE WRITING SECRET ENDINGS CONDITIONS.</color>");
		}
	}
	#endregion
    #region Unlockables
    private void CheckAndWriteUnlockablesConditions(EventManager aEventManager)
    {
        // The unlockable totals below are recomputed whatever the outcome of this parse.
        bool lIsBuilding = ParseUnlockablesConditions(aEventManager);

        // The EventsSeen requirements are percentages of the events that can be recorded as seen:
        // vanilla up to LastVanillaEvent, DlcST after it.
        GeneralManager lGeneralManager = FindObjectOfType<GeneralManager>();
        // Both totals are zeroed and then counted again: only events that are neither Special nor
        // Standard count, and an index above LastVanillaEvent counts toward DlcST. With
        // LastVanillaEvent 10, an ordinary event at index 11 adds to DlcST and one at index 10
        // adds to Vanilla.
        lGeneralManager.EventsTotalCountForUnlockables_Vanilla = lGeneralManager.EventsTotalCountForUnlockables_DlcST = 0;
        for (int i = 0; i < aEventManager.Events.Length; i++)
        {
            if (aEventManager.Events[i].EventType != EEventType.Special && aEventManager.Events[i].EventType != EEventType.Standard)
            {
                if (i > aEventManager.LastVanillaEvent)
                    lGeneralManager.EventsTotalCountForUnlockables_DlcST++;
                else
                    lGeneralManager.EventsTotalCountForUnlockables_Vanilla++;
            }
        }

        if (lIsBuilding)
        {
            Debug.Log("<color=green>UNLOCKABLES CONDITIONS WRITTEN CORRECTLY!</color>");
        }
        else
        {
            // On failure only UnlockablesConditions is cleared; the event totals counted above are
            // kept.
            lGeneralManager.UnlockablesConditions = null;

            Debug.LogError("<color=red>FAILURE WRITING UNLOCKABLES CONDITIONS.</color>");
        }
    }
    #endregion

}
