using UnityEngine;
using System.Collections.Generic;

public partial class EventManager : MonoBehaviour
{
	/// <summary>
	/// Returns the next suitable event to play for the current player
	/// Continuity events have priority over normal/mod events
	/// Doesn't remove events from the mPastProgressEventsFailed, that is intentional
	/// </summary>
	/// <returns>The event index that should be played or LastStandardEvent + 1 if couldn't</returns>
	public int CalculateAndGetSuitableEvent()
	{
		if (GameManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. CalculateAndGetSuitableEvent Function not supported if no GameManager", true, false);

			return LastStandardEvent + 1;
		}
		
		//Check continuity only gets a continuity event if it finds one, if -1 is returned, no continuity found / these have priority over normal/mods events
		int lWantedContinuityIndexFound = CheckContinuityEvents();
		if (lWantedContinuityIndexFound != -1)
		{
			return lWantedContinuityIndexFound;
		}

		// LastStandardEvent + 1 is the "nothing found" sentinel across all helpers, and also the
		// event that actually plays when nothing fits, so callers compare against it instead of
		// -1.
		int lEventToPlay = LastStandardEvent + 1;	//Always default to the first event if not a good event was found

		//Add all the events that would be possible to play to list according to their priority
		//Current list of priorities:
		// 0 - Mod events
		// 1 - New events
		// 2 - Events already played, but couldn't finish
		// 3 - Events already played in the player progress
		List<int>[] lSuitableEvents = new List<int>[4];
		lSuitableEvents[0] = new List<int>();
		lSuitableEvents[1] = new List<int>();
		lSuitableEvents[2] = new List<int>();
		lSuitableEvents[3] = new List<int>();

		// On non-normal turns the suitable lists stay empty; cafeteria turns rely on
		// mCafeteriaEventsChosenForThisTurn instead of this scan.
		if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)	//Normal turn
		{
			for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); i++)
			{
				if (IsEventSuitableForPlaying(i, true))
				{
					// The checks run in order, so an event already seen in progress is ranked 3
					// even if it is also in the failed list or is a mod event.
					if (mPastProgressEventsSeen.Contains(i))	//Event that has already been played in progress
					{
						lSuitableEvents[3].Add(i);
					}
					else if (mPastProgressEventsFailed.Contains(i))	//Event that has been played but failed to finish
					{
						lSuitableEvents[2].Add(i);
					}
					else if (IsIndexModEvent(i))	//New mod events
					{
						lSuitableEvents[0].Add(i);
					}
					else
					{
						lSuitableEvents[1].Add(i);
					}
				}
			}

			// This early exit only covers normal turns, since on other turns the lists are always
			// empty.
			if (lSuitableEvents[0].Count == 0 && lSuitableEvents[1].Count == 0 && lSuitableEvents[2].Count == 0 && lSuitableEvents[3].Count == 0)
			{
				//No event found to play
				GeneralManager.Instance.LogToFileOrConsole("No suitable event found!!! Playing default", false, true);
				return lEventToPlay;
			}
		}
		
		// This filter runs after the lists are built and before any mode logic, so every picker
		// below already sees the reduced lists.
		if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
		{
			//Remove the first non-mod "Testosterone" event found for this language
			bool lHadToRemove = false;
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < lSuitableEvents[i].Count; j++)
				{
					if (! IsIndexModEvent(lSuitableEvents[i][j]))
					{
						// Substring(6) drops the first six characters of the name and throws if
						// the name is shorter than six; only names whose remainder is exactly
						// "Testosterone" match.
						if (EventsToUseRuntime[lSuitableEvents[i][j]].EventName.Substring(6) == "Testosterone")
						{
							lHadToRemove = true;
							// Removing while iterating forward is fine here only because the loop
							// breaks right after; at most one event is removed across all four
							// priority lists.
							lSuitableEvents[i].RemoveAt(j);
							break;
						}
					}
				}
				
				if (lHadToRemove)
				{
					break;
				}
			}
		}

		//
		//Actual event choice
		//
		switch(GeneralManager.Instance.CurrentGameMode)
		{
			// MultiRegular and SingleShort share one path: turn 0 is a love choice, turn 2 follows
			// up, and the last turn looks for a good ending.
			case NGameConstants.EGameMode.MultiRegular:
			case NGameConstants.EGameMode.SingleShort:
			{
				if (GameManager.Instance.CurrentTurn == 0)	//First table
				{
					lEventToPlay = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(lSuitableEvents);
				}
				else if (GameManager.Instance.CurrentTurn == 2)	//After the love choice event
				{
					string lLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);
					
					if (lLockedInterest != string.Empty)
					{
						//Get item starting event
						lEventToPlay = TryGetItemStartingEvent(lSuitableEvents);
						// Item starting events are tried before big plotlines or normal events;
						// any other result means an item event was found and is kept.
						if (lEventToPlay == LastStandardEvent + 1)
						{
							//Get BigPlotline Event
							//The conditions to add bigplotlines are:
							//1. Cannot have more than NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed running in the table.
							//2. Current player cannot have an active bigplotline already.
							//3. Current player cannot have an ended bigplotline already.
							if (GameManager.Instance.GetActiveBigPlotlinesCount() < NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed
								&& ! GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline()
								&& ! GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
							{
								//random chance to play a bigplotline.
								if (Random.value < (mUseModEvents ? NGameConstants.GameConstants.BigPlotlineChance_IfMod : NGameConstants.GameConstants.BigPlotlineChance))
								{
									// If no plotline event fits, the sentinel is returned as is;
									// there is no retry with a normal event in this branch.
									lEventToPlay = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(lSuitableEvents);
								}
								else //if plotline not found, go for regular event.
								{
									lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
								}
							}
							else //if cant add plotline try a normal event
							{
								lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
						}
					}
					else	//No locked interest, so no love choice
					{
						lEventToPlay = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(lSuitableEvents);
					}
				}
				else if (GameManager.Instance.CurrentTurn == GameManager.Instance.TurnsCount - 1)
				{
					// This call does nothing after the first time in a game because of
					// mGoodRelationshipCalculatedFlag, so every player on the last turn shares one
					// result.
					CalculateGoodRelationshipEventsToPlay();

					if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor))
					{
						// The two lists are filled in step, so the player's position in one gives
						// their npc in the other.
						lEventToPlay = GetGoodRelationshipEventForCurrentPlayerLockedInterest(lSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);
					}
					else
					{
						//Search for any ending - Shouldn't be needed, but here just in case
						lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
					}
				}
				else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)
				{
					//Get item starting event
					lEventToPlay = TryGetItemStartingEvent(lSuitableEvents);
					if (lEventToPlay == LastStandardEvent + 1)
					{
						//Get BigPlotline Event
						//The conditions to add bigplotlines are:
						//1. Cannot have more than NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed running in the table.
						//2. Current player cannot have an active bigplotline already.
						//3. Current player cannot have an ended bigplotline already.
						if (GameManager.Instance.CurrentTurn <= GameManager.Instance.TurnsCount - 4 
							&& GameManager.Instance.GetActiveBigPlotlinesCount() < NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed
							&& ! GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline()
							&& ! GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
						{
							//random chance to play a bigplotline.
							if (Random.value < (mUseModEvents ? NGameConstants.GameConstants.BigPlotlineChance_IfMod : NGameConstants.GameConstants.BigPlotlineChance))
							{
								lEventToPlay = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
							else //if plotline not found, go for regular event.
							{
								lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
						}
						else //if cant add plotline try a normal event
						{
							lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
						}
					}
				}
				else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
				{
					int lEventForCurrentTable = 0;
					// The cafeteria key is the table the current player sits at, so players at the
					// same table get the same event.
					if (mCafeteriaEventsChosenForThisTurn.TryGetValue(GameManager.Instance.GetPlayerCurrentCafeteriaLocation_Table(GameManager.Instance.CurrentPlayerColor), out lEventForCurrentTable))
					{
						lEventToPlay = lEventForCurrentTable;

						if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
						{
							GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose cafeteria: " + EventsToUseRuntime[lEventToPlay].EventName, false, false);
						}
					}
					else
					{
						GeneralManager.Instance.LogToFileOrConsole("No suitable event found!!! Playing default", false, true);
						// Returning here skips the debug error log at the end.
						return LastStandardEvent + 1;
					}
				}
				break;
			}
			// MultiShort has no love-choice turns; only the last turn and the turn type decide.
			case NGameConstants.EGameMode.MultiShort:
			{
				if (GameManager.Instance.CurrentTurn == GameManager.Instance.TurnsCount - 1)
				{
					CalculateGoodRelationshipEventsToPlay();

					if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor))
					{
						lEventToPlay = GetGoodRelationshipEventForCurrentPlayerLockedInterest(lSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);
					}
					else
					{
						//Search for any ending - Shouldn't be needed, but here just in case
						lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
					}
				}
				else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)
				{
					//Get item starting event
					lEventToPlay = TryGetItemStartingEvent(lSuitableEvents);
					if (lEventToPlay == LastStandardEvent + 1)
					{
						//Get BigPlotline Event
						//The conditions to add bigplotlines are:
						//1. Cannot have more than NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed running in the table.
						//2. Current player cannot have an active bigplotline already.
						//3. Current player cannot have an ended bigplotline already.
						if (GameManager.Instance.CurrentTurn <= GameManager.Instance.TurnsCount - 4 
							&& GameManager.Instance.GetActiveBigPlotlinesCount() < NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed
							&& ! GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline()
							&& ! GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
						{
							//random chance to play a bigplotline.
							if (Random.value < (mUseModEvents ? NGameConstants.GameConstants.BigPlotlineChance_IfMod : NGameConstants.GameConstants.BigPlotlineChance))
							{
								lEventToPlay = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
							else //if plotline not found, go for regular event.
							{
								lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
						}
						else //if cant add plotline try a normal event
						{
							lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
						}
					}
				}
				else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
				{
					int lEventForCurrentTable = 0;
					if (mCafeteriaEventsChosenForThisTurn.TryGetValue(GameManager.Instance.GetPlayerCurrentCafeteriaLocation_Table(GameManager.Instance.CurrentPlayerColor), out lEventForCurrentTable))
					{
						lEventToPlay = lEventForCurrentTable;

						if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
						{
							GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose cafeteria: " + EventsToUseRuntime[lEventToPlay].EventName, false, false);
						}
					}
					else
					{
						GeneralManager.Instance.LogToFileOrConsole("No suitable event found!!! Playing default", false, true);
						return LastStandardEvent + 1;
					}
				}
				break;
			}
			case NGameConstants.EGameMode.SingleRegular:
			{
				// SingleRegular has two love-choice turns, 0 and 2, and turn 3 acts as the first
				// turn after the choice.
				if (GameManager.Instance.CurrentTurn == 0 || GameManager.Instance.CurrentTurn == 2)	//Love choice turns
				{
					lEventToPlay = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(lSuitableEvents);
				}
				else if (GameManager.Instance.CurrentTurn == 3)
				{
					string lLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);
					
					if (lLockedInterest != string.Empty)
					{
						//Get item starting event
						lEventToPlay = TryGetItemStartingEvent(lSuitableEvents);
						if (lEventToPlay == LastStandardEvent + 1)
						{
							//Get BigPlotline Event
							//The conditions to add bigplotlines are:
							//1. Cannot have more than NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed running in the table.
							//2. Current player cannot have an active bigplotline already.
							//3. Current player cannot have an ended bigplotline already.
							if (GameManager.Instance.GetActiveBigPlotlinesCount() < NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed
								&& ! GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline()
								&& ! GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
							{
								//random chance to play a bigplotline.
								if (Random.value < (mUseModEvents ? NGameConstants.GameConstants.BigPlotlineChance_IfMod : NGameConstants.GameConstants.BigPlotlineChance))
								{
									lEventToPlay = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(lSuitableEvents);
								}
								else //if plotline not found, go for regular event.
								{
									lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
								}
							}
							else //if cant add plotline try a normal event
							{
								lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
						}
					}
					else	//No locked interest, so no love choice
					{
						lEventToPlay = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(lSuitableEvents);
					}
				}
				else if (GameManager.Instance.CurrentTurn == GameManager.Instance.TurnsCount - 1)
				{
					// This is the only path that reads the flag first; if endings were already
					// worked out on an earlier turn, it goes straight to a normal event.
					if (! mGoodRelationshipCalculatedFlag)
					{
						CalculateGoodRelationshipEventsToPlay();

						if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor))
						{
							lEventToPlay = GetGoodRelationshipEventForCurrentPlayerLockedInterest(lSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);
						}
					}
					if (lEventToPlay == LastStandardEvent + 1)
					{
						//Search for any ending - Shouldn't be needed, but here just in case
						lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
					}
				}
				else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)
				{
					//Get item starting event
					lEventToPlay = TryGetItemStartingEvent(lSuitableEvents);
					if (lEventToPlay == LastStandardEvent + 1)
					{
						// Three turns before the end, a player still in a plotline may get a good
						// ending early.
						if (GameManager.Instance.CurrentTurn == GameManager.Instance.TurnsCount - 3 && GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline())
						{
							//Try to find a good relationship ending
							CalculateGoodRelationshipEventsToPlay();

							if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor))
							{
								lEventToPlay = GetGoodRelationshipEventForCurrentPlayerLockedInterest(lSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);
							}
						}

						if (lEventToPlay == LastStandardEvent + 1)
						{
							//Get BigPlotline Event
							//The conditions to add bigplotlines are:
							//1. Cannot have more than NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed running in the table.
							//2. Current player cannot have an active bigplotline already.
							//3. Current player cannot have an ended bigplotline already.
							//4. Current player cannot have 2 ended bigplotlines (for tables)
							if (GameManager.Instance.CurrentTurn == 11 && ! GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && ! GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
							{
								lEventToPlay = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}

							if (lEventToPlay == LastStandardEvent + 1
								&& GameManager.Instance.CurrentTurn <= GameManager.Instance.TurnsCount - 4 
								&& GameManager.Instance.GetActiveBigPlotlinesCount() < NGameConstants.GameConstants.SimultaneousActiveBigPlotlinesAllowed
								&& ! GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline()
								&& GameManager.Instance.CurrentPlayerEndedBigPlotlinesCount() < 2)
							{
								//random chance to play a bigplotline.
								if (Random.value < (mUseModEvents ? NGameConstants.GameConstants.BigPlotlineChance_IfMod : NGameConstants.GameConstants.BigPlotlineChance))
								{
									lEventToPlay = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(lSuitableEvents);
								}
								else //if plotline not found, go for regular event.
								{
									lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
								}
							}
							else if (lEventToPlay == LastStandardEvent + 1)//if cant add plotline try a normal event
							{
								lEventToPlay = GetNormalEventForCurrentPlayerLockedInterest(lSuitableEvents);
							}
						}
					}
				}
				else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
				{
					int lEventForCurrentTable = 0;
					if (mCafeteriaEventsChosenForThisTurn.TryGetValue(GameManager.Instance.GetPlayerCurrentCafeteriaLocation_Table(GameManager.Instance.CurrentPlayerColor), out lEventForCurrentTable))
					{
						lEventToPlay = lEventForCurrentTable;

						if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
						{
							GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose cafeteria: " + EventsToUseRuntime[lEventToPlay].EventName, false, false);
						}
					}
					else
					{
						GeneralManager.Instance.LogToFileOrConsole("No suitable event found!!! Playing default", false, true);
						return LastStandardEvent + 1;
					}
				}
				break;
			}
		}

		// Reaching here with the sentinel is only logged in debug mode; the sentinel is still
		// returned and played.
		if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
		{
			if (lEventToPlay == LastStandardEvent + 1)
			{
				GeneralManager.Instance.LogToFileOrConsole("Error choosing event...", true, false);
			}
		}

		return lEventToPlay;
	}

	/// <summary>
	/// Returns the event chosen for this cafeteria table if found.
	/// </summary>
	/// <param name="aTable">The cafeteria table.</param>
	public int TryGetCafeteriaEventForTable(int aTable)
	{
		int lEventForCurrentTable = 0;
		
		// Returns the sentinel rather than -1 when the table has no event this turn, matching
		// CalculateAndGetSuitableEvent.
		if (mCafeteriaEventsChosenForThisTurn.TryGetValue(aTable, out lEventForCurrentTable))
		{
			return lEventForCurrentTable;
		}
		
		return LastStandardEvent + 1;
	}

	/// <summary>
	/// Checks the continuity events and returns the next event for continuity, -1 if none found
	/// If a continuity event is found, it's removed from the list of continuity active events of the EventManager
	/// </summary>
	/// <returns>The event index if continuity is found for current player, -1 if not</returns>
	private int CheckContinuityEvents()
	{
		if (GameManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. CheckContinuityEvents Function not supported if no GameManager", true, false);
			return -1;
		}

		//No locked interest, no continuity
		if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
			return -1;	//Not needed to check
		
		// Continuities are only handed out on normal turns; cafeteria turns leave them pending.
		if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)	//Normal turn
		{
			if (mActiveContinuities.Count > 0)	//There are continuities running
			{
				List<int> mListIndexesWhereContinuitiesAreItems = new List<int>();
				List<int> mListIndexesWhereContinuitiesAreBigPlotlines = new List<int>();
				List<int> mListIndexesWhereContinuitiesAreNormal = new List<int>();
				// With a single continuity the type split and shuffle are skipped and index 0 goes
				// into the item list, so a lone continuity of any type is still checked, just
				// through the item loop.
				if (mActiveContinuities.Count > 1)
				{
					for (int i = 0; i < mActiveContinuities.Count; i++)
					{
						//Cont. events that are items go to first list
						if (EventsToUseRuntime[mActiveContinuities[i].EventIndexContinuation].EventType == NGameConstants.EEventType.Item)
							mListIndexesWhereContinuitiesAreItems.Add(i);
						//Cont. events that are BigPlotlines go to second list
						else if (EventsToUseRuntime[mActiveContinuities[i].EventIndexContinuation].EventType == NGameConstants.EEventType.BigPlotline)
							mListIndexesWhereContinuitiesAreBigPlotlines.Add(i);
						else
							mListIndexesWhereContinuitiesAreNormal.Add(i);
					}
					
					//Randomize just in case, they can have differences in order for the same turn
					if (mListIndexesWhereContinuitiesAreItems.Count > 1)
					{
						//Fisher-Yates shuffle
						int lIterator = mListIndexesWhereContinuitiesAreItems.Count;
						while (lIterator > 1)
						{ 
							lIterator--; 
							// Random.Range with int arguments excludes the upper bound, so
							// lIterator + 1 lets the element swap with itself, as Fisher-Yates
							// needs. With 3 entries the picks come from [0,2] and then [0,1].
							int lRandomSelected = Random.Range(0, lIterator + 1);
							int lTemp = mListIndexesWhereContinuitiesAreItems[lRandomSelected]; 
							mListIndexesWhereContinuitiesAreItems[lRandomSelected] = mListIndexesWhereContinuitiesAreItems[lIterator]; 
							mListIndexesWhereContinuitiesAreItems[lIterator] = lTemp; 
						}
					}
					
					if (mListIndexesWhereContinuitiesAreBigPlotlines.Count > 1)
					{
						//Fisher-Yates shuffle
						int lIterator = mListIndexesWhereContinuitiesAreBigPlotlines.Count;
						while (lIterator > 1)
						{ 
							lIterator--; 
							int lRandomSelected = Random.Range(0, lIterator + 1);
							int lTemp = mListIndexesWhereContinuitiesAreBigPlotlines[lRandomSelected]; 
							mListIndexesWhereContinuitiesAreBigPlotlines[lRandomSelected] = mListIndexesWhereContinuitiesAreBigPlotlines[lIterator]; 
							mListIndexesWhereContinuitiesAreBigPlotlines[lIterator] = lTemp; 
						}
					}
					
					if (mListIndexesWhereContinuitiesAreNormal.Count > 1)
					{
						//Fisher-Yates shuffle
						int lIterator = mListIndexesWhereContinuitiesAreNormal.Count;
						while (lIterator > 1)
						{ 
							lIterator--; 
							int lRandomSelected = Random.Range(0, lIterator + 1);
							int lTemp = mListIndexesWhereContinuitiesAreNormal[lRandomSelected]; 
							mListIndexesWhereContinuitiesAreNormal[lRandomSelected] = mListIndexesWhereContinuitiesAreNormal[lIterator]; 
							mListIndexesWhereContinuitiesAreNormal[lIterator] = lTemp; 
						}
					}
				}
				else
				{
					// The item list here may hold a big plotline or normal continuity; the checks
					// below do not look at event type, so this is harmless.
					mListIndexesWhereContinuitiesAreItems.Add(0);
				}
				
				for (int j = 0; j < mListIndexesWhereContinuitiesAreItems.Count; j++)
				{
					// A continuity fires on its target turn or any later turn, so one that was
					// skipped stays due until it is played.
					if (GameManager.Instance.CurrentTurn >= mActiveContinuities[mListIndexesWhereContinuitiesAreItems[j]].TargetTurnToTrigger)//If it's time for it
					{
						if (mActiveContinuities[mListIndexesWhereContinuitiesAreItems[j]].IsSelfContinuity)
						{
							// Self continuities wait for the player who started them; other
							// continuities go to whichever player with a locked interest reaches
							// them first.
							if (mActiveContinuities[mListIndexesWhereContinuitiesAreItems[j]].PlayerForSelfContinuity != GameManager.Instance.CurrentPlayerColor)
							{
								//Not interested player
								continue;
							}
						}
						
						//This is the event we are looking for, just confirm it's actually possible
						if (IsEventSuitableForPlaying(mActiveContinuities[mListIndexesWhereContinuitiesAreItems[j]].EventIndexContinuation, false))
						{
							int lEventToReturn = mActiveContinuities[mListIndexesWhereContinuitiesAreItems[j]].EventIndexContinuation;
							
							if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
							{
								GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose continuity: " + EventsToUseRuntime[lEventToReturn].EventName, false, false);
							}
							
							// RemoveAt uses the original position in mActiveContinuities, which
							// the shuffled list only refers to; returning straight away keeps the
							// other stored positions from being used after they shift.
							mActiveContinuities.RemoveAt(mListIndexesWhereContinuitiesAreItems[j]);
							return lEventToReturn;
						}
					}
				}
				
				//BigPlotlines Next
				for (int j = 0; j < mListIndexesWhereContinuitiesAreBigPlotlines.Count; j++)
				{
					if (GameManager.Instance.CurrentTurn >= mActiveContinuities[mListIndexesWhereContinuitiesAreBigPlotlines[j]].TargetTurnToTrigger)//If it's time for it
					{
						if (mActiveContinuities[mListIndexesWhereContinuitiesAreBigPlotlines[j]].IsSelfContinuity)
						{
							if (mActiveContinuities[mListIndexesWhereContinuitiesAreBigPlotlines[j]].PlayerForSelfContinuity != GameManager.Instance.CurrentPlayerColor)
							{
								//Not interested player
								continue;
							}
						}
						
						//This is the event we are looking for, just confirm it's actually possible
						if (IsEventSuitableForPlaying(mActiveContinuities[mListIndexesWhereContinuitiesAreBigPlotlines[j]].EventIndexContinuation, false))
						{
							int lEventToReturn = mActiveContinuities[mListIndexesWhereContinuitiesAreBigPlotlines[j]].EventIndexContinuation;
							
							if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
							{
								GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose continuity: " + EventsToUseRuntime[lEventToReturn].EventName, false, false);
							}
							
							mActiveContinuities.RemoveAt(mListIndexesWhereContinuitiesAreBigPlotlines[j]);
							return lEventToReturn;
						}
					}
				}
				
				//Normal Continuity Events
				for (int j = 0; j < mListIndexesWhereContinuitiesAreNormal.Count; j++)
				{
					if (GameManager.Instance.CurrentTurn >= mActiveContinuities[mListIndexesWhereContinuitiesAreNormal[j]].TargetTurnToTrigger)//If it's time for it
					{
						if (mActiveContinuities[mListIndexesWhereContinuitiesAreNormal[j]].IsSelfContinuity)
						{
							if (mActiveContinuities[mListIndexesWhereContinuitiesAreNormal[j]].PlayerForSelfContinuity != GameManager.Instance.CurrentPlayerColor)
							{
								//Not interested player
								continue;
							}
						}
						
						//This is the event we are looking for, just confirm it's actually possible
						if (IsEventSuitableForPlaying(mActiveContinuities[mListIndexesWhereContinuitiesAreNormal[j]].EventIndexContinuation, false))
						{
							int lEventToReturn = mActiveContinuities[mListIndexesWhereContinuitiesAreNormal[j]].EventIndexContinuation;
							
							if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
							{
								GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose continuity: " + EventsToUseRuntime[lEventToReturn].EventName, false, false);
							}
							
							mActiveContinuities.RemoveAt(mListIndexesWhereContinuitiesAreNormal[j]);
							return lEventToReturn;
						}
					}
				}
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Keeps only events with a location on 90% of calls, or only events without one on the rest.
	/// If that would empty every list, the unfiltered input is returned, so this never turns a
	/// non-empty set into an empty one.
	/// </summary>
	private List<int>[] CalculateChanceLocatedEvents(List<int>[] aSuitableEvents)
	{
		if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
		{
			return aSuitableEvents;
		}
		
		List<int>[] lNewListWithChancesApplied = new List<int>[4];
		
		// Copies are filtered, so the caller's lists stay as they were for the fallback return.
		lNewListWithChancesApplied[0] = new List<int>(aSuitableEvents[0]);
		lNewListWithChancesApplied[1] = new List<int>(aSuitableEvents[1]);
		lNewListWithChancesApplied[2] = new List<int>(aSuitableEvents[2]);
		lNewListWithChancesApplied[3] = new List<int>(aSuitableEvents[3]);

		float lChance = Random.value;
		if (lChance < 0.9f)	//90%
		{
			//Remove event that can't be selected by chance
			for (int i = 0; i < 4; i++)
			{
				// Iterating backwards keeps RemoveAt from skipping the element after each one
				// removed.
				for (int j = lNewListWithChancesApplied[i].Count - 1; j >= 0; j--)
				{
					if (EventsToUseRuntime[lNewListWithChancesApplied[i][j]].Location == NGameConstants.ESchoolLocation.None)
					{
						//Remove
						lNewListWithChancesApplied[i].RemoveAt(j);
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = lNewListWithChancesApplied[i].Count - 1; j >= 0; j--)
				{
					if (EventsToUseRuntime[lNewListWithChancesApplied[i][j]].Location != NGameConstants.ESchoolLocation.None)
					{
						//Remove
						lNewListWithChancesApplied[i].RemoveAt(j);
					}
				}
			}
		}
		
		if (lNewListWithChancesApplied[0].Count > 0 || lNewListWithChancesApplied[1].Count > 0 || lNewListWithChancesApplied[2].Count > 0 || lNewListWithChancesApplied[3].Count > 0)
		{
			return lNewListWithChancesApplied;
		}
		else
		{
			return aSuitableEvents;
		}
	}

	/// <summary>
	/// Runs once per game because of the flag, which is set before the work so a failure partway
	/// through does not cause a rerun. At most two players are chosen, each with a different npc.
	/// </summary>
	private void CalculateGoodRelationshipEventsToPlay()
	{
		if (mGoodRelationshipCalculatedFlag)
		{
			return;
		}

		mGoodRelationshipCalculatedFlag = true;

		List<NGameConstants.EPlayerColor> lPlayersWithGoodRelationshipCalculated = new List<NGameConstants.EPlayerColor>();
		List<List<string>> lPlayersWithGoodRelationshipCalculated_Npcs = new List<List<string>>();
		
		for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
		{
			int lHighestLovePoints = 0;
			List<string> lNpcsWithMostLovePoints = GameManager.Instance.GetNpcsWithMostLovePoints(GameManager.Instance.ActivePlayers[i], out lHighestLovePoints);
			
			// Only players whose top love points reach the threshold take part. Players tied on
			// several npcs bring all of them.
			if (lHighestLovePoints >= GameManager.Instance.LovePointsNeededForGoodRelationship)
			{
				lPlayersWithGoodRelationshipCalculated.Add(GameManager.Instance.ActivePlayers[i]);
				lPlayersWithGoodRelationshipCalculated_Npcs.Add(lNpcsWithMostLovePoints);
			}
		}
		
		//Compare the 2 highest ones and select the one with the most love points.
		if (lPlayersWithGoodRelationshipCalculated.Count == 0)
		{
			//No good relationship ending for this game mode
		}
		else if (lPlayersWithGoodRelationshipCalculated.Count == 1)
		{
			if (lPlayersWithGoodRelationshipCalculated_Npcs[0].Count <= 0)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR getting lovers for good relationship.", true, false);
			}
			else
			{
				mGoodRelationshipPlayersChosen = new List<NGameConstants.EPlayerColor>();
				mGoodRelationshipPlayersChosen_Npcs = new List<string>();
				
				mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[0]);//The only player found
				
				if (lPlayersWithGoodRelationshipCalculated_Npcs[0].Count == 1)
				{
					//This is easy too, the Npc with the maximum love points is the only one
					mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[0][0]);
				}
				else if (lPlayersWithGoodRelationshipCalculated_Npcs[0].Contains(GameManager.Instance.GetPlayerLockedInterest(lPlayersWithGoodRelationshipCalculated[0])))
				{
					//If we find the locked interest as one of the possible NPCs, we go for that one
					mGoodRelationshipPlayersChosen_Npcs.Add(GameManager.Instance.GetPlayerLockedInterest(lPlayersWithGoodRelationshipCalculated[0]));
				}
				else
				{
					//If we don't find the locked interest as one of the possible NPCs, we just randomly choose one.
					mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[0][GeneralManager.Instance.GetPrearrangedRandom(0, lPlayersWithGoodRelationshipCalculated_Npcs[0].Count)]);
				}
			}
		}
		else
		{
			mGoodRelationshipPlayersChosen = new List<NGameConstants.EPlayerColor>();
			mGoodRelationshipPlayersChosen_Npcs = new List<string>();
			
			int lHighestLovePoints = 0;
			int lHighestLovePointsIndex = 0;
			
			for (int i = 0; i < lPlayersWithGoodRelationshipCalculated.Count; i++)
			{
				int lLovePointsOfHighest = GameManager.Instance.GetLovePointsFromPlayerToNpc(lPlayersWithGoodRelationshipCalculated[i], lPlayersWithGoodRelationshipCalculated_Npcs[i][0]);
				
				// Using >= means that on a tie the later player wins the top place.
				if (lLovePointsOfHighest >= lHighestLovePoints)
				{
					lHighestLovePoints = lLovePointsOfHighest;
					lHighestLovePointsIndex = i;
				}
			}
			
			lHighestLovePoints = 0;
			// Starts on an index that differs from the highest, so the second pick is always
			// another player even when every score is 0.
			int lSecondHighestLovePointsIndex = lHighestLovePointsIndex == 0 ? 1 : 0;
			
			for (int i = 0; i < lPlayersWithGoodRelationshipCalculated.Count; i++)
			{
				if (i != lHighestLovePointsIndex)
				{
					int lLovePointsOfHighest = GameManager.Instance.GetLovePointsFromPlayerToNpc(lPlayersWithGoodRelationshipCalculated[i], lPlayersWithGoodRelationshipCalculated_Npcs[i][0]);
					
					if (lLovePointsOfHighest >= lHighestLovePoints)
					{
						lHighestLovePoints = lLovePointsOfHighest;
						lSecondHighestLovePointsIndex = i;
					}
				}
			}
			
			// A player with only one possible npc gets that npc, and the other player has to pick
			// a different one. If the other player has no different npc, only one player is
			// chosen.
			if (lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex].Count == 1)
			{
				//The first one only has one possible npc, so that's the one we have to use
				mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[lHighestLovePointsIndex]);
				mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex][0]);
				
				//Add the next one to the list
				for (int i = 0; i < lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex].Count; i++)
				{
					if (lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex][i] != lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex][0])
					{
						mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[lSecondHighestLovePointsIndex]);
						mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex][i]);
						break;
					}
				}
			}
			else if (lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex].Count == 1)
			{
				//The second one only has one possible npc, so it has the priority for this one
				mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[lSecondHighestLovePointsIndex]);
				mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex][0]);
				
				//Add the next one to the list
				for (int i = 0; i < lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex].Count; i++)
				{
					if (lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex][i] != lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex][0])
					{
						mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[lHighestLovePointsIndex]);
						mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex][i]);
						break;
					}
				}
			}
			else
			{
				//Just save the highest love points one first, and search the other for one that has the npc not in the other
				mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[lHighestLovePointsIndex]);
				mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex][0]);
				
				//Add the next one to the list
				for (int i = 0; i < lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex].Count; i++)
				{
					if (lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex][i] != lPlayersWithGoodRelationshipCalculated_Npcs[lHighestLovePointsIndex][0])
					{
						mGoodRelationshipPlayersChosen.Add(lPlayersWithGoodRelationshipCalculated[lSecondHighestLovePointsIndex]);
						mGoodRelationshipPlayersChosen_Npcs.Add(lPlayersWithGoodRelationshipCalculated_Npcs[lSecondHighestLovePointsIndex][i]);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Gets any suitable particular type of event for the highest interest Npcs for the current player
	/// </summary>
	/// <returns>The event, LastStandardEvent + 1 if not found</returns>
	private int GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(List<int>[] aSuitableEvents, List<string> aIgnoreNpcs = null, int aIgnoreTries = 0)
	{
		if (GameManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs Function not supported if no GameManager", true, false);
			return LastStandardEvent + 1;
		}

		if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
		{
			return LastStandardEvent + 1;
		}
		
		List<int>[] lSuitableEventsWithLoveNpcs = new List<int>[4];
		
		lSuitableEventsWithLoveNpcs[0] = new List<int>();
		lSuitableEventsWithLoveNpcs[1] = new List<int>();
		lSuitableEventsWithLoveNpcs[2] = new List<int>();
		lSuitableEventsWithLoveNpcs[3] = new List<int>();
		
		//Get NPCs
		int[] lLovePointsOfNpcs;
		// aIgnoreNpcs is passed down so that on a retry the npc dropped last time is left out.
		string[] lInterestedNpcs = GameManager.Instance.GetAny2HighestInterestNpcsFromPlayer(GameManager.Instance.CurrentPlayerColor, out lLovePointsOfNpcs, aIgnoreNpcs);
		
		// An empty first slot means no interests; a random lovable npc is picked, other than the
		// second slot and any ignored npc.
		if (lInterestedNpcs[0] == string.Empty)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! No Love interests for player!", false, true);
			
			//Random Playable NPC
			List<string> lPossibleNpcs = new List<string>(NGameConstants.GameConstants.GetLovableNpcs());
			for (int i = lPossibleNpcs.Count - 1; i >= 0; i--)
			{
				bool lFlagToRemove = false;
				if (lPossibleNpcs[i] == lInterestedNpcs[1])
				{
					lFlagToRemove = true;
				}
				
				if (! lFlagToRemove)
				{
					if (aIgnoreNpcs != null)
					{
						for (int j = 0; j < aIgnoreNpcs.Count; j++)
						{
							if (lPossibleNpcs[i] == aIgnoreNpcs[j])
							{
								lFlagToRemove = true;
								break;
							}
						}
					}
				}
				
				if (lFlagToRemove)
				{
					lPossibleNpcs.RemoveAt(i);
				}
			}
			
			// Every lovable npc was excluded, so no pair can be formed.
			if (lPossibleNpcs.Count <= 0)
			{
				//All npcs ignored, not possible to play love choice, so we just return not event found
				GeneralManager.Instance.LogToFileOrConsole("ERROR. Ignored all NPCs", true, false);
				
				return LastStandardEvent + 1;
			}
			
			//Get random
			lInterestedNpcs[0] = lPossibleNpcs[Random.Range(0, lPossibleNpcs.Count)];
		}
		
		if (lInterestedNpcs[1] == string.Empty)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! No Love interests for player!", false, true);
			
			//Random Playable NPC
			List<string> lPossibleNpcs = new List<string>(NGameConstants.GameConstants.GetLovableNpcs());
			for (int i = lPossibleNpcs.Count - 1; i >= 0; i--)
			{
				bool lFlagToRemove = false;
				if (lPossibleNpcs[i] == lInterestedNpcs[0])
				{
					lFlagToRemove = true;
				}
				
				if (! lFlagToRemove)
				{
					if (aIgnoreNpcs != null)
					{
						for (int j = 0; j < aIgnoreNpcs.Count; j++)
						{
							if (lPossibleNpcs[i] == aIgnoreNpcs[j])
							{
								lFlagToRemove = true;
								break;
							}
						}
					}
				}
				
				if (lFlagToRemove)
				{
					lPossibleNpcs.RemoveAt(i);
				}
			}
			
			if (lPossibleNpcs.Count <= 0)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR. Ignored all NPCs", true, false);
				
				return LastStandardEvent + 1;
			}
			
			//Get random
			lInterestedNpcs[1] = lPossibleNpcs[Random.Range(0, lPossibleNpcs.Count)];
		}
		
		//Get events that contain both
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < aSuitableEvents[i].Count; j++)
			{
				if (EventsToUseRuntime[aSuitableEvents[i][j]].EventType == NGameConstants.EEventType.LoveChoice)
				{
					List<string> lLoversFound = GetAllLoversForEvent(aSuitableEvents[i][j]);
					
					// A love choice needs both npcs among its lovers; order does not matter.
					if (lLoversFound.Contains(lInterestedNpcs[0]) && lLoversFound.Contains(lInterestedNpcs[1]))
					{
						//Found one event that includes both NPCs
						int lPenalty = 0;
						
						if (mBigPlotlinePenalties != null)
						{
							mBigPlotlinePenalties.TryGetValue(aSuitableEvents[i][j], out lPenalty);
						}
						
						// Events with a positive big plotline penalty are left out of love
						// choices; a missing entry counts as 0.
						if (lPenalty <= 0)
						{
							lSuitableEventsWithLoveNpcs[i].Add(aSuitableEvents[i][j]);
						}
					}
				}
			}
		}
		
		if (lSuitableEventsWithLoveNpcs[0].Count == 0 && lSuitableEventsWithLoveNpcs[1].Count == 0 && lSuitableEventsWithLoveNpcs[2].Count == 0 && lSuitableEventsWithLoveNpcs[3].Count == 0)
		{
			// At most three retries, each ignoring the current second npc, so the recursion always
			// ends.
			if (aIgnoreTries < 3)
			{
				if (GeneralManager.Instance.Debug_EnabledLog)
				{
					GeneralManager.Instance.LogToFileOrConsole		("Love choice " + GameManager.Instance.CurrentTurn + ": No love choice available for " + lInterestedNpcs[0] + " & " + lInterestedNpcs[1] + ". Trying with other npcs.", false, true);
				}
				
				//No love choice event found, so we retry the search ignoring the second npc
				//Just in case it fails again, this is not an infinite process
				aIgnoreTries++;
				if (aIgnoreNpcs == null)
					aIgnoreNpcs = new List<string>();
				
				// If the second npc is already ignored, retrying would pick the same pair, so this
				// gives up.
				if (! aIgnoreNpcs.Contains(lInterestedNpcs[1]))
				{
					aIgnoreNpcs.Add(lInterestedNpcs[1]);
					return GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(aSuitableEvents, aIgnoreNpcs, aIgnoreTries);
				}
				else
				{
					//Everything is ignored, this is not possible to play love choice
					return LastStandardEvent + 1;
				}
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole		("Love choice " + GameManager.Instance.CurrentTurn + ": No suitable event found!!! (with " + lInterestedNpcs[0] + " & " + lInterestedNpcs[1] + ") Playing default.", false, true);
				return LastStandardEvent + 1;
			}
		}
		
		// Tag rules are applied before the location chance, so that chance only sees events that
		// passed them.
		CheckMoreTagsRule(ref lSuitableEventsWithLoveNpcs);
		
		//Now apply any chance defined to locate some events to play
		lSuitableEventsWithLoveNpcs = CalculateChanceLocatedEvents(lSuitableEventsWithLoveNpcs);
		
		//Get Event with highest priority
		int lEventToReturn = GetSuitableEventFromPriorities(lSuitableEventsWithLoveNpcs, NGameConstants.EEventType.LoveChoice);

		if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen)
		{
			// Does not check for the sentinel before indexing EventsToUseRuntime by the result.
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose LoveChoice: " + EventsToUseRuntime[lEventToReturn].EventName, false, false);
		}
		
		return lEventToReturn;
	}
}
