/*
 * Plays a slot-machine style pick among the active players. The icon cycles through their colors
 * at a fixed interval, then lands on a player the caller chose beforehand. On landing it shows
 * that player's colored name, reveals and focuses the map's OK button, swaps the looping slot
 * sound for the end sound, and passes focus to that player, online or locally.
 */
using UnityEngine;
using NGameConstants;

public class WeekendInteractiveSlots : MonoBehaviour 
{
	/// <summary>
	/// Seconds between icon changes. TimeToSetSlot is the total spin time before the result shows.
	/// </summary>
	public float	TimeChange		= 0.1f;
	public float	TimeToSetSlot;
	
	public UI2DSprite	SlotsUiSprite;
	public UI2DSprite	SlotsDarkerUiSprite;
	public UILabel 		SlotsLabel;
	
	private EPlayerColor	mIcon;
	private float 			mTimer;
	private float			mTimerSetSlot;
	private bool			mIsSpinning;
	private EPlayerColor	mPrecalculatedPlayerToPlay;
	
	public void StartSlotsAnimation(EPlayerColor aPrecalculatedPlayerToPlay)
	{
		mIsSpinning							= true;
		
		mPrecalculatedPlayerToPlay			= aPrecalculatedPlayerToPlay;
		
		SlotsDarkerUiSprite.enabled			= true;
		SlotsLabel.gameObject.SetActive(false);
		
		// The spin starts on a random active player. Random.Range with ints excludes the upper
		// bound, so the index runs from 0 to Count-1.
		mIcon								= GameManager.Instance.ActivePlayers[Random.Range(0, GameManager.Instance.ActivePlayers.Count)];
		UpdateIconSprite();
		
		mTimer								= 0;
		mTimerSetSlot						= 0;
		
		AudioController.Play("Game_Slots_loop");
	}
	
	void Update()
	{
		if (mIsSpinning)
		{
			mTimer							+= Time.deltaTime;
			if (mTimer > TimeChange)
			{
				// Subtracting keeps the overshoot. With TimeChange 0.1, a 0.25 s frame steps once
				// and leaves 0.15, which steps again on the next frame.
				mTimer						-= TimeChange;
				mIcon						= GetDifferentIconIndex(mIcon);
				UpdateIconSprite();
			}
			
			mTimerSetSlot					+= Time.deltaTime;
			
			if (mTimerSetSlot >= TimeToSetSlot)
			{
				SlotsDarkerUiSprite.enabled							= false;
				
				// The final icon is always the precalculated player, whatever the cycle showed.
				mIcon												= mPrecalculatedPlayerToPlay;
				UpdateIconSprite();
				
				// Time to finish the slot and reveal the winner.
				SlotsLabel.gameObject.SetActive(true);
				// "[-]" closes the NGUI color tag, so only the name is tinted.
				SlotsLabel.text										= GameConstants.GetColorTagForPlayer(mPrecalculatedPlayerToPlay) + GameManager.Instance.GetPlayerNameByColor(mPrecalculatedPlayerToPlay) + "[-]";
				
				mIsSpinning											= false;
				
				MapNavigation.Instance.WeekendInteractiveSlots_OkButtonGO.SetActive(true);
				GameConstants.ForceHoverSelectGO(MapNavigation.Instance.WeekendInteractiveSlots_OkButtonGO);
				
				AudioController.Stop("Game_Slots_loop");
				AudioController.Play("Game_Slots_end");
				
				if (GeneralManager.Instance.IsInOnlineMode)
				{
					GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToPlayerColor(mPrecalculatedPlayerToPlay);
				}
				else
				{
					GameManager.Instance.ForceSetPlayer(mPrecalculatedPlayerToPlay);
				}
			}
		}
	}
	
	private void UpdateIconSprite()
	{
		// Colors other than these four leave the current sprite in place.
		switch(mIcon)
 		{		
			case EPlayerColor.Blue:
				SlotsUiSprite.sprite2D		= MapNavigation.Instance.PlayerIconBorderBlue;
				break;
				
			case EPlayerColor.Green:
				SlotsUiSprite.sprite2D		= MapNavigation.Instance.PlayerIconBorderGreen;
				break;
				
			case EPlayerColor.Red:
				SlotsUiSprite.sprite2D		= MapNavigation.Instance.PlayerIconBorderRed;
				break;
				
			case EPlayerColor.Yellow:
				SlotsUiSprite.sprite2D		= MapNavigation.Instance.PlayerIconBorderYellow;
				break;
		}
	}
	
	private EPlayerColor GetDifferentIconIndex(EPlayerColor aCurrentColor)
	{		
		// Steps to the next active player with wrap-around. With [Red, Blue, Green], Green at
		// index 2 gives (2+1)%3 = 0, which is Red. A color not in the list gives IndexOf -1, which
		// maps to the first player.
		return GameManager.Instance.ActivePlayers[(GameManager.Instance.ActivePlayers.IndexOf(aCurrentColor) + 1) % GameManager.Instance.ActivePlayers.Count];
	}
}
