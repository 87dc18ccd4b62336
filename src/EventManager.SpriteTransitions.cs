/*
 * Swaps alternate-outfit sprites into an event's scene data, picks a background and foreground for
 * the active event from the player's location, and prepares the NPC sprite slots for transitions.
 * ChangeOutfitsForEvent_All walks every scene of one entry of EventsToUseRuntime and passes each
 * NPC illustration by reference to CheckChangeSpriteOutfit. That method reads the NPC name through
 * GetNpcFromSpriteName, builds the renamed sprite key and takes the replacement from
 * AlternateOutfitsLoader. SetCurrentLocationForCurrentEvent writes into the scenes of the event at
 * mEventIndexActive, so edits to EventsToUseRuntime from both paths persist in place. The
 * transition helpers act on a fixed set of 28 UISprite_NPC_* slots, and
 * CopyLayoutToTransitionSprites claims entries from the UISprite_NPC_Transitions pool one at a
 * time.
 */
using UnityEngine;
using System;

public partial class EventManager : MonoBehaviour 
{
	#region AltOutfitsFunctions
	/// <summary>
	/// aEventIndex must be a valid index into EventsToUseRuntime. Scene data is edited in place, so
	/// the swapped sprites stay in the runtime event for later scenes and replays until something
	/// reassigns them.
	/// </summary>
	private void ChangeOutfitsForEvent_All( int aOutfit, int aEventIndex )
	{
		//--- event outfit changes are disabled when we are in a StandardEvent, which means a normal event for the AI, each client will take care of this locally
		// --- Why is this? The standard events are extremely scripted, to handle switching 1 outfit causes A LOT of problems in all Lovers
		if( IsCurrentEvent_StandardEvent() == true )
		{
			return;
		}

		// Every NPC slot of every layout is checked in each scene, whatever the scene's own
		// layout. Slots a layout does not use are normally null and are skipped inside
		// CheckChangeSpriteOutfit.
		for( int i_s = 0; i_s < EventsToUseRuntime[aEventIndex].EventScenes.Length; ++i_s )
		{
			// Each field is passed by ref so the replacement sprite is written straight into the
			// scene. No NPC filter is given, so aNpcToMatch stays empty and every NPC not in the
			// scene's forced list is switched.
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Solo_1,		aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Duo_1,		aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Duo_2,		aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Trio_1,		aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Trio_2,		aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Trio_3,		aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Quartet_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Quartet_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Quartet_3,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Quartet_4,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );

			// The team layouts come in groups: Team1to2 and Team2to1 with three slots each,
			// Team2to2, Team1to3 and Team3to1 with four. A new slot added to the scene data has to
			// be added here too, or it keeps its default outfit.
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to2_T1_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to2_T2_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to2_T2_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );

			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to1_T1_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to1_T1_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to1_T2_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );

			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to2_T1_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to2_T1_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to2_T2_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team2to2_T2_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );

			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to3_T1_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to3_T2_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to3_T2_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team1to3_T2_3,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team3to1_T1_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team3to1_T1_2,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team3to1_T1_3,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
			CheckChangeSpriteOutfit( ref EventsToUseRuntime[aEventIndex].EventScenes[i_s].Illustration_NPC_Team3to1_T2_1,	aOutfit, EventsToUseRuntime[aEventIndex].EventScenes[i_s].ForcedOutfitForCharacters );
		}
	}
	/// <summary>
	/// Replaces aSpriteToCheck with its alternate-outfit version when one exists, and otherwise
	/// leaves it unchanged. aOutfit is compared as two digits, so 3 becomes "03". The outfit test
	/// is a plain Contains on the whole name, so "03" anywhere in the name counts as already
	/// wearing outfit 3.
	/// </summary>
	private void CheckChangeSpriteOutfit( ref Sprite aSpriteToCheck, int aOutfit, string[] aForcedOutfits, string aNpcToMatch = "" )
	{
		//--- only switch if the sprite is valid and the index in the name isn't already the same outfit
		if( aSpriteToCheck != null && aSpriteToCheck.name.Contains( aOutfit.ToString( "00" ) ) == false )
		{
			//--- check if this sprite has any outfits forced, if it does, ignore it
			string spriteNpcName = GetNpcFromSpriteName( aSpriteToCheck.name );

			// The NPC name from GetNpcFromSpriteName is upper-cased and the comparison is exact,
			// so only upper-case entries in the forced list can ever match. A null list means
			// nothing is forced.
			if( aForcedOutfits != null )
			{
				for( int i_force = 0; i_force < aForcedOutfits.Length; ++i_force )
				{
					if( spriteNpcName == aForcedOutfits[i_force] )
					{
						return;
					}
				}
			}

			// An empty aNpcToMatch means no filter. A non-empty value is compared against the
			// upper-cased name, so it must also be upper case to let any sprite through.
			if( aNpcToMatch != string.Empty && aNpcToMatch != spriteNpcName )
			{
				return;
			}

			string originalOutfitText = string.Empty;
			string outfitToSearch = string.Empty;
			string spriteNameToUse = string.Empty;

			// This guards the Substring call below. An empty name still reaches this point because
			// the Contains test above fails on it.
			if( aSpriteToCheck.name == string.Empty )
			{
				return;
			}

			// Takes the two characters after the first "_0" as the current outfit. For
			// "Ev_NPCA_02_x", IndexOf("_0") is 7, so the text starts at 8 and is "02".
			originalOutfitText = aSpriteToCheck.name.Substring( aSpriteToCheck.name.IndexOf( "_0" ) + 1, 2 ); 
			// Replace swaps that two-character text for the requested outfit. With "Ev_NPCA_02_x"
			// and aOutfit 5, the key becomes "Ev_NPCA_05_x".
			outfitToSearch = aSpriteToCheck.name.Replace( originalOutfitText, aOutfit.ToString( "00" ) );

			// If no sprite is registered under the new name, the slot keeps its current outfit.
			// Missing alternates are not an error here.
			if( AlternateOutfitsLoader.Instance.AlternateOutfitsDictionary.ContainsKey( outfitToSearch ) == true )
			{
				// The dictionary maps a sprite name to its index in AlternateOutfitsSprites. The
				// two collections have to stay in step for the lookup to return the right sprite.
				int indexOfNewSpriteOnAltDictionary = AlternateOutfitsLoader.Instance.AlternateOutfitsDictionary[outfitToSearch];

				// Assigning to the ref parameter replaces the field in the caller's scene, not a
				// local copy.
				aSpriteToCheck = AlternateOutfitsLoader.Instance.AlternateOutfitsSprites[indexOfNewSpriteOnAltDictionary];
			}
		}
	}
	/// <summary>
	/// Returns the upper-cased text between the first and second underscore. "Ev_npcA_01" becomes
	/// "npcA_01" after the first cut and then "NPCA". A name with fewer than two underscores, such
	/// as "Ev_npcA", returns an empty string.
	/// </summary>
	private string GetNpcFromSpriteName( string aSpriteName )
	{
		// With no underscore at all, IndexOf gives -1, so the start is 0 and the whole name is
		// kept. The check below then returns empty.
		string resultNpcName = aSpriteName.Substring( aSpriteName.IndexOf( "_" ) + 1 );
		if( resultNpcName.IndexOf( "_" ) < 0 )
		{
			return string.Empty;
		}

		resultNpcName = resultNpcName.Substring( 0, resultNpcName.IndexOf( "_" ) );
		resultNpcName = resultNpcName.ToUpper();

		return resultNpcName;
	}
	#endregion

	#region LocationFunctions
	/// <summary>
	/// Must run after mEventIndexActive points at the event being shown, because it writes only
	/// into that event's scenes. It does nothing without a GameManager instance or for Standard
	/// events, so those scenes keep their authored backgrounds.
	/// </summary>
	private void SetCurrentLocationForCurrentEvent()
	{
		if( GameManager.Instance == null )
		{
			return;
		}

		// Indexing here assumes mEventIndexActive is in range of EventsToUseRuntime.
		if( EventsToUseRuntime[mEventIndexActive].EventType == NGameConstants.EEventType.Standard )
		{
			return;
		}

		// Both stay null unless the player's location matches a case below. A null value tells the
		// later steps to leave that layer alone or fall back.
		Sprite locationSpriteToUse_BG = null;
		Sprite locationSpriteToUse_FG = null;

		//--- check the location of the player 
		switch( GameManager.Instance.GetPlayerCurrentLocation( GameManager.Instance.CurrentPlayerColor ) )
		{
			// Any location not listed in these cases leaves both sprites null, which sends the
			// code to the cafeteria check below.
			case NGameConstants.ESchoolLocation.Bathrooms:
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Bathrooms;
				locationSpriteToUse_FG = GameManager.Instance.Event_FG_Bathrooms;
				break;
			case NGameConstants.ESchoolLocation.Class:
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Class;
				locationSpriteToUse_FG = GameManager.Instance.Event_FG_Class;
				break;
			case NGameConstants.ESchoolLocation.Gym:
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Gym;
				locationSpriteToUse_FG = GameManager.Instance.Event_FG_Gym;
				break;
			case NGameConstants.ESchoolLocation.Auditorium:
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Auditorium;
				locationSpriteToUse_FG = GameManager.Instance.Event_FG_Auditorium;
				break;
			case NGameConstants.ESchoolLocation.Outdoors:
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Outdoors;
				locationSpriteToUse_FG = GameManager.Instance.Event_FG_Outdoors;
				break;
			case NGameConstants.ESchoolLocation.Library:
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Library;
				locationSpriteToUse_FG = GameManager.Instance.Event_FG_Library;
				break;
		}

		//--- check if the player is eating at the cafeteria (the location is reseted when the player picks up food)
		if( locationSpriteToUse_BG == null )
		{
			// The cafeteria sets only a background. Its foreground stays null, so the foreground
			// loop further down is skipped and the scenes keep whatever foreground they had.
			string eatingCafeteriaLocation = GameManager.Instance.GetPlayerCurrentCafeteriaLocation( GameManager.Instance.CurrentPlayerColor );
			// Both null and empty strings mean the player is not eating, and the background stays
			// null.
			if( eatingCafeteriaLocation != null && eatingCafeteriaLocation != string.Empty )
			{
				locationSpriteToUse_BG = GameManager.Instance.Event_BG_Cafeteria;
			}
		}

		//--- use location if necessary
		for( int i_s = 0; i_s < EventsToUseRuntime[mEventIndexActive].EventScenes.Length; ++i_s )
		{
			// Scenes marked with a forced location keep their own background and foreground.
			if( EventsToUseRuntime[mEventIndexActive].EventScenes[i_s].HasForcedLocation == false )
			{
				// The location background wins over the authored one. Without a location, an
				// authored background is kept, and only a scene with no background at all gets the
				// generic one.
				if( locationSpriteToUse_BG != null )
				{
					EventsToUseRuntime[mEventIndexActive].EventScenes[i_s].Illustration_BG = locationSpriteToUse_BG;
				}
				else if( EventsToUseRuntime[mEventIndexActive].EventScenes[i_s].Illustration_BG == null )
				{
					// --- default location, generic bust (there is no location for this scene to use) so we can play the normal event
					EventsToUseRuntime[mEventIndexActive].EventScenes[i_s].Illustration_BG = GameManager.Instance.Event_BG_Generic;
				}
			}
		}

		//--- we don't change the foreground if there is no location or doesn't have any foreground
		if( locationSpriteToUse_FG != null )
		{
			// Runs only when a location foreground exists. Scenes without a forced location then
			// all take the same foreground, replacing any authored one.
			for( int i_s = 0; i_s < EventsToUseRuntime[mEventIndexActive].EventScenes.Length; ++i_s )
			{
				if( EventsToUseRuntime[mEventIndexActive].EventScenes[i_s].HasForcedLocation == false )
				{
					EventsToUseRuntime[mEventIndexActive].EventScenes[i_s].Illustration_FG = locationSpriteToUse_FG;
				}
			}
		}
	}
	#endregion

	#region TransitionFunctions
	/// <summary>
	/// Sets tweenFlag on all 28 NPC slots across every layout. The player, foreground and
	/// transition-pool sprites are not touched.
	/// </summary>
	private void ResetAllTweenFlags()
	{
		UISprite_NPC_Solo_1.tweenFlag = true;		

		UISprite_NPC_Duo_1.tweenFlag = true;
		UISprite_NPC_Duo_2.tweenFlag = true;

		UISprite_NPC_Trio_1.tweenFlag = true;
		UISprite_NPC_Trio_2.tweenFlag = true;
		UISprite_NPC_Trio_3.tweenFlag = true;

		UISprite_NPC_Quartet_1.tweenFlag = true;
		UISprite_NPC_Quartet_2.tweenFlag = true;
		UISprite_NPC_Quartet_3.tweenFlag = true;
		UISprite_NPC_Quartet_4.tweenFlag = true;

		UISprite_NPC_Team1to2_T1_1.tweenFlag = true;

		UISprite_NPC_Team1to2_T2_1.tweenFlag = true;
		UISprite_NPC_Team1to2_T2_2.tweenFlag = true;

		UISprite_NPC_Team2to1_T1_1.tweenFlag = true;
		UISprite_NPC_Team2to1_T1_2.tweenFlag = true;

		UISprite_NPC_Team2to1_T2_1.tweenFlag = true;

		UISprite_NPC_Team2to2_T1_1.tweenFlag = true;
		UISprite_NPC_Team2to2_T1_2.tweenFlag = true;

		UISprite_NPC_Team2to2_T2_1.tweenFlag = true;
		UISprite_NPC_Team2to2_T2_2.tweenFlag = true;

		UISprite_NPC_Team1to3_T1_1.tweenFlag = true;

		UISprite_NPC_Team1to3_T2_1.tweenFlag = true;
		UISprite_NPC_Team1to3_T2_2.tweenFlag = true;
		UISprite_NPC_Team1to3_T2_3.tweenFlag = true;

		UISprite_NPC_Team3to1_T1_1.tweenFlag = true;
		UISprite_NPC_Team3to1_T1_2.tweenFlag = true;
		UISprite_NPC_Team3to1_T1_3.tweenFlag = true;

		UISprite_NPC_Team3to1_T2_1.tweenFlag = true;
	}
	/// <summary>
	/// Samples each NPC slot's tweenW at factor 1, its end value, with the finished flag set. The
	/// slots are snapped to their final state instead of waiting for the tween to play out. It
	/// covers the same 28 slots as ResetAllTweenFlags.
	/// </summary>
	private void ResetAllTweenW()
	{
		UISprite_NPC_Solo_1.tweenW.Sample( 1f, true );
		
		UISprite_NPC_Duo_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Duo_2.tweenW.Sample( 1f, true );

		UISprite_NPC_Trio_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Trio_2.tweenW.Sample( 1f, true );
		UISprite_NPC_Trio_3.tweenW.Sample( 1f, true );

		UISprite_NPC_Quartet_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Quartet_2.tweenW.Sample( 1f, true );
		UISprite_NPC_Quartet_3.tweenW.Sample( 1f, true );
		UISprite_NPC_Quartet_4.tweenW.Sample( 1f, true );

		UISprite_NPC_Team1to2_T1_1.tweenW.Sample( 1f, true );

		UISprite_NPC_Team1to2_T2_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Team1to2_T2_2.tweenW.Sample( 1f, true );

		UISprite_NPC_Team2to1_T1_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Team2to1_T1_2.tweenW.Sample( 1f, true );

		UISprite_NPC_Team2to1_T2_1.tweenW.Sample( 1f, true );
		
		UISprite_NPC_Team2to2_T1_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Team2to2_T1_2.tweenW.Sample( 1f, true );

		UISprite_NPC_Team2to2_T2_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Team2to2_T2_2.tweenW.Sample( 1f, true );

		UISprite_NPC_Team1to3_T1_1.tweenW.Sample( 1f, true );

		UISprite_NPC_Team1to3_T2_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Team1to3_T2_2.tweenW.Sample( 1f, true );
		UISprite_NPC_Team1to3_T2_3.tweenW.Sample( 1f, true );

		UISprite_NPC_Team3to1_T1_1.tweenW.Sample( 1f, true );
		UISprite_NPC_Team3to1_T1_2.tweenW.Sample( 1f, true );
		UISprite_NPC_Team3to1_T1_3.tweenW.Sample( 1f, true );

		UISprite_NPC_Team3to1_T2_1.tweenW.Sample( 1f, true );
	}
	/// <summary>
	/// Does the same as ResetAllTweenW for each slot's tweenC tween, snapping it to factor 1 with
	/// the finished flag set.
	/// </summary>
	private void ResetAllTweenC()
	{
		UISprite_NPC_Solo_1.tweenC.Sample( 1f, true );
		
		UISprite_NPC_Duo_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Duo_2.tweenC.Sample( 1f, true );

		UISprite_NPC_Trio_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Trio_2.tweenC.Sample( 1f, true );
		UISprite_NPC_Trio_3.tweenC.Sample( 1f, true );

		UISprite_NPC_Quartet_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Quartet_2.tweenC.Sample( 1f, true );
		UISprite_NPC_Quartet_3.tweenC.Sample( 1f, true );
		UISprite_NPC_Quartet_4.tweenC.Sample( 1f, true );

		UISprite_NPC_Team1to2_T1_1.tweenC.Sample( 1f, true );

		UISprite_NPC_Team1to2_T2_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Team1to2_T2_2.tweenC.Sample( 1f, true );

		UISprite_NPC_Team2to1_T1_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Team2to1_T1_2.tweenC.Sample( 1f, true );

		UISprite_NPC_Team2to1_T2_1.tweenC.Sample( 1f, true );
		
		UISprite_NPC_Team2to2_T1_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Team2to2_T1_2.tweenC.Sample( 1f, true );

		UISprite_NPC_Team2to2_T2_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Team2to2_T2_2.tweenC.Sample( 1f, true );

		UISprite_NPC_Team1to3_T1_1.tweenC.Sample( 1f, true );

		UISprite_NPC_Team1to3_T2_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Team1to3_T2_2.tweenC.Sample( 1f, true );
		UISprite_NPC_Team1to3_T2_3.tweenC.Sample( 1f, true );

		UISprite_NPC_Team3to1_T1_1.tweenC.Sample( 1f, true );
		UISprite_NPC_Team3to1_T1_2.tweenC.Sample( 1f, true );
		UISprite_NPC_Team3to1_T1_3.tweenC.Sample( 1f, true );

		UISprite_NPC_Team3to1_T2_1.tweenC.Sample( 1f, true );
	}

	/// <summary>
	/// Sets one alpha on every slot that currently holds a sprite, and leaves empty slots as they
	/// are. The player and foreground are changed only when asked for and only if they hold a
	/// sprite. No background sprite is touched here.
	/// </summary>
	private void SetAllSpritesAlpha( float aAlpha, bool aIncludePlayer, bool aIncludeForeground )
	{
		// --- we don't have the player on event 0
		if( aIncludePlayer == true && UISprite_Player.sprite2D != null )
		{
			UISprite_Player.alpha = aAlpha;
		}

		// --- we don't have the foreground on event 0
		if( aIncludeForeground == true && UISprite_FG.sprite2D != null )
		{
			UISprite_FG.alpha = aAlpha;
		}

		// Each NPC slot is tested for itself, so only the slots the current layout filled will
		// change.
		if( UISprite_NPC_Solo_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Solo_1.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Duo_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Duo_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Duo_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Duo_2.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Trio_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Trio_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Trio_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Trio_2.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Trio_3.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Trio_3.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Quartet_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Quartet_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Quartet_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Quartet_2.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Quartet_3.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Quartet_3.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Quartet_4.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Quartet_4.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Team1to2_T1_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to2_T1_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team1to2_T2_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to2_T2_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team1to2_T2_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to2_T2_2.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Team2to1_T1_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to1_T1_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team2to1_T1_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to1_T1_2.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team2to1_T2_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to1_T2_1.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Team2to2_T1_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to2_T1_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team2to2_T1_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to2_T1_2.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team2to2_T2_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to2_T2_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team2to2_T2_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team2to2_T2_2.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Team1to3_T1_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to3_T1_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team1to3_T2_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to3_T2_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team1to3_T2_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to3_T2_2.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team1to3_T2_3.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team1to3_T2_3.uiSprite.alpha = aAlpha;
		}

		if( UISprite_NPC_Team3to1_T1_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team3to1_T1_1.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team3to1_T1_2.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team3to1_T1_2.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team3to1_T1_3.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team3to1_T1_3.uiSprite.alpha = aAlpha;
		}
		if( UISprite_NPC_Team3to1_T2_1.uiSprite.sprite2D != null )
		{
			UISprite_NPC_Team3to1_T2_1.uiSprite.alpha = aAlpha;
		}
	}

	/// <summary>
	/// Copies every slot of the given layout into a freshly claimed transition sprite, in slot
	/// order, so the old picture can stay on screen while the real slots change. A layout with no
	/// case here copies nothing. Each call claims one to four pool entries, and the pool must have
	/// that many free entries or a null is passed on.
	/// </summary>
	private void CopyLayoutToTransitionSprites( NGameConstants.EEventLayoutType aLayout )
	{
		switch( aLayout )
		{
			case NGameConstants.EEventLayoutType.Solo:
			{
				// Each claim is made just before its copy. The copy has to leave the claimed entry
				// holding a sprite, or the next claim can return the same entry.
				CopySpriteValues( UISprite_NPC_Solo_1, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Duo:
			{
				CopySpriteValues( UISprite_NPC_Duo_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Duo_2, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Trio:
			{
				CopySpriteValues( UISprite_NPC_Trio_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Trio_2, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Trio_3, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Quartet:
			{
				CopySpriteValues( UISprite_NPC_Quartet_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Quartet_2, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Quartet_3, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Quartet_4, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Team1to2:
			{
				CopySpriteValues( UISprite_NPC_Team1to2_T1_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team1to2_T2_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team1to2_T2_2, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Team2to1:
			{
				CopySpriteValues( UISprite_NPC_Team2to1_T1_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team2to1_T1_2, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team2to1_T2_1, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Team2to2:
			{
				CopySpriteValues( UISprite_NPC_Team2to2_T1_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team2to2_T1_2, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team2to2_T2_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team2to2_T2_2, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Team1to3:
			{
				CopySpriteValues( UISprite_NPC_Team1to3_T1_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team1to3_T2_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team1to3_T2_2, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team1to3_T2_3, GetAndEnableFreeTransitionSprite() );
				break;
			}
			case NGameConstants.EEventLayoutType.Team3to1:
			{
				CopySpriteValues( UISprite_NPC_Team3to1_T1_1, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team3to1_T1_2, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team3to1_T1_3, GetAndEnableFreeTransitionSprite() );
				CopySpriteValues( UISprite_NPC_Team3to1_T2_1, GetAndEnableFreeTransitionSprite() );
				break;
			}
		}
	}
	/// <summary>
	/// Returns the first pool entry, in array order, that is disabled or has no sprite, and enables
	/// it before returning it. An enabled entry without a sprite still counts as free, so two
	/// claims in a row give the same entry unless the first is given a sprite in between.
	/// </summary>
	private CTransitionSprite GetAndEnableFreeTransitionSprite()
	{
		for( int i_s = 0; i_s < UISprite_NPC_Transitions.Length; ++i_s )
		{
			if( UISprite_NPC_Transitions[i_s].uiSprite.enabled == false || UISprite_NPC_Transitions[i_s].uiSprite.sprite2D == null )
			{
				UISprite_NPC_Transitions[i_s].uiSprite.enabled = true;

				return UISprite_NPC_Transitions[i_s];
			}
		}

		return null;//we shouldn't ever get here, it means we didn't add enough transition sprites for the parallel transitions
	}
	#endregion
}
