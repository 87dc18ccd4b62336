/*
 * Runs the transition between global turns and keeps per-game history for achievements and
 * endings. CoNewGlobalTurnCallback fades the screen and advances mTurnRoadmapForIconsIndex. It
 * then rebuilds the static cheat-sheet roadmap, starts the animated roadmap coroutine, plays the
 * turn bubble, resets turn state through NewGlobalTurnLogic, and hands control to CoNewPlayerTurn.
 * Both roadmap builders read the same icon list and index, so the index must be advanced before
 * either runs. Played events are kept in three parallel lists that the achievement checks read
 * back. The ending coroutine polls mThisChosenEnding, which is filled either locally or by the
 * online callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using System;
using System.Runtime.InteropServices;

public partial class GameManager : MonoBehaviour
{
    #region TURNS LOGIC

    /// <summary>
    /// The waits add up to 5.5 seconds: 1 + 0.5 + 1 + 2 + 0.5 + 0.5. Turn data is reset only after
    /// the fade toward full alpha has begun and the bubble is moving, so the changes happen behind
    /// the fader. The first player's turn starts only after the fade back out has been requested.
    /// </summary>
    private IEnumerator CoNewGlobalTurnCallback(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        yield return new WaitForSeconds(1.0f); //Wait for the round end text the last player was watching to disappear
        FaderManager.Instance.FadeToAlpha(1.0f, NGameConstants.GameConstants.FaderSpeed_NewGlobalTurnTotalFade, 0, 4);
        // Advancing the index before both roadmap builds makes each of them show the new turn as
        // the current entry.
        mTurnRoadmapForIconsIndex++;
        SetCheatSheetTurnRoadmap();
        StartCoroutine(CoManageTurnRoadmap());
        yield return new WaitForSeconds(0.5f);

        //Bubble animation
        GlobalTimeTurnSprite.GetComponent<GlobalTurnTimeHelper>().SetTurn(mCurrentTurn + 1);
        // The bubble crosses from x = -1800 to x = 1800 at the reference sprite's height, and its
        // size is copied from the same reference.
        GlobalTimeTurnTween.from = new Vector3(-1800.0f, GlobalTurnSpriteReference.transform.localPosition.y, 0.0f);
        GlobalTimeTurnTween.to = new Vector3(1800.0f, GlobalTurnSpriteReference.transform.localPosition.y, 0.0f);
        GlobalTimeTurnTween.enabled = true;
        GlobalTimeTurnTween.ResetAndPlayForward();
        GlobalTimeTurnSprite.height = GlobalTurnSpriteReference.height;
        GlobalTimeTurnSprite.width = GlobalTurnSpriteReference.width;
        GlobalTimeTurnSprite.enabled = true;
        AudioController.Play("Game_NoticeTurn_in");
        yield return new WaitForSeconds(1.0f);
        // This runs about 1.5 seconds after the fade began, while the bubble is still on screen.
        NewGlobalTurnLogic(aPlayerNewOrder);
        MapNavigation.Instance.ResetGlobalTurn();
        BlurBackground.Instance.ForceImmediateDeactivateBuildTexture();
        AudioController.Play("Game_NewGlobalTurnTime");

        yield return new WaitForSeconds(2.0f);
        AudioController.Play("Game_NoticeTurn_out");

        // Two half-second waits give one second after the outro sound before the bubble is hidden.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.5f);

        GlobalTimeTurnSprite.enabled = false;
        FaderManager.Instance.FadeToAlpha(0, 1.5f, 0, 1);

        if (GeneralManager.Instance.UseBlurMode)
        {
            BlurBackground.Instance.DeactivateBlurTexture();
        }

        // Index 0 starts the first player in the newly set ActivePlayers order, after a 0.5 second
        // delay.
        StartCoroutine(CoNewPlayerTurn(0, 0.5f));
    }

    #region ROADMAPS

    /// <summary>
    /// Lays out and animates the turn roadmap. If the frame array is shorter than the icon list, it
    /// logs and stops after hiding every frame. Worked layout with width 1000 and 5 entries: cell
    /// 200, line width 44, frame width 180. Entries before the index are shown finished with their
    /// tweens sampled at 1. Later entries are sampled at 0. The entry at the index is then played
    /// from 0 to 1, so the current turn animates in.
    /// </summary>
    private IEnumerator CoManageTurnRoadmap()
    {
        for (var i = 0; i < mTurnRoadmapFrameSprites.Length; i++)
        {
            mTurnRoadmapFrameSprites[i].gameObject.SetActive(false);
        }

        if (mTurnRoadmapFrameSprites.Length < mTurnRoadmapForIcons.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("Not enough roadmap sprites!", false, true);
            yield break;
        }

        TurnRoadmapTweenA.ResetAndPlayForward();

        // Widths come from the distance between the two reference objects, so moving either
        // reference rescales the whole roadmap.
        var lRoadmapWidth = TurnRoadmapReferenceEnd.transform.localPosition.x - TurnRoadmapReferenceStart.transform.localPosition.x;

        var lCellWidth = lRoadmapWidth / mTurnRoadmapForIcons.Count;

        var lLineWidth = (int)(lCellWidth * 0.22f);
        var lFrameWidth = (int)(lCellWidth * 0.9f);

        //Adapt frame width by the number of turns
        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            mTurnRoadmapFrameSprites[i].gameObject.SetActive(true);
            mTurnRoadmapFrameSprites[i].width = lFrameWidth;

            // The current index itself is sampled at 0 so its forward tween, played near the end
            // of this coroutine, has something to animate.
            if (i >= mTurnRoadmapForIconsIndex)
            {
                mTurnRoadmap_FrameTweenC[i].Sample(0.0f, true);
                mTurnRoadmap_IconTweenC[i].Sample(0.0f, true);
                mTurnRoadmap_TimeTweenC[i].Sample(0.0f, true);
            }
            else
            {
                mTurnRoadmap_FrameTweenC[i].Sample(1.0f, true);
                mTurnRoadmap_IconTweenC[i].Sample(1.0f, true);
                mTurnRoadmap_TimeTweenC[i].Sample(1.0f, true);
            }
        }

        // Continuing the example, the first centre is start + 90 and the step is (1000 - 180) / 4
        // = 205. Centres land at +90, +295, +500, +705 and +910, so the last frame's right edge
        // meets the end reference.
        var lPosToUse = TurnRoadmapReferenceStart.transform.localPosition.x + (float)mTurnRoadmapFrameSprites[0].width * 0.5f;
        var lTurnStep = (lRoadmapWidth - mTurnRoadmapFrameSprites[0].width) / (mTurnRoadmapForIcons.Count - 1);

        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            mTurnRoadmapFrameSprites[i].transform.localPosition = new Vector3(lPosToUse, TurnRoadmapReferenceStart.transform.localPosition.y, 0.0f);

            lPosToUse += lTurnStep;
        }

        // Prom has no time-of-day sprite, so its time slot is cleared to null. A type not listed
        // here keeps whatever sprites the slot already had.
        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            switch (mTurnRoadmapForIcons[i])
            {
                case NGameConstants.ETurnRoadmapType.SchoolMorning:
                    {
                        mTurnRoadmapSprites[i].sprite2D = Turn_School;
                        mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Morning;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.SchoolEvening:
                    {
                        mTurnRoadmapSprites[i].sprite2D = Turn_School;
                        mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Evening;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.CafeteriaNoon:
                    {
                        mTurnRoadmapSprites[i].sprite2D = Turn_Cafeteria;
                        mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Noon;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.WeekendNight:
                    {
                        mTurnRoadmapSprites[i].sprite2D = Turn_Weekend;
                        mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Night;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.Prom:
                    {
                        mTurnRoadmapSprites[i].sprite2D = Turn_Prom;
                        mTurnRoadmapTimeSprites[i].sprite2D = null;
                        break;
                    }
            }



        }

        for (var i = 0; i < mTurnRoadmapForIcons.Count - 1; i++)
        {
            mTurnRoadmapTimeLinesSprites[i].gameObject.SetActive(true);
            mTurnRoadmapTimeLinesSprites[i].width = lLineWidth;

            if (i >= mTurnRoadmapForIconsIndex - 1)
            {
                mTurnRoadmap_LineTweenC[i].Sample(0.0f, true);
            }
            else
            {
                mTurnRoadmap_LineTweenC[i].Sample(1.0f, true);
            }
        }

        // Each line is centred between two consecutive active frames at frame i's height. This
        // runs before the vertical offsets below, so lines stay on the baseline while frames move.
        // The length check protects the i+1 access.
        for (var i = 0; i < mTurnRoadmapFrameSprites.Length; i++)
        {
            if (mTurnRoadmapFrameSprites[i].gameObject.activeInHierarchy && i < mTurnRoadmapFrameSprites.Length - 1 && mTurnRoadmapFrameSprites[i + 1].gameObject.activeInHierarchy)
            {
                var lOffsetPos = (mTurnRoadmapFrameSprites[i + 1].transform.localPosition.x - mTurnRoadmapFrameSprites[i].transform.localPosition.x) * 0.5f;

                mTurnRoadmapTimeLinesSprites[i].transform.localPosition = new Vector3(mTurnRoadmapFrameSprites[i].transform.localPosition.x + lOffsetPos, mTurnRoadmapFrameSprites[i].transform.localPosition.y, 0.0f);
            }
        }

        // The vertical offset for frame i depends on the sprite name set on line i, as a fraction
        // of that line's height: Line1 down 1.38, Line2 up 0.35, Line3 down 0.63. Any other name
        // leaves the frame on the baseline. This loop runs to Count, so the last frame reads line
        // Count-1, which the connector loop never activates.
        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            switch (mTurnRoadmapTimeLinesSprites[i].sprite2D.name)
            {
                case "TurnRoadmap_Line1":
                    {
                        mTurnRoadmapFrameSprites[i].transform.localPosition -= Vector3.up * (float)mTurnRoadmapTimeLinesSprites[i].height * 1.38f;
                        break;
                    }
                case "TurnRoadmap_Line2":
                    {
                        mTurnRoadmapFrameSprites[i].transform.localPosition += Vector3.up * (float)mTurnRoadmapTimeLinesSprites[i].height * 0.35f;
                        break;
                    }
                case "TurnRoadmap_Line3":
                    {
                        mTurnRoadmapFrameSprites[i].transform.localPosition -= Vector3.up * (float)mTurnRoadmapTimeLinesSprites[i].height * 0.63f;
                        break;
                    }
            }
        }

        TurnRoadmapArrow.gameObject.SetActive(true);

        //Adapt arrow width by the number of turns
        TurnRoadmapArrow.width = (int)(lFrameWidth * 0.5f);
        // The arrow starts above the previous entry, clamped to entry 0. When the index is 0, the
        // start and target positions are the same frame.
        TurnRoadmapArrow.transform.localPosition = mTurnRoadmapFrameSprites[Mathf.Max(0, mTurnRoadmapForIconsIndex - 1)].transform.localPosition + Vector3.up * (float)mTurnRoadmapFrameSprites[Mathf.Max(0, mTurnRoadmapForIconsIndex - 1)].height * 0.75f;

        // The one-second pause lets the roadmap appear before the arrow moves on to the current
        // entry.
        yield return new WaitForSeconds(1.0f);

        mTurnArrowTweenP.from = TurnRoadmapArrow.transform.localPosition;
        // mTurnRoadmapForIconsIndex must be a valid index into the frame and tween arrays here,
        // since it is used without clamping.
        mTurnArrowTweenP.to = mTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].transform.localPosition + Vector3.up * (float)mTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].height * 0.75f;
        mTurnArrowTweenP.ResetAndPlayForward();

        mTurnRoadmap_FrameTweenC[mTurnRoadmapForIconsIndex].ResetAndPlayForward();
        mTurnRoadmap_IconTweenC[mTurnRoadmapForIconsIndex].ResetAndPlayForward();
        mTurnRoadmap_TimeTweenC[mTurnRoadmapForIconsIndex].ResetAndPlayForward();

        // The first entry has no incoming connector to animate.
        if (mTurnRoadmapForIconsIndex > 0)
        {
            mTurnRoadmap_LineTweenC[mTurnRoadmapForIconsIndex - 1].ResetAndPlayForward();
        }

        yield return new WaitForSeconds(2.0f);

        // After two seconds the roadmap is hidden by playing its show tween in reverse.
        TurnRoadmapTweenA.ResetAndPlayReverse();
    }

    #region CHEAT SHEETS

    /// <summary>
    /// Builds the static roadmap on the cheat sheet with the same widths, spacing, icons and
    /// vertical offsets as CoManageTurnRoadmap, but it runs at once with no tweens. Progress is
    /// shown by tint instead of animation. Entries after the index are grey at 0.62, while the
    /// current entry and all earlier ones are white. Lines from the index onward are grey.
    /// </summary>
    private void SetCheatSheetTurnRoadmap()
    {
        for (var i = 0; i < mCheatSheetTurnRoadmapFrameSprites.Length; i++)
        {
            mCheatSheetTurnRoadmapFrameSprites[i].gameObject.SetActive(false);
        }

        // Lines are hidden up front here as well, so connectors left over from a longer roadmap do
        // not stay visible.
        for (var i = 0; i < mCheatSheetTurnLinesSprites.Length; i++)
        {
            mCheatSheetTurnLinesSprites[i].gameObject.SetActive(false);
        }

        if (mCheatSheetTurnRoadmapFrameSprites.Length < mTurnRoadmapForIcons.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("Not enough roadmap sprites!", false, true);
            return;
        }

        var lRoadmapWidth = CheatSheetTurnRoadmapReferenceEnd.transform.localPosition.x - CheatSheetTurnRoadmapReferenceStart.transform.localPosition.x;

        var lCellWidth = lRoadmapWidth / mTurnRoadmapForIcons.Count;

        var lLineWidth = (int)(lCellWidth * 0.22f);
        var lFrameWidth = (int)(lCellWidth * 0.9f);

        //Adapt frame width by the number of turns
        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            mCheatSheetTurnRoadmapFrameSprites[i].gameObject.SetActive(true);
            mCheatSheetTurnRoadmapFrameSprites[i].width = lFrameWidth;

            // This uses > rather than >=, so unlike the animated roadmap the current entry is
            // already lit. Example with index 2: entries 0 to 2 are white and entries from 3 are
            // grey.
            if (i > mTurnRoadmapForIconsIndex)
            {
                mCheatSheetTurnRoadmapFrameSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1.0f);
                mCheatSheetTurnRoadmapSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1.0f);
                mCheatSheetTurnRoadmapTimeSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1.0f);
            }
            else
            {
                mCheatSheetTurnRoadmapFrameSprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                mCheatSheetTurnRoadmapSprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                mCheatSheetTurnRoadmapTimeSprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        var lPosToUse = CheatSheetTurnRoadmapReferenceStart.transform.localPosition.x + (float)mCheatSheetTurnRoadmapFrameSprites[0].width * 0.5f;
        var lTurnStep = (lRoadmapWidth - mCheatSheetTurnRoadmapFrameSprites[0].width) / (mTurnRoadmapForIcons.Count - 1);

        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            // Frames sit at the top of the first UIRoot with a 5-pixel margin. With activeHeight
            // 1080 and frame height 100, y = 540 - 50 - 5 = 485.
            mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition = new Vector3(lPosToUse, (UIRoot.list[0].activeHeight * 0.5f) - (mCheatSheetTurnRoadmapFrameSprites[i].height * 0.5f) - 5.0f, 0.0f);

            lPosToUse += lTurnStep;
        }

        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            switch (mTurnRoadmapForIcons[i])
            {
                case NGameConstants.ETurnRoadmapType.SchoolMorning:
                    {
                        mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_School;
                        mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Morning;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.SchoolEvening:
                    {
                        mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_School;
                        mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Evening;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.CafeteriaNoon:
                    {
                        mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_Cafeteria;
                        mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Noon;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.WeekendNight:
                    {
                        mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_Weekend;
                        mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Night;
                        break;
                    }
                case NGameConstants.ETurnRoadmapType.Prom:
                    {
                        mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_Prom;
                        mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = null;
                        break;
                    }
            }
        }

        for (var i = 0; i < mTurnRoadmapForIcons.Count - 1; i++)
        {
            mCheatSheetTurnLinesSprites[i].gameObject.SetActive(true);
            mCheatSheetTurnLinesSprites[i].width = lLineWidth;

            if (i >= mTurnRoadmapForIconsIndex)
            {
                mCheatSheetTurnLinesSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1.0f);
            }
            else
            {
                mCheatSheetTurnLinesSprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        for (var i = 0; i < mCheatSheetTurnRoadmapFrameSprites.Length; i++)
        {
            if (mCheatSheetTurnRoadmapFrameSprites[i].gameObject.activeInHierarchy && i < mCheatSheetTurnRoadmapFrameSprites.Length - 1 && mCheatSheetTurnRoadmapFrameSprites[i + 1].gameObject.activeInHierarchy)
            {
                var lOffsetPos = (mCheatSheetTurnRoadmapFrameSprites[i + 1].transform.localPosition.x - mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition.x) * 0.5f;

                mCheatSheetTurnLinesSprites[i].transform.localPosition = new Vector3(mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition.x + lOffsetPos, mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition.y, 0.0f);
            }
        }

        // This reads line sprite names in the same way as the animated roadmap, so both views
        // stagger their frames identically.
        for (var i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            switch (mCheatSheetTurnLinesSprites[i].sprite2D.name)
            {
                case "TurnRoadmap_Line1":
                    {
                        mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition -= Vector3.up * (float)mCheatSheetTurnLinesSprites[i].height * 1.38f;
                        break;
                    }
                case "TurnRoadmap_Line2":
                    {
                        mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition += Vector3.up * (float)mCheatSheetTurnLinesSprites[i].height * 0.35f;
                        break;
                    }
                case "TurnRoadmap_Line3":
                    {
                        mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition -= Vector3.up * (float)mCheatSheetTurnLinesSprites[i].height * 0.63f;
                        break;
                    }
            }
        }

        //Adapt arrow width by the number of turns
        CheatSheetTurnRoadmapArrow.width = (int)(lFrameWidth * 0.5f);
        // The arrow sits below the current frame at 0.72 of its height, with no clamping of the
        // index.
        CheatSheetTurnRoadmapArrow.transform.localPosition = mCheatSheetTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].transform.localPosition - Vector3.up * (float)mCheatSheetTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].height * 0.72f;
    }

    #endregion

    #endregion
    #endregion

    #region TURN TYPES LOGIC

    /// <summary>
    /// Resets per-turn state at the start of a global turn. mCurrentTurnType is read here but not
    /// changed, so the cafeteria branches clean up after the turn type that was in effect when this
    /// was called.
    /// </summary>
    private void NewGlobalTurnLogic(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        GeneralManager.Instance.PlayRandomInGameMusicSong();

        MapNavigation.Instance.ShowPlayerIcons();

        #region CLEAN COMMON LOGIC FOR THE BEGGINING OF ROUND TYPES (some will be particularized later)

        mPlayersCurrentLocation.Clear();

        #region TURN TYPES (clean, save previous data...)

        ///////// IN THE CAFETERIA /////////
        if (mCurrentTurnType == NGameConstants.ETurnType.Cafeteria)
        {
            #region CLEAR ALL CAFETERIA DATA

            mAllCharactersInCafeteriaTables.Clear();
            mCharactersPerCafeteriaTable.Clear();

            for (var i = 0; i < mNpcsIconsCafeteria.Count; i++)
            {
                // Each icon object is destroyed before the list is cleared, so no references to
                // the destroyed objects remain in the list.
                Destroy(mNpcsIconsCafeteria[i]);
            }

            mNpcsIconsCafeteria.Clear();

            #endregion
        }
        ///////// IN THE CAFETERIA /////////

        #endregion

        #endregion

        //Update the number of turns -1 (so it begins in turn 0)
        mCurrentTurn++;

        #region CAFETERIA RESET

        if (GeneralManager.Instance.IsInOnlineMode && mCurrentTurnType == NGameConstants.ETurnType.Cafeteria)
        {
            // Stopping by string only affects a coroutine that was started through the string
            // overload of StartCoroutine.
            StopCoroutine("CoAskServerForCafeteriaData");
            mAskingServerForCafeteriaData = false;

            // The table event fields go back to -1 and the string fields to empty, ready for fresh
            // server data next cafeteria turn.
            mSavedTable1Event = -1;
            mSavedTable2Event = -1;
            mSavedTable3Event = -1;
            mSavedTable4Event = -1;
            mSavedTable5Event = -1;

            mSavedStringList_SpeakersPerTable = "";
            mSavedStringList_SpeakersPerTableSeats = "";

            mSavedShopCafeteriaTableThisTurn = -1;
            mSavedShopCafeteriaSeat = -1;

            mSavedFreeLocationTable1 = "";
            mSavedFreeLocationTable2 = "";
            mSavedFreeLocationTable3 = "";
            mSavedFreeLocationTable4 = "";
            mSavedFreeLocationTable5 = "";

            mSavedNarratorPlotlineUnlocked = false;
        }

        #endregion

        #region CURRENT GAME PLAYER ORDER IS EQUAL TO THE NEW ONE SENT BY SERVER

        // Only the first aPlayerNewOrder.Count slots are overwritten, so ActivePlayers must be at
        // least that long. Any later slots keep their old colours.
        for (var i = 0; i < aPlayerNewOrder.Count; i++)
        {
            ActivePlayers[i] = aPlayerNewOrder[i];
        }

        #endregion

        //Inform the StatsManager about this global turn
        StatsManager.Instance.SetOrderAndReset(ActivePlayers);

        //Unique to the map (common things will be inside MapNavigation.Instance function)
        MapNavigation.Instance.ResetNewGlobalTurnStuff();

        //Update turn
        StatsManager.Instance.SetTurn(mCurrentTurn);
    }

    #endregion

    #region PLAYED EVENTS DATA

    /// <summary>
    /// Records the event in three parallel lists that share one index per record. It then updates a
    /// per-player counter toward the cafeteria achievement, and on the last turn it checks
    /// achievements over the whole history.
    /// </summary>
    public void SetEventPlayedForCurrentPlayer(int aEventIndex, NGameConstants.EEventChoiceSelected aChoice)
    {
        mPlayersEventsPlayed_Player.Add(CurrentPlayerColor);
        mPlayersEventsPlayed_Event.Add(aEventIndex);
        mPlayersEventsPlayed_Choice.Add(aChoice);

        #region IF EVENT IS CAFETERIA AND HAS ONE LINE DEDICATED TO A LIST OF NPCS, CHECK OUTCAST ACHIEVEMENT

        if (EventManager.Instance.EventsToUseRuntime[aEventIndex].EventType == NGameConstants.EEventType.Cafeteria)
        {
            //Check if any minor appears in this event
            var lPeopleInLine = EventManager.Instance.GetAllSpeakersForEvent(aEventIndex, true);
            if (lPeopleInLine.Count == 1)
            {

                var lAlreadyFound = false;

                for (var i = 0; i < NGameConstants.GameConstants.GetMinorNpcs().Length; i++)
                {
                    if (NGameConstants.GameConstants.GetMinorNpcs()[i] == lPeopleInLine[0])
                    {
                        lAlreadyFound = true;
                        break;
                    }
                }

                if (lAlreadyFound)
                {

                    if (mPlayersCafeteriaNpcCount.ContainsKey(CurrentPlayerColor))
                    {
                        mPlayersCafeteriaNpcCount[CurrentPlayerColor]++;
                    }
                    else
                    {
                        mPlayersCafeteriaNpcCount.Add(CurrentPlayerColor, 1);
                    }

                    //If for this player this case has happened a lot, award an achievement
                    if (mPlayersCafeteriaNpcCount[CurrentPlayerColor] >= TurnsCount / 3)
                    {
                        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.OUTCAST);
                    }
                }
            }
        }

        #endregion

        #region OTHERS SPECIFIC ACHIEVEMENTS

        //If it's the last turn, check if we can award achievements that depend on all the history of events of the game
        if (mCurrentTurn == Instance.TurnsCount - 1)
        {
            for (var i = 0; i < ActivePlayers.Count; i++)
            {
                // Only the entry matching the current player is evaluated, and each player is
                // judged when they play an event on the last turn.
                if (ActivePlayers[i] == CurrentPlayerColor)
                {
                    var lPerfect = true;
                    var lTerrible = true;

                    // Perfect means none of this player's choices failed. Terrible means no
                    // success was chosen in any non-cafeteria event. A player with no recorded
                    // events passes both, and Perfect is checked first.
                    for (var j = 0; j < mPlayersEventsPlayed_Event.Count; j++)
                    {
                        if (mPlayersEventsPlayed_Player[j] == ActivePlayers[i])
                        {
                            if (mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option1Failure || mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option2Failure)
                            {
                                lPerfect = false;
                            }

                            if (EventManager.Instance.EventsToUseRuntime[mPlayersEventsPlayed_Event[j]].EventType != NGameConstants.EEventType.Cafeteria)
                            {
                                if (mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option1Success || mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option2Success)
                                {
                                    lTerrible = false;
                                }
                            }

                        }
                    }

                    if (lPerfect)
                    {
                        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.TRUE_TO_YOURSELF);
                    }
                    else if (lTerrible)
                    {
                        AchievementsWrapper.SetAchievement(NGameConstants.EAchievement.THE_WORST);
                    }


                }
            }
        }
        #endregion
    }

    #endregion

    #region UNSUCCESFULL SHOP VISITS

    /// <summary>
    /// Counts failed shop visits per player until StopManagingUnsuccesfullShopVisits sets the flag.
    /// After that, registrations are ignored and reads return 0 whatever was stored. Nothing in
    /// these methods clears the flag.
    /// </summary>
    public void RegisterUnsuccesfullShopVisitForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        if (mUnsuccesfullShopVisitsFulfilled)
        {
            return;
        }

        int lAmount;
        // The first visit for a player adds the entry with 1, and later visits add one to the
        // stored value.
        if (mNumberOfUnsuccesfulShopVisits.TryGetValue(aPlayer, out lAmount))
        {
            mNumberOfUnsuccesfulShopVisits[aPlayer] = lAmount + 1;
        }
        else
        {
            mNumberOfUnsuccesfulShopVisits.Add(aPlayer, 1);
        }
    }

    public int GetUnsuccesfullShopVisitsForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        if (mUnsuccesfullShopVisitsFulfilled)
        {
            return 0;
        }

        int lOutput;
        if (mNumberOfUnsuccesfulShopVisits.TryGetValue(aPlayer, out lOutput))
        {
            return lOutput;
        }

        return 0;
    }

    public void StopManagingUnsuccesfullShopVisits()
    {
        mUnsuccesfullShopVisitsFulfilled = true;
    }

    public bool IsUnsuccesfullShopVisitsFulfilled()
    {
        return mUnsuccesfullShopVisitsFulfilled;
    }

    #endregion

    #region PLAYER ENDINGS (1 PER PLAYER)

    /// <summary>
    /// Asks for the player's ending and waits, one frame at a time, until mThisChosenEnding leaves
    /// -1. Offline, the value is set during the call. Online, it arrives later through
    /// OnlineSetChosenEnding. The first six characters of the event name are dropped to get the
    /// ending name, which is then compared case-insensitively against the secret ending conditions.
    /// </summary>
    private IEnumerator CoManageEndingForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        ChooseEndingForPlayer(aPlayer);

        while (mThisChosenEnding == -1)
        {
            yield return null;
        }

        var lEndingName = EventManager.Instance.EventsToUseRuntime[mThisChosenEnding].EventName.Substring(6);

        // An ending that matches no condition keeps these defaults: expansion Vanilla and
        // registered as a non-mod ending.
        var lSecretEndingExpansion = NGameConstants.EExpansionActive.Vanilla;
        var lIsModEnding = false;
        for (var i = 0; i < EventManager.Instance.SecretEndingsConditionsToUseRuntime.Length; i++)
        {
            if (lEndingName.ToUpper() == EventManager.Instance.SecretEndingsConditionsToUseRuntime[i].cSecretEndingName.ToUpper())
            {
                lSecretEndingExpansion = EventManager.Instance.SecretEndingsConditionsToUseRuntime[i].cExpansion;
                lIsModEnding = EventManager.Instance.IsIndexModEnding(i);
                break;
            }
        }

        if (!lIsModEnding)
        {
            GeneralManager.Instance.RegisterProgress_SecretEnding(lEndingName,
                mProgressSecretEndingLover,
                lSecretEndingExpansion);
        }
        else
        {
            // For mod endings, the text before the first underscore is passed as the second
            // argument. A mod ending name without an underscore would make this Substring throw.
            GeneralManager.Instance.RegisterProgress_ModSecretEnding(lEndingName, lEndingName.Substring(0, lEndingName.IndexOf('_')));
        }

        EventManager.Instance.StartEvent(mThisChosenEnding);
        // The value goes back to -1 so the next call waits for a new choice instead of reusing
        // this one.
        mThisChosenEnding = -1;

        AudioController.Play("Game_AskToPromTension");
    }

    /// <summary>
    /// Online, the request carries this machine's network guid, and the answer comes back through
    /// OnlineSetChosenEnding. Otherwise the ending is looked up directly from the local tables.
    /// </summary>
    private void ChooseEndingForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseEndingForPlayer(Network.player.guid, aPlayer);
        }
        else
        {
            //Logic to obtain your ending (Online case, the server will have to give you the index)
            var lSecretEndingLover = string.Empty;
            mThisChosenEnding = GetEndingForPlayer(aPlayer, out lSecretEndingLover);
            mProgressSecretEndingLover = lSecretEndingLover;
        }
    }

    public void OnlineSetChosenEnding(int aEventChosenByServer, string aSecretEndingLover)
    {
        mThisChosenEnding = aEventChosenByServer;
        mProgressSecretEndingLover = aSecretEndingLover;
    }

    #endregion

    #region PUBLIC LOGIC

    /// <summary>
    /// Returns the stored ending index for the player and sets the lover name from
    /// mSecretEndingsNpcs when the table exists. A failed TryGetValue leaves the string at its
    /// default, so it is set back to empty.
    /// </summary>
    public int GetEndingForPlayer(NGameConstants.EPlayerColor aPlayer, out string aSecretEndingLover)
    {
        aSecretEndingLover = string.Empty;
        int lOuput;
        if (mPlayersEndings.TryGetValue(aPlayer, out lOuput))
        {
            if (mSecretEndingsNpcs != null && !mSecretEndingsNpcs.TryGetValue(aPlayer, out aSecretEndingLover))
            {
                aSecretEndingLover = string.Empty;
            }

            return lOuput;
        }

        // A player with no stored ending is logged, and the index one past LastStandardEvent is
        // returned instead.
        GeneralManager.Instance.LogToFileOrConsole("ERROR! Ending not found for player " + aPlayer, true, false);
        return EventManager.Instance.LastStandardEvent + 1;
    }

    #endregion
}
