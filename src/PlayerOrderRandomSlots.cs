/*
 * Plays a slot-machine reveal of a player order the caller has already decided. The three setup
 * methods fill the slot, overlay and label lists, then StartSlotsAnimation seeds per-slot timers
 * and icons and starts the loop sound. Update cycles each still-spinning slot through the colors
 * of that order and, on a separate timer, locks slots one at a time from first to last, showing
 * the final color and the player's name. After the last lock it re-enables the OK button and,
 * online, reports to the local online player; OnDisable clears the lists, so setup must be
 * repeated before reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerOrderRandomSlots : MonoBehaviour
{
  #region Public vars
  /// <summary>
  /// Random delay range between locking one slot and the next, x as minimum and y as maximum; the
  /// first slot instead always waits a fixed 1.5 seconds.
  /// </summary>
  public Vector2 TimeToSetSlot;
  public float TimeChange = 0.1f;
  #endregion

  #region Private vars
  private bool mIsSpinning = false;
  private List<NGameConstants.EPlayerColor> mPrecalculatedPlayerOrder;
  private List<UI2DSprite> mSlotUiSprites = null;
  private List<UI2DSprite> mDarkerUiSprites = null;
  private List<UILabel> mLabels = null;
  private List<NGameConstants.EPlayerColor> mIcons;
  private List<float> mTimers = null;
  private float mThisTimeToSetSlot = 0f;
  private float mTimerSetSlot = 0f;
  /// <summary>
  /// Count of locked slots; slot i keeps spinning while this is at most i, so slots lock strictly
  /// in index order.
  /// </summary>
  private int mSlotsAlreadySet = 0;
  #endregion

  #region Init
  void Awake()
  {
    mSlotUiSprites = new List<UI2DSprite>();
    mDarkerUiSprites = new List<UI2DSprite>();
    mLabels = new List<UILabel>();
    mIcons = new List<NGameConstants.EPlayerColor>();
    mTimers = new List<float>();
  }
  #endregion

  #region Slots setup
  /// <summary>
  /// Nulls are skipped and the rest keep argument order, so a null second argument shifts the third
  /// sprite to index 1. The number added sets how many slots animate, and the overlay and label
  /// lists need at least that many entries.
  /// </summary>
  public void SetSlotSprites(UI2DSprite aSlotUiSprite_1 = null, UI2DSprite aSlotUiSprite_2 = null, UI2DSprite aSlotUiSprite_3 = null, UI2DSprite aSlotUiSprite_4 = null)
  {
    mSlotUiSprites.Clear();

    if(aSlotUiSprite_1 != null)
    {
      mSlotUiSprites.Add(aSlotUiSprite_1);
    }
    if(aSlotUiSprite_2 != null)
    {
      mSlotUiSprites.Add(aSlotUiSprite_2);
    }
    if(aSlotUiSprite_3 != null)
    {
      mSlotUiSprites.Add(aSlotUiSprite_3);
    }
    if(aSlotUiSprite_4 != null)
    {
      mSlotUiSprites.Add(aSlotUiSprite_4);
    }
  }

  public void SetDarkerSprites(UI2DSprite aDarkerUiSprite_1 = null, UI2DSprite aDarkerUiSprite_2 = null, UI2DSprite aDarkerUiSprite_3 = null, UI2DSprite aDarkerUiSprite_4 = null)
  {
    mDarkerUiSprites.Clear();

    if(aDarkerUiSprite_1 != null)
    {
      mDarkerUiSprites.Add(aDarkerUiSprite_1);
    }
    if(aDarkerUiSprite_2 != null)
    {
      mDarkerUiSprites.Add(aDarkerUiSprite_2);
    }
    if(aDarkerUiSprite_3 != null)
    {
      mDarkerUiSprites.Add(aDarkerUiSprite_3);
    }
    if(aDarkerUiSprite_4 != null)
    {
      mDarkerUiSprites.Add(aDarkerUiSprite_4);
    }
  }

  public void SetLabels(UILabel aLabel_1 = null, UILabel aLabel_2 = null, UILabel aLabel_3 = null, UILabel aLabel_4 = null)
  {
    mLabels.Clear();

    if(aLabel_1 != null)
    {
      mLabels.Add(aLabel_1);
    }
    if(aLabel_2 != null)
    {
      mLabels.Add(aLabel_2);
    }
    if(aLabel_3 != null)
    {
      mLabels.Add(aLabel_3);
    }
    if(aLabel_4 != null)
    {
      mLabels.Add(aLabel_4);
    }
  }
  #endregion

  #region Main
  /// <summary>
  /// Returns early if any list is empty, as after OnDisable. Slots 0 and 1 are always seeded, so
  /// the order needs at least two entries and one per animated slot.
  /// </summary>
  public void StartSlotsAnimation(List<NGameConstants.EPlayerColor> aPrecalculatedPlayerOrder)
  {
    if((mSlotUiSprites.Count <= 0) || (mDarkerUiSprites.Count <= 0) || (mLabels.Count <= 0))
    {
      GeneralManager.Instance.LogToFileOrConsole("Uninitialized slot sprites!", true, false);
      return;
    }

    mIsSpinning = true;
    mPrecalculatedPlayerOrder = aPrecalculatedPlayerOrder;
    for(int i = 0; i < mDarkerUiSprites.Count; ++i)
    {
      mDarkerUiSprites[i].enabled = true;
    }
    for(int i = 0; i < mLabels.Count; ++i)
    {
      mLabels[i].gameObject.SetActive(false);
    }

    mTimers.Clear();
    mIcons.Clear();

    // On a mismatch nothing spins, but the online report and OK button are still issued so the
    // flow can move on.
    if(aPrecalculatedPlayerOrder.Count != GameManager.Instance.ActivePlayers.Count)
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR! Player number mismatch! " + aPrecalculatedPlayerOrder.Count + " vs " + GameManager.Instance.ActivePlayers.Count, true, false);

      mIsSpinning = false;

      if(GeneralManager.Instance.IsInOnlineMode)
      {
        GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
      }

      MapNavigation.Instance.PlayerOrderRandom_OkButtonGO.SetActive(true);
      return;
    }

    mTimers.Add(0f);
    mIcons.Add(aPrecalculatedPlayerOrder[0]);
    UpdateIconSprite(0);

    // Start timers are staggered by thirds of TimeChange so slots flip at different moments; with
    // TimeChange 0.1, slot 1 starts near 0.033 and first flips after about 0.067 seconds.
    mTimers.Add(TimeChange * 0.333f);
    mIcons.Add(aPrecalculatedPlayerOrder[1]);
    UpdateIconSprite(1);

    if(mSlotUiSprites.Count >= 3)
    {
      mTimers.Add(TimeChange * 0.666f);
      mIcons.Add(aPrecalculatedPlayerOrder[2]);
      UpdateIconSprite(2);
    }
    if(mSlotUiSprites.Count >= 4)
    {
      mTimers.Add(TimeChange);
      mIcons.Add(aPrecalculatedPlayerOrder[3]);
      UpdateIconSprite(3);
    }
    mTimerSetSlot = 0f;
    mThisTimeToSetSlot = 1.5f;
    mSlotsAlreadySet = 0;

    AudioController.Play("Game_Slots_loop");
  }

  void Update()
  {
    if(mIsSpinning)
    {
      if(mSlotsAlreadySet < 1)
      {
        mTimers[0] += Time.deltaTime;
        if(mTimers[0] > TimeChange)
        {
          // Subtracting instead of zeroing keeps leftover time, so the average flip period stays
          // TimeChange despite uneven frames.
          mTimers[0] -= TimeChange;
          mIcons[0] = GetDifferentIconIndex(mIcons[0]);
          UpdateIconSprite(0);
        }
      }
      if(mSlotsAlreadySet < 2)
      {
        mTimers[1] += Time.deltaTime;
        if(mTimers[1] > TimeChange)
        {
          mTimers[1] -= TimeChange;
          mIcons[1] = GetDifferentIconIndex(mIcons[1]);
          UpdateIconSprite(1);
        }
      }
      if((mSlotsAlreadySet < 3) && (mSlotUiSprites.Count >= 3))
      {
        mTimers[2] += Time.deltaTime;
        if(mTimers[2] > TimeChange)
        {
          mTimers[2] -= TimeChange;
          mIcons[2] = GetDifferentIconIndex(mIcons[2]);
          UpdateIconSprite(2);
        }
      }
      if((mSlotsAlreadySet < 4) && (mSlotUiSprites.Count >= 4))
      {
        mTimers[3] += Time.deltaTime;
        if(mTimers[3] > TimeChange)
        {
          mTimers[3] -= TimeChange;
          mIcons[3] = GetDifferentIconIndex(mIcons[3]);
          UpdateIconSprite(3);
        }
      }

      mTimerSetSlot += Time.deltaTime;
      // mSlotsAlreadySet - 1 is the slot just locked: its overlay is removed and its icon forced
      // to the final color from the order, wherever the cycle had reached.
      if(mTimerSetSlot >= mThisTimeToSetSlot)
      {
        ++mSlotsAlreadySet;
        mDarkerUiSprites[mSlotsAlreadySet - 1].enabled = false;
        mIcons[mSlotsAlreadySet - 1] = mPrecalculatedPlayerOrder[mSlotsAlreadySet - 1];
        UpdateIconSprite(mSlotsAlreadySet - 1);
        mLabels[mSlotsAlreadySet - 1].gameObject.SetActive(true);
        mLabels[mSlotsAlreadySet - 1].text = NGameConstants.GameConstants.GetColorTagForPlayer(mPrecalculatedPlayerOrder[mSlotsAlreadySet - 1])
          + GameManager.Instance.GetPlayerNameByColor(mPrecalculatedPlayerOrder[mSlotsAlreadySet - 1]) + "[-]";

        // Spinning ends when the locked count reaches the number of slot sprites.
        if(mSlotsAlreadySet >= mSlotUiSprites.Count)
        {
          mIsSpinning = false;

          if(GeneralManager.Instance.IsInOnlineMode)
          {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
          }

          MapNavigation.Instance.PlayerOrderRandom_OkButtonGO.SetActive(true);

          AudioController.Stop("Game_Slots_loop");
          AudioController.Play("Game_Slots_end");
        }
        else
        {
          mThisTimeToSetSlot = Random.Range(TimeToSetSlot[0], TimeToSetSlot[1]);
          mTimerSetSlot = 0f;
        }
      }
    }
  }

  void UpdateIconSprite(int aPlayer)
  {
    switch(mIcons[aPlayer])
    {
      case NGameConstants.EPlayerColor.Blue:      mSlotUiSprites[aPlayer].sprite2D = MapNavigation.Instance.PlayerIconBorderBlue; break;
      case NGameConstants.EPlayerColor.Green:     mSlotUiSprites[aPlayer].sprite2D = MapNavigation.Instance.PlayerIconBorderGreen; break;
      case NGameConstants.EPlayerColor.Red:       mSlotUiSprites[aPlayer].sprite2D = MapNavigation.Instance.PlayerIconBorderRed; break;
      case NGameConstants.EPlayerColor.Yellow:    mSlotUiSprites[aPlayer].sprite2D = MapNavigation.Instance.PlayerIconBorderYellow; break;
    }
  }

  /// <summary>
  /// Returns the color after the given one in the precalculated order, wrapping at the end; with
  /// Red, Blue, Green, Green gives (2 + 1) % 3 = 0, Red. Only colors in that order ever appear.
  /// </summary>
  NGameConstants.EPlayerColor GetDifferentIconIndex(NGameConstants.EPlayerColor aCurrentColor)
  {
    return mPrecalculatedPlayerOrder[(mPrecalculatedPlayerOrder.IndexOf(aCurrentColor) + 1) % mPrecalculatedPlayerOrder.Count];
  }
  #endregion

  #region Callback
  /// <summary>
  /// The loop sound is stopped only if interrupted mid-spin. Cleared lists make StartSlotsAnimation
  /// return early until setup runs again.
  /// </summary>
  void OnDisable()
  {
    if(mIsSpinning)
    {
      mIsSpinning = false;
      AudioController.Stop("Game_Slots_loop");
    }
    mSlotUiSprites.Clear();
    mDarkerUiSprites.Clear();
    mLabels.Clear();
  }
  #endregion
}
