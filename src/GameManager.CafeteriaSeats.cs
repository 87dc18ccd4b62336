/*
 * Keeps the cafeteria view of the game board in sync. It places NPC icons at table seats,
 * precomputes one free seat string per table for the turn, and exposes player names, pronouns and
 * per-run progress counters. It also picks which end-of-game image key to store in PlayerPrefs.
 * SetNpcInCafeteriaTable fills two maps shared with the rest of GameManager: NPC to seat string,
 * and seat string to NPC list. It also adds each spawned icon to mNpcsIconsCafeteria. Update
 * watches that icon list in online mode, and rebuilds the cafeteria from saved turn data or asks
 * the server when the list is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;


public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Seats one NPC at table seat aTableNumber/aTableSeat. For example, table 3 seat 2 becomes the
	/// key "Table3_2". It records the seat in both lookup maps, spawns a map icon, picks its sprite
	/// by name, moves it to the seat's map position and anchors it to the seat widget when
	/// possible. An empty name returns before anything is recorded or spawned.
	/// </summary>
	private void SetNpcInCafeteriaTable(string aNpc, int aTableNumber, int aTableSeat)
	{
		if (aNpc == string.Empty)
		{
			return;
		}
		// Uppercasing lets the dictionary keys, the switch cases and the icon name match whatever
		// case the caller used, so "polly" is stored and matched as "POLLY".
		aNpc = aNpc.ToUpper();

		string lTableString = "Table" + aTableNumber.ToString() + "_" + aTableSeat.ToString();

		if (lTableString == string.Empty) //table full
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Cafeteria table " + aTableNumber.ToString() + " is full.", true, false);
			return;
		}

		// An NPC can hold only one seat. A repeat call logs and returns before any icon is
		// instantiated, so no second icon appears.
		if (mAllCharactersInCafeteriaTables.ContainsKey(aNpc))
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Npc already present: " + aNpc, true, false);
			return;
		}

		mAllCharactersInCafeteriaTables.Add(aNpc, lTableString);
		// Several NPCs may share one seat string, so the per-seat list grows instead of being
		// replaced.
		if (mCharactersPerCafeteriaTable.ContainsKey(lTableString))
		{ 
			mCharactersPerCafeteriaTable[lTableString].Add(aNpc);
		}
		else 
		{
			List<string> lList = new List<string>();
			lList.Add(aNpc);
			mCharactersPerCafeteriaTable.Add(lTableString, lList);
		}

		// Each branch below assumes the prefab carries a UI2DSprite component.
		GameObject lNpcInCafeteria = Instantiate(Resources.Load("Prefabs/NpcMapIcon")) as GameObject;
		switch (aNpc)
		{
			case "POLLY": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Polly; break;
			case "VERA": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Vera; break;
			case "LIAM": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Liam; break;
			case "DAMIEN": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Damien; break;
			case "SCOTT": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Scott; break;
			case "MIRANDA": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Miranda; break;
			case "SHOPKEEPER": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Shopkeeper; break;
			case "COACH": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Coach; break;
			case "COVEN": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Coven; break;
			case "HUNTER": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Hunter; break;
			case "PRINCE": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Prince; break;
			case "WOLFPACK": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_WolfPack; break;
			case "BLOBERT": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Blobert; break;
			case "FIRSTCALCULESTER": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_FirstCalculester; break;
			case "FAITH": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Faith; break;
			case "HOPE": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Hope; break;
			case "JOY": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Coven; break;
			case "PHEEL": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Pheel; break;
			case "ZOE": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Zoe; break;
			case "CALCULESTER": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Calculester; break;
			case "LEONARD": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Leonard; break;
			case "DAHLIA": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Dahlia; break;
			case "COUPLE": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Couple; break;
			case "DMITRI": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Dmitri; break;
			case "CULT": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Cult; break;
			case "FELLOWSTUDENT": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_FellowStudent; break;
			case "BELLANDA": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Bellanda; break;
			case "NORAH": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Norah; break;

			case "EVILFAITH": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_EvilFaith; break;
			case "OLDHOPE1": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_OldHope1; break;
			case "OLDHOPE2": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_OldHope2; break;
			case "OLDHOPE3": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_OldHope3; break;
			case "NARRATORBODY": lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Narrator; break;
			default:
				{
					bool lFoundMatch = false;
					// Names not in the fixed list are looked up as mod speakers. The event
					// assigned to this table is fetched, and the sprite is taken from the mod
					// manager only if the result is not LastStandardEvent + 1 and is a mod event
					// index.
					int lModEventIndex = EventManager.Instance.TryGetCafeteriaEventForTable(aTableNumber);
					if (lModEventIndex != EventManager.Instance.LastStandardEvent + 1 &&
						EventManager.Instance.IsIndexModEvent(lModEventIndex))
					{
						//this is a mod event and mod speaker! make sure they have a special avatar
						string lSpeakerPrefix = EventManager.Instance.EventsToUseRuntime[lModEventIndex].EventName.Substring(6, EventManager.Instance.EventsToUseRuntime[lModEventIndex].EventName.IndexOf('_') - 6); //"9999: 42_Party" gives the mod id "42"
						// The mod id taken from the event name is joined to the uppercased NPC
						// name, so id "42" and NPC "BOB" give the speaker key "42_BOB".
						string lPotentialSpeakerName = lSpeakerPrefix + "_" + aNpc;

						lNpcInCafeteria.GetComponent<UI2DSprite>().sprite2D = ModEventManager.Instance.GetIconSpriteForSpeaker(lPotentialSpeakerName);
						lFoundMatch = true;
					}
					
					
					// With no match the icon is still kept, named and positioned, but it shows the
					// prefab's own sprite.
					if (!lFoundMatch)
					{
						GeneralManager.Instance.LogToFileOrConsole("ERROR Npc not found: " + aNpc, true, false);
					}
					break;
				}
		}

		// Update reads the size of this list, and an empty list in online cafeteria turns triggers
		// a rebuild or a server request.
		mNpcsIconsCafeteria.Add(lNpcInCafeteria);
		lNpcInCafeteria.name = "NpcMapIcon_" + aNpc.ToUpper();

		// Assigning transform.parent keeps the world scale, so the local scale is reset afterwards
		// to match the UI root's scale.
		lNpcInCafeteria.transform.parent = UIRoot.list[0].transform;
		lNpcInCafeteria.transform.localScale = Vector3.one;

	
		// The seat string built above picks the world position of this exact seat on the map.
		lNpcInCafeteria.transform.position = MapNavigation.Instance.GetCafeteriaLocationPositionByString(lTableString);

		// Anchoring is optional. It only happens when the prefab has AdjustToWidget and the seat
		// transform exists and carries a UIWidget.
		AdjustToWidget lAdjustToWidget = lNpcInCafeteria.GetComponent<AdjustToWidget>();
		if (lAdjustToWidget != null)
		{
			Transform lTableTransform = MapNavigation.Instance.GetCafeteriaLocationTransformByString(lTableString);
			if (lTableTransform != null)
			{
				UIWidget lWidget = lTableTransform.GetComponent<UIWidget>();
				if (lWidget != null)
				{
					lAdjustToWidget.SetReferenceWidget(lWidget, false, false);
				}
			}
		}
	}
	/// <summary>
	/// Returns five "TableN_seat" strings for tables 1 to 5, in order, at indexes 0 to 4. The
	/// shopkeeper's table ignores aSeatsOccupied and counts only aShopSeatOccupied as taken. For
	/// example, with aShopTable 2 and seat 3, table 2 uses the list [3]. Every other table i reads
	/// aSeatsOccupied[i - 1], so that index must exist.
	/// </summary>
	public string[] CalculateCafeteriaFreeLocationsForThisTurn(List<List<int>> aSeatsOccupied, int aShopTable, int aShopSeatOccupied) //call this function at the start of npc selection, so both online and offline result in the exact same
	{
		string[] lToReturn = new string[5];

		for (int i = 1; i <= 5; i++)
		{
			List<int> lSeatsOccupied;
			if (i == aShopTable) //shopkeeper is sitting in this table! need to use the right information
			{
				lSeatsOccupied = new List<int>();
				lSeatsOccupied.Add(aShopSeatOccupied);
			}
			else
			{
				lSeatsOccupied = aSeatsOccupied[i - 1];
			}

			lToReturn[i - 1] = "Table" + i.ToString() + "_" +
				GetCafeteriaFreeRandomSeatForTable_Precalc(lSeatsOccupied);
		}

		return lToReturn;
	}

	/// <summary>
	/// aTableNumber is 1-based, so table 1 reads index 0. Before the turn's array is set, an empty
	/// string is returned.
	/// </summary>
	public string GetCafeteriaFreeLocationForTableForThisTurn(int aTableNumber)
	{
		if (mCafeteriaFreeLocationsForThisTurn == null)
		{
			return string.Empty;
		}

		return mCafeteriaFreeLocationsForThisTurn[aTableNumber - 1];
	}

	public void ForceSetCurrentPlayerLabelText(string aForcedText)
	{
		mCurrentPlayerLabel.text = aForcedText;
	}

	/// <summary>
	/// Names and pronouns are both looked up by player colour. These getters return the entry for
	/// the current colour or the given one.
	/// </summary>
	public string GetCurrentPlayerName()
	{
		return PlayerNames[mCurrentPlayerColor];
	}
	public string GetPlayerNameByColor(NGameConstants.EPlayerColor aPlayerColor)
	{
		return PlayerNames[aPlayerColor];
	}
	public string GetCurrentPlayerPronoun()
	{
		return PlayerPronouns[mCurrentPlayerColor];
	}
	public string GetPlayerPronounByColor(NGameConstants.EPlayerColor aPlayerColor)
	{
		return PlayerPronouns[aPlayerColor];
	}

	/// <summary>
	/// These counters only ever increase here. The getters below report them, and nothing in this
	/// code resets them.
	/// </summary>
	public void RegisterThisRunProgress_NewEvent()
	{
		mProgressThisRun_NewEvents++;
	}
	public void RegisterThisRunProgress_NewOutcomes(int aHowMany)
	{
		mProgressThisRun_NewOutcomes += aHowMany;
	}
	public void RegisterThisRunProgress_NewSecretEnding()
	{
		mProgressThisRun_NewSecretEndings++;
	}

	public int GetProgressThisRun_NewEvents()
	{
		return mProgressThisRun_NewEvents;
	}
	public int GetProgressThisRun_NewOutcomes()
	{
		return mProgressThisRun_NewOutcomes;
	}
	public int GetProgressThisRun_NewSecretEndings()
	{
		return mProgressThisRun_NewSecretEndings;
	}


	/// <summary>
	/// Chooses the "ThanksForPlayingImage" key. Each player with a success or secret ending and a
	/// chosen NPC other than "none" becomes a candidate like "green_liam". Unseen candidates come
	/// first, and among them the four listed colour/NPC pairs are preferred, otherwise one is
	/// random. If all candidates were seen, the same rule runs over all of them. The pick is
	/// registered as seen.
	/// </summary>
	public void ChooseThanksForPlayingNextImage()
	{
		// Deleting first means that with no candidates, or after an exception, no image key is
		// left in PlayerPrefs.
		PlayerPrefs.DeleteKey("ThanksForPlayingImage");
		
		try
		{
			List<string> lValidWinners = new List<string>();


			if (mPlayersWithSuccesOrSecretEnding != null)
			{
				for (int i = 0; i < mPlayersWithSuccesOrSecretEnding.Count; i++)
				{
					string lNPCTemporal = string.Empty;
					if (mPlayersEndingNpcChosen.TryGetValue(mPlayersWithSuccesOrSecretEnding[i], out lNPCTemporal))
					{
						// The "none" check ignores case, so "None" and "NONE" are excluded too.
						if (lNPCTemporal.ToLower() != "none")
						{
							string lCompleteString = mPlayersWithSuccesOrSecretEnding[i].ToString().ToLower() + "_" + mPlayersEndingNpcChosen[mPlayersWithSuccesOrSecretEnding[i]].ToLower();

							lValidWinners.Add(lCompleteString);
						}
					}
				}
			}

			if (lValidWinners.Count > 0)
			{
				//Remove all those ending images that you've already seen
				List<string> lValidWinners_OnlyNew = new List<string>(lValidWinners);

				if (GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen != null)
				{
					// Iterating backwards lets RemoveAt run without shifting the entries still to
					// be visited.
					for (int i = lValidWinners_OnlyNew.Count - 1; i >= 0; i--)
					{
						for (int j = 0; j < GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Count; j++)
						{
							if (GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen[j] == lValidWinners_OnlyNew[i])
							{
								lValidWinners_OnlyNew.RemoveAt(i);
								break;
							}
						}
					}
				}

				if (lValidWinners_OnlyNew.Count > 0) //there are new potential winners so lets give priority to this!
				{
					//but before choosing random out of new, check whether there is one with 3 friends or not, because we prefer those first

					for (int i = 0; i < lValidWinners_OnlyNew.Count; i++)
					{
						// The first matching pair in list order wins, even if several are present.
						if (lValidWinners_OnlyNew[i] == "green_liam" ||
							lValidWinners_OnlyNew[i] == "blue_vera" ||
							lValidWinners_OnlyNew[i] == "red_scott" ||
							lValidWinners_OnlyNew[i] == "yellow_polly")
						{
							//we found one with the three friends! pick that one as it's the best achievement
							PlayerPrefs.SetString("ThanksForPlayingImage", lValidWinners_OnlyNew[i]);
							GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(lValidWinners_OnlyNew[i]);
							return;
						}
					}

					//no three-friends valid ones, so pick it randomly!
					int lRandomIndex = UnityEngine.Random.Range(0, lValidWinners_OnlyNew.Count);
					PlayerPrefs.SetString("ThanksForPlayingImage", lValidWinners_OnlyNew[lRandomIndex]);

					GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(lValidWinners_OnlyNew[lRandomIndex]);
					return;
				}
			}

			//last attempt, all option return the valid winners!
			if (lValidWinners.Count > 0)
			{
				// Reached only when every candidate has already been seen. The same preference
				// then applies over the full list.
				for (int i = 0; i < lValidWinners.Count; i++)
				{
					if (lValidWinners[i] == "green_liam" ||
							lValidWinners[i] == "blue_vera" ||
							lValidWinners[i] == "red_scott" ||
							lValidWinners[i] == "yellow_polly")
					{
						//we found one with the three friends! pick that one as it's the best achievement
						PlayerPrefs.SetString("ThanksForPlayingImage", lValidWinners[i]);
						GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(lValidWinners[i]);
						return;
					}
				}

				//no three-friends valid ones, so pick it randomly!
				int lRandomIndex = UnityEngine.Random.Range(0, lValidWinners.Count);
				PlayerPrefs.SetString("ThanksForPlayingImage", lValidWinners[lRandomIndex]);

				GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(lValidWinners[lRandomIndex]);
				return;
			}
		}
		catch (Exception e)
		{
			// Errors are only logged. The key stays deleted, so no image is chosen for this run.
			GeneralManager.Instance.LogToFileOrConsole("Error with thanksforplaying image! " + e, false, false);
		}
	}

	/// <summary>
	/// Every frame, the four current-player icons copy the reference icon's height. In online
	/// cafeteria turns with no NPC icons, the saved data is replayed when the table 1 or table 2
	/// event is not -1. Otherwise the server request coroutine is started while
	/// mAskingServerForCafeteriaData is false.
	/// </summary>
	void Update()
	{		
		
		CurrentPlayerIcon_Blue.height = CharIconReference.height;
		CurrentPlayerIcon_Green.height = CharIconReference.height;
		CurrentPlayerIcon_Red.height = CharIconReference.height;
		CurrentPlayerIcon_Yellow.height = CharIconReference.height;

		if (GeneralManager.Instance.IsInOnlineMode &&
			mCurrentTurnType == NGameConstants.ETurnType.Cafeteria &&
			mNpcsIconsCafeteria.Count <= 0)
		{
			if (mSavedTable1Event != -1 || mSavedTable2Event != -1) //weak check!
			{
				Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(
					mSavedTable1Event,
					mSavedTable2Event,
					mSavedTable3Event,
					mSavedTable4Event,
					mSavedTable5Event,
					mSavedStringList_SpeakersPerTable,
					mSavedStringList_SpeakersPerTableSeats,
					mSavedShopCafeteriaTableThisTurn,
					mSavedShopCafeteriaSeat,
					mSavedFreeLocationTable1,
					mSavedFreeLocationTable2,
					mSavedFreeLocationTable3,
					mSavedFreeLocationTable4,
					mSavedFreeLocationTable5,
					mSavedNarratorPlotlineUnlocked);
			}
			else if (!mAskingServerForCafeteriaData) //need to ask for the data
			{
				// The coroutine is started by its name string, so renaming the method requires
				// changing this string.
				StartCoroutine("CoAskServerForCafeteriaData");
			}
		}
	}

	void OnDestroy()
	{
		// Clearing Instance when this object is destroyed means code reading it afterwards gets
		// null rather than the destroyed manager.
		Instance = null;
	}
}
