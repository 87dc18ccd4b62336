/*
 * Drives the location-choice map for school and cafeteria turns. It places the four colored player
 * icons at the locations GameManager has stored, marks taken school signs or cafeteria tables as
 * unavailable, and answers hover-style calls that preview a location for the current player.
 * SetPlayersInTheirPositions is the full refresh: it snaps every icon and disables occupied spots.
 * SetLocationNone and the SetLocation methods only change the current player's desired icon
 * position, the map sprite and the sign hover art. All of them read turn type, player colors and
 * locations from GameManager.Instance and the time of day from StatsManager.Instance, so that
 * state must be current before any call.
 */
using UnityEngine;

public partial class MapNavigation : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the whole map from stored game state. It first snaps all icons, then disables every
	/// location or table that a player already holds. A turn type other than School or Cafeteria
	/// falls through the switch and changes nothing.
	/// </summary>
	public void SetPlayersInTheirPositions()
	{
		switch (GameManager.Instance.GetCurrentTurnType())
		{
			case NGameConstants.ETurnType.School:
				
				// Each color's stored school location is turned into a map position;
				// CheckIfAddOffsetToPlayerIconPosition inside SetPlayersInLocations then spreads
				// out icons that share the starting point.
				SetPlayersInLocations(GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Blue)),
				                      GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Green)),
				                      GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Red)),
				                      GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Yellow))
				                      );
				
				// For the location Blue holds, the sign shows Blue's art as its disabled sprite
				// and both sign and trigger are switched off so it cannot be picked. The same
				// pattern repeats for Green, Red and Yellow in that order, so if two colors hold
				// one location, the later color's sprite is the one left showing. A location
				// matching no case, such as no location yet, leaves every sign untouched.
				switch (GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Blue))
				{
					case NGameConstants.ESchoolLocation.Bathrooms:
						mBathroomsSign.disabledSprite2D = BathroomsBlue;
						mBathroomsSign.isEnabled = false;
						mBathroomsTrigger.enabled = false;
						break;
				
					case NGameConstants.ESchoolLocation.Class:
						mClassSign.disabledSprite2D = ClassBlue;
						mClassSign.isEnabled = false;
						mClassTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Gym:
						mGymSign.disabledSprite2D = GymBlue;
						mGymSign.isEnabled = false;
						mGymTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Auditorium:
						mAuditoriumSign.disabledSprite2D = AuditoriumBlue;
						mAuditoriumSign.isEnabled = false;
						mAuditoriumTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Outdoors:
						mOutdoorsSign.disabledSprite2D = OutdoorsBlue;
						mOutdoorsSign.isEnabled = false;
						mOutdoorsTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Library:
						mLibrarySign.disabledSprite2D = LibraryBlue;
						mLibrarySign.isEnabled = false;
						mLibraryTrigger.enabled = false;
						break;
				}
				
				// Same handling for Green; runs after Blue, so Green's sprite replaces Blue's on a
				// shared location.
				switch (GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Green))
				{
					case NGameConstants.ESchoolLocation.Bathrooms:
						mBathroomsSign.disabledSprite2D = BathroomsGreen;
						mBathroomsSign.isEnabled = false;
						mBathroomsTrigger.enabled = false;
						break;
				
					case NGameConstants.ESchoolLocation.Class:
						mClassSign.disabledSprite2D = ClassGreen;
						mClassSign.isEnabled = false;
						mClassTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Gym:
						mGymSign.disabledSprite2D = GymGreen;
						mGymSign.isEnabled = false;
						mGymTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Auditorium:
						mAuditoriumSign.disabledSprite2D = AuditoriumGreen;
						mAuditoriumSign.isEnabled = false;
						mAuditoriumTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Outdoors:
						mOutdoorsSign.disabledSprite2D = OutdoorsGreen;
						mOutdoorsSign.isEnabled = false;
						mOutdoorsTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Library:
						mLibrarySign.disabledSprite2D = LibraryGreen;
						mLibrarySign.isEnabled = false;
						mLibraryTrigger.enabled = false;
						break;
				}
				
				// Same handling for Red; overrides Blue or Green on a shared location.
				switch (GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Red))
				{
					case NGameConstants.ESchoolLocation.Bathrooms:
						mBathroomsSign.disabledSprite2D = BathroomsRed;
						mBathroomsSign.isEnabled = false;
						mBathroomsTrigger.enabled = false;
						break;
				
					case NGameConstants.ESchoolLocation.Class:
						mClassSign.disabledSprite2D = ClassRed;
						mClassSign.isEnabled = false;
						mClassTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Gym:
						mGymSign.disabledSprite2D = GymRed;
						mGymSign.isEnabled = false;
						mGymTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Auditorium:
						mAuditoriumSign.disabledSprite2D = AuditoriumRed;
						mAuditoriumSign.isEnabled = false;
						mAuditoriumTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Outdoors:
						mOutdoorsSign.disabledSprite2D = OutdoorsRed;
						mOutdoorsSign.isEnabled = false;
						mOutdoorsTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Library:
						mLibrarySign.disabledSprite2D = LibraryRed;
						mLibrarySign.isEnabled = false;
						mLibraryTrigger.enabled = false;
						break;
				}
				
				// Same handling for Yellow; last of the four, so its sprite wins on any shared
				// location.
				switch (GameManager.Instance.GetPlayerCurrentLocation(NGameConstants.EPlayerColor.Yellow))
				{
					case NGameConstants.ESchoolLocation.Bathrooms:
						mBathroomsSign.disabledSprite2D = BathroomsYellow;
						mBathroomsSign.isEnabled = false;
						mBathroomsTrigger.enabled = false;
						break;
				
					case NGameConstants.ESchoolLocation.Class:
						mClassSign.disabledSprite2D = ClassYellow;
						mClassSign.isEnabled = false;
						mClassTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Gym:
						mGymSign.disabledSprite2D = GymYellow;
						mGymSign.isEnabled = false;
						mGymTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Auditorium:
						mAuditoriumSign.disabledSprite2D = AuditoriumYellow;
						mAuditoriumSign.isEnabled = false;
						mAuditoriumTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Outdoors:
						mOutdoorsSign.disabledSprite2D = OutdoorsYellow;
						mOutdoorsSign.isEnabled = false;
						mOutdoorsTrigger.enabled = false;
						break;
					
					case NGameConstants.ESchoolLocation.Library:
						mLibrarySign.disabledSprite2D = LibraryYellow;
						mLibrarySign.isEnabled = false;
						mLibraryTrigger.enabled = false;
						break;
				}
				
				// Only signs still enabled after the four passes are reset to the Normal state
				// with their trigger turned back on. Nothing here sets isEnabled to true, so a
				// sign disabled earlier stays disabled through this method.
				if(mBathroomsSign.isEnabled)
				{
					mBathroomsSign.SetState(UIButtonColor.State.Normal, true);
					mBathroomsTrigger.enabled = true;
				}
				
				if(mClassSign.isEnabled)
				{
					mClassSign.SetState(UIButtonColor.State.Normal, true);
					mClassTrigger.enabled = true;
				}
				
				if(mGymSign.isEnabled)
				{
					mGymSign.SetState(UIButtonColor.State.Normal, true);
					mGymTrigger.enabled = true;
				}
				
				if(mAuditoriumSign.isEnabled)
				{
					mAuditoriumSign.SetState(UIButtonColor.State.Normal, true);
					mAuditoriumTrigger.enabled = true;
				}
				
				if(mOutdoorsSign.isEnabled)
				{
					mOutdoorsSign.SetState(UIButtonColor.State.Normal, true);
					mOutdoorsTrigger.enabled = true;
				}
				
				if(mLibrarySign.isEnabled)
				{
					mLibrarySign.SetState(UIButtonColor.State.Normal, true);
					mLibraryTrigger.enabled = true;
				}
				
				break;
				
			case NGameConstants.ETurnType.Cafeteria:
				
				// In the cafeteria, locations are seat strings rather than enum values, so a
				// separate lookup turns each color's seat into a position.
				SetPlayersInLocations(GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Blue)),
				                      GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Green)),
				                      GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Red)),
				                      GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Yellow))
				                      );
				
				// Each held seat disables its whole table's button; a seat string with no matching
				// case disables nothing.
				DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Blue));
				DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Green));
				DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Red));
				DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor.Yellow));
				
				break;
		}
	}

	/// <summary>
	/// Maps a seat string to its table button. Any of a table's four seats, for example "Table3_2",
	/// disables that entire table (mTable3Button), so one occupant locks all four seats. Unmatched
	/// strings fall through with no effect.
	/// </summary>
	private void DisableCafeteriaLocation(string aCafeteriaLocation)
	{
		switch(aCafeteriaLocation)
		{
			case "Table1_1":
			case "Table1_2":
			case "Table1_3":
			case "Table1_4":
				mTable1Button.isEnabled = false;
				break;
			
			case "Table2_1":
			case "Table2_2":
			case "Table2_3":
			case "Table2_4":
				mTable2Button.isEnabled = false;
				break;
			
			case "Table3_1":
			case "Table3_2":
			case "Table3_3":
			case "Table3_4":
				mTable3Button.isEnabled = false;
				break;
			
			case "Table4_1":
			case "Table4_2":
			case "Table4_3":
			case "Table4_4":
				mTable4Button.isEnabled = false;
				break;
			
			case "Table5_1":
			case "Table5_2":
			case "Table5_3":
			case "Table5_4":
				mTable5Button.isEnabled = false;
				break;
			
			// The narrator table disables two buttons, the narrator table and mBackdoorButton
			// together.
			case "TableNarrator":
				mTableNarratorButton.isEnabled = false;
				mBackdoorButton.isEnabled = false;
				break;
		}
	}

	/// <summary>
	/// Places, shows and layers the four icons, then aims the current player's desired position at
	/// their own icon. The positions arrive by value and are adjusted in place before use, so the
	/// offset result is what gets assigned and passed on.
	/// </summary>
	private void SetPlayersInLocations(Vector2 aBluePos, Vector2 aGreenPos, Vector2 aRedPos, Vector2 aYellowPos)
	{
		// Offsets are applied before the transforms are written, so icons sharing the start point
		// land already spread out rather than stacked.
		CheckIfAddOffsetToPlayerIconPosition(ref aBluePos, NGameConstants.EPlayerColor.Blue);
		CheckIfAddOffsetToPlayerIconPosition(ref aGreenPos, NGameConstants.EPlayerColor.Green);
		CheckIfAddOffsetToPlayerIconPosition(ref aRedPos, NGameConstants.EPlayerColor.Red);
		CheckIfAddOffsetToPlayerIconPosition(ref aYellowPos, NGameConstants.EPlayerColor.Yellow);
		
		mPlayerIconBlue.transform.position = aBluePos;
		mPlayerIconGreen.transform.position = aGreenPos;
		mPlayerIconRed.transform.position = aRedPos;
		mPlayerIconYellow.transform.position = aYellowPos;
		
		// All four icons are hidden and then only colors listed in ActivePlayers are shown again.
		// A color absent from that list keeps its position but stays inactive.
		mPlayerIconBlue.gameObject.SetActive(false);
		mPlayerIconGreen.gameObject.SetActive(false);
		mPlayerIconRed.gameObject.SetActive(false);
		mPlayerIconYellow.gameObject.SetActive(false);
		
		for(int i = 0;i < GameManager.Instance.ActivePlayers.Count;++i)
		{
			switch(GameManager.Instance.ActivePlayers[i])
			{
				
				case NGameConstants.EPlayerColor.Blue:
					mPlayerIconBlue.gameObject.SetActive(true);
					break;
					
				case NGameConstants.EPlayerColor.Green:
					mPlayerIconGreen.gameObject.SetActive(true);
					break;
					
				case NGameConstants.EPlayerColor.Red:
					mPlayerIconRed.gameObject.SetActive(true);
					break;
					
				case NGameConstants.EPlayerColor.Yellow:
					mPlayerIconYellow.gameObject.SetActive(true);
					break;
			}
		}
		
		// Assign Correct Order
		mPlayerIconBlueSprite.depth		= mDefaultPlayerIconDepth;
		mPlayerIconGreenSprite.depth	= mDefaultPlayerIconDepth;
		mPlayerIconRedSprite.depth		= mDefaultPlayerIconDepth;
		mPlayerIconYellowSprite.depth	= mDefaultPlayerIconDepth;

		// All depths were reset to mDefaultPlayerIconDepth just above, so only the current player
		// ends up one higher. For example, a default of 5 gives the current player 6 and the rest
		// 5. Without the reset, depths would climb by one on every call. The current player's
		// offset position also becomes the desired icon position.
		switch(GameManager.Instance.CurrentPlayerColor)
		{
			case NGameConstants.EPlayerColor.Blue:
				mPlayerIconBlueSprite.depth += 1;
				SetDesiredPlayerIconPosition(aBluePos);
				break;
				
			case NGameConstants.EPlayerColor.Green:
				mPlayerIconGreenSprite.depth += 1;
				SetDesiredPlayerIconPosition(aGreenPos);
				break;
				
			case NGameConstants.EPlayerColor.Red:
				mPlayerIconRedSprite.depth += 1;
				SetDesiredPlayerIconPosition(aRedPos);
				break;
				
			case NGameConstants.EPlayerColor.Yellow:
				mPlayerIconYellowSprite.depth += 1;
				SetDesiredPlayerIconPosition(aYellowPos);
				break;
		}
		
		// mVelX and mVelY are zeroed at the same time as the snap and the new desired position.
		mVelX = 0;
		mVelY = 0;
	}

	/// <summary>
	/// Toggles only the sprite renderers. The GameObject active state set in SetPlayersInLocations
	/// is left alone, so ShowPlayerIcons cannot reveal a color that was made inactive there.
	/// </summary>
	public void HidePlayerIcons()
	{
		mPlayerIconBlueSprite.enabled = false;
		mPlayerIconGreenSprite.enabled = false;
		mPlayerIconRedSprite.enabled = false;
		mPlayerIconYellowSprite.enabled = false;
	}
	public void ShowPlayerIcons()
	{
		mPlayerIconBlueSprite.enabled = true;
		mPlayerIconGreenSprite.enabled = true;
		mPlayerIconRedSprite.enabled = true;
		mPlayerIconYellowSprite.enabled = true;
	}

	/// <summary>
	/// Nudges a position by a fixed 0.17 units when it sits on the turn's starting point. The
	/// direction depends on the color's index in ActivePlayers. Positions anywhere else are
	/// returned unchanged.
	/// </summary>
	private void CheckIfAddOffsetToPlayerIconPosition(ref Vector2 aPosition, NGameConstants.EPlayerColor aPlayerColor)
	{
		// Move characters if there's more players in the same room - only works if the char is on the starting position, else it will be mid-room
		bool shouldMove = false;
		// School compares against mStartingPosition and Cafeteria against mStartingPosition_Cafe,
		// using a 0.01 tolerance. Any other turn type leaves shouldMove false, so no offset is
		// added.
		if((GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School))
		{
			shouldMove = (Vector2.Distance(aPosition, mStartingPosition.position) < 0.01f);
		}
		else if(GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
		{
			shouldMove = (Vector2.Distance(aPosition, mStartingPosition_Cafe.position) < 0.01f);
		}
		
		if(shouldMove)
		{
			// get the player index
			int playerIndex = 0;
			// The first match in ActivePlayers gives the index. A color not in the list keeps
			// index 0, which is treated like the first player and gets no offset.
			for(int i = 0;i < GameManager.Instance.ActivePlayers.Count;i++)
			{
				if(GameManager.Instance.ActivePlayers[i] == aPlayerColor)
				{
					playerIndex = i;
					break;
				}
			}
			
			if(playerIndex > 0)
			{
				// Index 1 moves right, 2 moves left and 3 moves up; 4 or more adds nothing.
				// Example: ActivePlayers is [Red, Blue, Green] and Blue is at start (2, 1). Blue's
				// index is 1, so Blue goes to (2.17, 1), Green at index 2 goes to (1.83, 1) and
				// Red stays at (2, 1).
				switch(playerIndex)
				{
					case 1:
						aPosition += Vector2.right * 0.17f;
						break;
					case 2:
						aPosition += -Vector2.right * 0.17f;
						break;
					case 3:
						aPosition += Vector2.up * 0.17f;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Called when no location is being hovered. It returns the current player's map preview and
	/// desired icon position to wherever that player actually is, or to the starting point. It also
	/// updates the hover-sound bookkeeping so the next hover can play its sound again.
	/// </summary>
	public void SetLocationNone()
	{
		switch (GameManager.Instance.GetCurrentTurnType())
		{
			case NGameConstants.ETurnType.School:
				// School branch: the map sprite and desired position follow the location the
				// current player already holds. GetTimeOfDay() equal to 0 picks the day art, and
				// any other value picks the evening art.
				switch (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor))
				{
					case NGameConstants.ESchoolLocation.Bathrooms:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapBathrooms : MapEveningBathrooms);
						SetDesiredPlayerIconPosition(mBathroomsPosition.position);
						break;
				
					case NGameConstants.ESchoolLocation.Class:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapClass : MapEveningClass);
						SetDesiredPlayerIconPosition(mClassPosition.position);
						break;
					
					case NGameConstants.ESchoolLocation.Gym:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapGym : MapEveningGym);
						SetDesiredPlayerIconPosition(mGymPosition.position);
						break;
					
					case NGameConstants.ESchoolLocation.Auditorium:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapAuditorium : MapEveningAuditorium);
						SetDesiredPlayerIconPosition(mAuditoriumPosition.position);
						break;
					
					case NGameConstants.ESchoolLocation.Outdoors:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapOutdoors : MapEveningOutdoors);
						SetDesiredPlayerIconPosition(mOutdoorsPosition.position);
						break;
					
					case NGameConstants.ESchoolLocation.Library:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapLibrary : MapEveningLibrary);
						SetDesiredPlayerIconPosition(mLibraryPosition.position);
						break;
						
					default:
						mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapNone : MapEveningNone);
						// With no held location, the map shows its none variant and the desired
						// position becomes the school starting point plus the same offset that
						// CheckIfAddOffsetToPlayerIconPosition gives that color in
						// SetPlayersInLocations. The offset is applied by ref straight to
						// mDesiredPlayerIconPosition after the start has been requested.
						switch(GameManager.Instance.CurrentPlayerColor)
						{
							case NGameConstants.EPlayerColor.Blue:
								SetDesiredPlayerIconPosition(mStartingPosition.position);
								CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Blue);
								break;
							
							case NGameConstants.EPlayerColor.Green:
								SetDesiredPlayerIconPosition(mStartingPosition.position);
								CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Green);
								break;
								
							case NGameConstants.EPlayerColor.Red:
								SetDesiredPlayerIconPosition(mStartingPosition.position);
								CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Red);
								break;
								
							case NGameConstants.EPlayerColor.Yellow:
								SetDesiredPlayerIconPosition(mStartingPosition.position);
								CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Yellow);
								break;
						}
						break;
				}
				
				// Hover art on every sign is reset to its neutral None sprite, undoing the colored
				// hover art set by the SetLocation methods.
				mBathroomsSign.hoverSprite2D = BathroomsNone;
				mClassSign.hoverSprite2D = ClassNone;
				mGymSign.hoverSprite2D = GymNone;
				mAuditoriumSign.hoverSprite2D = AuditoriumNone;
				mOutdoorsSign.hoverSprite2D = OutdoorsNone;
				mLibrarySign.hoverSprite2D = LibraryNone;
				
				// As in SetPlayersInTheirPositions, only signs that are still enabled return to
				// Normal with their trigger on; disabled, occupied signs are left as they are.
				if(mBathroomsSign.isEnabled)
				{
					mBathroomsSign.SetState(UIButtonColor.State.Normal, true);
					mBathroomsTrigger.enabled = true;
				}
				
				if(mClassSign.isEnabled)
				{
					mClassSign.SetState(UIButtonColor.State.Normal, true);
					mClassTrigger.enabled = true;
				}
				
				if(mGymSign.isEnabled)
				{
					mGymSign.SetState(UIButtonColor.State.Normal, true);
					mGymTrigger.enabled = true;
				}
				
				if(mAuditoriumSign.isEnabled)
				{
					mAuditoriumSign.SetState(UIButtonColor.State.Normal, true);
					mAuditoriumTrigger.enabled = true;
				}
				
				if(mOutdoorsSign.isEnabled)
				{
					mOutdoorsSign.SetState(UIButtonColor.State.Normal, true);
					mOutdoorsTrigger.enabled = true;
				}
				
				if(mLibrarySign.isEnabled)
				{
					mLibrarySign.SetState(UIButtonColor.State.Normal, true);
					mLibraryTrigger.enabled = true;
				}
				
				// Clearing UICamera.controller.current drops the controller's current selection,
				// so no sign stays selected after the preview is cleared.
				UICamera.controller.current = null;
				break;
				
			case NGameConstants.ETurnType.Cafeteria:
				
				// Cafeteria branch: seat strings map to a table's position array, where the seat
				// number minus one is the index. For example, "Table4_3" uses mTable4Positions[2],
				// so each array must hold at least four entries. The map sprite and signs are not
				// touched here.
				switch (GameManager.Instance.GetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor))
				{
						case "Table1_1":
							SetDesiredPlayerIconPosition(mTable1Positions[0].position);
							break;
						case "Table1_2":
							SetDesiredPlayerIconPosition(mTable1Positions[1].position);
							break;
						case "Table1_3":
							SetDesiredPlayerIconPosition(mTable1Positions[2].position);
							break;
						case "Table1_4":
							SetDesiredPlayerIconPosition(mTable1Positions[3].position);
							break;
						
						case "Table2_1":
							SetDesiredPlayerIconPosition(mTable2Positions[0].position);
							break;
						case "Table2_2":
							SetDesiredPlayerIconPosition(mTable2Positions[1].position);
							break;
						case "Table2_3":
							SetDesiredPlayerIconPosition(mTable2Positions[2].position);
							break;
						case "Table2_4":
							SetDesiredPlayerIconPosition(mTable2Positions[3].position);
							break;
						
						case "Table3_1":
							SetDesiredPlayerIconPosition(mTable3Positions[0].position);
							break;
						case "Table3_2":
							SetDesiredPlayerIconPosition(mTable3Positions[1].position);
							break;
						case "Table3_3":
							SetDesiredPlayerIconPosition(mTable3Positions[2].position);
							break;
						case "Table3_4":
							SetDesiredPlayerIconPosition(mTable3Positions[3].position);
							break;
						
						case "Table4_1":
							SetDesiredPlayerIconPosition(mTable4Positions[0].position);
							break;
						case "Table4_2":
							SetDesiredPlayerIconPosition(mTable4Positions[1].position);
							break;
						case "Table4_3":
							SetDesiredPlayerIconPosition(mTable4Positions[2].position);
							break;
						case "Table4_4":
							SetDesiredPlayerIconPosition(mTable4Positions[3].position);
							break;
						
						case "Table5_1":
							SetDesiredPlayerIconPosition(mTable5Positions[0].position);
							break;
						case "Table5_2":
							SetDesiredPlayerIconPosition(mTable5Positions[1].position);
							break;
						case "Table5_3":
							SetDesiredPlayerIconPosition(mTable5Positions[2].position);
							break;
						case "Table5_4":
							SetDesiredPlayerIconPosition(mTable5Positions[3].position);
							break;
						
						case "TableNarrator":
							SetDesiredPlayerIconPosition(mTableNarratorPlayerPosition.position);
							break;
						
						// With no recognised seat, the current player goes to the cafeteria
						// starting point with the index-based offset, matching where
						// SetPlayersInLocations draws them.
						default:
							switch(GameManager.Instance.CurrentPlayerColor)
							{
								case NGameConstants.EPlayerColor.Blue:
									SetDesiredPlayerIconPosition(mStartingPosition_Cafe.position);
									CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Blue);
									break;
								
								case NGameConstants.EPlayerColor.Green:
									SetDesiredPlayerIconPosition(mStartingPosition_Cafe.position);
									CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Green);
									break;
									
								case NGameConstants.EPlayerColor.Red:
									SetDesiredPlayerIconPosition(mStartingPosition_Cafe.position);
									CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Red);
									break;
									
								case NGameConstants.EPlayerColor.Yellow:
									SetDesiredPlayerIconPosition(mStartingPosition_Cafe.position);
									CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, NGameConstants.EPlayerColor.Yellow);
									break;
							}
						break;
				}
				
				UICamera.controller.current = null;
				break;
		}

		// Resets the last hovered location only when at least one full frame has passed since the
		// last hover. Example: a hover at frame 100 followed by this call at frame 101 keeps the
		// hovered location, since 101 is not greater than 101. Hovering that same location again
		// then plays no sound. The same call at frame 102 resets it to None, so the next hover
		// sounds.
		if (Time.frameCount > mLastLocationHoveredForSfxFrame + 1)
		{
			mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
			mLastLocationHoveredForSfxFrame = Time.frameCount;
		}
		else
		{
			// When the call comes right after a hover, the frame is recorded in mSfxFrameCheckNone
			// instead and the last hovered location is kept.
			mSfxFrameCheckNone = Time.frameCount;
		}
	}
	
	/// <summary>
	/// Previews Bathrooms for the current player. It sets the map art, the colored hover sprite,
	/// the hover state, the desired icon position and the UI hovered object. It then plays the
	/// hover sound only on a change of location. Nothing happens when GameManager reports the
	/// location as not free.
	/// </summary>
	public void SetLocationBathrooms()
	{
		// An occupied location is ignored entirely, so its sign art, the map and the sound
		// bookkeeping all stay as they were.
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms) == false) { return; }
		
		mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapBathrooms : MapEveningBathrooms);
		
		switch(GameManager.Instance.CurrentPlayerColor)
		{
			case NGameConstants.EPlayerColor.Blue:
				mBathroomsSign.hoverSprite2D = BathroomsBlue;
				break;
			
			case NGameConstants.EPlayerColor.Green:
				mBathroomsSign.hoverSprite2D = BathroomsGreen;
				break;
				
			case NGameConstants.EPlayerColor.Red:
				mBathroomsSign.hoverSprite2D = BathroomsRed;
				break;
				
			case NGameConstants.EPlayerColor.Yellow:
				mBathroomsSign.hoverSprite2D = BathroomsYellow;
				break;
		}
		
		// The hover state is forced through SetState so the colored hoverSprite2D chosen above
		// shows even without a real pointer hover.
		mBathroomsSign.SetState(UIButtonColor.State.Hover, true);
		
		SetDesiredPlayerIconPosition(mBathroomsPosition.position);
		// Setting UICamera.hoveredObject makes the UI treat this sign as hovered, for example when
		// the call comes from a controller rather than a mouse.
		UICamera.hoveredObject = mBathroomsSign.gameObject;

		// Repeated calls for the same location stay silent. Only a switch from another location,
		// or from None after SetLocationNone's reset, triggers the sound.
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Bathrooms) AudioController.Play("Game_HoverLocation");

		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Bathrooms;
		// The frame stamp is what SetLocationNone compares against to decide whether a follow-up
		// None call comes in the very next frame.
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}
	
	/// <summary>
	/// Same preview sequence for Class: it returns early if the location is taken, then sets day or
	/// evening map art, the player-colored hover sprite, the forced hover state, the desired
	/// position, the hovered object and the change-only sound.
	/// </summary>
	public void SetLocationClass()
	{
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class) == false) { return; }
		
		mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapClass : MapEveningClass);
		
		switch(GameManager.Instance.CurrentPlayerColor)
		{
			case NGameConstants.EPlayerColor.Blue:
				mClassSign.hoverSprite2D = ClassBlue;
				break;
			
			case NGameConstants.EPlayerColor.Green:
				mClassSign.hoverSprite2D = ClassGreen;
				break;
				
			case NGameConstants.EPlayerColor.Red:
				mClassSign.hoverSprite2D = ClassRed;
				break;
				
			case NGameConstants.EPlayerColor.Yellow:
				mClassSign.hoverSprite2D = ClassYellow;
				break;
		}
		
		mClassSign.SetState(UIButtonColor.State.Hover, true);
		
		SetDesiredPlayerIconPosition(mClassPosition.position);
		UICamera.hoveredObject = mClassSign.gameObject;

		// The sound plays only when the previous hover was a different location.
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Class) AudioController.Play("Game_HoverLocation");

		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Class;
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}
	
	/// <summary>
	/// Same preview sequence for Gym, including the early return when the Gym is not free and the
	/// sound on change only.
	/// </summary>
	public void SetLocationGym()
	{
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym) == false) { return; }
		
		mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapGym : MapEveningGym);
		
		switch(GameManager.Instance.CurrentPlayerColor)
		{
			case NGameConstants.EPlayerColor.Blue:
				mGymSign.hoverSprite2D = GymBlue;
				break;
			
			case NGameConstants.EPlayerColor.Green:
				mGymSign.hoverSprite2D = GymGreen;
				break;
				
			case NGameConstants.EPlayerColor.Red:
				mGymSign.hoverSprite2D = GymRed;
				break;
				
			case NGameConstants.EPlayerColor.Yellow:
				mGymSign.hoverSprite2D = GymYellow;
				break;
		}
		
		mGymSign.SetState(UIButtonColor.State.Hover, true);
		
		SetDesiredPlayerIconPosition(mGymPosition.position);
		UICamera.hoveredObject = mGymSign.gameObject;

		// Together with the frame stamp below, this lets SetLocationNone decide whether
		// re-hovering Gym should sound again.
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Gym) AudioController.Play("Game_HoverLocation");

		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Gym;
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}
	
	/// <summary>
	/// Same preview sequence for Auditorium, using its day or evening map art and the current
	/// player's colored hover sprite.
	/// </summary>
	public void SetLocationAuditorium()
	{
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium) == false) { return; }
		
		mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapAuditorium : MapEveningAuditorium);
		
		switch(GameManager.Instance.CurrentPlayerColor)
		{
			case NGameConstants.EPlayerColor.Blue:
				mAuditoriumSign.hoverSprite2D = AuditoriumBlue;
				break;
			
			case NGameConstants.EPlayerColor.Green:
				mAuditoriumSign.hoverSprite2D = AuditoriumGreen;
				break;
				
			case NGameConstants.EPlayerColor.Red:
				mAuditoriumSign.hoverSprite2D = AuditoriumRed;
				break;
				
			case NGameConstants.EPlayerColor.Yellow:
				mAuditoriumSign.hoverSprite2D = AuditoriumYellow;
				break;
		}
		
		mAuditoriumSign.SetState(UIButtonColor.State.Hover, true);
		
		SetDesiredPlayerIconPosition(mAuditoriumPosition.position);
		UICamera.hoveredObject = mAuditoriumSign.gameObject;

		// The sound is skipped when Auditorium was already the last hovered location.
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Auditorium) AudioController.Play("Game_HoverLocation");

		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Auditorium;
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}

	/// <summary>
	/// Same preview sequence for Outdoors: it returns early if taken, then sets the map art,
	/// colored hover sprite, forced hover state, desired position and hovered object.
	/// </summary>
	public void SetLocationOutdoors()
	{
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors) == false) { return; }
		
		mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0 ? MapOutdoors : MapEveningOutdoors);
		
		switch(GameManager.Instance.CurrentPlayerColor)
		{
			case NGameConstants.EPlayerColor.Blue:
				mOutdoorsSign.hoverSprite2D = OutdoorsBlue;
				break;
			
			case NGameConstants.EPlayerColor.Green:
				mOutdoorsSign.hoverSprite2D = OutdoorsGreen;
				break;
				
			case NGameConstants.EPlayerColor.Red:
				mOutdoorsSign.hoverSprite2D = OutdoorsRed;
				break;
				
			case NGameConstants.EPlayerColor.Yellow:
				mOutdoorsSign.hoverSprite2D = OutdoorsYellow;
				break;
		}
		
		mOutdoorsSign.SetState(UIButtonColor.State.Hover, true);
		
		SetDesiredPlayerIconPosition(mOutdoorsPosition.position);
		UICamera.hoveredObject = mOutdoorsSign.gameObject;

		// As with the other locations, Outdoors plays the hover sound only when entered from a
		// different last-hovered location.
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Outdoors) AudioController.Play("Game_HoverLocation");

		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Outdoors;
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}
}
