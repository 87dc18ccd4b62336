/*
 * Main menu for the loaded mod. Show prints the mod's name and validation state and, when the mod
 * validates, may remind the user to publish. Buttons open the editors through ModCreatorMenu,
 * validate the whole mod, or open the publisher, which is only reached with zero validation
 * errors. The reminder appears only for a mod whose descriptor is unpublished, and not again until
 * ModConsts.REMINDER_COOLDOWN minutes after the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModMainMenu : MonoBehaviour
{
    public ModEditor        modEditor;
    public UILabel          modNameLabel;
    public ValidationPanel  validationPanel;
    public ModToolCreator   modCreator;

    /// <summary>
    /// MinValue means the first check is never held back by the cooldown; the time lives only as
    /// long as this component.
    /// </summary>
    private DateTime        nextReminderTime = DateTime.MinValue;

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show()
    {
        this.gameObject.SetActive(true);

        ModController controller = ModController.instance;
        this.modNameLabel.text = "MOD: " + controller.GetModName();
        // hasErrors is the inverse of the controller's validation result.
        bool hasErrors = false == controller.IsValidationOk();
        this.validationPanel.ReloadUI(hasErrors);

        if( false == hasErrors
            && ShouldShowPublishReminder())
        {
            ShowPublishReminder();
        }
    }

    public void OnClickBack()
    {
        modEditor.ShowModSelector();
    }

    public void OnClickShowPublisher()
    {
        List<ModError> errors = ModController.instance.Validate();
        int numOfErrors       = errors.Count;

        // Any error lists the publish errors instead of opening the publisher.
        if(0 < numOfErrors) {
            ModHelpers_Validation.ShowPublishErrors(errors);
        } else {
            modEditor.ShowModSettings();
        }
    }

    public void OnClickShowCharacterEditor()
    {
        this.modEditor.modCreator.ShowCharacterEditor();
    }

    public void OnClickShowEndingEditor()
    {
        this.modEditor.modCreator.ShowEndingEditor();
    }

    public void OnClickShowEventEditor()
    {
        this.modEditor.modCreator.ShowEventEditor();
    }

    public void OnClickShowItemEditor()
    {
        this.modEditor.modCreator.ShowItemEditor();
    }

    public void OnClickShowBackgroundEditor()
    {
        this.modEditor.modCreator.ShowBackgroundEditor();
    }

    public void OnClickShowSfxEditor()
    {
        this.modEditor.modCreator.ShowSfxEditor();
    }

    public void OnClickValidate()
    {
        List<ModError> errors = ModController.instance.Validate();
        ModHelpers_Validation.ShowModErrors(errors);
    }

    private bool ShouldShowPublishReminder()
    {
        string        modName    = ModController.instance.GetModName();
        ModDescriptor descriptor = this.modCreator.GetModDescriptor(modName);

        // No descriptor for this mod name means no reminder.
        if (null == descriptor) {
            return false;
        }

        bool          hasDescriptorBeenPublished = descriptor.HasBeenPublished();

        if (true == hasDescriptorBeenPublished) {
            return false;
        }

        // True while now is still before nextReminderTime; e.g. with a 10-minute cooldown, a Show
        // 3 minutes after a reminder gets false here.
        bool isPastReminderDate = DateTime.Now < this.nextReminderTime;
        if(isPastReminderDate) {
            return false;
        }
        
        return true;
    }

    private void ShowPublishReminder()
    {
        // Set before the popup opens, so the cooldown counts from the reminder whichever answer is
        // given.
        this.nextReminderTime = DateTime.Now.AddMinutes(ModConsts.REMINDER_COOLDOWN);

        PopupOkCancel.Instance.ShowPopup(ModText.PUBLISH_REMINDER, OnConfirmPublishNow, OnCancelPublishNow);
    }

    private void OnConfirmPublishNow()
    {
        // Confirming goes through the same validation gate as the publish button.
        this.OnClickShowPublisher();
    }

    private void OnCancelPublishNow()
    {
        PopupOk.Instance.ShowPopup(ModText.PUBLISH_REMINDER2);
    }
}
