/*
 * Wires an EventManager to event illustration widgets that it finds by name in the loaded scene,
 * and loads secret ending conditions from a text source into the same manager.
 * SetEventManagerSpritesTweens fills the fixed background, player and NPC slots with UI2DSprite
 * components and also fills the numbered transition slots. It then calls SetTweens, which reads
 * the tween components off those same sprites, so the sprites must be assigned before it runs.
 * ParseSecretEndingsConditions walks the rows of a text matrix and keeps the conditions of the
 * ending being read in local variables. It hands them to CloseCurrentSecretEndingConditions at
 * each new '>>>' header and at the end of input, then writes the collected list into the manager
 * and returns whether any step reported an error.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
	///////////
	// SPRITES AND TWEENS SET UP
	///////////
	public void SetEventManagerSpritesTweens( EventManager aEventManager )
	{
		// Set sprites
		aEventManager.UISprite_BG = GameObject.Find( "EventIllustrationBG" ).GetComponent<UI2DSprite>();
		// GameObject.Find only returns active objects, so if one of these names is missing or
		// inactive, GetComponent is called on null and throws. When that happens, the rest of the
		// setup, including SetTweens, does not run.
		aEventManager.UISprite_FG = GameObject.Find( "EventIllustrationFG" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_Player = GameObject.Find( "EventIllustrationPlayer" ).GetComponent<UI2DSprite>();
		
		// Each NPC slot is a wrapper whose uiSprite field is set here; SetTweens later fills its
		// tween fields from this same sprite.
		aEventManager.UISprite_NPC_Solo_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Solo_1" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Duo_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Duo_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Duo_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Duo_2" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Trio_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Trio_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Trio_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Trio_2" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Trio_3.uiSprite = GameObject.Find( "EventIllustrationNPC_Trio_3" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Quartet_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Quartet_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Quartet_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Quartet_2" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Quartet_3.uiSprite = GameObject.Find( "EventIllustrationNPC_Quartet_3" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Quartet_4.uiSprite = GameObject.Find( "EventIllustrationNPC_Quartet_4" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Team1to2_T1_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to2_T1_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team1to2_T2_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to2_T2_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team1to2_T2_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to2_T2_2" ).GetComponent<UI2DSprite>();

		aEventManager.UISprite_NPC_Team2to1_T1_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to1_T1_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team2to1_T1_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to1_T1_2" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team2to1_T2_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to1_T2_1" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Team2to2_T1_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to2_T1_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team2to2_T1_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to2_T1_2" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team2to2_T2_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to2_T2_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team2to2_T2_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Team2to2_T2_2" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Team1to3_T1_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to3_T1_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team1to3_T2_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to3_T2_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team1to3_T2_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to3_T2_2" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team1to3_T2_3.uiSprite = GameObject.Find( "EventIllustrationNPC_Team1to3_T2_3" ).GetComponent<UI2DSprite>();
		
		aEventManager.UISprite_NPC_Team3to1_T1_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team3to1_T1_1" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team3to1_T1_2.uiSprite = GameObject.Find( "EventIllustrationNPC_Team3to1_T1_2" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team3to1_T1_3.uiSprite = GameObject.Find( "EventIllustrationNPC_Team3to1_T1_3" ).GetComponent<UI2DSprite>();
		aEventManager.UISprite_NPC_Team3to1_T2_1.uiSprite = GameObject.Find( "EventIllustrationNPC_Team3to1_T2_1" ).GetComponent<UI2DSprite>();

		// Transition objects are optional and probed by index 0 through 19, skipping missing
		// indices. The array is therefore compacted: with Transition0, Transition1 and Transition3
		// present, it has length 3 and Transition3 sits at index 2. Index 20 and above are never
		// looked up.
		var transitionSprites = new List<UI2DSprite>();
		for ( var i = 0; i < 20; i++ )
		{
			// The index is appended with no padding, for example EventIllustrationNPC_Transition7.
			var obj = GameObject.Find( "EventIllustrationNPC_Transition" + i );
			if ( obj != null )
			{
				// An object found without a UI2DSprite still takes a slot, holding whatever
				// GetComponent returned.
				transitionSprites.Add( obj.GetComponent<UI2DSprite>() );
			}
		}

		// The array is replaced rather than extended, so transition entries set before this call
		// are discarded.
		aEventManager.UISprite_NPC_Transitions = new EventManager.CTransitionSprite[transitionSprites.Count];
		for ( var i = 0; i < transitionSprites.Count; i++ )
		{
			aEventManager.UISprite_NPC_Transitions[i] = new EventManager.CTransitionSprite();
			aEventManager.UISprite_NPC_Transitions[i].uiSprite = transitionSprites[i];
		}

		// Must follow the assignments above, because SetTweens reads components from each slot's
		// uiSprite.
		SetTweens( aEventManager );
	}

	/// <summary>
	/// Caches the width and colour tween components from each slot's sprite and clears tweenFlag on
	/// every fixed NPC slot, so they all start unflagged after setup.
	/// </summary>
	private void SetTweens( EventManager aEventManager )
	{
		// Set tweens
		aEventManager.UISprite_NPC_Solo_1.tweenW = aEventManager.UISprite_NPC_Solo_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Solo_1.tweenC = aEventManager.UISprite_NPC_Solo_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Solo_1.tweenFlag = false;

		aEventManager.UISprite_NPC_Duo_1.tweenW = aEventManager.UISprite_NPC_Duo_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Duo_1.tweenC = aEventManager.UISprite_NPC_Duo_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Duo_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Duo_2.tweenW = aEventManager.UISprite_NPC_Duo_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Duo_2.tweenC = aEventManager.UISprite_NPC_Duo_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Duo_2.tweenFlag = false;

		aEventManager.UISprite_NPC_Trio_1.tweenW = aEventManager.UISprite_NPC_Trio_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Trio_1.tweenC = aEventManager.UISprite_NPC_Trio_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Trio_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Trio_2.tweenW = aEventManager.UISprite_NPC_Trio_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Trio_2.tweenC = aEventManager.UISprite_NPC_Trio_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Trio_2.tweenFlag = false;
		aEventManager.UISprite_NPC_Trio_3.tweenW = aEventManager.UISprite_NPC_Trio_3.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Trio_3.tweenC = aEventManager.UISprite_NPC_Trio_3.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Trio_3.tweenFlag = false;

		aEventManager.UISprite_NPC_Quartet_1.tweenW = aEventManager.UISprite_NPC_Quartet_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Quartet_1.tweenC = aEventManager.UISprite_NPC_Quartet_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Quartet_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Quartet_2.tweenW = aEventManager.UISprite_NPC_Quartet_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Quartet_2.tweenC = aEventManager.UISprite_NPC_Quartet_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Quartet_2.tweenFlag = false;
		aEventManager.UISprite_NPC_Quartet_3.tweenW = aEventManager.UISprite_NPC_Quartet_3.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Quartet_3.tweenC = aEventManager.UISprite_NPC_Quartet_3.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Quartet_3.tweenFlag = false;
		aEventManager.UISprite_NPC_Quartet_4.tweenW = aEventManager.UISprite_NPC_Quartet_4.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Quartet_4.tweenC = aEventManager.UISprite_NPC_Quartet_4.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Quartet_4.tweenFlag = false;
		
		aEventManager.UISprite_NPC_Team1to2_T1_1.tweenW = aEventManager.UISprite_NPC_Team1to2_T1_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to2_T1_1.tweenC = aEventManager.UISprite_NPC_Team1to2_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to2_T1_1.tweenFlag = false;
		
		aEventManager.UISprite_NPC_Team1to2_T2_1.tweenW = aEventManager.UISprite_NPC_Team1to2_T2_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to2_T2_1.tweenC = aEventManager.UISprite_NPC_Team1to2_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to2_T2_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team1to2_T2_2.tweenW = aEventManager.UISprite_NPC_Team1to2_T2_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to2_T2_2.tweenC = aEventManager.UISprite_NPC_Team1to2_T2_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to2_T2_2.tweenFlag = false;

		aEventManager.UISprite_NPC_Team2to1_T1_1.tweenW = aEventManager.UISprite_NPC_Team2to1_T1_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to1_T1_1.tweenC = aEventManager.UISprite_NPC_Team2to1_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to1_T1_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team2to1_T1_2.tweenW = aEventManager.UISprite_NPC_Team2to1_T1_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to1_T1_2.tweenC = aEventManager.UISprite_NPC_Team2to1_T1_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to1_T1_2.tweenFlag = false;
		aEventManager.UISprite_NPC_Team2to1_T2_1.tweenW = aEventManager.UISprite_NPC_Team2to1_T2_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to1_T2_1.tweenC = aEventManager.UISprite_NPC_Team2to1_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to1_T2_1.tweenFlag = false;
		
		aEventManager.UISprite_NPC_Team2to2_T1_1.tweenW = aEventManager.UISprite_NPC_Team2to2_T1_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to2_T1_1.tweenC = aEventManager.UISprite_NPC_Team2to2_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to2_T1_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team2to2_T1_2.tweenW = aEventManager.UISprite_NPC_Team2to2_T1_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to2_T1_2.tweenC = aEventManager.UISprite_NPC_Team2to2_T1_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to2_T1_2.tweenFlag = false;
		aEventManager.UISprite_NPC_Team2to2_T2_1.tweenW = aEventManager.UISprite_NPC_Team2to2_T2_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to2_T2_1.tweenC = aEventManager.UISprite_NPC_Team2to2_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to2_T2_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team2to2_T2_2.tweenW = aEventManager.UISprite_NPC_Team2to2_T2_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team2to2_T2_2.tweenC = aEventManager.UISprite_NPC_Team2to2_T2_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team2to2_T2_2.tweenFlag = false;
		
		aEventManager.UISprite_NPC_Team1to3_T1_1.tweenW = aEventManager.UISprite_NPC_Team1to3_T1_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to3_T1_1.tweenC = aEventManager.UISprite_NPC_Team1to3_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to3_T1_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team1to3_T2_1.tweenW = aEventManager.UISprite_NPC_Team1to3_T2_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to3_T2_1.tweenC = aEventManager.UISprite_NPC_Team1to3_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to3_T2_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team1to3_T2_2.tweenW = aEventManager.UISprite_NPC_Team1to3_T2_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to3_T2_2.tweenC = aEventManager.UISprite_NPC_Team1to3_T2_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to3_T2_2.tweenFlag = false;
		aEventManager.UISprite_NPC_Team1to3_T2_3.tweenW = aEventManager.UISprite_NPC_Team1to3_T2_3.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team1to3_T2_3.tweenC = aEventManager.UISprite_NPC_Team1to3_T2_3.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team1to3_T2_3.tweenFlag = false;
		
		aEventManager.UISprite_NPC_Team3to1_T1_1.tweenW = aEventManager.UISprite_NPC_Team3to1_T1_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team3to1_T1_1.tweenC = aEventManager.UISprite_NPC_Team3to1_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team3to1_T1_1.tweenFlag = false;
		aEventManager.UISprite_NPC_Team3to1_T1_2.tweenW = aEventManager.UISprite_NPC_Team3to1_T1_2.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team3to1_T1_2.tweenC = aEventManager.UISprite_NPC_Team3to1_T1_2.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team3to1_T1_2.tweenFlag = false;
		aEventManager.UISprite_NPC_Team3to1_T1_3.tweenW = aEventManager.UISprite_NPC_Team3to1_T1_3.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team3to1_T1_3.tweenC = aEventManager.UISprite_NPC_Team3to1_T1_3.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team3to1_T1_3.tweenFlag = false;
		aEventManager.UISprite_NPC_Team3to1_T2_1.tweenW = aEventManager.UISprite_NPC_Team3to1_T2_1.uiSprite.GetComponent<TweenWidth>();
		aEventManager.UISprite_NPC_Team3to1_T2_1.tweenC = aEventManager.UISprite_NPC_Team3to1_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
		aEventManager.UISprite_NPC_Team3to1_T2_1.tweenFlag = false;
		
		// Walks the array built in SetEventManagerSpritesTweens, so its length matches the number
		// of transition objects found there. Transition slots also get a position tween, and their
		// tweenFlag is not touched here.
		for ( var i = 0; i < aEventManager.UISprite_NPC_Transitions.Length; i++ )
		{
			aEventManager.UISprite_NPC_Transitions[i].tweenW = aEventManager.UISprite_NPC_Transitions[i].uiSprite.GetComponent<TweenWidth>();
			aEventManager.UISprite_NPC_Transitions[i].tweenC = aEventManager.UISprite_NPC_Transitions[i].uiSprite.GetComponent<TweenColorNoAlpha>();
			aEventManager.UISprite_NPC_Transitions[i].tweenP = aEventManager.UISprite_NPC_Transitions[i].uiSprite.GetComponent<TweenPosition>();
		}
	}
	
	///////////
	// PARSING
	///////////
	private bool ParseSecretEndingsConditions( EventManager aEventManager )
	{
		// Starts true and is only ever lowered, so one bad row makes the whole parse report
		// failure while the remaining rows are still parsed.
		var successFlag = true;

		string file;
		// If InitParsing reports failure, nothing is parsed or written, and the method returns
		// false before touching the manager.
		if ( !InitParsing( out file, "secret_endings_conditions", true ) )
		{
			Debug.LogError( "Error initialising." );
			return false;
		}

		// Every space is removed up front, so keys, names and values are matched without spaces.
		// Event names from the manager are stripped the same way before comparison below.
		file = file.Replace( " ", string.Empty );

		// Each row is an array of cells: the first cell is the key and the following cells are its
		// values.
		var file_separated = ConstructTextMatrix( file );

		var l_array =
			new List<EventManager.CSecretEndingConditions>();

		// These locals hold the ending currently being read. They are reset at each '>>>' header,
		// after the previous ending is closed.
		var l_current_name = string.Empty;
		var l_current_event_indexes = new List<int>();
		var l_current_event_choices_selected = new List<List<NGameConstants.EEventChoiceSelected>>();
		var l_current_npc_names = new List<string>();
		var l_current_npc_restrictions = NGameConstants.ESecretEndingNpcRestriction.Normal;
		var l_current_lovable_npc_minimum = 0;
		var l_current_continuity_success_minimum = 0;

		var l_current_expansion_active = NGameConstants.EExpansionActive.Vanilla;

		for ( var i = 0; i < file_separated.Length; i++ )
		{
			var txt_ = file_separated[i];
			// Rows with an empty key cell are skipped.
			if ( txt_[0] == string.Empty )
			{
				continue;
			}

			// Only the key cell is uppercased here; value cells keep their case unless a branch
			// uppercases them itself.
			txt_[0] = txt_[0].ToUpper();

			// Uses Contains rather than equality, so any key holding '>>>' opens a new ending.
			// Because this test comes first, such a key never reaches the other branches.
			if ( txt_[0].Contains( ">>>" ) ) // secret ending name
			{
				// Close previous
				if ( l_current_name != string.Empty )
				{
					try
					{
						// Wrapped in try so that an exception while storing one ending is logged
						// and parsing goes on with the next ending.
						CloseCurrentSecretEndingConditions(
							ref l_array,
							aEventManager,
							l_current_name,
							l_current_event_indexes,
							l_current_event_choices_selected,
							l_current_npc_names,
							l_current_npc_restrictions,
							l_current_lovable_npc_minimum,
							l_current_continuity_success_minimum,
							l_current_expansion_active,
							ref successFlag );
					}
					catch
					{
						Debug.LogError( "ERROR writing secret ending condition." );
						successFlag = false;
					}
				}
				// The reset happens even when the header below has no name. Rows after a nameless
				// header then collect under an empty name, and that block is not closed at the
				// next header.
				l_current_name = string.Empty;
				l_current_event_indexes.Clear();
				l_current_event_choices_selected.Clear();
				l_current_npc_names.Clear();
				l_current_npc_restrictions = NGameConstants.ESecretEndingNpcRestriction.Normal;
				l_current_lovable_npc_minimum = 0;
				l_current_continuity_success_minimum = 0;

				l_current_expansion_active = NGameConstants.EExpansionActive.Vanilla;

				// New
				if ( txt_.Length < 2 )
				{
					Debug.LogError( "ERROR. Secret ending missing name!" );
					successFlag = false;
				}
				else
				{
					// The name is uppercased, so ending names are stored in upper case whatever
					// the file uses.
					l_current_name = txt_[1].ToUpper();
				}
			}
			else if ( txt_[0] == ">EVENT" ) // event choice condition
			{
				// Needs the key, an event name and a comma-separated choice list.
				if ( txt_.Length < 3 )
				{
					Debug.LogError( "ERROR. Not enough data for secret ending >EVENT: " + l_current_name );
					successFlag = false;
					continue;
				}

				// Check if event exists
				var l_event_found_in_db_index = -1;

				// An event counts as numbered when its first four characters parse as an int, and
				// its first six characters are then dropped. For example, "0012 - Foo Bar" becomes
				// " FOO BAR", which matches the cell "foobar" once spaces are removed. A name
				// shorter than four characters makes Substring throw, which the catch treats as
				// not numbered. The first matching event wins.
				for ( var j = 0; j < aEventManager.Events.Length; j++ )
				{
					var l_is_numbered = false;

					try
					{
						int.Parse( aEventManager.Events[j].EventName.Substring( 0, 4 ) );
						l_is_numbered = true;
					}
					catch
					{
						l_is_numbered = false;
					}

					var l_name_in_db = aEventManager.Events[j].EventName.ToUpper();

					if ( l_is_numbered )
					{
						l_name_in_db = l_name_in_db.Substring( 6 );
					}

					if ( l_name_in_db.Replace( " ", string.Empty ) == txt_[1].ToUpper() )
					{
						l_event_found_in_db_index = j;
						break;
					}
				}

				if ( l_event_found_in_db_index == -1 )
				{
					// Logged as a warning but still counted as a failure, and the row adds nothing
					// to the ending.
					Debug.LogWarning( "ERROR. Event not found for secret ending: " + l_current_name + " -> " + txt_[1] );
					successFlag = false;
					continue;
				}

				// Parse event choices
				var choices = new[] { ',' };
				// The event index and an empty choice list are added before any choice parses, so
				// both lists stay the same length and index-aligned. Choices that fail are left
				// out, so an event's list can end up empty.
				var l_choices = txt_[2].Split( choices );

				l_current_event_indexes.Add( l_event_found_in_db_index );
				l_current_event_choices_selected.Add( new List<NGameConstants.EEventChoiceSelected>() );

				for ( var j = 0; j < l_choices.Length; j++ )
				{
					try
					{
						// Underscores and spaces are removed and Enum.Parse ignores case, so
						// "Choice_a" is parsed as "Choicea" and would match a member named
						// ChoiceA.
						l_choices[j] = l_choices[j].Replace( "_", string.Empty );
						l_choices[j] = l_choices[j].Replace( " ", string.Empty );
						var l_choice_selected = (NGameConstants.EEventChoiceSelected)System.Enum.Parse( typeof( NGameConstants.EEventChoiceSelected ), l_choices[j],
							true );
						l_current_event_choices_selected[l_current_event_choices_selected.Count - 1].Add(
							l_choice_selected );
					}
					catch ( System.Exception e )
					{
						Debug.LogError( "ERROR recognizing secret ending condition - event choice ::: " + l_choices[j] +
										" in " + l_current_name + " :: " + e );
						successFlag = false;
					}
				}
			}
			else if ( txt_[0] == ">NPC" ) // npc involvement condition
			{
				if ( txt_.Length < 2 )
				{
					Debug.LogError( "ERROR. Not enough data for secret ending >NPC: " + l_current_name );
					successFlag = false;
					continue;
				}

				// Check all npcs exist
				txt_[1] = txt_[1].ToUpper();
				var npcs = new[] { ',' };
				var l_npcs = txt_[1].Split( npcs );
				var l_all_npcs_exist = true;

				for ( var j = 0; j < l_npcs.Length; j++ )
				{
					if ( l_npcs[j] == "NONE" )
					{
						// Special case
						continue;
					}

					var found = false;
					for ( var k = 0; k < NGameConstants.GameConstants.LovableNpcs_ALL.Length; k++ )
					{
						if ( NGameConstants.GameConstants.LovableNpcs_ALL[k] == l_npcs[j] )
						{
							found = true;
							break;
						}
					}

					if ( !found )
					{
						l_all_npcs_exist = false;
						break;
					}
				}

				// Check for negated npc
				if ( !l_all_npcs_exist && l_npcs.Length > 0 && l_npcs[0].Contains( "NOT_" ) )
				{
					if ( l_npcs.Length > 1 )
					{
						Debug.LogError( "ERROR. Negated NPCs don't support several lovers: " + l_current_name + " -> " + txt_[1] );
						successFlag = false;
						continue;
					}
					l_npcs[0] = l_npcs[0].Replace( "NOT_", string.Empty );

					if ( l_npcs[0].Contains( "_NPC" ) )
					{
						l_npcs[0] = l_npcs[0].Replace( "_NPC", string.Empty );
						l_current_npc_restrictions = NGameConstants.ESecretEndingNpcRestriction.NegatedAndNpc;
					}
					else
					{
						l_current_npc_restrictions = NGameConstants.ESecretEndingNpcRestriction.NegatedAny;
					}

					var found = false;
					for ( var k = 0; k < NGameConstants.GameConstants.LovableNpcs_ALL.Length; k++ )
					{
						if ( NGameConstants.GameConstants.LovableNpcs_ALL[k] == l_npcs[0] )
						{
							found = true;
							break;
						}
					}

					// An unknown negated name sets the restriction back to Normal and falls
					// through to the error below.
					if ( !found )
					{
						l_all_npcs_exist = false;
						l_current_npc_restrictions = NGameConstants.ESecretEndingNpcRestriction.Normal;
					}
					else
					{
						l_all_npcs_exist = true;
					}
				}

				if ( !l_all_npcs_exist )
				{
					Debug.LogError( "ERROR. Some NPC not valid for secret ending: " + l_current_name + " -> " + txt_[1] );
					successFlag = false;
					continue;
				}

				// Names accumulate across several >NPC rows of the same ending. For a negated
				// entry, the stripped name is the one stored.
				for ( var j = 0; j < l_npcs.Length; j++ )
				{
					l_current_npc_names.Add( l_npcs[j] );
				}
			}
			else if ( txt_[0] == ">LOVE" ) // love condition
			{
				if ( txt_.Length < 2 )
				{
					Debug.LogError( "ERROR. Not enough data for secret ending >LOVE: " + l_current_name );
					successFlag = false;
					continue;
				}
				// int.Parse is not inside a try here, so a non-numeric value throws out of this
				// method instead of being logged, and nothing gets written. The same holds for
				// >CONTINUITY_SUCCESS below.
				l_current_lovable_npc_minimum = int.Parse( txt_[1] );
			}

			else if ( txt_[0] == ">CONTINUITY_SUCCESS" ) // continuity success condition
			{
				if ( txt_.Length < 2 )
				{
					Debug.LogError( "ERROR. Not enough data for secret ending >CONTINUITY_SUCCESS: " +
									l_current_name );
					successFlag = false;
					continue;
				}

				// Requires exactly one >EVENT row already read for this ending. It must therefore
				// come after that row, and an ending with two or more events rejects it.
				if ( l_current_event_indexes.Count != 1 )
				{
					Debug.LogWarning( "ERROR. >CONTINUITY_SUCCESS needs an existing event condition: " + l_current_name );
					successFlag = false;
					continue;
				}
				l_current_continuity_success_minimum = int.Parse( txt_[1] );
			}

			else if ( txt_[0] == ">EXPANSION" ) // expansion condition
			{
				if ( txt_.Length < 2 )
				{
					Debug.LogError( "ERROR. Not enough data for secret ending >EXPANSION: " + l_current_name );
					successFlag = false;
					continue;
				}

				// The value cell was not uppercased, so only these exact uppercase spellings
				// match. If an ending has several >EXPANSION rows, the last one wins.
				if ( txt_[1] == "VANILLA" )
				{
					l_current_expansion_active = NGameConstants.EExpansionActive.Vanilla;
				}
				else if ( txt_[1] == "ST" )
				{
					l_current_expansion_active = NGameConstants.EExpansionActive.DlcST;
				}
				else
				{
					Debug.LogError( "ERROR. Unrecognized expansion in >EXPANSION: " + txt_[1] + " :: " + l_current_name );
					successFlag = false;
					continue;
				}
			}
		}

		// The last ending has no following header, so it is closed here. This call runs even when
		// no header was ever read and the name is empty.
		try
		{
			CloseCurrentSecretEndingConditions(
				ref l_array,
				aEventManager,
				l_current_name,
				l_current_event_indexes,
				l_current_event_choices_selected,
				l_current_npc_names,
				l_current_npc_restrictions,
				l_current_lovable_npc_minimum,
				l_current_continuity_success_minimum,
				l_current_expansion_active,
				ref successFlag );
		}
		catch
		{
			Debug.LogError( "ERROR writing secret ending condition." );
			successFlag = false;
		}


		// Write array
		WriteSecretEndingsConditionsArray( aEventManager, l_array );

		return successFlag;
	}
}
