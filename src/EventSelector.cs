/*
 * Shows the non-ending events as a paged list, with create, rename, delete, validate and edit
 * actions. Each row's id is its position in rowsData, so every handler maps the element id back to
 * a title through rowsData. After each change, UpdateList rebuilds rowsData from ModController,
 * which keeps that mapping in step with the list shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventSelector : PagedListHandler
{
    public ModVirtualKeyboard modVirtualKeyboard;
    public EventEditor eventEditor;

    public PagedList pagedList;
    private List<PagedListRowData> rowsData;
    /// <summary>
    /// Row index kept between OnClickErase and the confirmation callback.
    /// </summary>
    private ulong tmpEventToErase;

    public void OnClickBack()
    {
        this.eventEditor.Back();
    }

    public void OnClickCreateNewEvent()
    {
        int numOfEvents = ModController.instance.GetNumOfEvents();
        // Creation is refused once the event count reaches the limit. Otherwise the keyboard
        // receives the existing names so that empty or repeated names can be rejected.
        if (numOfEvents >= ModConsts.MAX_NUM_EVENTS)
        {
            PopupOk.Instance.ShowPopup(ModText.MAX_NUM_EVENTS_REACHED);
        }
        else
        {
            this.modVirtualKeyboard.Show(string.Empty, ModText.EVENT_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_EVENT,
                ModText.VAL_EVENT_NAME_EMPTY, ModText.VAL_EVENT_NAME_REPEATED,
                ModController.instance.GetEventNames(),
                this.OnEventNameSubmit);
        }
    }

    internal override void OnClickEdit(ulong elementId)
    {
        // The element id is a row index, so the event is found by its title.
        PagedListRowData rowData = this.rowsData[(int)elementId];
        this.eventEditor.ShowEventSettings(rowData.title);
    }

    internal override void OnClickEditName(ulong elementId)
    {
        string eventName = this.rowsData[(int)elementId].title;
        // Starts the keyboard with the current name. The list of taken names it gets includes this
        // event's own name.
        this.modVirtualKeyboard.Show(eventName, ModText.EVENT_NAME_TOOLTIP, ModConsts.MAX_NAME_LENGTH_EVENT,
            ModText.VAL_EVENT_NAME_EMPTY, ModText.VAL_EVENT_NAME_REPEATED,
            ModController.instance.GetEventNames(),
            this.OnChangeEventName);
    }

    internal override void OnClickErase(ulong elementId)
    {
        this.tmpEventToErase = elementId;
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_EVENT_DELETE, this.OnDeleteEventConfirm);
    }

    internal override void OnClickValidate(ulong elementId)
    {
        string eventName = this.rowsData[(int)elementId].title;
        ModEvent modEvent = ModController.instance.GetEvent(eventName);
        List<ModError> errors = modEvent.Validate();
        ModHelpers_Validation.ShowEventErrors(errors);
    }

    private void OnChangeEventName(string oldName, string newName)
    {
        // The event is found by its old name before the rename, then the list is rebuilt so its
        // rows show the new title.
        ModEvent modEvent = ModController.instance.GetEvent(oldName);
        modEvent.SetEventName(newName);
        this.UpdateList();
    }

    private void OnDeleteEventConfirm()
    {
        // Resolves the stored index against the rowsData shown when deletion was requested;
        // UpdateList then rebuilds the rows.
        string eventName = this.rowsData[(int)this.tmpEventToErase].title;
        ModController.instance.RemoveEvent(eventName);
        this.UpdateList();
        PopupOk.Instance.ShowPopup(ModText.COMPLETED_EVENT_DELETE);
    }

    private void OnEventNameSubmit(string oldName, string newName)
    {
        // AddNewEvent leaves the new event current in EventEditor, so the popup's edit button
        // opens that event through OnOkNewEvent.
        this.eventEditor.AddNewEvent(newName);
        PopupOk.Instance.ShowPopup(ModText.COMPLETED_EVENT_CREATE, ModText.BUTTON_EDIT, this.OnOkNewEvent);
    }

    private void OnOkNewEvent()
    {
        this.eventEditor.ShowEventSettings();
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show()
    {
        this.gameObject.SetActive(true);
        this.UpdateList();
    }

    private void UpdateList()
    {
        List<ModEvent> events = ModController.instance.GetNotEndingEvents();
        this.rowsData = new List<PagedListRowData>();
        for (int i = 0; i < events.Count; i++)
        {
            PagedListRowData newRow = new PagedListRowData();
            ModEvent modEvent = events[i];
            newRow.title = modEvent.EventName;
            // Ids are positions, not stable keys; for example, the third event gets id 2 until the
            // list is rebuilt.
            newRow.id = (ulong)i;
            newRow.validationState = modEvent.IsValidationOk();
            this.rowsData.Add(newRow);
        }
        this.pagedList.SetData(this.rowsData);
    }
}
