/*
 * Creates new workshop items and uploads their content and metadata through SteamUGC, passing
 * results back to the WorkshopManager. Creation has two stages. First, CreateItem asks Steam for a
 * new item id, and OnCreateItemResult reports success with that id, or failure, for the descriptor
 * stored when the request was made. Then PublishItem opens an update handle, applies the title,
 * description, visibility, tags, content folder and preview, and submits; OnSubmitItemUpdateResult
 * forwards the outcome and the legal-agreement flag. Initialize must run before either request so
 * that the call results exist.
 */
using Steamworks;
using UnityEngine;

public class WorkshopCreator {
    /// <summary>
    /// Descriptor from the latest CreateItem request. A second request made before the first result
    /// arrives replaces it, so the first result is then reported with the newer descriptor.
    /// </summary>
    private ModDescriptor itemToCreate;

    private WorkshopManager workshop;

    // CallResults
    private CallResult<CreateItemResult_t> OnCreateItemResultCallResult;
    private CallResult<SubmitItemUpdateResult_t> OnSubmitItemUpdateResultCallResult;

    /// <summary>
    /// Handle of the update opened by the last PublishItem call. GetUploadProgress polls it.
    /// </summary>
    private UGCUpdateHandle_t ugcUpdateHandle;


    internal void Initialize(WorkshopManager workshop) {
        this.workshop = workshop;

        OnCreateItemResultCallResult = CallResult<CreateItemResult_t>.Create(OnCreateItemResult);
        OnSubmitItemUpdateResultCallResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItemUpdateResult);
    }

    internal void CreateItem(ModDescriptor descriptor) {
        itemToCreate = descriptor;

        SteamAPICall_t handle = SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity);
        OnCreateItemResultCallResult.Set(handle);
        Debug.Log("SteamUGC.CreateItem(" + SteamUtils.GetAppID() + ", " + EWorkshopFileType.k_EWorkshopFileTypeCommunity + ") : " + handle);
    }

    /// <summary>
    /// Returns a fraction from 0 to 1, not a percentage: 250 of 1000 gives 0.25. The result stays 0
    /// when the status is UploadingContent or when total is 0, and the zero check avoids dividing
    /// by zero.
    /// </summary>
    internal float GetUploadProgress() {
        float percentage = 0.0f;
        ulong processed, total;
        
        EItemUpdateStatus status = SteamUGC.GetItemUpdateProgress(ugcUpdateHandle, out processed, out total);

        if (status != EItemUpdateStatus.k_EItemUpdateStatusUploadingContent) {
            if (total == 0) {
                percentage = 0f;
            }
            else {
                percentage = (float) processed / (float)total;
            }
        }

        return percentage;
    }

    /// <summary>
    /// Matches exact, case-sensitive labels, and "Hidden" maps to private. Any other text,
    /// including null, is logged and also made private.
    /// </summary>
    private ERemoteStoragePublishedFileVisibility GetVisibilityType(string visibility) {

        if (visibility == "Public")
            return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic;
        if (visibility == "Friends only")
            return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityFriendsOnly;
        if (visibility == "Hidden")
            return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate;

        Debug.LogError("UNKNOWN VISIBILITY TYPE: " + visibility + "\nWill enforce private visibility.");
        return ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate;
    }

    /// <summary>
    /// Each setter's result is only logged, and the update is submitted even if one of them returns
    /// false. An empty description or null tags are skipped, so those fields are not set in this
    /// update.
    /// </summary>
    internal void PublishItem(ulong publishedFileId, string title, string description, string visibility, string[] tags, string changeNote, string contentFolderPath, string previewFilePath) {

        bool configSuccess = false;

        PublishedFileId_t fileId = new PublishedFileId_t(publishedFileId);

        ugcUpdateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), fileId);
        Debug.Log("SteamUGC.StartItemUpdate(" + SteamUtils.GetAppID() + ", " + publishedFileId + ") : " + ugcUpdateHandle);

        configSuccess = SteamUGC.SetItemTitle(ugcUpdateHandle, title);
        Debug.Log("SteamUGC.SetItemTitle(" + ugcUpdateHandle + ", " + title + ") : " + configSuccess);
        if (!string.IsNullOrEmpty(description)) {
            configSuccess = SteamUGC.SetItemDescription(ugcUpdateHandle, description);
            Debug.Log("SteamUGC.SetItemDescription(" + ugcUpdateHandle + ", " + description + ") : " + configSuccess);
        }

        ERemoteStoragePublishedFileVisibility visibilityType = GetVisibilityType(visibility);

        configSuccess = SteamUGC.SetItemVisibility(ugcUpdateHandle, visibilityType);
        Debug.Log("SteamUGC.SetItemVisibility(" + ugcUpdateHandle + ", " + visibilityType + ") : " + configSuccess);

        if (tags != null) {
            configSuccess = SteamUGC.SetItemTags(ugcUpdateHandle, tags);
            Debug.Log("SteamUGC.SetItemTags(" + ugcUpdateHandle + ", " + tags + ") : " + configSuccess);
        }

        configSuccess = SteamUGC.SetItemContent(ugcUpdateHandle, contentFolderPath);
        Debug.Log("SteamUGC.SetItemContent(" + ugcUpdateHandle + ", " + contentFolderPath + ") : " + configSuccess);

        configSuccess = SteamUGC.SetItemPreview(ugcUpdateHandle, previewFilePath);
        Debug.Log("SteamUGC.SetItemPreview(" + ugcUpdateHandle + ", " + previewFilePath + ") : " + configSuccess);

        // changeNote is attached to this submission, and its result arrives in
        // OnSubmitItemUpdateResult.
        SteamAPICall_t handle = SteamUGC.SubmitItemUpdate(ugcUpdateHandle, changeNote);

        OnSubmitItemUpdateResultCallResult.Set(handle);
    }

    private void OnCreateItemResult(CreateItemResult_t pCallback, bool bIOFailure) {
        Debug.Log("[" + CreateItemResult_t.k_iCallback + " - CreateItemResult] - " + pCallback.m_eResult + " -- " + pCallback.m_nPublishedFileId + " -- " + pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement);

        // On success, the legal-agreement prompt is offered before the success notice. On failure,
        // no id is passed on.
        if (pCallback.m_eResult == EResult.k_EResultOK) {
            ulong publishedFileId = pCallback.m_nPublishedFileId.m_PublishedFileId;

            workshop.ShowLegalAgreementIfApplies(publishedFileId, pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement);
            workshop.NotifyItemCreationSuccess(itemToCreate, publishedFileId);
        }
        else {
            workshop.NotifyItemCreationFailure(itemToCreate);
        }
    }

    private void OnSubmitItemUpdateResult(SubmitItemUpdateResult_t param, bool bIOFailure) {
        Debug.Log("[" + SubmitItemUpdateResult_t.k_iCallback + " - SubmitItemUpdateResult] - " + param.m_eResult + " -- " + param.m_bUserNeedsToAcceptWorkshopLegalAgreement + " -- " + param.m_nPublishedFileId);

        // The legal-agreement check and the result are forwarded whatever m_eResult holds, and the
        // result code is passed as its int value.
        workshop.ShowLegalAgreementIfApplies(param.m_nPublishedFileId.m_PublishedFileId, param.m_bUserNeedsToAcceptWorkshopLegalAgreement);

        workshop.NotifyItemUpdateResult(param.m_nPublishedFileId.m_PublishedFileId, (int)param.m_eResult);
    }
};
