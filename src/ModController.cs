/*
 * Holds one mod's data in memory (backgrounds, characters, items, sound effects, events and their
 * ending conditions), loads it from the mod's folder on disk, and writes changes back. Load must
 * run first: it sets the id, name and base path, empties every list and then fills them from
 * files. Until then Update does nothing. Edits go through the Add, Remove, Rename and Set methods.
 * These change the lists, move or delete files under modBasePath, rewrite references inside every
 * event and condition, and raise dirty flags. Update later turns the dirty flags into writes
 * through the Store methods, and Unload clears everything again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

[Serializable]
public class ModController
{
    /// <summary>
    /// Backing field for the lazy instance property. It is created on first read and is never reset
    /// by this class.
    /// </summary>
    private static ModController _instance;

    /// <summary>
    /// Set only by Load and cleared by Unload. While false, Update returns at once, so nothing is
    /// written before a mod path exists.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Marks the ending-condition list as changed. Update writes it with StoreConditions, which
    /// clears the flag again whether or not the write succeeded.
    /// </summary>
    public bool dirtyConditions;
    /// <summary>
    /// Marks the event list as changed. StoreEvents clears it only after a write that did not
    /// throw, so a failed write is tried again on the next Update.
    /// </summary>
    public bool dirtyEvents;
    /// <summary>
    /// Filled by LoadPreview from the mod's preview file. Unload does not clear it.
    /// </summary>
    internal Sprite previewImage;
    /// <summary>
    /// Root folder of the loaded mod, taken from ModPath for the mod id in Load. Every file path
    /// built here is relative to it, so it must be set before any Load, Store, Remove or Rename
    /// call.
    /// </summary>
    public string modBasePath = string.Empty;

    public ulong modId { get; private set; }
    /// <summary>
    /// Lazily creates the shared controller on first access and returns the same object on every
    /// later access.
    /// </summary>
    public static ModController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ModController();
            }
            return _instance;
        }
    }

    private string modName = string.Empty;

    /// <summary>
    /// One parser is shared by every load and store. LoadEvents hands it the sfx list and the
    /// sprite dictionaries before parsing events.
    /// </summary>
    ModParser modParser = new ModParser();

    private List<ModSfx> modSfxs = new List<ModSfx>();
    private List<ModBackground> modBackgrounds = new List<ModBackground>();
    private List<ModCharacter> modCharacters = new List<ModCharacter>();
    private List<ModEvent> modEvents = new List<ModEvent>();
    /// <summary>
    /// Ending conditions, at most one per ending name, because CreateCondition reuses an existing
    /// entry. They are looked up by cSecretEndingName.
    /// </summary>
    private List<ModSEC> modSECs = new List<ModSEC>();
    private List<ModItem> modItems = new List<ModItem>();

    // sprites
    private Dictionary<string, Sprite> speakingSprites = new Dictionary<string, Sprite>();
    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// Starts empty and uninitialized, with both controller-level dirty flags cleared. Load must be
    /// called before Update has any effect.
    /// </summary>
    public ModController()
    {
        modId = 0;
        modName = string.Empty;
        this.modBasePath = string.Empty;

        this.initialized = false;

        UnsetDirtyConditionsFlag();
        UnsetDirtyEventsFlag();
    }

    /// <summary>
    /// Called regularly, this flushes pending changes to disk. Events go first, then conditions,
    /// then each dirty character and dirty item. One try block covers the whole pass. If
    /// StoreEvents throws, the rest of that pass is skipped, and dirtyEvents stays set, so the next
    /// call tries again.
    /// </summary>
    internal void Update()
    {
        if (initialized == false)
        {
            return;
        }

        try
        {
            // Events
            if (dirtyEvents)
            {
                StoreEvents();
            }

            // Also Random Endings
            if (dirtyConditions)
            {
                StoreConditions();
            }

            // Characters
            for (int i = 0; i < modCharacters.Count; i++)
            {
                // Characters and items carry their own dirty flags. Only the flagged ones are
                // serialized, and StoreCharacter or StoreItem clears the flag afterwards.
                if (modCharacters[i].isDirty == false)
                {
                    continue;
                }

                StoreCharacter(modCharacters[i]);
            }

            // items
            for (int i = 0; i < modItems.Count; i++)
            {
                if (modItems[i].isDirty == false)
                {
                    continue;
                }

                StoreItem(modItems[i]);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Mod contains invalid data and could not be stored to disk\n" + e.StackTrace);
        }
    }

    /// <summary>
    /// The id, name and base path are set before any loading, because every Load method builds
    /// paths from modBasePath, and LoadSfx uses modId. Sound effects are loaded before events,
    /// because LoadEvents gives the loaded sfx list to the parser. Conditions are loaded after
    /// events. Dirty flags are not touched here, so a flag raised before Load stays set.
    /// </summary>
    internal void Load(ulong modId, string modName)
    {
        this.modId = modId;
        this.modName = modName;
        this.modBasePath = ModPath.GetModFolder(modId.ToString());

        this.initialized = true;

        // Emptying the lists first lets Load be called again for another mod without leftover
        // entries from the previous one.
        this.ClearDataLists();

        this.LoadBackgrounds();
        this.LoadCharacters();
        this.LoadItems();
        this.LoadSfxs();
        this.LoadEvents();
        this.LoadSECs();
        this.LoadPreview();
    }

    /// <summary>
    /// Resets the id and name, removes the sound effects from the audio toolkit and empties all
    /// lists, then clears the controller dirty flags. It does not reset modBasePath or
    /// previewImage.
    /// </summary>
    internal void Unload() 
    {
        this.modId = 0;
        this.modName = string.Empty;

        // Deregistration has to happen before ClearDataLists, which drops the only references to
        // the registered sfx objects.
        for (int i = 0; i < modSfxs.Count; i++)
        {
            modSfxs[i].DeregisterInAudioToolkit();
        }

        ClearDataLists();

        UnsetDirtyConditionsFlag();
        UnsetDirtyEventsFlag();

        initialized = false;
    }

    /// <summary>
    /// Only appends to the list and raises no dirty flag. Background files are written separately
    /// through StoreBackgroundImage.
    /// </summary>
    internal void AddBackground(ModBackground modBackground)
    {
        modBackgrounds.Add(modBackground);
    }


    /// <summary>
    /// Sets the character's own dirty flag, so the next Update serializes it to disk.
    /// </summary>
    internal void AddCharacter(ModCharacter modCharacter)
    {
        modCharacters.Add(modCharacter);
        modCharacter.SetDirtyFlag();
    }
    /// <summary>
    /// Raises the controller-level events flag, because all events are stored together as one file.
    /// </summary>
    internal void AddEvent(ModEvent modEvent)
    {
        modEvents.Add(modEvent);
        SetDirtyEventsFlag();
    }
    internal void AddItem(ModItem modItem)
    {
        modItems.Add(modItem);
        modItem.SetDirtyFlag();
    }
    /// <summary>
    /// Like AddBackground, this sets no flag. The sound file is written through StoreSfx.
    /// </summary>
    internal void AddSfx(ModSfx modSfx)
    {
        modSfxs.Add(modSfx);
    }
    /// <summary>
    /// This getter and the ones that follow return the live lists, not copies. Changes made through
    /// them are not tracked by any dirty flag.
    /// </summary>
    internal List<ModBackground> GetBackgrounds()
    {
        return modBackgrounds;
    }
    internal List<ModCharacter> GetCharacters()
    {
        return modCharacters;
    }
    internal List<ModEvent> GetEvents()
    {
        return modEvents;
    }
    internal List<ModItem> GetItems()
    {
        return modItems;
    }
    internal List<ModSfx> GetSfxs()
    {
        return modSfxs;
    }

    internal int GetNumOfBackgrounds()
    {
        return modBackgrounds.Count;
    }

    internal int GetNumOfCharacters()
    {
        return modCharacters.Count;
    }

    /// <summary>
    /// Counts events for which IsSecretEnding is true, by building the filtered list first.
    /// </summary>
    internal int GetNumOfEndings()
    {
        return GetEndingEvents().Count;
    }

    /// <summary>
    /// Counts the events that are not endings. GetContentTags and GetFeaturesText use this for
    /// their event count, so endings are listed separately.
    /// </summary>
    internal int GetNumOfNotEndingEvents()
    {
        return GetNotEndingEventNames().Count;
    }

    internal int GetNumOfEvents()
    {
        return modEvents.Count;
    }

    internal int GetNumOfItems()
    {
        return modItems.Count;
    }

    internal int GetNumOfSfxs()
    {
        return modSfxs.Count;
    }

    internal ModBackground GetBackground(string codename)
    {
        // Returns the first background with that codename, or null if none matches.
        return modBackgrounds.Find(x => x.codename == codename);
    }

    internal ModCharacter GetCharacter(string name)
    {
        return modCharacters.Find(x => x.name == name);
    }

    internal List<ModEvent> GetEndingEvents()
    {
        return modEvents.FindAll(x => x.IsSecretEnding());
    }

    internal List<string> GetEndingEventNames()
    {
        List<string> eventNames = new List<string>();

        var xEvents = GetEndingEvents();
        for (int i = 0; i < xEvents.Count; i++)
        {
            eventNames.Add(xEvents[i].EventName);
        }

        return eventNames;
    }

    /// <summary>
    /// Returns the first event with that exact name, or null. Most of the lookups below depend on
    /// this.
    /// </summary>
    internal ModEvent GetEvent(string eventName)
    {
        return modEvents.Find(x=>x.EventName == eventName);
    }

    /// <summary>
    /// Finds the condition entry whose cSecretEndingName equals the given ending name, or returns
    /// null if that ending has no condition yet.
    /// </summary>
    internal ModSEC GetEventCondition(string eventName)
    {
        return modSECs.Find(x => x.cSecretEndingName == eventName);
    }

    internal List<string> GetEventNames()
    {
        List<string> eventNames = new List<string>();

        for (int i = 0; i < modEvents.Count; i++)
        {
            eventNames.Add(modEvents[i].EventName);
        }

        return eventNames;
    }

    /// <summary>
    /// An unknown event name gives Normal rather than an error, so callers cannot tell a missing
    /// event from a normal one.
    /// </summary>
    internal NGameConstants.EEventType GetEventType(string eventName)
    {
        NGameConstants.EEventType eventType = NGameConstants.EEventType.Normal;
        ModEvent currentEvent = GetEvent(eventName);
        if (currentEvent != null)
        {
            eventType = currentEvent.EventType;
        }
        return eventType;
    }

    internal ModItem GetItem(string itemName)
    {
        return modItems.Find(x => x.itemName == itemName);
    }

    internal List<string> GetItemNames()
    {
        List<string> itemNames = new List<string>();

        for (int i = 0; i < modItems.Count; i++)
        {
            itemNames.Add(modItems[i].itemName);
        }

        return itemNames;
    }

    internal string GetModName()
    {
        return modName;
    }

    internal List<ModEvent> GetNotEndingEvents()
    {
        return modEvents.FindAll(x => x.IsSecretEnding() == false);
    }

    internal List<string> GetNotEndingEventNames()
    {
        List<string> eventNames = new List<string>();

        for (int i = 0; i < modEvents.Count; i++)
        {
            var xEvent = modEvents[i];
            if (xEvent.IsSecretEnding())
            {
                continue;
            }

            eventNames.Add(xEvent.EventName);
        }

        return eventNames;
    }

    /// <summary>
    /// An empty name or ModText.NOT_SET returns an empty list straight away. Otherwise it collects
    /// the names of Item-type events whose GetItem matches. For example, two Item events on the
    /// same item and one Normal event give a list of two names.
    /// </summary>
    internal List<string> GetItemEvents(string itemName)
    {
        List<string> itemEventNames = new List<string>();

        if (itemName == string.Empty || itemName == ModText.NOT_SET)
        {
            return itemEventNames;
        }

        for (int i = 0; i < modEvents.Count; i++)
        {
            var xEvent = modEvents[i];
            if (xEvent.EventType != NGameConstants.EEventType.Item)
            {
                continue;
            }

            if (xEvent.GetItem() != itemName)
            {
                continue;
            }

            itemEventNames.Add(xEvent.EventName);
        }

        return itemEventNames;
    }

    /// <summary>
    /// Keeps events that are neither endings nor of any type other than Normal.
    /// </summary>
    internal List<string> GetNotEndingNormalEvents()
    {
        List<string> eventNames = new List<string>();

        for (int i = 0; i < modEvents.Count; i++)
        {
            var xEvent = modEvents[i];

            if (xEvent.IsSecretEnding())
            {
                continue;
            }

            if (xEvent.EventType != NGameConstants.EEventType.Normal)
            {
                continue;
            }

            eventNames.Add(xEvent.EventName);
        }

        return eventNames;
    }

    /// <summary>
    /// Returns the NPC list stored on the ending's condition, or null when that ending has no
    /// condition. SetEndingNpcRequirements treats null as always needing an update.
    /// </summary>
    internal string[] GetNpcRequirements(string endingName)
    {
        ModSEC modSEC = GetEventCondition(endingName);
        if (modSEC != null)
        {
            return modSEC.cNpcsChosenForProm;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns 0 for an unknown event, so this count cannot tell a missing event from an empty one.
    /// </summary>
    internal int GetNumOfScenesInEvent(string eventName)
    {
        var xEvent = GetEvent(eventName);
        if (xEvent != null)
        {
            return xEvent.GetNumOfScenes();
        }

        return 0;
    }

    /// <summary>
    /// Returns null when the event is missing, its scenes array is null, or the index is outside 0
    /// to Length minus 1. For example, with three scenes, index 3 or -1 gives null and index 2
    /// gives the last scene.
    /// </summary>
    internal ModScene GetSceneAtIndex(string eventName, int sceneIdx)
    {
        ModScene scene = null;

        ModEvent xEvent = GetEvent(eventName);
        if (xEvent == null)
        {
            return null;
        }

        if (xEvent.EventScenes == null)
        {
            return null;
        }

        if (sceneIdx < 0 || xEvent.EventScenes.Length <= sceneIdx)
        {
            // index out of bounds
            return null;
        }
        else
        {
            scene = (ModScene) xEvent.EventScenes[sceneIdx];
            return scene;
        }
    }

    /// <summary>
    /// Returns the position of the named event in the event list, not a scene position. For
    /// example, with events A, B, C, the name "B" gives 1 and an unknown name gives -1.
    /// </summary>
    internal int GetSceneIndex(string eventName)
    {
        for (int i = 0; i < modEvents.Count; ++i)
        {
            if (modEvents[i].EventName == eventName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Builds one tag per kind of content present. Endings are split from other events. For
    /// example, a mod with only two ending events and one background gives Endings and Backgrounds,
    /// with no Events tag.
    /// </summary>
    internal string[] GetContentTags()
    {
        List<string> tags = new List<string>();

        var numOfEvent = GetNumOfNotEndingEvents();
        if (numOfEvent > 0)
        {
            tags.Add("Events");
        }

        var numOfEnding = GetNumOfEndings();
        if (numOfEnding > 0)
        {
            tags.Add("Endings");
        }

        if (modCharacters.Count > 0)
        {
            tags.Add("Characters");
        }

        if (modItems.Count > 0)
        {
            tags.Add("Items");
        }

        if (modBackgrounds.Count > 0)
        {
            tags.Add("Backgrounds");
        }

        if (modSfxs.Count > 0)
        {
            tags.Add("Sfx");
        }

        return tags.ToArray();
    }

    /// <summary>
    /// Builds a bracket-markup block listing each kind of content. It uses the singular word for a
    /// count of 1 and the plural above 1, and leaves out kinds with a count of 0. For example, 3
    /// events, 1 item and 2 SFX give "3 events", "1 item" and "2 SFX". A mod with no content gives
    /// just the heading and an empty list.
    /// </summary>
    internal string GetFeaturesText()
    {
        string featuresText = "\n\n[h1]FEATURES IN THIS MOD:[/h1]\n";
        featuresText += "[list]";

        var numOfEvent = GetNumOfNotEndingEvents();
        if (numOfEvent == 1)
        {
            featuresText += " [*] 1 event\n";
        }
        else if (numOfEvent > 1)
        {
            featuresText += " [*] " + numOfEvent + " events\n";
        }

        var numOfEnding = GetNumOfEndings();
        if (numOfEnding == 1)
        {
            featuresText += " [*] 1 ending\n";
        }
        else if (numOfEnding > 1)
        {
            featuresText += " [*] " + numOfEnding + " endings\n";
        }

        var numOfCharacter = GetNumOfCharacters();
        if (numOfCharacter == 1)
        {
            featuresText += " [*] 1 character\n";
        }
        else if (numOfCharacter > 1)
        {
            featuresText += " [*] " + numOfCharacter + " characters\n";
        }

        var numOfItem = GetNumOfItems();
        if (numOfItem == 1)
        {
            featuresText += " [*] 1 item\n";
        }
        else if (numOfItem > 1)
        {
            featuresText += " [*] " + numOfItem + " items\n";
        }

        var numOfBackground = GetNumOfBackgrounds();
        if (numOfBackground == 1)
        {
            featuresText += " [*] 1 background\n";
        }
        else if (numOfBackground > 1)
        {
            featuresText += " [*] " + numOfBackground + " backgrounds\n";
        }

        var numOfSfx = GetNumOfSfxs();
        // SFX has no singular form, so a single effect is written as "1 SFX".
        if (numOfSfx > 0)
        {
            featuresText += " [*] " + numOfSfx +" SFX\n";
        }

        featuresText += "[/list]";
        return featuresText;
    }

    internal ModSfx GetSfx(string codename)
    {
        return modSfxs.Find(x => x.codename == codename);
    }

    /// <summary>
    /// Linear search by the display name reported by each sfx. The first match wins, and null means
    /// there is none.
    /// </summary>
    internal ModSfx GetSfxByDisplayName(string displayName)
    {
        for (int i = 0; i < modSfxs.Count; i++)
        {
            ModSfx sfx = modSfxs[i];
            if (sfx.GetDisplayName() == displayName)
            {
                return sfx;
            }
        }
        return null;
    }

    /// <summary>
    /// Tries "New event (0)", "New event (1)" and so on, and returns the first name no event uses.
    /// For example, with events named "New event (0)" and "New event (1)" it returns "New event
    /// (2)". Only event names are checked.
    /// </summary>
    internal string GetUniqueName()
    {
        string uniqueName = string.Empty;

        for (int i = 0; i < float.MaxValue; i++)
        {
            uniqueName = "New event (" + i + ")";
            if (!IsNameUsed(uniqueName))
            {
                return uniqueName;
            }
        }

        return uniqueName;
    }

    internal bool HasBackground(string codename)
    {
        for (int i = 0; i < modBackgrounds.Count; i++)
        {
            string bgCodename = modBackgrounds[i].codename;
            if (bgCodename == codename)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Exact, case-sensitive comparison against event names only.
    /// </summary>
    internal bool IsNameUsed(string name)
    {
        for (int i = 0; i < modEvents.Count; i++)
        {
            if (modEvents[i].EventName == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The background's codename is the file name without its extension. For example, a path ending
    /// in "beach.png" gives the codename "beach". The image is loaded as a sprite at 100 pixels per
    /// unit.
    /// </summary>
    internal void LoadBackground(string fullFilePath)
    {
        ModBackground modBackground = new ModBackground();

        string codename = Path.GetFileNameWithoutExtension(fullFilePath);
        modBackground.codename = codename;

        var sprite = FileSystem.LoadSprite(fullFilePath, 100f);
        modBackground.sprite = sprite;

        modBackgrounds.Add(modBackground);
    }

    /// <summary>
    /// Does nothing if the file cannot be read or the parser returns null. Outfits are initialized
    /// before the character enters the list, then the speaker icon and the outfit images are
    /// attached from the character's folder.
    /// </summary>
    internal void LoadCharacter(string tsvFilePath)
    {
        ModCharacter modCharacter;
        string fileContents = string.Empty;
        if (FileSystem.ReadTextFile(ref fileContents, tsvFilePath))
        {
            modCharacter = modParser.UnserializeCharacter(fileContents);
            if (modCharacter == null)
            {
                return;
            }

            modCharacter.InitializeOutfits();
            modCharacters.Add(modCharacter);
            LoadCharacterIcon(modCharacter);
            LoadCharacterOutfits(modCharacter);
        }
    }

    /// <summary>
    /// The image paths are built from the parsed item name, so the item's images must sit under a
    /// folder that matches the name stored in its file.
    /// </summary>
    internal void LoadItem(string tsvFilePath)
    {
        ModItem modItem;
        string fileContents = string.Empty;
        if (FileSystem.ReadTextFile(ref fileContents, tsvFilePath))
        {
            modItem = modParser.UnserializeItem(fileContents);

            string fullFilePath = ModPath.GetItemBigImage(modBasePath, modItem.itemName);
            var bigSprite = FileSystem.LoadSprite(fullFilePath, 100f);
            modItem.bigSprite = bigSprite;
            
            fullFilePath = ModPath.GetItemSmallImage(modBasePath, modItem.itemName);
            var smallSprite = FileSystem.LoadSprite(fullFilePath, 100f);
            modItem.smallSprite = smallSprite;

            modItems.Add(modItem);
        }
    }

    /// <summary>
    /// The sfx is created with the mod id as a string, so modId must already be set, as Load does.
    /// It is registered with the audio toolkit before it is added to the list.
    /// </summary>
    internal void LoadSfx(string fullFilePath)
    {
        string codename = Path.GetFileNameWithoutExtension(fullFilePath);

        var sampleData = FileSystem.LoadWav(fullFilePath);

        var sfx = new ModSfx(modId.ToString(), codename, sampleData);

        sfx.RegisterInAudioToolkit();

        modSfxs.Add(sfx);
    }

    /// <summary>
    /// Events that used the removed background are switched to "NORMAL" instead of an empty name.
    /// The image file is deleted afterwards.
    /// </summary>
    internal void RemoveBackground(string name)
    {
        modBackgrounds.RemoveAll(x => x.codename == name);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameBackground(name, "NORMAL");
        }

        // File management
        string filePath = ModPath.GetBackgroundImage(this.modBasePath, name);
        FileSystem.DeleteFile(filePath, true);
    }

    /// <summary>
    /// Only deletes the image file. Character data and events are left unchanged.
    /// </summary>
    internal void RemoveCharacterMoodSprite(string name, string outfit, string mood)
    {
        // File management
        string filePath = ModPath.GetCharacterImage(this.modBasePath, name, outfit, mood);
        FileSystem.DeleteFile(filePath, true);
    }

    /// <summary>
    /// Removes every character with that name, then strips the name from every condition and every
    /// event, and finally deletes the character's whole folder from disk.
    /// </summary>
    internal void RemoveCharacter(string name)
    {
        modCharacters.RemoveAll(x => x.name == name);

        for (int i = 0; i < modSECs.Count; i++)
        {
            modSECs[i].RemoveCharacter(name);
        }

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RemoveCharacter(name);
        }

        // File management
        string filePath = ModPath.GetCharacterFolder(this.modBasePath, name);
        FileSystem.DeleteFolderAndContents(filePath);
    }

    /// <summary>
    /// The condition goes first, because an ending's condition is keyed by the ending's name. If
    /// any event was actually removed, RenameEvent with an empty target clears that name from other
    /// conditions' requirements and from event continuations. The events flag is set even when
    /// nothing matched.
    /// </summary>
    internal void RemoveEvent(string eventName)
    {
        RemoveEventCondition(eventName);

        int result = modEvents.RemoveAll(x => x.EventName == eventName);
        if (result > 0)
        {
            // to clean up any event name references
            RenameEvent(eventName, string.Empty);
        }

        SetDirtyEventsFlag();
    }

    /// <summary>
    /// Sets the conditions dirty flag even when no entry matched, which causes an extra rewrite on
    /// the next Update.
    /// </summary>
    internal void RemoveEventCondition(string name)
    {
        modSECs.RemoveAll(x=>x.cSecretEndingName == name);
        SetDirtyConditionsFlag();
    }

    /// <summary>
    /// Item references in events are cleared to an empty string, and the item's folder is deleted.
    /// </summary>
    internal void RemoveItem(string name)
    {
        modItems.RemoveAll(x => x.itemName == name);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameItem(name, string.Empty);
        }

        // File management
        string filePath = ModPath.GetItemFolder(this.modBasePath, name);
        FileSystem.DeleteFolderAndContents(filePath);
    }

    /// <summary>
    /// Removes the mood's image files in that character's folder. Each event's RemoveMood gets only
    /// the mood name, not the character.
    /// </summary>
    internal void RemoveMood(string characterName, string mood)
    {
        string folderPath = ModPath.GetCharacterFolder(this.modBasePath, characterName);
        ModHelpers_IO.RemoveMoodImages(folderPath, mood);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RemoveMood(mood);
        }
    }

    /// <summary>
    /// Deletes the outfit folder for one character, then calls RemoveOutfit on every event with the
    /// outfit name only.
    /// </summary>
    internal void RemoveOutfit(string characterName, string outfit)
    {
        string folderPath = ModPath.GetCharacterOutfitFolder(this.modBasePath, characterName, outfit);
        FileSystem.DeleteFolderAndContents(folderPath);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RemoveOutfit(outfit);
        }
    }

    /// <summary>
    /// The display name must belong to a loaded sfx, because the lookup result is used without a
    /// null check. The codename drives the list removal and the event references, while the display
    /// name locates the file on disk.
    /// </summary>
    internal void RemoveSfx(string displayName)
    {
        ModSfx modSfx = GetSfxByDisplayName(displayName);
        string codename = modSfx.codename;
        modSfx.DeregisterInAudioToolkit();

        // Update modSFXs
        modSfxs.RemoveAll(x => x.codename == codename);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameSfx(codename, string.Empty);
        }

        // File management
        string filePath = ModPath.GetSfxFile(this.modBasePath, displayName);
        FileSystem.DeleteFile(filePath, true);

        SetDirtyEventsFlag();
    }

    /// <summary>
    /// The file is renamed on disk before the event references are updated. Both paths come from
    /// the same helper, so only the name part differs.
    /// </summary>
    internal void RenameBackground(string from, string to)
    {
        // File management
        string sourceFilePath = ModPath.GetBackgroundImage(this.modBasePath, from);
        string destFilePath = ModPath.GetBackgroundImage(this.modBasePath, to);
        FileSystem.RenameFile(sourceFilePath, destFilePath);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameBackground(from, to);
        }

        SetDirtyEventsFlag();
    }

    /// <summary>
    /// The folder is renamed first, so the image renaming afterwards works inside the new folder
    /// path. Condition and event references follow.
    /// </summary>
    internal void RenameCharacter(string from, string to)
    {
        // File management
        string sourceFolderPath = ModPath.GetCharacterFolder(this.modBasePath, from);
        string destFolderPath = ModPath.GetCharacterFolder(this.modBasePath, to);
        FileSystem.RenameFolder(sourceFolderPath, destFolderPath);
        ModHelpers_IO.RenameCharacterImages(destFolderPath, from, to);

        for (int i = 0; i < modSECs.Count; i++)
        {
            modSECs[i].RenameCharacter(from, to);
        }

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameCharacter(from, to);
        }
    }

    /// <summary>
    /// Updates references only. Each condition's requirement is renamed, a condition keyed by the
    /// old ending name is moved to the new name, and event continuations are renamed. The event
    /// object with that name is not touched here. RemoveEvent calls this with an empty target to
    /// clear references.
    /// </summary>
    internal void RenameEvent(string from, string to)
    {
        for (int i = 0; i < modSECs.Count; i++)
        {
            modSECs[i].RenameRequirement(from, to);
            if (modSECs[i].cSecretEndingName == from)
            {
                modSECs[i].cSecretEndingName = to;
                SetDirtyConditionsFlag();
            }
        }

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameContinuation(from, to);
        }
    }

    /// <summary>
    /// Renames the item folder and updates event references. No dirty flag is raised here.
    /// </summary>
    internal void RenameItem(string from, string to)
    {
        // File management
        string sourceFolderPath = ModPath.GetItemFolder(this.modBasePath, from);
        string destFolderPath = ModPath.GetItemFolder(this.modBasePath, to);
        FileSystem.RenameFolder(sourceFolderPath, destFolderPath);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameItem(from, to);
        }
    }

    internal void RenameMood(string characterName, string from, string to)
    {
        string folderPath = ModPath.GetCharacterFolder(this.modBasePath, characterName);
        ModHelpers_IO.RenameMoodImages(folderPath, from, to);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameMood(from, to);
        }
    }

    /// <summary>
    /// Renames the outfit folder for one character, then renames the images inside the new folder,
    /// then updates all events by outfit name.
    /// </summary>
    internal void RenameOutfit(string characterName, string from, string to)
    {
        string sourceFolderPath = ModPath.GetCharacterOutfitFolder(this.modBasePath, characterName, from);
        string destFolderPath = ModPath.GetCharacterOutfitFolder(this.modBasePath, characterName, to);
        FileSystem.RenameFolder(sourceFolderPath, destFolderPath);
        ModHelpers_IO.RenameOutfitImages(destFolderPath, characterName, from, to);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameOutfit(from, to);
        }
    }

    /// <summary>
    /// Needs both name pairs: display names locate the file on disk, while codenames are what
    /// events refer to.
    /// </summary>
    internal void RenameSfx(string fromDisplayName, string toDisplayName, string fromCodeName, string toCodename)
    {
        // File management
        string sourceFilePath = ModPath.GetSfxFile(this.modBasePath, fromDisplayName);
        string destFilePath = ModPath.GetSfxFile(this.modBasePath, toDisplayName);
        FileSystem.RenameFile(sourceFilePath, destFilePath);

        for (int i = 0; i < modEvents.Count; i++)
        {
            modEvents[i].RenameSfx(fromCodeName, toCodename);
        }

        SetDirtyEventsFlag();
    }

    internal void SetDirtyConditionsFlag() { this.dirtyConditions = true; }
    internal void SetDirtyEventsFlag() { this.dirtyEvents = true; }

    /// <summary>
    /// A null list is ignored. The condition is fetched or created first, then compared with
    /// SequenceEqual, which is order-sensitive. For example, stored A, B against new B, A counts as
    /// a change and is written. Identical lists leave the flags untouched, apart from any flag
    /// CreateCondition raised for a new condition.
    /// </summary>
    internal void SetEndingNpcRequirements(string endingName, string[] npcs)
    {
        if (npcs == null)
        {
            return;
        }

        bool needToUpdate = false;
        var modSEC = CreateCondition(endingName);
        string[] npcRequirements = GetNpcRequirements(endingName);
        if (npcRequirements != null)
        {
            needToUpdate = !npcRequirements.SequenceEqual(npcs);
        }
        else
        {
            needToUpdate = true;
        }

        if (needToUpdate)
        {
            modSEC.SetNPCRequirements(npcs);
            SetDirtyConditionsFlag();
        }
    }

    /// <summary>
    /// Writes the requirements only when the event name or one of the four outcome flags differs
    /// from what is stored. SetEventRequirements takes the flags in failure-then-success order for
    /// each option, which differs from this method's parameter order.
    /// </summary>
    internal void SetEndingEventConditions(
        string endingName, 
        string eventName, 
        bool opt1Success, 
        bool opt1Failure, 
        bool opt2Success, 
        bool opt2Failure
    )
    {
        var modSEC = CreateCondition(endingName);

        if ((eventName != modSEC.requiredEvent)
            || (opt1Failure != modSEC.IsOpt1Failure())
            || (opt2Failure != modSEC.IsOpt2Failure())
            || (opt1Success != modSEC.IsOpt1Success())
            || (opt2Success != modSEC.IsOpt2Success()))
        {
            modSEC.SetEventRequirements(eventName, opt1Failure, opt1Success, opt2Failure, opt2Success);
            SetDirtyConditionsFlag();
        }
    }

    internal void UnsetDirtyConditionsFlag() { this.dirtyConditions = false; }
    internal void UnsetDirtyEventsFlag() { this.dirtyEvents = false; }

    /// <summary>
    /// Passes the copy into the mod folder to the IO helper and returns the helper's result
    /// unchanged. The Store*Image and StoreSfx wrappers below follow the same pattern.
    /// </summary>
    internal string StoreBackgroundImage(string name, string sourceFile)
    {
        return ModHelpers_IO.StoreBackgroundImage(modBasePath, name, sourceFile);
    }

    /// <summary>
    /// Errors are logged, not rethrown. The finally block clears the character's dirty flag even
    /// after a failure, so Update will not retry until the character is marked dirty again.
    /// </summary>
    internal void StoreCharacter(ModCharacter modCharacter)
    {
        try
        {
            string encodedData = string.Empty;
            modParser.SerializeCharacter(modCharacter, out encodedData);
            ModHelpers_IO.StoreCharacter(modBasePath, modCharacter.name, encodedData);
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR: Serialization failed. Character " + modCharacter.name + " couldn't be saved.\n" + e.StackTrace);
        }
        finally
        {
            modCharacter.UnsetDirtyFlag();
        }
    }

    internal string StoreCharacterImage(string sourceFile, string charName, string outfit, string mood)
    {
        return ModHelpers_IO.StoreCharacterImage(modBasePath, sourceFile, charName, outfit, mood);
    }

    /// <summary>
    /// An empty condition list removes the stored file instead of writing an empty one. Failures
    /// are logged, and the flag is cleared in every case.
    /// </summary>
    internal void StoreConditions()
    {
        try
        {
            if (modSECs.Count > 0)
            {
                string encodedData = string.Empty;
                modParser.SerializeSECs(modSECs, out encodedData);
                ModHelpers_IO.StoreSECs(modBasePath, encodedData);
            }
            else
            {
                ModHelpers_IO.RemoveSECs(modBasePath);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR: Serialization failed. Events will not be saved.\n" + e.StackTrace);
        }
        finally
        {
            UnsetDirtyConditionsFlag();
        }
    }

    /// <summary>
    /// Unlike the other Store methods, this has no try block. An exception leaves dirtyEvents set
    /// and goes up to Update's handler. An empty event list removes the events file.
    /// </summary>
    internal void StoreEvents()
    {
        if (modEvents.Count > 0)
        {
            string encodedData = string.Empty;
            modParser.SerializeEvents(modId, modEvents, out encodedData);
            ModHelpers_IO.StoreEvents(modBasePath, encodedData);
        }
        else
        {
            ModHelpers_IO.RemoveEvents(modBasePath);
        }

        UnsetDirtyEventsFlag();
    }

    /// <summary>
    /// Same pattern as StoreCharacter: errors are logged, and the item's dirty flag is cleared even
    /// if serializing or writing failed.
    /// </summary>
    internal void StoreItem(ModItem modItem)
    {
        try
        {
            string encodedData = string.Empty;
            modParser.SerializeItem(modItem, out encodedData);
            ModHelpers_IO.StoreItem(modBasePath, modItem.itemName, encodedData);
        }
        catch (Exception e)
        {
            Debug.LogError("ERROR: Serialization failed. Item " + modItem.itemName + " couldn't be saved.\n" + e.StackTrace);
        }
        finally
        {
            modItem.UnsetDirtyFlag();
        }
    }

    internal string StoreItemImageBig(string itemName, string sourceFile)
    {
        return ModHelpers_IO.StoreItemImageBig(modBasePath, itemName, sourceFile);
    }

    internal string StoreItemImageSmall(string itemName, string sourceFile)
    {
        return ModHelpers_IO.StoreItemImageSmall(modBasePath, itemName, sourceFile);
    }

    internal string StorePreviewImage(string sourceFile)
    {
        return ModHelpers_IO.StorePreviewImage(modBasePath, sourceFile);
    }

    internal string StoreSfx(string codename, string sourceFile)
    {
        return ModHelpers_IO.StoreSfx(modBasePath, codename, sourceFile);
    }

    internal string StoreSpeakerImage(string sourceFile, string characterName)
    {
        return ModHelpers_IO.StoreSpeakerImage(modBasePath, sourceFile, characterName);
    }

    /// <summary>
    /// Ending conditions are not counted, so a mod holding only conditions counts as empty.
    /// </summary>
    private bool HasContents()
    {
        return
            modEvents.Count > 0
            || modCharacters.Count > 0
            || modItems.Count > 0
            || modBackgrounds.Count > 0
            || modSfxs.Count > 0
            ;
    }

    /// <summary>
    /// Boolean form of Validate that stops at the first problem. It fails on an empty mod, on any
    /// invalid event, character or item, or when the continuity check on events fails.
    /// </summary>
    internal bool IsValidationOk()
    {
        if (!HasContents())
        {
            return false;
        }

        for (int i = 0; i  < modEvents.Count; i++)
        {
            if (modEvents[i].IsValidationOk() == false)
            {
                return false;
            }
        }

        for (int i = 0; i < modCharacters.Count; i++)
        {
            if (modCharacters[i].IsValidationOk() == false)
            {
                return false;
            }
        }

        for (int i = 0; i < modItems.Count; i++)
        {
            if (modItems[i].IsValidationOk() == false)
            {
                return false;
            }
        }

        if (!CycleDetector.ValidateContinuities(GetEvents()))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Collects at most one error per category instead of stopping. It keeps checking after
    /// NoContents, and checks non-ending events and ending events separately so each kind reports
    /// its own error. The continuity check runs on the full event list.
    /// </summary>
    internal List<ModError> Validate()
    {
        List<ModError> errors = new List<ModError>();

        if (!HasContents())
        {
            errors.Add(new ModError(ErrorType.NoContents));
        }

        var eventNotEnding = GetNotEndingEvents();
        for (int i = 0; i < eventNotEnding.Count; i++)
        {
            if (eventNotEnding[i].IsValidationOk() == false)
            {
                errors.Add(new ModError(ErrorType.EventErrors));
                break;
            }
        }

        var endingEvents = GetEndingEvents();
        for (int i = 0; i < endingEvents.Count; i++)
        {
            if (endingEvents[i].IsValidationOk() == false)
            {
                errors.Add(new ModError(ErrorType.EndingErrors));
                break;
            }
        }

        for (int i = 0; i < modCharacters.Count; i++)
        {
            if (modCharacters[i].IsValidationOk() == false)
            {
                errors.Add(new ModError(ErrorType.CharacterErrors));
                break;
            }
        }

        for (int i = 0; i < modItems.Count; i++)
        {
            if (modItems[i].IsValidationOk() == false)
            {
                errors.Add(new ModError(ErrorType.ItemErrors));
                break;
            }
        }

        if (!CycleDetector.ValidateContinuities(modEvents))
        {
            errors.Add(new ModError(ErrorType.CyclicErrors));
        }

        return errors;
    }

    /// <summary>
    /// Clears the existing collections in place, so the same list and dictionary objects stay in
    /// use across loads. The condition list is emptied too.
    /// </summary>
    private void ClearDataLists()
    {
        sprites.Clear();
        speakingSprites.Clear();


        modBackgrounds.Clear();
        modCharacters.Clear();
        modEvents.Clear();
        modItems.Clear();
        modSECs.Clear();
        modSfxs.Clear();
    }

    /// <summary>
    /// Get-or-create for an ending's condition. A new entry is added to the list and raises the
    /// conditions flag, so the next Update writes it even if no requirement was set.
    /// </summary>
    private ModSEC CreateCondition(string endingName)
    {
        ModSEC modSec = GetEventCondition(endingName);
        if (modSec == null)
        {
            modSec = new ModSEC(endingName);
            modSECs.Add(modSec);
            SetDirtyConditionsFlag();
        }

        return modSec;
    }

    /// <summary>
    /// Loads only top-level PNG files. Any exception, such as a missing backgrounds folder, which
    /// makes Directory.GetFiles throw, is logged and leaves the list empty.
    /// </summary>
    private void LoadBackgrounds()
    {
        try
        {
            string directoryPath = ModPath.GetBackgroundsFolder(this.modBasePath);
            string[] files = Directory.GetFiles(directoryPath, "*.png");
            for (int i = 0; i < files.Length; i++)
            {
                this.LoadBackground(files[i]);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
    }

    /// <summary>
    /// Searches subfolders too, so each character's data file can live in its own folder. Errors
    /// are logged, and any characters loaded before the error stay in the list.
    /// </summary>
    private void LoadCharacters()
    {
        try
        {
            string directoryPath = ModPath.GetCharactersFolder(this.modBasePath);
            string[] files = Directory.GetFiles(directoryPath, "*.tsv", SearchOption.AllDirectories);

            if (files == null)
            {
                return;
            }

            for (int i = 0; i < files.Length; i++)
            {
                LoadCharacter(files[i]);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
    }

    /// <summary>
    /// A missing icon file leaves speakerSprite as the parser set it.
    /// </summary>
    private void LoadCharacterIcon(ModCharacter character)
    {
        string fullFilePath = ModPath.GetCharacterIcon(modBasePath, character.name);
        if (FileSystem.ExistsFile(fullFilePath))
        {
            character.speakerSprite = FileSystem.LoadSprite(fullFilePath, 100f);
        }
    }

    /// <summary>
    /// Images that fail to load are skipped. Each sprite is named after its file without the
    /// extension, so a path ending in "file.png" gives the name "file".
    /// </summary>
    private void LoadCharacterOutfits(ModCharacter character)
    {
        List<string> images = ModPath.GetCharacterImages(modBasePath, character.name);

        // Load all images
        List<Sprite> outfitImages = new List<Sprite>();
        for (int i = 0; i < images.Count; i++)
        {
            string fullFilePath = images[i];
            Sprite sprite = FileSystem.LoadSprite(fullFilePath, 100f);
            if (sprite == null)
            {
                continue;
            }
            sprite.name = Path.GetFileNameWithoutExtension(fullFilePath);
            outfitImages.Add(sprite);
        }

        // Pass them to character object
        character.LoadCharacterOutfits(outfitImages.ToArray());
    }

    /// <summary>
    /// If the events file cannot be read, the event list stays empty and no error is logged. The
    /// sfx list and sprite dictionaries are handed to the parser before parsing, so backgrounds,
    /// characters, items and sfx must already be loaded.
    /// </summary>
    private void LoadEvents()
    {
        string fullFilePath = ModPath.GetEventsFile(this.modBasePath);
        string fileContents = string.Empty;
        if (FileSystem.ReadTextFile(ref fileContents, fullFilePath))
        {
            modParser.SetSfxDatabase(ref modSfxs);
            modParser.SetSpritesDatabase(ref sprites, ref speakingSprites);
            modParser.UnserializeEvents(this.modBasePath, this.modId, fileContents, ref modEvents, false);
        }
    }

    private void LoadItems()
    {
        try
        {
            string directoryPath = ModPath.GetItemsFolder(this.modBasePath);
            string[] files = Directory.GetFiles(directoryPath, "*.tsv", SearchOption.AllDirectories);

            if (files == null)
            {
                return;
            }

            for (int i = 0; i < files.Length; i++)
            {
                LoadItem(files[i]);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
    }

    /// <summary>
    /// A load failure is logged, and previewImage keeps whatever value it had.
    /// </summary>
    private void LoadPreview()
    {
        try
        {
            string fullFilePath = ModPath.GetPreviewFile(this.modBasePath);
            this.previewImage = FileSystem.LoadSprite(fullFilePath, 100f);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
    }

    /// <summary>
    /// Has no try block, so a parser exception goes up to Load's caller. An unreadable file leaves
    /// the condition list empty.
    /// </summary>
    private void LoadSECs()
    {
        string fullFilePath = ModPath.GetSECFile(this.modBasePath);
        string fileContents = string.Empty;
        if (FileSystem.ReadTextFile(ref fileContents, fullFilePath))
        {
            modParser.UnserializeSECs(this.modId, fileContents, ref modSECs, false);
        }
    }

    /// <summary>
    /// Loads only top-level WAV files. Each one is registered with the audio toolkit as it loads,
    /// and errors are logged.
    /// </summary>
    private void LoadSfxs()
    {
        try
        {
            string directoryPath = ModPath.GetSFXsFolder(this.modBasePath);
            string[] files = Directory.GetFiles(directoryPath, "*.wav");
            for (int i = 0; i < files.Length; i++)
            {
                this.LoadSfx(files[i]);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
    }
}
