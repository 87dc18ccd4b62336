/*
 * Publish screen for the loaded mod. Show finds the ModToolCreator, fetches the mod's
 * ModDescriptor by ModController.modId and fills the inputs, preview, visibility and publish state
 * from it. The title, description, change notes and visibility setters write into that descriptor
 * and Store it at once. Publishing subscribes to WorkshopManager's update-result and
 * creation-failure events, shows an upload overlay and starts the upload; whichever handler fires
 * hides the overlay and removes both subscriptions. On success it records the publish time,
 * refreshes the screen and starts a download of the published item when none is running.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ModPublisher : MonoBehaviour
{
    public ModDataManager   modDataManager;
    public UploadModPanel   uploadModOverlay;
    public ModEditor        modEditor;
    public UILabel          modNameLabel;
    public UILabel          lastUpdateLabel;
    public UILabel          publishButtonLabel;
    public UIInput          modTitleInput;
    public UIInput          modDescriptionInput;
    public UIInput          modChangeNotesInput;
    public UILabel          modVisibilityLabel;
    public UIPopupList      modVisibilityPopupList;
    public UIButton         seeMyModButton;

    public UI2DSprite       previewSprite;

    [Header("Navigation")]
    public UIKeyNavigation  backButtonNav;
    public UIKeyNavigation  seeMyModButtonNav;
    public UIKeyNavigation  publishButtonNav;

    private ModToolCreator  modToolCreator;
    /// <summary>
    /// Set by Show; the setters, ReloadUI and OnClickSeeMyMod all read it, so Show must run first.
    /// </summary>
    private ModDescriptor   modDescriptor;

    public void OnClickBack()
    {
        modEditor.ShowModMainMenu();
    }

    public void OnClickPublishMod()
    {
        // Title and description are checked before Steam availability, e.g. an empty description
        // shows the missing-info popup even when Steam is down.
        bool mandatoryInfoPopulated = ! (modTitleInput.value == string.Empty || modDescriptionInput.value == string.Empty);

        if(mandatoryInfoPopulated) {
            if (WorkshopManager.instance.IsSteamAvailable()) {
                PublishMod();
            } else {
                PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_STEAMDISABLED);
            }
        } else {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_INFOMISSING);
        }       
    }

    public void OnClickPreviewImage()
    {
        modDataManager.ShowImageSelectDialogAsync(OnPreviewImageSeleced);        
    }

    public void OnClickSeeMyMod()
    {
        // Opens the page for the id stored on the descriptor.
        WorkshopManager.instance.ShowWorkshopItemPage(modDescriptor.publishedId);
    }

    public void OnValueChangeVisibilityType(UIPopupList popupList)
    {
        SetModVisibility(popupList.value);
    }

    private void OnPreviewImageSeleced(string path)
    {
        if(true == string.IsNullOrEmpty(path)) { return; }

        string message = ModText.GetPreviewFormatMessage();
        // Unlike the item icons, this read passes the preview weight limits from ModConsts.
        Sprite previewImage = ModHelpers_IO.ReadSprite(path, ModConsts.PREVIEW_IMAGE_SIZE, ModConsts.PREVIEW_IMAGE_SIZE, ModConsts.PREVIEW_IMG_MIN_WEIGHT, ModConsts.PREVIEW_IMG_MAX_WEIGHT, message);

        if(null == previewImage) { return; }

        this.previewSprite.sprite2D = previewImage;

        // Kept on the controller as both sprite and path, so Show can display it again later.
        ModController.instance.previewImage = previewImage;
        ModController.instance.StorePreviewImage(path);
    }

    internal void OnItemUpdateResult(ulong publishedFileId, int result)
    {
        uploadModOverlay.Hide();

        // Removed on every result, so the next PublishMod subscribes only once; otherwise each
        // publish would add another handler.
        WorkshopManager.instance.OnItemUpdateResult   -= OnItemUpdateResult;
        WorkshopManager.instance.OnItemCreationFailure -= OnItemCreationFailure;

        // The result arrives as an int and is read as a Steamworks EResult.
        Steamworks.EResult eresult = (Steamworks.EResult)result;
        if (eresult == Steamworks.EResult.k_EResultOK)
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_OK);
            this.modToolCreator.UpdateLastPublishedTime(publishedFileId);
            // ReloadUI runs after the publish time is recorded, so the label and buttons are
            // rebuilt from the descriptor.
            this.ReloadUI();

            // The download starts only when the consumer is idle; otherwise it is skipped.
            if(false == WorkshopManager.instance.consumer.IsDownloading()) {
                WorkshopManager.instance.consumer.DownloadItem(publishedFileId);
            }
        }
        else if (eresult == Steamworks.EResult.k_EResultInvalidParam)
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_INVALID_PARAM);
        }
        else if (eresult == Steamworks.EResult.k_EResultFileNotFound)
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_FILE_NOT_FOUND);
        }
        else if (eresult == Steamworks.EResult.k_EResultLockingFailed)
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_UGC_LOCKED);
        }
        else if (eresult == Steamworks.EResult.k_EResultLimitExceeded)
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_LIMIT_EXCEEDED);
        }
        else
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_FAIL);
            // Access denied gets the generic failure popup plus a log line.
            if (eresult == Steamworks.EResult.k_EResultAccessDenied)
            {
                Debug.LogError("ERROR: The user doesn't own a license for the provided app ID.");
            }
        }        
    }

    internal void OnItemCreationFailure(ModDescriptor descriptor)
    {
        uploadModOverlay.Hide();

        PopupOk.Instance.ShowPopup(ModText.MOD_UPLOAD_FAIL);

        // The same unsubscribe pair as in OnItemUpdateResult, so a failure also leaves no handlers
        // behind.
        WorkshopManager.instance.OnItemUpdateResult   -= OnItemUpdateResult;
        WorkshopManager.instance.OnItemCreationFailure -= OnItemCreationFailure;
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void SetModDescription(string modDescription)
    {
        modDescriptor.publishDescription = modDescription;
        // Every edit is saved immediately, not when the screen closes.
        modDescriptor.Store();
    }

    internal void SetModChangeNotes(string modChangeNotes)
    {
        modDescriptor.publishChangeNotes = modChangeNotes;
        modDescriptor.Store();
    }

    internal void SetModTitle(string modTitle)
    {
        modDescriptor.publishTitle = modTitle;
        modDescriptor.Store();
    }

    internal void SetModVisibility(string modVisibility)
    {
        modDescriptor.publishVisibility = modVisibility;
        // The label mirrors the chosen value.
        modVisibilityLabel.text = modVisibility;

        modDescriptor.Store();
    }

    internal void Show()
    {
        this.modToolCreator = FindObjectOfType<ModToolCreator>();
        ModController controller = ModController.instance;

        this.gameObject.SetActive(true);

        ulong modId = controller.modId;
        this.modDescriptor = this.modToolCreator.GetModDescriptor(modId);

        ReloadUI();

        this.modNameLabel.text = "MOD: " + controller.GetModName();
        this.previewSprite.sprite2D = controller.previewImage;

        this.modTitleInput.value       = modDescriptor.publishTitle;
        this.modDescriptionInput.value = modDescriptor.publishDescription;
        this.modChangeNotesInput.value = modDescriptor.publishChangeNotes;

        // With null visibility, the popup and the label keep their previous values.
        if(modDescriptor.publishVisibility != null) {
            this.modVisibilityPopupList.value = modDescriptor.publishVisibility;
            this.modVisibilityLabel.text      = modDescriptor.publishVisibility;
        }
    }

    private void PublishMod()
    {
        // Both handlers are attached before the upload starts, so a result raised during
        // PublishMod still reaches them.
        WorkshopManager.instance.OnItemUpdateResult   += OnItemUpdateResult;
        WorkshopManager.instance.OnItemCreationFailure += OnItemCreationFailure;

        this.uploadModOverlay.Show();
        this.modToolCreator.PublishMod();
    }
    
    private void ReloadUI()
    {
        // A non-zero creationTime counts as published.
        bool  hasBeenPublished = modDescriptor.creationTime != 0;

        if(true == hasBeenPublished) {
            this.seeMyModButton.gameObject.SetActive(true);
            this.publishButtonLabel.text = ModText.MOD_UPDATE;

            // The stored Unix time is cast to int, converted from UTC to local time and formatted
            // with the invariant culture, so the separators do not vary by locale.
            int  unixUpdateTime        = (int)modDescriptor.lastUpdateTime;
            DateTime updateTimeUtc     = TimeUtils.FromUnixTime(unixUpdateTime);
            DateTime updateTimeCurrent = updateTimeUtc.ToLocalTime();
            this.lastUpdateLabel.text  = ModText.MOD_LASTPUBLISH + updateTimeCurrent.ToString("yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);

            // Key navigation runs back, see-my-mod, publish through the visible button.
            backButtonNav.onRight         = seeMyModButtonNav.gameObject;
            seeMyModButtonNav.onLeft      = backButtonNav.gameObject;
            seeMyModButtonNav.onRight     = publishButtonNav.gameObject;
            publishButtonNav.onLeft       = seeMyModButtonNav.gameObject;

        } else {
            this.seeMyModButton.gameObject.SetActive(false);
            this.publishButtonLabel.text = ModText.MOD_PUBLISH;
            this.lastUpdateLabel.text    = string.Empty;

            // The see-my-mod button is hidden, so back and publish link directly and navigation
            // never lands on it.
            backButtonNav.onRight  = publishButtonNav.gameObject;
            publishButtonNav.onLeft = backButtonNav.gameObject;
        }
    }
}
