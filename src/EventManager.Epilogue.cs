/*
 * Picks up to three epilogue lines for the end of a run and stores their event keys in the
 * PlayerPrefs keys Custom1 to Custom3. It also plays the epilogue intro, custom lines and outro,
 * and runs two sprite fade coroutines. CoStartEpilogueCredits calls CalculateEpilogueCustomLines
 * while the in-game GameManager still exists, and only then loads the credits scene.
 * CalculateEpilogueCustomLines scans Special events for EPILOGUE_ tags and splits them into
 * conditional and filler candidates. It sorts them into tiered lists through
 * InsertEpiloguesInEventPriorityLists and GetEpilogueLineNpcs, then draws from the tiers in a
 * fixed order, pruning with CheckRemoveEpiloguesWithRepeatingNpc so no NPC gets two lines.
 * CoStartEpilogueCustomLine later reads a key back and starts that event by name, falling back to
 * the outro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using NGameConstants;

public partial class EventManager : MonoBehaviour
{
    #region collection epilogue indexes
    /// <summary>
    /// Fills Custom1, Custom2 and Custom3 in that order from a ranked pool of candidate events, at
    /// random within each tier. Any error or missing data returns at once, so the keys that were
    /// not yet written stay deleted. Needs GameManager.Instance, because play history and ending
    /// choices come from it.
    /// </summary>
    public void CalculateEpilogueCustomLines()
    {
        // The keys are cleared first so picks from an earlier run can't survive an early return.
        // An empty key later makes CoStartEpilogueCustomLine log and skip straight to the outro.
        PlayerPrefs.DeleteKey("Custom1");
        PlayerPrefs.DeleteKey("Custom2");
        PlayerPrefs.DeleteKey("Custom3");

        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Epilogue lines can only be chosen in InGame_School scene!");
            return;
        }

        string[] lLinesFound = new string[3] { string.Empty, string.Empty, string.Empty };

        List<int> lEpilogueIndexes_Specific = new List<int>();
        List<int> lEpilogueIndexes_Filler = new List<int>();

        //check all events that can be shown
        for (int i = LastStandardEvent + 1; i < GetEventIndexLimitToCheck(); ++i)
        {
            // Only Special events after the standard block, up to GetEventIndexLimitToCheck, are
            // candidates, and only if they carry argument tags. A conditional tag looks like
            // EPILOGUE_NPC1:NPC2|#EVENT#EVENTKEY:CHOICE or EPILOGUE_NPC1|#MINORNPC#NAME. A filler
            // tag has no '|' part.
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special && EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
            {
                for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                {
                    // Contains matches EPILOGUE_ anywhere in the tag, not only at its start.
                    if (EventsToUseRuntime[i].ArgumentTags[j].Contains("EPILOGUE_"))
                    {
                        // A tag exactly equal to one of these two markers stops the scan of this
                        // event's remaining tags. Tags seen before it in the array have already
                        // been classified.
                        if (EventsToUseRuntime[i].ArgumentTags[j] == "EPILOGUE_INTRO" || EventsToUseRuntime[i].ArgumentTags[j] == "EPILOGUE_OUTRO")
                        {
                            // The break leaves only the inner tag loop; the outer loop moves on to
                            // the next event.
                            break;
                        }

                        char[] aSplitChars = { '|' };
                        string[] lData = EventsToUseRuntime[i].ArgumentTags[j].Split(aSplitChars);

                        // A '|' section means the line has a condition to check. Without one the
                        // line is filler that is ranked only by how the ending NPCs were chosen.
                        if (lData.Length >= 2)
                        {
                            //has some condition for the epilogue to appear
                            lEpilogueIndexes_Specific.Add(i);
                        }
                        else
                        {
                            //filler lines
                            lEpilogueIndexes_Filler.Add(i);
                        }
                    }
                }
            }
        }

        // Filler lines are required even when conditional lines exist, and the method stores
        // nothing if there are none.
        if (lEpilogueIndexes_Filler.Count <= 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. No Epilogue events!");
            return;
        }

        // This warning is shown only when debug logging is enabled; the selection still goes on
        // with filler lines alone.
        if (lEpilogueIndexes_Specific.Count <= 0 && GeneralManager.Instance.Debug_EnabledLog)
        {
            GeneralManager.Instance.LogToFileOrConsole("WARNING. Only filler Epilogue events", false, true);
        }

        // Each tier is a pair of parallel lists. Entry n of the int list is an event index, and
        // entry n of the Npcs list is the NPC array for that line, so every add and remove must
        // touch both at the same position. The lists stay null until their first entry, which is
        // why every draw loop checks for null. Draw order is P1, P2, P3, P4, U2, P7, U4, U6.
        List<int> lEventsWithPriority1 = null;
        List<string[]> lEventsWithPriority1_Npcs = null;
        List<int> lEventsWithPriority2 = null;
        List<string[]> lEventsWithPriority2_Npcs = null;
        List<int> lEventsWithPriority3 = null;
        List<string[]> lEventsWithPriority3_Npcs = null;
        List<int> lEventsWithPriority4 = null;
        List<string[]> lEventsWithPriority4_Npcs = null;
        List<int> lEventsWithPriority7 = null;
        List<string[]> lEventsWithPriority7_Npcs = null;

        //organize specific lines into priority lists
        for (int i = 0; i < lEpilogueIndexes_Specific.Count; ++i)
        {
            char[] aSplitChars = { '|' };
            // The condition is re-read from the event's first tag, split on '|' into the NPC part
            // [0] and the condition part [1].
            string[] lData = EventsToUseRuntime[lEpilogueIndexes_Specific[i]].ArgumentTags[0].Split(aSplitChars);
            // On failure the whole selection stops and nothing further is stored.
            if (lData.Length <= 1)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR with Specific Epilogue conditions. " + EventsToUseRuntime[lEpilogueIndexes_Specific[i]].EventName + " ::: " + lData[0]);
                return;
            }

            if (lData[1].Contains("#MINORNPC#"))
            {
                // After the marker is stripped, the remaining text must equal a minor NPC name
                // exactly (case-sensitive). For example, #MINORNPC#NAME leaves NAME.
                lData[1] = lData[1].Replace("#MINORNPC#", string.Empty);
                string lMinorNpc = string.Empty;
                //check for an existing minor npc
                for (int k = 0; k < GameConstants.GetMinorNpcs().Length; ++k)
                {
                    if (GameConstants.GetMinorNpcs()[k] == lData[1])
                    {
                        lMinorNpc = GameConstants.GetMinorNpcs()[k];
                        break;
                    }
                }

                if (lMinorNpc == string.Empty)
                {
                    //this is not a minor npc
                    GeneralManager.Instance.LogToFileOrConsole("ERROR Specific Epilogue condition; Minor NPC unrecognized: " + lData[1] + " in " + EventsToUseRuntime[lEpilogueIndexes_Specific[i]].EventName);
                    return;
                }
                else
                {
                    //has this minor npc appeared, on this run, 3 or more times?
                    if (GameManager.Instance.GetNumberOfOccurrencesForNpcThisRun(lMinorNpc) >= 3)
                    {
                        if (lEventsWithPriority7 == null)
                        {
                            lEventsWithPriority7 = new List<int>();
                            lEventsWithPriority7_Npcs = new List<string[]>();
                        }

                        lEventsWithPriority7.Add(lEpilogueIndexes_Specific[i]);
                        // The index is added before its NPCs are checked. If the NPCs are missing,
                        // the method returns and the two lists are not used again.
                        string[] lEpilogueNpcs = GetEpilogueLineNpcs(lData[0]);
                        if (lEpilogueNpcs == null)
                        {
                            GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data on epilogue event (npcs missing) " + EventsToUseRuntime[lEpilogueIndexes_Specific[i]].EventName);
                            return;
                        }
                        lEventsWithPriority7_Npcs.Add(lEpilogueNpcs);
                    }
                }
            }
            else
            {
                // Stripping #EVENT# is harmless when it is absent. The ':' split gives the event
                // key in [0] and an optional choice in [1]. For example, EVENTKEY:CHOICE gives
                // ["EVENTKEY", "CHOICE"].
                lData[1] = lData[1].Replace("#EVENT#", string.Empty);
                //event condition, check data
                aSplitChars = new char[1] { ':' };
                string[] recData = lData[1].Split(aSplitChars);

                int evIndex = -1;
                // This search runs to the end of EventsToUseRuntime rather than
                // GetEventIndexLimitToCheck. The key is the event name from its seventh character
                // on, uppercased, but recData[0] is not uppercased, so the tag must hold the key
                // in uppercase to match. Substring(6) throws for names shorter than six
                // characters.
                for (int i2 = LastStandardEvent + 1; i2 < EventsToUseRuntime.Length; ++i2)
                {
                    if (EventsToUseRuntime[i2].EventName.Substring(6).ToUpper() == recData[0])
                    {
                        evIndex = i2;
                        break;
                    }
                }

                // An unknown condition event aborts the whole selection, not just this line.
                if (evIndex == -1)
                {
                    //this event wasn't found
                    GeneralManager.Instance.LogToFileOrConsole("ERROR condition event not found! " + recData[0] + " in " + EventsToUseRuntime[lEpilogueIndexes_Specific[i]].EventName);
                    return;
                }

                if (recData.Length == 1)
                {
                    //was this event watched by someone
                    if (GameManager.Instance.WasEventPlayedByAnyPlayer(evIndex))
                    {
                        // With no choice given, any player having played the condition event is
                        // enough. The line's tier then depends on the condition event's type.
                        InsertEpiloguesInEventPriorityLists(lData[0], evIndex, lEpilogueIndexes_Specific[i], ref lEventsWithPriority1, ref lEventsWithPriority1_Npcs, ref lEventsWithPriority2, ref lEventsWithPriority2_Npcs, ref lEventsWithPriority3, ref lEventsWithPriority3_Npcs,
                            ref lEventsWithPriority4, ref lEventsWithPriority4_Npcs);
                    }
                }
                else
                {
                    //check if the event was watched by someone and if it was the selected path
                    try
                    {
                        // Enum.Parse ignores case here. It also accepts a numeric string, and it
                        // throws for an unknown name. That exception lands in the catch below,
                        // which logs and aborts the whole selection.
                        EEventChoiceSelected eventChoice = (EEventChoiceSelected)Enum.Parse(typeof(EEventChoiceSelected), recData[1], ignoreCase: true);

                        //verify
                        if (GameManager.Instance.WasEventPlayedByAnyPlayer(evIndex, eventChoice))
                        {
                            InsertEpiloguesInEventPriorityLists(lData[0], evIndex, lEpilogueIndexes_Specific[i], ref lEventsWithPriority1, ref lEventsWithPriority1_Npcs, ref lEventsWithPriority2, ref lEventsWithPriority2_Npcs, ref lEventsWithPriority3, ref lEventsWithPriority3_Npcs,
                                ref lEventsWithPriority4, ref lEventsWithPriority4_Npcs);
                        }
                    }
                    catch
                    {
                        // This catch also receives anything thrown by the play check or by the
                        // insert call in the try block.
                        GeneralManager.Instance.LogToFileOrConsole("ERROR condition path not recognized. " + recData[1] + " in " + EventsToUseRuntime[lEpilogueIndexes_Specific[i]].EventName);
                        return;
                    }
                }
            }
        }

        // Filler lines are ranked by how often their single NPC appears in the ending choice list.
        // With a list of [A, A, B], a line for A counts 2 and goes to U2, a line for B counts 1
        // and goes to U4, and a line for C counts 0 and goes to U6.
        List<int> lEventsWithUniquePriority2 = null;
        List<string[]> lEventsWithUniquePriority2_Npcs = null;
        List<int> lEventsWithUniquePriority4 = null;
        List<string[]> lEventsWithUniquePriority4_Npcs = null;
        List<int> lEventsWithUniquePriority6 = null;
        List<string[]> lEventsWithUniquePriority6_Npcs = null;
        //get possible filler lines
        List<string> lEndingNpcs = GameManager.Instance.GetNpcsChosenForEnding();
        for (int i = 0; i < lEpilogueIndexes_Filler.Count; ++i)
        {
            // Filler tags have no '|' part, so the whole first tag goes to the NPC parser.
            string[] lNpcs = GetEpilogueLineNpcs(EventsToUseRuntime[lEpilogueIndexes_Filler[i]].ArgumentTags[0]);
            if (lNpcs == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data on epilogue event (npcs missing) " + EventsToUseRuntime[lEpilogueIndexes_Filler[i]].EventName);
                return;
            }

            // Filler lines must name exactly one NPC, because the tier test counts a single name.
            if (lNpcs.Length <= 0 || lNpcs.Length > 1)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR, invalid data on epilogue event (only 1 npc allowed in filler lines) " + EventsToUseRuntime[lEpilogueIndexes_Filler[i]].EventName);
                return;
            }

            // The counter counts duplicates in the ending list; it is not a yes/no check.
            int lNpcChosenForEnding = 0;
            for (int j = 0; j < lEndingNpcs.Count; ++j)
            {
                // The comparison is exact against the name that GetEpilogueLineNpcs has already
                // uppercased.
                if (lEndingNpcs[j] == lNpcs[0])
                {
                    lNpcChosenForEnding++;
                }
            }

            if (lNpcChosenForEnding >= 2)
            {
                if (lEventsWithUniquePriority2 == null)
                {
                    lEventsWithUniquePriority2 = new List<int>();
                    lEventsWithUniquePriority2_Npcs = new List<string[]>();
                }

                lEventsWithUniquePriority2.Add(lEpilogueIndexes_Filler[i]);
                lEventsWithUniquePriority2_Npcs.Add(lNpcs);
            }
            else if (lNpcChosenForEnding >= 1)
            {
                if (lEventsWithUniquePriority4 == null)
                {
                    lEventsWithUniquePriority4 = new List<int>();
                    lEventsWithUniquePriority4_Npcs = new List<string[]>();
                }

                lEventsWithUniquePriority4.Add(lEpilogueIndexes_Filler[i]);
                lEventsWithUniquePriority4_Npcs.Add(lNpcs);
            }
            else
            {
                if (lEventsWithUniquePriority6 == null)
                {
                    lEventsWithUniquePriority6 = new List<int>();
                    lEventsWithUniquePriority6_Npcs = new List<string[]>();
                }

                lEventsWithUniquePriority6.Add(lEpilogueIndexes_Filler[i]);
                lEventsWithUniquePriority6_Npcs.Add(lNpcs);
            }
        }
        //------------

        bool lFound1 = false;
        // The three flags track which PlayerPrefs slot comes next: each pick fills the lowest
        // unfilled slot.
        bool lFound2 = false;
        bool lFound3 = false;

        // Holds every NPC that already has a chosen line. Later pruning removes any candidate that
        // shares a name with it.
        List<string> lNpcsWatching = new List<string>();

        // Each pass fills exactly one slot, so a tier loop ends after at most three passes, before
        // the count of 10 is reached. It also ends when its list runs empty.
        int lLoopCount = 0;
        //choose the highest priority as possible to choose lines for optimal story visibility
        while (lLoopCount < 10 && lEventsWithPriority1 != null && lEventsWithPriority1.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            // The int overload of Random.Range excludes its upper bound, so the index is always
            // valid for a non-empty list.
            int lChosenOne1 = UnityEngine.Random.Range(0, lEventsWithPriority1.Count);

            if (!lFound1)
            {
                lFound1 = true;
                // The stored value is the event name from its seventh character on, the same key
                // form that StartEventByName later receives.
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithPriority1[lChosenOne1]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithPriority1[lChosenOne1]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithPriority1[lChosenOne1]].EventName.Substring(6));
            }

            // The NPCs are recorded before pruning, so the pick's own NPCs remove any other line
            // that features them.
            lNpcsWatching.AddRange(lEventsWithPriority1_Npcs[lChosenOne1]);

            // The pick is removed from both parallel lists at the same index so they stay aligned.
            lEventsWithPriority1.RemoveAt(lChosenOne1);
            lEventsWithPriority1_Npcs.RemoveAt(lChosenOne1);

            //gets rid of epilogues with npcs already used on lNpcsWatching or on uniquepriority lists
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority1, ref lEventsWithPriority1_Npcs);
            // Only the current tier and the tiers drawn after it are pruned. Tiers already drawn
            // are never read again.
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority2, ref lEventsWithPriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority3, ref lEventsWithPriority3_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority4, ref lEventsWithPriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority2, ref lEventsWithUniquePriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority7, ref lEventsWithPriority7_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        // Returns as soon as all three slots are filled, so the lower tiers are never consulted.
        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // Same pattern for P2, lines whose condition event is a BigPlotline. The P1 list is no
        // longer pruned because it is never drawn again.
        while (lLoopCount < 10 && lEventsWithPriority2 != null && lEventsWithPriority2.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne2 = UnityEngine.Random.Range(0, lEventsWithPriority2.Count);


            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithPriority2[lChosenOne2]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithPriority2[lChosenOne2]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithPriority2[lChosenOne2]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithPriority2_Npcs[lChosenOne2]);

            lEventsWithPriority2.RemoveAt(lChosenOne2);
            lEventsWithPriority2_Npcs.RemoveAt(lChosenOne2);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority2, ref lEventsWithPriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority3, ref lEventsWithPriority3_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority4, ref lEventsWithPriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority2, ref lEventsWithUniquePriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority7, ref lEventsWithPriority7_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // P3 holds lines whose condition event is LoveChoice, Normal or GoodRelationship.
        while (lLoopCount < 10 && lEventsWithPriority3 != null && lEventsWithPriority3.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne3 = UnityEngine.Random.Range(0, lEventsWithPriority3.Count);

            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithPriority3[lChosenOne3]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithPriority3[lChosenOne3]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithPriority3[lChosenOne3]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithPriority3_Npcs[lChosenOne3]);

            lEventsWithPriority3.RemoveAt(lChosenOne3);
            lEventsWithPriority3_Npcs.RemoveAt(lChosenOne3);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority3, ref lEventsWithPriority3_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority4, ref lEventsWithPriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority2, ref lEventsWithUniquePriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority7, ref lEventsWithPriority7_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // P4 holds lines whose condition event has any other type.
        while (lLoopCount < 10 && lEventsWithPriority4 != null && lEventsWithPriority4.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne4 = UnityEngine.Random.Range(0, lEventsWithPriority4.Count);

            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithPriority4[lChosenOne4]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithPriority4[lChosenOne4]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithPriority4[lChosenOne4]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithPriority4_Npcs[lChosenOne4]);

            lEventsWithPriority4.RemoveAt(lChosenOne4);
            lEventsWithPriority4_Npcs.RemoveAt(lChosenOne4);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority4, ref lEventsWithPriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority2, ref lEventsWithUniquePriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority7, ref lEventsWithPriority7_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // U2 holds filler lines for NPCs listed at least twice among the ending choices. They are
        // drawn before P7, so they outrank the minor-NPC lines.
        while (lLoopCount < 10 && lEventsWithUniquePriority2 != null && lEventsWithUniquePriority2.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne6 = UnityEngine.Random.Range(0, lEventsWithUniquePriority2.Count);
            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithUniquePriority2[lChosenOne6]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithUniquePriority2[lChosenOne6]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithUniquePriority2[lChosenOne6]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithUniquePriority2_Npcs[lChosenOne6]);

            lEventsWithUniquePriority2.RemoveAt(lChosenOne6);
            lEventsWithUniquePriority2_Npcs.RemoveAt(lChosenOne6);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority2, ref lEventsWithUniquePriority2_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority7, ref lEventsWithPriority7_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // P7 holds the minor-NPC lines that met the three-appearance threshold.
        while (lLoopCount < 10 && lEventsWithPriority7 != null && lEventsWithPriority7.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne5 = UnityEngine.Random.Range(0, lEventsWithPriority7.Count);
            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithPriority7[lChosenOne5]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithPriority7[lChosenOne5]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithPriority7[lChosenOne5]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithPriority7_Npcs[lChosenOne5]);

            lEventsWithPriority7.RemoveAt(lChosenOne5);
            lEventsWithPriority7_Npcs.RemoveAt(lChosenOne5);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithPriority7, ref lEventsWithPriority7_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // U4 holds filler lines for NPCs listed once among the ending choices.
        while (lLoopCount < 10 && lEventsWithUniquePriority4 != null && lEventsWithUniquePriority4.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne7 = UnityEngine.Random.Range(0, lEventsWithUniquePriority4.Count);
            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithUniquePriority4[lChosenOne7]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithUniquePriority4[lChosenOne7]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithUniquePriority4[lChosenOne7]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithUniquePriority4_Npcs[lChosenOne7]);

            lEventsWithUniquePriority4.RemoveAt(lChosenOne7);
            lEventsWithUniquePriority4_Npcs.RemoveAt(lChosenOne7);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority4, ref lEventsWithUniquePriority4_Npcs);
            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }

        if (lFound1 && lFound2 && lFound3)
        {
            //no more lines need to be searched, all found, continue
            return;
        }

        lLoopCount = 0;
        // U6, filler lines for NPCs not chosen for the ending, is the last resort. Any slot still
        // unfilled after this loop keeps its key deleted.
        while (lLoopCount < 10 && lEventsWithUniquePriority6 != null && lEventsWithUniquePriority6.Count > 0 && (!lFound1 || !lFound2 || !lFound3))
        {
            lLoopCount++;
            int lChosenOne8 = UnityEngine.Random.Range(0, lEventsWithUniquePriority6.Count);
            if (!lFound1)
            {
                lFound1 = true;
                PlayerPrefs.SetString("Custom1", EventsToUseRuntime[lEventsWithUniquePriority6[lChosenOne8]].EventName.Substring(6));
            }
            else if (!lFound2)
            {
                lFound2 = true;
                PlayerPrefs.SetString("Custom2", EventsToUseRuntime[lEventsWithUniquePriority6[lChosenOne8]].EventName.Substring(6));
            }
            else if (!lFound3)
            {
                lFound3 = true;
                PlayerPrefs.SetString("Custom3", EventsToUseRuntime[lEventsWithUniquePriority6[lChosenOne8]].EventName.Substring(6));
            }

            lNpcsWatching.AddRange(lEventsWithUniquePriority6_Npcs[lChosenOne8]);

            lEventsWithUniquePriority6.RemoveAt(lChosenOne8);
            lEventsWithUniquePriority6_Npcs.RemoveAt(lChosenOne8);

            CheckRemoveEpiloguesWithRepeatingNpc(lNpcsWatching, ref lEventsWithUniquePriority6, ref lEventsWithUniquePriority6_Npcs);
        }
    }

    /// <summary>
    /// The tier depends on the type of the condition event, not the epilogue event: Item goes to 1,
    /// BigPlotline to 2, LoveChoice, Normal and GoodRelationship to 3, and anything else to 4. The
    /// lists are passed by ref because a list may be created here, and the caller's variables must
    /// receive the new instance.
    /// </summary>
    private void InsertEpiloguesInEventPriorityLists(string aArgumentData, int aConditionEventIndex, int aEpilogueIndex, ref List<int> aListPriority1, ref List<string[]> aListPriority1_Npcs, ref List<int> aListPriority2, ref List<string[]> aListPriority2_Npcs, ref List<int> aListPriority3, ref List<string[]> aListPriority3_Npcs, ref List<int> aListPriority4, ref List<string[]> aListPriority4_Npcs)
    {
        string[] lNpcs = GetEpilogueLineNpcs(aArgumentData);
        // A line with bad NPC data is skipped here, while the caller goes on with the next
        // candidate. This differs from the filler path, which aborts.
        if (lNpcs == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data on epilogue event (npcs missing) " + EventsToUseRuntime[aEpilogueIndex].EventName);
            return;
        }

        //organize per priority level
        switch (EventsToUseRuntime[aConditionEventIndex].EventType)
        {
            case EEventType.Item:
                {
                    if (aListPriority1 == null)
                    {
                        aListPriority1 = new List<int>();
                        aListPriority1_Npcs = new List<string[]>();
                    }

                    aListPriority1.Add(aEpilogueIndex);
                    aListPriority1_Npcs.Add(lNpcs);
                    break;
                }
            case EEventType.BigPlotline:
                {
                    if (aListPriority2 == null)
                    {
                        aListPriority2 = new List<int>();
                        aListPriority2_Npcs = new List<string[]>();
                    }

                    aListPriority2.Add(aEpilogueIndex);
                    aListPriority2_Npcs.Add(lNpcs);
                    break;
                }
            case EEventType.LoveChoice:
            case EEventType.Normal:
            case EEventType.GoodRelationship:
                {
                    if (aListPriority3 == null)
                    {
                        aListPriority3 = new List<int>();
                        aListPriority3_Npcs = new List<string[]>();
                    }

                    aListPriority3.Add(aEpilogueIndex);
                    aListPriority3_Npcs.Add(lNpcs);
                    break;
                }
            default:
                {
                    if (aListPriority4 == null)
                    {
                        aListPriority4 = new List<int>();
                        aListPriority4_Npcs = new List<string[]>();
                    }

                    aListPriority4.Add(aEpilogueIndex);
                    aListPriority4_Npcs.Add(lNpcs);
                    break;
                }
        }
    }

    /// <summary>
    /// Takes the text after the first '_' and splits it on ':' into NPC names, uppercased in place.
    /// For example, EPILOGUE_npc1:npc2 gives ["NPC1", "NPC2"] if both are speakers. Pieces after a
    /// second '_' are ignored. Returns null if there is no '_' section or any name is not an NPC
    /// speaker.
    /// </summary>
    private string[] GetEpilogueLineNpcs(string aArgumentData)
    {
        char[] aSplitChars = { '_' };
        string[] lData = aArgumentData.Split(aSplitChars);
        if (lData.Length < 2)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data " + aArgumentData);
            return null;
        }

        aSplitChars = new char[1] { ':' };
        string[] lNpcs = lData[1].Split(aSplitChars);
        for (int i = 0; i < lNpcs.Length; ++i)
        {
            // Uppercasing here makes the speaker check and all later comparisons use the uppercase
            // form.
            lNpcs[i] = lNpcs[i].ToUpper();
            //check the npc (only chosen ones can be afforded epilogue lines)
            bool lFound = false;
            for (int j = 0; j < GameConstants.GetNpcSpeakers().Length; ++j)
            {
                if (lNpcs[i] == GameConstants.GetNpcSpeakers()[j])
                {
                    lFound = true;
                    break;
                }
            }

            // A single unknown name rejects the whole line, not just that name.
            if (!lFound)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR, unrecognised npc in epilogue line " + lNpcs[i]);
                return null;
            }
        }

        return lNpcs;
    }

    /// <summary>
    /// Drops every candidate line that features any NPC already holding a line. The loop runs
    /// backwards so RemoveAt does not shift entries that have not been checked yet. A null tier is
    /// left untouched; both lists of a tier are created together, so checking one covers both.
    /// </summary>
    private void CheckRemoveEpiloguesWithRepeatingNpc(List<string> aNpcsWithLine, ref List<int> aList, ref List<string[]> aList_Npcs)
    {
        if (aList_Npcs != null)
        {
            //go through all, find out which npcs already have a line and remove them from this list
            for (int i = aList_Npcs.Count - 1; i >= 0; --i)
            {
                // The flag is set on the first shared name, and both inner loops break out early.
                bool lFound = false;
                for (int j = 0; j < aList_Npcs[i].Length; ++j)
                {
                    for (int k = 0; k < aNpcsWithLine.Count; ++k)
                    {
                        if (aList_Npcs[i][j] == aNpcsWithLine[k])
                        {
                            lFound = true;
                            break;
                        }
                    }

                    if (lFound)
                    {
                        break;
                    }
                }

                //remove them
                if (lFound)
                {
                    // Removing the same index from both lists keeps the index/NPC pairing intact.
                    aList.RemoveAt(i);
                    aList_Npcs.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Chooses an NPC without a line yet: first from the ending choices, then from the locked
    /// interests, then from the lovable NPC list, in that order. It then returns a random filler
    /// event whose CharacterTags include that NPC. Returns 0 when no NPC or no matching filler
    /// exists.
    /// </summary>
    private int ChooseEpilogueFillerEvent(List<int> aFillerEpilogues, List<string> aNpcsWithLine)
    {
        List<string> lEndingNpcs = GameManager.Instance.GetNpcsChosenForEnding();
        string lNpcChosen = string.Empty;
        //try npcs picked for the ending
        for (int i = 0; i < lEndingNpcs.Count; ++i)
        {
            // List order decides: the first ending NPC not already holding a line wins.
            if (!aNpcsWithLine.Contains(lEndingNpcs[i]))
            {
                lNpcChosen = lEndingNpcs[i];
                break;
            }
        }

        if (lNpcChosen == string.Empty)
        {
            //try on opinionated npcs
            lEndingNpcs = GameManager.Instance.GetAllLockedInterests();
            for (int i = 0; i < lEndingNpcs.Count; ++i)
            {
                if (!aNpcsWithLine.Contains(lEndingNpcs[i]))
                {
                    lNpcChosen = lEndingNpcs[i];
                    break;
                }
            }
        }

        if (lNpcChosen == string.Empty)
        {
            //any lovable npc works
            for (int i = 0; i < GameConstants.GetLovableNpcs().Length; ++i)
            {
                if (!aNpcsWithLine.Contains(GameConstants.GetLovableNpcs()[i]))
                {
                    lNpcChosen = GameConstants.GetLovableNpcs()[i];
                    break;
                }
            }
        }

        if (lNpcChosen == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR not enough final endings!");
            return 0;
        }

        //pick one iterator from the ones with this npc
        List<int> lFillerEpisWithNpcs = new List<int>();
        for (int i = 0; i < aFillerEpilogues.Count; ++i)
        {
            bool lHasNpc = false;
            // Events without CharacterTags can never match and are passed over.
            if (EventsToUseRuntime[aFillerEpilogues[i]].CharacterTags != null)
            {
                for (int j = 0; j < EventsToUseRuntime[aFillerEpilogues[i]].CharacterTags.Length; ++j)
                {
                    if (lNpcChosen == EventsToUseRuntime[aFillerEpilogues[i]].CharacterTags[j])
                    {
                        lHasNpc = true;
                        break;
                    }
                }
            }

            if (lHasNpc)
            {
                lFillerEpisWithNpcs.Add(aFillerEpilogues[i]);
            }
        }

        if (lFillerEpisWithNpcs.Count <= 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR not enough final endings fillers!");
            return 0;
        }

        // The int overload of Random.Range excludes its upper bound, so every matching filler has
        // an equal chance.
        return lFillerEpisWithNpcs[UnityEngine.Random.Range(0, lFillerEpisWithNpcs.Count)];
    }

    /// <summary>
    /// aLineCount builds the key name, so 1 to 3 read Custom1 to Custom3. An empty key goes to the
    /// outro at once, without the half-second delay.
    /// </summary>
    private IEnumerator CoStartEpilogueCustomLine(int aLineCount)
    {
        string lLineEvent = PlayerPrefs.GetString("Custom" + aLineCount, string.Empty);
        if (lLineEvent == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Not found epilogue line");
            StartEpilogueEventOutro();
            yield break;
        }

        yield return new WaitForSeconds(0.5f);

        // StartEventByName gets the stored key. If it reports failure, the epilogue skips to its
        // outro rather than stalling.
        if (!StartEventByName(lLineEvent))
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Not found epilogue line");
            StartEpilogueEventOutro();
        }
    }

    /// <summary>
    /// Waits half a second before the outro, the same pause a custom line gets before it starts.
    /// </summary>
    private IEnumerator CoStartEpilogueEventOutro()
    {
        yield return new WaitForSeconds(0.5f);
        StartEpilogueEventOutro();
    }
    #endregion

    /// <summary>
    /// Runs the credits sequence as a coroutine, because it needs a timed pause before the scene
    /// change.
    /// </summary>
    public void StartEpilogueCredits()
    {
        StartCoroutine(CoStartEpilogueCredits());
    }

    /// <summary>
    /// Order matters: lines must be chosen after the half-second wait but before the scene load,
    /// while GameManager.Instance still exists. Otherwise CalculateEpilogueCustomLines logs an
    /// error and leaves every key empty.
    /// </summary>
    private IEnumerator CoStartEpilogueCredits() 
    {
        //shouldn't be necessary, but as a safeguard
        ResetEvent(true);

        // The stat boxes are hidden before the fade starts.
        StatsManager.Instance.LockHideAllStatBoxes();

        FaderManager.Instance.FadeToAlpha(1f, 6f, 0);

        //timer before loading scene
        yield return new WaitForSeconds(0.5f);

        //calculates the events to be shown in epilogue
        CalculateEpilogueCustomLines();

        // Online mode ends before the credits scene loads, after the lines have been chosen.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            OnlinePlayer.DestroyAndEndOnlineMode();
        }

        // The target scene comes from GetCorrectCreditsScene.
        FaderManager.Instance.FadeOutAndLoadScene(1f, GeneralManager.Instance.GetCorrectCreditsScene());
    }

    /// <summary>
    /// Vanilla tries EPILOGUE_INTRO first and then EPILOGUE_INTRO_ST; DlcST tries them in the
    /// reverse order. Any other expansion value skips both lookups. If nothing is found, it logs
    /// and goes straight to the outro.
    /// </summary>
    public void StartEpilogueEvent()
    {
        //start from the intro event
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
        {
            //try loading the regular epilogue
            int IntroEp = GetIndexForEpilogue("EPILOGUE_INTRO");
            // GetIndexForEpilogue returns -1 when no Special event carries the exact tag.
            if (IntroEp != -1)
            {
                StartEvent(IntroEp);
                return;
            }
            else
            {
                //or try loading the more modern epilogue
                IntroEp = GetIndexForEpilogue("EPILOGUE_INTRO_ST");
                if (IntroEp != -1)
                {
                    StartEvent(IntroEp);
                    return;
                }
            }
        }
        else if(GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            int IntroEp = GetIndexForEpilogue("EPILOGUE_INTRO_ST");
            if (IntroEp != -1)
            {
                StartEvent(IntroEp);
                return;
            }
            else
            {
                //or try loading the regular epilogue
                IntroEp = GetIndexForEpilogue("EPILOGUE_INTRO");
                if (IntroEp != -1)
                {
                    StartEvent(IntroEp);
                    return;
                }
            } 
        }

        // Reached only when no intro was started, for either expansion or for an unknown one.
        GeneralManager.Instance.LogToFileOrConsole("ERROR, Epilogue intro event not found.");
        StartEpilogueEventOutro();
    }

    /// <summary>
    /// Same lookup order as the intro, using the OUTRO tags. If neither outro exists, it hides the
    /// event container and asks CreditsManager, if present, to finish the epilogue.
    /// </summary>
    public void StartEpilogueEventOutro()
    {
        //start from the outro event
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
        {
            //try loading the regular epilogue
            int IntroEp = GetIndexForEpilogue("EPILOGUE_OUTRO");
            if (IntroEp != -1)
            {
                StartEvent(IntroEp);
                return;
            }
            else
            {
                //or try loading the more modern epilogue
                IntroEp = GetIndexForEpilogue("EPILOGUE_OUTRO_ST");
                if (IntroEp != -1)
                {
                    StartEvent(IntroEp);
                    return;
                }
            }
        }
        else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            int IntroEp = GetIndexForEpilogue("EPILOGUE_OUTRO_ST");
            if (IntroEp != -1)
            {
                StartEvent(IntroEp);
                return;
            }
            else
            {
                //or try loading the regular epilogue
                IntroEp = GetIndexForEpilogue("EPILOGUE_OUTRO");
                if (IntroEp != -1)
                {
                    StartEvent(IntroEp);
                    return;
                }
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR, Epilogue outro event not found.");
        // The container is hidden before CreditsManager is told to finish, so nothing from the
        // epilogue stays on screen.
        SetEventContainerActive(false, true);
        if (CreditsManager.Instance != null)
        {
            CreditsManager.Instance.FinishEpilogueEventAndPlayVideo();
        }
    }

    /// <summary>
    /// Returns the first Special event in [0, GetEventIndexLimitToCheck) that has an argument tag
    /// exactly equal to aArgumentTag, or -1. Unlike the candidate scan, it starts at index 0, not
    /// after the standard events.
    /// </summary>
    private int GetIndexForEpilogue(string aArgumentTag)
    {
        for (int i = 0; i < GetEventIndexLimitToCheck(); ++i)
        {
            if (EventsToUseRuntime[i].EventType == NGameConstants.EEventType.Special && EventsToUseRuntime[i].ArgumentTags != null && EventsToUseRuntime[i].ArgumentTags.Length > 0)
            {
                for (int j = 0; j < EventsToUseRuntime[i].ArgumentTags.Length; j++)
                {
                    // Exact equality: EPILOGUE_INTRO does not match EPILOGUE_INTRO_ST.
                    if (EventsToUseRuntime[i].ArgumentTags[j] == aArgumentTag)
                    {
                        return i;
                    }
                }
            }
        }

        return -1;
    }
    

    private IEnumerator CoFadeOutPlayerSpriteAndStartEvent()
    {
        //fade out Player sprite
        float lAlpha = 1f;
        // Alpha drops by mFadeOutSpeed per second, independent of frame rate. At a speed of 2 the
        // fade takes about half a second. The speed must be positive, or the loop never ends.
        while (lAlpha > 0)
        {
            UISprite_Player.alpha = lAlpha;

            lAlpha -= mFadeOutSpeed * Time.deltaTime;
            yield return null;
           
        }
        // The sprite is cleared before alpha is reset to 1, so the reset never shows the old
        // image.
        UISprite_Player.sprite2D = null;
        //resets alpha anyway, in case I forget to later
        UISprite_Player.alpha = 1f;

        //destroy the standard animation
        if (mCurrentStandardAnimationGO != null)
        {
            // The field is nulled after Destroy so later checks see no animation.
            Destroy(mCurrentStandardAnimationGO);
            mCurrentStandardAnimationGO = null;
        }

        // A one-second pause separates the fade from the next event.
        yield return new WaitForSeconds(1f);

        if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_ForcedEvent)
        {
            // A debug forced event replaces normal selection. A one-shot force clears its flag
            // afterwards so re-entering the game runs normally.
            StartEvent(GeneralManager.Instance.Debug_ForcedEventIndex);

            //if set to be singular shot, we clear the debug values in case the player exits and reenters game
            if (!GeneralManager.Instance.Debug_ForcedEventPermanent)
            {
                GeneralManager.Instance.Debug_ForcedEvent = false;
            }
        }
        else
        {
            // Outside the debug override, the next event comes from StartSuitableEvent.
            StartSuitableEvent();
        }
    }

    /// <summary>
    /// Raises every sprite's alpha from 0 by mFadeInSpeed per second, once per frame. The final
    /// call is needed because the last value set inside the loop is below 1. For example, at 0.95
    /// plus a 0.1 step the loop exits having last set 0.95.
    /// </summary>
    private IEnumerator CoFadeInNpcSprite()
    {
        float lAlpha = 0f;
        //while not opaque
        while (lAlpha < 1f)
        {
            SetAllSpritesAlpha(lAlpha, false, false);

            // mFadeInSpeed must be positive, or alpha never reaches 1 and the loop never ends.
            lAlpha += mFadeInSpeed * Time.deltaTime;
            yield return null;
        }
        //make it for sure fully opaque
        SetAllSpritesAlpha(1f, false, false);
    }
}
