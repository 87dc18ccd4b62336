/*
 * Finalizes authored events on an EventManager. CloseCurrentWrittenEvent checks one event's type
 * and option results and adds love modifiers for lovable speakers. It then stores the speakers as
 * character tags, assigns ending backgrounds and foregrounds, and records the event's index in
 * named EventManager fields when its name or tags match. CheckAndSetContinuities reads
 * mContinuitiesBuffer to link events through their ContinuityData slots, marks where chains start,
 * and walks back from each chain end to record chain lengths. Problems are logged through Debug
 * and folded into a boolean result. DeleteEvent rebuilds the Events array without one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    #region For Global Manipulation
    /// <summary>
    /// Checks and completes the event at aEventIndex. Any failed check logs, clears
    /// rProcessWithoutErrors and returns early, so nothing after it (tags, backgrounds, index
    /// fields) is applied to that event. aSpeakersForThisEvent decides which lovable characters get
    /// love modifiers and becomes the event's CharacterTags. aCameosForThisEvent lists characters
    /// that are excluded from those modifiers.
    /// </summary>
    private void CloseCurrentWrittenEvent(
        EventManager aEventManager,
        int aEventIndex,
        string aEventName,
        List<string> aSpeakersForThisEvent,
        List<string> aCameosForThisEvent,
        ref bool rProcessWithoutErrors,
        bool aVerboseOnConclusion
    )
    {
        // A type left at Standard (the default) stops the event before any other check. This method only ever sets
        // rProcessWithoutErrors to false and never back to true, so the caller can run it across
        // many events and read one combined result.
        if (aEventManager.Events[aEventIndex].EventType == NGameConstants.EEventType.Standard)
        {
            Debug.LogError("Error! (Non-standard) Event type undefined " + aEventName);
            rProcessWithoutErrors = false;
            return;
        }

        // Special events skip every option-result check below. Every other type needs
        // mOptionSceneIndex to hold something other than -1, and the slot check that follows
        // depends on the type.
        if (aEventManager.Events[aEventIndex].EventType != NGameConstants.EEventType.Special)
        {
            if (mOptionSceneIndex != -1)
            {
                // Cafeteria and the A and B interactive types only need both success results.
                // Their failure slots are not checked at all. Here 0 and 9999 are both treated as
                // an unset scene index.
                if (aEventManager.Events[aEventIndex].EventType == NGameConstants.EEventType.Cafeteria ||
                    aEventManager.Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
                    aEventManager.Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm)
                {
                    if (aEventManager.Events[aEventIndex].IndexSceneOfOption1Success == 0 ||
                        aEventManager.Events[aEventIndex].IndexSceneOfOption2Success == 0 ||
                        aEventManager.Events[aEventIndex].IndexSceneOfOption1Success == 9999 ||
                        aEventManager.Events[aEventIndex].IndexSceneOfOption2Success == 9999)
                    {
                        Debug.LogError("Error! Missing some cafeteria/interactive choice option result! " + aEventName);
                        rProcessWithoutErrors = false;
                        return;
                    }
                }
                else
                {
                    // All remaining non-Special types, including LoveChoice and Interactive_C,
                    // need all four results, success and failure for both options. Any slot equal
                    // to 0 or 9999 fails the event.
                    if (aEventManager.Events[aEventIndex].IndexSceneOfOption1Success == 0 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption1Failure == 0 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption2Success == 0 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption2Failure == 0 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption1Success == 9999 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption1Failure == 9999 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption2Success == 9999 ||
                    aEventManager.Events[aEventIndex].IndexSceneOfOption2Failure == 9999)
                    {
                        Debug.LogError("Error! Missing some choice option result! " + aEventName);
                        rProcessWithoutErrors = false;
                        return;
                    }
                }

            }
            else
            {
                Debug.LogError("Error! Missing choice selection scene! " + aEventName);
                rProcessWithoutErrors = false;
                return;
            }
        }


        // Collects the upper-case names of speakers who appear in LovableNpcs_ALL. Only the types
        // listed in the first case fill it, and it drives the love modifiers added further down.
        List<string> charStatsFilter = new List<string>();

        switch (aEventManager.Events[aEventIndex].EventType)
        {
            case NGameConstants.EEventType.Normal:
            case NGameConstants.EEventType.GoodRelationship:
            case NGameConstants.EEventType.BigPlotline:
            case NGameConstants.EEventType.Item:
            case NGameConstants.EEventType.Interactive_A_ChoosePlayer:
            case NGameConstants.EEventType.Interactive_B_HelpOrHarm:
            case NGameConstants.EEventType.Interactive_C_OtherPlayersStats:
                {
                    for (int j = 0; j < aSpeakersForThisEvent.Count; j++)
                    {
                        for (int k = 0; k < NGameConstants.GameConstants.LovableNpcs_ALL.Length; k++)
                        {
                            // Only the speaker is upper-cased, and the list entry is compared as
                            // stored, so a list entry can only match if it is itself upper case.
                            // For example, the speaker "Hope" matches only an entry spelled
                            // "HOPE".
                            if (aSpeakersForThisEvent[j].ToUpper() == NGameConstants.GameConstants.LovableNpcs_ALL[k])
                            {
                                charStatsFilter.Add(NGameConstants.GameConstants.LovableNpcs_ALL[k]);
                                // The break stops at the first matching entry, so each speaker
                                // adds at most one name. A speaker listed twice in
                                // aSpeakersForThisEvent adds the name twice, and the later loop
                                // then repeats its modifier calls.
                                break;
                            }
                        }
                    }
                    break;
                }
            // A LoveChoice event fails when none of its four outcome love arrays has entries; null
            // and zero-length count the same. It is logged with LogWarning, but the flag is still
            // cleared and the method returns.
            case NGameConstants.EEventType.LoveChoice:
                {
                    if (
                        (aEventManager.Events[aEventIndex].Option1Success_Loves == null || aEventManager.Events[aEventIndex].Option1Success_Loves.Length == 0) &&
                        (aEventManager.Events[aEventIndex].Option1Failure_Loves == null || aEventManager.Events[aEventIndex].Option1Failure_Loves.Length == 0) &&
                        (aEventManager.Events[aEventIndex].Option2Success_Loves == null || aEventManager.Events[aEventIndex].Option2Success_Loves.Length == 0) &&
                        (aEventManager.Events[aEventIndex].Option2Failure_Loves == null || aEventManager.Events[aEventIndex].Option2Failure_Loves.Length == 0)
                    )
                    {
                        Debug.LogWarning("ERROR! Love choice event does not have Love!! " + aEventManager.Events[aEventIndex].EventName);
                        rProcessWithoutErrors = false;
                        return;
                    }
                    break;
                }
            case NGameConstants.EEventType.Cafeteria:
                {
                    if (charStatsFilter.Count > 0)
                    {
                        if (
                            (aEventManager.Events[aEventIndex].Option1Success_Loves == null || aEventManager.Events[aEventIndex].Option1Success_Loves.Length == 0) &&
                            (aEventManager.Events[aEventIndex].Option1Failure_Loves == null || aEventManager.Events[aEventIndex].Option1Failure_Loves.Length == 0) &&
                            (aEventManager.Events[aEventIndex].Option2Success_Loves == null || aEventManager.Events[aEventIndex].Option2Success_Loves.Length == 0) &&
                            (aEventManager.Events[aEventIndex].Option2Failure_Loves == null || aEventManager.Events[aEventIndex].Option2Failure_Loves.Length == 0)
                        )
                        {
                            Debug.LogWarning("ERROR! Cafeteria event does not have Love!! " + aEventManager.Events[aEventIndex].EventName);
                            rProcessWithoutErrors = false;
                            return;
                        }
                    }
                    break;
                }
        }

        // For each lovable speaker who is not a cameo, one love modifier is requested per outcome
        // key. The cameo match is exact and case-sensitive against the upper-case filter names, so
        // cameo names must use that same upper-case form to exclude anyone.
        if (charStatsFilter.Count > 0)
        {
            for (int j = 0; j < charStatsFilter.Count; j++)
            {
                if (!aCameosForThisEvent.Contains(charStatsFilter[j]))
                {
                    // The flag is passed on by ref, so the callee can fold its own result into the
                    // same combined value.
                    AddNewLoveModificatorToEvent(aEventManager, aEventIndex, "OPTION1_SUCCESS", charStatsFilter[j], aEventName, ref rProcessWithoutErrors);
                    AddNewLoveModificatorToEvent(aEventManager, aEventIndex, "OPTION1_FAILURE", charStatsFilter[j], aEventName, ref rProcessWithoutErrors);
                    AddNewLoveModificatorToEvent(aEventManager, aEventIndex, "OPTION2_SUCCESS", charStatsFilter[j], aEventName, ref rProcessWithoutErrors);
                    AddNewLoveModificatorToEvent(aEventManager, aEventIndex, "OPTION2_FAILURE", charStatsFilter[j], aEventName, ref rProcessWithoutErrors);
                }
            }
        }

        // Stored after the love step, and taken from the speaker list as passed in. It keeps the
        // original casing, the speakers who are not lovable and any duplicates.
        aEventManager.Events[aEventIndex].CharacterTags = aSpeakersForThisEvent.ToArray();


        //FAILS AND ENDINGS - SET BG
        {
            // Only Special events get these backgrounds. Tags are checked in order and every match
            // overwrites the background of all scenes, so when several tags match, the last one
            // decides. Unlike the BP_SPECIAL checks further down, these matches are
            // case-sensitive.
            if (aEventManager.Events[aEventIndex].EventType == NGameConstants.EEventType.Special)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags != null &&
                    aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
                {
                    for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
                    {
                        // A tag containing SECRETENDING is skipped entirely, so it leaves the
                        // backgrounds as they were, even if it also contains one of the patterns
                        // below.
                        if (!aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("SECRETENDING")) //secret endings have their own BG
                        {
                            // The tests run in this order and only the first hit counts for a tag.
                            // "ENDING_FINALFAILURE" does not contain "ENDING_FAILURE_", so
                            // final-failure tags fall through to their own exact tests below.
                            if (aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("ENDING_FAILURE_"))
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetGenericBG(), typeof(Sprite));
                                }
                            }
                            else if (aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("ENDING_SUCCESS_"))
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetGenericBG(), typeof(Sprite));
                                }
                            }
                            else if (aEventManager.Events[aEventIndex].ArgumentTags[i] == "ENDING_FINALFAILURE")
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetEndingFailureBG(), typeof(Sprite));
                                }
                            }
                            else if (aEventManager.Events[aEventIndex].ArgumentTags[i] == "ENDING_FINALFAILURE_NONE")
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetEndingFailureBG(), typeof(Sprite));
                                }
                            }
                            else if (aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("ENDING_FINALSUCCESS"))
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                                }
                            }
                            else if (aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("SUCCESS_GHOST_")) 
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                                }
                            }
                            else if (aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("FAILURE_GHOST"))
                            {
                                for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                                {
                                    aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                                        (Sprite)Resources.Load(GetEndingFailureBG(), typeof(Sprite));
                                }
                            }
                        }
                    }

                }
            }
        }

        // This is a case-sensitive substring test on the name, applied to any event type. A later
        // event whose name also contains the text, for example "DamienFight12", overwrites the
        // stored index.
        if (aEventName.Contains("DamienFight1"))
        {
            aEventManager.DamienFight_BigPlotlineStart = aEventIndex;
        }
        // Tags are upper-cased before the test, so this match ignores case. The break keeps the
        // scan from running past the first matching tag, and the index is stored even if other
        // tags also match.
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:CAFETERIA_DAMIENFIGHT"))
                {
                    aEventManager.DamienFight_SpecialCafeteria = aEventIndex;
                    break;
                }
            }
        }

        // Same name-based rule as above: whichever matching event is processed last keeps this
        // field.
        if (aEventName.Contains("Fourthwall1"))
        {
            aEventManager.FourthWall_BigPlotlineStart = aEventIndex;
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:CAFETERIA_FOURTHWALL_POLLYSCOTT"))
                {
                    aEventManager.FourthWall_PollyScott_SpecialCafeteria = aEventIndex;
                    break;
                }
            }
            // This is a separate scan from the one above, so one event can set both
            // special-cafeteria fields.
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:CAFETERIA_FOURTHWALL_LIAM"))
                {
                    aEventManager.FourthWall_Liam_SpecialCafeteria = aEventIndex;
                    break;
                }
            }
        }

        // Another name match; the last event processed whose name contains this text wins.
        if (aEventName.Contains("Narrator1"))
        {
            aEventManager.NarratorPlotline_BigPlotlineStart = aEventIndex;
        }

        //SPECIAL FOR PROMS - ENDINGS

        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            // The prom blocks run for every event type and run after the background block, so they
            // overwrite any background set there. Each block is independent: an event carrying
            // several prom tags sets several ending fields, and the last block to run decides its
            // sprites.
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_BLOBERT"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        // This foreground path is fixed. Resources.Load returns null when nothing
                        // is found at a path, which would leave the scene's foreground null.
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_blob", typeof(Sprite));
                    }
                    // The ending field holds this event's position in Events. The break only
                    // leaves this tag scan, so the prom blocks below still run.
                    aEventManager.Blobert_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_COVEN"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_coven", typeof(Sprite));
                    }
                    aEventManager.Coven_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_ZGORD"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_zgord", typeof(Sprite));
                    }
                    aEventManager.Zgord_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_FIRSTCALCULESTER"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_firstcalculester", typeof(Sprite));
                    }
                    aEventManager.FirstCalculester_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_SHOPKEEPER"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_shopkeeper", typeof(Sprite));
                    }
                    aEventManager.Shopkeeper_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                // This only records the index; unlike the prom blocks, it changes no scene
                // sprites.
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:CAFETERIA_SHOPKEEPER"))
                {
                    aEventManager.Shopkeeper_SpecialCafeteria = aEventIndex;
                    break;
                }
            }
        }

        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_DAHLIA"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_dahlia", typeof(Sprite));
                    }
                    aEventManager.Dahlia_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_HUNTER"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_hunter", typeof(Sprite));
                    }
                    aEventManager.Hunter_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                // This is a substring test after upper-casing, so any tag that starts with this
                // text also matches, for example one with extra letters after HOPE.
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_HOPE"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_hope", typeof(Sprite));
                    }
                    aEventManager.Hope_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_FAITH"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_faith", typeof(Sprite));
                    }
                    aEventManager.Faith_Ending = aEventIndex;
                    break;
                }
            }
        }
        if (aEventManager.Events[aEventIndex].ArgumentTags != null && aEventManager.Events[aEventIndex].ArgumentTags.Length > 0)
        {
            for (int i = 0; i < aEventManager.Events[aEventIndex].ArgumentTags.Length; i++)
            {
                if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_NARRATOR"))
                {
                    for (int j = 0; j < aEventManager.Events[aEventIndex].EventScenes.Length; j++)
                    {
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_BG =
                            (Sprite)Resources.Load(GetEndingSuccessBG(), typeof(Sprite));
                        aEventManager.Events[aEventIndex].EventScenes[j].Illustration_FG =
                            (Sprite)Resources.Load("Illustrations/Endings/Success/ending_success_narrator", typeof(Sprite));
                    }
                    aEventManager.Narrator_Ending = aEventIndex;
                    break;
                }
            }
        }

        // This is only reached when every check passed, so a missing log line means the event
        // stopped early.
        if (aVerboseOnConclusion)
        {
            Debug.Log("Event " + aEventIndex + " : " + aEventName + " processed.");
        }
    }
    /// <summary>
    /// Links events into chains from mContinuitiesBuffer, which maps an event name to up to four
    /// "Name:bool" entries. Entry position 0–3 selects the Option1Success, Option1Failure,
    /// Option2Success or Option2Failure slot. Returns false if any link cannot be resolved, if the
    /// links form a loop or if branches from one start differ in length.
    /// </summary>
    private bool CheckAndSetContinuities(EventManager aEventManager)
    {
        // Starts true and is only ever cleared. Each link that cannot be resolved is logged and
        // the loop goes on, so one run reports every broken link.
        bool processWithoutErrors = true;

        // Indices of events that own links (the parents, keyed in the buffer). After pruning, only
        // the events that start a chain are left in it.
        List<int> continuityRoots = new List<int>();
        // Indices of events that are linked to (the children), each added once.
        List<int> continuityNodes = new List<int>();

        foreach (KeyValuePair<string, string[]> kvp in mContinuitiesBuffer)
        {
            for (int i = 0; i < kvp.Value.Length; i++)
            {
                // A null or empty entry leaves that option slot untouched. For example,
                // {"B:false", "", "C:true"} fills only the Option1Success and Option2Success
                // slots.
                if (kvp.Value[i] == null || kvp.Value[i] == string.Empty)
                {
                    continue;
                }

                bool continuityEventFound = false;
                for (int j = 0; j < aEventManager.Events.Length; j++)
                {
                    char[] splitChars = new char[1] { ':' };
                    // Each entry must be a name, a colon and text that bool.Parse accepts ("true"
                    // or "false" in any case). An entry without the colon has no second part, and
                    // bool.Parse throws on any other text.
                    string[] splitted = kvp.Value[i].Split(splitChars);

                    // Names are compared ignoring case, and the first matching event wins, so
                    // duplicate event names always resolve to the lower index.
                    if (splitted[0].ToUpper() == aEventManager.Events[j].EventName.ToUpper())
                    {
                        for (int k = 0; k < aEventManager.Events.Length; k++)
                        {
                            // The buffer key names the parent event, again matched ignoring case
                            // with the first match winning. The link only counts as found when
                            // both the child and the parent exist.
                            if (aEventManager.Events[k].EventName.ToUpper() == kvp.Key.ToUpper())
                            {
                                continuityEventFound = true;
                                // ContinuityData is created only when missing, so slots set by
                                // earlier entries or earlier keys for the same event are kept.
                                if (aEventManager.Events[k].ContinuityData == null)
                                {
                                    aEventManager.Events[k].ContinuityData = new EventManager.CEventFlow.CEventContinuity();
                                }

                                // Only events that own links get Initialized set. Later steps rely
                                // on this flag to tell parents from the ends of chains.
                                aEventManager.Events[k].ContinuityData.Initialized = true;
                                switch (i)
                                {
                                    case 0:
                                        {
                                            aEventManager.Events[k].ContinuityData.Option1Success_ContinuityIndex = j;
                                            // The slot stores the child's position in Events. The
                                            // parsed boolean is kept alongside it as given.
                                            aEventManager.Events[k].ContinuityData.Option1Success_IsSelfContinuity = bool.Parse(splitted[1]);
                                            break;
                                        }
                                    case 1:
                                        {
                                            aEventManager.Events[k].ContinuityData.Option1Failure_ContinuityIndex = j;
                                            aEventManager.Events[k].ContinuityData.Option1Failure_IsSelfContinuity = bool.Parse(splitted[1]);
                                            break;
                                        }
                                    case 2:
                                        {
                                            aEventManager.Events[k].ContinuityData.Option2Success_ContinuityIndex = j;
                                            aEventManager.Events[k].ContinuityData.Option2Success_IsSelfContinuity = bool.Parse(splitted[1]);
                                            break;
                                        }
                                    case 3:
                                        {
                                            aEventManager.Events[k].ContinuityData.Option2Failure_ContinuityIndex = j;
                                            aEventManager.Events[k].ContinuityData.Option2Failure_IsSelfContinuity = bool.Parse(splitted[1]);
                                            break;
                                        }
                                    // Entries past position 3 set no slot, but they still mark the
                                    // parent initialized and record both indices in the lists
                                    // below.
                                    default:
                                        {
                                            break;
                                        }
                                }
                                if (!continuityRoots.Contains(k))
                                {
                                    continuityRoots.Add(k);
                                }
                                if (!continuityNodes.Contains(j))
                                {
                                    continuityNodes.Add(j);
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
                // Raised when either the child name or the key has no event. The message cuts at
                // the last colon, so it shows just the name.
                if (!continuityEventFound)
                {
                    processWithoutErrors = false;
                    Debug.LogError("ERROR! Continuity event not found: " + kvp.Value[i].Substring(0, kvp.Value[i].LastIndexOf(':')) + " :: in event " + kvp.Key);
                }
            }
        }

        // The graph walk only runs when every link resolved; otherwise the method returns false
        // straight away.
        if (processWithoutErrors)
        {
            // An event that is both a parent and a child appears twice in this list, once from
            // each source list. Its count therefore counts that event twice, and it bounds the
            // loop guard below.
            List<int> continuityAll = new List<int>(continuityRoots);
            continuityAll.AddRange(continuityNodes);


            //former/older roots = beginning of a flow => are roots and not children events => continuityRoots.Remove(someChildEvent)
            for (int i = continuityRoots.Count - 1; i >= 0; i--)
            {
                // A parent that is also somebody's child is not a chain start, so it is dropped.
                // Iterating backwards keeps RemoveAt from skipping entries.
                if (continuityNodes.Contains(continuityRoots[i]))
                {
                    continuityRoots.RemoveAt(i);
                }
            }

            for (int i = 0; i < continuityRoots.Count; i++)
            {
                {
                    aEventManager.Events[continuityRoots[i]].ContinuityData.IsContinuityRoot = true;
                }
            }

            //older nodes = no children but they did have specified options
            List<int> continuityUnfinishedNodes = new List<int>();
            // A child that owns no links of its own ends a chain. These ends are where the length
            // walk starts.
            for (int i = 0; i < continuityNodes.Count; i++)
            {
                if (aEventManager.Events[continuityNodes[i]].ContinuityData == null || !aEventManager.Events[continuityNodes[i]].ContinuityData.Initialized)
                {
                    continuityUnfinishedNodes.Add(continuityNodes[i]);
                }
            }


            // Maps each chain start to the length of every path that reached it, so that branches
            // can be compared afterwards.
            Dictionary<int, List<int>> continuityUnfinishedRootsStepsData = new Dictionary<int, List<int>>(); //root index => events length

            for (int i = 0; i < continuityUnfinishedNodes.Count; i++)
            {
                // Step counts events from the chain end, inclusive. The end itself is 1, its
                // parent 2, and so on.
                int step = 1; //start

                // Root is the node currently being examined while climbing, not a start in the
                // IsContinuityRoot sense. When no parent points at it, it is the start that the
                // lengths are recorded under.
                int root = continuityUnfinishedNodes[i];
                List<int> parentsToTalkAbout = new List<int>();
                List<int> parentsStepsToTalkAbout = new List<int>();

                bool noParent = true;


                // History keeps every node reached from this chain end together with its step. It
                // is used both to avoid queuing duplicates and to write lengths back later.
                List<int> parentsHistory = new List<int>() { continuityUnfinishedNodes[i] };
                List<int> parentsHistorySteps = new List<int>() { 1 };

                bool finishedInSearch = false;
                while (!finishedInSearch)
                {
                    // A parent is any event whose initialized continuity slots point at the
                    // current event. Every parent found is queued once per step, so branching
                    // chains are explored one path at a time.
                    noParent = true;
                    for (int t = 0; t < continuityAll.Count; t++)
                    {
                        if (aEventManager.Events[continuityAll[t]].ContinuityData != null && aEventManager.Events[continuityAll[t]].ContinuityData.Initialized)
                        {
                            if (aEventManager.Events[continuityAll[t]].ContinuityData.Option1Success_ContinuityIndex == root ||
                                aEventManager.Events[continuityAll[t]].ContinuityData.Option1Failure_ContinuityIndex == root ||
                                aEventManager.Events[continuityAll[t]].ContinuityData.Option2Success_ContinuityIndex == root ||
                                aEventManager.Events[continuityAll[t]].ContinuityData.Option2Failure_ContinuityIndex == root)
                            {


                                noParent = false;
                                // A valid chain cannot be longer than the number of linked events,
                                // so a longer walk means the links form a loop.
                                if (step + 1 > continuityAll.Count)
                                {
                                    processWithoutErrors = false;
                                    Debug.LogError("ERROR! Continuity loop found at event: " + aEventManager.Events[continuityAll[t]].EventName);
                                    continue;
                                }
                                // Because continuityAll can hold the same index twice, one scan
                                // can find the same parent twice. Checking the history at the same
                                // step keeps it from being queued again.
                                bool alreadyQueued = false;
                                for (int h = 0; h < parentsHistory.Count; h++)
                                {
                                    if (parentsHistory[h] == continuityAll[t] && parentsHistorySteps[h] == step + 1)
                                    {
                                        alreadyQueued = true;
                                        break;
                                    }
                                }
                                if (alreadyQueued)
                                {
                                    continue;
                                }
                                parentsToTalkAbout.Add(continuityAll[t]);
                                parentsStepsToTalkAbout.Add(step + 1);

                                parentsHistory.Add(continuityAll[t]);
                                parentsHistorySteps.Add(step + 1);
                            }
                        }
                    }

                    if (!noParent)
                    {
                        step++;
                    }
                    else
                    {
                        // No parent points at this node, so it starts a chain. The step reached
                        // here is the full length of this path, and it is stored under this start.
                        if (!continuityUnfinishedRootsStepsData.ContainsKey(root))
                        {
                            continuityUnfinishedRootsStepsData.Add(root, new List<int>());
                        }

                        continuityUnfinishedRootsStepsData[root].Add(step);

                        // Every initialized node in the history, other than the start itself, gets
                        // its distance from the chain end. When several paths pass through the
                        // same node, the last path to reach a start overwrites the value.
                        for (int t = 0; t < parentsHistory.Count; t++)
                        {
                            if (aEventManager.Events[parentsHistory[t]].ContinuityData != null && aEventManager.Events[parentsHistory[t]].ContinuityData.Initialized)
                            {
                                if (parentsHistory[t] != root)
                                {
                                    aEventManager.Events[parentsHistory[t]].ContinuityData.ContinuityEventLengthFromThisNode = parentsHistorySteps[t];
                                }
                            }
                        }
                    }

                    // Parents are taken in first-in, first-out order, so all paths from one chain
                    // end are explored level by level. The popped entry's step replaces the
                    // current step.
                    if (parentsToTalkAbout.Count > 0)
                    {
                        step = parentsStepsToTalkAbout[0];
                        parentsStepsToTalkAbout.RemoveAt(0);

                        root = parentsToTalkAbout[0];
                        parentsToTalkAbout.RemoveAt(0);
                    }
                    else
                    {
                        finishedInSearch = true;
                    }
                }
            }

            //check equality of event lengths

            foreach (KeyValuePair<int, List<int>> kvp in continuityUnfinishedRootsStepsData)
            {
                // Every path into a start must have the same length. Example: A links to B and C,
                // and B links to D. The walk from D records 3 for A (D, B, A) and the walk from C
                // records 2 (C, A), so A is reported.
                int length = kvp.Value[0];
                for (int k = 0; k < kvp.Value.Count; k++)
                {
                    if (length != kvp.Value[k])
                    {
                        processWithoutErrors = false;
                        Debug.LogWarning("ERROR! Different length in continuity branches from root event: " + aEventManager.Events[kvp.Key].EventName);
                        break;
                    }
                }

                // The first recorded length is stored even when the branches disagree. A key is
                // always a parent event, because each chain end is linked from at least one
                // initialized event, so its ContinuityData exists.
                aEventManager.Events[kvp.Key].ContinuityData.ContinuityEventLengthFromThisNode = length;
            }
        }




        // False if any link failed to resolve, a loop was hit or the branch lengths differ.
        return processWithoutErrors;
    }
    /// <summary>
    /// Removes one event by rebuilding the array. Every event after aEventIndex moves down one
    /// position, so any event index stored elsewhere that points past it now refers to a different
    /// event.
    /// </summary>
    public void DeleteEvent(
        EventManager aEventManager,
        int aEventIndex
        )
    {
        // The old array reference is kept so its entries can be copied into the shorter array. The
        // event objects themselves are reused, not cloned.
        EventManager.CEventFlow[] tempEvents = aEventManager.Events;

        // The new array is exactly one shorter, so aEventIndex must be a valid index into Events.
        // Otherwise no entry is skipped and the copy runs past the end of the new array.
        aEventManager.Events = new EventManager.CEventFlow[aEventManager.Events.Length - 1];
        int counter = 0;
        for (int i = 0; i < tempEvents.Length; i++)
        {
            // Every entry except the removed one is copied in its original order, and counter
            // tracks the next free slot.
            if (i != aEventIndex)
            {
                aEventManager.Events[counter] = tempEvents[i];
                counter++;
            }
        }
    }
    #endregion
}
