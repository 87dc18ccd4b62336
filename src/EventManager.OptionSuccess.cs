/*
 * Fades out the event sprites and then either starts another event or advances the turn, decides
 * whether a chosen event option succeeds, and routes taps that advance the current event. Option
 * success is settled in order: early passes for special cases, then the player's stat against the
 * turn's threshold, then a comparison of the two stats above the turn's minimum, with a coin flip
 * on ties. Scene advances go through the local online player when one exists, otherwise straight
 * to the local handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class EventManager : MonoBehaviour
{
	/// <summary>
	/// The parameter array holds, in order, the delay before fading, the wait after fading, and the
	/// event id to start next.
	/// </summary>
	IEnumerator CoFadeOutAllSprites( object[] aParams_0Delay_1WaitEnd_2NewEvent )
	{
		WhoSpeaksSticker.sprite2D = null;
		
		yield return new WaitForSeconds( (float)aParams_0Delay_1WaitEnd_2NewEvent[ 0 ] );
		
		float lAlpha = 1.0f;
		// Alpha drops by mFadeOutSpeed times the frame time each frame, so the loop runs until
		// alpha reaches zero or below.
		while( lAlpha > 0f )
		{
			SetAllSpritesAlpha( lAlpha, true, true );
	
			lAlpha -= mFadeOutSpeed * Time.deltaTime;
			
			yield return null;
		}
		
		// Destroy all the sprites and reset its color
		SetAllSpritesToNull( true, true );
		// Alpha is restored to 1 after the sprites are cleared so the next sprites assigned show
		// fully opaque.
		SetAllSpritesAlpha( 1f, true, true );
		
		yield return new WaitForSeconds( (float)aParams_0Delay_1WaitEnd_2NewEvent[ 1 ] );
		
		// Only a positive id starts an event; zero or a negative id advances the turn instead.
		if( ( (int)aParams_0Delay_1WaitEnd_2NewEvent[ 2 ] ) > 0 )
		{
			// Start the new event
			StartEvent( (int)aParams_0Delay_1WaitEnd_2NewEvent[ 2 ] );
		}
		else
		{
			if( GameManager.Instance != null )
			{
				GameManager.Instance.AdvanceTurn( false );
			}
		}
	}
	
	public void FadeOutAllSpritesAndStartEvent( int aNewEvent )
	{
		// Stopping by name ends any fade already running, so two fades never overlap; this works
		// because the coroutine is started by the same name.
		StopCoroutine( "CoFadeOutAllSprites" );
		object[] lParams = { 0.5f, 0.5f, aNewEvent };
		StartCoroutine( "CoFadeOutAllSprites", lParams );
	}
	
	public void FadeOutAllSpritesAndStartEventSlow( int aNewEvent )
	{
		StopCoroutine( "CoFadeOutAllSprites" );
		// Same as the normal fade, but it waits 1.75 seconds instead of 0.5 after the sprites
		// disappear.
		object[] lParams = { 0.5f, 1.75f, aNewEvent };
		StartCoroutine( "CoFadeOutAllSprites", lParams );
	}
	
	private bool CheckIfSucceedOption( int aSelectedOption, bool aServerCoinFlip = false )
	{
		if( GameManager.Instance == null )
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. CheckIfSucceedOption Function not supported if no GameManager", true, false);
			return true;
		}
		
		if( GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_SucceedEvents )
		{
			// The name is compared after its first six characters.
			if( EventsToUseRuntime[ mEventIndexActive ].EventName.Substring(6) == "Narrator1" && aSelectedOption == 1 )
			{
				GeneralManager.Instance.RegisterProgress_NarratorPenalty( 11 );
			}
			return true;
		}
		
		if( EventsToUseRuntime[ mEventIndexActive ].EventType == NGameConstants.EEventType.Cafeteria ||
			EventsToUseRuntime[ mEventIndexActive ].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
			EventsToUseRuntime[ mEventIndexActive ].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm )
		{
			// Let anyone read these ones
			return true;
		}
		
		// Jump Narrator's event
		if( !IsIndexModEvent( mEventIndexActive ) && EventsToUseRuntime[ mEventIndexActive ].EventName.Substring(6) == "Narrator1" )
		{
			if( aSelectedOption == 1 )
			{
				GeneralManager.Instance.RegisterProgress_NarratorPenalty( 11 );
			}
			return true;
		}
		
		
		// Both thresholds are looked up by the current turn index.
		int lOpponentStat = GameManager.Instance.StatThresholds[ GameManager.Instance.CurrentTurn ];
		int lMinStat = GameManager.Instance.StatLowThresholds[ GameManager.Instance.CurrentTurn ];
		
		int lStat1 = 0;
		int lStat2 = 0;
		
		// If type C, the stats of interactive player 1 and player 2 decide the result
		if( EventsToUseRuntime[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats )
		{
			// For non-C events each stat belongs to the current player, one per option; for C
			// events both players are checked on the selected option's stat.
			lStat1 = StatsManager.Instance.GetStatInt( GameManager.Instance.CurrentPlayerColor,
				EventsToUseRuntime[ mEventIndexActive ].StatRequired_Option1 );
			lStat2 = StatsManager.Instance.GetStatInt( GameManager.Instance.CurrentPlayerColor,
				EventsToUseRuntime[ mEventIndexActive ].StatRequired_Option2 );
		}
		else if( aSelectedOption == 0 )
		{
			lStat1 = StatsManager.Instance.GetStatInt( mInteractive_Player1,
				EventsToUseRuntime[ mEventIndexActive ].StatRequired_Option1 );
			lStat2 = StatsManager.Instance.GetStatInt( mInteractive_Player2,
				EventsToUseRuntime[ mEventIndexActive ].StatRequired_Option1 );
			
		}
		else if( aSelectedOption == 1 )
		{
			lStat1 = StatsManager.Instance.GetStatInt( mInteractive_Player1,
				EventsToUseRuntime[ mEventIndexActive ].StatRequired_Option2 );
			lStat2 = StatsManager.Instance.GetStatInt( mInteractive_Player2,
				EventsToUseRuntime[ mEventIndexActive ].StatRequired_Option2 );
		}
		
		// Start checking the conditions
		
		// If the stat of the player is bigger than the threshold
		if( aSelectedOption == 0 && lStat1 >= lOpponentStat )
		{
			return true;
		}
		if( aSelectedOption == 1 && lStat2 >= lOpponentStat )
		{
			return true;
		}
		
		
		// Example: minimum 4, threshold 8, option 0 with stat1 6 and stat2 5 gives true, since the
		// chosen stat is higher.
		if( lStat1 >= lMinStat || lStat2 >= lMinStat )
		{
			if( lStat1 != lStat2 )
			{
				if( aSelectedOption == 0 )
				{
					return lStat1 > lStat2;
				}
				else if( aSelectedOption == 1 )
				{
					return lStat2 > lStat1;
				}
			}
			else
			{
				if( GeneralManager.Instance.IsInOnlineMode )
				{
					// Online, the flip comes from the server so every client gets the same result.
					return aServerCoinFlip;
				}
				else
				{
					return UnityEngine.Random.value >= 0.5f;
				}
			}
		}
		else
		{
			return false;
		}
		
		// Reached only when aSelectedOption is neither 0 nor 1.
		return false;
	}
	
	public void AdvanceStepCurrentEvent( bool aForceNextScene )
	{
		// If the 4th wall FX is activated, can't touch the screen
		if( mEnabled_FourthWallBlackout )
		{
			return;
		}
		
		bool lForceNext = aForceNextScene || mEventTypewriterText.IsTextFinished();
		if( lForceNext )
		{
			// The target scene number is remembered, so repeated taps for the same scene are
			// ignored.
			if( mLastEventSceneAdvanced == ( mEventSceneCounter + 1 ) )
			{
				// We already sent it before, don't send again
				return;
			}
			else
			{
				mLastEventSceneAdvanced = mEventSceneCounter + 1;
			}
		}
		
		if( GeneralManager.Instance.LocalOnlinePlayer != null )
		{
			// The scene number is sent only when the text has finished; otherwise -1 is sent.
			GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepCurrentEvent(
				aForceNextScene, mEventTypewriterText.IsTextFinished() ? mLastEventSceneAdvanced : -1 );
		}
		else
		{
			L_AdvanceStepCurrentEvent( aForceNextScene, -1 );
		}
	}
}
