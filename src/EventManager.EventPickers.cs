using UnityEngine;
using System.Collections.Generic;
using System;
using NGameConstants;
using System.Linq;
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class EventManager : MonoBehaviour {

	int GetNormalEventForCurrentPlayerLockedInterest(List<int>[] aSuitableEvents){

		/// This function outputs Event index (LastStandardEvent or above) for Normal types of events, when
		/// current player has a locked interest.
		if(GameManager.Instance == null){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetNormalEventForCurrentPlayerLockedInterest Function not supported if no GameManager",true);	
			return LastStandardEvent + 1;
		}

		if(aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null){
			return LastStandardEvent + 1;
		}

		List<int>[] aSuitableEvents1 = new List<int>[4];
		aSuitableEvents1[0] = new List<int>();
		aSuitableEvents1[1] = new List<int>();
		aSuitableEvents1[2] = new List<int>();
		aSuitableEvents1[3] = new List<int>();

		string aLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);

		if(aLockedInterest == string.Empty){
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Player should have a locked interest npc by now.",true);
			GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor,NGameConstants.GameConstants.GetLovableNpcs()[GeneralManager.Instance.GetPrearrangedRandom(0,NGameConstants.GameConstants.GetLovableNpcs().Length)]);
			return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
		}

		//Filter events taking into account lover
		for(int j = 0; j < 4; j++){
			for(int i = 0; i < aSuitableEvents[j].Count; i++){		

				//Remove events that aren't Normal
				if(EventsToUseRuntime[aSuitableEvents[j][i]].EventType == EEventType.Normal){
					List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
					if(lLoversInEvent.Contains(aLockedInterest)){
						aSuitableEvents1[j].Add(aSuitableEvents[j][i]);
					}
				}
			}
		}
		
		if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
			GeneralManager.Instance.LogToFileOrConsole("Normal event " + GameManager.Instance.CurrentTurn + ": No suitable event found!!! Playing default", false, true);
			return LastStandardEvent + 1;
		}

		CheckMoreTagsRule(ref aSuitableEvents1);
		aSuitableEvents1 = CalculateChanceLocatedEvents(aSuitableEvents1);

		//Return chosen event
		int lDebug_Chosen = GetSuitableEventFromPriorities(aSuitableEvents1,EEventType.Normal);
		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen){
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Normal: "+ EventsToUseRuntime[lDebug_Chosen].EventName);
		}
		return lDebug_Chosen;
	}

	int GetGoodRelationshipEventForCurrentPlayerLockedInterest(List<int>[] aSuitableEvents, string aNpcToSearch){
		/// Same as GetNormalEvent but we dont seach for current locked interest, we search for the
		/// one specified. Also no events are chance located.
		if(GameManager.Instance == null){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetGoodRelationshipEventForCurrentPlayerLockedInterest Function not supported if no GameManager",true);	
			return LastStandardEvent + 1;
		}

		if(aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null){
			return LastStandardEvent + 1;
		}

		List<int>[] aSuitableEvents1 = new List<int>[4];
		aSuitableEvents1[0] = new List<int>();
		aSuitableEvents1[1] = new List<int>();
		aSuitableEvents1[2] = new List<int>();
		aSuitableEvents1[3] = new List<int>();

		//Filter events taking into account lover
		for(int j = 0; j < 4; j++){
			for(int i = 0; i < aSuitableEvents[j].Count; i++){
				
				//Remove events that aren't GoodRelationship
				if(EventsToUseRuntime[aSuitableEvents[j][i]].EventType == EEventType.GoodRelationship){
					
					List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
					if(lLoversInEvent.Contains(aNpcToSearch)){
						aSuitableEvents1[j].Add(aSuitableEvents[j][i]);
					}
				}
			}	
		}
		
		//If no suitable events, search normal events
		if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
			GeneralManager.Instance.LogToFileOrConsole("Good relationship event " + GameManager.Instance.CurrentTurn + ": No suitable event found.", false, true);
			return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
		}

		CheckMoreTagsRule(ref aSuitableEvents1);

		//Return chosen event
		int lDebug_Chosen = GetSuitableEventFromPriorities(aSuitableEvents1,EEventType.GoodRelationship);
		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen){
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose GoodRelationship: "+ EventsToUseRuntime[lDebug_Chosen].EventName);
		}
		return lDebug_Chosen;
	}
	int TryGetItemStartingEvent(List<int>[] aSuitableEvents){
		/// This function outputs Event index (LastStandardEvent or above) for Item types of events,
		/// Similar to GetNormalEventForCurrentPlayerLockedInterest
		if(GameManager.Instance == null){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. TryGetItemStartingEvent Function not supported if no GameManager",true);	
			return LastStandardEvent + 1;
		}

		if(aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null){
			return LastStandardEvent + 1;
		}


		if(mBannedTags.Count > 0 && mBannedTags.Contains("FOURTHWALL_BAN")){
			return LastStandardEvent + 1;
		}

		//General Item check
		List<int>[] aSuitableEvents1 = new List<int>[4];
		aSuitableEvents1[0] = new List<int>();
		aSuitableEvents1[1] = new List<int>();
		aSuitableEvents1[2] = new List<int>();
		aSuitableEvents1[3] = new List<int>();

		for(int j = 0; j < 4; j++){
			for(int i = 0; i < aSuitableEvents[j].Count; i++){
				if(EventsToUseRuntime[aSuitableEvents[j][i]].EventType == EEventType.Item){


					bool lIsValid = false;
					if(EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData != null &&
					   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.Initialized &&
					   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.IsContinuityRoot &&
					   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.ContinuityEventLengthFromThisNode <= (GameManager.Instance.TurnsCount - GameManager.Instance.CurrentTurn)){
						lIsValid = true;
					}

					if(EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData == null || !EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.Initialized){

						//if event does not depend on another event, and there is no other event witch depends on this one, allow
						lIsValid = true;
						for(int x = LastStandardEvent + 1; x < GetEventIndexLimitToCheck(); x++){

							if(EventsToUseRuntime[x].ContinuityData != null && EventsToUseRuntime[x].ContinuityData.Initialized){
								if(EventsToUseRuntime[x].ContinuityData.Option1Failure_ContinuityIndex == aSuitableEvents[j][i] ||
								   EventsToUseRuntime[x].ContinuityData.Option1Success_ContinuityIndex == aSuitableEvents[j][i] ||
								   EventsToUseRuntime[x].ContinuityData.Option2Failure_ContinuityIndex == aSuitableEvents[j][i] ||
								   EventsToUseRuntime[x].ContinuityData.Option2Success_ContinuityIndex == aSuitableEvents[j][i]){
									lIsValid = false;
									break;
								}
							}
						}
					}

					if(lIsValid){
						aSuitableEvents1[j].Add(aSuitableEvents[j][i]);
					}
				}
				//else ignore events that aren't of type item
			}	
		}
		if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
			return LastStandardEvent + 1;
		}


		//Remove cult ring events if current player already has an active or ended big plotline
		for(int i = 0; i < aSuitableEvents1.Length; i++){
			for(int j = aSuitableEvents1[i].Count - 1; j >= 0; j--){
				//Skip mod events
				if(IsIndexModEvent(aSuitableEvents1[i][j])){
					continue;
				}
				
				string lEventNameNoScene = EventsToUseRuntime[aSuitableEvents1[i][j]].EventName.Substring(6);
				if(lEventNameNoScene == "CultRing1" || lEventNameNoScene == "CultRing2" || lEventNameNoScene == "CultRing3" || lEventNameNoScene == "CultRing4"){
					if(GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() ||
					   GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()){

						aSuitableEvents1[i].RemoveAt(j);
					}
				}
				
			}
		}


		CheckMoreTagsRule(ref aSuitableEvents1);

		//Return chosen event
		int lDebug_Chosen = GetSuitableEventFromPriorities(aSuitableEvents1,EEventType.Item);
		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen){
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Item: "+ EventsToUseRuntime[lDebug_Chosen].EventName);
		}
		return lDebug_Chosen;
	}

	int GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(List<int>[] aSuitableEvents){

		/// This function outputs Event index (LastStandardEvent or above) for BigPlotline types of events, when
		/// current player has a locked interest.
		if(GameManager.Instance == null){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetBigPlotlineStartingEventForCurrentPlayerLockedInterest Function not supported if no GameManager",true);	
			return LastStandardEvent + 1;
		}

		if(aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null){
			return LastStandardEvent + 1;
		}

		
		if(mBannedTags.Count > 0 && mBannedTags.Contains("FOURTHWALL_BAN")){
			return LastStandardEvent + 1;
		}

		List<int>[] aSuitableEvents1 = new List<int>[4];
		aSuitableEvents1[0] = new List<int>();
		aSuitableEvents1[1] = new List<int>();
		aSuitableEvents1[2] = new List<int>();
		aSuitableEvents1[3] = new List<int>();
		string lLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);

		if(lLockedInterest == string.Empty){
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Player should have a locked interest npc by now.",true);
			GameManager.Instance.LockMaxInterestFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor,NGameConstants.GameConstants.GetLovableNpcs()[GeneralManager.Instance.GetPrearrangedRandom(0,NGameConstants.GameConstants.GetLovableNpcs().Length)]);
			return GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(aSuitableEvents);
		}

		//Filter events taking into account lover
		for(int j = 0; j < 4; j++){
			for(int i = 0; i < aSuitableEvents[j].Count; i++){
				
				//Remove events that aren't BigPlotline
				if(EventsToUseRuntime[aSuitableEvents[j][i]].EventType == EEventType.BigPlotline &&
				   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData != null &&
				   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.Initialized &&
				   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.IsContinuityRoot &&
				   EventsToUseRuntime[aSuitableEvents[j][i]].ContinuityData.ContinuityEventLengthFromThisNode <= (GameManager.Instance.TurnsCount - GameManager.Instance.CurrentTurn)){
					
					//Check if bigplotline is forbidden
					if(mBigPlotlinesForbidden != null){
						if(mBigPlotlinesForbidden.Contains(aSuitableEvents[j][i])){
							continue;
						}
					}
					
					List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
					if(lLoversInEvent != null){
						if(lLoversInEvent.Contains(lLockedInterest) && aSuitableEvents1[j] != null){
							aSuitableEvents1[j].Add(aSuitableEvents[j][i]);
						}
					}
				}
			}	
		}
		
		if(aSuitableEvents1 != null && aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 &&
		   aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
			GeneralManager.Instance.LogToFileOrConsole("Big plotline event " + GameManager.Instance.CurrentTurn + ": No suitable event found.", false);
			return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
		}


		//Check if vera bigplotline available because of item
		if(lLockedInterest == "VERA" && GameManager.Instance.DoesPlayerHaveItem(GameManager.Instance.CurrentPlayerColor,"illuminati")){
			return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
		}


		//Check if damien bigplotline available because of seen endings
		if(lLockedInterest == "DAMIEN"){
			//If not seen ending, don't do, else do
			for(int i = 0; i < aSuitableEvents1.Length; i++){
				for(int j = 0; j < aSuitableEvents1[i].Count; j++){
					//Skip mod events
					if(IsIndexModEvent(aSuitableEvents1[i][j])){
						continue;
					}
					
					string lEventNameNoScene = EventsToUseRuntime[aSuitableEvents1[i][j]].EventName.Substring(6);
					if(lEventNameNoScene == "Hair1"){
						
						bool lHasSeenDamien = false;
						if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null){
							for(int k = 0; k < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; k++){
								if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[k].Contains("secretending_damien_fight")){
									lHasSeenDamien = true;
									break;
								}
							}
						}
						if(!lHasSeenDamien){
							aSuitableEvents1[i].RemoveAt(j);
							break;
						}
					}
					
				}
			}

			if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
				GeneralManager.Instance.LogToFileOrConsole("Big plotline event " + GameManager.Instance.CurrentTurn + ": No suitable event found.", false);
				return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
			}
		}


		//Check if zoe bigplotline available because of seen endings
		if(lLockedInterest == "ZOE"){
			//if not seen prophet, don't do, else do
			for(int i = 0; i < aSuitableEvents1.Length; i++){
				for(int j = 0; j < aSuitableEvents1[i].Count; j++){
					//Skip mod events
					if(IsIndexModEvent(aSuitableEvents1[i][j])){
						continue;
					}
					
					string lEventNameNoScene = EventsToUseRuntime[aSuitableEvents1[i][j]].EventName.Substring(6);
					if(lEventNameNoScene == "ZoeIdentity1"){
						
						bool lHasSeenPropheyt = false;
						if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null){
							for(int k = 0; k < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; k++){
								if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[k].Contains("secretending_prophet")){
									lHasSeenPropheyt = true;
									break;
								}
							}
						}
						
						if(!lHasSeenPropheyt){
							aSuitableEvents1[i].RemoveAt(j);
							break;
						}
					}
					
				}
			}
			
			if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
				GeneralManager.Instance.LogToFileOrConsole("Big plotline event " + GameManager.Instance.CurrentTurn + ": No suitable event found.", false);
				return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
			}
		}

		CheckMoreTagsRule(ref aSuitableEvents1);

		//Return chosen event
		int lDebug_Chosen = GetSuitableEventFromPriorities(aSuitableEvents1,EEventType.BigPlotline);
		int lPenalty = 0;

		if(mBigPlotlinePenalties != null && mBigPlotlinePenalties.TryGetValue(lDebug_Chosen, out lPenalty) && lPenalty > 0){
			if(mBigPlotlinesForbidden == null){
				mBigPlotlinesForbidden = new List<int>();
			}
			if(!mBigPlotlinesForbidden.Contains(lDebug_Chosen)){
				mBigPlotlinesForbidden.Add(lDebug_Chosen);
			}
			return GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(aSuitableEvents);
		}

		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen){
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose BigPlotline: "+ EventsToUseRuntime[lDebug_Chosen].EventName);
		}
		return lDebug_Chosen;
	}
	

	int GetInteractive_A_Event(List<int>[] aSuitableEvents, ref NGameConstants.EPlayerColor aPlayerToPlay, ref NGameConstants.EPlayerColor aPlayerTarget1, ref NGameConstants.EPlayerColor aPlayerTarget2){
		if(GameManager.Instance == null){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetInteractive_A_Event Function not supported if no GameManager",true);	
			return LastStandardEvent + 1;
		}

		if(aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null){
			return LastStandardEvent + 1;
		}

		List<int>[] aSuitableEvents1 = new List<int>[4];
		aSuitableEvents1[0] = new List<int>();
		aSuitableEvents1[1] = new List<int>();
		aSuitableEvents1[2] = new List<int>();
		aSuitableEvents1[3] = new List<int>();

		//First get which Npcs are currently locked for Players and count how many players have the same locked npc
		List<string> rNpcs = new List<string>();
		List<int> rNpcCount = new List<int>();
		List<List<NGameConstants.EPlayerColor>> rNpcPlayers = new List<List<NGameConstants.EPlayerColor>>();
		for(int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++){
			string lLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
			if(lLockedInterest == string.Empty){
				GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.",false,true);
				continue;
			}else{
				if(rNpcs.Contains(lLockedInterest)){
					rNpcCount[rNpcs.IndexOf(lLockedInterest)]++;
				}else{
					rNpcs.Add(lLockedInterest);
					rNpcCount.Add(1);
					rNpcPlayers.Add(new List<NGameConstants.EPlayerColor>());
				}
				//Add who has the lock
				rNpcPlayers[rNpcs.IndexOf(lLockedInterest)].Add(GameManager.Instance.ActivePlayers[i]);
			}
		}

		if(!rNpcCount.Contains(2) && !rNpcCount.Contains(3)){
			aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
			return LastStandardEvent + 1;//Cancel, conditions not met
		}

		//Choose one random npc among those locked by the most players
		string lNpcTargetted = string.Empty;

		List<string> lNpcsCandidates = new List<string>();
		for(int i = 3; i >= 2; i--){
			if(rNpcCount.Contains(i)){
				for(int n = 0; n < rNpcCount.Count; n++){
					if(rNpcCount[n] == i && !lNpcsCandidates.Contains(rNpcs[n])){
						lNpcsCandidates.Add(rNpcs[n]); 
					}
				}

				if(lNpcsCandidates.Count <= 0){
					GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.",false,true);
					aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
					aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
					aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
					return LastStandardEvent + 1;//Cancel, conditions not met
				}

				lNpcTargetted = lNpcsCandidates[UnityEngine.Random.Range(0,lNpcsCandidates.Count)];

				//The player without the targetted npc plays, two players with it are the targets
				List<EPlayerColor> lTargettedPlayers = rNpcPlayers[rNpcs.IndexOf(lNpcTargetted)];

				for(int p = 0; p < GameManager.Instance.ActivePlayers.Count; p++){
					if(!lTargettedPlayers.Contains(GameManager.Instance.ActivePlayers[p])){
						aPlayerToPlay = GameManager.Instance.ActivePlayers[p];
						break;
					}
				}

				aPlayerTarget1 = lTargettedPlayers[UnityEngine.Random.Range(0,lTargettedPlayers.Count)];
				lTargettedPlayers.Remove(aPlayerTarget1);
				aPlayerTarget2 = lTargettedPlayers[UnityEngine.Random.Range(0,lTargettedPlayers.Count)];
				break;
			}
		}

		if(lNpcTargetted == string.Empty){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.",false,true);
			aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
			return LastStandardEvent + 1;//Cancel, conditions not met	
		}


		//Now we filter events
		for(int j = 0; j < 4; j++){
			for(int i = 0; i < aSuitableEvents[j].Count; i++){
				if(EventsToUseRuntime[aSuitableEvents[j][i]].EventType == EEventType.Interactive_A_ChoosePlayer){
					
					List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
					if(lLoversInEvent[0] == lNpcTargetted){
						aSuitableEvents1[j].Add(aSuitableEvents[j][i]);
					}
				}
			}	
		}
		if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
			aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
			return LastStandardEvent + 1;//Cancel, conditions not met
		}

		CheckMoreTagsRule(ref aSuitableEvents1);

		//Return chosen event
		int lDebug_Chosen = GetSuitableEventFromPriorities(aSuitableEvents1,EEventType.Interactive_A_ChoosePlayer);
		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen){
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Interactive A: "+ EventsToUseRuntime[lDebug_Chosen].EventName);
		}
		return lDebug_Chosen;
	}

	int GetInteractive_B_Event(List<int>[] aSuitableEvents, ref NGameConstants.EPlayerColor aPlayerToPlay, ref NGameConstants.EPlayerColor aPlayerTarget, bool aUseOtherPlayerFor2P = false){
		if(GameManager.Instance == null){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. GetInteractive_B_Event Function not supported if no GameManager",true);	
			return LastStandardEvent + 1;
		}

		if(aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null){
			return LastStandardEvent + 1;
		}

		List<int>[] aSuitableEvents1 = new List<int>[4];
		aSuitableEvents1[0] = new List<int>();
		aSuitableEvents1[1] = new List<int>();
		aSuitableEvents1[2] = new List<int>();
		aSuitableEvents1[3] = new List<int>();

		//First get which Npcs are currently locked for Players and count how many players have the same locked npc
		List<string> rNpcs = new List<string>();
		List<int> rNpcCount = new List<int>();
		List<List<NGameConstants.EPlayerColor>> rNpcPlayers = new List<List<NGameConstants.EPlayerColor>>();
		for(int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++){
			string lLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
			if(lLockedInterest == string.Empty){
				GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.",false,true);
				continue;
			}else{
				//Add who has the lock
				if(rNpcs.Contains(lLockedInterest)){
					rNpcCount[rNpcs.IndexOf(lLockedInterest)]++;
				}else{
					rNpcs.Add(lLockedInterest);
					rNpcCount.Add(1);
					rNpcPlayers.Add(new List<NGameConstants.EPlayerColor>());
				}
				rNpcPlayers[rNpcs.IndexOf(lLockedInterest)].Add(GameManager.Instance.ActivePlayers[i]);
			}
		}

		List<string> lNpcsCandidates = new List<string>();

		for(int i = 4; i >= 1; i--){
			if(rNpcCount.Contains(i)){

				for(int j = 0; j < rNpcCount.Count; j++){
					if(rNpcCount[j] == i && !lNpcsCandidates.Contains(rNpcs[j])){
						lNpcsCandidates.Add(rNpcs[j]);
					}
				}

				//first check by checking most points
				break;
			}
		}
		if(lNpcsCandidates.Count <= 0){
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.",true);
			aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget = GameManager.Instance.ActivePlayers[0];
			return LastStandardEvent + 1;//Cancel, conditions not met
		}


		string lTargetNpc = lNpcsCandidates[UnityEngine.Random.Range(0,lNpcsCandidates.Count)];

		if(aUseOtherPlayerFor2P){
			//attempt to put the other player (the first player that played) as the last
			string lMaxPlayercolor_Hypothetical = GameManager.Instance.GetPlayerLockedInterest (mInteractive_PreviousPlayerToPlay2P);
			if(lNpcsCandidates.Contains(lMaxPlayercolor_Hypothetical)){
				lTargetNpc = lMaxPlayercolor_Hypothetical;
			}
		}
		List<EPlayerColor> lTargettedPlayers = rNpcPlayers[rNpcs.IndexOf(lTargetNpc)];

		if(!aUseOtherPlayerFor2P){
			aPlayerTarget = lTargettedPlayers[UnityEngine.Random.Range(0,lTargettedPlayers.Count)];
			lTargettedPlayers.Remove(aPlayerTarget);
			
			
			//attempt to put it so that its target+1
			if(lTargettedPlayers.Count >= GameManager.Instance.ActivePlayers.Count - 1){
				aPlayerToPlay = lTargettedPlayers[UnityEngine.Random.Range(0,lTargettedPlayers.Count)];
			}else{
				aPlayerToPlay = (NGameConstants.EPlayerColor)((int)aPlayerTarget+1);
				for(int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++){
					if(!lTargettedPlayers.Contains(GameManager.Instance.ActivePlayers[i]) && GameManager.Instance.ActivePlayers[i] != aPlayerTarget){
						aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
						break;
					}
				}
			}
		}else{
			aPlayerTarget = mInteractive_PreviousPlayerToPlay2P;
			for(int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++){
				if(GameManager.Instance.ActivePlayers[i] != aPlayerTarget){
					aPlayerToPlay = GameManager.Instance.ActivePlayers[i];
					break;
				}
			}
		}

		for(int j = 0; j < 4; j++){
			for(int i = 0; i < aSuitableEvents[j].Count; i++){
				if(EventsToUseRuntime[aSuitableEvents[j][i]].EventType == EEventType.Interactive_B_HelpOrHarm){
							
					List<string> lLoversInEvent = GetAllLoversForEvent(aSuitableEvents[j][i]);
					if(lLoversInEvent[0] == lTargetNpc){
						aSuitableEvents1[j].Add(aSuitableEvents[j][i]);
					}
				}
			}	
		}

		if(aSuitableEvents1[0].Count == 0 && aSuitableEvents1[1].Count == 0 && aSuitableEvents1[2].Count == 0 && aSuitableEvents1[3].Count == 0){
			GeneralManager.Instance.LogToFileOrConsole("Interactive B event " + GameManager.Instance.CurrentTurn + ": No suitable event found!!!",false,true);
			aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
			aPlayerTarget = GameManager.Instance.ActivePlayers[0];
			return LastStandardEvent + 1;//Cancel, conditions not met
		}

		CheckMoreTagsRule(ref aSuitableEvents1);

		//Return chosen event
		int lDebug_Chosen = GetSuitableEventFromPriorities(aSuitableEvents1,EEventType.Interactive_B_HelpOrHarm);
		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen){
			GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Interactive B: "+ EventsToUseRuntime[lDebug_Chosen].EventName);
		}
		return lDebug_Chosen;
	}
}
