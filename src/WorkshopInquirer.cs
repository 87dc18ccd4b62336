/*
 * Runs paged Steam UGC queries for the current user's published and subscribed items of this game
 * and collects the results. Each Retrieve call sends one page. Its completion callback reads every
 * returned entry and releases the query handle. It then either requests the next page or, once the
 * processed count reaches the total number of matches, resets the page index to 1. Published
 * results fill the list used for ownership checks and are reported to the WorkshopManager one by
 * one. Subscribed results become WorkshopItemData and are handed to the loader as one list at the
 * end. Initialize must run after the manager's consumer and loader exist, because it copies them.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class WorkshopInquirer {
    // User
    private uint userId;

    /// <summary>
    /// Running total of entries processed across pages of the published query. It is compared with
    /// the total number of matches to decide whether another page is needed.
    /// </summary>
    private Int32 cntPublishedProcessed;
    private List<ulong> publishedMods = new List<ulong>();
    /// <summary>
    /// Steam query pages are numbered from 1, and a call on page 1 marks the start of a new pass
    /// that clears earlier results.
    /// </summary>
    private UInt32 currPublishedPageIdx = 1;
    private Int32 cntSubscribedProcessed;
    private List<WorkshopItemData> subscribedMods = new List<WorkshopItemData>();
    private UInt32 currSubscribedPageIdx = 1;

    private WorkshopConsumer consumer;
    private WorkshopLoader loader;
    private WorkshopManager workshop;

    // Application
    private AppId_t gameId;

    // CallResults
    private CallResult<SteamUGCQueryCompleted_t> OnSteamUGCQueryListCompletedCallResult;
    private CallResult<SteamUGCQueryCompleted_t> OnSteamUGCQueryPublishedCompletedCallResult;
    private UGCQueryHandle_t ugcQuerySubscribedHandle;
    private UGCQueryHandle_t ugcQueryPublishedHandle;

    internal void Initialize(WorkshopManager workshop) {
        this.workshop = workshop;
        consumer = workshop.consumer;
        loader = workshop.loader;

        gameId = new AppId_t(workshop.GetGameId());

        OnSteamUGCQueryListCompletedCallResult = CallResult<SteamUGCQueryCompleted_t>.Create(OnSteamUGCQuerySubscribedCompleted);
        OnSteamUGCQueryPublishedCompletedCallResult = CallResult<SteamUGCQueryCompleted_t>.Create(OnSteamUGCQueryPublishedCompleted);
    }

    /// <summary>
    /// True only when the installed bit is set and the needs-update bit is clear. Installed alone
    /// gives true; Installed with NeedsUpdate gives false.
    /// </summary>
    internal bool IsModAvailable(ulong publishedId) {
        PublishedFileId_t fileId; fileId.m_PublishedFileId = publishedId;
        uint itemState = SteamUGC.GetItemState(fileId);

        bool isInstalled = (itemState & (uint)EItemState.k_EItemStateInstalled) == (uint)EItemState.k_EItemStateInstalled;
        bool isValid = (itemState & (uint)EItemState.k_EItemStateNeedsUpdate) == (uint)EItemState.k_EItemStateNeedsUpdate;

        if (isInstalled == true && isValid == false)
            return true;

        return false;
    }

    internal void RetrievePublishedMods() {
        // Only a first-page call starts over. Later pages are requested from the callback and
        // append to the list.
        if (currPublishedPageIdx == 1) {
            publishedMods.Clear();
            cntPublishedProcessed = 0;
        }

        // CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage);
        ugcQueryPublishedHandle = SteamUGC.CreateQueryUserUGCRequest(SteamUser.GetSteamID().GetAccountID(),
                                                                    EUserUGCList.k_EUserUGCList_Published,
                                                                    EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items_ReadyToUse,
                                                                    EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderDesc,
                                                                    gameId,
                                                                    gameId,
                                                                    currPublishedPageIdx);

        // SendQueryUGCRequest(UGCQueryHandle_t handle);
        SteamAPICall_t handle = SteamUGC.SendQueryUGCRequest(ugcQueryPublishedHandle);
        OnSteamUGCQueryPublishedCompletedCallResult.Set(handle);
    }

    internal void RetrieveSubscribedMods() {
        if (currSubscribedPageIdx == 1) {
            subscribedMods.Clear();
            cntSubscribedProcessed = 0;
        }

        // CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage);
        ugcQuerySubscribedHandle = SteamUGC.CreateQueryUserUGCRequest(SteamUser.GetSteamID().GetAccountID(),
                                                                     EUserUGCList.k_EUserUGCList_Subscribed,
                                                                     EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items_ReadyToUse,
                                                                     EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc,
                                                                     gameId,
                                                                     gameId,
                                                                     currSubscribedPageIdx);

        // Asks Steam to return titles in the game's current language; these titles become
        // WorkshopItemData.title.
        SteamUGC.SetLanguage(ugcQuerySubscribedHandle, SteamApps.GetCurrentGameLanguage());

        // SendQueryUGCRequest(UGCQueryHandle_t handle);
        SteamAPICall_t handle = SteamUGC.SendQueryUGCRequest(ugcQuerySubscribedHandle);
        OnSteamUGCQueryListCompletedCallResult.Set(handle);
    }

    /// <summary>
    /// Reads only the cached published list. It returns false until a published query has delivered
    /// the item, and the list is partial while pages are still arriving.
    /// </summary>
    internal bool ValidateItemOwnership(ulong publishedId) {
        return publishedMods.Exists(x => x == publishedId);
    }

    private void OnSteamUGCQueryPublishedCompleted(SteamUGCQueryCompleted_t pCallback, bool bIOFailure) {
        // On an I/O failure or a non-OK result, nothing is added and the page index stays as it
        // is. The next Retrieve call then asks for that same page without clearing the list.
        if (bIOFailure) return;
        if (pCallback.m_eResult != EResult.k_EResultOK) return;

        for (uint i = 0; i < pCallback.m_unNumResultsReturned; i++) {
            SteamUGCDetails_t fileDetail;

            // bool GetQueryUGCResult(UGCQueryHandle_t handle, uint32 index, SteamUGCDetails_t pDetails);
            if (SteamUGC.GetQueryUGCResult(ugcQueryPublishedHandle, i, out fileDetail)) {
                publishedMods.Add(fileDetail.m_nPublishedFileId.m_PublishedFileId);
                workshop.NotifyItemDetailsReceived(fileDetail.m_nPublishedFileId.m_PublishedFileId, fileDetail.m_rtimeCreated, fileDetail.m_rtimeUpdated);
            }
        }

        // bool ReleaseQueryUGCRequest(UGCQueryHandle_t handle);
        SteamUGC.ReleaseQueryUGCRequest(ugcQueryPublishedHandle);

        // Paging example: 120 matches returned as 50, 50 and 20. The count reaches 50 and then
        // 100, requesting pages 2 and 3, and finally 120, which ends the pass.
        cntPublishedProcessed += (Int32)pCallback.m_unNumResultsReturned;

        if (cntPublishedProcessed < (Int32)pCallback.m_unTotalMatchingResults) {
            currPublishedPageIdx++;
            RetrievePublishedMods();
        }
        else {
            currPublishedPageIdx = 1;
        }
    }

    private void OnSteamUGCQuerySubscribedCompleted(SteamUGCQueryCompleted_t pCallback, bool bIOFailure) {
        if (bIOFailure) return;
        if (pCallback.m_eResult != EResult.k_EResultOK) return;

        for (uint i = 0; i < pCallback.m_unNumResultsReturned; i++) {
            SteamUGCDetails_t fileDetail;

            // bool GetQueryUGCResult(UGCQueryHandle_t handle, uint32 index, SteamUGCDetails_t pDetails);
            if (SteamUGC.GetQueryUGCResult(ugcQuerySubscribedHandle, i, out fileDetail)) {
                PublishedFileId_t publishedFileId = fileDetail.m_nPublishedFileId;
                WorkshopItemData itemMod = new WorkshopItemData();

                itemMod.publishedId = publishedFileId.m_PublishedFileId;
                itemMod.title = fileDetail.m_rgchTitle;
                itemMod.state = SteamUGC.GetItemState(publishedFileId);
                // This is the empty string while the item is the consumer's tracked download.
                itemMod.installFolder = consumer.GetInstallFolder(publishedFileId);

                subscribedMods.Add(itemMod);
            }
        }

        // bool ReleaseQueryUGCRequest(UGCQueryHandle_t handle);
        SteamUGC.ReleaseQueryUGCRequest(ugcQuerySubscribedHandle);

        cntSubscribedProcessed += (Int32)pCallback.m_unNumResultsReturned;

        if (cntSubscribedProcessed < (Int32)pCallback.m_unTotalMatchingResults) {
            currSubscribedPageIdx++;
            RetrieveSubscribedMods();
        }
        else {
            currSubscribedPageIdx = 1;
            // The loader receives this same list object, which is cleared when the next pass
            // starts on page 1.
            loader.NotifySubscribedItemsReceived(subscribedMods);
        }
    }
}
