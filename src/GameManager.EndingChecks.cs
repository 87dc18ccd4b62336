/*
 * Decides which endings apply to each player at game end, reading the shared per-play history
 * lists mPlayersEventsPlayed_Event, _Player and _Choice. These three lists are parallel: entry i
 * records which event was played, by whom and with which choice. The secret-ending check compares
 * that history against the condition table in EventManager, and the special-ending checks call it
 * again for other players. The regular success check compares love points and stats against
 * thresholds chosen by the current game mode. The location helpers answer seat and room questions
 * from mPlayersCurrentLocation and mCharactersPerCafeteriaTable, and the cafeteria helpers pick a
 * random free seat out of four.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public partial class GameManager : MonoBehaviour 
{
	#region Checks
	//this one returns a list of indexes that are the secret ending conditions true for that player
	private List<int> CheckSecretEndingForPlayer(NGameConstants.EPlayerColor aPlayer, string aLoveChosen)
	{
		// Returns indexes into SecretEndingsConditionsToUseRuntime, or null when none match; it
		// never returns an empty list. Each condition must pass four filters in turn: required
		// events with allowed choices, the NPC restriction, the love points with aLoveChosen, and
		// the continuity success count.
		List<int> toReturn = new List<int>();
		
		for(int x = 0; x < EventManager.Instance.SecretEndingsConditionsToUseRuntime.Length; x++)
		{
			// If a condition lists no required events, the y loop never runs and this stays false,
			// so that condition can never match.
			bool specialEndingNeedMet = false;
			
			for(int y = 0; y < EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cEventsRequiredIndex.Length; y++)
			{
				// Reset for each required event. cChoicesNeeded[y] is read alongside
				// cEventsRequiredIndex[y], so the two arrays must line up. Any one play of that
				// event by this player with an allowed choice satisfies it, even when the event
				// was played more than once.
				specialEndingNeedMet = false;
				for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
				{
					if(mPlayersEventsPlayed_Event[i] == EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cEventsRequiredIndex[y] && mPlayersEventsPlayed_Player[i] == aPlayer)
					{
						for(int z = 0; z < EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cChoicesNeeded[y].cChoices.Length; z++)
						{
							if(mPlayersEventsPlayed_Choice[i] == EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cChoicesNeeded[y].cChoices[z])
							{
								specialEndingNeedMet = true;
								break;
							}
						}
					}
					
					if(specialEndingNeedMet)
					{
						break;
					}
				}
				
				// Required events are combined with AND: the first unmet one ends the scan with
				// the flag false.
				if(!specialEndingNeedMet)
				{
					break;
				}
			}
			
			
			
			// The NPC filter runs only when the list has entries. Every comparison upper-cases
			// both sides, so names match regardless of case.
			if(specialEndingNeedMet && EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcsChosenForProm.Length > 0)
			{
				bool resultIsTrue = false;
				
				// Normal passes when the chosen NPC is any one of the listed names.
				if(EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcRestriction == NGameConstants.ESecretEndingNpcRestriction.Normal)
				{
					for(int z = 0; z < EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcsChosenForProm.Length; z++)
					{
						if(aLoveChosen.ToUpper() == EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcsChosenForProm[z].ToUpper())
						{
							resultIsTrue = true;
							break;
						}
					}
				}
				else if(EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcRestriction == NGameConstants.ESecretEndingNpcRestriction.NegatedAny)
				{
					// NegatedAny reads only the first list entry and passes for any other name,
					// including "NONE".
					if(aLoveChosen.ToUpper() != EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcsChosenForProm[0].ToUpper())
					{
						resultIsTrue = true;
					}
				}
				else if(EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcRestriction == NGameConstants.ESecretEndingNpcRestriction.NegatedAndNpc)
				{
					// NegatedAndNpc is like NegatedAny but also rejects "NONE".
					if(aLoveChosen.ToUpper() != EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cNpcsChosenForProm[0].ToUpper()
					   && aLoveChosen.ToUpper() != "NONE")
					{
						resultIsTrue = true;
					}
				}
				
				// A restriction value other than the three handled above leaves resultIsTrue
				// false, which rejects the condition.
				if(!resultIsTrue)
				{
					specialEndingNeedMet = false;
				}
			}
			
			if(specialEndingNeedMet)
			{
				// Love points are always measured against aLoveChosen, whether or not the
				// condition lists NPCs.
				if(GetLovePointsFromPlayerToNpc(aPlayer, aLoveChosen) < EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cLovePointsNeededWithNpc)
				{
					specialEndingNeedMet = false;
				}
			}
			if(specialEndingNeedMet && EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cContinuitySuccessNeeded > 0)
			{
				// Continuity counting is defined only for a single required event. Any other count
				// is logged and the condition is rejected.
				if(EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cEventsRequiredIndex.Length == 1)
				{
					int successCount = 0;
					int eventIndex = EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cEventsRequiredIndex[0];
					if(CheckIfPlayerSucceededEvent(aPlayer, eventIndex))
					{
						successCount++;
					}
					
					// Walks the continuity chain backwards from the required event. Example: the
					// required event is 5, event 3 has a continuity index equal to 5, and event 1
					// has one equal to 3. Then successes at 5, 3 and 1 are counted, and
					// cContinuitySuccessNeeded = 2 passes if any two of them were succeeded.
					bool doLoop = true;
					while(doLoop)
					{
						doLoop = false;
						int tempEventIndex = eventIndex;
						for(int i = 0; i < EventManager.Instance.EventsToUseRuntime.Length; i++)
						{
							if(EventManager.Instance.EventsToUseRuntime[i].ContinuityData != null && EventManager.Instance.EventsToUseRuntime[i].ContinuityData.Initialized == true)
							{
								
								if(EventManager.Instance.EventsToUseRuntime[i].ContinuityData.Option1Success_ContinuityIndex == eventIndex
								   || EventManager.Instance.EventsToUseRuntime[i].ContinuityData.Option1Failure_ContinuityIndex == eventIndex
								   || EventManager.Instance.EventsToUseRuntime[i].ContinuityData.Option2Success_ContinuityIndex == eventIndex
								   || EventManager.Instance.EventsToUseRuntime[i].ContinuityData.Option2Failure_ContinuityIndex == eventIndex)
								{
									// The break keeps the first predecessor in array order, so
									// only one branch of the chain is followed.
									eventIndex = i;
									if(CheckIfPlayerSucceededEvent(aPlayer, eventIndex))
									{
										successCount++;
									}
									break;
								}
							}
						}
						
						// The loop repeats only when a predecessor was found. When the index stays
						// the same, the start of the chain has been reached.
						if(tempEventIndex != eventIndex)
						{
							doLoop = true;
						}
					}
					
					// This both sets and clears the flag, but this block is entered only when the
					// earlier filters passed.
					if(successCount >= EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cContinuitySuccessNeeded)
					{
						specialEndingNeedMet = true;
					}
					else
					{
						specialEndingNeedMet = false;
					}
				}
				else
				{
					GeneralManager.Instance.LogToFileOrConsole("ERROR! Secret ending with Continuity Success Needed should have 1 event required! " + EventManager.Instance.SecretEndingsConditionsToUseRuntime[x].cSecretEndingName, true, false);
					specialEndingNeedMet = false;
				}
			}

			
			if(specialEndingNeedMet)
			{
				toReturn.Add(x);
			}
		}

		// Duplicates cannot occur, because each condition index x is added at most once.
		if(toReturn.Count > 0)
		{
			//I want to prevent the case where both the mod secret ending and the regular one triggers when it's not supposed to
			//this could happen if the modder does not specify npcsallowed, playeralsoneeds or loveneeded and the condition is 
			//considered true any time during the game with those no limits
			if(toReturn.Count > 1)
			{
				bool hasAtLeastOneNoMod = false;
				for(int i = 0; i < toReturn.Count; i++)
				{
					if(!EventManager.Instance.IsIndexModEnding(toReturn[i]))
					{
						hasAtLeastOneNoMod = true;
						break;
					}
				}
				
				// When every match is a mod ending, none are removed and all of them are returned.
				if(hasAtLeastOneNoMod) //if there's a regular ending, eliminate any mod one
				{
					for(int i = toReturn.Count - 1; i >= 0; i--)
					{
						if(EventManager.Instance.IsIndexModEnding(toReturn[i]))
						{
							toReturn.RemoveAt(i);
						}
					}
				}
			}
			
			return toReturn;
		}
		
		return null;
	}
	
	private bool CheckSuccessEndingConditionsPerNpc(NGameConstants.EPlayerColor aPlayer, string aNpc, out float aSemiSuccessValue)
	{
		// The out value is set first because the early returns below leave it at 0. Only a partial
		// result in the multiplayer modes gives it another value.
		aSemiSuccessValue = 0.0f;
		
		// The compare is case-sensitive, so callers must pass "NONE" in upper case. This path sums
		// the six stats against one threshold and ignores love points.
		if(aNpc == "NONE")
		{
			int totalStats = 0;
			totalStats += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness);
			totalStats += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm);
			totalStats += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity);
			totalStats += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun);
			totalStats += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money);
			totalStats += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts);
			
			if(totalStats >= Instance.StatsSumPointsNeededForSuccessEndingNone)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		// For each NPC, the first group of numbers (the 1–3 values, vera1–4, scott1) are
		// full-success thresholds. The second group (the 4–6 values, vera5–8, scott2) are lower
		// bounds used only by the multiplayer branch. The single-player modes leave the second
		// group at zero and never read it.
		int polly1 = 0;
		int polly2 = 0;
		int polly3 = 0;
		
		int polly4 = 0;
		int polly5 = 0;
		int polly6 = 0;
		
		int vera1 = 0;
		int vera2 = 0;
		int vera3 = 0;
		int vera4 = 0;
		
		int vera5 = 0;
		int vera6 = 0;
		int vera7 = 0;
		int vera8 = 0;
		
		
		int liam1 = 0;
		int liam2 = 0;
		int liam3 = 0;
		
		int liam4 = 0;
		int liam5 = 0;
		int liam6 = 0;
		
		int damien1 = 0;
		int damien2 = 0;
		int damien3 = 0;
		
		int damien4 = 0;
		int damien5 = 0;
		int damien6 = 0;
		
		int scott1 = 0;
		
		int scott2 = 0;
		
		int miranda1 = 0;
		int miranda2 = 0;
		int miranda3 = 0;
		
		int miranda4 = 0;
		int miranda5 = 0;
		int miranda6 = 0;
		
		int zoe1 = 0;
		int zoe2 = 0;
		int zoe3 = 0;
		
		int zoe4 = 0;
		int zoe5 = 0;
		int zoe6 = 0;
		
		int calculester1 = 0;
		int calculester2 = 0;
		int calculester3 = 0;
		
		int calculester4 = 0;
		int calculester5 = 0;
		int calculester6 = 0;
		
		// A game mode not listed here leaves every threshold at zero. That mode is not a single
		// mode, so it falls into the multiplayer branch below.
		switch (GeneralManager.Instance.CurrentGameMode)
		{
		case NGameConstants.EGameMode.MultiRegular:
		{
			polly1 = 11;
			polly2 = 12;
			polly3 = 7;
			
			polly4 = 6;
			polly5 = 6;		
			polly6 = 4;
			
			vera1 = 13;
			vera2 = 12;
			vera3 = 9;
			vera4 = 8;		
			
			vera5 = 8;
			vera6 = 7;
			vera7 = 6;
			vera8 = 5;
			
			
			liam1 = 7;
			liam2 = 13;
			liam3 = 13;
			
			liam4 = 5;
			liam5 = 8;		
			liam6 = 8;
			
			damien1 = 8;
			damien2 = 14;
			damien3 = 7;
			
			damien4 = 6;
			damien5 = 8;		
			damien6 = 4;
			
			scott1 = 10;
			
			scott2 = 7;
			
			miranda1 = 9;
			miranda2 = 10;
			miranda3 = 10;
			
			miranda4 = 7;	
			miranda5 = 6;
			miranda6 = 6;
			
			zoe1 = 9;
			zoe2 = 13;
			zoe3 = 7;
			
			zoe4 = 7;
			zoe5 = 8;		
			zoe6 = 4;
			
			calculester1 = 9;
			calculester2 = 13;
			calculester3 = 7;
			
			calculester4 = 7;
			calculester5 = 8;		
			calculester6 = 4;
			
			break;
		}
		
		case NGameConstants.EGameMode.MultiShort:
		{
			polly1 = 8;
			polly2 = 8;
			polly3 = 6;
			
			polly4 = 6;
			polly5 = 6;		
			polly6 = 5;
			
			vera1 = 9;
			vera2 = 8;
			vera3 = 6;
			vera4 = 6;		
			
			vera5 = 7;
			vera6 = 6;
			vera7 = 4;
			vera8 = 4;
			
			
			liam1 = 5;
			liam2 = 9;
			liam3 = 9;
			
			liam4 = 4;
			liam5 = 6;		
			liam6 = 6;
			
			damien1 = 6;
			damien2 = 10;
			damien3 = 5;
			
			damien4 = 4;
			damien5 = 6;		
			damien6 = 3;
			
			scott1 = 8;
			
			scott2 = 6;
			
			miranda1 = 7;
			miranda2 = 7;
			miranda3 = 7;
			
			miranda4 = 5;
			miranda5 = 5;
			miranda6 = 5;
			
			zoe1 = 7;
			zoe2 = 9;
			zoe3 = 6;
			
			zoe4 = 5;
			zoe5 = 6;		
			zoe6 = 5;
			
			calculester1 = 7;
			calculester2 = 9;
			calculester3 = 6;
			
			calculester4 = 5;
			calculester5 = 6;
			calculester6 = 5;
			
			break;
		}
		
		case NGameConstants.EGameMode.SingleRegular:
		{
			polly1 = 20;
			polly2 = 15;
			polly3 = 10;
			
			vera1 = 22;
			vera2 = 15;
			vera3 = 11;
			vera4 = 10;		
			
			liam1 = 14;
			liam2 = 16;
			liam3 = 16;
			
			damien1 = 16;
			damien2 = 17;
			damien3 = 10;
			
			scott1 = 20;
			
			miranda1 = 18;
			miranda2 = 13;
			miranda3 = 13;
			
			zoe1 = 18;
			zoe2 = 16;
			zoe3 = 10;
			
			calculester1 = 18;
			calculester2 = 16;
			calculester3 = 10;
			
			break;
		}
		
		case NGameConstants.EGameMode.SingleShort:
		{
			polly1 = 10;
			polly2 = 10;
			polly3 = 7;
			
			vera1 = 12;
			vera2 = 10;
			vera3 = 9;
			vera4 = 8;		
			
			liam1 = 7;
			liam2 = 12;
			liam3 = 12;
			
			damien1 = 8;
			damien2 = 12;
			damien3 = 7;
			
			scott1 = 10;
			
			miranda1 = 9;
			miranda2 = 9;
			miranda3 = 9;
			
			zoe1 = 9;
			zoe2 = 12;
			zoe3 = 7;
			
			calculester1 = 9;
			calculester2 = 12;
			calculester3 = 7;
			
			break;
		}
		}

		// Love points are read once, while each stat is fetched again through StatsManager at
		// every comparison.
		int lovePointsWithNpc = GetLovePointsFromPlayerToNpc(aPlayer, aNpc);
		
		// Single-player modes return only pass or fail; aSemiSuccessValue stays 0.
		if(GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleRegular ||
		   GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleShort)
		{
			// NPC names are compared case-sensitively with upper-case literals, so callers must
			// pass upper-case names.
			if(aNpc == "POLLY")
			{
				if(lovePointsWithNpc >= polly1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= polly2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= polly3)
					{
						return true;
					}
				}
			}
			else if(aNpc == "VERA")
			{
				if(lovePointsWithNpc >= vera1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= vera2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= vera3
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= vera4)
					{
						return true;
					}
				}
			}
			else if(aNpc == "LIAM")
			{
				if(lovePointsWithNpc >= liam1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= liam2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= liam3)
					{
						return true;
					}
				}
			}
			else if(aNpc == "DAMIEN")
			{
				if(lovePointsWithNpc >= damien1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= damien2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= damien3)
					{
						return true;
					}
				}
			}
			else if(aNpc == "SCOTT")
			{
				// Scott's ending depends on love points alone, with no stat requirement.
				if(lovePointsWithNpc >= scott1)
				{
					return true;
				}
			}
			else if(aNpc == "MIRANDA")
			{
				if(lovePointsWithNpc >= miranda1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= miranda2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= miranda3)
					{
						return true;
					}
				}
			}
			else if(aNpc == "ZOE")
			{
				if(lovePointsWithNpc >= zoe1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= zoe2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= zoe3)
					{
						return true;
					}
				}
			}
			else if(aNpc == "CALCULESTER")
			{
				if(lovePointsWithNpc >= calculester1)
				{
					if(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= calculester2
					   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= calculester3)
					{
						return true;
					}
				}
			}
			else //to be part of this method, then it can only be one of those "base" npcs. No mod one
			{
				// Only the eight listed NPCs are handled, so any other name is logged and fails.
				GeneralManager.Instance.LogToFileOrConsole("ERROR. NPC to choose ending is unknown! " + aNpc, true, false);
				return false;
			}
		}
		else
		{
			// Multiplayer modes have three outcomes: full success returns true; any value under
			// its lower bound returns false; otherwise a partial score is stored in
			// aSemiSuccessValue and false is returned.
			if(aNpc == "POLLY")
			{
				if(lovePointsWithNpc >= polly1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= polly2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= polly3)
				{
					return true;
				}
				
				if(lovePointsWithNpc < polly4 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) < polly5 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) < polly6)
				{
					return false;
				}
				
				// Each term is capped at its full threshold and divided by it, then the terms are
				// averaged. Example in MultiRegular: love 9, Fun 12, Boldness 5 fails 9 >= 11 but
				// clears 6, 6 and 4. The score is (9/11 + 12/12 + 5/7) / 3 ≈ (0.818 + 1 + 0.714) /
				// 3 ≈ 0.844.
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, polly1) / (float)polly1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun), polly2) / (float)polly2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness), polly3) / (float)polly3)) / 3;
			}
			else if(aNpc == "VERA")
			{
				if(lovePointsWithNpc >= vera1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= vera2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= vera3
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= vera4)
				{
					return true;
				}
				
				if(lovePointsWithNpc < vera5 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) < vera6
				   || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) < vera7 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) < vera8)
				{
					return false;
				}
				
				// Vera has four terms, so the sum is divided by 4 instead of 3.
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, vera1) / (float)vera1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts), vera2) / (float)vera2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm), vera3) / (float)vera3)
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money), vera4) / (float)vera4)) / 4;
			}
			else if(aNpc == "LIAM")
			{
				if(lovePointsWithNpc >= liam1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= liam2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= liam3)
				{
					return true;
				}
				
				if(lovePointsWithNpc < liam4 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) < liam5
				   || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) < liam6)
				{
					return false;
				}
				
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, liam1) / (float)liam1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity), liam2) / (float)liam2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts), liam3) / (float)liam3)) / 3;
			}
			else if(aNpc == "DAMIEN")
			{
				if(lovePointsWithNpc >= damien1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= damien2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= damien3)
				{
					return true;
				}
				
				if(lovePointsWithNpc < damien4 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) < damien5
				   || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) < damien6)
				{
					return false;
				}
				
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, damien1) / (float)damien1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness), damien2) / (float)damien2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun), damien3) / (float)damien3)) / 3;
			}
			else if(aNpc == "SCOTT")
			{
				if(lovePointsWithNpc >= scott1)
				{
					return true;
				}
				
				// Example in MultiShort: love 7 is below the full 8 but not below the lower 6, so
				// the score is 7/8 = 0.875.
				if(lovePointsWithNpc < scott2)
				{
					return false;
				}
				
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, scott1) / (float)scott1));
			}
			else if(aNpc == "MIRANDA")
			{
				if(lovePointsWithNpc >= miranda1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= miranda2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= miranda3)
				{
					return true;
				}
				
				if(lovePointsWithNpc < miranda4 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) < miranda5
				   || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) < miranda6)
				{
					return false;
				}
				
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, miranda1) / (float)miranda1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money), miranda2) / (float)miranda2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm), miranda3) / (float)miranda3)) / 3;
			}
			else if(aNpc == "ZOE")
			{
				if(lovePointsWithNpc >= zoe1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= zoe2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= zoe3)
				{
					return true;
				}
				
				if(lovePointsWithNpc < zoe4 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) < zoe5
				   || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) < zoe6)
				{
					return false;
				}
				
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, zoe1) / (float)zoe1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity), zoe2) / (float)zoe2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm), zoe3) / (float)zoe3)) / 3;
			}
			else if(aNpc == "CALCULESTER")
			{
				if(lovePointsWithNpc >= calculester1 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= calculester2 
				   && StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= calculester3)
				{
					return true;
				}
				
				if(lovePointsWithNpc < calculester4 || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) < calculester5
				   || StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) < calculester6)
				{
					return false;
				}
				
				aSemiSuccessValue = (((float)Mathf.Min(lovePointsWithNpc, calculester1) / (float)calculester1) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts), calculester2) / (float)calculester2) 
				                     + ((float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun), calculester3) / (float)calculester3)) / 3;
			}
			else //to be part of this method, then it can only be one of those "base" npcs. No mod one
			{
				// This is the multiplayer counterpart of the unknown-NPC case above: it is logged
				// and fails with a score of 0.
				GeneralManager.Instance.LogToFileOrConsole("ERROR. NPC to choose ending is unknown! " + aNpc, true, false);
				return false;
			}
		}

		// Reached after a partial score has been set. In the two multiplayer modes every lower
		// bound is positive, so the stored value is above zero, and that is how callers can tell a
		// partial result from a plain fail.
		return false;
	}
	
	public bool CheckSpecialEnding_GhostProm(NGameConstants.EPlayerColor aPlayerColor)
	{
		// Both are needed: the player owns the "blanket" item, and the same player played a
		// non-mod event whose upper-cased name contains "BLANKET3".
		if(DoesPlayerHaveItem(aPlayerColor, "blanket"))
		{
			for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
			{
				// Mod-event indexes are skipped before EventsToUseRuntime is indexed, so only base
				// events are looked up by name.
				if(EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) == false)
				{
					if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("BLANKET3") && mPlayersEventsPlayed_Player[i] == aPlayerColor)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public bool CheckSpecialEnding_Prankmasterz(out NGameConstants.EPlayerColor aPlayerColorWithPrankmasterzSuccess)
	{
		// Blue is only a default for the out value. It has meaning only when the method returns
		// true.
		aPlayerColorWithPrankmasterzSuccess = NGameConstants.EPlayerColor.Blue;
		
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			//we don't have to check if players succeeded, because once someone succeeds, no one else can play.
			//for continuity events, a player can avoid "succeeding" by intentionally losing, for example
			if(EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) == false)
			{
				// A substring match on the upper-cased name, so any base event name containing the
				// tag qualifies. The first successful entry in history decides the player.
				if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("PRANKMASTERZBIG3"))
				{
					if(mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option1Success
					|| mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option2Success)
					{
						aPlayerColorWithPrankmasterzSuccess = mPlayersEventsPlayed_Player[i];
						
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public bool CheckSpecialEnding_EelFail(out NGameConstants.EPlayerColor aPlayerColorWithEelFail)
	{
		// Returns true only when a base event tagged EEL3 was played and no active player meets
		// the base secret ending "SECRETENDING_EEL" with "MIRANDA" as their love choice. If no one
		// played it, the result is false.
		bool someonePlayedEel = false;
		bool goodEnding = false;
		aPlayerColorWithEelFail = NGameConstants.EPlayerColor.Blue;
		
		//first, check if someone played an EEL3 event (tag only)
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			if(EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) == false)
			{
				// Compares the upper-cased name after its first six characters, so every base
				// event name must have at least six characters or Substring throws. Only the first
				// EEL3 player found is reported.
				if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Substring(6) == "EEL3")
				{
					someonePlayedEel = true;
					
					aPlayerColorWithEelFail = mPlayersEventsPlayed_Player[i];
					
					break;
				}
			}
		}
		
		//second, check if no one can make a good ending with Miranda
		if(someonePlayedEel)
		{
			goodEnding = true;
			// Every active player is tested as if they chose Miranda, whatever their actual choice
			// was.
			for (int i = 0; i < ActivePlayers.Count; i++)
			{
				List<int> endings = CheckSecretEndingForPlayer(ActivePlayers[i], "MIRANDA");
				
				if(endings != null)
				{
					if(endings.Count > 0)
					{
						for (int j = 0; j < endings.Count; j++)
						{
							if(EventManager.Instance.IsIndexModEnding(endings[j]) == false)
							{
								if(EventManager.Instance.SecretEndingsConditionsToUseRuntime[endings[j]].cSecretEndingName == "SECRETENDING_EEL")
								{
									// This break exits only the j loop. Later players are still
									// checked, but nothing sets goodEnding back to true.
									goodEnding = false;
									
									break;
								}
							}
						}
					}
				}
			}
		}
		
		return goodEnding;
	}
	
	public bool CheckSpecialEnding_Orgy(out NGameConstants.EPlayerColor aPlayerColorWithOrgySuccess)
	{
		// Same pattern as the Prankmasterz check, using the "ORGY4" tag. Blue is meaningful only
		// when the method returns true.
		aPlayerColorWithOrgySuccess = NGameConstants.EPlayerColor.Blue;
		
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			//we don't have to check if players succeeded, because once someone succeeds, no one else can play
			if(EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) == false)
			{
				if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("ORGY4"))
				{
					if(mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option1Success
					   || mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option2Success)
					{
						aPlayerColorWithOrgySuccess = mPlayersEventsPlayed_Player[i];
						
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public bool CheckSpecialEnding_FourthWallRejection(NGameConstants.EPlayerColor aPlayerColor)
	{
		// Only players whose chosen ending NPC is POLLY, SCOTT or LIAM can get this result;
		// everyone else returns false immediately.
		if(mPlayersEndingNpcChosen[aPlayerColor] != "POLLY" && mPlayersEndingNpcChosen[aPlayerColor] != "SCOTT"
		   && mPlayersEndingNpcChosen[aPlayerColor] != "LIAM")
		{
			return false;
		}
		
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			if(EventManager.Instance.IsIndexModEvent(mPlayersEventsPlayed_Event[i]) == false)
			{
				// Unlike the other tag checks, this one is an exact, case-sensitive compare of the
				// name after its first six characters. The first matching play decides the result,
				// whoever played it.
				if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].EventName.Substring(6) == "Fourthwall3")
				{
					//someone played 4thwall3.  If the player won then it's a different ending. Players are forced to only can win if they're the ones 
					//who played the event, even if the criteria is met with another player. 
					//Important to check because there might be a mod code that might make others get a success mark, too
					bool playerWon = false;
					NGameConstants.EPlayerColor winner = NGameConstants.EPlayerColor.Blue;
					// Every active player is tested with "POLLY" as the love choice, and the first
					// one meeting "SECRETENDING_FOURTHWALL" becomes the only winner.
					for (int j = 0; j < ActivePlayers.Count; j++)
					{
						List<int> endings = CheckSecretEndingForPlayer(ActivePlayers[j], "POLLY");
						
						if(endings != null)
						{
							if(endings.Count > 0)
							{
								for (int x = 0; x < endings.Count; x++)
								{
									if(EventManager.Instance.IsIndexModEnding(endings[x]) == false)
									{
										if(EventManager.Instance.SecretEndingsConditionsToUseRuntime[endings[x]].cSecretEndingName == "SECRETENDING_FOURTHWALL")
										{
											playerWon = true;
											winner = ActivePlayers[j];
											break;
										}
									}
								}
								
								if(playerWon)
								{
									break;
								}
							}
						}
					}
					
					if(!playerWon)
					{
						//no player had the condition for polly 4thwall3, which means any player is going to get the bad ending
						return true;
					}
					else if(aPlayerColor == winner)
					{
						//the playerWon is true, and this player is the one who met the condition, so he/she should not get the rejection
						return false;
					}
					else
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	//check if a player had the choice marked as success
	private bool CheckIfPlayerSucceededEvent(NGameConstants.EPlayerColor aPlayerColor, int aEventIndex)
	{
		// Repeated plays are all scanned, so one success among several plays of the event is
		// enough.
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			if(mPlayersEventsPlayed_Event[i] == aEventIndex && mPlayersEventsPlayed_Player[i] == aPlayerColor)
			{
				if(mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option1Success
					   || mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option2Success)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	//checks if an event has been played by any player this game. 
	public bool WasEventPlayedByAnyPlayer(int aEventIndex)
	{
		// Passing false makes the choice argument irrelevant, so any recorded play of the event
		// counts.
		return InternalWasEventPlayedByAnyPlayer(aEventIndex, false, NGameConstants.EEventChoiceSelected.Option1Failure);
	}
	
	//calling this method implies you want to check for the choice marked, so it will only return true if event was played and choice marked is the given parm
	public bool WasEventPlayedByAnyPlayer(int aEventIndex, NGameConstants.EEventChoiceSelected aChoice)
	{
		return InternalWasEventPlayedByAnyPlayer(aEventIndex, true, aChoice);
	}
	
	private bool InternalWasEventPlayedByAnyPlayer(int aEventIndex, bool aCheckChoice, NGameConstants.EEventChoiceSelected aChoice)
	{
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			if(mPlayersEventsPlayed_Event[i] == aEventIndex)
			{
				// When aCheckChoice is false, the short-circuit skips the choice comparison
				// entirely.
				if(aCheckChoice == false || mPlayersEventsPlayed_Choice[i] == aChoice)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool WasEventPlayedByPlayer(NGameConstants.EPlayerColor aPlayer, int aEventIndex)
	{
		// Any choice counts here, success or failure.
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			if(mPlayersEventsPlayed_Event[i] == aEventIndex && mPlayersEventsPlayed_Player[i] == aPlayer)
			{
				return true;
			}
		}
		
		return false;
	}

	public int GetNumberOfOccurrencesForNpcThisRun(string aNpc)
	{
		int number = 0;
		
		// Only the argument is upper-cased. Tags are compared exactly, so they match only if they
		// are stored in upper case.
		aNpc = aNpc.ToUpper();
		
		//it's true that two npcs could be in the same event
		for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
		{
			// Counts tag matches, not events. Example: an event tagged with this NPC and played
			// twice adds 2. This loop indexes EventsToUseRuntime for every history entry, with no
			// mod-event filter.
			if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].CharacterTags != null)
			{
				for(int j = 0; j < EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].CharacterTags.Length; j++)
				{
					if(EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[i]].CharacterTags[j] == aNpc)
					{
						number++;
					}
				}
			}
		}
		
		return number;
	}
	#endregion
	
	#region Location
	public bool IsCurrentPlayerLast()
	{
		// mCurrentPlayerIndex is zero-based: with 3 active players, index 2 is the last.
		return mCurrentPlayerIndex + 1 == ActivePlayers.Count;
	}

	public bool IsLocationFree(NGameConstants.ESchoolLocation aLocation)
	{
		// Only active players are checked, and a player with no recorded location never blocks a
		// location.
		for (int i = 0; i < ActivePlayers.Count; i++)
		{
			NGameConstants.ESchoolLocation location;
			if (mPlayersCurrentLocation.TryGetValue(ActivePlayers[i], out location))
			{
				if (location == aLocation)
					return false;
			}
		}

		return true;
	}

	public bool IsCafeteriaLocationFree(string aCafeteriaLocation)
	{
		// A seat counts as free when it has no dictionary entry or an empty list.
		if(mCharactersPerCafeteriaTable.ContainsKey(aCafeteriaLocation) == false)
		{
			return true;
		}

		if(mCharactersPerCafeteriaTable[aCafeteriaLocation].Count > 0)
		{
			return false;
		}

		return true;
	}

	public bool IsNpcInCafeteriaTable(string aNpc, string aCafeteriaLocation)
	{
		// Example: "Table2_3" gives "Table2", then seats "Table2_1" to "Table2_4" are checked. The
		// argument must contain '_', or Substring throws.
		string cTable = aCafeteriaLocation.Substring(0, aCafeteriaLocation.IndexOf('_'));
		for(int i = 0; i < 4; i++)
		{
			string cLocation = cTable + "_" + (i + 1);
			List<string> outLocation;
			if (mCharactersPerCafeteriaTable.TryGetValue(cLocation, out outLocation))
			{
				// The NPC name is upper-cased before the lookup, so the seat lists must hold
				// upper-case names.
				if (outLocation.Contains(aNpc.ToUpper()))
					return true;
			}
		}

		return false;
	}

	private int GetCafeteriaFreeRandomSeatForTable(int aTableNumber)
	{
		// Seats 1–4 are shuffled in place, Fisher–Yates style, so free seats are picked in random
		// order.
		List<int> seatsToUse = new List<int>();
		seatsToUse.Add(1);
		seatsToUse.Add(2);
		seatsToUse.Add(3);
		seatsToUse.Add(4);
		//we want seats to be random
		int n = seatsToUse.Count;
		while (n > 1) 
		{
			n--;
			// The integer Range excludes its maximum, so k falls within 0..n and includes n, which
			// keeps the shuffle uniform.
			int k = UnityEngine.Random.Range(0, n + 1);
			int value = seatsToUse[k];
			seatsToUse[k] = seatsToUse[n];
			seatsToUse[n] = value;
		}

		for(int i = 0; i < seatsToUse.Count; i++)
		{
			// Seat keys follow the form "Table{number}_{seat}", for example "Table3_2".
			string seatToUse = "Table" + aTableNumber + "_" + seatsToUse[i];
			if(IsCafeteriaLocationFree(seatToUse))
			{
				return seatsToUse[i];
			}
		}
		
		// 0 means all four seats at the table are occupied.
		return 0;
	}
	
	//same as above but using precalc list numbers
	private int GetCafeteriaFreeRandomSeatForTable_Precalc(List<int> aSeatsOccupiedThisTable)
	{
		// Same shuffle as above, but occupancy comes from the caller's list rather than from
		// mCharactersPerCafeteriaTable.
		List<int> seatsToUse = new List<int>();
		seatsToUse.Add(1);
		seatsToUse.Add(2);
		seatsToUse.Add(3);
		seatsToUse.Add(4);
		//we want seats to be random
		int n = seatsToUse.Count;
		while (n > 1) 
		{
			n--;
			int k = UnityEngine.Random.Range(0, n + 1);
			int value = seatsToUse[k];
			seatsToUse[k] = seatsToUse[n];
			seatsToUse[n] = value;
		}
		
		for(int i = 0; i < seatsToUse.Count; i++)
		{
			// A null or empty occupied list means every seat is free, so the first shuffled seat
			// is returned.
			if(aSeatsOccupiedThisTable == null || aSeatsOccupiedThisTable.Count == 0)
			{
				return seatsToUse[i];
			}
			else
			{
				bool found = true;
				// found starts true and is cleared when this seat appears in the occupied list.
				// The scan continues even after a match.
				for(int j = 0; j < aSeatsOccupiedThisTable.Count; j++)
				{
					if(seatsToUse[i] == aSeatsOccupiedThisTable[j])
					{
						found = false;
					}
				}
				
				if(found)
				{
					return seatsToUse[i];
				}
			}
		}
		
		//this should never happen
		GeneralManager.Instance.LogToFileOrConsole("ERROR! Can't find a free seat for cafeteria precalc", true, false);
		// 0 is returned, after logging, only when all four seats appear in the occupied list.
		return 0;
	}
	
	#endregion
}
