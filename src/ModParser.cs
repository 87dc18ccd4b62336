/*
 * Converts mod content between in-memory objects and a tab-separated text format: characters go
 * through JsonUtility, items are one five-column line, and events and secret-ending conditions are
 * blocks of tag lines that open with a ">>>" header. Parsing is a line-driven state machine.
 * UnserializeEvents reads line by line and dispatches on the first column, and the Unserialize*
 * helpers build the current event and scene through shared fields such as layout, cast,
 * background, sfx and option branch. Each new dialogue or choice line clones the previous scene.
 * Serialization walks an event's scenes in order and writes a layout, background, outfit or mood
 * line only when it differs from the previous scene, so reading the text back rebuilds the same
 * state. Both directions share these fields and call ResetEverything between events, and the
 * sprite and sfx tables from SetSpritesDatabase and SetSfxDatabase are read while scenes are
 * parsed.
 */
using static EventManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class ModParser
{
    #region Properties

    /// <summary>
    /// Set by a &gt;secretending_picture line; every scene created afterwards in the same event is
    /// marked as a closure scene.
    /// </summary>
    private bool closureDetected = false;
    /// <summary>
    /// Background id given to new scenes while parsing, and the last written background while
    /// serializing; ResetEverything and SerializeScenes set it to "NORMAL", so a scene using that
    /// id writes no background line.
    /// </summary>
    private string currBackground = string.Empty;
    /// <summary>
    /// Event being filled while parsing; tag handlers write into it, and it is null until the first
    /// &gt;&gt;&gt; header of the text is read.
    /// </summary>
    private ModEvent currEvent;
    /// <summary>
    /// Condition being filled by UnserializeSECs; &gt;event and &gt;npc lines write into it.
    /// </summary>
    private ModSEC currCondition;
    /// <summary>
    /// Layout given to each new scene; set by &gt;layout lines and put back to optionLayout by
    /// OPTION lines.
    /// </summary>
    private NGameConstants.EEventLayoutType currLayout;
    /// <summary>
    /// 1-based number of the line being read, used in error messages and passed to GetStatType.
    /// </summary>
    private int currLineNumber;
    /// <summary>
    /// Characters on stage for the next scene, with their current mood and outfit; copied into each
    /// new scene's layoutCharacters.
    /// </summary>
    private List<ModCharacterData> currCharacters = new List<ModCharacterData>();
    /// <summary>
    /// Option branch that later lines belong to; set by OPTION lines and set back to None by an
    /// empty line.
    /// </summary>
    private OptionNumber currOptNumber;
    private OptionOutcome currOptOutcome;
    private ModScene currScene;
    private string currSfx = string.Empty;
    /// <summary>
    /// Set by a failing handler; UnserializeEvents then drops the current event, UnserializeSECs
    /// drops every condition, and SerializeEvents leaves the event out.
    /// </summary>
    private bool errorDetected = false;
    /// <summary>
    /// Distinct upper-case names from the &gt;layout lines of the current event; becomes the
    /// event's CharacterTags.
    /// </summary>
    private HashSet<string> eventCharacters = new HashSet<string>();
    /// <summary>
    /// Layout in force when the choice scene was built; OPTION lines restore it while parsing, and
    /// SerializeScenes compares option branches against it.
    /// </summary>
    private NGameConstants.EEventLayoutType optionLayout = NGameConstants.EEventLayoutType.None;
    /// <summary>
    /// Characters on stage at the choice scene, restored into currCharacters by OPTION lines so
    /// each branch starts from the choice's cast.
    /// </summary>
    private List<ModCharacterData> optionCharacters = new List<ModCharacterData>();

    /// <summary>
    /// Characters of the previously written scene; SerializeScenes compares each scene against it
    /// to decide which outfit and mood lines to write.
    /// </summary>
    private List<ModCharacterData> previousCharacters = new List<ModCharacterData>();

    /// <summary>
    /// Copy of the previous cast, used by UnserializeLayout to carry moods and outfits over to
    /// characters that stay on stage, and by SerializeScenes as the source of previousCharacters.
    /// </summary>
    private List<ModCharacterData> lastCharacters;
    /// <summary>
    /// Upper-case, underscore-joined NPC names of the last written layout line, compared with the
    /// current scene's names to detect a cast change.
    /// </summary>
    private string lastLayoutCharacters = string.Empty;
    /// <summary>
    /// Scene before currScene; new scenes are built as copies of it, and the final-scene flag is
    /// moved from it to the newer scene.
    /// </summary>
    private ModScene lastScene;
    /// <summary>
    /// Equality comparer passed to Except when picking which characters get a mood line.
    /// </summary>
    private ModCharacterMoodComparer moodComparer = new ModCharacterMoodComparer();
    /// <summary>
    /// Set by an OPTION line so the first scene of the branch is flagged as final; the flag then
    /// moves forward scene by scene.
    /// </summary>
    private bool nextSceneIsFinal;
    /// <summary>
    /// NPC names of the choice scene's layout, set while serializing the choice scene.
    /// </summary>
    private string optionLayoutCharacters = string.Empty;
    private ModCharacterOutfitComparer outfitComparer = new ModCharacterOutfitComparer();
    /// <summary>
    /// Sfx list from SetSfxDatabase; when set, &gt;voice_sfx display names are swapped for
    /// codenames.
    /// </summary>
    private List<ModSfx> sfxDDBB;

    /// <summary>
    /// Sprite tables passed by ref to the sprite helpers for every new scene.
    /// </summary>
    private Dictionary<string, Sprite> spriteDDBB;

    private Dictionary<string, Sprite> speakingSpritesDDBB;

    /// <summary>
    /// After a failed line, every line up to the next &gt;&gt;&gt; header is ignored.
    /// </summary>
    private bool skipUntilNewEvent;

    /// <summary>
    /// Scenes of the current event in order; EventScenes is replaced by a copy of this list after
    /// each new scene.
    /// </summary>
    private List<ModScene> tmpSceneList = new List<ModScene>();

    /// <summary>
    /// Reused buffer for parsed &gt;event choice requirements.
    /// </summary>
    private List<NGameConstants.EEventChoiceSelected> tmpChoices = new List<NGameConstants.EEventChoiceSelected>();

    private List<string> tmpNPCs = new List<string>();

    /// <summary>
    /// Upper-case names of characters whose outfit was forced by an &gt;outfit line; copied into
    /// each new scene and cleared per event.
    /// </summary>
    private HashSet<string> tmpForcedOutfits = new HashSet<string>();

    /// <summary>
    /// Prepended to event names and continuity targets when parsing with addPrefix.
    /// </summary>
    private string eventNamePrefix = string.Empty;

    /// <summary>
    /// Event name exactly as written in the current header, without prefix; compared with the
    /// &gt;argument_tags value to detect secret endings.
    /// </summary>
    private string rawEventName = string.Empty;

    /// <summary>
    /// Prefix for secret-ending condition names when UnserializeSECs runs with addPrefix.
    /// </summary>
    private string secNamePrefix = string.Empty;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Writes the character as JSON with Unity's JsonUtility, so only the fields that utility
    /// serializes end up in the text.
    /// </summary>
    internal void SerializeCharacter(ModCharacter modCharacter, out string character)
    {
        character = JsonUtility.ToJson(modCharacter);
    }

    /// <summary>
    /// Builds each event into its own buffer and appends that buffer only if no scene failed, so a
    /// broken event is left out whole while the others are kept. ResetEverything runs first for
    /// each event, so an error flag or layout state from the previous event does not carry over.
    /// </summary>
    internal void SerializeEvents(ulong modId, List<ModEvent> modEvents, out string events)
    {
        StringBuilder sbEvents = new StringBuilder();

        for (int i = 0; i < modEvents.Count; i++)
        {
            ResetEverything();
            ModEvent modEvent = modEvents[i];

            StringBuilder sb = new StringBuilder();

            SerializeHeader(sb, modEvent);
            SerializeScenes(sb, modId, modEvent);

            if (!errorDetected)
            {
                sbEvents.Append(sb);
            }
        }

        events = sbEvents.ToString();
    }

    /// <summary>
    /// Writes one tab-separated line of five columns: name, price, shopkeeper mood, English name
    /// and English description, which UnserializeItem reads back. An empty mood becomes
    /// TAG_NONE_UPPER and a missing English text becomes the placeholder, so no column is empty;
    /// reading back stores that tag as the mood.
    /// </summary>
    internal void SerializeItem(ModItem modItem, out string item)
    {
        ResetEverything();

        StringBuilder sb = new StringBuilder();
        sb.Append(modItem.itemName).Append(ModTag.TAB)
          .Append(modItem.price.ToString()).Append(ModTag.TAB);
        if (!string.IsNullOrEmpty(modItem.shopkeeperMood))
        {
            sb.Append(modItem.shopkeeperMood);
        }
        else
        {
            sb.Append(ModTag.TAG_NONE_UPPER);
        }
        sb.Append(ModTag.TAB);
        if (modItem.narrativeName != null && !string.IsNullOrEmpty(modItem.narrativeName[NGameConstants.ELanguage.English]))
        {
            sb.Append(modItem.narrativeName[NGameConstants.ELanguage.English]);
        }
        else
        {
            sb.Append("[TEXT_NOT_SET]");
        }
        sb.Append(ModTag.TAB);
        if (modItem.narrariveDescription != null && !string.IsNullOrEmpty(modItem.narrariveDescription[NGameConstants.ELanguage.English]))
        {
            sb.Append(modItem.narrariveDescription[NGameConstants.ELanguage.English]);
        }
        else
        {
            sb.Append("[TEXT_NOT_SET]");
        }

        item = sb.ToString();
    }

    /// <summary>
    /// Appends one block per condition; ResetEverything runs before each block so the per-block
    /// state stays independent.
    /// </summary>
    internal void SerializeSECs(List<ModSEC> modSECs, out string secs)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < modSECs.Count; i++)
        {
            ResetEverything();
            SerializeSecretEndingCondition(sb, modSECs[i]);
        }

        secs = sb.ToString();
    }

    /// <summary>
    /// Keeps a reference to the caller's list; UnserializeSfx reads it later.
    /// </summary>
    internal void SetSfxDatabase(ref List<ModSfx> sfxs)
    {
        sfxDDBB = sfxs;
    }

    /// <summary>
    /// Keeps references to both sprite tables; the sprite helpers receive them by ref while scenes
    /// are parsed.
    /// </summary>
    internal void SetSpritesDatabase(ref Dictionary<string, Sprite> spriteDDBB, ref Dictionary<string, Sprite> speakingSpritesDDBB)
    {
        this.spriteDDBB = spriteDDBB;
        this.speakingSpritesDDBB = speakingSpritesDDBB;
    }

    /// <summary>
    /// Returns null instead of throwing when JsonUtility rejects the text, after logging the
    /// message and stack trace.
    /// </summary>
    internal ModCharacter UnserializeCharacter(string content)
    {
        try
        {
            return JsonUtility.FromJson<ModCharacter>(content);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + "\nStack Trace: " + ex.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Parses every event in the text into modEvents, which is cleared first, and returns true when
    /// at least one event survived. With addPrefix, event names and continuity targets get
    /// ModTag.PFX_EVENTNAME plus the mod id and an underscore; for example, mod 42 gives
    /// PFX_EVENTNAME + "42_".
    /// </summary>
    internal bool UnserializeEvents(string basePath, ulong modId, string serializedEvents, ref List<ModEvent> modEvents, bool addPrefix = false)
    {
        modEvents.Clear();
        ResetEverything();

        currLineNumber = 0;

        string line;

        StringReader reader = new StringReader(serializedEvents);

        rawEventName = string.Empty;
        eventNamePrefix = string.Empty;

        if (addPrefix)
        {
            eventNamePrefix = ModTag.PFX_EVENTNAME + modId.ToString() + "_";
        }

        while ((line = reader.ReadLine()) != null)
        {
            // Lines are counted before the empty check, so line numbers in error messages match
            // the file.
            currLineNumber++;

            if (!string.IsNullOrEmpty(line))
            {
                // Only tabs at both ends are removed and empty cells inside the line stay, so a
                // narrator line of NARRATOR, an empty mood and a text splits into three columns.
                line = line.Trim('\t');

                string[] cols = line.Split('\t');
                // Most tags are matched case-insensitively through this lower-cased copy, but
                // CHOICE_OPTION and OPTION are matched on the raw column and must be upper case.
                string tag = cols[0].ToLower();

                // The header check runs on the raw column. A header without a second column is
                // treated as an error, so its event is dropped.
                bool lineIsHeader = cols[0].Contains(">>>");
                // After an error, lines are dropped until a header is found; the header then
                // clears the flag through ResetEverything.
                if (skipUntilNewEvent && !lineIsHeader)
                {
                    continue;
                }

                if (lineIsHeader)
                {
                    // Next event, restart everything
                    ResetEverything();
                    // The event is added before its name is checked so that the error path below
                    // can remove it.
                    currEvent = new ModEvent();
                    modEvents.Add(currEvent);

                    if (cols.Length < 2)
                    {
                        Debug.LogError("ERROR: Syntax error found at line: " + currLineNumber + " text: " + string.Join("\t", cols));
                        errorDetected = true;
                    }
                    else
                    {
                        rawEventName = cols[1];
                        currEvent.EventName = eventNamePrefix + rawEventName;
                        currEvent.eventNameUpperCase = rawEventName.ToUpper();
                    }
                }
                else if (cols[0].StartsWith("CHOICE_OPTION"))
                {
                    UnserializeChoice(cols, modId.ToString(), basePath);
                }
                else if (cols[0].StartsWith("OPTION"))
                {
                    UnserializeOption(cols);
                }
                else if (tag.StartsWith(">layout"))
                {
                    UnserializeLayout(cols);
                }
                else if (tag.StartsWith(">continuity_self"))
                {
                    UnserializeContinuity(cols, addPrefix);
                }
                else if (tag.StartsWith(">outfit"))
                {
                    UnserializeOutfit(cols);
                }
                else if (tag == ">love")
                {
                    // Unlike the prefix checks around them, >love and >background_forced must
                    // match the whole first column.
                    UnserializeLove(cols);
                }
                else if (tag == ">background_forced")
                {
                    UnserializeBackground(cols);
                }
                else if (tag.StartsWith(">event_type"))
                {
                    UnserializeEventType(cols);
                }
                else if (tag.StartsWith(">location"))
                {
                    UnserializeLocation(cols);
                }
                else if (tag.StartsWith(">secretending_picture"))
                {
                    UnserializeBackground(cols);
                    // After the picture is stored as the background, scenes created later in this
                    // event are closure scenes.
                    closureDetected = true;
                }
                else if (tag.StartsWith(">restriction"))
                {
                    UnserializeRestriction(cols);
                }
                else if (tag.StartsWith(">voice_sfx"))
                {
                    UnserializeSfx(cols, modId);
                }
                else if (tag.StartsWith(">argument_tags"))
                {
                    UnserializeArgumentTags(cols, modId, addPrefix);
                }
                else if (cols[0].Length > 0 && !cols[0].StartsWith(">"))
                {
                    // Any other non-empty first column that is not a tag is a character or
                    // narrator line, including the two-column mood lines the serializer writes.
                    UnserializeDialogueLine(cols, modId.ToString(), basePath);
                }

                if (errorDetected)
                {
                    // The failed event is removed and parsing skips to the next header; the other
                    // events are kept.
                    modEvents.Remove(currEvent);
                    ResetEverything();
                    skipUntilNewEvent = true;
                }
            }
            else
            {
                // An empty line ends the current option branch, so >love and >continuity_self
                // lines after it no longer target that branch.
                currOptNumber = ModParser.OptionNumber.None;
                currOptOutcome = ModParser.OptionOutcome.None;
            }
        }

        for (int i = 0; i < modEvents.Count; i++)
        {
            ModEvent item = modEvents[i];

            // Normal events that are not secret endings also get the names from GetLovablesInEvent
            // through StoreLovables. Which list receives them depends on currOptNumber and
            // currOptOutcome as left after the last line; with both at None, the else branches put
            // them in Option2Success_Loves.
            if (item.EventType == NGameConstants.EEventType.Normal && !item.IsSecretEnding())
            {
                StoreLovables(item, item.GetLovablesInEvent());
            }
        }

        return 0 < modEvents.Count;
    }

    /// <summary>
    /// Reads only the first line, which must have exactly five non-empty columns, and returns null
    /// on an empty line or a bad column count. A price that is not an integer becomes 0, and the
    /// placeholder text leaves the name or description dictionary null. errorDetected is cleared
    /// first because ValidateInputLine sets it.
    /// </summary>
    internal ModItem UnserializeItem(string content)
    {
        errorDetected = false;

        StringReader reader = new StringReader(content);

        string line = reader.ReadLine();
        if (string.IsNullOrEmpty(line))
        {
            Debug.Log("ERROR: Item.tsv file contains empty line.");
            return null;
        }

        string[] cols = line.Trim('\t').Split('\t');
        if (!ValidateInputLine(cols, 5))
        {
            return null;
        }

        ModItem item = new ModItem();
        item.itemName = cols[0];
        int price = 0;
        if (int.TryParse(cols[1], out price))
        {
            item.price = price;
        }
        else
        {
            item.price = 0;
        }
        item.shopkeeperMood = cols[2];
        if (cols[3] != "[TEXT_NOT_SET]")
        {
            item.narrativeName = ModHelpers.GetNewTranslationDict();
            item.narrativeName[NGameConstants.ELanguage.English] = cols[3];
        }
        if (cols[4] != "[TEXT_NOT_SET]")
        {
            item.narrariveDescription = ModHelpers.GetNewTranslationDict();
            item.narrariveDescription[NGameConstants.ELanguage.English] = cols[4];
        }

        return item;
    }

    /// <summary>
    /// Parses secret-ending condition blocks into modSECs, which is cleared first. Unlike
    /// UnserializeEvents, any error clears the whole list and returns false at once. With
    /// addPrefix, names become the mod id, an underscore, PFX_SECRETENDING, an underscore and the
    /// name, and required events get the event prefix; for example, mod 42 and name end1 give "42_"
    /// + PFX_SECRETENDING + "_end1".
    /// </summary>
    internal bool UnserializeSECs(ulong modId, string serializedEvents, ref List<ModSEC> modSECs, bool addPrefix = false)
    {
        currLineNumber = 0;
        errorDetected = false;
        modSECs.Clear();

        string line;

        StringReader reader = new StringReader(serializedEvents);

        secNamePrefix = string.Empty;
        eventNamePrefix = string.Empty;

        if (addPrefix)
        {
            secNamePrefix = modId.ToString() + "_" + ModTag.PFX_SECRETENDING + "_";
            eventNamePrefix = ModTag.PFX_EVENTNAME + modId.ToString() + "_";
        }

        while ((line = reader.ReadLine()) != null)
        {
            currLineNumber++;

            if (string.IsNullOrEmpty(line))
            {
                continue;
            }

            line = line.Trim('\t');

            string[] cols = line.Split('\t');
            string tag = cols[0].ToLower();

            // Here the header test runs on the lower-cased column, and a header without a name is
            // an error that aborts the whole parse.
            if (tag.Contains(">>>"))
            {
                // Next event, restart everything
                ResetEverything();
                if (cols.Length < 2)
                {
                    Debug.LogError("ERROR: Syntax error found at line: " + currLineNumber + " text: " + string.Join("\t", cols));
                    errorDetected = true;
                }
                else
                {
                    string secName = secNamePrefix + cols[1];
                    currCondition = new ModSEC(secName);
                    modSECs.Add(currCondition);
                }
            }
            else if (tag.StartsWith(">event"))
            {
                // StartsWith also matches longer tags that begin with >event.
                UnserializeEventRequirements(cols, addPrefix);
            }
            else if (tag.StartsWith(">npc"))
            {
                UnserializeNPCRequirements(cols);
            }

            if (errorDetected)
            {
                modSECs.Clear();
                ResetEverything();
                return false;
            }
        }

        return 0 < modSECs.Count;
    }

    /// <summary>
    /// Joins the upper-cased names of the first numNPCs layout characters with underscores, the
    /// form used after the colon of a &gt;layout line. For example, npcA, npcB and npcC with
    /// numNPCs 2 give NPCA_NPCB. Fewer characters than numNPCs just gives fewer names.
    /// </summary>
    private string ConcatNPCNames(ModScene scene, int numNPCs)
    {
        string names = string.Empty;
        for (int i = 0; i < scene.layoutCharacters.Count && i < numNPCs; i++)
        {
            if (i != 0)
            {
                names += "_";
            }
            names += scene.layoutCharacters[i].name.ToUpper();
        }
        return names;
    }

    /// <summary>
    /// Clears only the event, scene and option state; layout, cast, flags and the scene list are
    /// left as they are.
    /// </summary>
    private void Reset()
    {
        currEvent = null;
        currScene = null;
        currOptNumber = OptionNumber.None;
        currOptOutcome = OptionOutcome.None;
    }

    /// <summary>
    /// Clears per-event parse state between events: currBackground goes back to "NORMAL" and the
    /// scene list is replaced. Fields it does not touch keep their values into the next event, such
    /// as currSfx, optionLayout, optionLayoutCharacters, previousCharacters and the name prefixes.
    /// </summary>
    private void ResetEverything()
    {
        currEvent = null;
        currScene = null;

        lastScene = null;
        currLayout = NGameConstants.EEventLayoutType.None;
        currCharacters.Clear();
        eventCharacters.Clear();
        optionCharacters.Clear();
        tmpForcedOutfits.Clear();
        lastCharacters = null;
        currOptNumber = OptionNumber.None;
        currOptOutcome = OptionOutcome.None;
        errorDetected = false;
        closureDetected = false;
        nextSceneIsFinal = false;
        skipUntilNewEvent = false;
        currBackground = "NORMAL";

        tmpSceneList = new List<ModScene>();
    }

    /// <summary>
    /// Writes nothing for an empty continuity, so an event without one produces no line.
    /// </summary>
    private void SerializeContinuity(StringBuilder sb, string continuity)
    {
        if (!string.IsNullOrEmpty(continuity))
        {
            sb.Append(">continuity_self")
              .Append(ModTag.TAB)
              .Append(continuity)
              .AppendLine();
        }
    }

    /// <summary>
    /// Writes the header block read back by UnserializeEvents: two blank lines, the &gt;&gt;&gt;
    /// name line, the type and subtype line, and the location line, where None is written as Any.
    /// </summary>
    private void SerializeHeader(StringBuilder sb, ModEvent modEvent)
    {
        NGameConstants.EEventType eventType = modEvent.EventType;
        EventSubType eventSubType = modEvent.eventSubType;
        NGameConstants.ESchoolLocation eventLocation = modEvent.Location;

        sb.AppendLine();
        sb.AppendLine();
        sb.Append(">>>").Append(ModTag.TAB).Append(modEvent.EventName).AppendLine();
        sb.Append(">event_type").Append(ModTag.TAB).Append(eventType.ToString()).Append(ModTag.TAB).Append(eventSubType.ToString()).AppendLine();

        string location = (eventLocation == NGameConstants.ESchoolLocation.None) ?
            "Any" : eventLocation.ToString();
        sb.Append(">location").Append(ModTag.TAB).Append(location).AppendLine();

        // Only secret endings events should have argument tags
        if (modEvent.IsSecretEnding())
        {
            // The tag is the event's own name, the same text as the header, which is what the
            // reader compares to mark a secret ending. The reader does so only when the
            // >event_type written above is Special.
            sb.Append(">argument_tags").Append(ModTag.TAB).Append(modEvent.EventName).AppendLine();
        }

        // Restrictions
        if (modEvent.EventRestrictions != null)
        {
            // Only Item restrictions of Item events are written; any other restriction is left out
            // of the text.
            for (int i = 0; i < modEvent.EventRestrictions.Length; i++)
            {
                CEventFlow.CEventRestriction restriction = modEvent.EventRestrictions[i];
                NGameConstants.EEventRestrictionType restrictionType = restriction.RestrictionType;
                switch (restrictionType)
                {
                    case NGameConstants.EEventRestrictionType.Item:
                        if (eventType == NGameConstants.EEventType.Item)
                        {
                            sb.Append(">restriction").Append(ModTag.TAB).Append("item:" + restriction.RestrictionData).AppendLine();
                        }
                        break;
                    default:
                        break;
                }
                continue;
            }
        }

        if (modEvent.HasSameContinuation())
        {
            // When HasSameContinuation is true, one continuity line in the header stands for all
            // branches, using the option 1 success value; otherwise each option header writes its
            // own.
            SerializeContinuity(sb, modEvent.GetContinuityOption1Success());
        }

        sb.AppendLine();
    }

    /// <summary>
    /// Writes one &gt;love line per entry, writing empty entries as the placeholder so the column
    /// is not empty; UnserializeLove turns the placeholder back into an empty string.
    /// </summary>
    private void SerializeLoveStrings(StringBuilder sb, string[] loveElems)
    {
        if (loveElems == null)
        {
            return;
        }

        for (int i = 0; i < loveElems.Length; i++)
        {
            string content = loveElems[i];
            if (content == string.Empty)
            {
                content = "[TEXT_NOT_SET]";
            }
            sb.Append(">love")
              .Append(ModTag.TAB)
              .Append(content);
            sb.AppendLine();
        }
    }

    /// <summary>
    /// Writes an option header when sceneIdx is where a branch starts, and returns whether an index
    /// matched. Indices are tested in the order option 1 success, option 1 fail, option 2 success,
    /// option 2 fail, so if two share a value only the first one is written. Cafeteria events get
    /// no FAIL headers, yet a matching fail index still returns true.
    /// </summary>
    private bool SerializeOptionHeadersIfApply(StringBuilder sb, ModEvent modEvent, int sceneIdx)
    {
        bool detected = true;
        bool isLoveEvent = modEvent.EventType == NGameConstants.EEventType.LoveChoice;
        bool isCafeteria = modEvent.EventType == NGameConstants.EEventType.Cafeteria;
        bool isCafeteriaLove = isCafeteria && modEvent.eventSubType == EventSubType.CafeteriaLovables;
        bool allowLovablesInOptions = isLoveEvent || isCafeteriaLove;

        bool isSameContinuity = modEvent.HasSameContinuation();

        if (sceneIdx == modEvent.IndexSceneOfOption1Success)
        {
            sb.AppendLine();
            sb.Append("OPTION1_SUCCESS").AppendLine();
            // Success branches carry >love lines for love-choice events and for cafeteria lovables
            // events; the fail branches below carry them only for love-choice events.
            if (allowLovablesInOptions)
            {
                SerializeLoveStrings(sb, modEvent.Option1Success_Loves);
            }
            if (!isSameContinuity)
            {
                SerializeContinuity(sb, modEvent.GetContinuityOption1Success());
            }
        }
        else if (sceneIdx == modEvent.IndexSceneOfOption1Failure)
        {
            if (!isCafeteria)
            {
                sb.AppendLine();
                sb.Append("OPTION1_FAIL").AppendLine();
                if (isLoveEvent)
                {
                    SerializeLoveStrings(sb, modEvent.Option1Failure_Loves);
                }
                if (!isSameContinuity)
                {
                    SerializeContinuity(sb, modEvent.GetContinuityOption1Fail());
                }
            }
        }
        else if (sceneIdx == modEvent.IndexSceneOfOption2Success)
        {
            sb.AppendLine();
            sb.Append("OPTION2_SUCCESS").AppendLine();
            if (allowLovablesInOptions)
            {
                SerializeLoveStrings(sb, modEvent.Option2Success_Loves);
            }
            if (!isSameContinuity)
            {
                SerializeContinuity(sb, modEvent.GetContinuityOption2Success());
            }
        }
        else if (sceneIdx == modEvent.IndexSceneOfOption2Failure)
        {
            if (!isCafeteria)
            {
                sb.AppendLine();
                sb.Append("OPTION2_FAIL").AppendLine();
                if (isLoveEvent)
                {
                    SerializeLoveStrings(sb, modEvent.Option2Failure_Loves);
                }
                if (!isSameContinuity)
                {
                    SerializeContinuity(sb, modEvent.GetContinuityOption2Fail());
                }
            }
        }
        else
        {
            detected = false;
        }

        return detected;
    }

    /// <summary>
    /// Writes the event's scenes in order, emitting state lines only where they differ from what
    /// the reader already holds: background, layout, forced outfits, moods and sfx, then either the
    /// speaker line or the pair of choice lines. An exception in a scene is logged and sets
    /// errorDetected; the remaining scenes are still written, but SerializeEvents then leaves the
    /// whole event out.
    /// </summary>
    private void SerializeScenes(StringBuilder sb, ulong modId, ModEvent modEvent)
    {
        CEventFlow.CEventScene[] scenes = modEvent.EventScenes;
        bool firstScene = true;
        NGameConstants.EEventLayoutType lastLayout = NGameConstants.EEventLayoutType.None;
        if (scenes == null || scenes.Length == 0)
        {
            return;
        }

        // These match the state ResetEverything gives the reader at the start of each event, so
        // the first comparisons line up with what the reader will hold.
        currBackground = "NORMAL";
        currLayout = NGameConstants.EEventLayoutType.None;
        previousCharacters = new List<ModCharacterData>();

        // Serialize
        for (int i = 0; i < scenes.Length; i++)
        {
            try
            {
                ModScene modScene = (ModScene)scenes[i];
                int numNpcs = ModHelpers.GetNumberOfNpcs(modScene.SceneLayout);
                string sceneSpeaker = modScene.WhoSpeaksNPC.ToUpper();
                // The option header comes before the scene's own lines because the reader needs
                // the OPTION line before the branch's first scene.
                bool optionHeaderDetected = SerializeOptionHeadersIfApply(sb, modEvent, i);
                string background = modScene.backgroundId;
                if (!string.IsNullOrEmpty(background) && currBackground != background)
                {
                    // A closure scene uses the >secretending_picture tag, which the reader also
                    // uses to mark later scenes as closures.
                    if (modScene.isClosure)
                    {
                        sb.Append(">secretending_picture");
                    }
                    else
                    {
                        sb.Append(">background_forced");
                    }
                    sb.Append(ModTag.TAB).Append(background).AppendLine();
                    currBackground = background;
                }
                // The first scene always writes a layout line, since firstScene only turns false
                // once a layout has been written.
                bool layoutChanged = firstScene;
                string npcNames = string.Empty;
                if (!firstScene)
                {
                    npcNames = ConcatNPCNames(modScene, numNpcs);
                    if (!optionHeaderDetected)
                    {
                        if (lastLayout != modScene.SceneLayout || lastLayoutCharacters != npcNames)
                        {
                            layoutChanged = true;
                        }
                    }
                    else
                    {
                        // Back to previous layout
                        lastLayout = optionLayout;
                        lastLayoutCharacters = optionLayoutCharacters;

                        // The reader restores the choice scene's layout on each OPTION line, so a
                        // branch is compared with that layout rather than with the last scene of
                        // the previous branch. If the two differ, the choice cast becomes the
                        // baseline for outfits and moods.
                        if (optionLayout != modScene.SceneLayout || optionLayoutCharacters != npcNames)
                        {
                            previousCharacters = optionCharacters;
                            layoutChanged = true;
                        }
                    }
                }

                // Match required darken states here comparing with every scene
                if (layoutChanged)
                {
                    // The value is the layout name, lower-cased, followed by a colon and the NPC
                    // names when the layout has NPCs; for example, characters npcA and npcB give a
                    // value ending in :npca_npcb.
                    sb.Append(">layout");
                    sb.Append(ModTag.TAB);
                    string layout = modScene.SceneLayout.ToString();
                    if (0 < numNpcs)
                    {
                        layout += ":" + ConcatNPCNames(modScene, numNpcs);
                    }
                    sb.Append(layout.ToLower());
                    sb.AppendLine();
                    lastLayout = modScene.SceneLayout;
                    firstScene = false;

                    lastLayoutCharacters = npcNames;
                }

                // Forced outfits
                var differences = (previousCharacters == null) ? modScene.layoutCharacters : modScene.layoutCharacters.Except(previousCharacters, outfitComparer).ToList();
                for (int k = 0; k < differences.Count && k < numNpcs; k++)
                {
                    ModCharacterData modData = differences[k];
                    int charIdx = modScene.layoutCharacters.FindIndex(x => x.name == modData.name);
                    if (numNpcs <= charIdx)
                    {
                        continue;
                    }

                    bool needToForceOutfit = !((previousCharacters == null) && modData.IsAutoOutfit());
                    if (needToForceOutfit)
                    {
                        sb.Append(">outfit").Append(ModTag.TAB).Append(modData.GetOutfitId().ToLower()).AppendLine();
                    }
                }

                // Match requiered suprise expressions here using whole layout
                // Except main character scene
                var differences2 = (previousCharacters == null) ? modScene.layoutCharacters : modScene.layoutCharacters.Except(previousCharacters, moodComparer).ToList();
                for (int k = 0; k < differences2.Count && k < numNpcs; k++)
                {
                    ModCharacterData modData = differences2[k];
                    int charIdx = modScene.layoutCharacters.FindIndex(x => x.name == modData.name);
                    if (numNpcs <= charIdx)
                    {
                        continue;
                    }
                    // The speaker is skipped because its mood is written on its own dialogue line
                    // below; the reader takes a two-column name and mood line as a mood change
                    // without creating a scene.
                    string charName = modData.name.ToUpper();
                    if (charName != sceneSpeaker)
                    {
                        sb.Append(charName).Append(ModTag.TAB).Append(modData.mood.ToUpper()).AppendLine();
                    }
                }

                // Match Sound
                if (!string.IsNullOrEmpty(modScene.SfxId))
                {
                    // Every "modId_" occurrence is removed from the id; for example, 42_door
                    // becomes door for mod 42.
                    string sfxId = modScene.SfxId.Replace(modId.ToString() + "_", string.Empty);
                    sb.Append(">voice_sfx").Append(ModTag.TAB).Append(sfxId).AppendLine();
                }

                // Match Speaker and Character Expression
                if (!modScene.IsOptionScene)
                {
                    sb.Append(sceneSpeaker).Append(ModTag.TAB);
                    // Narrator and unknown speakers get no mood, which leaves an empty middle
                    // column: NARRATOR, empty, text.
                    if (sceneSpeaker != ModTag.TAG_NARRATOR_UPPER && sceneSpeaker != ModTag.TAG_UNKNOWN_UPPER)
                    {
                        ModCharacterData speaker = modScene.layoutCharacters.Find(x => x.name.ToUpper() == sceneSpeaker);
                        if (speaker != null)
                        {
                            sb.Append(speaker.mood.ToUpper());
                        }
                        else
                        {
                            // A speaker missing from the layout is logged, and its line is still
                            // written without a mood.
                            Debug.LogError("ERROR: Could not find character " + sceneSpeaker);
                        }
                    }

                    // Add Text
                    SerializeText(sb, modScene.GetText());
                }
                else
                {
                    bool thereIsCafeteria = modEvent.EventType == NGameConstants.EEventType.Cafeteria;
                    bool eventIsCafeteriaLove = thereIsCafeteria && modEvent.eventSubType == EventSubType.CafeteriaLovables;
                    bool eventIsCafeteriaNPCs = thereIsCafeteria && modEvent.eventSubType == EventSubType.CafeteriaNPCs;

                    // Add Text optionA
                    sb.Append("CHOICE_OPTION1").Append(ModTag.TAB);
                    // For cafeteria events the stat column holds a parenthesised love target or
                    // (NONE); the reader ignores that column for cafeteria events.
                    if (eventIsCafeteriaLove)
                    {
                        sb.Append("(" + modEvent.GetLoveOption1().ToUpper() + ")");
                    }
                    else if (eventIsCafeteriaNPCs)
                    {
                        sb.Append("(" + ModTag.TAG_NONE_UPPER + ")");
                    }
                    else
                    {
                        sb.Append(modEvent.StatRequired_Option1.ToString().ToUpper());
                    }
                    SerializeText(sb, modScene.GetText());

                    // Add Text optionB
                    sb.Append("CHOICE_OPTION2").Append(ModTag.TAB);
                    if (eventIsCafeteriaLove)
                    {
                        sb.Append("(" + modEvent.GetLoveOption2().ToUpper() + ")");
                    }
                    else if (eventIsCafeteriaNPCs)
                    {
                        sb.Append("(" + ModTag.TAG_NONE_UPPER + ")");
                    }
                    else
                    {
                        sb.Append(modEvent.StatRequired_Option2.ToString().ToUpper());
                    }
                    SerializeText(sb, modScene.GetTextOption2());

                    // Store layout
                    optionLayout = modScene.SceneLayout;
                    optionLayoutCharacters = ConcatNPCNames(modScene, numNpcs);

                    optionCharacters = new List<ModCharacterData>(modScene.layoutCharacters);
                }
                // A copy of this scene's cast becomes the baseline for the next scene's
                // comparisons.
                lastCharacters = new List<ModCharacterData>(modScene.layoutCharacters);
                previousCharacters = lastCharacters;
            }
            catch (Exception ex)
            {
                Debug.LogError("ERROR: Event " + modEvent.EventName + " contains invalid data and storage process will be interrupted\n" + ex.StackTrace);
                errorDetected = true;
            }
        }
    }

    /// <summary>
    /// Writes one condition block read back by UnserializeSECs: the header, an &gt;event line with
    /// the required event and its choices, and an &gt;npc line with the NPC names. Only the first
    /// entry of cChoicesNeeded is written, and choices and NPCs are joined by ModTag.SEP. An empty
    /// required event or list is written as the unknown or none tag, which the reader turns back
    /// into an empty value.
    /// </summary>
    private void SerializeSecretEndingCondition(StringBuilder sb, ModSEC modSEC)
    {
        sb.AppendLine();
        sb.AppendLine();

        // Header
        sb.Append(">>>").Append(ModTag.TAB).Append(modSEC.cSecretEndingName).AppendLine();

        // Event to trigger
        string requiredEvent = (string.IsNullOrEmpty(modSEC.requiredEvent)) ? ModTag.TAG_UNKNOWN_UPPER : modSEC.requiredEvent;
        sb.Append(">event").Append(ModTag.TAB).Append(requiredEvent).Append(ModTag.TAB);

        // Event Choices needed
        if (modSEC.cChoicesNeeded != null && 0 < modSEC.cChoicesNeeded.Length)
        {
            NGameConstants.EEventChoiceSelected[] choices = modSEC.cChoicesNeeded[0].cChoices;
            for (int i = 0; i < choices.Length; i++)
            {
                if (0 < i)
                {
                    sb.Append(ModTag.SEP);
                }
                sb.Append(choices[i].ToString());
            }
        }
        else
        {
            sb.Append(ModTag.TAG_NONE_UPPER);
        }
        sb.AppendLine();

        // NPC Promise Condition
        sb.Append(">npc").Append(ModTag.TAB);
        string[] npcs = modSEC.cNpcsChosenForProm;
        if ((npcs != null) && (0 < npcs.Length))
        {
            for (int i = 0; i < npcs.Length; i++)
            {
                if (0 < i)
                {
                    sb.Append(ModTag.SEP);
                }
                sb.Append(npcs[i]);
            }
        }
        else
        {
            sb.Append(ModTag.TAG_NONE_UPPER);
        }

        sb.AppendLine();
        sb.AppendLine();
    }

    /// <summary>
    /// Appends a tab, then the text or the placeholder when the text is empty, then a newline, so
    /// callers write the earlier columns before calling it.
    /// </summary>
    private void SerializeText(StringBuilder sb, string text)
    {
        string textToWrite = text;
        if (string.IsNullOrEmpty(textToWrite))
        {
            textToWrite = "[TEXT_NOT_SET]";
        }
        sb.Append(ModTag.TAB).Append(textToWrite).AppendLine();
    }

    /// <summary>
    /// Stores the single argument tag of the current event, replacing any earlier one. When the tag
    /// equals the raw header name and the event type is already Special, the event is marked as a
    /// secret ending, which depends on &gt;event_type coming earlier in the block. With addPrefix
    /// and mod 42, secret ending end1 gets the tag "42_" + PFX_SECRETENDING + "_end1" and the event
    /// is renamed to PFX_EVENTNAME plus that tag; any other tag just gets "42_".
    /// </summary>
    private void UnserializeArgumentTags(string[] line, ulong modId, bool addPrefix = false)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string argTag = line[1];

        if (!string.IsNullOrEmpty(argTag))
        {
            string argToAdd = string.Empty;

            // To determine if an event is a secret ending or not, we use the name.
            // The first argument must have the same name of the event, but
            // only for secret ending events.
            if (argTag== this.rawEventName && currEvent.EventType == NGameConstants.EEventType.Special)
            {
                // Secret Ending
                currEvent.isSecretEnding = true;

                if (addPrefix)
                {
                    string secName = modId.ToString() + "_" + ModTag.PFX_SECRETENDING + "_" + argTag;
                    argToAdd = secName;
                    currEvent.EventName = ModTag.PFX_EVENTNAME + secName;
                }
                else
                {
                    argToAdd = argTag;
                }
            }
            else
            {
                // Argument
                if (addPrefix)
                {
                    argToAdd = modId.ToString() + "_" + argTag;
                }
                else
                {
                    argToAdd = argTag;
                }
            }

            currEvent.ArgumentTags = new string[] { argToAdd };
        }
    }

    /// <summary>
    /// Sets the background for scenes created after this line; scenes already built keep theirs.
    /// </summary>
    private void UnserializeBackground(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string imgName = line[1];
        if (!string.IsNullOrEmpty(imgName))
        {
            if (currBackground != imgName)
            {
                currBackground = imgName;
            }
        }
    }

    /// <summary>
    /// Handles CHOICE_OPTION lines, which need exactly three columns: tag, stat and text. Only the
    /// exact text CHOICE_OPTION1 counts as the first option; anything else starting with
    /// CHOICE_OPTION is treated as the second.
    /// </summary>
    private void UnserializeChoice(string[] line, string modIdStr, string basePath)
    {
        if (!ValidateInputLine(line, 3))
        {
            return;
        }

        NGameConstants.EStat statRequired = NGameConstants.EStat.Smarts;
        OptionNumber optNumber = (line[0] == "CHOICE_OPTION1") ? OptionNumber.First : OptionNumber.Second;

        // Event stat required is useless for events of type "Cafeteria"
        bool eventIsCafe = currEvent.EventType == NGameConstants.EEventType.Cafeteria;
        // Cafeteria events skip the stat check, so their stat column can hold any non-empty text,
        // and the default Smarts is not stored.
        if (!eventIsCafe && !ModHelpers.GetStatType(currLineNumber, line[1], out statRequired))
        {
            errorDetected = true;
            return;
        }

        switch (optNumber)
        {
            case OptionNumber.First:
                // The first choice line creates the option scene as a copy of the previous scene
                // with no speaker. It also records the layout and cast at this point for the
                // OPTION lines that follow.
                lastScene = currScene;
                currScene = new ModScene(lastScene);
                if (currScene.SceneLayout != currLayout)
                {
                    currScene.ResetLayoutSprites();
                }
                currScene.IsOptionScene = true;
                currScene.SceneLayout = currLayout;
                currScene.WhoSpeaksNPC = string.Empty;
                currScene.WhoSpeaksSprite = string.Empty;
                currScene.backgroundId = currBackground;

                ModHelpers.SetLayoutCharacters(currCharacters, currScene.layoutCharacters);

                // Option Layout is used in the case user wants to do a layout change
                // but after an option response. Serialization process will check if
                // option layout has changed, and if so, it will take back the layout.
                optionLayout = currLayout;
                ModHelpers.SetLayoutCharacters(currCharacters, optionCharacters);

                currScene.ForcedOutfitForCharacters = tmpForcedOutfits.ToArray();

                ModHelpers_Sprites.SetBackgroundSprites(ref spriteDDBB, basePath, currBackground, currScene, currEvent.EventType, currEvent.Location);

                ModHelpers_Sprites.SetSpeakerIcon(ref speakingSpritesDDBB, modIdStr, basePath, currScene);

                ModHelpers_Sprites.SetNpcSprites(ref spriteDDBB, basePath, currEvent.Location, currScene);

                currScene.SfxId = currSfx;
                currSfx = string.Empty;

                // Text
                if (line[2] != "[TEXT_NOT_SET]")
                {
                    currScene.Text = ModHelpers.GetNewTranslationDict();
                    currScene.Text[NGameConstants.ELanguage.English] = line[2];
                }

                if (!eventIsCafe)
                {
                    currEvent.StatRequired_Option1 = statRequired;
                }

                // EventScenes is rebuilt from the list after each added scene, so its length is
                // the next scene index that UnserializeOption reads.
                tmpSceneList.Add(currScene);
                currEvent.EventScenes = tmpSceneList.ToArray();
                break;
            // The second choice line only adds text and stat to currScene, so it fills the option
            // scene only when CHOICE_OPTION1 came just before it.
            case OptionNumber.Second:
                // Text
                if (line[2] != "[TEXT_NOT_SET]")
                {
                    currScene.TextOption2 = ModHelpers.GetNewTranslationDict();
                    currScene.TextOption2[NGameConstants.ELanguage.English] = line[2];
                }

                if (!eventIsCafe)
                {
                    currEvent.StatRequired_Option2 = statRequired;
                }

                break;
        }
    }

    /// <summary>
    /// Sets where the event continues. Every call marks all four branches as self continuity, then
    /// stores the target for the branch named by the current option state; outside a branch, the
    /// target goes to SetContinuities. An outcome of None inside a branch takes the fail setter.
    /// </summary>
    private void UnserializeContinuity(string[] line, bool addPrefix = false)
    {
        string continuity = string.Empty;
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        continuity = line[1];
        if (addPrefix)
        {
            continuity = eventNamePrefix + continuity;
        }

        currEvent.ContinuityData.Option1Success_IsSelfContinuity = true;
        currEvent.ContinuityData.Option1Failure_IsSelfContinuity = true;
        currEvent.ContinuityData.Option2Success_IsSelfContinuity = true;
        currEvent.ContinuityData.Option2Failure_IsSelfContinuity = true;
        switch (currOptNumber)
        {
            case OptionNumber.First:
                if (currOptOutcome == OptionOutcome.Success)
                {
                    currEvent.SetContinuityOption1Success(continuity, false);
                }
                else
                {
                    currEvent.SetContinuityOption1Fail(continuity, false);
                }
                break;
            case OptionNumber.Second:
                if (currOptOutcome == OptionOutcome.Success)
                {
                    currEvent.SetContinuityOption2Success(continuity, false);
                }
                else
                {
                    currEvent.SetContinuityOption2Fail(continuity, false);
                }
                break;
            case OptionNumber.None:
            default:
                currEvent.SetContinuities(continuity, false);
                break;
        }
    }

    /// <summary>
    /// A line of two columns only updates the speaker's mood in the current cast; a non-empty third
    /// column also creates a new scene. A line with fewer than two columns is logged without
    /// setting errorDetected, so the event is kept.
    /// </summary>
    private void UnserializeDialogueLine(string[] line, string modIdStr, string basePath)
    {
        if (2 <= line.Length)
        {
            string characterName = line[0].ToUpper();

            // Determine character mood for newcomers
            if (characterName != ModTag.TAG_NARRATOR_UPPER && characterName != ModTag.TAG_UNKNOWN_UPPER)
            {
                ModHelpers.SetCharacterMood(currCharacters, characterName, line[1].ToLower());
            }

            if (3 <= line.Length && !string.IsNullOrEmpty(line[2]))
            {
                // A new scene will be generated
                lastScene = currScene;
                currScene = new ModScene(lastScene);
                if (currScene.SceneLayout != currLayout)
                {
                    currScene.ResetLayoutSprites();
                }
                currScene.SceneLayout = currLayout;
                currScene.WhoSpeaksNPC = line[0];
                currScene.WhoSpeaksSprite = string.Empty;
                currScene.backgroundId = currBackground;
                currScene.isClosure = closureDetected;

                // The final flag moves forward: the first scene after an OPTION line is flagged,
                // and each later scene takes the flag from the one before it. With branch scenes
                // s1, s2 and s3, only s3 ends up flagged.
                if (nextSceneIsFinal)
                {
                    currScene.IsFinalScene = true;
                    nextSceneIsFinal = false;
                }
                else if (lastScene != null && lastScene.IsFinalScene)
                {
                    // This void "IsFinalLine" issue with overlapping events on same spot, letting only the last one
                    // to have it inside his "True
                    lastScene.IsFinalScene = false;
                    currScene.IsFinalScene = true;
                }

                ModHelpers.SetLayoutCharacters(currCharacters, currScene.layoutCharacters);

                currScene.ForcedOutfitForCharacters = tmpForcedOutfits.ToArray();

                ModHelpers_Sprites.SetBackgroundSprites(ref spriteDDBB, basePath, currBackground, currScene, currEvent.EventType, currEvent.Location);

                ModHelpers_Sprites.SetSpeakerIcon(ref speakingSpritesDDBB, modIdStr, basePath, currScene);

                ModHelpers_Sprites.SetNpcSprites(ref spriteDDBB, basePath, currEvent.Location, currScene);

                currScene.SfxId = currSfx;
                // The pending sfx belongs to this scene only.
                currSfx = string.Empty;

                // Text
                if (line[2] != "[TEXT_NOT_SET]")
                {
                    currScene.Text = ModHelpers.GetNewTranslationDict();
                    currScene.Text[NGameConstants.ELanguage.English] = line[2];
                }

                tmpSceneList.Add(currScene);
                currEvent.EventScenes = tmpSceneList.ToArray();
            }
        }
        else
        {
            Debug.LogError("ERROR: Invalid dialog data detected at line: " + currLineNumber + " - Contents: " + string.Join("\t", line));
        }
    }

    /// <summary>
    /// Needs exactly three columns. The unknown tag or an empty name gives an empty required event,
    /// and the none tag gives an empty choice list because the buffer is cleared first.
    /// </summary>
    private void UnserializeEventRequirements(string[] line, bool addPrefix = false)
    {
        if (!ValidateInputLine(line, 3))
        {
            return;
        }

        string eventName = string.Empty;
        if (!string.IsNullOrEmpty(line[1]) && line[1] != ModTag.TAG_UNKNOWN_UPPER)
        {
            eventName = line[1];
            if (addPrefix)
            {
                eventName = eventNamePrefix + eventName;
            }
        }
        currCondition.SetEventRequirement(eventName);

        tmpChoices.Clear();
        if (line[2] != ModTag.TAG_NONE_UPPER && !ModHelpers.GetRequirementChoices(line[2], ref tmpChoices))
        {
            Debug.LogError("ERROR: Invalid requirement choices (" + line[2] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }
        currCondition.SetEventRequirements(tmpChoices);
    }

    /// <summary>
    /// Needs exactly two columns; the none tag stores an empty NPC array.
    /// </summary>
    private void UnserializeNPCRequirements(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        tmpNPCs.Clear();
        if (line[1] != ModTag.TAG_NONE_UPPER && !ModHelpers.GetRequiredNPCs(line[1], ref tmpNPCs))
        {
            Debug.LogError("ERROR: Invalid required NPCs (" + line[1] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }
        currCondition.SetNPCRequirements(tmpNPCs.ToArray());
    }

    /// <summary>
    /// Accepts two columns (type) or three (type and subtype) without letting ValidateInputLine
    /// log. Any other count is logged here but does not set errorDetected, so the event is kept
    /// with its current type. A bad type or subtype name drops the event.
    /// </summary>
    private void UnserializeEventType(string[] line)
    {
        bool result1 = ValidateInputLine(line, 2, false);
        bool result2 = ValidateInputLine(line, 3, false);
        if (!(result1 || result2))
        {
            Debug.LogError("ERROR: Syntax error found at line: " + currLineNumber + " text: " + string.Join("\t", line));
            return;
        }
        if (!ModHelpers.GetEventType(line[1], out currEvent.EventType))
        {
            Debug.LogErrorFormat("ERROR: Invalid EventType (" + line[1] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }

        if (result2 && !ModHelpers.GetEventSubType(line[2], out currEvent.eventSubType))
        {
            Debug.LogErrorFormat("ERROR: Invalid EventSubType (" + line[2] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }
    }

    /// <summary>
    /// The value is a layout type, optionally followed by a colon and underscore-separated NPC
    /// names. Without names, the current cast stays as it is. With names, the cast is rebuilt in
    /// that order: names already on stage keep a copy of their mood and outfit, and new names start
    /// from a fresh ModCharacterData.
    /// </summary>
    private void UnserializeLayout(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string[] layoutTypeAndNpcs = line[1].Split(':');

        // Choose the layout character/s
        if (!ModHelpers.GetEventLayoutType(layoutTypeAndNpcs[0], out currLayout))
        {
            Debug.LogError("ERROR: Invalid layout type (" + layoutTypeAndNpcs[0] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }

        if (layoutTypeAndNpcs.Length <= 1)
        {
            return;
        }

        lastCharacters = new List<ModCharacterData>(currCharacters);
        currCharacters.Clear();

        string[] characters = layoutTypeAndNpcs[1].Split('_');
        for (int i = 0; i < characters.Length; i++)
        {
            string charName = characters[i].ToUpper();
            // charData uses upper names
            ModCharacterData lastCharData = lastCharacters.Find(x => x.name == charName);
            ModCharacterData newCharData;
            if (lastCharData == null)
            {
                // New character forced to default outfit
                newCharData = new ModCharacterData(charName);
            }
            else
            {
                newCharData = new ModCharacterData(lastCharData);
            }
            currCharacters.Add(newCharData);

            // CharacterTags is rebuilt only when the set gained a new name; for example, a second
            // layout with the same cast leaves it unchanged.
            int lastCharCount = eventCharacters.Count;
            eventCharacters.Add(charName);
            if (lastCharCount != eventCharacters.Count)
            {
                currEvent.CharacterTags = eventCharacters.ToArray();
            }
        }
    }

    private void UnserializeLocation(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        if (!ModHelpers.GetEventLocation(line[1], out currEvent.Location))
        {
            Debug.LogError("ERROR: Invalid ESchoolLocation type (" + line[1] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }
    }

    /// <summary>
    /// Adds one lovable name, upper-cased, to the current branch's list; the placeholder is stored
    /// as an empty string.
    /// </summary>
    private void UnserializeLove(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string loveNpc = line[1];
        if (loveNpc == "[TEXT_NOT_SET]")
        {
            loveNpc = string.Empty;
        }
        else
        {
            loveNpc = loveNpc.ToUpper();
        }

        List<string> tmpList = new List<string>() { loveNpc };

        StoreLovables(currEvent, tmpList);
    }

    /// <summary>
    /// Puts the names in front of the chosen branch's existing list, so lines A then B give [B, A].
    /// An outcome of None counts as success, and any option number other than First, including
    /// None, goes to the option 2 lists.
    /// </summary>
    private void StoreLovables(ModEvent modEvent, List<string> tmpList)
    {
        if (currOptNumber == OptionNumber.First)
        {
            if (currOptOutcome != OptionOutcome.Fail)
            {
                if (modEvent.Option1Success_Loves != null)
                {
                    tmpList.AddRange(modEvent.Option1Success_Loves);
                }
                modEvent.Option1Success_Loves = tmpList.ToArray();
            }
            else
            {
                if (modEvent.Option1Failure_Loves != null)
                {
                    tmpList.AddRange(modEvent.Option1Failure_Loves);
                }
                modEvent.Option1Failure_Loves = tmpList.ToArray();
            }
        }
        else
        {
            if (currOptOutcome != OptionOutcome.Fail)
            {
                if (modEvent.Option2Success_Loves != null)
                {
                    tmpList.AddRange(modEvent.Option2Success_Loves);
                }
                modEvent.Option2Success_Loves = tmpList.ToArray();
            }
            else
            {
                if (modEvent.Option2Failure_Loves != null)
                {
                    tmpList.AddRange(modEvent.Option2Failure_Loves);
                }
                modEvent.Option2Failure_Loves = tmpList.ToArray();
            }
        }
    }

    /// <summary>
    /// OPTION lines must have exactly one column. A 1 anywhere in the tag selects option 1 and FAIL
    /// selects the fail outcome; for example, OPTION2_FAIL is option 2, fail. The layout and cast
    /// of the choice scene are restored so the branch starts from them.
    /// </summary>
    private void UnserializeOption(string[] line)
    {
        if (!ValidateInputLine(line, 1))
        {
            return;
        }

        currOptNumber = line[0].Contains(1.ToString()) ? OptionNumber.First : OptionNumber.Second;
        currOptOutcome = line[0].Contains("FAIL") ? OptionOutcome.Fail : OptionOutcome.Success;
        nextSceneIsFinal = true;

        //The layout used before choosing options will be used in the option scene
        currLayout = optionLayout;
        ModHelpers.SetLayoutCharacters(optionCharacters, currCharacters);

        // The branch starts at the current scene count, which is the index the next scene will
        // get. With seven scenes built it starts at index 7, the same index
        // SerializeOptionHeadersIfApply compares against.
        int sceneIdx = currEvent.EventScenes.Length;

        if (currOptNumber == OptionNumber.First)
        {
            if (currOptOutcome == OptionOutcome.Success)
            {
                currEvent.IndexSceneOfOption1Success = sceneIdx;
            }
            else
            {
                currEvent.IndexSceneOfOption1Failure = sceneIdx;
            }
        }
        else
        {
            if (currOptOutcome == OptionOutcome.Success)
            {
                currEvent.IndexSceneOfOption2Success = sceneIdx;
            }
            else
            {
                currEvent.IndexSceneOfOption2Failure = sceneIdx;
            }
        }
    }

    /// <summary>
    /// Changes one character's outfit in the current cast. A forced outfit adds the name to the set
    /// copied into later scenes, and TAG_AUTOOUTFIT removes it. When SetCharacterOutfit fails, the
    /// line is only logged and the event is kept.
    /// </summary>
    private void UnserializeOutfit(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string characterName = string.Empty;
        string outfitName = string.Empty;
        if (!ModHelpers.GetOutfitDetails(line[1], out characterName, out outfitName))
        {
            Debug.LogError("ERROR: Invalid outfit data (" + line[1] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }

        if (ModHelpers.SetCharacterOutfit(currCharacters, characterName, outfitName))
        {
            // Sum to list if ForcedOutfitForCharacters [name_outfit]
            // Remove from list if ForcedOutfitForCharacters [name_default]
            if (outfitName != ModTag.TAG_AUTOOUTFIT)
            {
                tmpForcedOutfits.Add(characterName.ToUpper());
            }
            else
            {
                tmpForcedOutfits.Remove(characterName.ToUpper());
            }
        }
        else
        {
            Debug.LogError("ERROR: Could not change the outfit for character: " + characterName + " in " + currEvent.EventName);
        }
    }

    /// <summary>
    /// Replaces the event's restrictions with this single one, so a later &gt;restriction line
    /// overrides an earlier one.
    /// </summary>
    private void UnserializeRestriction(string[] line)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string restrictionType = string.Empty;
        string restrictionData = string.Empty;
        if (!ModHelpers.GetRestrictionDetails(line[1], out restrictionType, out restrictionData))
        {
            Debug.LogError("ERROR: Invalid restriction details (" + line[1] + ") found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }

        NGameConstants.EEventRestrictionType restType;
        if (!ModHelpers.GetRestrictionType(restrictionType, out restType))
        {
            Debug.LogError("ERROR: Impossible to convert the provided EEventRestrictionType (" + restrictionType + ") at line: " + currLineNumber);
            errorDetected = true;
            return;
        }

        CEventFlow.CEventRestriction newRestriction = new CEventFlow.CEventRestriction(restType, true, restrictionData);
        currEvent.EventRestrictions = new CEventFlow.CEventRestriction[] { newRestriction };
    }

    /// <summary>
    /// Stores the sfx for the next scene created. If the sfx list is set, a matching display name
    /// is replaced by its codename; otherwise the name is kept as written.
    /// </summary>
    private void UnserializeSfx(string[] line, ulong modId)
    {
        if (!ValidateInputLine(line, 2))
        {
            return;
        }

        string sfxName = line[1];
        if (string.IsNullOrEmpty(sfxName))
        {
            Debug.LogError("ERROR: Invalid sfx data found at line: " + currLineNumber);
            errorDetected = true;
            return;
        }

        currSfx = line[1];

        if (sfxDDBB != null)
        {
            // Converts sfx display name to codename
            ModSfx sfx = sfxDDBB.Find(x => x.displayName == currSfx);
            if (sfx != null)
            {
                currSfx = sfx.codename;
            }
        }
    }

    /// <summary>
    /// A line is valid only with exactly numProperties columns, each non-empty; for example, a
    /// &gt;layout line with a stray third column fails. When reportError is true, a failure is
    /// logged and sets errorDetected, which makes the caller drop the event.
    /// </summary>
    private bool ValidateInputLine(string[] cols, int numProperties, bool reportError = true)
    {
        bool validLine = true;
        if (cols.Length != numProperties)
        {
            validLine = false;
        }
        else
        {
            for (int i = 0; i < numProperties; i++)
            {
                if (string.IsNullOrEmpty(cols[i]))
                {
                    validLine = false;
                    break;
                }
            }
        }

        if (!validLine && reportError)
        {
            Debug.LogError("ERROR: Syntax error found at line: " + currLineNumber + " text: " + string.Join("\t", cols));
            errorDetected = true;
        }

        return validLine;
    }

    public enum OptionNumber
    {
        None = 0,
        First = 1,
        Second = 2
    }

    /// <summary>
    /// Fail is 0, so an OptionOutcome that was never assigned reads as Fail; the parser sets None
    /// explicitly when it resets.
    /// </summary>
    public enum OptionOutcome
    {
        Fail = 0,
        Success = 1,
        None = 2
    }

    #endregion Methods
}
