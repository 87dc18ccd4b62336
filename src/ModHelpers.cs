/*
 * Static helpers for mod event data. They turn text fields into game enums and string lists, build
 * NPC sprite paths with an automatic outfit choice, edit lists of layout character slots and link
 * events into continuity chains. Most parsers share one pattern: set a default out value, try the
 * conversion, and report success as a bool instead of throwing. ValidateAndSetContinuities first
 * resolves each event's continuation names to indexes and marks the chain roots. It then walks
 * back from each chain end to store how many events remain from each node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ModHelpers
    {
        /// <summary>
        /// True only when the language key is present and its text is neither null nor empty, so a
        /// key mapped to an empty string counts as untranslated.
        /// </summary>
        internal static bool ContainsTranslation(NGameConstants.TextLangDictionary dict, NGameConstants.ELanguage language)
        {
            if (dict.ContainsKey(language))
            {
                var text = dict[language];
                return !string.IsNullOrEmpty(text);
            }

            return false;
        }

        /// <summary>
        /// Parses case-insensitively. On a bad or null string the catch swallows the error, type
        /// stays None and the result is false. Enum.Parse also accepts numeric strings, so "2"
        /// succeeds even if no member has that value.
        /// </summary>
        internal static bool GetEventLayoutType(string layoutType, out NGameConstants.EEventLayoutType type)
        {
            var result = false;
            type = NGameConstants.EEventLayoutType.None;
            try
            {
                type = (NGameConstants.EEventLayoutType) Enum.Parse(typeof(NGameConstants.EEventLayoutType),
                    layoutType, true);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetEventLocation(string locationType, out NGameConstants.ESchoolLocation type)
        {
            var result = false;
            type = NGameConstants.ESchoolLocation.None;
            try
            {
                // Lowercases the text and then turns every "any" substring into "none", so the
                // text "Any" parses as ESchoolLocation.None. A null input throws here, which
                // returns false with type still None.
                var type2compare = locationType.ToLower().Replace("any", "none");
                type = (NGameConstants.ESchoolLocation) Enum.Parse(typeof(NGameConstants.ESchoolLocation), type2compare,
                    true);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetEventType(string eventType, out NGameConstants.EEventType type)
        {
            var result = false;
            // Normal is the type the caller gets when parsing fails.
            type = NGameConstants.EEventType.Normal;
            try
            {
                type = (NGameConstants.EEventType) Enum.Parse(typeof(NGameConstants.EEventType), eventType, true);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetEventSubType(string eventSubType, out EventSubType subtype)
        {
            var result = false;
            // Same parse pattern as the other enum readers, with EventSubType.None as the
            // fallback.
            subtype = EventSubType.None;
            try
            {
                subtype = (EventSubType) Enum.Parse(typeof(EventSubType), eventSubType, true);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static string GetGameNpcSpritePath(NGameConstants.ESchoolLocation location, string characterName, string outfit, string mood)
        {
            // Turns the auto-outfit tag into a concrete outfit code for the location before the
            // path is built.
            if (outfit == ModTag.TAG_AUTOOUTFIT)
            {
                outfit = ApplyAutoOutfitLocation(location, characterName);
            }

            // Example: auto outfit, a lovable character "Name" at the Gym and mood "Happy" give
            // the file "npc_name_02_happy". The folder keeps the name's case, and the outfit is
            // not lowercased.
            var file = "npc_" + characterName.ToLower() + "_" + outfit + "_" + mood.ToLower();
            var path = FileSystem.CombinePaths("Illustrations/NPCs", characterName, outfit, file);
            return path;
        }

        internal static NGameConstants.TextLangDictionary GetNewTranslationDict()
        {
            var dict = new NGameConstants.TextLangDictionary();
            // Fills the first three ELanguage values (0, 1, 2) with empty text, so
            // ContainsTranslation and IsTextLangDictionaryEmpty treat each of them as untranslated
            // until it is filled.
            for (var i = 0; i < 3; i++) dict.Add((NGameConstants.ELanguage) i, string.Empty);
            return dict;
        }

        /// <summary>
        /// Applies the same auto-outfit resolution as GetGameNpcSpritePath without building a path.
        /// Any other outfit comes back unchanged.
        /// </summary>
        internal static string GetProcessedOutfit(NGameConstants.ESchoolLocation location, string characterName, string outfit)
        {
            if (outfit == ModTag.TAG_AUTOOUTFIT)
            {
                outfit = ApplyAutoOutfitLocation(location, characterName);
            }

            return outfit;
        }

        internal static bool GetOutfitDetails(string outfitData, out string characterName, out string characterOutfit)
        {
            var result = false;
            characterName = string.Empty;
            characterOutfit = string.Empty;

            try
            {
                // Expects "name:outfit", so "Name:01" gives Name and 01, and parts after a second
                // colon are ignored. Without a colon, splitData[1] throws and the result is false,
                // but characterName already holds the whole string.
                var splitData = outfitData.Split(':');
                characterName = splitData[0];
                characterOutfit = splitData[1];
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetRequiredNPCs(string npcData, ref List<string> npcs)
        {
            var result = false;
            // The list is cleared before parsing, so a null npcData leaves the caller with an
            // empty list and false.
            npcs.Clear();
            try
            {
                // Entries are not trimmed: "A,,B" yields A and B, while "A, B" yields A and " B".
                var names = npcData.Split(',');
                foreach (var name in names)
                    if (!string.IsNullOrEmpty(name))
                    {
                        npcs.Add(name);
                    }
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetRequirementChoices(string choiceData, ref List<NGameConstants.EEventChoiceSelected> choices)
        {
            var result = false;
            choices.Clear();
            try
            {
                NGameConstants.EEventChoiceSelected choice;
                var names = choiceData.Split(',');
                foreach (var name in names)
                    if (!string.IsNullOrEmpty(name))
                    {
                        // One unknown name throws and ends the loop with false, and the choices
                        // parsed before it stay in the list.
                        choice = (NGameConstants.EEventChoiceSelected) Enum.Parse(typeof(NGameConstants.EEventChoiceSelected), name, true);
                        choices.Add(choice);
                    }
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetRestrictionDetails(string restriction, out string restrictionName, out string restrictionData)
        {
            var result = false;
            restrictionName = string.Empty;
            restrictionData = string.Empty;

            try
            {
                // Uses the same "name:data" split as GetOutfitDetails, with the same partial
                // output when there is no colon.
                var splitData = restriction.Split(':');
                restrictionName = splitData[0];
                restrictionData = splitData[1];
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetRestrictionType(string restrictionType, out NGameConstants.EEventRestrictionType type)
        {
            var result = false;
            // Item is the type the caller gets when parsing fails.
            type = NGameConstants.EEventRestrictionType.Item;
            try
            {
                type = (NGameConstants.EEventRestrictionType) Enum.Parse(typeof(NGameConstants.EEventRestrictionType),
                    restrictionType, true);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static bool GetStatType(int line, string statType, out NGameConstants.EStat type)
        {
            var result = false;
            type = NGameConstants.EStat.Smarts;
            try
            {
                type = (NGameConstants.EStat) Enum.Parse(typeof(NGameConstants.EStat), statType, true);
                result = true;
            }
            catch (Exception e)
            {
                // The line argument is used only here, so the log can point at the source line of
                // the failing text.
                Debug.LogError("ERROR: Could not convert the input text as CHOICE_OPTION stat: " + statType + " at line: " + line + "\n" + e.StackTrace);
            }

            return result;
        }

        internal static int GetNumberOfNpcs(NGameConstants.EEventLayoutType sceneLayout)
        {
            var result = 0;
            // Maps each layout to the number of character slots it shows. Team layouts count both
            // sides, so Team1to3 is 1 + 3 = 4. Any value not listed keeps the initial 0.
            switch (sceneLayout)
            {
                case NGameConstants.EEventLayoutType.None:
                    result = 0;
                    break;

                case NGameConstants.EEventLayoutType.Solo:
                    result = 1;
                    break;

                case NGameConstants.EEventLayoutType.Duo:
                    result = 2;
                    break;

                case NGameConstants.EEventLayoutType.Trio:
                case NGameConstants.EEventLayoutType.Team1to2:
                case NGameConstants.EEventLayoutType.Team2to1:
                    result = 3;
                    break;

                case NGameConstants.EEventLayoutType.Quartet:
                case NGameConstants.EEventLayoutType.Team2to2:
                case NGameConstants.EEventLayoutType.Team1to3:
                case NGameConstants.EEventLayoutType.Team3to1:
                    result = 4;
                    break;
            }

            return result;
        }

        internal static bool HasContinuation(ModEvent modEvent)
        {
            // Returns true as soon as one slot holds a name. The continuations array itself must
            // not be null.
            for (var i = 0; i < modEvent.continuations.Length; i++)
                if (!string.IsNullOrEmpty(modEvent.continuations[i]))
                    return true;

            return false;
        }

        internal static bool HasValidLovable(string[] lovables)
        {
            if (lovables == null) return false;
            if (lovables.Length == 0) return false;

            for (var i = 0; i < lovables.Length; i++)
            {
                var lovable = lovables[i];
                Debug.Log("Lovables: " + lovable);
                // The comparison with the upper-case none tag is case-sensitive. Any entry other
                // than that tag makes the list valid, and each entry checked is logged first.
                if (lovables[i] != ModTag.TAG_NONE_UPPER)
                    return true;
            }

            return false;
        }

        internal static bool IsTextLangDictionaryEmpty(NGameConstants.TextLangDictionary dict)
        {
            if (dict == null) return true;
            if (dict.Count == 0) return true;

            // Only the first three languages are checked, matching what GetNewTranslationDict
            // creates; other keys are ignored.
            for (var i = 0; i < 3; i++)
            {
                var language = (NGameConstants.ELanguage) i;
                if (ContainsTranslation(dict, language))
                    return false;
            }

            return true;
        }

        internal static bool IsLarge(string name)
        {
            return ModConsts.LARGE_CHARACTERS.Contains(name);
        }

        internal static bool IsLovable(string name)
        {
            return ModConsts.LOVABLE_CHARACTERS.Contains(name);
        }

        internal static bool IsGameBackground(string name)
        {
            return ModConsts.GAME_BACKGROUNDS.Contains(name);
        }

        internal static bool IsGameCharacter(string name)
        {
            return ModConsts.GAME_CHARACTERS.Contains(name);
        }

        internal static void RemoveCharacter(List<ModCharacterData> layout, string characterName)
        {
            // Matches the name exactly and case-sensitively; only the first occurrence is
            // affected.
            var charIndex = layout.FindIndex(x => x.name == characterName);
            if (0 <= charIndex)
            {
                // The slot is overwritten with an empty ModCharacterData rather than removed, so
                // the list keeps its length and the other characters keep their positions.
                var newData = new ModCharacterData();
                layout[charIndex] = newData;
            }
        }

        internal static void SetCharacterMood(List<ModCharacterData> characters, string characterName, string newMood)
        {
            var upcaseName = characterName.ToUpper();
            // Looks the name up case-insensitively. Only the first match changes, and an unknown
            // name does nothing.
            var data = characters.Find(x => x.name.ToUpper() == upcaseName);
            if (data != null)
            {
                data.mood = newMood;
            }
        }

        internal static bool SetCharacterOutfit(List<ModCharacterData> characters, string characterName, string newOutfit)
        {
            var result = false;
            var upcaseName = characterName.ToUpper();
            // Uses the same lookup as SetCharacterMood, but the bool tells the caller whether a
            // matching character was found.
            var data = characters.Find(x => x.name.ToUpper() == upcaseName);
            if (data != null)
            {
                data.outfit = newOutfit;
                result = true;
            }

            return result;
        }

        internal static void SetLayoutCharacters(List<ModCharacterData> from, List<ModCharacterData> to)
        {
            to.Clear();
            for (var i = 0; i < from.Count; i++)
            {
                // Builds a new ModCharacterData from each source entry rather than adding the same
                // object to both lists.
                var newData = new ModCharacterData(from[i]);
                to.Add(newData);
            }

            // Pads the target to four slots with empty entries, so two source entries give two
            // copies plus two empty slots. A source with more than four entries keeps all of them.
            for (var i = to.Count; i < 4; i++)
                to.Add(new ModCharacterData());
        }

        /// <summary>
        /// Stops and returns false at the first event whose continuation names all fail to resolve,
        /// and events handled before it keep the data already written. baseIndex is added to each
        /// list position to form the stored indexes.
        /// </summary>
        internal static bool ValidateAndSetContinuities(List<ModEvent> events, int baseIndex)
        {
            // Both sets hold positions within events: the events that point onward and the events
            // that are pointed to.
            var continuableEvents = new HashSet<int>();
            var continuationEvents = new HashSet<int>();

            for (var i = 0; i < events.Count; i++)
            {
                var modEvent = events[i];
                if (!HasContinuation(modEvent))
                    continue;

                var hasContinuation = false;
                for (var j = 0; j < modEvent.continuations.Length; j++)
                {
                    var contName = modEvent.continuations[j];
                    if (string.IsNullOrEmpty(contName)) 
                        continue;
                    
                    var contNameUpper = contName.ToUpper();
                    // Names match EventName case-insensitively, and the first event with that name
                    // wins.
                    var contEventIndex = events.FindIndex(x => x.EventName.ToUpper() == contNameUpper);
                    if (contEventIndex < 0)
                    {
                        Debug.LogWarning("WARNING: Continuity event not found: " + modEvent.continuations[j] + " :: in event " + modEvent.EventName);
                        continue;
                    }

                    var continuityData = modEvent.ContinuityData;
                    // Marks this event as having at least one resolved link. Later passes treat
                    // events that are not initialized as chain ends.
                    continuityData.Initialized = true;

                    var absContEventIndex = baseIndex + contEventIndex;
                    // The slot position picks the outcome: 0 and 1 are option 1 failure and
                    // success, and 2 and 3 are option 2 failure and success. Higher slots still
                    // count as links but store no index.
                    if (j == 0)
                        continuityData.Option1Failure_ContinuityIndex = absContEventIndex;
                    else if (j == 1)
                        continuityData.Option1Success_ContinuityIndex = absContEventIndex;
                    else if (j == 2)
                        continuityData.Option2Failure_ContinuityIndex = absContEventIndex;
                    else if (j == 3)
                        continuityData.Option2Success_ContinuityIndex = absContEventIndex;

                    continuableEvents.Add(i);
                    continuationEvents.Add(contEventIndex);
                    hasContinuation = true;
                }

                if (hasContinuation)
                    continue;

                // Reached only when the event has names but none of them resolved.
                Debug.LogWarning("WARNING: Invalid continuity events detected in event: " + modEvent.EventName);
                return false;
            }

            // Roots are events that point onward but that no other event points to.
            continuableEvents.ExceptWith(continuationEvents);
            var inContSeries = new List<int>(continuableEvents);
            // The backward search below looks for predecessors only among the roots and the
            // continuation targets.
            inContSeries.AddRange(continuationEvents);

            foreach (var continuableEventsIndex in continuableEvents)
                events[continuableEventsIndex].ContinuityData.IsContinuityRoot = true;

            var uninitializedContinuityEvents = new List<int>();
            var contEventsList = new List<int>(continuationEvents);
            // Targets with no resolved links of their own are chain ends, where the backward walks
            // start.
            for (var i = 0; i < contEventsList.Count; i++)
                if (events[contEventsList[i]].ContinuityData == null || !events[contEventsList[i]].ContinuityData.Initialized)
                    uninitializedContinuityEvents.Add(contEventsList[i]);

            // Now find all nodes that don't go anywhere
            var leafNodesLengths = new Dictionary<int, List<int>>();
            // Example with baseIndex 0, where A(0) links to B(1) and B to C(2). C is the only
            // chain end. The walk finds B at distance 2 and then A at 3, and A has no predecessor.
            // B gets length 2 in the walk, and A gets 3 from leafNodesLengths at the end.
            for (var i = 0; i < uninitializedContinuityEvents.Count; i++)
            {
                var currentLength = 1;
                var currentLeafNode = uninitializedContinuityEvents[i];
                var isLeafNode = false;

                // Forward trace the cont events list all the way from the leaf node to the root
                // Store all nodes encountered and the current to-tail distance for each
                var nodesToProcess = new List<int>();
                var leafNodesToProcess = new List<int>();
                var leafNodesDistances = new List<int>();
                var distances = new List<int>();
                nodesToProcess.Add(uninitializedContinuityEvents[i]);
                distances.Add(1);
                var path = new HashSet<int> { uninitializedContinuityEvents[i] };
                var leafNodesPaths = new List<HashSet<int>>();

                var bDone = false;
                while (!bDone)
                {
                    // The current node ends the branch only if no initialized event in the series
                    // points to it.
                    isLeafNode = true;
                    for (var j = 0; j < inContSeries.Count; j++)
                    {
                        var arbitraryIndex = inContSeries[j];
                        var evt = events[arbitraryIndex].ContinuityData;
                        if (!evt.Initialized)
                            continue;

                        if (evt.Option1Success_ContinuityIndex == currentLeafNode || evt.Option1Failure_ContinuityIndex == currentLeafNode ||
                            evt.Option2Success_ContinuityIndex == currentLeafNode || evt.Option2Failure_ContinuityIndex == currentLeafNode)
                        {
                            // This flag is cleared even when the predecessor is already on the
                            // branch's path, so a cycle stops the branch without recording a
                            // length.
                            isLeafNode = false;
                            if (path.Contains(arbitraryIndex))
                                continue;
                            // Good to follow
                            leafNodesToProcess.Add(arbitraryIndex);
                            leafNodesDistances.Add(currentLength + 1);
                            // Each queued branch carries its own copy of the path, so separate
                            // branches do not block each other.
                            leafNodesPaths.Add(new HashSet<int>(path) { arbitraryIndex });
                            nodesToProcess.Add(arbitraryIndex);
                            distances.Add(currentLength + 1);
                        }
                    }

                    if (!isLeafNode)
                    {
                        currentLength++;
                    }
                    else
                    {
                        // Save distances
                        if (!leafNodesLengths.ContainsKey(currentLeafNode))
                            leafNodesLengths.Add(currentLeafNode, new List<int>());

                        // The key is the node reached with no predecessor, which is the root end
                        // of the branch.
                        leafNodesLengths[currentLeafNode].Add(currentLength);

                        // Writes the distance to every node queued so far in this walk except the
                        // current one. A node queued twice takes the distance from its later
                        // entry.
                        for (var j = 0; j < nodesToProcess.Count; j++)
                        {
                            if (nodesToProcess[j] == currentLeafNode)
                                continue;

                            if (events[nodesToProcess[j]].ContinuityData.Initialized)
                                events[nodesToProcess[j]].ContinuityData.ContinuityEventLengthFromThisNode = distances[j];
                        }
                    }

                    // The queue is first-in, first-out, so branches are explored in order of
                    // increasing distance.
                    if (0 < leafNodesToProcess.Count)
                    {
                        currentLeafNode = leafNodesToProcess[0];
                        leafNodesToProcess.RemoveAt(0);
                        currentLength = leafNodesDistances[0];
                        leafNodesDistances.RemoveAt(0);
                        path = leafNodesPaths[0];
                        leafNodesPaths.RemoveAt(0);
                    }
                    else
                    {
                        bDone = true;
                    }
                }
            }

            foreach (var kvp in leafNodesLengths)
            {
                // Value[0] is the first length recorded for that root. Within one walk it is the
                // shortest, because the queue is breadth-first.
                var minDistance = kvp.Value[0];
                events[kvp.Key].ContinuityData.ContinuityEventLengthFromThisNode = minDistance;
            }

            return true;
        }

        /// <summary>
        /// Only lovable characters change outfit by location: Gym gives "02", Bathrooms gives "03",
        /// anywhere else "00". Everyone else always gets "00".
        /// </summary>
        private static string ApplyAutoOutfitLocation(NGameConstants.ESchoolLocation location, string characterName)
        {
            var isLovable = IsLovable(characterName);
            if (isLovable)
            {
                if (location == NGameConstants.ESchoolLocation.Gym)
                    return "02";

                if (location == NGameConstants.ESchoolLocation.Bathrooms)
                    return "03";

                return "00";
            }

            return "00";
        }
    }
