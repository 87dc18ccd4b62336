/*
 * Rebuilds the events held by an EventManager from a text table, which InitParsing reads and
 * ConstructTextMatrix splits into rows of cells. A first pass checks that every row has at least
 * two cells and gathers the names of the event headers. Then events that are no longer wanted are
 * pruned: for Vanilla, any non-Standard event whose name is not in the file; for DlcST, everything
 * after LastVanillaEvent. A second pass walks the rows in order, with one set of local variables
 * acting as the state of the event being written. Header rows open an event, command rows change
 * that state, and scene rows fill EventScenes. Continuity rules go into the shared
 * mContinuitiesBuffer, and the method returns true only when no check cleared allGood.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NGameConstants;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    /// <summary>
    /// aFileName names the table to read, aExpansionToWrite chooses which events are pruned and
    /// where new ones go, and aVerboseOnConclusion turns the closing log lines on or off. Events is
    /// edited in place while parsing goes on. A false return can therefore leave the array partly
    /// rewritten, because events written before an error stay written.
    /// </summary>
    private bool BuildEvents( EventManager aEventManager, string aFileName, EExpansionActive aExpansionToWrite, bool aVerboseOnConclusion )
    {
        // The DlcST table is read from a file whose name carries this suffix. InitParsing also
        // receives a flag that is true only when the vanilla set is being built.
        if( aExpansionToWrite == EExpansionActive.DlcST )
        {
            aFileName = aFileName + "_DlcST";
        }

        bool allGood = true;

        string file_Content;

        // A failure here returns before aEventManager is touched. The array is only changed after
        // the validation pass further down.
        if( InitParsing( out file_Content, aFileName, (aExpansionToWrite == EExpansionActive.Vanilla) ) == false )
        {
            Debug.LogError( "Error initialising." );
            return false;
        }

        // An empty table counts as success with nothing changed. Pruning is skipped too, so the
        // existing events stay exactly as they were.
        if( file_Content.Length == 0 )
        {
            if( aVerboseOnConclusion == true )
            {
                Debug.Log( "---> Empty file, finished processing. Used file: <b>" + mLastFileNameUsed + "</b>" );
            }
            return true;
        }

        // Each row is one line of the table. Cell 0 holds a header, command or speaker, and cell 1
        // holds its value. Both passes edit these row arrays in place, so the space stripping done
        // in the first pass is already present when the second pass, and its look-ahead over later
        // rows, reads them.
        string[][] lAllCells = ConstructTextMatrix( file_Content );

        // Holds the names from every header row in the file. Only the Vanilla pruning below reads
        // this list.
        List<string> validEventNames = new List<string>();

        // Validation pass. A row with fewer than two cells stops the build here, while the events
        // array is still untouched. Pruning and writing only start after this loop has checked
        // every row.
        for( int i = 0; i < lAllCells.Length; i++ )
        {
            string[] current = lAllCells[i];
            // A row with no cells cannot even be named in the log, so only its row index is
            // reported.
            if( current.Length <= 0 )
            {
                Debug.LogError( "ERROR in line " + i + ", there's no valid text in cells!" );
                return false;
            }
            else if( current.Length <= 1 )
            {
                // A row with a single cell usually means the speaker or value column is missing.
                // Each character is logged with its integer code, so characters that print as
                // nothing still show up in the log.
                Debug.LogError( "ERROR, there's not enough cell's text (missing SPEAKER?) in: " + current[0] + " :: " + aFileName + ", line " + i );
                for( int j = 0; j < current.Length; j++ )
                {
                    for( int k = 0; k < current[j].Length; k++ )
                    {
                        Debug.Log( j + " -> " + k + "  :" + current[j][k] + ":" + ((int)current[j][k]).ToString() );
                    }
                }
                // Row 0 has no previous row, so the guard keeps lAllCells[i - 1] in range. The
                // previous row is printed with its cells separated by spaces.
                if( i > 0 )
                {
                    string debug = string.Empty;
                    for( int j = 0; j < lAllCells[i - 1].Length; j++ )
                    {
                        debug = debug + lAllCells[i - 1][j] + "   ";
                    }
                    Debug.LogError( "> Previous line: " + debug );
                }
                return false;
            }

            // All spaces are removed, not just the ends. For example, " >>> " becomes ">>>" and
            // "MY EVENT" becomes "MYEVENT", which is also the form the second pass compares
            // against.
            current[0] = current[0].Replace( " ", string.Empty );
            current[1] = current[1].Replace( " ", string.Empty );

            // A header is any row whose cell 0 contains ">>>", and its cell 1 is the event name.
            if( current[0].Contains( ">>>" ) == true )
            {
                //If new event, then we register its name
                if( validEventNames.Contains( current[1] ) == false )
                {
                    validEventNames.Add( current[1] );
                }
                else
                {
                    // A repeated name is logged, and the list keeps just one copy of it.
                    Debug.LogError( "ERROR! Several events with same name: " + current[1] );
                }
            }
        }

        //Delete events not on the list of valid names
        if( aExpansionToWrite == EExpansionActive.Vanilla )
        {
            //Clear event array, removing all events not present in list of names    
            bool lNotDoneCleaned = false;
            // The flag is set true at the start of each scan and false when a deletion happens.
            // The while loop therefore ends after a full scan of Events that deletes nothing.
            while( lNotDoneCleaned == false )
            {
                lNotDoneCleaned = true;
                // After each deletion the scan starts again from index 0, so no index from before
                // DeleteEvent ran is used again.
                for( int i = 0; i < aEventManager.Events.Length; i++ )
                {
                    // Events still typed Standard (the default) are never deleted by this pass.
                    if( aEventManager.Events[i].EventType == EEventType.Standard )
                    {
                        continue;
                    }
                    bool lFound = false;
                    for( int j = 0; j < validEventNames.Count; j++ )
                    {
                        // Names of six characters or fewer always count as found and are kept.
                        // Longer names are compared from index 6 onward. For example, with valid
                        // names {"PARTY"}, an event named "ABCDEFPARTY" is kept, and a
                        // non-Standard "ABCDEFLUNCH" is deleted.
                        if( aEventManager.Events[i].EventName.Length <= 6 || aEventManager.Events[i].EventName.Substring( 6 ) == validEventNames[j] )
                        {
                            lFound = true;
                            break;
                        }
                    }
                    if( lFound == false )
                    {
                        lNotDoneCleaned = false;
                        // Breaking right after the deletion means the for loop never goes on with
                        // an index into the array as it was before DeleteEvent ran.
                        DeleteEvent( aEventManager, i );
                        break;
                    }
                }
            }
        }
        else if( aExpansionToWrite == EExpansionActive.DlcST )
        {
            //Delete all non-DLC at the end of array
            for( int i = aEventManager.Events.Length - 1; i >= aEventManager.LastVanillaEvent + 1; i-- )
            {
                // The loop counts down from the last index to LastVanillaEvent + 1. With 10 events
                // and LastVanillaEvent 6, it deletes indices 9, 8 and 7, which leaves indices 0 to
                // 6.
                DeleteEvent( aEventManager, i );
            }
        }

        // From here on, lLocation holds the name of the event being written, not a place. The
        // l...Saved variables record the layout, NPCs, outfits and forced background as they stood
        // before the first flow path. Each OPTIONx_ row restores them, so every path starts from
        // the same set-up.
        string lLocation = string.Empty;
        string lForcedLocation = string.Empty;
        string lCurrentForcedLocation = string.Empty;
        EEventLayoutType lCurrentLayout = EEventLayoutType.None;
        // Four slots, because the largest NPC count any layout expects in the switch below is 4.
        string[] lNPCsInCurrentLayout = new string[4];
        EEventLayoutType lSavedLayout = EEventLayoutType.None;
        string[] lSavedNPCsInCurrentLayout = new string[4];
        string lSavedForcedLocation = string.Empty;
        bool lFoundSecretEnding_Picture = false;
        // Holds the value of a VOICE_SFX command until the next scene row uses it. Null or empty
        // means no sound is waiting.
        string lSaveCurrentSfx = null;

        // A shared field. -1 means the current event has had no CHOICE_OPTION row yet. Otherwise
        // it holds the index of the scene that carries the choices.
        mOptionSceneIndex = -1; //To control where the choices are

        // Index into EventScenes of the event being written. It advances only after rows that set
        // lShowWarningOnNoScene, so command rows and OPTIONx_ rows leave it unchanged.
        int lCurrentEventScene = 0; //Current event scene we are processing
        // Starts one past the last element. The first header row replaces it with either a
        // matching slot or a newly appended one.
        int lIndexEventWritten = aEventManager.Events.Length; //Used to control which event are we writing. This event have not been written, not exists.
        List<string> lCurrentOutfitList = new List<string>();  //Current persisting outfit list, and the outfit list of each flow path.
        List<string> lCurrentOutfitList_SavedLayout = new List<string>();  //Current persisting outfit list, and the outfit list of each flow path.
        // These three lists, like the outfit lists, are cleared only at a header row. They
        // therefore gather entries from every flow path of an event before
        // CloseCurrentWrittenEvent receives them.
        List<string> lFlowPath_AllNpcsUsedInLayout = new List<string>();  //Current npcs used on each path, used for continuity
        List<string> lFlowPath_AllLovesInLayout = new List<string>();  //Loves used on each flow path (for special event)
        List<string> lFlowPath_AllCameosInLayout = new List<string>();  //Cameos used on each flow path

        // Empty until the first OPTIONx_ row of an event, then it holds the name of the latest
        // such row. LOVE, CONTINUITY and the RULE commands use it to pick a path, and the LAYOUT,
        // OUTFIT and BACKGROUND_FORCED commands save their state only while it is empty.
        string lCurrentFlow = string.Empty;

        //Read line by line
        for( int indexLine = 0; indexLine < lAllCells.Length; indexLine++ )
        {
            // Despite its name, this is true only for rows that fill a scene, which are speaker
            // rows and CHOICE_OPTION2. For those rows the outfit list is stored on the scene and
            // lCurrentEventScene advances at the end of the iteration.
            bool lShowWarningOnNoScene = false;
            string[] cells = lAllCells[indexLine];
            // The same stripping already ran in the validation pass. Running it again changes
            // nothing, but it keeps this loop correct on its own.
            cells[0] = cells[0].Replace( " ", string.Empty );
            cells[1] = cells[1].Replace( " ", string.Empty );
            if( cells[0] == string.Empty ) { continue; } //Empty line (probably unused done d.b.c lines)
            bool lIsDone_TopicTags = false;
            bool lIsDone_ArgumentTags = false;

            //Command line, set control variables. Can modify current variables (Location, NPC sprites, outfits, etc.) Does not get counted as an event scene.
            cells[0] = cells[0].ToUpper();
            // A header row. It closes the open event, finds or makes a slot in Events for the new
            // one, and resets all per-event state.
            if( cells[0].Contains( ">>>" ) == true )
            {
                // An empty lLocation means no event has been opened yet, which is the case only at
                // the first header. The accumulated lists are passed to CloseCurrentWrittenEvent
                // here, before they are cleared further down in this branch.
                if( lLocation != string.Empty ) //Registered an event in the previous iteraction?
                {
                    //Close the previous event
                    CloseCurrentWrittenEvent( aEventManager, lIndexEventWritten, lLocation, lFlowPath_AllNpcsUsedInLayout, lFlowPath_AllCameosInLayout, ref allGood, aVerboseOnConclusion );
                    // The index is reset to the end of the array, which is where the new event
                    // goes if no existing slot has its name.
                    lIndexEventWritten = aEventManager.Events.Length;
                }

                lCurrentEventScene = 0;
                mOptionSceneIndex = -1; //Reset Option Scene detector
                // Cell 1 has had its spaces removed but keeps its case, because only command rows
                // upper-case cell 1.
                lLocation = cells[1]; //Register new Location

                if( lLocation == string.Empty )
                {
                    Debug.LogError( "ERROR! Event has no name! " + lIndexEventWritten );
                    allGood = false;
                }

                //Look through remaining lines to see how many scenes this event has (nº lines that are fit to be parsed as scene)
                int lFoundValidLines = 0;
                // The scene count is found before any scene is written, so EventScenes can be
                // sized exactly. The scan stops at the next header and skips empty rows, any
                // command row, and any label in mCommandsToExcludeForNewScene. The count has to
                // equal the number of rows that later advance lCurrentEventScene. A larger number
                // of scene rows would index past the array, and a smaller number leaves empty
                // scenes at the end.
                for( int i = indexLine + 1; i < lAllCells.Length; i++ )
                {
                    if( lAllCells[i][0].Contains( ">>>" ) == true ) { break; } //We reached next event, no more valid lines         
                    if( lAllCells[i][0] == string.Empty || lAllCells[i][0].Contains( ">" ) == true || new List<string>( mCommandsToExcludeForNewScene ).Contains( lAllCells[i][0] ) == true ) { continue; } //Empty line (probably unused done d.b.c lines) or command line
                    lFoundValidLines++;
                }

                //Prepare a place to write the new event
                bool lFound = false;
                // Existing names are compared from index 6, in the same way as the pruning pass. A
                // single match becomes the slot to overwrite. A second match is reported, and the
                // first match is kept as the slot.
                for( int i = 0; i < aEventManager.Events.Length; i++ )
                {
                    if( aEventManager.Events[i].EventName.Length > 6 && aEventManager.Events[i].EventName.Substring( 6 ) == lLocation )
                    {
                        if( lFound == false )
                        {
                            lFound = true;
                            lIndexEventWritten = i; //Found an event (usually from the previous version of DB) with the same name we are going to overwrite 
                        }
                        else
                        {
                            Debug.LogError( "Error! Event is repeated! " + lLocation );
                            allGood = false;
                        }
                    }
                }
                // No slot was found, so Events is rebuilt one element longer. Here
                // lIndexEventWritten still holds the old length.
                if( lFound == false )
                {
                    //Did not found the event we will overwrite, add an empty one at the end 

                    //Backup old events
                    EventManager.CEventFlow[] lOldEvents = new EventManager.CEventFlow[aEventManager.Events.Length];
                    // Each event is copied through the CEventFlow copy constructor before the
                    // array reference is replaced.
                    for( int i = 0; i < aEventManager.Events.Length; i++ )
                    {
                        lOldEvents[i] = new EventManager.CEventFlow( aEventManager.Events[i] );
                    }

                    //Destroy old array and create new one
                    aEventManager.Events = new EventManager.CEventFlow[lOldEvents.Length + 1];

                    //Refill array with old events + new event slots
                    int count = -1;
                    // Copying skips the target index, which leaves it free. For example, with 3
                    // old events and target 1, i=0 goes to 0, i=1 goes to 2 and i=2 goes to 3, so
                    // slot 1 is left empty. Because the target here equals the old length, no i
                    // matches it, and the free slot is the last one.
                    for( int i = 0; i < lOldEvents.Length; i++ )
                    {
                        if( i == lIndexEventWritten )
                        {
                            count += 2; //Must do back trick, because the new empty array is inserted are right the event we want to overwrite
                        }
                        else
                        {
                            count++;
                        }
                        aEventManager.Events[count] = new EventManager.CEventFlow( lOldEvents[i] );
                    }
                }

                //At this point, we have either overwritten an event with one with the same name, or we have created a new one in the array in the place we want

                //Create new event in its proper place
                aEventManager.Events[lIndexEventWritten] = new EventManager.CEventFlow();

                //Init event string arrays with the exact size to avoid problems with aditional infos
                aEventManager.Events[lIndexEventWritten].EventScenes = new EventManager.CEventFlow.CEventScene[lFoundValidLines];
                // Every scene slot gets its own fresh CEventScene, so the writes by index below
                // never meet a null element. An overwritten event also loses everything it held,
                // because a new CEventFlow replaced it just above.
                for( int i = 0; i < lFoundValidLines; i++ )
                {
                    aEventManager.Events[lIndexEventWritten].EventScenes[i] = new EventManager.CEventFlow.CEventScene();
                }

                //Register general event info         
                aEventManager.Events[lIndexEventWritten].EventName = lLocation;
                // Everything describing the previous event is cleared here, so no location,
                // layout, outfit, forced background, flow path, secret-ending flag or waiting
                // sound carries over into the new event.
                lForcedLocation = string.Empty;
                lCurrentForcedLocation = string.Empty;
                lCurrentLayout = EEventLayoutType.None;
                lNPCsInCurrentLayout = new string[4];
                lSavedForcedLocation = string.Empty;
                lSavedLayout = EEventLayoutType.None;
                lSavedNPCsInCurrentLayout = new string[4];
                lCurrentOutfitList.Clear();
                lCurrentOutfitList_SavedLayout.Clear();
                lIsDone_TopicTags = false;
                lIsDone_ArgumentTags = false;
                lFlowPath_AllNpcsUsedInLayout.Clear();
                lFlowPath_AllLovesInLayout.Clear();
                lFlowPath_AllCameosInLayout.Clear();
                lCurrentFlow = string.Empty;
                lFoundSecretEnding_Picture = false;
                lSaveCurrentSfx = null;
            }
            else if( cells[0].Contains( ">" ) == true ) //Command line, register data and continue to the next cell.
            {
                // The value is kept in its original case only for VOICE_SFX. Every other command
                // sees it upper-cased, so comparisons such as NONE and NORMAL are
                // case-insensitive.
                string originalControlLineCells1 = cells[1];
                cells[1] = cells[1].ToUpper();

                // EVENT_TYPE has to come before any command or scene row that checks EventType.
                // Those are LOVE on LoveChoice events, SECRETENDING_PICTURE, the stat parsing on
                // CHOICE_OPTION rows, and the Cafeteria background.
                if( cells[0] == ">EVENT_TYPE" )
                {
                    //Parse and warn if wrong event type
                    try
                    {
                        // A fresh event starts as Standard, so the first EVENT_TYPE sets the type
                        // and any later one is reported. Enum.Parse ignores case here and throws
                        // on an unknown name, which the catch logs.
                        if( aEventManager.Events[lIndexEventWritten].EventType == EEventType.Standard )
                        {
                            aEventManager.Events[lIndexEventWritten].EventType = (EEventType)Enum.Parse( typeof( EEventType ), cells[1], true );
                        }
                        else
                        {
                            Debug.LogError( "ERROR! Event type already defined! ::: " + cells[1] + " in " + lLocation );
                            allGood = false;
                        }
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "ERROR recognizing Event type! ::: " + cells[1] + " ::: " + lLocation + " :: " + e );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">LOCATION" )
                {
                    // The last LOCATION row wins, even when more than one is reported. The value
                    // is read for every later scene row in the default-location step near the end
                    // of the loop.
                    if( lForcedLocation != string.Empty )
                    {
                        Debug.LogError( "ERROR! Several locations on same event: " + lLocation );
                        allGood = false;
                    }
                    lForcedLocation = cells[1];
                }
                else if( cells[0] == ">LAYOUT" )
                {
                    //Register the layout type for whole event, possible NPC names used for further speaking and the outfit list (if stated)
                    string[] lNpcs = cells[1].Split( ':' );

                    // The format is TYPE:NPC1_NPC2_..., so for example "DUO:ANNA_BEN" gives the
                    // layout text "DUO" and then the two names.
                    string lLayoutType = lNpcs[0];

                    //Set layout
                    try
                    {
                        // An unrecognised layout falls back to None, which expects zero NPCs. Any
                        // names given with it are then reported as a wrong count as well.
                        lCurrentLayout = (EEventLayoutType)Enum.Parse( typeof( EEventLayoutType ), lLayoutType, true );
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "ERROR recognizing Layout [Format: Layout:speaker1_speaker2_speakerN] ::: " + lLayoutType + " in " + lLocation + " :: " + e );
                        lCurrentLayout = EEventLayoutType.None;
                        allGood = false;
                    }

                    //Check we using the correct number of characters for the layout
                    int lNumberOfReferencedNpcs = 0;
                    // The expected NPC count per layout is 0, 1, 2, 3 or 4, and the Team variants
                    // count all the characters on both sides.
                    switch( lCurrentLayout )
                    {
                        case EEventLayoutType.None:
                            lNumberOfReferencedNpcs = 0;
                            break;
                        case EEventLayoutType.Solo:
                            lNumberOfReferencedNpcs = 1;
                            break;
                        case EEventLayoutType.Duo:
                            lNumberOfReferencedNpcs = 2;
                            break;
                        case EEventLayoutType.Trio:
                        case EEventLayoutType.Team1to2:
                        case EEventLayoutType.Team2to1:
                            lNumberOfReferencedNpcs = 3;
                            break;
                        case EEventLayoutType.Quartet:
                        case EEventLayoutType.Team2to2:
                        case EEventLayoutType.Team1to3:
                        case EEventLayoutType.Team3to1:
                            lNumberOfReferencedNpcs = 4;
                            break;
                    }

                    string[] lTempNpcArray = new string[0];
                    // With no ':' part, the name list stays empty. This only passes the count
                    // check when the layout is None.
                    if( lNpcs.Length > 1 )
                    {
                        lTempNpcArray = lNpcs[1].Split( '_' );
                    }

                    // For example, "TRIO:A_B" expects 3 and gets 2, which is reported. The two
                    // names are still stored below.
                    if( lTempNpcArray.Length != lNumberOfReferencedNpcs )
                    {
                        Debug.LogError( "ERROR! Incorrect number of NPCs for Layout ::: " + lCurrentLayout + " expected " + lNumberOfReferencedNpcs + " got " + lTempNpcArray.Length + " :: " + cells[1] + " in " + lLocation );
                        allGood = false;
                    }

                    //Set npc names on this layout
                    lNPCsInCurrentLayout = new string[4]; //clean old names
                    // Unused slots hold empty strings rather than null, so the speaker check later
                    // compares against defined values.
                    lNPCsInCurrentLayout[0] = string.Empty;
                    lNPCsInCurrentLayout[1] = string.Empty;
                    lNPCsInCurrentLayout[2] = string.Empty;
                    lNPCsInCurrentLayout[3] = string.Empty;

                    // Each name also goes into the event-wide NPC list, without duplicates, which
                    // CloseCurrentWrittenEvent receives later.
                    for( int i = 0; i < lTempNpcArray.Length; i++ )
                    {
                        lNPCsInCurrentLayout[i] = lTempNpcArray[i];

                        if( lFlowPath_AllNpcsUsedInLayout.Contains( lTempNpcArray[i] ) == false )
                        {
                            lFlowPath_AllNpcsUsedInLayout.Add( lTempNpcArray[i] );
                        }
                    }

                    // The saved layout shares the same array object as the current one. A later
                    // LAYOUT row creates a new array before it writes names, so the saved names
                    // stay as they were.
                    if( lCurrentFlow == string.Empty ) { lSavedLayout = lCurrentLayout; lSavedNPCsInCurrentLayout = lNPCsInCurrentLayout; }
                }
                else if( cells[0] == ">OUTFIT" )
                {
                    //Register outfit for character, and register the outfit for this and following scenes until it changes (no back track support for this)
                    string[] lCurrentStatement = cells[1].Split( ':' );

                    //Error protection
                    if( lCurrentStatement.Length < 2 )
                    {
                        // A value without ':' is reported and replaced by a two-part fallback
                        // whose second part is "NONE". That sends it down the removal path below.
                        Debug.LogWarning( "Error! Incorrect outfit command: " + cells[1] + " -> in " + lLocation );
                        allGood = false;
                        lCurrentStatement = new string[2] { "polly", "NONE" };
                    }

                    // NONE or NORMAL removes the stored outfit entry. An entry counts as the NPC's
                    // when its text contains the name given, and only the first such entry is
                    // removed.
                    if( lCurrentStatement[1] == "NONE" || lCurrentStatement[1] == "NORMAL" )
                    {
                        //Remove from outfits the slot
                        bool lFound = false;
                        for( int i = 0; i < lCurrentOutfitList.Count; i++ )
                        {
                            if( lCurrentOutfitList[i].Contains( lCurrentStatement[0] ) == true )
                            {
                                lFound = true;
                                lCurrentOutfitList.RemoveAt( i );
                                break;
                            }
                        }
                        if( lFound == false )
                        {
                            Debug.LogWarning( "Error! Resetting outfit for " + lCurrentStatement[0] + ", but it was already reseted: " + cells[1] + " in " + lLocation );
                            allGood = false;
                        }
                    }
                    else
                    {
                        //Find if already Exists. Then Replace
                        bool lFound = false;
                        // Entries are stored whole, as "NAME:OUTFIT". Setting an outfit again
                        // replaces the first entry that contains the name, and otherwise it is
                        // appended. Scene rows later store only the part before ':'.
                        for( int i = 0; i < lCurrentOutfitList.Count; i++ )
                        {
                            if( lCurrentOutfitList[i].Contains( lCurrentStatement[0] ) == true )
                            {
                                lFound = true;
                                lCurrentOutfitList[i] = cells[1];
                                break;
                            }
                        }
                        if( lFound == false )
                        {
                            //Add if not
                            lCurrentOutfitList.Add( cells[1] );
                        }
                    }

                    // Before any flow path, the saved list becomes a separate copy. Later outfit
                    // changes inside a path therefore do not alter what each path restores.
                    if( lCurrentFlow == string.Empty ) { lCurrentOutfitList_SavedLayout = new List<string>( lCurrentOutfitList ); }
                }
                else if( cells[0] == ">BACKGROUND_FORCED" )
                {
                    //Register forced background, and register for this and following scenes until it changes (no back track support for this)
                    if( cells[1] == "NONE" || cells[1] == "NORMAL" )
                    {
                        lCurrentForcedLocation = string.Empty;
                    }
                    else
                    {
                        // The background stays in force for the scene rows that follow until NONE
                        // or NORMAL clears it. Before any flow path it is also saved so each path
                        // can restore it.
                        lCurrentForcedLocation = cells[1];
                    }

                    //Save earliest forced background
                    if( lCurrentFlow == string.Empty ) { lSavedForcedLocation = lCurrentForcedLocation; }
                }
                else if( cells[0] == ">TOPIC_TAGS" )
                {
                    // Spaces are removed, the value is split on commas, and a copy of the
                    // resulting array is stored on the event.
                    if( lIsDone_TopicTags == false )
                    {
                        lIsDone_TopicTags = true;
                        cells[1] = cells[1].Replace( " ", string.Empty );
                        string[] lTempArray = cells[1].Split( ',' );
                        aEventManager.Events[lIndexEventWritten].TopicTags = (string[])lTempArray.Clone();
                    }
                    else
                    {
                        Debug.LogWarning( "Error! Topic_tags already present before for this event! " + lLocation );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">ARGUMENT_TAGS" )
                {
                    // Stored the same way as topic tags. Element 0 matters later, because
                    // EPILOGUECONDITION appends to it and the secret-ending check searches it.
                    if( lIsDone_ArgumentTags == false )
                    {
                        lIsDone_ArgumentTags = true;
                        cells[1] = cells[1].Replace( " ", string.Empty );
                        string[] lTempArray = cells[1].Split( ',' );
                        aEventManager.Events[lIndexEventWritten].ArgumentTags = (string[])lTempArray.Clone();
                    }
                    else
                    {
                        Debug.LogWarning( "Error! Argument_tags already present before for this event! " + lLocation );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">RESTRICTION" )
                {
                    //Register restriction, and size of the restriction array 
                    cells[1] = cells[1].Replace( " ", string.Empty );
                    // The format is TYPE:VALUE. Spaces are removed first, so for example "EVENT :
                    // X" is read as type "EVENT" with value "X".
                    string[] lTempArray = cells[1].Split( ':' );

                    bool lIsRestrictionValid = false;

                    EEventRestrictionType lType = EEventRestrictionType.Event;
                    try
                    {
                        // The restriction is only added when the type parses and a value follows
                        // the ':'. Each failure is logged and clears allGood.
                        lType = (EEventRestrictionType)Enum.Parse( typeof( EEventRestrictionType ), lTempArray[0], true );
                        lIsRestrictionValid = true;
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "ERROR recognizing restriction : " + lTempArray[0] + " ::: " + cells[1] + " in " + lLocation + " :: " + e );
                        allGood = false;
                    }

                    if( lIsRestrictionValid == true && lTempArray.Length < 2 )
                    {
                        Debug.LogError( "ERROR restriction has no value : " + cells[1] + " in " + lLocation );
                        allGood = false;
                        lIsRestrictionValid = false;
                    }

                    // lIsEqual starts true and is only switched off by a '<' in a Love value or a
                    // NOT_ prefix on other types. AddNewRestrictionToEvent then gets the type,
                    // this flag and the cleaned value.
                    if( lIsRestrictionValid == true )
                    {
                        bool lIsEqual = true;
                        // A Love value carries an NPC name and a comparison. A '<' sets lIsEqual
                        // false and a '>' sets it true. With neither, the error is logged and
                        // lIsEqual stays true.
                        if( lType == EEventRestrictionType.Love )
                        {
                            //Parse comparison type and NPC name
                            if( lTempArray[1].Contains( "<" ) == true )
                            {
                                lIsEqual = false;
                            }
                            else if( lTempArray[1].Contains( ">" ) == true )
                            {
                                lIsEqual = true;
                            }
                            else
                            {
                                Debug.LogError( "ERROR with love restriction. It has no comparison operator : " + lTempArray[1] + " ::: " + cells[1] + " in " + lLocation );
                                allGood = false;
                            }

                            // Both operators become '_' so the name can be split off. For example,
                            // "NAME>2" becomes "NAME_2", and part 0 is "NAME". The value passed on
                            // keeps the original operator.
                            string lChefName = lTempArray[1].Replace( "<", "_" );
                            lChefName = lChefName.Replace( ">", "_" );
                            string[] lChefNameParts = lChefName.Split( '_' );

                            bool lIsValidName = false;
                            // The name is valid only if it exactly matches an entry of
                            // NpcSpeakers_ALL after upper-casing.
                            for( int i = 0; i < GameConstants.NpcSpeakers_ALL.Length; i++ )
                            {
                                if( GameConstants.NpcSpeakers_ALL[i] == lChefNameParts[0].ToUpper() )
                                {
                                    lIsValidName = true;
                                    break;
                                }
                            }

                            if( lIsValidName == false )
                            {
                                Debug.LogError( "ERROR with love restriction. Unrecognized NPC : " + lChefNameParts[0] + " ::: " + cells[1] + " in " + lLocation );
                                allGood = false;
                            }
                        }
                        else if( lType == EEventRestrictionType.From_Turn )
                        {
                            //Do nothing, lTempArray[1] is OK.
                        }
                        else
                        {
                            //Parse NOT
                            if( lTempArray[1].Contains( "NOT_" ) == true )
                            {
                                // For example, "NOT_X" gives lIsEqual false and the value "X".
                                // Replace removes every occurrence of "NOT_", not only the leading
                                // one.
                                lIsEqual = false;
                                lTempArray[1] = lTempArray[1].Replace( "NOT_", string.Empty );
                            }
                        }

                        //Add restriction
                        AddNewRestrictionToEvent( aEventManager, lIndexEventWritten, lType, lIsEqual, lTempArray[1], lLocation, ref allGood );
                    }
                }
                else if( cells[0] == ">LOVE" ) //Register love bonus
                {
                    // LOVE is only accepted after an OPTIONx_ row has set a flow path, because the
                    // love change is attached to that path.
                    if( lCurrentFlow == string.Empty )
                    {
                        Debug.LogError( "Error! Love command present outside an option path: " + cells[1] + " in " + lLocation );
                        allGood = false;
                    }
                    else
                    {
                        cells[1] = cells[1].Replace( " ", string.Empty );

                        // Loves are collected across all paths of the event, without duplicates,
                        // so the same lover on two paths counts once.
                        if( lFlowPath_AllLovesInLayout.Contains( cells[1] ) == false )
                        {
                            lFlowPath_AllLovesInLayout.Add( cells[1] );
                        }

                        // A name cannot be both a love target and a cameo in the same event.
                        if( lFlowPath_AllCameosInLayout.Contains( cells[1] ) == true )
                        {
                            Debug.LogError( "ERROR! Conflicting Love with Cameo: " + cells[1] + " in " + lLocation );
                            allGood = false;
                        }

                        // On LoveChoice events more than two distinct lovers is an error. For
                        // example, ANNA on one path and BEN and CARL on others makes three, which
                        // is reported.
                        if( lFlowPath_AllLovesInLayout.Count > 2 && aEventManager.Events[lIndexEventWritten].EventType == EEventType.LoveChoice )
                        {
                            string debug = string.Empty;
                            for( int i = 0; i < lFlowPath_AllLovesInLayout.Count; i++ )
                            {
                                debug = debug + lFlowPath_AllLovesInLayout[i] + ", ";
                            }
                            // This removes the trailing ", " that the loop left after the last
                            // name.
                            debug = debug.Substring( 0, debug.Length - 2 );

                            Debug.LogError( "ERROR. Love choice event with more than 2 possible lovers:  : " + debug + " in " + lLocation );
                            allGood = false;
                        }

                        // The love change is added for the current path. It is added even when one
                        // of the checks above has just cleared allGood.
                        AddNewLoveModificatorToEvent( aEventManager, lIndexEventWritten, lCurrentFlow, cells[1], lLocation, ref allGood );
                    }
                }
                else if( cells[0] == ">CAMEO" ) //Register cameo. They lower the opinion
                {
                    // Cameo values are upper-cased, then split on '_' so that "ANNA_BEN" names two
                    // NPCs.
                    cells[1] = cells[1].Replace( " ", string.Empty );
                    cells[1] = cells[1].ToUpper();

                    string[] lTempArray = cells[1].Split( '_' );

                    // Each name must be in LovableNpcs_ALL. Names that pass the check, and do not
                    // trip the love check, go into the cameo list handed to
                    // CloseCurrentWrittenEvent.
                    for( int i = 0; i < lTempArray.Length; i++ )
                    {
                        bool lIsValidName = false;
                        for( int j = 0; j < GameConstants.LovableNpcs_ALL.Length; j++ )
                        {
                            if( lTempArray[i] == GameConstants.LovableNpcs_ALL[j] )
                            {
                                lIsValidName = true;
                                break;
                            }
                        }

                        if( lIsValidName == false )
                        {
                            Debug.LogError( "ERROR! Unrecognized NPC in Cameo: " + lTempArray[i] + " in " + lLocation );
                            allGood = false;
                        }
                        else if( lFlowPath_AllLovesInLayout.Contains( cells[1] ) == true )
                        {
                            Debug.LogError( "ERROR! Conflicting Love with Cameo: " + cells[1] + " in " + lLocation );
                            allGood = false;
                        }
                        else
                        {
                            lFlowPath_AllCameosInLayout.Add( lTempArray[i] );
                        }
                    }
                }
                else if( cells[0] == ">CONTINUITY" || cells[0] == ">CONTINUITY_SELF" )
                {
                    try
                    {
                        //Flow path
                        int lCFlowPath = -1;
                        // Paths map to the array slots 0 to 3. Outside any path, the value is 999,
                        // which means the rule applies to all four paths.
                        switch( lCurrentFlow )
                        {
                            case "OPTION1_SUCCESS":
                                lCFlowPath = 0;
                                break;
                            case "OPTION1_FAILURE":
                                lCFlowPath = 1;
                                break;
                            case "OPTION2_SUCCESS":
                                lCFlowPath = 2;
                                break;
                            case "OPTION2_FAILURE":
                                lCFlowPath = 3;
                                break;
                            case "":
                                lCFlowPath = 999;
                                break;
                        }
                        if( lCFlowPath == -1 )
                        {
                            Debug.LogError( "ERROR with continuity, wrong flow path ::: " + cells[1] + " ; " + lCurrentFlow + " in " + lLocation );
                            allGood = false;
                        }

                        //Self
                        string lIsContinuitySelf = "false";
                        // The stored form is "VALUE:true" for CONTINUITY_SELF and "VALUE:false"
                        // for CONTINUITY.
                        if( cells[0] == ">CONTINUITY_SELF" )
                        {
                            lIsContinuitySelf = "true";
                        }

                        //Store           
                        if( mContinuitiesBuffer.ContainsKey( lLocation ) == false )
                        {
                            //New 
                            string[] flowPathType = new string[4];

                            // For example, CONTINUITY_SELF with X inside OPTION2_SUCCESS sets slot
                            // 2 to "X:true". Outside any path, all four slots are set. Slots never
                            // set stay null.
                            if( lCFlowPath == 999 )
                            {
                                //Same rule for all options 
                                flowPathType[0] = cells[1] + ":" + lIsContinuitySelf;
                                flowPathType[1] = cells[1] + ":" + lIsContinuitySelf;
                                flowPathType[2] = cells[1] + ":" + lIsContinuitySelf;
                                flowPathType[3] = cells[1] + ":" + lIsContinuitySelf;
                            }
                            else
                            {
                                //On given flow path
                                flowPathType[lCFlowPath] = cells[1] + ":" + lIsContinuitySelf;
                            }
                            // The buffer is keyed by event name and is not cleared in this method.
                            // A later row for the same event overwrites only the slots it targets.
                            mContinuitiesBuffer.Add( lLocation, flowPathType );
                        }
                        else
                        {
                            //Update
                            if( lCFlowPath == 999 )
                            {
                                //Same rule for all options 
                                mContinuitiesBuffer[lLocation][0] = cells[1] + ":" + lIsContinuitySelf;
                                mContinuitiesBuffer[lLocation][1] = cells[1] + ":" + lIsContinuitySelf;
                                mContinuitiesBuffer[lLocation][2] = cells[1] + ":" + lIsContinuitySelf;
                                mContinuitiesBuffer[lLocation][3] = cells[1] + ":" + lIsContinuitySelf;
                            }
                            else
                            {
                                //On given flow path
                                mContinuitiesBuffer[lLocation][lCFlowPath] = cells[1] + ":" + lIsContinuitySelf;
                            }
                        }
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "ERROR with continuity ::: " + cells[1] + " in " + lLocation + " :: " + e );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">RULE_NOMORETAGS" )
                {
                    try
                    {
                        // The tags are split on commas and appended to whatever the path already
                        // has, so repeated rows add up.
                        char[] lCharSeparators = new char[] { ',' };

                        //Flow path
                        switch( lCurrentFlow )
                        {
                            // Inside a path, only that path's array grows. The existing tags are
                            // copied into a list, the new ones are appended, and the array is
                            // replaced.
                            case "OPTION1_SUCCESS":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags = lOldTags.ToArray();
                                }
                                break;
                            case "OPTION1_FAILURE":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags = lOldTags.ToArray();
                                }
                                break;
                            case "OPTION2_SUCCESS":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags = lOldTags.ToArray();
                                }
                                break;
                            case "OPTION2_FAILURE":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags = lOldTags.ToArray();
                                }
                                break;
                            // Outside any path, the tags of all four paths are merged with the new
                            // ones, and every path gets its own copy of the merged array. For
                            // example, [A] on Option1Success, [B] on Option2Failure and new "C"
                            // give [A,B,C] on all four. Duplicates are not removed.
                            case "":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags[i] );
                                        }
                                    }

                                    if( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags[i] );
                                        }
                                    }

                                    if( aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags[i] );
                                        }
                                    }

                                    if( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags[i] );
                                        }
                                    }

                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }

                                    aEventManager.Events[lIndexEventWritten].Option1Success_RuleNoMoreTags = lOldTags.ToArray();
                                    aEventManager.Events[lIndexEventWritten].Option1Failure_RuleNoMoreTags = lOldTags.ToArray();
                                    aEventManager.Events[lIndexEventWritten].Option2Success_RuleNoMoreTags = lOldTags.ToArray();
                                    aEventManager.Events[lIndexEventWritten].Option2Failure_RuleNoMoreTags = lOldTags.ToArray();
                                }
                                break;
                            default:
                                Debug.LogError( "ERROR with rule, wrong flow path ::: " + cells[1] + " ; " + lCurrentFlow + " in " + lLocation );
                                allGood = false;
                                break;
                        }
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "ERROR with rule ::: " + cells[1] + " in " + lLocation + " :: " + e );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">RULE_MORETAGS" )
                {
                    // Works exactly like RULE_NOMORETAGS, but on the MoreTags arrays.
                    try
                    {
                        char[] lCharSeparators = new char[] { ',' };

                        //Flow path
                        switch( lCurrentFlow )
                        {
                            case "OPTION1_SUCCESS":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags = lOldTags.ToArray();
                                }
                                break;
                            case "OPTION1_FAILURE":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags = lOldTags.ToArray();
                                }
                                break;
                            case "OPTION2_SUCCESS":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags = lOldTags.ToArray();
                                }
                                break;
                            case "OPTION2_FAILURE":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags[i] );
                                        }
                                    }
                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }
                                    aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags = lOldTags.ToArray();
                                }
                                break;
                            // Outside any path, this merges all four arrays plus the new tags and
                            // writes the result to every path, just like the NoMoreTags case.
                            case "":
                                {
                                    List<string> lOldTags = new List<string>();
                                    if( aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags[i] );
                                        }
                                    }

                                    if( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags[i] );
                                        }
                                    }

                                    if( aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags[i] );
                                        }
                                    }

                                    if( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags != null )
                                    {
                                        for( int i = 0; i < aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags.Length; i++ )
                                        {
                                            lOldTags.Add( aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags[i] );
                                        }
                                    }

                                    string[] lTags = cells[1].Split( lCharSeparators );
                                    for( int i = 0; i < lTags.Length; i++ )
                                    {
                                        lOldTags.Add( lTags[i] );
                                    }

                                    aEventManager.Events[lIndexEventWritten].Option1Success_RuleMoreTags = lOldTags.ToArray();
                                    aEventManager.Events[lIndexEventWritten].Option1Failure_RuleMoreTags = lOldTags.ToArray();
                                    aEventManager.Events[lIndexEventWritten].Option2Success_RuleMoreTags = lOldTags.ToArray();
                                    aEventManager.Events[lIndexEventWritten].Option2Failure_RuleMoreTags = lOldTags.ToArray();
                                }
                                break;
                            default:
                                Debug.LogError( "ERROR with rule, wrong flow path ::: " + cells[1] + " ; " + lCurrentFlow + " in " + lLocation );
                                allGood = false;
                                break;
                        }
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "ERROR with rule ::: " + cells[1] + " in " + lLocation + " :: " + e );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">EPILOGUECONDITION" )
                {
                    // ARGUMENT_TAGS has to come first, because the condition is appended to
                    // ArgumentTags[0].
                    if( aEventManager.Events[lIndexEventWritten].ArgumentTags.Length > 0 )
                    {
                        // Only one condition is allowed per event. It is an error if the value
                        // holds both kinds, or if element 0 already carries the marker of the kind
                        // being added.
                        if( ( cells[1].Contains( "MINORNPC:" ) == true && cells[1].Contains( "EVENT:" ) == true )
                            ||
                            ( cells[1].Contains( "MINORNPC:" ) == true && aEventManager.Events[lIndexEventWritten].ArgumentTags[0].Contains( "#MINORNPC#" ) == true ) ||
                            ( cells[1].Contains( "EVENT:" ) == true && aEventManager.Events[lIndexEventWritten].ArgumentTags[0].Contains( "#EVENT#" ) == true ) )
                        {
                            Debug.LogError( "ERROR Epilogue event has 2 conditions! ::: " + lLocation );
                            allGood = false;
                        }
                        else
                        {
                            if( cells[1].Contains( "MINORNPC:" ) == true )
                            {
                                // For example, with ArgumentTags[0] "T", the value "EVENT:X" makes
                                // it "T|#EVENT#X".
                                cells[1] = cells[1].ToUpper().Replace( "MINORNPC:", "#MINORNPC#" );
                                aEventManager.Events[lIndexEventWritten].ArgumentTags[0] = aEventManager.Events[lIndexEventWritten].ArgumentTags[0] + "|" + cells[1];
                            }
                            else if( cells[1].Contains( "EVENT:" ) == true )
                            {
                                cells[1] = cells[1].ToUpper().Replace( "EVENT:", "#EVENT#" );
                                aEventManager.Events[lIndexEventWritten].ArgumentTags[0] = aEventManager.Events[lIndexEventWritten].ArgumentTags[0] + "|" + cells[1];
                            }
                            else
                            {
                                Debug.LogError( "ERROR Epilogue event has invalid condition! (Must be MINORNPC: or EVENT:) ::: " + lLocation );
                                allGood = false;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError( "ERROR Epilogue event without argument tags! ::: " + lLocation );
                        allGood = false;
                    }
                }
                else if( cells[0] == ">SECRETENDING_PICTURE" )
                {
                    // This needs EVENT_TYPE Special to have been read earlier. The flag only
                    // changes which background the secret-ending branch loads for later scene
                    // rows.
                    if( aEventManager.Events[lIndexEventWritten].EventType != EEventType.Special )
                    {
                        Debug.LogError( "ERROR, SecretEnding_Picture command present in non ending event. ::: " + lLocation );
                        allGood = false;
                    }
                    else
                    {
                        lFoundSecretEnding_Picture = true;
                    }
                }
                else if( cells[0] == ">VOICE_SFX" )
                {
                    // The value keeps its original case. It attaches to the next non-command row
                    // and is cleared there.
                    lSaveCurrentSfx = originalControlLineCells1;
                }
                else
                {
                    // Every unknown command clears allGood, but parsing goes on with the next row.
                    Debug.LogWarning( "Error! Unrecognized command: " + cells[0] + " in " + lLocation );
                    allGood = false;
                }
            }
            else
            {
                //Display warning if no scene
                if( cells.Length > 2 )
                {
                    // Cell 2 is the dialogue and is checked for genre tags.
                    CheckGenreTags( cells[2] );
                }
                else
                {
                    Debug.LogWarning( "Warning, scene does not have dialogue. In " + lLocation + " -> " + cells[0] );
                    // With no dialogue cell, the row is padded to three cells with an empty
                    // string, so every cells[2] read below stays in range.
                    Array.Resize( ref cells, 3 );
                    cells[2] = string.Empty;
                }

                // Speaker rows fill one scene each with the speaker, the sprites and the text.
                if( IsSpeaker( cells[0] ) == true )
                {
                    //Speaker line

                    //Make sure next character is present on the layout
                    if( cells[0] != "NARRATOR" )
                    {
                        // NARRATOR may speak without a layout. Any other speaker needs a layout,
                        // and its name has to be one of the NPCs that layout listed.
                        if( lCurrentLayout == EEventLayoutType.None )
                        {
                            Debug.LogError( "Error! Event layout not set (LAYOUT NONE) when NPC speaks! " + lLocation + " -> " + cells[0] + " ::: " + cells[2] );
                            allGood = false;
                        }
                        else
                        {
                            bool lFoundNpcSpeaker = false;
                            for( int i = 0; i < lNPCsInCurrentLayout.Length; i++ )
                            {
                                if( lNPCsInCurrentLayout[i] == cells[0] )
                                {
                                    lFoundNpcSpeaker = true;
                                    break;
                                }
                            }
                            if( lFoundNpcSpeaker == false )
                            {
                                Debug.LogError( "Error! Speaker NPC not present on current layout! " + lLocation + " -> " + cells[0] + " ::: " + cells[2] );
                                allGood = false;
                            }
                        }
                    }

                    //Make sure its correctly tag, for Killer Character
                    string lSpeakerCorrectTag = string.Empty;
                    // The stored tag must exactly match an entry of NpcSpeakers_ALL. If nothing
                    // matches, an empty tag is written and the error is logged.
                    for( int i = 0; i < GameConstants.NpcSpeakers_ALL.Length; i++ )
                    {
                        if( cells[0] == GameConstants.NpcSpeakers_ALL[i] )
                        {
                            lSpeakerCorrectTag = GameConstants.NpcSpeakers_ALL[i];
                            break;
                        }
                    }

                    if( lSpeakerCorrectTag == string.Empty )
                    {
                        Debug.LogError( "Error! Speaker not recognized! " + lLocation + " -> " + cells[0] + " ::: " + cells[2] );
                        allGood = false;
                    }

                    //Register new speaker, text and option choices
                    aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].WhoSpeaksNPC = lSpeakerCorrectTag;

                    //Used for further continuity
                    if( lFlowPath_AllNpcsUsedInLayout.Contains( lSpeakerCorrectTag ) == false )
                    {
                        lFlowPath_AllNpcsUsedInLayout.Add( lSpeakerCorrectTag );
                    }

                    //Set sprites
                    if( SetNpcSprites( aEventManager, lIndexEventWritten, lCurrentEventScene, lLocation, lForcedLocation, lSpeakerCorrectTag, lCurrentLayout, lNPCsInCurrentLayout, lCurrentOutfitList, cells, ref allGood ) == false )
                    {
                        // SetNpcSprites can report through both its return value and allGood.
                        // Either way, allGood ends false.
                        allGood = false;
                    }

                    //Text
                    SetTextByLanguage( ref aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Text, cells[2], ( cells.Length >= 4 ) ? cells[3] : string.Empty, ( cells.Length >= 5 ) ? cells[4] : string.Empty );

                    // Cells 3 and 4 are passed as further text versions when present, and
                    // otherwise as empty strings.
                    lShowWarningOnNoScene = true;
                }
                else if( cells[0].Contains( "CHOICE_OPTION" ) == true )
                {
                    //This scene are the choice options
                    aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].IsOptionScene = true;

                    // CHOICE_OPTION1 does not advance the scene index, so CHOICE_OPTION2 lands on
                    // the same scene. For example, with option 1 at scene 3 and option 2 directly
                    // after, both see index 3. A choice row on a different scene is reported.
                    if( mOptionSceneIndex != -1 && mOptionSceneIndex != lCurrentEventScene )
                    {
                        Debug.LogError( "ERROR! Option choices in bad order. " + cells[0] + " : " + cells[2] + "  ->  " + lLocation );
                        allGood = false;
                    }
                    mOptionSceneIndex = lCurrentEventScene;

                    //Set text and stats
                    if( cells[0] == "CHOICE_OPTION1" ) //This stat control if choice is a miss, fail, or a success. Standard stat control, do not change
                    {
                        // Option 1 text goes into the scene's Text, and option 2 into TextOption2.
                        SetTextByLanguage( ref aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Text, cells[2], ( cells.Length >= 4 ) ? cells[3] : string.Empty, ( cells.Length >= 5 ) ? cells[4] : string.Empty );

                        //Check if the event does not have a Chef guarantee success by love. If not, then the stats are required.
                        if( aEventManager.Events[lIndexEventWritten].EventType != EEventType.Cafeteria
                                  && aEventManager.Events[lIndexEventWritten].EventType != EEventType.Interactive_A_ChoosePlayer
                                  && aEventManager.Events[lIndexEventWritten].EventType != EEventType.Interactive_B_HelpOrHarm
                            )
                        {
                            try
                            {
                                // Cell 1 names the stat for the choice. It is parsed only for
                                // event types other than Cafeteria and the two Interactive types,
                                // so EVENT_TYPE must come earlier.
                                aEventManager.Events[lIndexEventWritten].StatRequired_Option1 = (EStat)Enum.Parse( typeof( EStat ), cells[1], true );
                            }
                            catch( Exception e )
                            {
                                Debug.LogError( "ERROR Unknown or missing Stat for choice ::: " + cells[1] + " ::: " + cells[0] + " -> " + cells[2] + " in " + lLocation + " :: " + e );
                                allGood = false;
                            }
                        }
                    }
                    else if( cells[0] == "CHOICE_OPTION2" )
                    {
                        // Same as option 1, but for TextOption2 and StatRequired_Option2.
                        SetTextByLanguage( ref aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].TextOption2, cells[2], ( cells.Length >= 4 ) ? cells[3] : string.Empty, ( cells.Length >= 5 ) ? cells[4] : string.Empty );

                        //Check if the event does not have a Chef guarantee success by love. If not, then the stats are required.
                        if( aEventManager.Events[lIndexEventWritten].EventType != EEventType.Cafeteria
                                  && aEventManager.Events[lIndexEventWritten].EventType != EEventType.Interactive_A_ChoosePlayer
                                  && aEventManager.Events[lIndexEventWritten].EventType != EEventType.Interactive_B_HelpOrHarm
                            )
                        {
                            try
                            {
                                aEventManager.Events[lIndexEventWritten].StatRequired_Option2 = (EStat)Enum.Parse( typeof( EStat ), cells[1], true );
                            }
                            catch( Exception e )
                            {
                                Debug.LogError( "ERROR Unknown or missing Stat for choice ::: " + cells[1] + " ::: " + cells[0] + " -> " + cells[2] + " in " + lLocation + " :: " + e );
                                allGood = false;
                            }
                        }

                        // Sprites are set once for the option scene, with no speaker, when the
                        // second option is read.
                        if( SetNpcSprites( aEventManager, lIndexEventWritten, lCurrentEventScene, lLocation, lForcedLocation, string.Empty, lCurrentLayout, lNPCsInCurrentLayout, lCurrentOutfitList, cells, ref allGood ) == false )
                        {
                            allGood = false;
                        }

                        // Only option 2 advances the scene index, so the next scene row starts
                        // after the choices.
                        lShowWarningOnNoScene = true;
                    }
                }
                else if( cells[0] == "OPTION1_SUCCESS" || cells[0] == "OPTION1_FAILURE" || cells[0] == "OPTION2_SUCCESS" || cells[0] == "OPTION2_FAILURE" )
                {
                    //This scene are the success and failure flow path

                    //Register path info
                    if( mOptionSceneIndex != -1 )
                    {
                        // OPTIONx_ rows do not advance the index. The recorded index is therefore
                        // the scene the next scene row fills, which is the first scene of that
                        // path.
                        if( cells[0] == "OPTION1_SUCCESS" )
                        {
                            aEventManager.Events[lIndexEventWritten].IndexSceneOfOption1Success = lCurrentEventScene;
                            lCurrentFlow = "OPTION1_SUCCESS";
                        }
                        else if( cells[0] == "OPTION1_FAILURE" )
                        {
                            aEventManager.Events[lIndexEventWritten].IndexSceneOfOption1Failure = lCurrentEventScene;
                            lCurrentFlow = "OPTION1_FAILURE";
                        }
                        else if( cells[0] == "OPTION2_SUCCESS" )
                        {
                            aEventManager.Events[lIndexEventWritten].IndexSceneOfOption2Success = lCurrentEventScene;
                            lCurrentFlow = "OPTION2_SUCCESS";
                        }
                        else if( cells[0] == "OPTION2_FAILURE" )
                        {
                            aEventManager.Events[lIndexEventWritten].IndexSceneOfOption2Failure = lCurrentEventScene;
                            lCurrentFlow = "OPTION2_FAILURE";
                        }

                        //Reset current outfit, set to previous layout
                        lCurrentLayout = lSavedLayout;
                        // Every path starts from the layout, NPCs, outfits and forced background
                        // saved before the first path. Changes made inside one path never reach
                        // the next.
                        lNPCsInCurrentLayout = lSavedNPCsInCurrentLayout;
                        lCurrentOutfitList = new List<string>( lCurrentOutfitList_SavedLayout );
                        lCurrentForcedLocation = lSavedForcedLocation;
                    }
                    else
                    {
                        Debug.LogError( "ERROR! Choice options not found! " + lLocation );
                        allGood = false;
                    }

                    // This closes the previous path. For example, with choices at scene 3,
                    // OPTION1_SUCCESS at index 4 finds scene 3 is the option scene and marks
                    // nothing. Scenes 4 and 5 follow, then OPTION1_FAILURE at index 6 marks scene
                    // 5 final. At index 0 with no choices, both sides are -1 and nothing is
                    // written.
                    if( lCurrentEventScene - 1 != mOptionSceneIndex )
                    {
                        aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene - 1].IsFinalScene = true;
                    }
                }
                else
                {
                    // Every row that is neither command, speaker, choice nor path label is
                    // reported. It still receives the layout and location steps below.
                    Debug.LogError( "Error! Unrecognized line: " + cells[0] + " in " + lLocation );
                    allGood = false;
                }

                //At this point, we parsed a valid line. Manage layout and location ...
                aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].SceneLayout = lCurrentLayout;

                //Set location info, if different from what previous scenes had.
                if( lCurrentForcedLocation != string.Empty )
                {
                    //Forced Location
                    try
                    {
                        // A forced background takes precedence over both secret-ending pictures
                        // and the event's location. Its sprite paths come from
                        // GetLocationSpritesPath, and the foreground is loaded only when a path is
                        // returned.
                        string lBgPath;
                        string lFgPath;
                        if( GetLocationSpritesPath( lLocation, lCurrentForcedLocation, out lBgPath, out lFgPath, ref allGood ) == true )
                        {
                            aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].HasForcedLocation = true;
                            aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_BG = (Sprite)Resources.Load( lBgPath, typeof( Sprite ) );
                            if( lFgPath != string.Empty )
                            {
                                aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_FG = (Sprite)Resources.Load( lFgPath, typeof( Sprite ) );
                            }
                        }
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "Error! Unrecognized Forced Location: " + lForcedLocation + " in " + lLocation + " ::: " + e );
                        allGood = false;
                    }
                }
                else if( aEventManager.Events[lIndexEventWritten].ArgumentTags != null && aEventManager.Events[lIndexEventWritten].ArgumentTags.Length > 0 && aEventManager.Events[lIndexEventWritten].ArgumentTags[0].ToUpper().Contains( "SECRETENDING" ) == true )
                {
                    //Character BG on secret endings
                    if( lFoundSecretEnding_Picture == false )
                    {
                        // Without SECRETENDING_PICTURE, secret endings use the generic background.
                        aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_BG = (Sprite)Resources.Load( GetGenericBG(), typeof( Sprite ) );
                    }
                    else
                    {
                        // The picture name is the event name in lower case, cut at "_extra", so an
                        // extra event reuses the base event's picture.
                        string lTempName = aEventManager.Events[lIndexEventWritten].EventName.ToLower();
                        if( lTempName.Contains( "_extra" ) == true )
                        {
                            lTempName = lTempName.Substring( 0, lTempName.IndexOf( "_extra" ) );
                        }

                        //To reuse same picture
                        if( lTempName.Contains( "secretending_failureprankmasterz" ) == true || lTempName.Contains( "secretending_successprankmasterz" ) == true )
                        {
                            // The success and failure variants of these two endings share one
                            // picture name.
                            lTempName = "secretending_prankmasterz";
                        }
                        if( lTempName.Contains( "secretending_failureorgy" ) == true || lTempName.Contains( "secretending_successorgy" ) == true )
                        {
                            lTempName = "secretending_orgy";
                        }

                        aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_BG = (Sprite)Resources.Load( "Illustrations/Endings/Secret/" + lTempName, typeof( Sprite ) );
                    }
                }
                else if( lForcedLocation != "ANY" )
                {
                    //Default Location
                    try
                    {
                        // Without a forced background or a secret-ending tag, the event needs a
                        // LOCATION value or ANY. An empty value makes Enum.Parse throw, and that
                        // is logged here for each scene row.
                        aEventManager.Events[lIndexEventWritten].Location = (ESchoolLocation)Enum.Parse( typeof( ESchoolLocation ), lForcedLocation, true );

                        string lBgPath;
                        string lFgPath;
                        if( GetLocationSpritesPath( lLocation, lForcedLocation, out lBgPath, out lFgPath, ref allGood ) == true )
                        {
                            aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_BG = (Sprite)Resources.Load( lBgPath, typeof( Sprite ) );
                            if( lFgPath != string.Empty )
                            {
                                aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_FG = (Sprite)Resources.Load( lFgPath, typeof( Sprite ) );
                            }
                        }
                    }
                    catch( Exception e )
                    {
                        Debug.LogError( "Error! Unrecognized location: " + lForcedLocation + " in " + lLocation + " ::: " + e );
                        allGood = false;
                    }
                }

                if( aEventManager.Events[lIndexEventWritten].EventType == EEventType.Cafeteria )
                {
                    // Cafeteria events always get the cafeteria background, which replaces any
                    // background set above.
                    aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].Illustration_BG = (Sprite)Resources.Load( GetCafeteriaBG(), typeof( Sprite ) );
                }                

                if( lSaveCurrentSfx != null && lSaveCurrentSfx != string.Empty )
                {
                    // The waiting sound goes to the current scene index and is then cleared, so it
                    // plays on one scene only.
                    aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].SfxId = lSaveCurrentSfx;
                    lSaveCurrentSfx = null;
                }
            }

            if( lShowWarningOnNoScene == true )
            {
                //Register current outfit/sprite to this scene
                if( lCurrentOutfitList.Count > 0 )
                {
                    // Only the NPC name before ':' of each outfit entry is stored. For example,
                    // the list ["ANNA:COAT"] stores ["ANNA"].
                    aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].ForcedOutfitForCharacters = new string[lCurrentOutfitList.Count];

                    for( int i = 0; i < lCurrentOutfitList.Count; i++ )
                    {
                        string[] lTemp = lCurrentOutfitList[i].Split( ':' );
                        aEventManager.Events[lIndexEventWritten].EventScenes[lCurrentEventScene].ForcedOutfitForCharacters[i] = lTemp[0];
                    }
                }
                                
                //Increment events written
                lCurrentEventScene++;
            }
        } //End of general cells loop

        //Close the last written event
        CloseCurrentWrittenEvent( aEventManager, lIndexEventWritten, lLocation, lFlowPath_AllNpcsUsedInLayout, lFlowPath_AllCameosInLayout, ref allGood, aVerboseOnConclusion );

        // allGood collects every check from both passes and from the helper calls. One failure
        // anywhere makes the build return false.
        if( allGood == true )
        {
            if( aVerboseOnConclusion == true )
            {
                Debug.Log( "---> Events finished processing correctly. Used file: <b>" + mLastFileNameUsed + "</b>" );
            }
            return true;
        }
        else
        {
            if( aVerboseOnConclusion == true )
            {
                Debug.LogWarning( "---> Events finished processing with some errors. Used file: <b>" + mLastFileNameUsed + "</b>" );
            }
            return false;
        }

    }//End of: BuildEvents        
}
