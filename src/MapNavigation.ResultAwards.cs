/*
 * Builds the end-of-game results screen and drives per-frame map input and icon motion for the
 * navigation scene. Award lines are pulled from EventManager's award table, filtered by type or
 * character, taken in the current language, run through the tag processor and stripped of one
 * trailing period. OnlineSetChosenResultAwards then puts the chosen lines and stickers on the
 * results labels. CoWaitAndAnimateResults and Update share the mAuxResultTimer_* fields: the
 * coroutine arms a counter with Results_StartTimerLabel and waits until Update, running in
 * ResultsPage mode, counts the label up and clears the active flag. Update also sends the advance
 * key to the shop and challenge text, turns map clicks into sign clicks, and eases the current
 * player's icon toward the spot stored by SetDesiredPlayerIconPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class MapNavigation : MonoBehaviour
{
    // Called from Rpc
    public void OnlineSetChosenResultAwards(NGameConstants.EPlayerColor aPlayer, string aPlayerAward, string aNpc, string aNpcAward)
    {
        // Set Player sticker
        Results_PlayerAwardName.text = GameManager.Instance.GetPlayerNameByColor(aPlayer);
        // Picks the sticker by player color; a color outside these four cases leaves the previous
        // sprite in place.
        switch (aPlayer)
        {
            case NGameConstants.EPlayerColor.Blue:
                Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Blue;
                break;
            case NGameConstants.EPlayerColor.Green:
                Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Green;
                break;
            case NGameConstants.EPlayerColor.Red:
                Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Red;
                break;
            case NGameConstants.EPlayerColor.Yellow:
                Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Yellow;
                break;
        }

        // If the npc line is a quote, adorn the speaker's name
        string auxNpcQuoted = String.Empty;
        // An empty award skips the check, so the first-character read below only happens on a
        // non-empty line. Only a line starting with a double quote gets a suffix, and a language
        // other than the two listed leaves the suffix empty, so just the bare name is shown.
        if (aNpcAward != String.Empty)
        {
            if (aNpcAward[0] == '"')
            {
                switch(GeneralManager.Instance.GameLanguage)
                {
                    case NGameConstants.ELanguage.English:
                        auxNpcQuoted = "'s quote:";
                        break;
                    case NGameConstants.ELanguage.Chinese:
                        auxNpcQuoted = "说过:";
                        break;
                }
            }
        }

        Results_PlayerAwardText.text = aPlayerAward;

        // Set npc sticker
        String auxCharacterNameForced = aNpc.Substring(0, 1) + aNpc.Substring(1).ToLower();     // All letters to lowercase except the initial one
        // Normalizes the upper-case key before the localized lookup, e.g. "CALCULESTER" becomes
        // "Calculester"; the quote suffix from above is appended after the localized name.
        string npcDisplayName = NGameConstants.GameConstants.GetCharacterNameInLanguage(GeneralManager.Instance.GameLanguage, auxCharacterNameForced);
        Results_NpcAwardName.text = npcDisplayName + auxNpcQuoted;

        // The sticker switch uses the raw upper-case key, not the normalized name; a key that
        // matches no case leaves the NPC sprite unchanged.
        switch (aNpc)
        {
            case "DAMIEN":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Damien;
                break;
            case "POLLY":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Polly;
                break;
            case "SCOTT":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Scott;
                break;
            case "VERA":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Vera;
                break;
            case "MIRANDA":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Miranda;
                break;
            case "LIAM":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Liam;
                break;
            case "ZOE":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Zoe;
                break;
            case "CALCULESTER":
                Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Calculester;
                break;
        }

        Results_NpcAwardText.text = aNpcAward;
    }

    /// <summary>
    /// Scans stat indices 0 through 5 for the player's largest value. The strict greater-than means
    /// a tie keeps the lower index, and if every value is 0 or less the result stays Money.
    /// Example: values 3, 7, 7, 2, 0, 1 give index 1 with value 7.
    /// </summary>
    private NGameConstants.EStat GetPlayerHighestStat(NGameConstants.EPlayerColor aPlayer)
    {
        NGameConstants.EStat output = NGameConstants.EStat.Money;
        int highestValue = 0;

        int statsCount = 5;
        for (int i = 0; i <= statsCount; ++i)
        {
            if (StatsManager.Instance.GetStatInt(aPlayer, (NGameConstants.EStat)i) > highestValue)
            {
                highestValue = StatsManager.Instance.GetStatInt(aPlayer, (NGameConstants.EStat)i);
                output = (NGameConstants.EStat)i;
            }
        }

        return output;
    }

    /// <summary>
    /// Returns true only when aPlayer alone holds the highest value of aStat among active players
    /// and that value is above 5. The loop tracks a running maximum: a higher value sets the flag
    /// and the leader, an equal value clears the flag, and a later higher value sets it again.
    /// Example: 8 then 6 keeps the first player; 7 then 7 gives false; 6 then 9 hands the lead to
    /// the second player.
    /// </summary>
    private bool HasPlayerMaxStat(NGameConstants.EPlayerColor aPlayer, NGameConstants.EStat aStat)
    {
        bool output = false;

        NGameConstants.EPlayerColor maxPlayer = NGameConstants.EPlayerColor.Blue;
        int highestValue = 5;

        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; ++i)
        {
            if (StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], aStat) > highestValue)
            {
                output = true;
                highestValue = StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], aStat);
                maxPlayer = GameManager.Instance.ActivePlayers[i];
            }
            else if (StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], aStat) == highestValue)
            {
                output = false;
            }
        }

        // maxPlayer starts as Blue, but the flag can only be true after the loop has assigned a
        // leader, so the Blue default never decides a true result on its own.
        return output && maxPlayer == aPlayer;
    }

    /// <summary>
    /// Returns the first award with no related character whose type is "MOST_" plus the upper-cased
    /// stat name; EStat.Money, for example, looks for "MOST_MONEY". Only indices below
    /// GetAwardIndexLimitToCheck are scanned. The line is taken in the current language,
    /// tag-processed for aPlayer and loses one trailing period. No match gives an empty string.
    /// </summary>
    private string GetMaxStatPlayerAwardLine(NGameConstants.EPlayerColor aPlayer, NGameConstants.EStat aStat)
    {
        string auxStatTitle = aStat.ToString().ToUpper();

        for (int i = 0; i < EventManager.Instance.GetAwardIndexLimitToCheck(); ++i)
        {
            if (EventManager.Instance.Awards[i].CharacterRelated == string.Empty && EventManager.Instance.Awards[i].AwardType == "MOST_" + auxStatTitle)
            {
                string output = EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage];
                // The ref call rewrites output in place, so the trailing-period check below sees
                // the processed text, not the raw table line.
                EventManager.Instance.ProcessTextTagsPatterns(ref output, true, aPlayer);

                // Remove any dot at the end of the phrase
                if (output[output.Length - 1] == '.')
                {
                    output = output.Substring(0, output.Length - 1);
                }

                return output;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same lookup as the stat line but for the fixed type "PROM_ALONE"; the first match within the
    /// index limit wins, and any later award of that type is never used.
    /// </summary>
    private string GetAlonePlayerAwardLine(NGameConstants.EPlayerColor aPlayer)
    {
        for (int i = 0; i < EventManager.Instance.GetAwardIndexLimitToCheck(); ++i)
        {
            if (EventManager.Instance.Awards[i].CharacterRelated == string.Empty && EventManager.Instance.Awards[i].AwardType == "PROM_ALONE")
            {
                string output = EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage];
                EventManager.Instance.ProcessTextTagsPatterns(ref output, true, aPlayer);

                // Remove any dot at the end of the phrase
                if (output[output.Length - 1] == '.')
                {
                    output = output.Substring(0, output.Length - 1);
                }

                return output;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Collects every character-free award of type "RANDOM" within the index limit and picks one
    /// uniformly. Random.Range with int arguments excludes the upper bound, so 3 matches give index
    /// 0, 1 or 2. Tags are processed only on the picked line.
    /// </summary>
    private string GetRandomPlayerAwardLine(NGameConstants.EPlayerColor aPlayer)
    {
        List<string> auxAwardLines = new List<string>();
        for (int i = 0; i < EventManager.Instance.GetAwardIndexLimitToCheck(); ++i)
        {
            if (EventManager.Instance.Awards[i].CharacterRelated == string.Empty && EventManager.Instance.Awards[i].AwardType == "RANDOM")
            {
                auxAwardLines.Add(EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage]);
            }
        }

        if (auxAwardLines.Count > 0)
        {
            string output = auxAwardLines[UnityEngine.Random.Range(0, auxAwardLines.Count)];
            EventManager.Instance.ProcessTextTagsPatterns(ref output, true, aPlayer);

            // Remove any dot at the end of the phrase
            if (output[output.Length - 1] == '.')
            {
                output = output.Substring(0, output.Length - 1);
            }

            return output;
        }

        return string.Empty;
    }

    /// <summary>
    /// Gathers awards whose CharacterRelated equals the NPC key exactly, so the key has to match
    /// the table's casing. The tag processor gets false and a fixed Blue color here instead of any
    /// player's color.
    /// </summary>
    private string GetNpcAwardLine(string aNpc)
    {
        List<string> auxAwardLines = new List<string>();
        for (int i = 0; i < EventManager.Instance.GetAwardIndexLimitToCheck(); ++i)
        {
            if (EventManager.Instance.Awards[i].CharacterRelated == aNpc)
            {
                auxAwardLines.Add(EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage]);
            }
        }

        if (auxAwardLines.Count > 0)
        {
            string output = auxAwardLines[UnityEngine.Random.Range(0, auxAwardLines.Count)];
            EventManager.Instance.ProcessTextTagsPatterns(ref output, false, NGameConstants.EPlayerColor.Blue);

            // Remove any dot at the end of the phrase
            if (output[output.Length - 1] == '.')
            {
                output = output.Substring(0, output.Length - 1);
            }

            return output;
        }

        return string.Empty;
    }

    // ##### Results

    IEnumerator CoWaitAndAnimateResults(float aDelay, int aSeenSecretEndings, int aTotalSecretEndings, int aSeenEvents, int aTotalEvents, int aSeenOutcomes, int aTotalOutcomes)
    {
        // Plays up to six counters one after another. Each block starts a timer, yields every
        // frame until Update clears mAuxResultTimer_ActiveFlag, stops its loop sound and pauses
        // 0.1 seconds. A count of zero skips its block, so its divisions never run. The first
        // counter starts after the caller's delay plus 0.6 seconds.
        yield return new WaitForSeconds(aDelay + 0.5f + 0.1f);
        
        // This run
        float auxTimeStep = 0.1f;

        // This-run counters share a fixed 0.5 second duration: the step is 0.5 divided by the
        // count, and the timer runs for step times count. Example: 4 new endings give a 0.125 step
        // and 0.5 seconds in total.
        if (GameManager.Instance.GetProgressThisRun_NewSecretEndings() > 0)
        {
            AudioController.Play("Game_ResultsCounter_loop");
            auxTimeStep = 0.5f / GameManager.Instance.GetProgressThisRun_NewSecretEndings();
            Results_StartTimerLabel(Results_ThisRun_NewSecretEndingsLabel, auxTimeStep, GameManager.Instance.GetProgressThisRun_NewSecretEndings());
            // Polling this flag is the only sync with Update, which clears it only while the
            // navigation mode is ResultsPage; in any other mode the coroutine keeps waiting here.
            while (mAuxResultTimer_ActiveFlag)
            {
                yield return null;
            }
            AudioController.Stop("Game_ResultsCounter_loop");
            yield return new WaitForSeconds(0.1f);
        }

        if (GameManager.Instance.GetProgressThisRun_NewEvents() > 0)
        {
            AudioController.Play("Game_ResultsCounter_loop");
            auxTimeStep = 0.5f / GameManager.Instance.GetProgressThisRun_NewEvents();
            Results_StartTimerLabel(Results_ThisRun_NewEventsLabel, auxTimeStep, GameManager.Instance.GetProgressThisRun_NewEvents());
            while (mAuxResultTimer_ActiveFlag)
            {
                yield return null;
            }
            AudioController.Stop("Game_ResultsCounter_loop");
            yield return new WaitForSeconds(0.1f);
        }

        if (GameManager.Instance.GetProgressThisRun_NewOutcomes() > 0)
        {
            AudioController.Play("Game_ResultsCounter_loop");
            auxTimeStep = 0.5f / GameManager.Instance.GetProgressThisRun_NewOutcomes();
            Results_StartTimerLabel(Results_ThisRun_NewOutcomesLabel, auxTimeStep, GameManager.Instance.GetProgressThisRun_NewOutcomes());
            while (mAuxResultTimer_ActiveFlag)
            {
                yield return null;
            }
            AudioController.Stop("Game_ResultsCounter_loop");
            yield return new WaitForSeconds(0.1f);
        }

        // Total runs
        if (aSeenSecretEndings > 0)
        {
            AudioController.Play("Game_ResultsBar_loop");
            // Total-run counters last 1 second: the step is 1 divided by the seen count, and the
            // bar grows to seen over total in seen times step, which is also 1 second. Example: 12
            // of 48 events seen fills the bar to 0.25 over one second while the label counts from
            // 0 to 12.
            auxTimeStep = 1.0f / aSeenSecretEndings;
            Results_TotalRuns_SecretEndingsBarFillerHelper.SetTargetScale((float)aSeenSecretEndings / (float)aTotalSecretEndings, aSeenSecretEndings*auxTimeStep);
            // The label text minus its first character becomes the suffix appended after the
            // counting number each frame, so the rest of the label's text stays on screen while
            // the count replaces that first character.
            Results_StartTimerLabel(Results_TotalRuns_SecretEndingsLabel, auxTimeStep, aSeenSecretEndings, Results_TotalRuns_SecretEndingsLabel.text.Substring(1));
            while (mAuxResultTimer_ActiveFlag)
            {
                yield return null;
            }
            AudioController.Stop("Game_ResultsBar_loop");
            yield return new WaitForSeconds(0.1f);
        }

        if (aSeenEvents > 0)
        {
            AudioController.Play("Game_ResultsBar_loop");
            auxTimeStep = 1.0f / aSeenEvents;
            Results_TotalRuns_EventsBarFillerHelper.SetTargetScale((float)aSeenEvents / (float)aTotalEvents, aSeenEvents * auxTimeStep);
            Results_StartTimerLabel(Results_TotalRuns_EventsLabel, auxTimeStep, aSeenEvents, Results_TotalRuns_EventsLabel.text.Substring(1));
            while (mAuxResultTimer_ActiveFlag)
            {
                yield return null;
            }
            AudioController.Stop("Game_ResultsBar_loop");
            yield return new WaitForSeconds(0.1f);
        }

        if (aSeenOutcomes > 0)
        {
            AudioController.Play("Game_ResultsBar_loop");
            auxTimeStep = 1.0f / aSeenOutcomes;
            Results_TotalRuns_OutcomesBarFillerHelper.SetTargetScale((float)aSeenOutcomes / (float)aTotalOutcomes, aSeenOutcomes * auxTimeStep);
            Results_StartTimerLabel(Results_TotalRuns_OutcomesLabel, auxTimeStep, aSeenOutcomes, Results_TotalRuns_OutcomesLabel.text.Substring(1));
            while (mAuxResultTimer_ActiveFlag)
            {
                yield return null;
            }
            AudioController.Stop("Game_ResultsBar_loop");
            yield return new WaitForSeconds(0.1f);
        }

        // Set only after every block has finished; from then on Update accepts the advance key to
        // close the results and start the epilogue credits.
        mResultsReadyToSkip = true;
    }

    /// <summary>
    /// Arms the per-frame counter that Update reads: the count restarts at 0, the time budget is
    /// step times target, and the first per-frame increment is computed at once so Update can add
    /// it on the next frame.
    /// </summary>
    private void Results_StartTimerLabel(UILabel aTargetLabel, float aTimeStep, int aCountTarget, string aStringAux = "")
    {
        mAuxResultTimer_ActiveFlag = true;
        mAuxResultTimer_TargetLabel = aTargetLabel;
        mAuxResultTimer_CountCurrent = 0;
        mAuxResultTimer_CountTarget = aCountTarget;
        mAuxResultTimer_TimeLeft = aTimeStep * mAuxResultTimer_CountTarget;
        mAuxResultTimer_StringAux = aStringAux;
        Results_CalculateTimerStep();
    }

    private void Results_CalculateTimerStep()
    {
        // Spreads the remaining count evenly over the frames left, estimated from the current
        // frame time, then charges one frame against the budget. Example: 0.5 seconds at 1/60
        // second per frame is 30 frames, so a target of 4 gives about 0.133 per frame. Recomputing
        // every frame keeps the finish near the budget when frame times vary.
        float auxFramesLeft = mAuxResultTimer_TimeLeft / Time.deltaTime;
        mAuxResultTimer_CountStep = (mAuxResultTimer_CountTarget - mAuxResultTimer_CountCurrent) / auxFramesLeft;
        mAuxResultTimer_TimeLeft -= Time.deltaTime;
    }

    public void StartEpilogue()
    {
        EventManager.Instance.StartEpilogueCredits();
    }

    /// <summary>
    /// Resets per-turn visuals by turn type: a cafeteria turn returns the five table tweens to
    /// their start, and a school turn restores the location key navigation; other turn types change
    /// nothing.
    /// </summary>
    public void ResetNewGlobalTurnStuff()
    {
        if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
        {
            // Reset tables colors
            CafeteriaTables_TweenTable1.ResetToBeginning();
            CafeteriaTables_TweenTable2.ResetToBeginning();
            CafeteriaTables_TweenTable3.ResetToBeginning();
            CafeteriaTables_TweenTable4.ResetToBeginning();
            CafeteriaTables_TweenTable5.ResetToBeginning();
        }
        else if (GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.School)
        {
            // Reset locations key navigation
            ResetLocationKeyNavigations();
        }
    }

    /// <summary>
    /// Restores the default vertical wrap: Up from the auditorium goes to the bathrooms sign, Down
    /// from the bathrooms goes to the auditorium sign, and every other up/down link is cleared.
    /// FixLocationsKeyNavigationWrapping only sets links and never clears them, so this reset is
    /// what removes links left by an earlier call.
    /// </summary>
    private void ResetLocationKeyNavigations()
    {
        mAuditoriumKeyNav.onUp = mBathroomsSign.gameObject;

        mAuditoriumKeyNav.onDown = null;
        mClassKeyNav.onUp = null;
        mClassKeyNav.onDown = null;
        mLibraryKeyNav.onUp = null;
        mLibraryKeyNav.onDown = null;
        mOutdoorsKeyNav.onUp = null;
        mOutdoorsKeyNav.onDown = null;
        mGymKeyNav.onUp = null;
        mGymKeyNav.onDown = null;
        mBathroomsKeyNav.onUp = null;

        mBathroomsKeyNav.onDown = mAuditoriumSign.gameObject;
    }

    /// <summary>
    /// Closes the wrap around the free locations. The top is the first free of Auditorium, Class
    /// and Library, falling back to Outdoors without a check; the bottom is the first free of
    /// Bathrooms, Gym and Outdoors, falling back to Library. Down from the bottom goes to the top,
    /// and Up from the top goes to the bottom. Example: auditorium taken, class free, bathrooms
    /// taken, gym free gives Gym onDown to the class sign and Class onUp to the gym sign.
    /// </summary>
    private void FixLocationsKeyNavigationWrapping()
    {
        // Down branch.
        // Get starting point
        GameObject auxNewStart = null;
        if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
        {
            auxNewStart = mAuditoriumSign.gameObject;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
        {
            auxNewStart = mClassSign.gameObject;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
        {
            auxNewStart = mLibrarySign.gameObject;
        }
        else
        {
            auxNewStart = mOutdoorsSign.gameObject;
        }

        // Assign last point
        if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
        {
            mBathroomsKeyNav.onDown = auxNewStart;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
        {
            mGymKeyNav.onDown = auxNewStart;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
        {
            mOutdoorsKeyNav.onDown = auxNewStart;
        }
        else
        {
            mLibraryKeyNav.onDown = auxNewStart;
        }

        // Up branch
        // Get end point
        GameObject auxNewEnd = null;
        if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
        {
            auxNewEnd = mBathroomsSign.gameObject;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
        {
            auxNewEnd = mGymSign.gameObject;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
        {
            auxNewEnd = mOutdoorsSign.gameObject;
        }
        else
        {
            auxNewEnd = mLibrarySign.gameObject;
        }

        // Assign final point
        if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
        {
            mAuditoriumKeyNav.onUp = auxNewEnd;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
        {
            mClassKeyNav.onUp = auxNewEnd;
        }
        else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
        {
            mLibraryKeyNav.onUp = auxNewEnd;
        }
        else
        {
            mOutdoorsKeyNav.onUp = auxNewEnd;
        }
    }

    /// <summary>
    /// In online play the request goes through the local network player along with the local
    /// typewriter's finished state; offline it calls L_AdvanceStepChallenge directly with the
    /// default false.
    /// </summary>
    public void AdvanceStepChallenge()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepChallenge(mChallengeTextTypewriter.IsTextFinished());
        }
        else
        {
            L_AdvanceStepChallenge();
        }
    }

    /// <summary>
    /// While text is still typing, the caller has not reported it finished and the buttons are
    /// hidden, a press skips the typewriter to the end; otherwise it moves to the next string. A
    /// true aIsSceneTextFinished lets a networked caller force the advance branch whatever the
    /// local typewriter's state.
    /// </summary>
    public void L_AdvanceStepChallenge(bool aIsSceneTextFinished = false)
    {
        if ((mChallengeTextTypewriter.IsTextFinished() == false && aIsSceneTextFinished == false) && ChallengeButtonsContainer.activeInHierarchy == false)
        {
            mChallengeTextTypewriter.Finish();
        }
        else
        {
            // Check if dialog is finished
            if (mChallengeTextStrings.Length <= 0)
            {
                // With no strings there is nothing to step through, so the buttons are shown at
                // once and the waiting flag is cleared, which stops Update from sending the
                // advance key here.
                GeneralManager.Instance.LogToFileOrConsole("ERROR! Challenge text empty");

                // Override while text playing flag
                mChallengeWaitingForText = false;
                ActivateChallengeButtons();
                return;
            }

            // Increase text step counter
            int tempStep = mChallengeTextStringsIndex;
            // The index stops at the last string instead of wrapping, so presses on the final line
            // leave it unchanged. Example: with 3 strings, index 2 stays at 2.
            if (mChallengeTextStringsIndex + 1 < mChallengeTextStrings.Length)
            {
                mChallengeTextStringsIndex++;
            }
            else
            {
                mChallengeTextStringsIndex = mChallengeTextStrings.Length - 1;
            }

            // Check if dialog text remains the same, if it's not the same, set new text
            if (mChallengeTextStringsIndex != tempStep)
            {
                // The typewriter restarts only on a real change, so repeated presses on the last
                // line do not replay it; Update's challenge branch shows the buttons once that
                // last line has finished typing.
                ChallengeTextLabel.text = mChallengeTextStrings[mChallengeTextStringsIndex];
                mChallengeTextTypewriter.OverrideCurrentAndResetToBeginningAndPlay();
            }

            // This is used to advance challenge text but still keep buttons desactivated
            mChallengeTextTypewriter.DontEnableIconOnNextTextFinish();
        }
    }

    public void AdvanceStepShop()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            // Same routing as AdvanceStepChallenge, but the finished state sent online comes from
            // ShopManager's text.
            GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepShop(ShopManager.Instance.IsShopTextFinished());
        }
        else
        {
            L_AdvanceStepShop();
        }
    }

    public void L_AdvanceStepShop(bool aIsSceneTextFinished = false)
    {
        // Online, only the passed flag decides, and a false flag finishes the shop text. Offline,
        // unfinished shop text is finished. A true flag, or finished offline text, leaves the shop
        // by clearing the waiting state.
        if ((GeneralManager.Instance.LocalOnlinePlayer != null && aIsSceneTextFinished == false) || (GeneralManager.Instance.LocalOnlinePlayer == null && ShopManager.Instance.IsShopTextFinished() == false && aIsSceneTextFinished == false))
        {
            ShopManager.Instance.FinishShopText();
        }
        else
        {
            // Shop already finished, leave shop
            SetShopWaitingForAction(false, false);
        }
    }

    public bool OnlineSafeSetNavigationAndEvent(ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        // Applies a remote navigation mode, event name and event scene, each only when it differs
        // from the local one; an empty name or a scene of -1 skips that part. Returns whether
        // anything changed, or false when the event name is not in EventsToUseRuntime, even if the
        // mode was already switched. The scene is applied after any StartEvent, so it targets the
        // newly started event.
        bool isDataUpdated = false;
        if (mNavigationMode != aNavMode)
        {
            isDataUpdated = true;
            SetNavigationMode(aNavMode);
        }

        // Event name, check if need to be updated
        if (aEventActive != string.Empty && EventManager.Instance.GetCurrentActiveEventName() != aEventActive)
        {
            isDataUpdated = true;

            // Get event index by name
            int eventIndex = -1;
            // Linear search by name; the first matching index is used.
            for (int i = 0; i < EventManager.Instance.EventsToUseRuntime.Length; ++i)
            {
                if (EventManager.Instance.EventsToUseRuntime[i].EventName == aEventActive)
                {
                    eventIndex = i;
                    break;
                }
            }

            // Event not found
            if (eventIndex == -1)
            {
                return false;
            }

            EventManager.Instance.StartEvent(eventIndex);
        }

        // Event scene, check if need to be updated with this specific event scene
        if (aEventScene != -1 && EventManager.Instance.GetCurrentActiveEventScene() != aEventScene)
        {
            isDataUpdated = true;
            EventManager.Instance.L_AdvanceStepCurrentEvent(true, aEventScene);
        }

        return isDataUpdated;
    }

    private void SetDesiredPlayerIconPosition(Vector3 aPosition)
    {
        // Stores the target along with the background's x at that moment, so Update can measure
        // how far the background has scrolled since then and shift the target by the same amount.
        mDesiredPlayerIconPosition = aPosition;
        mDesiredPlayerIconPosition_OffsetX = GameManager.Instance.BG_Sprite.transform.position.x;
    }

    private void Update()
    {
        // This is used to animate the position changing of the player when in the map
        float auxPositionLerpTime = PositionTime;
        float auxBackdoorFactorX = 0.0f;

        // While the cafeteria backdoor is shown the background can move, so a target set earlier
        // is offset by its scroll. Example: a target set with the background at x 2.0 and the
        // background now at 1.5 gives a factor of -0.5, so the icon aims 0.5 units further left.
        if (GameManager.Instance.BG_CafeteriaBackdoor.activeInHierarchy == true)
        {
            // Set original value if desired position changed when background moved on screen
            if (GameManager.Instance.BG_Sprite.transform.position.x != mDesiredPlayerIconPosition_OffsetX)
            {
                auxBackdoorFactorX = GameManager.Instance.BG_Sprite.transform.position.x - mDesiredPlayerIconPosition_OffsetX;
            }

            // Modify position time for smoother animation if requested
            if (Mathf.Abs(auxBackdoorFactorX) > 0.05f)
            {
                // A shift beyond 0.05 units shortens the smoothing time to 0.06 seconds so the
                // icon keeps up with the moving background.
                auxPositionLerpTime = 0.06f;
            }

            // Modify rest of players offset, addapting them to background movement
            float auxBackdoorMove = mBackdoorBGPreviousPosX - GameManager.Instance.BG_Sprite.transform.position.x;

            // Icons of the players who are not current follow the background frame by frame:
            // auxBackdoorMove is last frame's x minus this frame's, so subtracting it adds this
            // frame's movement. The current player's icon is moved by the smoothing below instead.
            switch (GameManager.Instance.CurrentPlayerColor)
            {
                case NGameConstants.EPlayerColor.Blue:
                    mPlayerIconGreen.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconRed.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconYellow.position -= Vector3.right * auxBackdoorMove;
                    break;
                case NGameConstants.EPlayerColor.Green:
                    mPlayerIconBlue.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconRed.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconYellow.position -= Vector3.right * auxBackdoorMove;
                    break;
                case NGameConstants.EPlayerColor.Red:
                    mPlayerIconGreen.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconBlue.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconYellow.position -= Vector3.right * auxBackdoorMove;
                    break;
                case NGameConstants.EPlayerColor.Yellow:
                    mPlayerIconGreen.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconRed.position -= Vector3.right * auxBackdoorMove;
                    mPlayerIconBlue.position -= Vector3.right * auxBackdoorMove;
                    break;
            }

            // Only updated while the backdoor is active, so on the first frame after it reappears
            // the movement is measured from the x it had when it was last shown.
            mBackdoorBGPreviousPosX = GameManager.Instance.BG_Sprite.transform.position.x;
        }

        // Only the current player's icon is eased, using the shared velocity fields mVelX and
        // mVelY for whichever color is current; z is forced to 0.
        switch (GameManager.Instance.CurrentPlayerColor)
        {
            case NGameConstants.EPlayerColor.Blue:
                mPlayerIconBlue.position = new Vector3(Mathf.SmoothDamp(mPlayerIconBlue.position.x, mDesiredPlayerIconPosition.x + auxBackdoorFactorX, ref mVelX, auxPositionLerpTime), Mathf.SmoothDamp(mPlayerIconBlue.position.y, mDesiredPlayerIconPosition.y, ref mVelY, auxPositionLerpTime), 0.0f);
                break;
            case NGameConstants.EPlayerColor.Green:
                mPlayerIconGreen.position = new Vector3(Mathf.SmoothDamp(mPlayerIconGreen.position.x, mDesiredPlayerIconPosition.x + auxBackdoorFactorX, ref mVelX, auxPositionLerpTime), Mathf.SmoothDamp(mPlayerIconGreen.position.y, mDesiredPlayerIconPosition.y, ref mVelY, auxPositionLerpTime), 0.0f);
                break;
            case NGameConstants.EPlayerColor.Red:
                mPlayerIconRed.position = new Vector3(Mathf.SmoothDamp(mPlayerIconRed.position.x, mDesiredPlayerIconPosition.x + auxBackdoorFactorX, ref mVelX, auxPositionLerpTime), Mathf.SmoothDamp(mPlayerIconRed.position.y, mDesiredPlayerIconPosition.y, ref mVelY, auxPositionLerpTime), 0.0f);
                break;
            case NGameConstants.EPlayerColor.Yellow:
                mPlayerIconYellow.position = new Vector3(Mathf.SmoothDamp(mPlayerIconYellow.position.x, mDesiredPlayerIconPosition.x + auxBackdoorFactorX, ref mVelX, auxPositionLerpTime), Mathf.SmoothDamp(mPlayerIconYellow.position.y, mDesiredPlayerIconPosition.y, ref mVelY, auxPositionLerpTime), 0.0f);
                break;
        }

        // Check if current player changed
        if (GameManager.Instance.CurrentPlayerColor != mPreviousPlayer)
        {
            // Move previous player icon to it's current scenario position to avoid visual artifacts when changing the scene (like BG) and wander around before the turn changing
            switch (mPreviousPlayer)
            {
                // mPreviousPlayerIconDesiredPosition still holds last frame's target, which
                // belonged to the outgoing player, so the old icon snaps there instead of stopping
                // partway through its glide.
                case NGameConstants.EPlayerColor.Blue:
                    mPlayerIconBlue.position = mPreviousPlayerIconDesiredPosition + Vector3.right * auxBackdoorFactorX;
                    break;
                case NGameConstants.EPlayerColor.Green:
                    mPlayerIconGreen.position = mPreviousPlayerIconDesiredPosition + Vector3.right * auxBackdoorFactorX;
                    break;
                case NGameConstants.EPlayerColor.Red:
                    mPlayerIconRed.position = mPreviousPlayerIconDesiredPosition + Vector3.right * auxBackdoorFactorX;
                    break;
                case NGameConstants.EPlayerColor.Yellow:
                    mPlayerIconYellow.position = mPreviousPlayerIconDesiredPosition + Vector3.right * auxBackdoorFactorX;
                    break;
            }

            mPreviousPlayer = GameManager.Instance.CurrentPlayerColor;
        }
        // Written after the change check, so on the frame the current player changes the check
        // above still reads the outgoing player's target from the previous frame.
        mPreviousPlayerIconDesiredPosition = mDesiredPlayerIconPosition + Vector2.right * auxBackdoorFactorX;

        // Check first if player is in the map (this can contain all user input, so fix everything inside here
        if (mNavigationMode == ENavigationMode.School)
        {
            // Need to use a delayed clock to be able to detect a state at least in the same frame, so the OnClick from the UIButton class can execute safely

            // Check for desactivate sfx flag
            if (mSfxFrameCheckNone != -1)
            {
                // Waits more than two frames past the recorded frame before checking hover, so
                // UIButton's OnClick has run first. If the pointer is over the UI root, the last
                // hovered location is reset for sfx. The check then disarms itself by going back
                // to -1.
                if (Time.frameCount > mSfxFrameCheckNone + 2)
                {
                    if (UICamera.hoveredObject == UIRoot.list[0].gameObject)
                    {
                        // Reset hovered location with no side effect because this click was intercepted by some UI menu
                        mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
                        mLastLocationHoveredForSfxFrame = Time.frameCount;
                    }

                    mSfxFrameCheckNone = -1;
                }
            }

            // This is used to check from a sperate script without all the magic behind the UIButton class
            if (InputManager.Instance.IsCurrentControlTypeMouse() && InputManager.Instance.IsMouseButtonDown())
            {
                // Tests the trigger bounds in a fixed order and clicks only the first sign whose
                // trigger contains the mouse point, so where triggers overlap the one earlier in
                // this chain wins.
                if (mBathroomsTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    mBathroomsSign.OnClick();
                }
                else if (mClassTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    mClassSign.OnClick();
                }
                else if (mGymTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    mGymSign.OnClick();
                }
                else if (mAuditoriumTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    mAuditoriumSign.OnClick();
                }
                else if (mOutdoorsTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    mOutdoorsSign.OnClick();
                }
                else if (mLibraryTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    mLibrarySign.OnClick();
                }
            }
        }
        else if (mNavigationMode == ENavigationMode.Shop)
        {
            // The advance key only acts once the shop is ready and waiting for an action.
            if (mShopReadyFlag && mShopWaitingForAction && InputManager.Instance.IsAdvanceTextKeyDown())
            {
                AdvanceStepShop();
            }
        }
        else if (mNavigationMode == ENavigationMode.Challenge)
        {
            // The buttons appear once the typewriter has finished, the buttons are hidden and the
            // index is on the last string; earlier strings need the advance key.
            if (mChallengeTextTypewriter.IsTextFinished() == true && ChallengeButtonsContainer.activeInHierarchy == false)
            {
                if (mChallengeTextStrings != null && mChallengeTextStringsIndex >= mChallengeTextStrings.Length - 1)
                {
                    ActivateChallengeButtons();

                    // Override while text playing flag
                    mChallengeWaitingForText = false;
                }
            }

            // Input is ignored until the challenge has started and while no more text is expected;
            // AdvanceStepChallenge picks the online or offline path.
            if (mChallengeWaitingToStart == false && mChallengeWaitingForText && InputManager.Instance.IsAdvanceTextKeyDown())
            {
                AdvanceStepChallenge();
                AudioController.Play("Event_AdvanceText");
            }
        }
        else if (mNavigationMode == ENavigationMode.ResultsPage)
        {
            if (mAuxResultTimer_ActiveFlag)
            {
                // Counter tick: adds the per-frame step and shows its integer part plus the
                // suffix. On reaching the target it writes the exact target, so truncation never
                // leaves the label short, and clears the flag the coroutine waits on.
                mAuxResultTimer_CountCurrent += mAuxResultTimer_CountStep;
                mAuxResultTimer_TargetLabel.text = ((int)mAuxResultTimer_CountCurrent).ToString() + mAuxResultTimer_StringAux;

                if (mAuxResultTimer_CountCurrent >= mAuxResultTimer_CountTarget)
                {
                    mAuxResultTimer_ActiveFlag = false;
                    mAuxResultTimer_TargetLabel.text = ((int)mAuxResultTimer_CountTarget).ToString() + mAuxResultTimer_StringAux;
                }
                else
                {
                    Results_CalculateTimerStep();
                }
            }
            else if (mResultsReadyToSkip)
            {
                // Input is forced on before the advance key is read; pressing it hides the results
                // page and starts the epilogue credits directly.
                InputManager.Instance.ForceOverrideSetInputAllowed();

                if (InputManager.Instance.IsAdvanceTextKeyDown())
                {
                    ResultsPageContainer.SetActive(false);
                    EventManager.Instance.StartEpilogueCredits();
                }
            }
        }
    }
}
