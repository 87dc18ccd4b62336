/*
 * Lets the user choose, for each option of an event and each success or failure outcome, which
 * other event follows it. Show stores the event, builds the list of candidate event names, and
 * fills four popup-and-label pairs from the event's stored continuity. A choice arrives in one of
 * two ways. When the list has eight or fewer entries, the popup lists are enabled and their
 * value-change handlers are used. Otherwise the click handlers open the event select overlay with
 * a callback. Both ways end in a SetContinuity method, which updates the label and writes to the
 * event. Show must run before any handler, since all of them read currEvent and availableEvents.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventContinuity : MonoBehaviour
{
    public EventSelectOverlay eventSelectOverlay;
    public EventEditor eventEditor;
    public UILabel eventNameLabel;
    public ValidationPanel validationPanel;

    public UIPopupList option1OkPopupList;
    public UIPopupList option1FailPopupList;
    public UIPopupList option2OkPopupList;
    public UIPopupList option2FailPopupList;
    public UILabel option1OkLabel;
    public UILabel option1FailLabel;
    public UILabel option2OkLabel;
    public UILabel option2FailLabel;
    public GameObject option1FailGo;
    public GameObject option2FailGo;

    /// <summary>
    /// Set by Show; every handler and setter writes continuity through this event.
    /// </summary>
    private ModEvent currEvent;
    /// <summary>
    /// Either empty or "None" at index 0 followed by at least one event name; Show fills it before
    /// InitContinuity reads it.
    /// </summary>
    private List<string> availableEvents;
    /// <summary>
    /// True when availableEvents has at most eight entries; in that mode the popup lists handle
    /// selection and the overlay is never opened.
    /// </summary>
    private bool compactMode;

    /// <summary>
    /// Callback handed to the overlay by OnClickContinuity1Ok; the other three callbacks follow the
    /// same pattern for their own slot.
    /// </summary>
    internal void OnContinuity1OKSelect(string eventName)
    {
        SetContinuity1Ok(eventName);
    }

    internal void OnContinuity1FailSelect(string eventName)
    {
        SetContinuity1Fail(eventName);
    }

    internal void OnContinuity2OKSelect(string eventName)
    {
        SetContinuity2Ok(eventName);
    }

    internal void OnContinuity2FailSelect(string eventName)
    {
        SetContinuity2Fail(eventName);
    }

    public void OnClickBack()
    {
        this.eventEditor.ShowEventSettings();
    }

    /// <summary>
    /// Only the Normal, LoveChoice, Cafeteria and Item types have a message; any other type shows
    /// no popup.
    /// </summary>
    private void ShowNoEventsAvailableMessage()
    {
        if (this.currEvent.EventType == NGameConstants.EEventType.Normal ||
            this.currEvent.EventType == NGameConstants.EEventType.LoveChoice ||
            this.currEvent.EventType == NGameConstants.EEventType.Cafeteria)
        {
            PopupOk.Instance.ShowPopup(ModText.NO_EVENTS_NORMAL);
        }
        else if (this.currEvent.EventType == NGameConstants.EEventType.Item)
        {
            PopupOk.Instance.ShowPopup(ModText.NO_EVENTS_ITEM);
        }
    }

    /// <summary>
    /// GetAvailableEventNames adds "None" only when some other event remains, so a count of one or
    /// less means no other event qualifies.
    /// </summary>
    public void OnClickContinuity1Ok()
    {
        if (this.availableEvents.Count <= 1)
        {
            this.ShowNoEventsAvailableMessage();
            return;
        }
        // In compact mode the enabled popup list handles the choice itself, so the click has
        // nothing left to do.
        if (this.compactMode) return;

        this.eventSelectOverlay.Show(this.availableEvents, OnContinuity1OKSelect);
    }

    public void OnClickContinuity1Fail()
    {
        if (this.availableEvents.Count <= 1)
        {
            this.ShowNoEventsAvailableMessage();
            return;
        }
        if (this.compactMode) return;

        this.eventSelectOverlay.Show(this.availableEvents, OnContinuity1FailSelect);
    }

    public void OnClickContinuity2Ok()
    {
        if (this.availableEvents.Count <= 1)
        {
            this.ShowNoEventsAvailableMessage();
            return;
        }
        if (this.compactMode) return;

        this.eventSelectOverlay.Show(this.availableEvents, OnContinuity2OKSelect);
    }

    public void OnClickContinuity2Fail()
    {
        if (this.availableEvents.Count <= 1)
        {
            this.ShowNoEventsAvailableMessage();
            return;
        }
        if (this.compactMode) return;

        this.eventSelectOverlay.Show(this.availableEvents, OnContinuity2FailSelect);
    }

    public void OnClickValidate()
    {
        // Runs the event's continuity validation and shows any errors in a popup.
        List<ModError> errors = this.currEvent.ValidateEventContinuity();
        ModHelpers_Validation.ShowEventContinuityErrors(errors);
    }

    /// <summary>
    /// The popup's value is already the chosen name, possibly "None"; after storing it, the
    /// validation panel is refreshed from the event.
    /// </summary>
    public void OnValueChangeContinuity1Ok()
    {
        string selectedName = this.option1OkPopupList.value;
        this.SetContinuity1Ok(selectedName);
        this.ReloadValidation();
    }

    public void OnValueChangeContinuity1Fail()
    {
        string selectedName = this.option1FailPopupList.value;
        this.SetContinuity1Fail(selectedName);
        this.ReloadValidation();
    }

    public void OnValueChangeContinuity2Ok()
    {
        string selectedName = this.option2OkPopupList.value;
        this.SetContinuity2Ok(selectedName);
        this.ReloadValidation();
    }

    public void OnValueChangeContinuity2Fail()
    {
        string selectedName = this.option2FailPopupList.value;
        this.SetContinuity2Fail(selectedName);
        this.ReloadValidation();
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Order matters: currEvent must be set before GetAvailableEventNames reads its type.
    /// availableEvents must exist before compactMode and InitContinuity use its count. For example,
    /// seven other events give eight entries with "None", so compactMode is true. Nine other events
    /// give ten entries, so it is false.
    /// </summary>
    internal void Show(ModEvent modEvent)
    {
        this.gameObject.SetActive(true);
        this.currEvent = modEvent;
        this.eventNameLabel.text = "EVENT: " + modEvent.EventName;
        this.availableEvents = this.GetAvailableEventNames();
        this.compactMode = this.availableEvents.Count <= 8;

        this.InitContinuity(this.currEvent.GetContinuityOption1Success(), this.option1OkPopupList, this.option1OkLabel);
        this.InitContinuity(this.currEvent.GetContinuityOption1Fail(), this.option1FailPopupList, this.option1FailLabel);
        this.InitContinuity(this.currEvent.GetContinuityOption2Success(), this.option2OkPopupList, this.option2OkLabel);
        this.InitContinuity(this.currEvent.GetContinuityOption2Fail(), this.option2FailPopupList, this.option2FailLabel);
        
        // Cafeteria events hide the failure rows of both options; every other type shows them.
        bool isOpt2GoActive = (this.currEvent.EventType != NGameConstants.EEventType.Cafeteria);
        this.option1FailGo.SetActive(isOpt2GoActive);
        this.option2FailGo.SetActive(isOpt2GoActive);

        this.ReloadValidation();
    }

    /// <summary>
    /// Normal, Cafeteria and LoveChoice events draw on non-ending normal events. Item events draw
    /// on events tied to the same item. Any other type gets null.
    /// </summary>
    private List<string> GetAvailableEventNames()
    {
        List<string> availableEvents;
        if (this.currEvent.EventType == NGameConstants.EEventType.Normal ||
            this.currEvent.EventType == NGameConstants.EEventType.Cafeteria ||
            this.currEvent.EventType == NGameConstants.EEventType.LoveChoice)
        {
            availableEvents = ModController.instance.GetNotEndingNormalEvents();
        }
        else if (this.currEvent.EventType == NGameConstants.EEventType.Item)
        {
            availableEvents = ModController.instance.GetItemEvents(this.currEvent.GetItem());
        }
        else return null;

        // Removes the event's own name so it cannot be chosen to follow itself.
        availableEvents.Remove(this.currEvent.EventName);
        // "None" is prepended only when a real candidate remains, which keeps an empty list at a
        // count of zero.
        if (availableEvents.Count > 0)
        {
            availableEvents.Insert(0, "None");
        }
        return availableEvents;
    }

    /// <summary>
    /// The label shows the name as picked, including "None", and is dimmed accordingly. The event
    /// stores an empty string in place of "None". The other three setters do the same for their
    /// slots.
    /// </summary>
    private void SetContinuity1Ok(string eventName)
    {
        this.option1OkLabel.text = eventName;
        this.UpdateColor(this.option1OkLabel);
        if (eventName == "None")
        {
            eventName = string.Empty;
        }
        this.currEvent.SetContinuityOption1Success(eventName, true);
    }

    private void SetContinuity1Fail(string eventName)
    {
        this.option1FailLabel.text = eventName;
        this.UpdateColor(this.option1FailLabel);
        if (eventName == "None")
        {
            eventName = string.Empty;
        }
        this.currEvent.SetContinuityOption1Fail(eventName, true);
    }

    private void SetContinuity2Ok(string eventName)
    {
        this.option2OkLabel.text = eventName;
        this.UpdateColor(this.option2OkLabel);
        if (eventName == "None")
        {
            eventName = string.Empty;
        }
        this.currEvent.SetContinuityOption2Success(eventName, true);
    }

    private void SetContinuity2Fail(string eventName)
    {
        this.option2FailLabel.text = eventName;
        this.UpdateColor(this.option2FailLabel);
        if (eventName == "None")
        {
            eventName = string.Empty;
        }
        this.currEvent.SetContinuityOption2Fail(eventName, true);
    }

    /// <summary>
    /// Uses the same eight-entry threshold as compactMode: small lists are picked through the
    /// popup, larger ones through the overlay.
    /// </summary>
    private void InitContinuity(string eventName, UIPopupList popupList, UILabel label)
    {
        if (this.availableEvents.Count <= 8)
        {
            popupList.enabled = true;
        }
        else
        {
            popupList.enabled = false;
        }

        // The label gets the stored name as is, so an empty continuity leaves it blank. Only the
        // popup value is mapped to "None" so that it matches an entry in the list.
        label.text = eventName;
        if (string.IsNullOrEmpty(eventName))
        {
            eventName = "None";
        }
        popupList.value = eventName;
        popupList.items = this.availableEvents;
    }

    private void ReloadValidation()
    {
        this.validationPanel.ReloadUI(this.currEvent.HasContinuityErrors());
    }


    /// <summary>
    /// Keeps the label's RGB and changes only alpha: 0.5 when the text is "None", 1.0 otherwise.
    /// Labels set by InitContinuity are not passed through here.
    /// </summary>
    private void UpdateColor(UILabel label)
    {
        Color color = label.color;
        if (label.text == "None")
        {
            color.a = 0.5f;
        }
        else
        {
            color.a = 1.0f;
        }
        label.color = color;
    }
}
