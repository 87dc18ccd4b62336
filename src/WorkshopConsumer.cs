/*
 * Wraps the SteamUGC calls for downloading, subscribing to and inspecting this game's workshop
 * items. A download request records its item id in downloadingMod, which GetInstallFolder and
 * IsDownloading read, and the download-result callback clears it. When an item finishes
 * installing, the install callback asks the WorkshopManager to query the subscribed mods again.
 * Initialize must run first, since it stores the manager, the game id used to filter callbacks,
 * and both callback registrations.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class WorkshopConsumer {
    /// <summary>
    /// Id of the last item passed to DownloadItem, or 0 when none is tracked. Only one id is held
    /// at a time.
    /// </summary>
    private ulong downloadingMod;

    private WorkshopManager workshop;

    private AppId_t gameId;

    //Callbacks
    protected Callback<ItemInstalled_t> itemInstalledCallback;
    protected Callback<DownloadItemResult_t> OnDownloadItemCallback;

    internal void Initialize(WorkshopManager workshop) {
        this.workshop = workshop;

        // Both callbacks compare the app id they receive with this value and ignore events from
        // other apps.
        gameId = new AppId_t(workshop.GetGameId());

        // Register for callbacks
        itemInstalledCallback = Callback<ItemInstalled_t>.Create(OnItemInstalled);
        OnDownloadItemCallback = Callback<DownloadItemResult_t>.Create(OnDownloadItem);

    }

    /// <summary>
    /// The true argument asks Steam to give this download high priority. downloadingMod is set to
    /// the id whatever value success has.
    /// </summary>
    internal bool DownloadItem(ulong publishedFileId) {
        bool success = false;
        PublishedFileId_t fileId = new PublishedFileId_t(publishedFileId);

        success = SteamUGC.DownloadItem(fileId, true);
        downloadingMod = publishedFileId;

        Debug.Log("SteamUGC.DownloadItem(" + publishedFileId + ", " + true + ") : " + success);
        return success;
    }

    internal string GetInstallFolder(PublishedFileId_t publishedFileId) {
        string folder = string.Empty;

        // While this item is the tracked download, no install info is requested and the empty
        // string is returned.
        if (publishedFileId.m_PublishedFileId == downloadingMod) {
            Debug.LogError("Unable to obtain info about item. Download in progress...");
        }
        else {
            ulong sizeOnDisk; uint timestamp;
            SteamUGC.GetItemInstallInfo(publishedFileId, out sizeOnDisk, out folder, 1024, out timestamp);
        }
        return folder;
    }

    internal void SubscribeItem(ulong publishedFileId) {
        PublishedFileId_t fileId = new PublishedFileId_t(publishedFileId);

        SteamUGC.SubscribeItem(fileId);
    }

    internal uint GetNumSubscribedItems() {
        return SteamUGC.GetNumSubscribedItems();
    }

    /// <summary>
    /// Empties the caller's list first, so afterwards it holds only the ids from this call. With
    /// zero subscriptions it stays empty.
    /// </summary>
    internal void GetSubscribedItems(ref List<ulong> subscribedFileIds) {
        subscribedFileIds.Clear();
        uint cntSubcribedItems = GetNumSubscribedItems();

        if (cntSubcribedItems > 0) {
            PublishedFileId_t[] ids = new PublishedFileId_t[cntSubcribedItems];

            SteamUGC.GetSubscribedItems(ids, cntSubcribedItems);

            for (int i = 0; i < ids.Length; i++) {
                subscribedFileIds.Add(ids[i].m_PublishedFileId);
            }
        }
    }

    internal bool IsDownloading() {
        return downloadingMod > 0;
    }

    /// <summary>
    /// Checks only the installed bit, so an installed item that needs an update still counts as
    /// available here.
    /// </summary>
    internal bool IsItemAvailable(ulong publishedFileId) {
        PublishedFileId_t fileId = new PublishedFileId_t(publishedFileId);
        EItemState itemState = (EItemState)SteamUGC.GetItemState(fileId);
        return ((itemState & EItemState.k_EItemStateInstalled) == EItemState.k_EItemStateInstalled);
    }

    private void OnDownloadItem(DownloadItemResult_t param) {
        if (param.m_unAppID != gameId)
            return;

        // Clears the tracked id on any download result for this game, without comparing the item
        // id.
        downloadingMod = 0;
        Debug.Log("Item successfully downloaded");
    }

    private void OnItemInstalled(ItemInstalled_t param) {
        if (param.m_unAppID != gameId)
            return;

        Debug.Log("Item successfully installed");
        Debug.Log("[" + ItemInstalled_t.k_iCallback + " - ItemInstalled] - " + param.m_unAppID + " -- " + param.m_nPublishedFileId);

        // Runs the paged subscribed query again so the newly installed item's state and folder are
        // picked up.
        workshop.RetrieveSubscribedMods();
    }
};
