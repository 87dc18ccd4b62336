/*
 * Keeps the in-memory list of local mod descriptors and drives each mod's lifecycle: creating its
 * folder tree, preview and descriptor file, listing, renaming, removing, loading into
 * ModController, and publishing to the Steam Workshop through WorkshopManager. Publishing a new
 * mod takes two steps: CreateItem runs first, then the OnItemCreationSuccess callback stores the
 * published id, uploads through UpdateMod, subscribes and requests item details, whose callback
 * writes creation and update times back into the descriptor file. availableMods is the shared
 * state; it is reloaded from disk on each GetAvailableMods call and changed in place by create and
 * remove. Workshop callbacks are registered in Start and dropped on shutdown or destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModToolCreator : MonoBehaviour
{
    /// <summary>
    /// Supplies the default preview texture written into each new mod folder.
    /// </summary>
    public ModDataManager dataManager;

    // Internal vars
    private List<ModDescriptor> availableMods = new List<ModDescriptor>();

    /// <summary>
    /// Set after the first published-mod request and never reset, so GetAvailableMods requests
    /// Workshop details at most once per component lifetime.
    /// </summary>
    private bool detailsDownloaded = false;

    // Events

    void Start()
    {
        // Callbacks stay registered until WorkshopManager shuts down or this component is destroyed;
        // UnregisterCallbacks also removes this handler.
        WorkshopManager.instance.OnShutdown += UnregisterCallbacks;
        RegisterCallbacks();
    }

    void OnDestroy()
    {
        // Skipped when WorkshopManager is already gone, since UnregisterCallbacks dereferences its
        // instance; removing handlers already removed on shutdown is a no-op for C# events.
        if (WorkshopManager.instance != null)
        {
            UnregisterCallbacks();
        }
    }

    void LateUpdate()
    {
        // Pumps ModController once per frame, after all Update calls have run.
        ModController.instance.Update();
    }

    // Public methods

    internal List<WorkshopItemData> GetOtherSubscribedMods()
    {
        // Get current mod
        var modId = ModController.instance.modId;
        var mod = GetModDescriptor(modId);

        // 0 stands for "not published", so with no descriptor no own item is excluded by published
        // id.
        ulong ownPublishedId = 0;
        if (mod != null)
        {
            ownPublishedId = mod.publishedId;
        }

        return WorkshopManager.instance.GetOtherSubscribedMods(ownPublishedId);
    }

    internal ulong CreateMod(string codename, string author = "")
    {
        // Number of milliseconds since year 1 (local time)
        ulong modId = (ulong)(System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);

        // Create folder and subfolders
        string modPath = ModPath.GetModFolder(modId.ToString());
        // Subfolder paths are derived from modPath, so the parent must be created first, as the
        // calls below do.
        string backgrounds = ModPath.GetBackgroundsFolder(modPath);
        string characters = ModPath.GetCharactersFolder(modPath);
        string items = ModPath.GetItemsFolder(modPath);
        string sfxs = ModPath.GetSFXsFolder(modPath);

        FileSystem.CreateFolderIfMissing(modPath);
        FileSystem.CreateFolderIfMissing(backgrounds);
        FileSystem.CreateFolderIfMissing(characters);
        FileSystem.CreateFolderIfMissing(items);
        FileSystem.CreateFolderIfMissing(sfxs);

        // Create default preview file
        ModHelpers_IO.StoreDefaultPreviewFile(modPath, dataManager.defaultPreviewFile);

        // Create ModDescriptor and save info file
        ModDescriptor mod = new ModDescriptor(modId, codename);
        // The descriptor file is keyed by the id string, the same string used for the folder name.
        ModHelpers_IO.StoreModInfo(modId.ToString(), mod);

        // Add this mod and register mod info
        availableMods.Add(mod);

        // The new descriptor is added to the list directly; the next GetAvailableMods reload also
        // finds it from its file.
        return modId;
    }

    internal void GetAvailableMods(ref List<PagedListRowData> data)
    {
        // The caller's list is cleared and refilled with one row per descriptor, with id and
        // codename only.
        data.Clear();

        // Read mod descriptors
        LoadModDescriptors();

        // Convert descriptors to paged list row data
        for (int i = 0; i < availableMods.Count; i++)
        {
            var mod = availableMods[i];
            var entry = new PagedListRowData();
            entry.id = mod.modId;
            entry.title = mod.codename;
            data.Add(entry);
        }

        // If it is the first time received then ask for further details info
        if (!detailsDownloaded)
        {
            WorkshopManager.instance.RetrievePublishedMods();
            detailsDownloaded = true;
        }
    }

    internal ModDescriptor GetModDescriptor(ulong modId)
    {
        // First match or null.
        return availableMods.Find(x => x.modId == modId);
    }

    internal ModDescriptor GetModDescriptor(string codename)
    {
        // Exact, case-sensitive codename match; first match or null.
        return availableMods.Find(x => x.codename == codename);
    }

    internal string GetModName(ulong modId)
    {
        var mod = GetModDescriptor(modId);
        // "noname" stands in for an unknown id.
        return mod != null ? mod.codename : "noname";
    }

    internal List<string> GetModNames()
    {
        var names = new List<string>();
        for (int i = 0; i < availableMods.Count; i++)
        {
            names.Add(availableMods[i].codename);
        }
        return names;
    }

    internal int GetNumOfMods()
    {
        return availableMods.Count;
    }

    internal void LoadMod(ulong modId)
    {
        // ModController is loaded with the descriptor's codename, or "noname" when none matches.
        var modName = GetModName(modId);
        ModController.instance.Load(modId, modName);
    }

    internal void PublishMod()
    {
        // Get mod descriptor of current mod
        var modId = ModController.instance.modId;
        var mod = GetModDescriptor(modId);
        if (mod == null)
        {
            return;
        }

        // Check mod ownership against Steamworks
        if (mod.publishedId != 0 && !WorkshopManager.instance.ValidateItemOwnership(mod.publishedId))
        {
            // A published id no longer owned according to WorkshopManager is reset to 0 and
            // persisted, so the branch below creates a new item.
            mod.SetPublishedId(0);
            ModHelpers_IO.StoreModInfo(mod.modIdStr, mod);
        }

        if (mod.publishedId == 0)
        {
            Debug.Log("New mod: Obtaining an item id from Steam");
            // Asynchronous; the outcome arrives through the OnItemCreationSuccess or
            // OnItemCreationFailure handlers.
            WorkshopManager.instance.CreateItem(mod);
        }
        else
        {
            Debug.Log("Updating an existing mod: " + mod.publishedId);
            UpdateMod(mod);
        }
    }

    internal void RemoveMod(ulong modId)
    {
        string modIdStr = modId.ToString();

        // Delete folder and contents
        var modPath = ModPath.GetModFolder(modIdStr);
        // The folder is deleted first, then the descriptor is dropped from the list, then its
        // descriptor file is deleted.
        FileSystem.DeleteFolderAndContents(modPath);

        // Remove from list
        availableMods.RemoveAll(x => x.modId == modId);

        // Delete mod info file
        string modInfoFilePath = ModPath.GetModDescriptorFile(modIdStr);
        FileSystem.DeleteFile(modInfoFilePath, true);
    }

    internal void RenameMod(string oldName, string newName)
    {
        // Find the descriptor
        var mod = GetModDescriptor(oldName);

        // Update data
        mod.SetCodename(newName);

        // Write to disk
        ModHelpers_IO.StoreModInfo(mod.modIdStr, mod);
    }

    internal void UnloadMod()
    {
        ModController.instance.Unload();
    }

    // Private methods

    private ModDescriptor GetModDescriptorByPublishedId(ulong publishedId)
    {
        return availableMods.Find(x => x.publishedId == publishedId);
    }

    private void LoadModDescriptors()
    {
        try
        {
            // Search for descriptor files in mods folder and in children folders
            var modsFolder = ModPath.GetModsFolder();
            // If the search throws, the clear below is skipped and the previous list is kept, with
            // the error logged.
            var infoFiles = System.IO.Directory.GetFiles(modsFolder, "*.mpmtd", System.IO.SearchOption.AllDirectories);

            // Reset mods
            availableMods.Clear();

            // Description deserialization and insertion
            for (int i = 0; i < infoFiles.Length; i++)
            {
                // An exception from one file aborts the remaining files; those read before it stay
                // in the list.
                var mod = ModHelpers_IO.ReadDescriptorFromJSON(infoFiles[i]);
                availableMods.Add(mod);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
    }

    void OnItemCreationSuccess(ModDescriptor descriptor, ulong publishedFileId)
    {
        // Store published id
        descriptor.SetPublishedId(publishedFileId);
        // The id is persisted before upload, so a later PublishMod takes the update branch.
        ModHelpers_IO.StoreModInfo(descriptor.modIdStr, descriptor);

        // Update item
        UpdateMod(descriptor);

        // Subscribe to newly created item
        WorkshopManager.instance.SubscribeItem(publishedFileId);

        // And then retrieve new item
        WorkshopManager.instance.RetrievePublishedMods();
    }

    void OnItemCreationFailure(ModDescriptor descriptor)
    {
    }

    void OnItemDetailsReceived(ulong publishedFileId, uint creationTime, uint lastUpdateTime)
    {
        Debug.Log("Item details received for item with id: " + publishedFileId + " C:" + creationTime + " U:" + lastUpdateTime);
        // Times are stored only when a local descriptor has this published id.
        SetCreationAndUdpdateTimes(publishedFileId, creationTime, lastUpdateTime);
    }

    internal void SetCreationAndUdpdateTimes(ulong publishedFileId, uint creationTime, uint lastUpdateTime)
    {
        // Find matching mod descriptor and set last update
        var mod = GetModDescriptorByPublishedId(publishedFileId);
        // Unknown published ids are ignored without writing anything.
        if (mod != null)
        {
            mod.SetCreationTime(creationTime);
            mod.SetLastUpdateTime(lastUpdateTime);
            ModHelpers_IO.StoreModInfo(mod.modIdStr, mod);
        }
    }

    internal void UpdateLastPublishedTime(ulong publishedFileId)
    {
        // Find matching mod descriptor and set last update
        var mod = GetModDescriptorByPublishedId(publishedFileId);
        if (mod != null)
        {
            var zone = TimeZone.CurrentTimeZone;
            DateTime localTime = zone.ToLocalTime(DateTime.Now);

            // The current time is converted by TimeUtils and stored as the descriptor's last
            // update time.
            uint lastUpdateTimeUnix = (uint)TimeUtils.ToUnixTimeStamp(localTime);
            mod.SetLastUpdateTime(lastUpdateTimeUnix);
            ModHelpers_IO.StoreModInfo(mod.modIdStr, mod);
        }
    }

    private void RegisterCallbacks()
    {
        var wm = WorkshopManager.instance;
        wm.OnItemCreationSuccess += OnItemCreationSuccess;
        wm.OnItemCreationFailure += OnItemCreationFailure;
        wm.OnItemDetailsReceived += OnItemDetailsReceived;
    }

    private void UnregisterCallbacks()
    {
        var wm = WorkshopManager.instance;
        wm.OnItemCreationSuccess -= OnItemCreationSuccess;
        wm.OnItemCreationFailure -= OnItemCreationFailure;
        wm.OnItemDetailsReceived -= OnItemDetailsReceived;
        // The shutdown handler is removed as well, so this teardown runs once per registration.
        wm.OnShutdown -= UnregisterCallbacks;
    }

    private void UpdateMod(ModDescriptor descriptor)
    {
        // Folders
        string modFolder = descriptor.modId.ToString();
        string path = ModPath.GetModFolder(modFolder);

        // Image
        var previewFile = ModPath.GetPreviewFile(path);

        // Tags and features
        var tags = ModController.instance.GetContentTags();
        // The features text is appended to the publish description below.
        var features = ModController.instance.GetFeaturesText();

        // The whole mod folder is uploaded as content, with the preview file taken from that same
        // folder.
        WorkshopManager.instance.PublishItem(
            descriptor.publishedId,
            descriptor.publishTitle,
            descriptor.publishDescription + features,
            descriptor.publishVisibility,
            tags,
            descriptor.publishChangeNotes,
            path,
            previewFile);
    }
}
